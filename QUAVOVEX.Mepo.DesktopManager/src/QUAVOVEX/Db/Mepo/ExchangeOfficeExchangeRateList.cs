/*
 * A work day's rate list header, keyed to the day's long ID, with its client creation time. The
 * constructor starts the rate collection as an empty HashSet, so rates can be added to a new list
 * without a null check.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The office's own rate list of a work day.
    /// </summary>
    public partial class ExchangeOfficeExchangeRateList
    {
        public ExchangeOfficeExchangeRateList()
        {
            this.ExchangeOfficeExchangeRate = new HashSet<ExchangeOfficeExchangeRate>();
        }

        public Guid ID { get; set; }
        public long ExchangeOfficeWorkDayID { get; set; }
        public DateTime ClientCreateDate { get; set; }

        public virtual ExchangeOfficeWorkDay ExchangeOfficeWorkDay { get; set; }
        public virtual ICollection<ExchangeOfficeExchangeRate> ExchangeOfficeExchangeRate { get; set; }
    }
}
