/*
 * Starts the WPF desktop client. Main sets the thread and WPF display culture, loads the static
 * configuration in AppSpace, and holds a named mutex so that only one instance runs. It then opens
 * a splash window chosen by AppSpace.AppType. AppSpace.Init must run before the AppType checks,
 * because they read the value it sets.
 */
using System;
using System.Windows;
using System.Threading;
using System.Globalization;
using QUAVOVEX.Mepo.DesktopManager.Model;
using QUAVOVEX.Mepo.DesktopManager.View;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using System.Windows.Markup;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

namespace QUAVOVEX.Mepo.DesktopManager
{
    public partial class App : Application
    {
        [STAThread]
        public static void Main()
        {
            //postavlja cultureInfo u datapicker-u
            string cultureCode = "sr-Cyrl-CS";
            Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureCode);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureCode);
            // Overriding the default Language of every FrameworkElement makes WPF controls format
            // values in the thread's culture instead of en-US; it runs before any App object or
            // window exists.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag)));
            // The amount boxes send every keystroke to their transaction; this keeps a typed decimal
            // separator in the box instead of redisplaying the value already parsed.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

            AppSpace.Init();

            bool createdNew;
            // The mutex is requested with initial ownership; createdNew is false when another
            // process already holds a mutex with this name, so a second launch shows a message and
            // exits.
            Mutex mutex = new Mutex(true, "QUAVOVEX.Mepo.DesktopManager", out createdNew);
            if (!createdNew)
            {
                MessageBox.Show("Апликација је већ покренута.");
                return;
            }

            // The two checks are independent, so a value other than Standard or Special opens no
            // window and Main just returns.
            if (AppSpace.AppType == AppTypeEnum.Standard)
                StartStandardVersion(mutex);
            if (AppSpace.AppType == AppTypeEnum.Special)
                StartNetworkVersion(mutex);
        }
        private static void StartStandardVersion(Mutex mutex)
        {
            try
            {
                StartApp(new Uri(@"View\StartupStandardVersionSplashWindow.xaml", UriKind.Relative), mutex);
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка у апликацији!\r\n" + ex.Message);
            }
        }

        private static void StartNetworkVersion(Mutex mutex)
        {
            try
            {
                StartApp(new Uri(@"View\StartupNetworkVersionSplashWindow.xaml", UriKind.Relative), mutex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка у апликацији!\r\n" + ex.Message);
            }
        }
        /// <summary>
        /// Run blocks until the application shuts down, and exceptions escaping it reach the
        /// caller's catch. The mutex is referenced after Run so that it stays reachable, and held,
        /// for the whole session.
        /// </summary>
        private static void StartApp(Uri uri, Mutex mutex)
        {
            App app = new App();

            app.StartupUri = uri;
            app.InitializeComponent();
            app.Run();

            //drzi mutex do kraja aplikacije
            System.GC.KeepAlive(mutex);
        }
    }
}
