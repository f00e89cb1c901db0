// Stand-in for the central server's two licence services (activation and licence info). This
// server issues no licences: both always refuse, and make no key.
using System;
using System.Threading.Tasks;
using ACT = QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using LIC = QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;

namespace QUAVOVEX.Mepo.CentralServer
{
    public class AppSoftwareLicenceActivationServiceStub : ACT.IAppSoftwareLicenceActivationService
    {
        public const string RefusalMessage = "Софтверска лиценца није активирана: овај сервер је замена за централни сервер и не издаје лиценце.";

        public ACT.ServiceInfo GetServiceInfo()
        {
            return new ACT.ServiceInfo();
        }

        public Task<ACT.ServiceInfo> GetServiceInfoAsync()
        {
            return Task.FromResult(this.GetServiceInfo());
        }

        public ACT.MepoSoftwareLicenceDef SoftwareLicenceActivation(ACT.SoftwareLicenceActivationInputParam inputParam)
        {
            return new ACT.MepoSoftwareLicenceDef { IsValid = false, Message = RefusalMessage };
        }

        public Task<ACT.MepoSoftwareLicenceDef> SoftwareLicenceActivationAsync(ACT.SoftwareLicenceActivationInputParam inputParam)
        {
            return Task.FromResult(this.SoftwareLicenceActivation(inputParam));
        }

        public ACT.SoftwareLicenceValidation IsValidAppSoftwareLicence(ACT.SoftwareLicenceValidationInputParam inputParam)
        {
            return new ACT.SoftwareLicenceValidation { IsValid = false };
        }

        public Task<ACT.SoftwareLicenceValidation> IsValidAppSoftwareLicenceAsync(ACT.SoftwareLicenceValidationInputParam inputParam)
        {
            return Task.FromResult(this.IsValidAppSoftwareLicence(inputParam));
        }
    }

    public class ExchangeOfficeSoftwareLicenceInfoServiceStub : LIC.IExchangeOfficeSoftwareLicenceInfoService
    {
        public const string RefusalMessage = "Подаци о софтверској лиценци нису доступни: овај сервер је замена за централни сервер и не издаје лиценце.";

        public LIC.ServiceInfo GetServiceInfo()
        {
            return new LIC.ServiceInfo();
        }

        public Task<LIC.ServiceInfo> GetServiceInfoAsync()
        {
            return Task.FromResult(this.GetServiceInfo());
        }

        public LIC.MepoSoftwareLicenceDef GetExchangeOfficeSoftwareLicence(LIC.ExchangeOfficeSoftwareLicenceInputParam inputParam)
        {
            return new LIC.MepoSoftwareLicenceDef { IsValid = false, Message = RefusalMessage };
        }

        public Task<LIC.MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicenceAsync(LIC.ExchangeOfficeSoftwareLicenceInputParam inputParam)
        {
            return Task.FromResult(this.GetExchangeOfficeSoftwareLicence(inputParam));
        }

        /// <summary>
        /// The program never calls it.
        /// </summary>
        public string GetLastExchangeOfficeCashDeskState(long exchangeOffice)
        {
            throw new NotSupportedException();
        }

        public Task<string> GetLastExchangeOfficeCashDeskStateAsync(long exchangeOffice)
        {
            return Task.FromResult(this.GetLastExchangeOfficeCashDeskState(exchangeOffice));
        }
    }
}
