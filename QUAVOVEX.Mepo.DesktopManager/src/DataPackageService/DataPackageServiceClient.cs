/*
 * Wraps the data package service in a WCF client that passes calls unchanged through the shared
 * channel. It offers a probe, sending a package and validating one, each also as a Task. The
 * binding and address come from ServiceEndpointController.
 */
namespace QUAVOVEX.Mepo.DesktopManager.DataPackageService
{
    /// <summary>
    /// The client of the service: the endpoint configuration name picks the address in the
    /// program's configuration (see Controller.ServiceEndpointController).
    /// </summary>
    public partial class DataPackageServiceClient : System.ServiceModel.ClientBase<IDataPackageService>, IDataPackageService
    {
        public DataPackageServiceClient(string endpointConfigurationName) :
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
        /// The office code and date travel as arguments alongside the package, so the caller sets
        /// them here independently of the values in the package head.
        /// </summary>
        public int SendDataPackage(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage)
        {
            return base.Channel.SendDataPackage(exchangeOfficeCode, date, dataPackage);
        }

        public System.Threading.Tasks.Task<int> SendDataPackageAsync(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage)
        {
            return base.Channel.SendDataPackageAsync(exchangeOfficeCode, date, dataPackage);
        }

        /// <summary>
        /// Takes the same three arguments as sending, but returns a ValidateDataPackageInfo instead
        /// of an int.
        /// </summary>
        public ValidateDataPackageInfo ValidateDataPackage(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage)
        {
            return base.Channel.ValidateDataPackage(exchangeOfficeCode, date, dataPackage);
        }

        public System.Threading.Tasks.Task<ValidateDataPackageInfo> ValidateDataPackageAsync(long exchangeOfficeCode, System.DateTime date, DataPackage dataPackage)
        {
            return base.Channel.ValidateDataPackageAsync(exchangeOfficeCode, date, dataPackage);
        }
    }
}
