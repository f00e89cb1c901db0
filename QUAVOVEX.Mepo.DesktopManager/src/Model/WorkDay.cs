/*
 * Gathers one work day of an exchange office into a single object graph: its identity, status, and
 * open and close times, the rate and provision lists, the cash desk contents at start and end, and
 * the transactions with their state records. CloseDate is nullable while OpenDate is not.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A work day as it is exported to a file and sent in a data package (XML).
    /// </summary>
    public class WorkDay
    {
        public WorkDay()
        {
            // Every list is created here, so a new day starts with empty collections rather than
            // null and items can be added straight away; the public setters still allow a whole
            // list to be replaced.
            this.ExchangeRateList = new List<ExchangeRate>();
            this.ProvisionList = new List<Provision>();
            this.CashDeskStart = new List<CashDeskItem>();
            this.CashDeskEnd = new List<CashDeskItem>();
            this.TransactionList = new List<Transaction>();
            this.TransactionStateList = new List<TransactionState>();
        }

        public Guid ExchangeOfficeID { get; set; }
        public int ExchangeOfficeCode { get; set; }
        public DateTime Date { get; set; }
        public int StatusID { get; set; }
        public bool IsExchangeRateListLoad { get; set; }
        public DateTime OpenDate { get; set; }
        public Nullable<DateTime> CloseDate { get; set; }

        public List<ExchangeRate> ExchangeRateList { get; set; }
        public List<Provision> ProvisionList { get; set; }
        public List<CashDeskItem> CashDeskStart { get; set; }
        public List<CashDeskItem> CashDeskEnd { get; set; }
        public List<Transaction> TransactionList { get; set; }
        public List<TransactionState> TransactionStateList { get; set; }
    }
}
