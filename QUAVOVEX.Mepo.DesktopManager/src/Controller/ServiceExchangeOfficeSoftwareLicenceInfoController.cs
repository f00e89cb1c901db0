/*
 * Queries the exchange office software licence info web service for its service info and for
 * licence data. Each method opens a new client and awaits one call. It then closes the client
 * through CloseClient on both success and failure, before returning or rethrowing.
 */
using System;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;
using System.ServiceModel;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceExchangeOfficeSoftwareLicenceInfoController
    {
        public static async Task<ServiceInfo> GetServiceInfoAsync()
        {
            ExchangeOfficeSoftwareLicenceInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient();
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
        /// Passes the input parameter through unchanged and returns the licence definition as the
        /// service sends it.
        /// </summary>
        public static async Task<MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicence(ExchangeOfficeSoftwareLicenceInputParam inputParam)
        {
            ExchangeOfficeSoftwareLicenceInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient();
            try
            {
                MepoSoftwareLicenceDef result = await serviceClient.GetExchangeOfficeSoftwareLicenceAsync(inputParam);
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
        /// Aborts a faulted channel, because Close would fail on it, and also aborts when Close
        /// throws. Cleanup therefore never masks the call's outcome.
        /// </summary>
        static void CloseClient(ExchangeOfficeSoftwareLicenceInfoServiceClient client)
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
