/*
 * User control that focuses the currency amount box when loaded. Whenever a text box gets focus,
 * its whole content is selected, so typing replaces the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ExchangeOfficeTransactionUlazBankaView : UserControl
    {
        public ExchangeOfficeTransactionUlazBankaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currencyAmmountTextBox.Focus();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            tb.SelectAll();
        }
    }
}
