/*
 * Collects the machine name of a network database server, checks that a connection to it works,
 * and then writes a configuration file for it. The name is set on DbConnectionController before
 * the async test runs. The config file is written only after the test succeeds, and DialogResult
 * becomes true only when both steps pass.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for NetworkDbServerParamCreateWindow.xaml
    /// </summary>
    public partial class NetworkDbServerParamCreateWindow : Window
    {
        public NetworkDbServerParamCreateWindow()
        {
            this.InitializeComponent();            
        }

        /// <summary>
        /// async void lets the connection test run without blocking the UI, and the try blocks
        /// catch exceptions from both steps.
        /// </summary>
        private async void okButton_Click(object sender, RoutedEventArgs e)
        {
            string dbServerMachineName = this.networkDbServerNameTextBox.Text.Trim();
            if(dbServerMachineName == string.Empty)
            {
                MessageBox.Show("Поље са именом машине на којој се налази база података не може бити празно.");
                return;
            }
            try
            {
                // The name is assigned before testing, so it stays set even when the test then
                // fails.
                QUAVOVEX.Db.Mepo.DbConnectionController.DbServerName = dbServerMachineName;
                await DbConnectionController.TestDbConnectionAsync();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Догодила се грешка при покушају конекције на базу података! " + 
                    "Ова грешка указује да сервер базе података није доступан на изабраној машини.\r\n" + ex.Message, 
                    "Грешка при провери конекције на базу података");
                return;
            }
            try
            {
                // The file is written only for a name whose connection test has just passed.
                InstallNetworkDbController.InstallDbConfigFile(dbServerMachineName);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Догодила се грешка при покушају креирања конфигурационог фајла.\r\n" + ex.Message);
                return;
            }
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Close leaves DialogResult unset, so ShowDialog returns false.
            this.Close();
        }
    }
}
