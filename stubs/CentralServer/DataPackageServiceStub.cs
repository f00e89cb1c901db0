// Stand-in for the central server's data package service: it keeps the work-day packages the
// offices send (one per office and work day, the last one sent) and checks a package against the
// one it keeps by the work day they carry.
using System;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;

namespace QUAVOVEX.Mepo.CentralServer
{
    public class DataPackageServiceStub : IDataPackageService
    {
        private readonly CentralServerData data;

        public DataPackageServiceStub(CentralServerData data)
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
        /// Keeps the package under the office and its work day; answers how many work days of
        /// that office it keeps.
        /// </summary>
        public int SendDataPackage(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            this.data.DataPackage[(exchangeOfficeCode, dataPackage.Head.Date.Date)] = dataPackage;
            return this.data.DataPackage.Keys.Count(x => x.Item1 == exchangeOfficeCode);
        }

        public Task<int> SendDataPackageAsync(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            return Task.FromResult(this.SendDataPackage(exchangeOfficeCode, date, dataPackage));
        }

        public ValidateDataPackageInfo ValidateDataPackage(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            DataPackage kept;
            string day = dataPackage.Head.Date.ToString("dd.MM.yyyy");
            if (!this.data.DataPackage.TryGetValue((exchangeOfficeCode, dataPackage.Head.Date.Date), out kept))
            {
                return new ValidateDataPackageInfo { IsValid = false, ErrorMessage = "Централни сервер нема извештај о раду за дан " + day + "." };
            }
            if (WorkDayWithoutStatus(kept) != WorkDayWithoutStatus(dataPackage))
            {
                return new ValidateDataPackageInfo { IsValid = false, ErrorMessage = "Извештај о раду за дан " + day + " се разликује од извештаја на централном серверу." };
            }
            return new ValidateDataPackageInfo { IsValid = true };
        }

        /// <summary>
        /// The package's work day, unpacked as the program packs it, without the office's local
        /// status flags: the office sets the day's status after it has sent the day.
        /// </summary>
        private static string WorkDayWithoutStatus(DataPackage dataPackage)
        {
            SerializationController serializationController = new SerializationController();
            QUAVOVEX.Mepo.DesktopManager.Model.WorkDay workDay = serializationController.DeserializeFromXml<QUAVOVEX.Mepo.DesktopManager.Model.WorkDay>(ZipController.DecompressString(dataPackage.Content));
            workDay.StatusID = 0;
            workDay.IsExchangeRateListLoad = false;
            return serializationController.SerializeToXml(workDay);
        }

        public Task<ValidateDataPackageInfo> ValidateDataPackageAsync(long exchangeOfficeCode, DateTime date, DataPackage dataPackage)
        {
            return Task.FromResult(this.ValidateDataPackage(exchangeOfficeCode, date, dataPackage));
        }
    }
}
