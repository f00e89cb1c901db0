/*
 * Holds export inputs: the work day ID, the destination file path, and whether transaction data is
 * included.
 */
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class CurrencyExchangeExportControllerSetting
    {
        public long ExchangeOfficeWorkDayID { get; set; }
        public string DestinationFilePath { get; set; }
        public bool IsContainTransactionData { get; set; }
        public CurrencyExchangeExportControllerSetting() { }
    }
}
