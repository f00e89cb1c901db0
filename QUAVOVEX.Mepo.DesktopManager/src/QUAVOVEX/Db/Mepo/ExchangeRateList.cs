/*
 * A central bank rate list header: its date, an optional DateTo, its number, creation and
 * client-side creation and change times, and its rates in a collection that the constructor starts
 * empty.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The central bank's rate list of one date.
    /// </summary>
    public partial class ExchangeRateList
    {
        public ExchangeRateList()
        {
            this.ExchangeRate = new HashSet<ExchangeRate>();
        }

        public Guid ID { get; set; }
        public DateTime Date { get; set; }
        public Nullable<DateTime> DateTo { get; set; }
        public DateTime CreateDate { get; set; }
        public int ExchangeRateListNumber { get; set; }
        public DateTime ClientCreateDate { get; set; }
        public DateTime ClientLastChangeDate { get; set; }

        public virtual ICollection<ExchangeRate> ExchangeRate { get; set; }
    }
}
