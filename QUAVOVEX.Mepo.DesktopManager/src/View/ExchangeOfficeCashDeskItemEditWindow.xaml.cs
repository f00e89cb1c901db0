/*
 * A dialog that adds or edits one currency's amount on a cash desk. The constructor picks the mode
 * from whether an item is passed, and binds either a new zero-amount item or the given one as the
 * DataContext. On OK, after a permission check, edit mode reloads the stored item in a fresh
 * context, copies the amount onto it and mirrors it to the matching item on the After-state desk.
 * Add mode rejects a second item for the same currency, then inserts the item plus a copy on that
 * After-state desk. In both modes one SaveChanges writes the pair, and DialogResult becomes true
 * only after saving.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeCashDeskItemEditWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeCashDeskItemEditWindow : Window
    {
        /// <summary>
        /// Set once in the constructor and read in okButton_Click to choose between updating and
        /// inserting.
        /// </summary>
        protected bool IsEdit { get; set; }
        protected ExchangeOfficeCashDesk CashDesk { get; set; }
        /// <summary>
        /// In edit mode this comes from the item's Currency, so the currency argument is ignored.
        /// </summary>
        protected Currency Currency { get; set; }
        /// <summary>
        /// The DataContext object; okButton_Click reads only its Ammount (plus its ID in edit
        /// mode).
        /// </summary>
        protected ExchangeOfficeCashDeskItem CashDeskItem { get; set; }

        public ExchangeOfficeCashDeskItemEditWindow(ExchangeOfficeCashDesk cashDesk, Currency currency, ExchangeOfficeCashDeskItem item)
        {
            InitializeComponent();

            this.CashDesk = cashDesk;

            // A null item means add mode; any non-null item means edit mode.
            if (item == null)
            {
                IsEdit = false;
                this.Currency = currency;
                // This object is only an in-memory holder for the entered amount and is never
                // attached to a context; okButton_Click builds a separate entity to insert.
                CashDeskItem = CreateExchangeOfficeCashDeskItem();
            }
            else
            {
                IsEdit = true;
                this.Currency = item.Currency;
                CashDeskItem = item;
            }

            // Currency is dereferenced here, so in edit mode the passed item must already have its
            // Currency navigation populated.
            currencyCodeTextBox.Text = Currency.CurrencyCodeAlfaChar;
            DataContext = CashDeskItem;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The permission check comes before both branches; a refusal shows a message and
            // leaves the dialog open with nothing written.
            if (!AppActionController.IsUserCanDoSaveExchangeOfficeCashDeskItem())
            {
                MessageBox.Show("Не можете извршити снимање. У систему је забележено да вам ово није први радни дан или да сте већ извршили трансакције на текућем благајничком месту.");
                return;
            }

            if (IsEdit)
            {
                using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

                // The window's own instance belongs to no context, so the row is re-read by ID and
                // the amount copied onto the tracked entity.
                ExchangeOfficeCashDeskItem cashDeskItem = db.ExchangeOfficeCashDeskItem.Find(CashDeskItem.ID);
                cashDeskItem.Ammount = CashDeskItem.Ammount;
                cashDeskItem.ClientLastChangeDate = DateTime.Now;

                // The shift cash desk is the one with state type After for the same work day, employee
                // and desk type; the amount is mirrored there. If no such item exists the result
                // is null and the next line throws before anything is saved.
                ExchangeOfficeCashDeskItem cashDeskItemFromShiftCashDesk = db.ExchangeOfficeCashDeskItem.SingleOrDefault(x =>
                    x.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID == cashDeskItem.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID &&
                    x.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID == cashDeskItem.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID &&
                    x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                    x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID == cashDeskItem.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID &&
                    x.CurrencyID == cashDeskItem.CurrencyID);
                cashDeskItemFromShiftCashDesk.Ammount = CashDeskItem.Ammount;
                cashDeskItemFromShiftCashDesk.ClientLastChangeDate = DateTime.Now;

                // Both the desk item and its After-state mirror are written in this single
                // SaveChanges call.
                db.SaveChanges();
            }
            else
            {
                using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

                // Any existing row for this desk and currency blocks the insert; a count of 1, for
                // example, shows the message and adds nothing.
                int numberOfExistingCashDeskItems = db.ExchangeOfficeCashDeskItem.Where(x => x.ExchangeOfficeCashDeskID == CashDesk.ID && x.CurrencyID == Currency.ID).Count();

                if (numberOfExistingCashDeskItems > 0)
                {
                    MessageBox.Show("Већ постоји унето стање благајне за изабрану валуту.");
                    return;
                }

                // A fresh entity with its own Guid is inserted rather than the bound holder, which
                // receives only the amount.
                ExchangeOfficeCashDeskItem cashDeskItem = CreateExchangeOfficeCashDeskItem();
                cashDeskItem.Ammount = CashDeskItem.Ammount;
                db.ExchangeOfficeCashDeskItem.Add(cashDeskItem);

                ///OVDE SE RADI LOGIKA NAKNADNOG DODAVANJA STAVKI NA SHIFT BLAJNICU
                ExchangeOfficeCashDesk shiftCashDesk = db.ExchangeOfficeCashDesk.SingleOrDefault(x =>
                    x.ExchangeOfficeWorkDayID == CashDesk.ExchangeOfficeWorkDayID &&
                    x.ExchangeOfficeEmployeeID == CashDesk.ExchangeOfficeEmployeeID &&
                    x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                    x.ExchangeOfficeCashDeskTypeID == CashDesk.ExchangeOfficeCashDeskTypeID);

                ExchangeOfficeCashDeskItem shiftCashDeskItem = CreateExchangeOfficeCashDeskItem();
                // The factory sets the current desk's ID, so it is overwritten here to point the
                // copy at the After-state desk; the copy gets its own Guid.
                shiftCashDeskItem.ExchangeOfficeCashDeskID = shiftCashDesk.ID;
                shiftCashDeskItem.Ammount = CashDeskItem.Ammount;
                db.ExchangeOfficeCashDeskItem.Add(shiftCashDeskItem);
                
                // The new item and its After-state copy are inserted together in this one save.
                db.SaveChanges();
            }

            // Reached only after a successful save, so a true result tells the caller data was
            // written.
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with a false result and writes nothing.
            DialogResult = false;
        }

        /// <summary>
        /// Builds an unsaved item with a new Guid, the window's CashDesk and Currency IDs, a zero
        /// amount and both client dates set to now; both properties must already be set when it is
        /// called.
        /// </summary>
        private ExchangeOfficeCashDeskItem CreateExchangeOfficeCashDeskItem()
        {
            ExchangeOfficeCashDeskItem cashDeskItem = new ExchangeOfficeCashDeskItem();
            cashDeskItem.ID = Guid.NewGuid();
            cashDeskItem.ExchangeOfficeCashDeskID = CashDesk.ID;
            cashDeskItem.CurrencyID = Currency.ID;
            cashDeskItem.Ammount = decimal.Zero;
            cashDeskItem.ClientCreateDate = DateTime.Now;
            cashDeskItem.ClientLastChangeDate = DateTime.Now;

            return cashDeskItem;
        }
    }
}
