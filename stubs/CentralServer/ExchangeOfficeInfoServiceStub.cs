// Stand-in for the central server's office info service: server time, settings per office,
// the code lists of services and currencies, the central bank's rate lists by date, the storing
// period of work days (from the files in Data/), and the client info the offices send.
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;

namespace QUAVOVEX.Mepo.CentralServer
{
    public class ExchangeOfficeInfoServiceStub : IExchangeOfficeInfoService
    {
        private readonly CentralServerData data;

        public ExchangeOfficeInfoServiceStub(CentralServerData data)
        {
            this.data = data;
        }

        public ServiceInfo GetServiceInfo()
        {
            return new ServiceInfo();
        }

        public Task<ServiceInfo> GetServiceInfoAsync()
        {
            return Task.FromResult(this.GetServiceInfo());
        }

        /// <summary>
        /// The server's time in the offices' time zone.
        /// </summary>
        public DateTime GetCurrentDateTime()
        {
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Central Europe Standard Time");
        }

        public Task<DateTime> GetCurrentDateTimeAsync()
        {
            return Task.FromResult(this.GetCurrentDateTime());
        }

        /// <summary>
        /// Offices keep the work days of the last WorkDayStoringDays days; none when it is not set.
        /// </summary>
        public Nullable<DateTime> GetWorkDayStoringMinDate()
        {
            Nullable<int> days = this.data.Read<OfficeFile>("Offices.json").WorkDayStoringDays;
            return days.HasValue ? this.GetCurrentDateTime().Date.AddDays(-days.Value) : (Nullable<DateTime>)null;
        }

        public Task<Nullable<DateTime>> GetWorkDayStoringMinDateAsync()
        {
            return Task.FromResult(this.GetWorkDayStoringMinDate());
        }

        public void SendClientInfo(long exchangeOfficeCode, ClientInfo clientInfo)
        {
            this.data.ClientInfo[exchangeOfficeCode] = clientInfo;
        }

        public Task SendClientInfoAsync(long exchangeOfficeCode, ClientInfo clientInfo)
        {
            this.SendClientInfo(exchangeOfficeCode, clientInfo);
            return Task.CompletedTask;
        }

        public ExchangeOfficeService[] GetExchangeOfficeService()
        {
            return this.data.Read<CodeListFile>("CodeLists.json").ExchangeOfficeService;
        }

        public Task<ExchangeOfficeService[]> GetExchangeOfficeServiceAsync()
        {
            return Task.FromResult(this.GetExchangeOfficeService());
        }

        public Currency[] GetCurrency()
        {
            return this.data.Read<CodeListFile>("CodeLists.json").Currency;
        }

        public Task<Currency[]> GetCurrencyAsync()
        {
            return Task.FromResult(this.GetCurrency());
        }

        /// <summary>
        /// The list published for the date, valid until the day before the next one; none (null)
        /// when no list was published that day.
        /// </summary>
        public ExchangeRateList GetExchangeRateList(ExchangeRateListInputParam inputParam)
        {
            ExchangeRateListEntry[] lists = this.data.Read<ExchangeRateListEntry[]>("ExchangeRateLists.json").OrderBy(x => x.Date).ToArray();
            ExchangeRateListEntry list = lists.SingleOrDefault(x => x.Date == inputParam.ExchangeRateListDate.Date);
            if (list == null)
            {
                return null;
            }
            ExchangeRateListEntry next = lists.FirstOrDefault(x => x.Date > list.Date);

            return new ExchangeRateList
            {
                ID = CentralServerData.CreateID("ExchangeRateList" + list.Date.ToString("yyyyMMdd")),
                CreateDate = list.Date,
                Date = list.Date,
                DateTo = next == null ? (Nullable<DateTime>)null : next.Date.AddDays(-1),
                ExchangeRateListNumber = list.Number,
                ExchangeRate = list.Rates.Select(x => new ExchangeRate
                {
                    ID = CentralServerData.CreateID("ExchangeRate" + list.Date.ToString("yyyyMMdd") + x.Key),
                    CurrencyCode = x.Key,
                    BuyingRate = x.Value[0],
                    MiddleRate = x.Value[1],
                    SellingRate = x.Value[2]
                }).ToArray()
            };
        }

        public Task<ExchangeRateList> GetExchangeRateListAsync(ExchangeRateListInputParam inputParam)
        {
            return Task.FromResult(this.GetExchangeRateList(inputParam));
        }

        public AppBusinessSetting GetAppBusinessSetting(long exchangeOfficeCode)
        {
            return this.GetOfficeSetting(exchangeOfficeCode).AppBusinessSetting;
        }

        public Task<AppBusinessSetting> GetAppBusinessSettingAsync(long exchangeOfficeCode)
        {
            return Task.FromResult(this.GetAppBusinessSetting(exchangeOfficeCode));
        }

        public AppTechSetting GetAppTechSetting(long exchangeOfficeCode)
        {
            return this.GetOfficeSetting(exchangeOfficeCode).AppTechSetting;
        }

        public Task<AppTechSetting> GetAppTechSettingAsync(long exchangeOfficeCode)
        {
            return Task.FromResult(this.GetAppTechSetting(exchangeOfficeCode));
        }

        private OfficeSetting GetOfficeSetting(long exchangeOfficeCode)
        {
            OfficeSetting office = this.data.Read<OfficeFile>("Offices.json").Offices.SingleOrDefault(x => x.Code == exchangeOfficeCode);
            if (office == null)
            {
                throw new FaultException("Мењачко место са шифром " + exchangeOfficeCode + " није познато централном серверу.");
            }
            return office;
        }
    }
}
