/*
 * Puts keyboard focus on the amount box when the view loads and selects a text box's whole text
 * when it gets focus, so typing replaces the old value.
 */
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionOtkupView.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionOtkupView : UserControl
    {
        public ExchangeOfficeTransactionOtkupView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetCurrencyAmmountFocus();
        }

        /// <summary>
        /// Public so the focus can be set again from outside, not only on load.
        /// </summary>
        public void SetCurrencyAmmountFocus()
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

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
