/*
 * Wraps the office licence information service in a WCF client that forwards calls unchanged
 * through the shared channel. It offers a probe, a licence lookup that returns the licence
 * package, and a read of the last cash desk state as a string, each also as a Task.
 */
namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService
{
    /// <summary>
    /// The client of the service: the endpoint configuration name picks the address in the
    /// program's configuration (see Controller.ServiceEndpointController).
    /// </summary>
    public partial class ExchangeOfficeSoftwareLicenceInfoServiceClient : System.ServiceModel.ClientBase<IExchangeOfficeSoftwareLicenceInfoService>, IExchangeOfficeSoftwareLicenceInfoService
    {
        public ExchangeOfficeSoftwareLicenceInfoServiceClient(string endpointConfigurationName) :
            base(Controller.ServiceEndpointController.CreateBinding(), Controller.ServiceEndpointController.GetEndpointAddress(endpointConfigurationName))
        {
        }

        public ServiceInfo GetServiceInfo()
        {
            return base.Channel.GetServiceInfo();
        }

        public System.Threading.Tasks.Task<ServiceInfo> GetServiceInfoAsync()
        {
            return base.Channel.GetServiceInfoAsync();
        }

        /// <summary>
        /// The answer is this namespace's MepoSoftwareLicenceDef, a type separate from the
        /// activation service's class of the same name.
        /// </summary>
        public MepoSoftwareLicenceDef GetExchangeOfficeSoftwareLicence(ExchangeOfficeSoftwareLicenceInputParam inputParam)
        {
            return base.Channel.GetExchangeOfficeSoftwareLicence(inputParam);
        }

        public System.Threading.Tasks.Task<MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicenceAsync(ExchangeOfficeSoftwareLicenceInputParam inputParam)
        {
            return base.Channel.GetExchangeOfficeSoftwareLicenceAsync(inputParam);
        }

        /// <summary>
        /// The long parameter is the office code that other clients call exchangeOfficeCode. The
        /// string result is passed back uninterpreted.
        /// </summary>
        public string GetLastExchangeOfficeCashDeskState(long exchangeOffice)
        {
            return base.Channel.GetLastExchangeOfficeCashDeskState(exchangeOffice);
        }

        public System.Threading.Tasks.Task<string> GetLastExchangeOfficeCashDeskStateAsync(long exchangeOffice)
        {
            return base.Channel.GetLastExchangeOfficeCashDeskStateAsync(exchangeOffice);
        }
    }
}
