/*
 * Runs the startup checks for the standard version when the splash window loads. It installs the
 * local database, tests the connection, validates the database version and migrates it if needed,
 * then starts the application. Each step runs only if the previous one did not throw. Any failure
 * shows a message and closes the splash, so the application is never started.
 */
using System;
using System.Windows;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for StartupStandardVersionSplashWindow.xaml
    /// </summary>
    public partial class StartupStandardVersionSplashWindow : Window
    {
        public StartupStandardVersionSplashWindow()
        {
            InitializeComponent();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays false unless validation succeeds, so a false value here leads to the update
            // step.
            bool isValidDbVersion = false;
            try
            {
                //Install local db
                Controller.InstallLocalDbController.InstallDatabase();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при иницијалном креирању базе података за стандардну верзију апликације!\r\n" + ex.Message, "Грешка при иницијалном креирању базе података");
                Close();
                return;
            }
            try
            {
                //Connection validity
                await DbConnectionController.TestDbConnectionAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при покушају конекције на базу података! Ова грешка указује да база података није инсталирана на адекватан начин.\r\n" + ex.Message, "Грешка при провери базе података");
                Close();
                return;
            }
            try
            {
                //Db version validity
                isValidDbVersion = AppSpace.ValidateDbVersion();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при валидацији верзије базе података!\r\n" + ex.Message, "Грешка при провери валидности верзије базе података");
                Close();
                return;
            }
            // After ExecuteDbUpdate succeeds, the version is not validated a second time before
            // startup continues.
            if (!isValidDbVersion)
            {
                //Update db
                try
                {
                    AppSpace.ExecuteDbUpdate();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Догодила се грешка при миграцији базе података на нову верзију!\r\n" + ex.Message, "Грешка при миграцији базе података  на нову верзију");
                    Close();
                    return;
                }
            }
            // The splash is hidden, not closed, while StartApp runs. It is closed only when
            // StartApp returns false, so on success it stays open but hidden.
            Hide();
            if (!AppStartupController.StartApp())
            {
                Close();
            }
        }
    }
}
