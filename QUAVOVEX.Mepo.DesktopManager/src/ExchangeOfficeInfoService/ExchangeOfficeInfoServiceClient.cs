/*
 * Wraps the exchange office information service in a WCF client. Every method forwards to the
 * ClientBase channel unchanged, in a blocking form and a Task form. Some calls are global reads:
 * server time, the minimum stored work-day date, office services, currencies and a dated rate
 * list. Others are per-office reads keyed by a long office code, plus one report of the client
 * machine. The binding and address come from ServiceEndpointController, as for the other service
 * clients.
 */
namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService
{
    /// <summary>
    /// The client of the service: the endpoint configuration name picks the address in the
    /// program's configuration (see Controller.ServiceEndpointController).
    /// </summary>
    public partial class ExchangeOfficeInfoServiceClient : System.ServiceModel.ClientBase<IExchangeOfficeInfoService>, IExchangeOfficeInfoService
    {
        /// <summary>
        /// The client owns its channel, so close or dispose it when done. Replace it after a
        /// communication error, because a faulted WCF client stays unusable.
        /// </summary>
        public ExchangeOfficeInfoServiceClient(string endpointConfigurationName) :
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
        /// Returns the service's clock as a DateTime, independent of the local machine's clock.
        /// </summary>
        public System.DateTime GetCurrentDateTime()
        {
            return base.Channel.GetCurrentDateTime();
        }

        public System.Threading.Tasks.Task<System.DateTime> GetCurrentDateTimeAsync()
        {
            return base.Channel.GetCurrentDateTimeAsync();
        }

        /// <summary>
        /// Nullable: the service may answer with no date, and callers must handle that before
        /// comparing.
        /// </summary>
        public System.Nullable<System.DateTime> GetWorkDayStoringMinDate()
        {
            return base.Channel.GetWorkDayStoringMinDate();
        }

        public System.Threading.Tasks.Task<System.Nullable<System.DateTime>> GetWorkDayStoringMinDateAsync()
        {
            return base.Channel.GetWorkDayStoringMinDateAsync();
        }

        /// <summary>
        /// Takes the office code separately from the ClientInfo, which has no office member.
        /// </summary>
        public void SendClientInfo(long exchangeOfficeCode, ClientInfo clientInfo)
        {
            base.Channel.SendClientInfo(exchangeOfficeCode, clientInfo);
        }

        public System.Threading.Tasks.Task SendClientInfoAsync(long exchangeOfficeCode, ClientInfo clientInfo)
        {
            return base.Channel.SendClientInfoAsync(exchangeOfficeCode, clientInfo);
        }

        public ExchangeOfficeService[] GetExchangeOfficeService()
        {
            return base.Channel.GetExchangeOfficeService();
        }

        public System.Threading.Tasks.Task<ExchangeOfficeService[]> GetExchangeOfficeServiceAsync()
        {
            return base.Channel.GetExchangeOfficeServiceAsync();
        }

        public Currency[] GetCurrency()
        {
            return base.Channel.GetCurrency();
        }

        public System.Threading.Tasks.Task<Currency[]> GetCurrencyAsync()
        {
            return base.Channel.GetCurrencyAsync();
        }

        /// <summary>
        /// The rate list is chosen only by ExchangeRateListInputParam.ExchangeRateListDate.
        /// </summary>
        public ExchangeRateList GetExchangeRateList(ExchangeRateListInputParam inputParam)
        {
            return base.Channel.GetExchangeRateList(inputParam);
        }

        public System.Threading.Tasks.Task<ExchangeRateList> GetExchangeRateListAsync(ExchangeRateListInputParam inputParam)
        {
            return base.Channel.GetExchangeRateListAsync(inputParam);
        }

        /// <summary>
        /// Both settings reads take the office code, so different offices can receive different
        /// values.
        /// </summary>
        public AppBusinessSetting GetAppBusinessSetting(long exchangeOfficeCode)
        {
            return base.Channel.GetAppBusinessSetting(exchangeOfficeCode);
        }

        public System.Threading.Tasks.Task<AppBusinessSetting> GetAppBusinessSettingAsync(long exchangeOfficeCode)
        {
            return base.Channel.GetAppBusinessSettingAsync(exchangeOfficeCode);
        }

        public AppTechSetting GetAppTechSetting(long exchangeOfficeCode)
        {
            return base.Channel.GetAppTechSetting(exchangeOfficeCode);
        }

        public System.Threading.Tasks.Task<AppTechSetting> GetAppTechSettingAsync(long exchangeOfficeCode)
        {
            return base.Channel.GetAppTechSettingAsync(exchangeOfficeCode);
        }
    }
}
