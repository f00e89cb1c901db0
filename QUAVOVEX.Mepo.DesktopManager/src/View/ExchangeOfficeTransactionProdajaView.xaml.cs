/*
 * Puts keyboard focus on the amount box when the view loads, and selects a text box's whole text
 * when it gets focus, so typing replaces the old value.
 */
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionProdajaView.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionProdajaView : UserControl
    {
        public ExchangeOfficeTransactionProdajaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currencyAmmountTextBox.Focus();
        }

        /// <summary>
        /// Wired from markup; the cast expects the sender to be a TextBox.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
