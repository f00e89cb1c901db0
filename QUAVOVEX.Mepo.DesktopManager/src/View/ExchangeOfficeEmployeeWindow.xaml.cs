/*
 * Shows a window that closes on Escape, and whose cancel button sets DialogResult to false, which
 * closes it when shown as a dialog.
 */
using System.Windows;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeEmployeeWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeEmployeeWindow : Window
    {
        public ExchangeOfficeEmployeeWindow()
        {
            this.InitializeComponent();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape closes without setting DialogResult, so a ShowDialog caller still gets
                // false.
                this.Close();
                return;
            }
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

       
    }
}
