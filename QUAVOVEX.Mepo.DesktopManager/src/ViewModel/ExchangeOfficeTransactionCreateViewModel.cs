namespace QUAVOVEX.Mepo.DesktopManager.ViewModel
{
    using QUAVOVEX.Db.Mepo;

    /// <summary>
    /// One transaction of a service, with the cash-desk balances of its currency and of the base
    /// currency.
    /// </summary>
    public class ExchangeOfficeTransactionCreateViewModel
    {
        public ExchangeOfficeWorkDay ExchangeOfficeWorkDay { get; set; }
        public ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public ExchangeOfficeService ExchangeOfficeService { get; set; }
        public Currency Currency { get; set; }
        public ExchangeOfficeCashDeskItem CashDeskCurrency { get; set; }
        public Currency BaseCurrency { get; set; }
        public ExchangeOfficeCashDeskItem CashDeskBaseCurrency { get; set; }
        public ExchangeOfficeTransaction Transaction { get; set; }
    }
}
