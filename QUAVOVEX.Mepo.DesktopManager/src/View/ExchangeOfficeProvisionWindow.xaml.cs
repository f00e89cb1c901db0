/*
 * Shows and edits the per-currency provisions of one exchange-office work day. The constructor
 * opens a context that lives as long as the window and shows the OK button only for an open day.
 * LoadData then binds the day's stored provisions and adds a zero-valued row for every active
 * currency, other than the central-bank-rate type, that has none. The OK handler checks that the
 * day is still the current date, validates the bound list against CurrencyList, stamps a change
 * time on rows whose values differ from a separately loaded copy, and saves everything through the
 * shared context.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeProvisionWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeProvisionWindow : Window
    {
        /// <summary>
        /// The day being edited: its ID filters the rows, its status decides whether saving is
        /// offered, and its Date must equal today's date for a save to go through.
        /// </summary>
        protected ExchangeOfficeWorkDay WorkDay;
        /// <summary>
        /// One context lives as long as the window, so rows added in LoadData and edits in the grid
        /// are saved together by SaveChanges; it is disposed when the window closes.
        /// </summary>
        protected CurrencyExchangeClientDbContext db;
        /// <summary>
        /// Filled by LoadData and passed to the validator on OK, so LoadData must run before any
        /// save; it also decides which currencies get placeholder rows.
        /// </summary>
        protected List<Currency> CurrencyList { get; set; }

        public ExchangeOfficeProvisionWindow(ExchangeOfficeWorkDay workDay)
        {
            InitializeComponent();

            db = ModelController.CreateDbContext();
            Closed += (s, e) => db.Dispose();
            WorkDay = workDay;

            // Hidden, not Collapsed, so the button keeps its layout space; on a day that is not
            // open the window is read-only in effect.
            if (WorkDay.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                okButton.Visibility = Visibility.Visible;
            }
            else
            {
                okButton.Visibility = Visibility.Hidden;
            }

            captionLabel.Content = "Провизије мењачнице на дан: " + WorkDay.Date.ToString("dd.MM.yyyy");

            // Runs last because it filters by WorkDay.ID and uses the db context created above.
            LoadData();
        }

        public void LoadData()
        {
            // SingleOrDefault throws if a work day has more than one provision list.
            var provisionList = db.ExchangeOfficeProvisionList.Where(x => x.ExchangeOfficeWorkDayID == WorkDay.ID).SingleOrDefault();

            // Stored rows come sorted by Currency.OrderNumber; placeholder rows added below are
            // appended after them in CurrencyList order.
            var list = provisionList.ExchangeOfficeProvision.OrderBy(x => x.Currency.OrderNumber).ToList();

            this.CurrencyList = db.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList();

            foreach (Currency item in CurrencyList)
            {
                // Throws if two stored provisions share a currency.
                var provision = list.Where(x => x.CurrencyID == item.ID).SingleOrDefault();
                if (provision == null)
                {
                    // For example, with five active currencies and stored provisions for two of
                    // them, three rows with all four amounts at 0 are created, dated at the day's
                    // OpenDate.
                    var newProvision = new ExchangeOfficeProvision();
                    newProvision.ID = Guid.NewGuid();
                    newProvision.ExchangeOfficeProvisionListID = provisionList.ID;
                    newProvision.Currency = item;
                    newProvision.CurrencyID = item.ID;
                    newProvision.Otkup = 0;
                    newProvision.OtkupOstecene = 0;
                    newProvision.OtkupVanOpticajne = 0;
                    newProvision.Prodaja = 0;
                    newProvision.ClientCreateDate = WorkDay.OpenDate;
                    newProvision.ClientLastChangeDate = WorkDay.OpenDate;

                    // The row goes into both the bound list and the context, so it appears in the
                    // grid and is inserted by the same SaveChanges that writes the edits.
                    list.Add(newProvision);

                    //add item to context
                    db.ExchangeOfficeProvision.Add(newProvision);
                }
            }

            // okButton_Click casts DataContext back to List<ExchangeOfficeProvision>, so it must
            // stay that type.
            this.DataContext = list;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys coming from a text box are ignored, so Escape while editing a value does not
            // close the window.
            if (e.OriginalSource is TextBox)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving is allowed only on the work day itself; a window opened before midnight
            // cannot save after it.
            if (TimeController.GetCurrentDateInRequiredTimeZone() != WorkDay.Date)
            {
                MessageBox.Show("Подаци не могу бити снимљени, зато што је изабрани радни дан истекао!");
                return;
            }

            var list = (List<ExchangeOfficeProvision>)this.DataContext;
            if (list == null)
            {
                MessageBox.Show("Неочекивана грешка. Листа провизија не постоји!");
                return;
            }

            try
            {
                string message = string.Empty;
                // The validator returns its reason in message, which is shown to the user.
                if (!ValidationHelper.ValidateExchangeOfficeProvisionList(list, CurrencyList, out message))
                {
                    MessageBox.Show("Листа провизија није валидна.\r\n" + message, "Грешка у листи провизија");
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекавана грашка при валидацији података!\r\n" + ex.Message);
                return;
            }

            try
            {
                var date = TimeController.GetCurrentTimeInRequiredTimeZone();
                // A separate context returns the values as stored, not the tracked entities edited
                // in the grid, so the comparison below can detect changes.
                var currentList = GetExchangeOfficeProvisionList();

                foreach (var item in list)
                {
                    var currentItem = currentList.SingleOrDefault(x => x.CurrencyID == item.CurrencyID);
                    // A currency with no stored row is a newly added placeholder, so it is always
                    // stamped.
                    if (currentItem == null)
                    {
                        item.ClientLastChangeDate = date;
                        continue;
                    }

                    // Only rows whose amounts changed get a new ClientLastChangeDate; unchanged
                    // rows keep their stored date.
                    if (item.Otkup != currentItem.Otkup ||
                        item.OtkupOstecene != currentItem.OtkupOstecene ||
                        item.OtkupVanOpticajne != currentItem.OtkupVanOpticajne ||
                        item.Prodaja != currentItem.Prodaja)
                    {
                        item.ClientLastChangeDate = date;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекавана грашка при припреми података за снимање!\r\n" + ex.Message);
                return;
            }

            try
            {
                // On failure the window stays open and the context keeps its pending inserts and
                // edits, so OK can be pressed again.
                db.SaveChanges();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Дошло је до грешке при снимању података!\r\n"+ ex.Message, "Грешка при снимању података");
                return;
            }
            
            // Reached only after a successful save; setting DialogResult closes a window shown as
            // a dialog.
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved; pending changes are dropped when the context is disposed on close.
            DialogResult = false;
        }

        private List<ExchangeOfficeProvision> GetExchangeOfficeProvisionList()
        {            
            // Short-lived context disposed when the method returns.
            using var dbContext = ModelController.CreateDbContext();
            var currentList = dbContext.ExchangeOfficeProvisionList.Where(x => x.ExchangeOfficeWorkDayID == WorkDay.ID).SingleOrDefault();
            return currentList.ExchangeOfficeProvision.ToList();
        }
    }
}
