/*
 * Shows one exchange office transaction for viewing. The transaction becomes the data context for
 * the XAML bindings, and the first tab takes focus. The tabs at positions 1, 2 and 3 are collapsed
 * when the transaction has no banknote, client or storno record respectively. Escape or the cancel
 * button closes the window.
 */
using QUAVOVEX.Db.Mepo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using QUAVOVEX.Mepo.DesktopManager.BLL;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionDetailWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionDetailWindow : Window
    {
        public ExchangeOfficeTransactionDetailWindow(ExchangeOfficeTransaction transaction)
        {
            InitializeComponent();

            this.DataContext = transaction;
            ((TabItem)this.tabControlDefault.Items[0]).Focus();

            // Tabs are found by position, so after the first tab the XAML order must stay
            // banknote, client, storno to match these checks. Each item must be a TabItem, or the
            // cast throws.
            if (transaction.ExchangeOfficeTransactionBanknote == null)
                ((TabItem)this.tabControlDefault.Items[1]).Visibility = Visibility.Collapsed;

            if (transaction.ExchangeOfficeTransactionClient == null)
                ((TabItem)this.tabControlDefault.Items[2]).Visibility = Visibility.Collapsed;

            if (transaction.ExchangeOfficeTransactionStorno == null)
                ((TabItem)this.tabControlDefault.Items[3]).Visibility = Visibility.Collapsed;

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
