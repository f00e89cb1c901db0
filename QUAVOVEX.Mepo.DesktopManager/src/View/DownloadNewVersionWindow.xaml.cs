/*
 * Checks the application's update service for a newer version, downloads its installer into the
 * user's documents folder, and lets the user run it. Window_Loaded drives the whole check,
 * bracketed by BeginProcess and EndProcess. Those two methods lock and then unlock closing through
 * isCanCloseWindow, which Window_Closing reads. Progress is reported by WriteMessage, which
 * appends to the shared logString and mirrors it into logTextBox. The download's outcome arrives
 * in client_DownloadFileCompleted, which alone decides whether executeUpdateButton becomes
 * visible. Once visible, that button starts the downloaded file and ends this process.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

// Generated on 01/11/2017 09:33:21
// Generator: ModelCodeGenerator

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Prikaz forme za otvaranje dokumenta tipa: Download New Version.
    /// </summary>
    public partial class DownloadNewVersionWindow : Window
    {
        public DownloadNewVersionWindow()
        {
            InitializeComponent();
            // The install button stays hidden until a download succeeds or the user chooses to
            // keep a previously downloaded installer.
            executeUpdateButton.Visibility = Visibility.Hidden;
        }

        // FUNKCIJE I PROCEDURE

        #region Window_KeyDown

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) { Close(); }
        }
        #endregion

        #region Window_Loaded

        /// <summary>
        /// The window cannot be closed until ProcessCheckNewVersion finishes, because EndProcess is
        /// the only place that sets isCanCloseWindow back to true.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BeginProcess();

            await ProcessCheckNewVersion();

            EndProcess();
        }
        /// <summary>
        /// Gate read by Window_Closing. It is false while server communication is in progress and
        /// true after EndProcess.
        /// </summary>
        private bool isCanCloseWindow = false;
        #endregion

        #region Window_Closing

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every close attempt passes through here, including Escape, the cancel button's
            // DialogResult and the title-bar button. Each one is cancelled while the flag is
            // false.
            if (isCanCloseWindow == true)
            {
                e.Cancel = false;
               
                return;
            }
            e.Cancel = true;
        }
        #endregion

        #region executeUpdateButton_Click

        /// <summary>
        /// Reached only after DownloadedFilePath points to an existing installer, because the
        /// button is made visible only in those cases.
        /// </summary>
        private void executeUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than OK leaves the application running and the installer unstarted.
            var mbr = MessageBox.Show("Да ли сте сигурни да желите да извршите инсталацију нове верзије апликације?", "Извршавање упдате-а", MessageBoxButton.OKCancel);
            if (mbr != MessageBoxResult.OK) { return; }

            // Извршење инсталације.
            System.Diagnostics.Process.Start(DownloadedFilePath);

            // Gasenje aplikacije.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        #endregion

        #region cancelButton_Click
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog, so this still goes through Window_Closing and
            // is refused while a process is running.
            DialogResult = false;
        }
        #endregion

        #region ProcessCheckNewVersion

        /// <summary>
        /// Stops at the first failing step, and each stop leaves a closing message in the log. The
        /// steps are: no update info, no download location, and the user keeping an existing file.
        /// </summary>
        private async Task ProcessCheckNewVersion()
        {
            await ClearMessagePanel();

            await WriteMessage(MessageActionGroupDelimiter);
            await WriteMessage("Започет процес провере доступности нових верзија апликације.");

            // Провера информација мрежном сервису.
            var updateInfo = await CheckUpdateInfo();
            if (updateInfo == null)
            {
                await WriteMessage("Завршен процес провере доступности нових верзија апликације.");
                return;
            }

            await WriteMessage("Доступна је новa верзија апликације:" + updateInfo.Version + ":" + updateInfo.Url);
            await WriteMessage("Завршен процес провере доступности нових верзија апликације.");

            await WriteMessage(MessageActionGroupDelimiter);
            Url = updateInfo.Url;
            // A newer version can be reported without a download location. In that case nothing is
            // downloaded and the install button stays hidden.
            if (Url == null)
            {
                await WriteMessage(MessageActionGroupDelimiter);
                await WriteMessage("Нову верзију апликације тренутно није могуће преузети, зато што није дефинисана локација за преузимање.");
                await WriteMessage(MessageActionGroupDelimiter);
                return;
            }

            var fileName = GetFileName(Url);
            // The installer is saved under the user's Personal (My Documents) folder with the file
            // name taken from the end of the URL.
            DownloadedFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fileName;

            // An earlier download with the same name is either offered for installation as is, or
            // deleted so the new download does not collide with it.
            if (System.IO.File.Exists(DownloadedFilePath))
            {
                var finalResult = MessageBox.Show("Инсталациони фајл апликације је већ раније преузет са централног сервера и налази се у вашем MyDocuments директоријуму.\r\nДа ли желите да извршите поновно преузимање инсталационог фајла?", "Преузимање нове верзије апликације", MessageBoxButton.OKCancel);
                if (finalResult != MessageBoxResult.OK)
                {
                    executeUpdateButton.Visibility = Visibility.Visible;
                    return;
                }
                System.IO.File.Delete(DownloadedFilePath);
            }

            await WriteMessage(MessageActionGroupDelimiter);
            await WriteMessage("Започето преузимање нове верзије апликације:" + updateInfo.Version + ":" + updateInfo.Url);
            using System.Net.WebClient client = new System.Net.WebClient();
            // The handler is attached before the download starts so that both success and failure
            // are reported there.
            client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
            // The window stays locked until the download ends; client_DownloadFileCompleted reports
            // its result, an error included.
            try { await client.DownloadFileTaskAsync(new Uri(Url), DownloadedFilePath); } catch (Exception) { }
        }

        /// <summary>
        /// Runs once per download. A failed download hides the install button again, so a stale
        /// visible state cannot remain.
        /// </summary>
        private async void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                await WriteMessage("Инсталациони фајл апликације је успешно преузет са централног сервера!");
                executeUpdateButton.Visibility = Visibility.Visible;
            }
            else
            {
                await WriteMessage("Догодила се грешка при преузимању инсталационог фајла апликације!" + Environment.NewLine + e.Error.Message);
                executeUpdateButton.Visibility = Visibility.Hidden;
            }
            await WriteMessage(MessageActionGroupDelimiter);
        }
        #endregion

        #region CheckUpdateInfo

        /// <summary>
        /// Reads the service reply positionally. Item 0 must echo the running version, which serves
        /// as a validity check, and item 1 is the newer version offered. Any further items are
        /// ignored. For example, a reply of two items with the current version first returns the
        /// second item. A reply of only the current version returns null, with a "no new versions"
        /// message.
        /// </summary>
        private async System.Threading.Tasks.Task<QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService.UpdateInfo> CheckUpdateInfo()
        {
            QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService.UpdateInfo[] result = null;
            try
            {
                // Service errors are turned into a log message and a null result, so the caller
                // never sees the exception.
                result = await GetUpdateInfoAsync();
            }
            catch (Exception e)
            {
                await WriteMessage("Догодила се грешка при преузимању информација о новим верзијама апликације."+ Environment.NewLine + e.Message);
                return null;
            }
            if (result.Count() == 0)
            {
                await WriteMessage("Догодила се грешка при преузимању информација о новим верзијама апликације." + Environment.NewLine + "Није враћена информација ни о једној новој верзији софтвера.");
                return null;
            }

            if (result[0].Version != AppSpace.AppVersion)
            {
                await WriteMessage("Догодила се грешка при преузимању информација о новим верзијама апликације,са централног сервера. Повратни подаци о текућој верзији нису валидни.");
                return null;
            }

            if (result.Count() == 1)
            {
                await WriteMessage("Нема нових верзија апликације.");
                return null;
            }
            return result[1];
        }

        /// <summary>
        /// The request identifies this application by code, by the name of its AppTypeEnum value,
        /// and by the current version.
        /// </summary>
        private async Task<QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService.UpdateInfo[]> GetUpdateInfoAsync()
        {           
            QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService.UpdateInfoInputParam param = new AppSupportInfoService.UpdateInfoInputParam();
            param.AppCode = AppSpace.AppCode;
            param.AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType);
            param.AppVersion = AppSpace.AppVersion;
            return await Controller.ServiceController.CreateAppSupportInfoServiceClient().GetUpdateInfoAsync(param);
        }

        protected string Url { get; set; }
     
        protected string DownloadedFilePath { get; set; }

        /// <summary>
        /// Takes the text after the last '/' and then strips anything up to a final '\' or ':'. For
        /// example, "files/setup.exe" gives "setup.exe" and "files/C:setup.exe" also gives
        /// "setup.exe".
        /// </summary>
        private string GetFileName(string url)
        {
            string[] split = url.Split('/');
            string name = split[split.Length-1];
            int index = name.LastIndexOfAny(new[] { '\\', ':' });
            return index >= 0 ? name.Substring(index + 1) : name;
        }
        #endregion

        #region BeginProcess

        /// <summary>
        /// Disables the cancel button and shows the waiting label. The log is cleared here as well
        /// as at the start of ProcessCheckNewVersion.
        /// </summary>
        private async void BeginProcess()
        {
            isCanCloseWindow = false;
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Сачекајте да се размена података са централним сервером заврши...";
            await ClearMessagePanel();
            pleaseWaitLabel.Visibility = Visibility.Visible;
        }
        #endregion

        #region EndProcess

        private void EndProcess()
        {
            isCanCloseWindow = true;
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Размена података са централним сервером је завршена...";
            pleaseWaitLabel.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region ClearMessagePanel

        /// <summary>
        /// The short delay lets the UI repaint between log updates, so each message appears
        /// progressively.
        /// </summary>
        private async Task ClearMessagePanel()
        {
            await Task.Delay(100);
            logString = string.Empty;
            logTextBox.Text = logString;
        }
      
        #endregion

        #region WriteMessage

        /// <summary>
        /// Rebuilds the whole TextBox text from logString on every call, so messages always appear
        /// in call order followed by a newline.
        /// </summary>
        private async Task WriteMessage(string message)
        {
            await Task.Delay(100);
            logString = logString + message + Environment.NewLine;
            logTextBox.Text = logString;
        }
        #endregion

        private string logString = string.Empty;

        private string MessageServiceDelimiter = "--------------------------------------";
        /// <summary>
        /// Line written into the log to separate groups of related messages.
        /// </summary>
        private string MessageActionGroupDelimiter = "-------------------";
        private string MessageActionDelimiter = "----------";

    }
}
