/*
 * Opens the internal accounting report for one work day and one cashier or all cashiers. The
 * constructor loads employees through GetExchangeOfficeEmployeeList, preselects the current
 * AppSpace employee, and can lock the date and employee when the caller passes false. Clicking the
 * report button resolves the picked date to a registered work day, warns if none exists, and
 * passes the work day and the selected employee to AppActionController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for SelectReportInternalWindow.xaml
    /// </summary>
    public partial class SelectReportInternalWindow : Window
    {
        public SelectReportInternalWindow(DateTime date, bool isCanChangeDate)
        {
            InitializeComponent();
            this.dateFromDatePicker.SelectedDate = date;
            var exchangeOfficeEmployeeList = this.GetExchangeOfficeEmployeeList();
            this.exchangeOfficeEmployeeComboBox.SelectedValuePath = "Code";
            this.exchangeOfficeEmployeeComboBox.DisplayMemberPath = "Name";
            this.exchangeOfficeEmployeeComboBox.ItemsSource = exchangeOfficeEmployeeList;
            this.exchangeOfficeEmployeeComboBox.SelectedValue = AppSpace.ExchangeOfficeEmployee.Code;

            // With false, the date and employee passed in or preselected are fixed, and the user
            // can only run the report or cancel.
            if (isCanChangeDate == false)
            {
                this.dateFromDatePicker.IsEnabled = false;
                exchangeOfficeEmployeeComboBox.IsEnabled = false;
            }

            // Initial keyboard focus goes to the report button.
            this.knjigovodstveniIzvestajInterniButton.Focus();
        }

        private List<ExchangeOfficeEmployee> GetExchangeOfficeEmployeeList()
        {
            using var db = ModelController.CreateDbContext();
            var exchangeOfficeEmployeeList = db.ExchangeOfficeEmployee.OrderBy(x => x.Code).ToList();
            // An all-cashiers entry is added only when there are at least two employees. For
            // example, codes 1, 2, 3 become -1, 1, 2, 3, while a single employee gets no extra
            // entry.
            if (exchangeOfficeEmployeeList.Count > 1)
            {
                // This entry exists only in the in-memory list and is never added to the context.
                // Its Code of -1 marks it, and its IDs and timestamps are generated on each call.
                var exchangeOfficeEmployeeAll = new ExchangeOfficeEmployee { ID = Guid.NewGuid(), Code = -1, Name = "(*) - Свa благајничка места", NameAscii = "", UserName = "", Password = "", CreateDate = DateTime.Now, CreateUserID = Guid.NewGuid(), LastChangeDate = DateTime.Now, LastChangeUserID = Guid.NewGuid() };
                exchangeOfficeEmployeeList.Insert(0, exchangeOfficeEmployeeAll);
            }
            return exchangeOfficeEmployeeList;
        }

        #region Control events

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                this.Close();
            }
        }

        private void knjigovodstveniIzvestajInterniButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.SelectExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
            {
                return;
            }
            // The synthetic -1 entry, if chosen, is returned here like any real employee.
            ExchangeOfficeEmployee exchangeOfficeEmployee = this.GetExchangeOfficeEmployee();
            if (exchangeOfficeEmployee == null)
            {
                return;
            }

            AppActionController.DoPreviewReportKnjigovodstveniIzvestajInterni(exchangeOfficeWorkDay, exchangeOfficeEmployee);
        }

        #endregion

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
            // A new context is used for each lookup. No match gives null, and more than one row
            // for the date makes SingleOrDefault throw.
            return db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == date);
        }

        private ExchangeOfficeEmployee GetExchangeOfficeEmployee()
        {
            object item = this.exchangeOfficeEmployeeComboBox.SelectedItem;
            return item != null ? (ExchangeOfficeEmployee)item : null;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
