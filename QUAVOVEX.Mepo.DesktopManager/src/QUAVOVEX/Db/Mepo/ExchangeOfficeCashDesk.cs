namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The balances of one desk type of one employee on a work day, at the start (state 1) or now
    /// (state 2).
    /// </summary>
    public partial class ExchangeOfficeCashDesk
    {
        public ExchangeOfficeCashDesk()
        {
            this.ExchangeOfficeCashDeskItem = new HashSet<ExchangeOfficeCashDeskItem>();
        }

        public Guid ID { get; set; }
        public long ExchangeOfficeWorkDayID { get; set; }
        public Guid ExchangeOfficeEmployeeID { get; set; }
        public int ExchangeOfficeCashDeskTypeID { get; set; }
        public int ExchangeOfficeCashDeskStateTypeID { get; set; }
        public DateTime ClientCreateDate { get; set; }

        public virtual ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public virtual ICollection<ExchangeOfficeCashDeskItem> ExchangeOfficeCashDeskItem { get; set; }
    }
}
