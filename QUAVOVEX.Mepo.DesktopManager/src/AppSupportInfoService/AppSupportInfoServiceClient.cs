/*
 * Wraps the support-information service in a WCF client whose methods pass each call through the
 * shared channel. It offers a probe plus three lookups, for update, message and database-update
 * records, each in a blocking form and a Task form. The binding and address come from
 * ServiceEndpointController, as for the other clients.
 */
namespace QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService
{
    /// <summary>
    /// The client of the service: the endpoint configuration name picks the address in the
    /// program's configuration (see Controller.ServiceEndpointController).
    /// </summary>
    public partial class AppSupportInfoServiceClient : System.ServiceModel.ClientBase<IAppSupportInfoService>, IAppSupportInfoService
    {
        /// <summary>
        /// Communication failures surface as exceptions from these calls. A WCF client left faulted
        /// cannot be reused, so callers create a fresh client after an error.
        /// </summary>
        public AppSupportInfoServiceClient(string endpointConfigurationName) :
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
        /// Each lookup returns an array that may be empty or null.
        /// </summary>
        public UpdateInfo[] GetUpdateInfo(UpdateInfoInputParam inputParam)
        {
            return base.Channel.GetUpdateInfo(inputParam);
        }

        public System.Threading.Tasks.Task<UpdateInfo[]> GetUpdateInfoAsync(UpdateInfoInputParam inputParam)
        {
            return base.Channel.GetUpdateInfoAsync(inputParam);
        }

        public MessageInfo[] GetMessageInfo(MessageInfoInputParam inputParam)
        {
            return base.Channel.GetMessageInfo(inputParam);
        }

        public System.Threading.Tasks.Task<MessageInfo[]> GetMessageInfoAsync(MessageInfoInputParam inputParam)
        {
            return base.Channel.GetMessageInfoAsync(inputParam);
        }

        public UpdateDbInfo[] GetUpdateDbInfo(UpdateDbInfoInputParam inputParam)
        {
            return base.Channel.GetUpdateDbInfo(inputParam);
        }

        public System.Threading.Tasks.Task<UpdateDbInfo[]> GetUpdateDbInfoAsync(UpdateDbInfoInputParam inputParam)
        {
            return base.Channel.GetUpdateDbInfoAsync(inputParam);
        }
    }
}
