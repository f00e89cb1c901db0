/*
 * Shows a licence window that closes on Escape or Cancel and opens the activation login as a modal
 * child dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeSoftwareLicenceWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeSoftwareLicenceWindow : Window
    {
        public ExchangeOfficeSoftwareLicenceWindow()
        {
            InitializeComponent();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and returns false
            // to the caller.
            this.DialogResult = false;
        }

        private void softwareLicenceActivation_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the activation window closes, and this window stays open
            // afterwards.
            var win = new AppActivationLoginWindow();
            win.ShowDialog();
        }

               
    }
}
