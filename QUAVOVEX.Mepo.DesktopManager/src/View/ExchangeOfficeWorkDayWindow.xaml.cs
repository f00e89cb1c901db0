/*
 * Lists the exchange-office work days, newest first, and runs actions on the selected one. Each
 * menu handler gets the day through SelectExchangeOfficeWorkDay, which shows a message and returns
 * null when nothing is selected, then passes the day or its date to AppActionController. Closing a
 * day and checking a closed day reload the list afterwards so the grid shows changed statuses, and
 * import first asks ValidationHelper whether it may run. The context in db is replaced on each
 * reload and disposed when the window closes.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeWorkDayWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeWorkDayWindow : Window
    {
        /// <summary>
        /// Shown by SelectExchangeOfficeWorkDay whenever the grid has no selected row.
        /// </summary>
        private string NotSelectedItemMessage = "Нисте селектовали ни један радни дан. Морате селектовати радни дан за који желите да одрадите ову акцију.";

        /// <summary>
        /// The listed days load their exchange office and lists through this context when
        /// exported, so it lives until the next load or until the window closes.
        /// </summary>
        private CurrencyExchangeClientDbContext db;

        public ExchangeOfficeWorkDayWindow()
        {
            InitializeComponent();
            // Subscribed before LoadData creates the context; the handler reads the field at close
            // time, so it disposes whichever context is current then.
            Closed += (s, e) => db.Dispose();
            LoadData();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys coming from a text box are ignored, so only Escape pressed elsewhere closes the
            // window.
            if (e.OriginalSource is TextBox)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void selectDataPreview_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            // Preview actions receive only the day's date, while the export and import actions
            // below receive the whole entity.
            AppActionController.DoPreviewData(item.Date);
        }

        private void selectReportPreview_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.DoPreviewReport(item.Date);
        }

        private void exportExchangeRateProvisionToFileSystemDefaultLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportWorkDayExchangeRateProvisionToFileSystemDefaultLocation(item);
        }

        private void exportExchangeRateProvisionToFileSystemChooseLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportWorkDayExchangeRateProvisionToFileSystemChooseLocation(item);
        }

        private void exportWorkDayToFileSystemDefaultLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportWorkDayToFileSystemDefaultLocation(item);
        }

        private void exportWorkDayToFileSystemChooseLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportWorkDayToFileSystemChooseLocation(item);
        }

        private void exportDataPackageToFileSystemDefaultLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportDataPackageToFileSystemDefaultLocation(item);
        }

        private void exportDataPackageToFileSystemChooseLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            AppActionController.ExportDataPackageToFileSystemChooseLocation(item);
        }

        private void importExchangeRateProvisionToDbFromFileSystemChooseLocationMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            string message = string.Empty;
            // When the import may not run, the reason comes back in message and is shown instead.
            if (!ValidationHelper.ValidateIsCanExecuteImportData(item, out message))
            {
                MessageBox.Show(message);
                return;
            }

            AppActionController.ImportWorkDayExchangeRateProvisionToDbFromFileSystemChooseLocation(item);
        }

        private void closeWorkDayMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            // Only an open day can be closed; any other status is refused with a message.
            if (item.StatusID != (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                MessageBox.Show("Ова операција се може извршити само за радне дане који су активни!");
                return;
            }

            AppActionController.DoEndWorkDay(item.Date);
            // Reloads so the new status shows; the reload replaces the context, so entities taken
            // before it belong to the disposed one.
            LoadData();
        }

        private void checkWorkDayMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = SelectExchangeOfficeWorkDay();
            if (item == null)
            {
                return;
            }

            // Open days are refused; after that only Zatvoren or status 40 lead to the check, and
            // any other status does nothing without a message.
            if (item.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                MessageBox.Show("Ова операција се може извршити само за радне дане који су затворени!");
                return;
            }

            if (item.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren || item.StatusID == 40)
            {
                // The window is given an action name and the selected day, and the list reloads
                // after it closes.
                var w = new DataExchangeActionWindow("ExchangeOfficeWorkDayValidateDataPackage", item);
                w.ShowDialog();
                LoadData();
            }
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown as a dialog.
            DialogResult = false;
        }

        /// <summary>
        /// A fresh context is created on every load, so the grid always shows current database rows
        /// rather than cached entities. The earlier one is disposed.
        /// </summary>
        public void LoadData()
        {
            db?.Dispose();
            db = ModelController.CreateDbContext();
            var lista = db.ExchangeOfficeWorkDay.OrderByDescending(x => x.Date).ToList();

            this.DataContext = lista;
            // With no work days nothing is selected, so every action shows NotSelectedItemMessage.
            if (lista.Count > 0)
            {
                // Index 0 is the newest day because of the descending sort by Date.
                workDayListDataGrid.SelectedIndex = 0;
                workDayListDataGrid.Focus();
            }
        }

        private ExchangeOfficeWorkDay SelectExchangeOfficeWorkDay()
        {
            // Wraps GetExchangeOfficeWorkDay so each action gets either a day or null after the
            // user has been told why.
            var item = GetExchangeOfficeWorkDay();
            if (item == null)
            {
                MessageBox.Show(NotSelectedItemMessage);
                return null;
            }

            return item;
        }

        private ExchangeOfficeWorkDay GetExchangeOfficeWorkDay()
        {
            // SelectedItem is null when no row is selected; the bound rows are
            // ExchangeOfficeWorkDay entities from LoadData, so the cast matches them.
            var item = workDayListDataGrid.SelectedItem;
            if (item != null)
            {
                return (ExchangeOfficeWorkDay)item;
            }

            return null;
        }
    }
}
