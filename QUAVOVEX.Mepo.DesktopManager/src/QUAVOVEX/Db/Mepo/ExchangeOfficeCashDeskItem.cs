/*
 * One currency's balance in one cash desk. It holds the desk and currency it belongs to, the
 * amount, and the client-side creation and last-change times.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class ExchangeOfficeCashDeskItem
    {
        public Guid ID { get; set; }
        public Guid ExchangeOfficeCashDeskID { get; set; }
        public Guid CurrencyID { get; set; }
        public decimal Ammount { get; set; }
        public DateTime ClientCreateDate { get; set; }
        public DateTime ClientLastChangeDate { get; set; }

        public virtual ExchangeOfficeCashDesk ExchangeOfficeCashDesk { get; set; }
        public virtual Currency Currency { get; set; }
    }
}
