/*
 * A row of totals for a closed work day, keyed by work day, employee, service and currency. It
 * holds the same amount fields as a transaction plus a client creation time.
 * PrepareExchangeOfficeTransactionState_Result rows carry the same keys, with nullable amounts.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The totals of a closed work day per employee, service and currency.
    /// </summary>
    public partial class ExchangeOfficeTransactionState
    {
        public Guid ID { get; set; }
        public long ExchangeOfficeWorkDayID { get; set; }
        public Guid ExchangeOfficeEmployeeID { get; set; }
        public int ExchangeOfficeServiceID { get; set; }
        public Guid CurrencyID { get; set; }
        public DateTime ClientCreateDate { get; set; }
        public decimal CurrencyAmmount { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal ProvisionPercent { get; set; }
        public decimal ProvisionAmmount { get; set; }
        public decimal BaseCurrencyAmmount { get; set; }
        public decimal BaseCurrencyAmmountFinal { get; set; }

        public virtual ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public virtual Currency Currency { get; set; }
    }
}
