/*
 * Edits the cash-desk state of one work day and one employee for a chosen state type, shown as
 * three grids, one per cash-desk type. On construction it makes sure cash-desk records exist for
 * the day, then LoadData reads the matching cash desks into a fresh view model. The add, edit and
 * delete buttons of each grid go through shared helpers. These either open
 * ExchangeOfficeCashDeskItemEditWindow or delete rows in the database, and after a change they
 * call LoadData again, so the grids show data reread from the database. Each database step opens
 * its own short-lived context.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ExchangeOfficeCashDeskEditWindow : Window
    {
        /// <summary>
        /// LoadData replaces this as a whole; the grid handlers read its Opticajne, Ostecene and
        /// Vanopticajne cash desks.
        /// </summary>
        protected ExchangeOfficeCashDeskStateViewModel VM { get; set; }
        /// <summary>
        /// WorkDay, ExchangeOfficeEmployee and the state type set in the constructor are the three
        /// filters LoadData applies.
        /// </summary>
        protected ExchangeOfficeWorkDay WorkDay;
        protected ExchangeOfficeEmployee ExchangeOfficeEmployee;
        protected ExchangeOfficeCashDeskStateTypeEnum ExchangeOfficeCashDeskStateTypeEnum;

        /// <summary>
        /// The state type decides which cash desks LoadData shows; only Before changes the
        /// title, other types keep the title from the XAML.
        /// </summary>
        public ExchangeOfficeCashDeskEditWindow(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum exchangeOfficeCashDeskStateTypeEnum)
        {
            InitializeComponent();
            this.WorkDay = workDay;
            this.ExchangeOfficeEmployee = exchangeOfficeEmployee;
            this.ExchangeOfficeCashDeskStateTypeEnum = exchangeOfficeCashDeskStateTypeEnum;
            if (ExchangeOfficeCashDeskStateTypeEnum == ExchangeOfficeCashDeskStateTypeEnum.Before)
            {
                this.Title = "Постављање почетног стања благајне";
            }
            // The caption is the window title, then the work day formatted as two-digit day,
            // two-digit month and four-digit year, then the employee name.
            captionLabel.Content = this.Title+" на дан: "+workDay.Date.ToString("dd.MM.yyyy")+", Благајничко место: "+exchangeOfficeEmployee.Name;
            using (var dc = ModelController.CreateDbContext())
            {
                // The check matches on the work day and AppSpace.ExchangeOfficeEmployee only; the
                // state type plays no part in it.
                if (!dc.ExchangeOfficeCashDesk.Any(x => x.ExchangeOfficeWorkDayID == workDay.ID && x.ExchangeOfficeEmployeeID == AppSpace.ExchangeOfficeEmployee.ID))
                {
                    ExchangeOfficeCashDeskStateController ctrl = new ExchangeOfficeCashDeskStateController();
                    // When the current employee has no cash desk for this day, the states are
                    // created here and LoadData below shows them.
                    ctrl.CreateExchangeOfficeCashDeskState(workDay, AppSpace.ExchangeOfficeEmployee);
                }
            }
            // LoadData has to run after the possible creation above, or the grids would not show
            // newly created states.
            LoadData();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys that come from a text box are ignored, so Escape pressed while typing does not
            // close the window.
            if (e.OriginalSource is TextBox)
            {
                return;
            }
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Adds a row for AppSpace.BaseCurrency to the Opticajne desk without opening the currency
        /// picker.
        /// </summary>
        private void opticajneAddBaseCurrency_Click(object sender, RoutedEventArgs e)
        {
            AddExchangeOfficeCashDeskItem(VM.Opticajne, AppSpace.BaseCurrency);
        }

        private void opticajneAdd_Click(object sender, RoutedEventArgs e)
        {
            // Each grid pairs its currency picker with one cash-desk type: Opticajne with Indoor,
            // Ostecene with Outdoor and Vanopticajne with Transit. LoadData uses the same pairing
            // to fill the grids.
            Currency selectedItem = AppDialogController.SelectCurrency(10, 30, (int)ExchangeOfficeCashDeskTypeEnum.Indoor);
            if (selectedItem == null)
            {
                return;
            }
            AddExchangeOfficeCashDeskItem(VM.Opticajne, selectedItem);
        }

        private void opticajneEdit_Click(object sender, RoutedEventArgs e)
        {
            // Edit and delete in all three grids act on the selected row and do nothing when no
            // row is selected.
            var selectedItem = opticajneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            EditExchangeOfficeCashDeskItem(position);
        }

        private void opticajneDelete_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = opticajneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            DeleteExchangeOfficeCashDeskItem(position);
        }

        private void osteceneAdd_Click(object sender, RoutedEventArgs e)
        {
            Currency selectedItem = AppDialogController.SelectCurrency(10, 30, (int)ExchangeOfficeCashDeskTypeEnum.Outdoor);
            if (selectedItem == null)
            {
                return;
            }
            AddExchangeOfficeCashDeskItem(VM.Ostecene, selectedItem);
        }

        private void osteceneEdit_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = osteceneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            EditExchangeOfficeCashDeskItem(position);
        }

        private void osteceneDelete_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = osteceneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            DeleteExchangeOfficeCashDeskItem(position);
        }

        private void vanopticajneAdd_Click(object sender, RoutedEventArgs e)
        {
            Currency selectedItem = AppDialogController.SelectCurrency(10, 30, (int)ExchangeOfficeCashDeskTypeEnum.Transit);
            if (selectedItem == null)
            {
                return;
            }
            AddExchangeOfficeCashDeskItem(VM.Vanopticajne, selectedItem);
        }

        private void vanopticajneEdit_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = vanopticajneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            EditExchangeOfficeCashDeskItem(position);
        }

        private void vanopticajneDelete_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = vanopticajneDataGrid.SelectedItem;
            if (selectedItem == null)
            {
                return;
            }
            ExchangeOfficeCashDeskItem position = (ExchangeOfficeCashDeskItem)selectedItem;
            DeleteExchangeOfficeCashDeskItem(position);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// A currency may appear at most once per cash desk. If an item for the same desk and
        /// currency already exists, the method stops here with a message and no dialog. Otherwise
        /// the item window opens in add mode, with the currency set and no item, and the grids
        /// reload only when it returns true.
        /// </summary>
        private void AddExchangeOfficeCashDeskItem(ExchangeOfficeCashDesk cashDesk, Currency currency)
        {
            using (var dc = ModelController.CreateDbContext())
            {
                if (dc.ExchangeOfficeCashDeskItem.Where(x => x.ExchangeOfficeCashDeskID == cashDesk.ID && x.CurrencyID == currency.ID).Count() > 0)
                {
                    MessageBox.Show("Већ постоји унето стање благајне за изабрану валуту.");
                    return;
                }
            }
            ExchangeOfficeCashDeskItemEditWindow wnd = new ExchangeOfficeCashDeskItemEditWindow(cashDesk, currency, null);
            if (wnd.ShowDialog() != true)
            {
                return;
            }
            LoadData();
        }

        private void EditExchangeOfficeCashDeskItem(ExchangeOfficeCashDeskItem item)
        {
            // Edit mode passes the item and its cash desk with no currency; a cancelled dialog
            // leaves the grids as they are.
            ExchangeOfficeCashDeskItemEditWindow wnd = new ExchangeOfficeCashDeskItemEditWindow(item.ExchangeOfficeCashDesk, null, item);
            if (wnd.ShowDialog() != true)
            {
                return;
            }
            LoadData();
        }

        private void DeleteExchangeOfficeCashDeskItem(ExchangeOfficeCashDeskItem item)
        {
            // Any answer other than Yes leaves the item untouched.
            if (MessageBox.Show("Да ли сте сигурни да желите да обришете изабрану ставку?", "Брисање ставке из благајне", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                using (var dc = ModelController.CreateDbContext())
                {
                    // The entity is looked up again in this new context, because the grid row
                    // comes from the context that LoadData has already disposed.
                    var entity = dc.ExchangeOfficeCashDeskItem.Find(item.ID);
                    dc.ExchangeOfficeCashDeskItem.Remove(entity);
                    // The item with the same currency in the After cash desk of the same day,
                    // employee and cash-desk type is deleted together with this one.
                    // SingleOrDefault throws if more than one such item matches, and the catch
                    // below reports it.
                    var afterEntity = dc.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID == item.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID && x.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID == item.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID && x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After && x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID == item.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID && x.CurrencyID == item.CurrencyID);
                    dc.ExchangeOfficeCashDeskItem.Remove(afterEntity);
                    // Both removals are saved in one SaveChanges call, so if any step before it
                    // throws, nothing is deleted.
                    dc.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом покушаја снимања података.\r\n" + ex.Message);
            }
            // The grids are reloaded whether or not the delete succeeded.
            LoadData();
        }

        /// <summary>
        /// Reads the cash desks for WorkDay, ExchangeOfficeEmployee and the current state type.
        /// Their items and each item's Currency are loaded eagerly, because the context is disposed
        /// before the grids use them.
        /// </summary>
        public void LoadData()
        {
            using (var dc = ModelController.CreateDbContext())
            {
                var list = dc.ExchangeOfficeCashDesk.Include("ExchangeOfficeCashDeskItem.Currency").Where(x => x.ExchangeOfficeWorkDayID == WorkDay.ID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum).Where(x => x.ExchangeOfficeEmployeeID == ExchangeOfficeEmployee.ID).ToList();
                ExchangeOfficeCashDeskStateViewModel newVM = new ExchangeOfficeCashDeskStateViewModel();
                // SingleOrDefault leaves a grid's desk null when no desk of that type exists, and
                // throws when there are two.
                newVM.Opticajne = list.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor);
                newVM.Ostecene = list.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor);
                newVM.Vanopticajne = list.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit);
                VM = newVM;
                // Clearing DataContext first detaches every binding from the old view model before
                // the new one is attached.
                base.DataContext = null;
                base.DataContext = VM;
            }
        }
    }
}
