/*
 * Calls the software licence activation web service, both for its service info and to validate the
 * licence already stored. Each call creates a new client and awaits one operation. It then closes
 * the client through CloseClient on both success and failure, before returning or rethrowing.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceAppSoftwareLicenceActivationController
    {
        public static async Task<ServiceInfo> GetServiceInfoAsync()
        {
            AppSoftwareLicenceActivationServiceClient serviceClient = ServiceController.CreateAppSoftwareLicenceActivationServiceClient();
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

        public static async Task<SoftwareLicenceValidation> GetSoftwareLicenceValidation()
        {
            AppSoftwareLicenceActivationServiceClient serviceClient = ServiceController.CreateAppSoftwareLicenceActivationServiceClient();
            try
            {
                SoftwareLicenceValidationInputParam inputParam = new SoftwareLicenceValidationInputParam();

                // The request is built from the current application state in AppSpace, so the
                // exchange office and its stored licence must already be loaded there.
                inputParam.AppCode = AppSpace.AppCode;
                inputParam.AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType);
                inputParam.OwnerCode = AppSpace.ExchangeOffice.Code.ToString();
                inputParam.ActivationCode = AppSpace.ExchangeOfficeSoftwareLicence.SoftwareActivationCode;

                SoftwareLicenceValidation result = await serviceClient.IsValidAppSoftwareLicenceAsync(inputParam);
                CloseClient(serviceClient);
                return result;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// A faulted channel cannot be closed gracefully, so it is aborted. If Close itself throws,
        /// Abort releases the channel instead, so a closing error does not replace the caller's
        /// result or original exception.
        /// </summary>
        static void CloseClient(AppSoftwareLicenceActivationServiceClient client)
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
