/*
 * Handles the login dialog and an optional licence download. Keyboard handlers move focus from the
 * user name to the password and submit on Return. DoLogin looks up an employee by user name and
 * password hash, and on a match exposes it through ExchangeOfficeEmployee and sets DialogResult to
 * true. The licence path reads a licence row from the local database, probes the licence service,
 * downloads the licence data and writes it back locally. Each step's messages accumulate in
 * logString for the final report.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Common.Util;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Filled only by WriteMessage and cleared only in the constructor, so messages from
        /// repeated licence attempts in the same window pile up.
        /// </summary>
        private string logString;
        /// <summary>
        /// Set only by a successful DoLogin, so callers should read it only after ShowDialog
        /// returns true.
        /// </summary>
        public Db.Mepo.ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public LoginWindow()
        {
            InitializeComponent();
            logString = string.Empty;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            userNameTextBox.Focus();
        }

        /// <summary>
        /// Escape in either input moves focus to the cancel button. Return in the user name box
        /// moves to the password box, and Return in the password box submits.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                if (e.Key == Key.Escape)
                {
                    cancelButton.Focus();
                }
                else if (e.Key == Key.Return && ((TextBox)e.OriginalSource).Name == "userNameTextBox")
                {
                    passwordTextBox.Focus();
                }
            }
            if (e.OriginalSource is PasswordBox)
            {
                if (e.Key == Key.Escape)
                {
                    cancelButton.Focus();
                }
                else if (e.Key == Key.Return && ((PasswordBox)e.OriginalSource).Name == "passwordTextBox")
                {
                    DoLogin();
                }
            }
        }

        /// <summary>
        /// Closing a dialog without setting DialogResult makes ShowDialog return false, the same as
        /// cancelling.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DoLogin();
        }

        /// <summary>
        /// On no match it shows a message and leaves the window open for another try.
        /// SingleOrDefault throws if two employees share the same name and hash.
        /// </summary>
        private void DoLogin()
        {
            string userName = userNameTextBox.Text.Trim();
            // Both values are trimmed, so surrounding spaces in the typed password are ignored and
            // the stored hash must be of the trimmed text.
            string password = passwordTextBox.Password.Trim();
            password = SecurityUtilController.GetMD5Hash(password);
            // The password is compared by hash only, and a fresh database context is created for
            // every attempt.
            Db.Mepo.ExchangeOfficeEmployee exchangeOfficeEmployee = ModelController.CreateDbContext().ExchangeOfficeEmployee.SingleOrDefault(x => x.UserName == userName && x.Password == password);
            if (exchangeOfficeEmployee == null)
            {
                MessageBox.Show("Погрешно корсиничко име или лозинка!");
                return;
            }
            // Assigned before DialogResult, because setting DialogResult to true closes the dialog
            // and hands control back to the caller.
            this.ExchangeOfficeEmployee = exchangeOfficeEmployee;
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the operating system open the URL with its default handler
            // instead of treating it as an executable path.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }

        private async void HyperlinkExchangeOfficeSoftwareLicence_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The action is named by string and the window is modal, so the login window waits
            // until it closes.
            DataExchangeActionWindow dataExchangeActionWindow = new DataExchangeActionWindow("ProcessExchangeOfficeSoftwareLicence");
            dataExchangeActionWindow.ShowDialog();
        }

        private async Task ProcessExchangeOfficeSoftwareLicence()
        {
            Db.Mepo.ExchangeOfficeSoftwareLicence eosl = null;
            try
            {
                // Take(1).ToList()[0] throws on an empty table, which lands in the catch below as
                // a preparation error.
                eosl = ModelController.CreateDbContext().ExchangeOfficeSoftwareLicence.Take(1).ToList()[0];
            }
            catch (Exception)
            {
                MessageBox.Show("Грешка при припреми позива за преузимање података о софтверској лиценци.");
                return;
            }
            bool result = await ProcessExchangeOfficeSoftwareLicence(eosl);
            if (!result)
                MessageBox.Show(logString, "Грешка при преузимању података о лиценци");
            else
                MessageBox.Show("Успешно извршено преузимање података о софтверској лиценци.", "Преузимање података о софтверској лиценци");
        }

        /// <summary>
        /// Three guarded steps, each returning false on its first exception after logging a
        /// message: probe the service, download the licence, write it locally. A null licence skips
        /// the write and still counts as success.
        /// </summary>
        private async Task<bool> ProcessExchangeOfficeSoftwareLicence(Db.Mepo.ExchangeOfficeSoftwareLicence eosl)
        {
            try
            {
                // This call serves as a reachability check; any exception from it aborts before
                // the download is attempted.
                ServiceInfo result = await ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient(eosl).GetServiceInfoAsync();
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.\r\n Грешка:" + ex.Message);
                return false;
            }
            MepoSoftwareLicenceDef softLicence = null;
            try
            {
                await WriteMessage("Започето преузимање података о софтверској лиценци.");
                MepoSoftwareLicenceDef vm = await GetExchangeOfficeSoftwareLicence(eosl);
                softLicence = vm;
                await WriteMessage("Успешно извршено преузимање података о софтверској лиценци.");
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при преузимању података о софтверској лиценци.\r\n Грешка:" + ex.Message);
                return false;
            }
            if (softLicence != null)
            {
                try
                {
                    ImportDataFromServiceController.UpdateFromMySoftLicServiceToLocalDbToLocalDb(softLicence);
                }
                catch (Exception ex)
                {
                    await WriteMessage("Догодила се неочекивана грешка при уписивању подaтака о софтверској лиценци у локалну базу података.\r\n Грешка:" + ex.Message);
                    return false;
                }
            }
            return true;
        }

        private async Task<MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicence(Db.Mepo.ExchangeOfficeSoftwareLicence eosl)
        {
            ExchangeOfficeSoftwareLicenceInputParam entity = new ExchangeOfficeSoftwareLicenceInputParam();
            // Reads the ExchangeOffice navigation property, so the licence row must be able to
            // supply its related exchange office.
            entity.ExchangeOfficeCode = eosl.ExchangeOffice.Code;
            entity.ExchangeOfficeTypeID = eosl.TypeID;
            // A fixed value sent on every request, unlike the other two fields, which come from
            // the licence row.
            entity.ExchangeOfficeTypeAppID = 20;
            MepoSoftwareLicenceDef result = await ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient(eosl).GetExchangeOfficeSoftwareLicenceAsync(entity);
            return result;
        }

        private async Task WriteMessage(string message)
        {
            // Waits 100 ms before appending each line, with a newline after every message.
            await Task.Delay(100);
            logString += message + Environment.NewLine;
        }
    }
}
