/*
 * A work day's provision list header, keyed to the day's long ID. Its constructor gives it an
 * empty HashSet of provisions, so rows can be added to a new list at once.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The office's provision list of a work day.
    /// </summary>
    public partial class ExchangeOfficeProvisionList
    {
        public ExchangeOfficeProvisionList()
        {
            this.ExchangeOfficeProvision = new HashSet<ExchangeOfficeProvision>();
        }

        public Guid ID { get; set; }
        public long ExchangeOfficeWorkDayID { get; set; }
        public DateTime ClientCreateDate { get; set; }

        public virtual ExchangeOfficeWorkDay ExchangeOfficeWorkDay { get; set; }
        public virtual ICollection<ExchangeOfficeProvision> ExchangeOfficeProvision { get; set; }
    }
}
