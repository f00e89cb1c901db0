/*
 * Groups an exchange-office work day, employee, service, a currency and a base currency into one
 * settable holder. It carries data only and runs no checks.
 */
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class CurrencyExchangeControllerParam
    {
        public ExchangeOfficeWorkDay ExchangeOfficeWorkDay { get; set; }

        public ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }

        public ExchangeOfficeService ExchangeOfficeService { get; set; }

        public Currency Currency { get; set; }

        public Currency BaseCurrency { get; set; }

    }
}
