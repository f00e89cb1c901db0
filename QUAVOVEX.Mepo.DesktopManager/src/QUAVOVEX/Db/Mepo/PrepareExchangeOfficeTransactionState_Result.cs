/*
 * One row that the PrepareExchangeOfficeTransactionState call on CurrencyExchangeClientDbContext
 * returns. It carries the keys of ExchangeOfficeTransactionState without its ID or creation time.
 * Every amount is nullable, so copying one into a state row's non-nullable decimal needs a value
 * chosen for null.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// One row of CurrencyExchangeClientDbContext.PrepareExchangeOfficeTransactionState.
    /// </summary>
    public partial class PrepareExchangeOfficeTransactionState_Result
    {
        public long ExchangeOfficeWorkDayID { get; set; }
        public Guid ExchangeOfficeEmployeeID { get; set; }
        public int ExchangeOfficeServiceID { get; set; }
        public Guid CurrencyID { get; set; }
        public Nullable<decimal> CurrencyAmmount { get; set; }
        public Nullable<decimal> ExchangeRate { get; set; }
        public Nullable<decimal> ProvisionPercent { get; set; }
        public Nullable<decimal> ProvisionAmmount { get; set; }
        public Nullable<decimal> BaseCurrencyAmmount { get; set; }
        public Nullable<decimal> BaseCurrencyAmmountFinal { get; set; }
    }
}
