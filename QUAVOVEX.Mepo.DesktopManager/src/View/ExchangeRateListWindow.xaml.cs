/*
 * Shows the rates of one exchange rate list, sorted by each currency's OrderNumber, with the
 * list's date in the caption formatted as day.month.four-digit year.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeRateListWindow.xaml
    /// </summary>
    public partial class ExchangeRateListWindow : Window
    {
        public ExchangeRateListWindow(ExchangeRateList exchangeRateList)
        {
            InitializeComponent();
            captionLabel.Content = "Курсна листа НБС, курсеви на дан: " + exchangeRateList.Date.ToString("dd.MM.yyyy");
            // ToList gives the bindings a fixed snapshot of the rates taken when the window is
            // built.
            this.DataContext = exchangeRateList.ExchangeRate.OrderBy(x => x.Currency.OrderNumber).ToList();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape pressed while a TextBox has focus is ignored, so it does not close the
            // window.
            if (e.OriginalSource is TextBox)
            {
                return;
            }

            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window when it was opened with ShowDialog.
            this.DialogResult = false;
        }
        private void exportDataButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
