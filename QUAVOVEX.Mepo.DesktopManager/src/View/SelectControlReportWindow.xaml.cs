/*
 * Collects a date-and-hour range and opens one of two bank-sales reports for the current exchange
 * office. The constructor preselects the last seven days and fills both hour combo boxes from a
 * shared 0–23 dictionary. Each report handler runs the same steps. It checks that both dates are
 * picked, adds the selected hours to the dates, and checks that the start is not after the end.
 * Only then does it build ReportParameters from AppSpace.ExchangeOffice and show the report, with
 * any exception reported in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for SelectControlReportWindow.xaml
    /// </summary>
    public partial class SelectControlReportWindow : Window
    {
        public SelectControlReportWindow()
        {
            InitializeComponent();
            // The default range runs from midnight seven days ago to midnight today. For example,
            // if today is the 10th, the range is the 3rd 00:00 to the 10th 00:00 until the user
            // changes the hours.
            this.dateFromDatePicker.SelectedDate = DateTime.Today.AddDays(-7);
            this.dateToDatePicker.SelectedDate = DateTime.Today;
            var hours = new Dictionary<int, string>();
            for (int i = 0; i < 24; i++)
            {
                // The key is the hour number and the value is its display label, for example 9
                // becomes "9:00".
                hours.Add(i, i + ":00");
            }
            this.dateFromHourComboBox.SelectedValuePath = "Key";
            this.dateFromHourComboBox.DisplayMemberPath = "Value";
            this.dateFromHourComboBox.ItemsSource = hours;
            // SelectedValue is matched against boxed int keys, and the click handlers unbox it
            // back to int.
            this.dateFromHourComboBox.SelectedValue = 0;
            this.dateToHourComboBox.SelectedValuePath = "Key";
            this.dateToHourComboBox.DisplayMemberPath = "Value";
            // Both combo boxes share one dictionary instance and both start at hour 0.
            this.dateToHourComboBox.ItemsSource = hours;
            this.dateToHourComboBox.SelectedValue = 0;
        }

        #region Control events

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                this.Close();
            }
        }
                
        private void pregledProdajaBanciPoObaveziReport_Button(object sender, RoutedEventArgs e)
        {
            var dateFrom = this.dateFromDatePicker.SelectedDate;
            var dateTo = this.dateToDatePicker.SelectedDate;

            if (!this.IsParamsValid(dateFrom, dateTo))
            {
                return;
            }

            // This runs only after IsParamsValid, because calling .Value on an unpicked date would
            // throw. The picked hour is added to the date. For example, the 3rd with hour 8
            // becomes the 3rd 08:00.
            int hourFrom = (int)this.dateFromHourComboBox.SelectedValue;
            dateFrom = dateFrom.Value.AddHours(hourFrom);
            int hourTo = (int)this.dateToHourComboBox.SelectedValue;
            dateTo = dateTo.Value.AddHours(hourTo);

            // Order is checked after the hours are applied, so a same-day range from 10:00 to
            // 08:00 is rejected. A range whose start equals its end is accepted.
            if (!this.IsDateOrderValid(dateFrom, dateTo))
            {
                return;
            }

            // The report viewer is created fresh for each click, and its failures are shown as a
            // message instead of propagating.
            try
            {
                var reportParams = new ReportViewer.Data.ReportParameters
                {
                    ReportType = ReportViewer.Data.ReportType.ExchangeOfficeClient_PregledProdajaBanciPoObaveziReport,
                    ExchangeOfficeCode = AppSpace.ExchangeOffice.Code,
                    ExchangeOfficeName = AppSpace.ExchangeOffice.Name,
                    StartDate = dateFrom,
                    EndDate = dateTo,
                };
                new ReportViewer.ReportViewerController().ShowReport(reportParams);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догофила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        private void pregledProdajaBanciProcenatReport_Button(object sender, RoutedEventArgs e)
        {
            var dateFrom = this.dateFromDatePicker.SelectedDate;
            var dateTo = this.dateToDatePicker.SelectedDate;

            if (!this.IsParamsValid(dateFrom, dateTo))
            {
                return;
            }

            int hourFrom = (int)this.dateFromHourComboBox.SelectedValue;
            dateFrom = dateFrom.Value.AddHours(hourFrom);
            int hourTo = (int)this.dateToHourComboBox.SelectedValue;
            dateTo = dateTo.Value.AddHours(hourTo);

            if (!this.IsDateOrderValid(dateFrom, dateTo))
            {
                return;
            }

            try
            {
                // This report differs from the first by its type and by passing an explicit null
                // market code and an empty market name.
                var reportParams = new ReportViewer.Data.ReportParameters
                {
                    ReportType = ReportViewer.Data.ReportType.ExchangeOfficeClient_PregledProdajaBanciProcenatReport,
                    LegalEntityExchangeMarketCode = null,
                    LegalEntityExchangeMarketName = string.Empty,
                    ExchangeOfficeCode = AppSpace.ExchangeOffice.Code,
                    ExchangeOfficeName = AppSpace.ExchangeOffice.Name,
                    StartDate = dateFrom,
                    EndDate = dateTo,
                };
                new ReportViewer.ReportViewerController().ShowReport(reportParams);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догофила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        #endregion

        /// <summary>
        /// Only checks that both dates are picked; order is checked by IsDateOrderValid once the
        /// hours are applied.
        /// </summary>
        private bool IsParamsValid(DateTime? dateFrom, DateTime? dateTo)
        {
            if (!dateFrom.HasValue)
            {
                MessageBox.Show("Морате изабрати почетни датум!");
                return false;
            }

            if (!dateTo.HasValue)
            {
                MessageBox.Show("Морате изабрати крајњи датум!");
                return false;
            }

            return true;
        }

        private bool IsDateOrderValid(DateTime? dateFrom, DateTime? dateTo)
        {
            // Lifted comparison on nullables is false when either side is null, but both callers
            // pass values after IsParamsValid has succeeded.
            if (dateFrom > dateTo)
            {
                MessageBox.Show("Почетни датум не може бити после крајњег датума!");
                return false;
            }
            return true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
