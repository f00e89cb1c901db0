/*
 * Lets the user pick two different currencies in a modal dialog, one from each of two
 * exchange-office services. The constructor loads each service's currencies through
 * ModelController into a CurrencyPairSelectViewModel, which is both the DataContext and the public
 * CurrencyPair result. The OK handler reads both list selections and rejects a missing selection
 * or a pair with the same currency code. Only then does it store both currencies in CurrencyPair
 * and end the dialog with true, so the caller should read CurrencyPair only after ShowDialog
 * returns true.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class CurrencyPairSelectWindow : Window
    {
        public CurrencyPairSelectViewModel CurrencyPair { get; set; }

        public CurrencyPairSelectWindow(ExchangeOfficeService exchangeOfficeService1, ExchangeOfficeService exchangeOfficeService2)
        {
            InitializeComponent();

            ModelController controller = new ModelController();
            var list1 = controller.GetCurrencyByExchangeOfficeService(exchangeOfficeService1).ToList();
            var list2 = controller.GetCurrencyByExchangeOfficeService(exchangeOfficeService2).ToList();
            CurrencyPairSelectViewModel vm = new CurrencyPairSelectViewModel();
            vm.List1 = list1;
            vm.List2 = list2;
            CurrencyPair = vm;

            this.DataContext = CurrencyPair;

            // Only the first list is preselected here, and it takes focus so the keyboard works in
            // it at once.
            currencyList1View.SelectedIndex = 0;
            currencyList1View.Focus();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys that come from a text box are ignored, so Escape pressed while typing does not
            // cancel the dialog.
            if (e.OriginalSource is TextBox)
            {
                return;
            }
            if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
            }
        }
        
        private void currencyListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            var currency1 = GetSelectedItem1();
            // If either list has no selection, OK returns silently and the dialog stays open.
            if (currency1 == null)
            {
                return;
            }
            var currency2 = GetSelectedItem2();
            if (currency2 == null)
            {
                return;
            }
            // Currencies are compared by CurrencyCode, so two Currency objects with the same code
            // count as the same currency.
            if (currency1.CurrencyCode == currency2.CurrencyCode)
            {
                MessageBox.Show("Не могу се изабрати две исте валуте за конверзију!");
                return;
            }
            CurrencyPair.SelectedItem1 = currency1;
            CurrencyPair.SelectedItem2 = currency2;
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The cast assumes the list is bound to Currency items, and a missing selection comes back
        /// as null. GetSelectedItem2 does the same for the second list.
        /// </summary>
        private Currency GetSelectedItem1()
        {
            var selectedItem = currencyList1View.SelectedItem;
            if (selectedItem == null)
            {
                return null;
            }
            else
            {
                return (Currency)selectedItem;
            }
        }

        private Currency GetSelectedItem2()
        {
            var selectedItem = currencyList2View.SelectedItem;
            if (selectedItem == null)
            {
                return null;
            }
            else
            {
                return (Currency)selectedItem;
            }
        }
    }
}
