/*
 * Wraps the licence activation service in a WCF client. Every call goes straight through the
 * ClientBase channel, so each blocking method and its Task twin send the same operation and return
 * the service's answer unchanged. The binding and address come from ServiceEndpointController, so
 * all service clients in the program share one transport setup.
 */
namespace QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService
{
    /// <summary>
    /// The client of the service: the endpoint configuration name picks the address in the
    /// program's configuration (see Controller.ServiceEndpointController).
    /// </summary>
    public partial class AppSoftwareLicenceActivationServiceClient : System.ServiceModel.ClientBase<IAppSoftwareLicenceActivationService>, IAppSoftwareLicenceActivationService
    {
        /// <summary>
        /// The binding and address are built here, not read from a client configuration section.
        /// Changing transport settings therefore means changing ServiceEndpointController.
        /// </summary>
        public AppSoftwareLicenceActivationServiceClient(string endpointConfigurationName) :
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
        /// Activation and validation take separate input types that have the same four fields. The
        /// service's verdict arrives in IsValid of the returned object.
        /// </summary>
        public MepoSoftwareLicenceDef SoftwareLicenceActivation(SoftwareLicenceActivationInputParam inputParam)
        {
            return base.Channel.SoftwareLicenceActivation(inputParam);
        }

        public System.Threading.Tasks.Task<MepoSoftwareLicenceDef> SoftwareLicenceActivationAsync(SoftwareLicenceActivationInputParam inputParam)
        {
            return base.Channel.SoftwareLicenceActivationAsync(inputParam);
        }

        public SoftwareLicenceValidation IsValidAppSoftwareLicence(SoftwareLicenceValidationInputParam inputParam)
        {
            return base.Channel.IsValidAppSoftwareLicence(inputParam);
        }

        public System.Threading.Tasks.Task<SoftwareLicenceValidation> IsValidAppSoftwareLicenceAsync(SoftwareLicenceValidationInputParam inputParam)
        {
            return base.Channel.IsValidAppSoftwareLicenceAsync(inputParam);
        }
    }
}
