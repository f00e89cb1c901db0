/*
 * A report selection dialog: the user picks a date and a cash desk employee. Each button looks up
 * the work day registered for that date and starts one report preview through AppActionController.
 * Day-level reports need only the work day, while cash desk and journal reports also pass the
 * selected employee. When the database holds more than one employee, an in-memory entry with Code
 * -1 is placed at the top of the list to stand for all desks. The constructor can lock both inputs
 * so that reports run for the given date and the signed-in employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager;


namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for SelectReportWindow.xaml
    /// </summary>
    public partial class SelectReportWindow : Window
    {
        /// <summary>
        /// Preselects the signed-in employee by matching its Code through SelectedValuePath. If
        /// that code is not in the list, the combo box stays empty and the employee-level buttons
        /// silently do nothing.
        /// </summary>
        public SelectReportWindow(DateTime date, bool isCanChangeDate)
        {
            InitializeComponent();
            this.dateFromDatePicker.SelectedDate = date;

            List<ExchangeOfficeEmployee> exchangeOfficeEmployeeList = GetExchangeOfficeEmployeeList();
            this.exchangeOfficeEmployeeComboBox.SelectedValuePath = "Code";
            this.exchangeOfficeEmployeeComboBox.DisplayMemberPath = "Name";
            this.exchangeOfficeEmployeeComboBox.ItemsSource = exchangeOfficeEmployeeList;
            this.exchangeOfficeEmployeeComboBox.SelectedValue = AppSpace.ExchangeOfficeEmployee.Code;

            if (isCanChangeDate == false)
            {
                this.dateFromDatePicker.IsEnabled = false;
                this.exchangeOfficeEmployeeComboBox.IsEnabled = false;
            }

            this.zbirniDnevnikBlagajneEfektivaButton.Focus();
        }


        /// <summary>
        /// Loads every employee ordered by Code. With two or more employees, an entry with Code -1
        /// and fresh random GUIDs is inserted at index 0; it exists only in memory and is never
        /// added to the context. Example: codes 1 and 2 give the list -1, 1, 2, while a single
        /// employee gives just that employee.
        /// </summary>
        List<ExchangeOfficeEmployee> GetExchangeOfficeEmployeeList()
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            List<ExchangeOfficeEmployee> retList = db
                                    .ExchangeOfficeEmployee
                                    .OrderBy(x => x.Code)
                                    .ToList();

            if (retList.Count > 1)
            {
                ExchangeOfficeEmployee item = new ExchangeOfficeEmployee();
                item.ID = Guid.NewGuid();
                item.Code = -1;
                item.Name = "(*) - Свa благајничка места";
                item.NameAscii = "";
                item.UserName = "";
                item.Password = "";
                item.CreateDate = DateTime.Now;
                item.CreateUserID = Guid.NewGuid();
                item.LastChangeDate = DateTime.Now;
                item.LastChangeUserID = Guid.NewGuid();
              
                retList.Insert(0, item);
            }

            return retList;
        }

        /// <summary>
        /// Unlike SelectDateWindow's PreviewKeyDown handler, this one has no text box check before
        /// closing on Escape.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

           
        }

        /// <summary>
        /// Day-level report: only the work day is needed, so the employee selection is ignored.
        /// </summary>
        private void exchangeRateReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeRateList(workDay);
        }

        private void exchangeOfficeExchangeRateReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeOfficeExchangeRateList(workDay);
        }

        private void exchangeOfficeProvisionReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeOfficeProvision(workDay);
        }

        private void exchangeOfficeMinMaxReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeOfficeMinMax(workDay);
        }

        /// <summary>
        /// Employee-level report: it needs both a work day and a selected employee. The selection
        /// may be the Code -1 entry, which is passed on like any other employee.
        /// </summary>
        private void exchangeOfficeCashDeskBeginReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if(employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeOfficeCashDeskBegin(workDay, employee);
        }

        private void dnevnikTransakcijaButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportDnevnikTransakcija(workDay, employee);
        }

        private void exchangeOfficeCashDeskEndReportButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportExchangeOfficeCashDeskEnd(workDay, employee);
          }

        private void zbirniDnevnikBlagajneEfektivaButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportZbirniDnevnikBlagajneEfektiva(workDay, employee);
        }

        private void zbirniDnevnikBlagajneOstecenaVanopticajnaButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewZbirniDnevnikBlagajneOstecenaVanopticajna(workDay, employee);
        }

        private void zbirniDnevnikBlagajneDinariButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportZbirniDnevnikBlagajneDinari(workDay,employee);
        }

        private void knjigovodstveniIzvestajButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeWorkDay workDay = SelectExchangeOfficeWorkDay();
            if (workDay == null)
            {
                return;
            }

            ExchangeOfficeEmployee employee = GetExchangeOfficeEmployee();
            if (employee == null)
            {
                return;
            }
            AppActionController.DoPreviewReportKnjigovodstveniIzvestaj(workDay, employee);
        }

        /// <summary>
        /// Wraps the lookup with a message box, so each button handler can simply return on null
        /// without telling the user again.
        /// </summary>
        ExchangeOfficeWorkDay SelectExchangeOfficeWorkDay()
        {
            ExchangeOfficeWorkDay retWorkDay = GetExchangeOfficeWorkDay();
            if (retWorkDay == null)
            {
                MessageBox.Show("Изабрани датум није регистрован као радни дан!");
                return null;
            }
            else
            {
                return retWorkDay;
            }

        }

        /// <summary>
        /// Compares ExchangeOfficeWorkDay.Date exactly with the picker value, so a stored date that
        /// carries a time of day would not match. Two work days on the same date make
        /// SingleOrDefault throw.
        /// </summary>
        ExchangeOfficeWorkDay GetExchangeOfficeWorkDay()
        {
            DateTime? dateFrom = this.dateFromDatePicker.SelectedDate;

            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            return db
                                        .ExchangeOfficeWorkDay
                                        .SingleOrDefault(x => x.Date == dateFrom);
        }

        /// <summary>
        /// SelectedItem is cast directly, which works because ItemsSource holds only
        /// ExchangeOfficeEmployee objects, including the Code -1 entry.
        /// </summary>
        ExchangeOfficeEmployee GetExchangeOfficeEmployee()
        {
            object selectedItem = this.exchangeOfficeEmployeeComboBox.SelectedItem;
            if (selectedItem != null)
            { 
                return (ExchangeOfficeEmployee)selectedItem; 
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Setting DialogResult closes the modal window and makes ShowDialog return false.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }





    }
}
