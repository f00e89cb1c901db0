/*
 * One exchange transaction: its code, date, employee and service, currency amount, rate,
 * provision, base-currency amounts and status. These are the same amount fields the report
 * provider reads from stored transactions.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    public class Transaction
    {
        public short ExchangeOfficeEmployeeCode { get; set; }
        public int ExchangeOfficeServiceID { get; set; }
        public int Code { get; set; }
        public DateTime TransactionDate { get; set; }
        public int CurrencyCode { get; set; }
        public decimal CurrencyAmmount { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal ProvisionPercent { get; set; }
        public decimal ProvisionAmmount { get; set; }
        public decimal BaseCurrencyAmmount { get; set; }
        public decimal BaseCurrencyAmmountFinal { get; set; }
        public int StatusID { get; set; }
        /// <summary>
        /// This class never creates the nested client, banknote and storno parts, so they stay null
        /// until they are assigned.
        /// </summary>
        public TransactionClient TransactionClient { get; set; }
        public TransactionBanknote TransactionBanknote { get; set; }
        public TransactionStorno TransactionStorno { get; set; }
    }
}
