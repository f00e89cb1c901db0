/*
 * Opens the activation flow. OK creates an empty ActivateApp, passes it to
 * AppActivationLoginWindow as its DataContext, and closes with true only when that login dialog
 * returns true.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using QUAVOVEX.Mepo.DesktopManager.Model;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class AppActivationWindow : Window
    {
        public AppActivationWindow()
        {
            InitializeComponent();
        }
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            ActivateApp activate = new ActivateApp();
            
            AppActivationLoginWindow loginWindow = new AppActivationLoginWindow();
            loginWindow.DataContext = activate;
            // A false or null result from the login dialog leaves this window open for another
            // try.
            if (loginWindow.ShowDialog() == true)
            {
                this.DialogResult = true;
            }
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the operating system open the link's URI with its default
            // handler instead of starting it as a program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
