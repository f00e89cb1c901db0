/*
 * Input view for an exchange (zamena) transaction. It puts focus in the amount box when loaded and
 * selects a text box's whole content when it gets focus.
 */
using QUAVOVEX.Db.Mepo;
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionZamenaView.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionZamenaView : UserControl
    {
        public ExchangeOfficeTransactionZamenaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.currencyAmmountTextBox.Focus();
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
