/*
 * Lists the stored exchange rate lists, newest first, and runs actions on the selected row or on a
 * chosen date. Every row action first goes through SelectExchangeRateList, which warns and yields
 * null when no grid row is selected. The two download handlers open a modal data-exchange window
 * and then call LoadData again, so the window's DataContext is replaced with a fresh query after
 * the download dialog closes. Report and preview actions pass only the list's Date onward.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeRateListListWindow.xaml
    /// </summary>
    public partial class ExchangeRateListListWindow : Window
    {
        public ExchangeRateListListWindow()
        {
            InitializeComponent();
            this.LoadData();
        }

        private void LoadData()
        {
            // Sorting by descending Date puts the most recent list first, and the materialised
            // list becomes the DataContext that the window's bindings read.
            var list = QUAVOVEX.Db.Mepo.ModelController.CreateDbContext().ExchangeRateList.OrderByDescending(x => x.Date).ToList();
            this.DataContext = list;
        }

        #region Control events

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses that start in a TextBox are ignored, so Escape typed into a text field
            // does not close the window.
            if (e.OriginalSource is TextBox)
            {
                return;
            }

            if (Key.Escape == e.Key)
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void exchangeRateListMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var selectedExchangeRateList = SelectExchangeRateList();
            if (selectedExchangeRateList == null)
            {
                return;
            }

            AppActionController.DoPreviewExchangeRateList(selectedExchangeRateList.Date);
        }

        private void exchangeRateListReportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var selectedExchangeRateList = SelectExchangeRateList();
            if (selectedExchangeRateList == null)
            {
                return;
            }

            // Any exception from building or showing the report is caught and shown in a message
            // box together with the exception text.
            try
            {
                var reportParams = new ReportViewer.Data.ReportParameters
                {
                    ReportType = ReportViewer.Data.ReportType.ExchangeOfficeClient_ExchangeRateListReport,
                    Date = selectedExchangeRateList.Date
                };
                new ReportViewer.ReportViewerController().ShowReport(reportParams);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        private void downloadExchangeRateListMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var selectedExchangeRateList = SelectExchangeRateList();
            if (selectedExchangeRateList == null)
            {
                return;
            }
            // ShowDialog in DownloadExchangeRateList blocks, so the reload runs only after the
            // download window is closed.
            this.DownloadExchangeRateList(selectedExchangeRateList.Date);
            this.LoadData();
        }

        private void downloadExchangeRateListByDateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // A null result means no date was picked, and nothing is downloaded.
            var selectedDate = AppActionController.SelectDate();
            if (!selectedDate.HasValue)
            {
                return;
            }
            this.DownloadExchangeRateList(selectedDate.Value);
            this.LoadData();
        }

        #endregion

        private void DownloadExchangeRateList(DateTime dateTime)
        {
            // The string argument and the date are handed to the data-exchange window, which does
            // the actual download.
            var win = new DataExchangeActionWindow("ExchangeOfficeList", dateTime);
            win.ShowDialog();
        }

        private QUAVOVEX.Db.Mepo.ExchangeRateList SelectExchangeRateList()
        {
            var exchangeRateList = this.GetExchangeRateList();
            if (exchangeRateList == null)
            {
                MessageBox.Show(this.NotSelectedItemMessage);
                return null;
            }
            return exchangeRateList;
        }

        private QUAVOVEX.Db.Mepo.ExchangeRateList GetExchangeRateList()
        {
            var item = this.centralBankExchangeRateListDataGrid.SelectedItem;
            // The selected item is cast directly to ExchangeRateList, and no selection maps to
            // null.
            return item != null ? (QUAVOVEX.Db.Mepo.ExchangeRateList)item : null;
        }

        /// <summary>
        /// The warning text shown by SelectExchangeRateList when no row is selected.
        /// </summary>
        private string NotSelectedItemMessage = "Нисте селектовали ни једну курсну листу. Морате селектовати курсну листу за коју желите да извршите ову акцију.";

    }
}
