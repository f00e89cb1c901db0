/*
 * Wraps the exchange office info web service: server time, client info upload, business and
 * technical settings, offered services, currencies, exchange rate lists and the minimum work day
 * storing date. Every method follows one pattern. It creates a fresh client and awaits a single
 * operation, then closes the client with CloseClient on success or failure before returning or
 * rethrowing. No client is shared between calls, so the methods can be used independently and in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;
using System.ServiceModel;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ServiceExchangeOfficeInfoController
    {
        public static async Task<ServiceInfo> GetServiceInfoAsync()
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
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
        /// Returns the date and time reported by the server, not the local clock.
        /// </summary>
        public static async Task<DateTime> GetCurrentDateTimeAsync()
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                DateTime dt = await serviceClient.GetCurrentDateTimeAsync();
                CloseClient(serviceClient);
                return dt;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Sends client info for the given exchange office code. It returns nothing; any service
        /// error surfaces as an exception after the client is closed.
        /// </summary>
        public static async Task SendClientInfoAsync(Int64 exchangeOfficeCode, ClientInfo clientInfo)
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                await serviceClient.SendClientInfoAsync(exchangeOfficeCode, clientInfo);
                CloseClient(serviceClient);
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the business settings for one exchange office, identified by its code.
        /// </summary>
        public static async Task<AppBusinessSetting> GetAppBusinessSettingAsync(Int64 exchangeOfficeCode)
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                AppBusinessSetting appBusinessSetting = await serviceClient.GetAppBusinessSettingAsync(exchangeOfficeCode);
                CloseClient(serviceClient);
                return appBusinessSetting;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Fetches the technical settings for one exchange office, identified by its code.
        /// </summary>
        public static async Task<AppTechSetting> GetAppTechSettingAsync(Int64 exchangeOfficeCode)
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                AppTechSetting appTechSetting = await serviceClient.GetAppTechSettingAsync(exchangeOfficeCode);
                CloseClient(serviceClient);
                return appTechSetting;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// The returned array is copied into a List after the client is closed; ToList still runs
        /// inside the try, so a failure there is rethrown.
        /// </summary>
        public static async Task<List<ExchangeOfficeService>> GetExchangeOfficeServiceAsync()
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                ExchangeOfficeService[] serviceArray = await serviceClient.GetExchangeOfficeServiceAsync();
                CloseClient(serviceClient);
                return serviceArray.ToList();
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// Same pattern as GetExchangeOfficeServiceAsync, for the currency array.
        /// </summary>
        public static async Task<List<Currency>> GetCurrencyAsync()
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                Currency[] currencyArray = await serviceClient.GetCurrencyAsync();
                CloseClient(serviceClient);
                return currencyArray.ToList();
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// The input parameter goes to the service unchanged, and the rate list is returned as the
        /// service sends it.
        /// </summary>
        public static async Task<ExchangeRateList> GetExchangeRateListAsync(ExchangeRateListInputParam inputParam)
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                ExchangeRateList exchangeRateList = await serviceClient.GetExchangeRateListAsync(inputParam);
                CloseClient(serviceClient);
                return exchangeRateList;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }

        /// <summary>
        /// The result is nullable, so a caller must handle the case where the server reports no
        /// date.
        /// </summary>
        public static async Task<Nullable<DateTime>> GetWorkDayStoringMinDateAsync()
        {
            ExchangeOfficeInfoServiceClient serviceClient = ServiceController.CreateExchangeOfficeInfoServiceClient();
            try
            {
                Nullable<DateTime> minValue = await serviceClient.GetWorkDayStoringMinDateAsync();
                CloseClient(serviceClient);
                return minValue;
            }
            catch (Exception ex)
            {
                CloseClient(serviceClient);
                throw ex;
            }
        }




        /// <summary>
        /// Aborts a faulted channel, because Close would fail on it. It also aborts if Close
        /// throws, so cleanup errors never replace the service call's result.
        /// </summary>
        static void CloseClient(ExchangeOfficeInfoServiceClient client)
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
