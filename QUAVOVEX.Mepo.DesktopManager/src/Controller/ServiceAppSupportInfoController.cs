/*
 * Wraps the support info web service, which provides service info, messages and update info. Each
 * method creates its own client and awaits one call. It closes the client via CloseClient on both
 * the success and failure paths, and converts returned arrays to lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService;
using System.ServiceModel;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceAppSupportInfoController
    {
        public static async Task<ServiceInfo> GetServiceInfoAsync()
        {
            AppSupportInfoServiceClient serviceClient = ServiceController.CreateAppSupportInfoServiceClient();
            try
            {
                ServiceInfo serviceInfo = await serviceClient.GetServiceInfoAsync();
                CloseClient(serviceClient);
                return serviceInfo;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// The input parameter goes to the service unchanged. ToList runs inside the try, so if it
        /// throws, the client has already been closed and the exception is rethrown.
        /// </summary>
        public static async Task<List<MessageInfo>> GetMessageInfoAsync(MessageInfoInputParam inputParam)
        {
            AppSupportInfoServiceClient serviceClient = ServiceController.CreateAppSupportInfoServiceClient();
            try
            {
                MessageInfo[] result = await serviceClient.GetMessageInfoAsync(inputParam);
                CloseClient(serviceClient);
                return result.ToList();
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern as GetMessageInfoAsync: one client per call, closed before the returned
        /// update array is turned into a List.
        /// </summary>
        public static async Task<List<UpdateInfo>> GetUpdateInfoAsync(UpdateInfoInputParam inputParam)
        {
            AppSupportInfoServiceClient serviceClient = ServiceController.CreateAppSupportInfoServiceClient();
            try
            {
                UpdateInfo[] result = await serviceClient.GetUpdateInfoAsync(inputParam);
                CloseClient(serviceClient);
                return result.ToList();
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Aborts a faulted channel, because Close would fail on it. It also aborts if Close
        /// throws, so cleanup never hides the outcome of the service call.
        /// </summary>
        static void CloseClient(AppSupportInfoServiceClient client)
        {
            try
            {
                if (client.State == CommunicationState.Faulted)
                {
                    client.Abort();
                }
                else
                {
                    client.Close();
                }
            }
            catch
            {
                client.Abort();
            }
        }

    }
}
