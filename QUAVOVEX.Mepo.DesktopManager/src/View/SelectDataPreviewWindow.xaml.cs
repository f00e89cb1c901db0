/*
 * Lets the user pick a date and a cashier and then opens previews of that day's rate lists,
 * provisions, cash-desk states or transactions. Each button handler first resolves the picked date
 * to a registered work day through a fresh database query, and warns and stops if none exists. The
 * cash-desk and transaction previews also need a selected employee. All previews are delegated to
 * AppActionController. The employee combo box is filled by LoadData, which preselects the employee
 * currently held in AppSpace.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for SelectDataPreviewWindow.xaml
    /// </summary>
    public partial class SelectDataPreviewWindow : Window
    {
        public SelectDataPreviewWindow(DateTime date)
        {
            this.InitializeComponent();
            // The date is set before LoadData, and the work day is looked up from the picker only
            // when a button is clicked.
            this.dateFromDatePicker.SelectedDate = date;
            this.LoadData();
        }

        #region Control events

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                this.Close();
            }
        }

        /// <summary>
        /// This preview needs only the work day's Date, not the work day record itself.
        /// </summary>
        private void exchangeRateListButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            AppActionController.DoPreviewExchangeRateList(exchangeOfficeWorkDay.Date);
        }

        private void exchangeOfficeExchangeRateListButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            AppActionController.DoPreviewExchangeOfficeExchangeRateList(exchangeOfficeWorkDay);

        }

        private void exchangeOfficeProvisionButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            AppActionController.DoPreviewExchangeOfficeProvisionList(exchangeOfficeWorkDay);
        }
                
        private void exchangeOfficeCashDeskStateBeginButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            // When no employee is selected, this handler returns without showing any message,
            // unlike the missing work-day case.
            ExchangeOfficeEmployee exchangeOfficeEmployee = this.GetExchangeOfficeEmployee();
            if (exchangeOfficeEmployee == null)
            {
                return;
            }

            AppActionController.DoPreviewExchangeOfficeCashDeskBegin(exchangeOfficeWorkDay, exchangeOfficeEmployee);
        }

        private void exchangeOfficeTransactionButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            ExchangeOfficeEmployee exchangeOfficeEmployee = this.GetExchangeOfficeEmployee();
            if (exchangeOfficeEmployee == null)
            {
                return;
            }

            AppActionController.DoPreviewExchangeOfficeTransaction(exchangeOfficeWorkDay, exchangeOfficeEmployee);
        }

        private void exchangeOfficeCashDeskStateEndButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            ExchangeOfficeEmployee exchangeOfficeEmployee = this.GetExchangeOfficeEmployee();
            if (exchangeOfficeEmployee == null)
            {
                return;
            }

            AppActionController.DoPreviewExchangeOfficeCashDeskEnd(exchangeOfficeWorkDay, exchangeOfficeEmployee);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        #endregion

        public void LoadData()
        {
            // The context is disposed when LoadData returns, after ToList has already materialised
            // the employees.
            using var db = QUAVOVEX.Db.Mepo.ModelController.CreateDbContext();
            var exchangeOfficeEmployeeList = db.ExchangeOfficeEmployee.OrderBy(x => x.Code).ToList();
            this.exchangeOfficeEmployeeComboBox.SelectedValuePath = "Code";
            this.exchangeOfficeEmployeeComboBox.DisplayMemberPath = "Name";
            this.exchangeOfficeEmployeeComboBox.ItemsSource = exchangeOfficeEmployeeList;
            // Selection matches on Code. If the current AppSpace employee's code is not in the
            // list, nothing is preselected.
            this.exchangeOfficeEmployeeComboBox.SelectedValue = AppSpace.ExchangeOfficeEmployee.Code;
        }

        /// <summary>
        /// This wraps GetExchangeOfficeWorkDay and shows a warning whenever the picked date has no
        /// work day.
        /// </summary>
        private ExchangeOfficeWorkDay SelectExchangeOfficeWorkDay()
        {
            var exchangeOfficeWorkDay = this.GetExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                MessageBox.Show("Изабрани датум није регистрован као радни дан!");
                return null;
            }

            return exchangeOfficeWorkDay;
        }

        private ExchangeOfficeWorkDay GetExchangeOfficeWorkDay()
        {
            var date = this.dateFromDatePicker.SelectedDate;
            using var db = ModelController.CreateDbContext();
            // The picker's value at click time is compared for exact equality. No match gives
            // null, and SingleOrDefault throws if more than one work day shares the date.
            return db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == date);
        }

        private ExchangeOfficeEmployee GetExchangeOfficeEmployee()
        {
            object item = this.exchangeOfficeEmployeeComboBox.SelectedItem;
            // The selected item is cast to ExchangeOfficeEmployee, and no selection gives null.
            return item != null ? (ExchangeOfficeEmployee)item : null;
        }
    }
}
