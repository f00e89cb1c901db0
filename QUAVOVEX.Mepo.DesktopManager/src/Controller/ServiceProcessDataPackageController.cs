/*
 * Sends data packages to the data package web service, either for storing or only for validation,
 * and can read its service info. Every method uses a fresh client for a single awaited operation.
 * It then closes the client via CloseClient on both success and failure before returning or
 * rethrowing.
 */
using System;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using System.ServiceModel;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceProcessDataPackageController
    {
        public static async Task<ServiceInfo> GetServiceInfoAsync()
        {
            DataPackageServiceClient serviceClient = ServiceController.CreateDataPackageServiceClient();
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
        /// Sends a package for the given exchange office code and date, and returns the integer ID
        /// the service assigns to it.
        /// </summary>
        public static async Task<int> SendDataPackageAsync(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            DataPackageServiceClient serviceClient = ServiceController.CreateDataPackageServiceClient();
            try
            {
                int dataPackageID = await serviceClient.SendDataPackageAsync(exchangeOfficeCode, date, dataPackage);
                CloseClient(serviceClient);
                return dataPackageID;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Uses the service's ValidateDataPackage operation with the same arguments as
        /// SendDataPackageAsync, and returns the validation info instead of an ID.
        /// </summary>
        public static async Task<ValidateDataPackageInfo> SendDataPackageForValidationAsync(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            DataPackageServiceClient serviceClient = ServiceController.CreateDataPackageServiceClient();
            try
            {
                ValidateDataPackageInfo validateDataPackageInfo = await serviceClient.ValidateDataPackageAsync(exchangeOfficeCode, date, dataPackage);
                CloseClient(serviceClient);
                return validateDataPackageInfo;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Aborts a faulted channel, because Close would fail on it, and also aborts when Close
        /// throws.
        /// </summary>
        static void CloseClient(DataPackageServiceClient client)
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
