/*
 * Shows the app code, app version and database version from AppSpace in a small dialog that closes
 * on Escape or Cancel.
 */
using System.Windows;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            this.appCodeTextBox.Text = AppSpace.AppCode;
            this.appVersionTextBox.Text = AppSpace.AppVersion;
            this.appDbVersionTextBox.Text = AppSpace.AppDbVersion;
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
            // Setting DialogResult closes the window when it was opened with ShowDialog and tells
            // the caller it was cancelled.
            this.DialogResult = false;
        }
    }
}
