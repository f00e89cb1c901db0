/*
 * Creates WCF service clients, each from a named endpoint configuration. The licence activation
 * client gets no credentials. The others use user-name credentials: the licence ID as the user
 * name, and the licence's stored password decrypted through SoftwarePasswordCryptController. Most
 * factories read the licence from AppSpace, while one overload takes it as a parameter so a caller
 * can authenticate with a licence that is not the current one. Clients are returned without being
 * opened, and the caller owns closing them.
 */
using QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using System.ServiceModel;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceController
    {
        public static AppSoftwareLicenceActivationServiceClient CreateAppSoftwareLicenceActivationServiceClient()
        {
            // The string must match a client endpoint name in the application configuration, or
            // construction fails.
            return new AppSoftwareLicenceActivationServiceClient("WSHttpBinding_IAppSoftwareLicenceActivationService");
        }

        public static AppSupportInfoServiceClient CreateAppSupportInfoServiceClient()
        {
            AppSupportInfoServiceClient client = new AppSupportInfoServiceClient("WSHttpBinding_IAppSupportInfoService");

            DecryptPassword(AppSpace.ExchangeOfficeSoftwareLicence.SoftwarePassword);

            // The user name is the licence ID as text, and the password is decrypted again every
            // time a client is built.
            client.ClientCredentials.UserName.UserName = AppSpace.ExchangeOfficeSoftwareLicence.ID.ToString();
            client.ClientCredentials.UserName.Password = DecryptPassword(AppSpace.ExchangeOfficeSoftwareLicence.SoftwarePassword);

            return client;
        }

        public static ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceInfoServiceClient CreateExchangeOfficeSoftwareLicenceInfoServiceClient()
        {
            // Delegates to the overload below with the licence currently held in AppSpace.
            return CreateExchangeOfficeSoftwareLicenceInfoServiceClient(AppSpace.ExchangeOfficeSoftwareLicence);
        }

        /// <summary>
        /// Takes the licence explicitly, so credentials come from the argument rather than from
        /// AppSpace.
        /// </summary>
        public static ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceInfoServiceClient CreateExchangeOfficeSoftwareLicenceInfoServiceClient(Db.Mepo.ExchangeOfficeSoftwareLicence exchangeOfficeSoftwareLicence)
        {
            ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceInfoServiceClient client = new ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceInfoServiceClient("WSHttpBinding_IExchangeOfficeSoftwareLicenceInfoService");

            client.ClientCredentials.UserName.UserName =  exchangeOfficeSoftwareLicence.ID.ToString();
            client.ClientCredentials.UserName.Password = DecryptPassword(exchangeOfficeSoftwareLicence.SoftwarePassword);

            return client;
        }

        public static ExchangeOfficeInfoService.ExchangeOfficeInfoServiceClient CreateExchangeOfficeInfoServiceClient()
        {
            ExchangeOfficeInfoService.ExchangeOfficeInfoServiceClient client = new ExchangeOfficeInfoService.ExchangeOfficeInfoServiceClient("WSHttpBinding_IExchangeOfficeInfoService");

            client.ClientCredentials.UserName.UserName = AppSpace.ExchangeOfficeSoftwareLicence.ID.ToString();
            client.ClientCredentials.UserName.Password = DecryptPassword(AppSpace.ExchangeOfficeSoftwareLicence.SoftwarePassword);

            return client;
        }

        public static DataPackageServiceClient CreateDataPackageServiceClient()
        {
            DataPackageServiceClient client = new DataPackageServiceClient("WSHttpBinding_IDataPackageService");

            client.ClientCredentials.UserName.UserName = AppSpace.ExchangeOfficeSoftwareLicence.ID.ToString();
            client.ClientCredentials.UserName.Password = DecryptPassword(AppSpace.ExchangeOfficeSoftwareLicence.SoftwarePassword);

            return client;
        }

        /// <summary>
        /// Creates a new SoftwarePasswordCryptController for each call and passes the stored value
        /// through unchanged.
        /// </summary>
        private static string DecryptPassword(string password)
        {
            return new SoftwarePasswordCryptController().DecryptPassword(password);
        }
    }
}
