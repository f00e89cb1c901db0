/*
 * Runs app startup as a fixed chain: an activation check, with the activation dialog when needed,
 * then employee login, then the main window. StartApp returns false as soon as any step fails and
 * true only after the main window is shown. The app counts as activated only when the database
 * holds exactly one exchange office, at least one employee, and a licence flag set in the first
 * AppParam row.
 */
using System;
using System.Linq;
using System.Windows;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public class AppStartupController
    {
        internal static bool StartApp()
        {
            //check activation
            if (!AppStartupController.IsAppActivatedProcessSuccess())
            {
                return false;
            }

            // user logon
            Guid? exchangeOfficeEmployeeID = AppStartupController.LoginExchangeOfficeEmployee();
            if (!exchangeOfficeEmployeeID.HasValue)
            {
                return false;
            }

            // start main window
            if (!AppStartupController.IsStartMainWindowProcessSuccess(exchangeOfficeEmployeeID.Value))
            {
                return false;
            }
            return true;
        }
        internal static bool IsAppActivatedProcessSuccess()
        {
            bool isAppActivated = false;
            try
			{
                // Any exception from the database check, such as the one thrown for several
                // exchange offices, is shown in a message box and stops startup.
                isAppActivated = AppStartupController.IsAppActivated();
			}
			catch (Exception exception)
			{
                MessageBox.Show(exception.Message, "Грешка при провери активности апликације");
                return false;
			}
            if (!isAppActivated)
            {
                try
				{
                    // Activation runs only when the check returned false. Its result then decides
                    // whether startup goes on.
                    isAppActivated = AppStartupController.ActivateApp();
				}
				catch (Exception exception)
				{
                    MessageBox.Show(exception.Message, "Грешка при активацији апликације");
                    return false;
				}
            }
            return isAppActivated;
        }
        internal static Guid? LoginExchangeOfficeEmployee()
        {
            LoginWindow loginWindow = new LoginWindow();
            bool? isLoggedOn = loginWindow.ShowDialog();

            // A null or false dialog result both give null, which StartApp treats as a failed
            // login.
            if (!isLoggedOn.HasValue)
            {
                return null;
            }
            else if (isLoggedOn.Value)
            {
                // ExchangeOfficeEmployee is read only after the dialog returned true.
                return loginWindow.ExchangeOfficeEmployee.ID;
            }
            return null;
        }
        internal static bool IsStartMainWindowProcessSuccess(Guid exchangeOfficeEmployeeID)
        {
            try
            {
                MainWindow mainWindow = new MainWindow(exchangeOfficeEmployeeID);
                // Show returns right away, so true means the window opened without throwing during
                // construction.
                mainWindow.Show();
            }
            catch (Exception exception)
            {
                MessageBox.Show("Догодила се неочекивана грешка при покушају отварања апликације! \r\n" + exception.Message, "Грешка при отварањеу апликације");
                return false;
            }
            return true;
        }
        private static bool IsAppActivated()
        {
			CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();

            int exchangeOfficeCounter = dbContext.ExchangeOffice.Count();
            // For example, a count of 2 throws and a count of 0 returns false, which sends the
            // user to activation.
            if (exchangeOfficeCounter > 1)
            {
                throw new Exception("Догодила се неочекиван грешка! Бaза података није у валидном стању, у њој је регистровано више мењачких места што није дозвољено!");
            }
            else if (exchangeOfficeCounter == 0)
            {
                return false;
            }

            // With no employees nobody can log in, so the app is treated as not activated.
            if (dbContext.ExchangeOfficeEmployee.Count() == 0)
            {
                return false;
            }

            // Only the first AppParam row is read for the licence flag.
            return dbContext.AppParam.Take(1).ToList()[0].IsSoftwareLicenceActivated;
        }
        private static bool ActivateApp()
        {
            AppActivationWindow appActivationWindow = new AppActivationWindow();
            return appActivationWindow.ShowDialog().Value;
        }
    }
}
