/*
 * Holds the currency, rate, provision and base-currency figures of a Transaction for one employee,
 * service and date, without a code, status or nested parts. WorkDay keeps a list of these.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    public class TransactionState
    {
        public short ExchangeOfficeEmployeeCode { get; set; }
        public int ExchangeOfficeServiceID { get; set; }
        public DateTime Date { get; set; }
        public int CurrencyCode { get; set; }
        public decimal CurrencyAmmount { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal ProvisionPercent { get; set; }
        public decimal ProvisionAmmount { get; set; }
        public decimal BaseCurrencyAmmount { get; set; }
        public decimal BaseCurrencyAmmountFinal { get; set; }
    }
}
