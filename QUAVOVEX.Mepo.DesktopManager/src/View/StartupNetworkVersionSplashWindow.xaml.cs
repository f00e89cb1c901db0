/*
 * Runs the startup checks for the networked database one timer tick after the splash loads. It
 * first makes sure a server name is known, either read from the config file or set through
 * NetworkDbServerParamCreateWindow. Next it tests the connection, validates the database version
 * and runs a migration when validation fails. Each error shows a message box and closes the
 * splash, and so does each declined prompt. On success the splash hides itself and hands off to
 * AppStartupController.StartApp.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using System;
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for StartupNetworkVersionSplashWindow.xaml
    /// </summary>
    public partial class StartupNetworkVersionSplashWindow : Window
    {
        /// <summary>
        /// A one-shot delay, so the checks run after the window has appeared rather than inside the
        /// constructor.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;

        public StartupNetworkVersionSplashWindow()
        {
            InitializeComponent();
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            // The timer is started in Loaded, so the first tick comes about one second after the
            // window is shown.
            dispatcherTimer.Start();
        }

        private async void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the checks run once. Without it, the timer would keep ticking
            // every second during the awaited connection test and start the sequence again.
            dispatcherTimer.Stop();

            if (!InstallNetworkDbController.IsExistDbConfigFile())
            {
                if (MessageBox.Show("Не постоји конфигурациони фајл са информацијом о локацији базе података на мрежи! Да ли желите да га креирате?", "Креирање конфигурационог фајла", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    this.Close();
                    return;
                }

                // Declining or cancelling the parameter dialog ends startup. On success the flow
                // goes straight to the version check without a connection test in this method.
                if (!IsCreateNetworkDbServerParamProcessSuccess())
                {
                    this.Close();
                    return;
                }         
            }
            else
            {
                string dbServerName = null;
                try
                {
                    // A failure to read the file is reported and closes the splash without
                    // offering to recreate the file.
                    dbServerName = InstallNetworkDbController.ReadConfigFile();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Догодила се неочекивана грешка у апликацији при читању параметара сервера базе података!\r\n" + ex.Message);
                    this.Close();
                    return;
                }

                try
                {
                    // The server name is assigned before the test, so the test targets the
                    // configured server.
                    DbConnectionController.DbServerName = dbServerName;

                    await DbConnectionController.TestDbConnectionAsync();
                }
                catch (Exception ex)
                {
                    if (MessageBox.Show("Догодила се грешка при покушају конекције на базу података! Ова грешка указује да сервер базе података није доступан на локацији серверу базе података, дефинисаном у конфигурационом фајлу. Да ли желите да поново поставите сервер базе података?", "Грешка при провери конекције на базу података", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        this.Close();
                        return;
                    }

                    // After the parameters are re-entered, the flow continues to the version check
                    // without testing the connection again.
                    if (!IsCreateNetworkDbServerParamProcessSuccess())
                    {
                        this.Close();
                        return;
                    }
                }
            }

            //Check DbVersion
            bool result = false;
            try
            {
                // A false result sends the flow to ExecuteDbUpdate, while an exception ends
                // startup.
                result = AppSpace.ValidateDbVersion();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при валидацији верзије базе података!\r\n" + ex.Message, "Грешка при провери валидности верзије базе података");
                this.Close();
                return;
            }

            if(!result)
            {
                //Start db update
                try
                {
                    AppSpace.ExecuteDbUpdate();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Догодила се грешка при миграцији базе података на нову верзију!\r\n" + ex.Message, "Грешка при миграцији базе података  на нову верзију");
                    this.Close();
                    return;
                }
            }   
            
            // Hiding keeps this window alive while the app starts, and it is closed only if
            // StartApp returns false.
            this.Hide();
            if(!AppStartupController.StartApp())
                this.Close();
        }

        /// <summary>
        /// Returns true only when the dialog's ShowDialog returned true. A cancel, a close that
        /// yields null, or a shown exception all give false.
        /// </summary>
        private bool IsCreateNetworkDbServerParamProcessSuccess()
        {
            try
            {
                NetworkDbServerParamCreateWindow networkDbServerParamCreateWindow = new NetworkDbServerParamCreateWindow();

                if(networkDbServerParamCreateWindow.ShowDialog() != true)
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка у апликацији!\r\n" + ex.Message);
                return false;
            }

            return true;
        }
    }
}
