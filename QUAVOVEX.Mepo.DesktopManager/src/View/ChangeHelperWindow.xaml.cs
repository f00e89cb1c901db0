/*
 * Code-behind for a modal helper dialog whose DataContext is the ChangeHelperViewModel passed in
 * by the caller. On load it focuses the base-currency amount box. Escape closes the window, and
 * the cancel button makes ShowDialog return false.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ChangeHelperWindow : Window
    {
        public ChangeHelperWindow(ChangeHelperViewModel vm)
        {
            InitializeComponent();
            this.DataContext = vm;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            baseCurrencyAmmountTextBox.Focus();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Selecting the whole text lets a newly typed number replace the old value.
            tb.SelectAll();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
