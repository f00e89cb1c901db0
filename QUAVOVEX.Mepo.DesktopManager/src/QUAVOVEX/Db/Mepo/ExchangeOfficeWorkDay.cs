/*
 * A work day of an office: its date, status, whether the rate list was loaded, and its open and
 * close times. The cash desks, rate lists and provision lists of the day link to its long ID.
 * These are collections, so a day can hold more than one rate or provision list. The constructor
 * starts all three as empty HashSets, so a new day can take children before it is saved. CloseDate
 * is nullable and can be empty on a row.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One work day of the office. The database generates the ID.
    /// </summary>
    public partial class ExchangeOfficeWorkDay
    {
        public ExchangeOfficeWorkDay()
        {
            this.ExchangeOfficeCashDesk = new HashSet<ExchangeOfficeCashDesk>();
            this.ExchangeOfficeExchangeRateList = new HashSet<ExchangeOfficeExchangeRateList>();
            this.ExchangeOfficeProvisionList = new HashSet<ExchangeOfficeProvisionList>();
        }

        public long ID { get; set; }
        public Guid ExchangeOfficeID { get; set; }
        public DateTime Date { get; set; }
        public int StatusID { get; set; }
        public bool IsExchangeRateListLoad { get; set; }
        public DateTime OpenDate { get; set; }
        public Nullable<DateTime> CloseDate { get; set; }

        public virtual ExchangeOffice ExchangeOffice { get; set; }
        public virtual ICollection<ExchangeOfficeCashDesk> ExchangeOfficeCashDesk { get; set; }
        public virtual ICollection<ExchangeOfficeExchangeRateList> ExchangeOfficeExchangeRateList { get; set; }
        public virtual ICollection<ExchangeOfficeProvisionList> ExchangeOfficeProvisionList { get; set; }
    }
}
