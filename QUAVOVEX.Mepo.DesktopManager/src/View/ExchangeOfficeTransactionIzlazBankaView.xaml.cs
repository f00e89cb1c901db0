/*
 * When the control loads, focus goes to the currency amount box. Any text box wired to
 * TextBox_GotFocus selects all its text on focus, so typing replaces the old value.
 */
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ExchangeOfficeTransactionIzlazBankaView : UserControl
    {
        public ExchangeOfficeTransactionIzlazBankaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            currencyAmmountTextBox.Focus();
        }
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The as-cast skips senders that are not text boxes.
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
            }
        }
    }
}
