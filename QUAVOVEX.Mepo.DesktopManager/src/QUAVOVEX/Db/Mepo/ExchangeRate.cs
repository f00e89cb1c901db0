/*
 * Maps one rate row of a central bank list; the context links it through ExchangeRateListID to
 * that list's ExchangeRate collection and stores its rates as REAL.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// One currency's rates in a central bank list.
    /// </summary>
    public partial class ExchangeRate
    {
        public Guid ID { get; set; }
        public Guid ExchangeRateListID { get; set; }
        public Guid CurrencyID { get; set; }
        public Nullable<decimal> BuyingRate { get; set; }
        public Nullable<decimal> MiddleRate { get; set; }
        public Nullable<decimal> SellingRate { get; set; }

        public virtual Currency Currency { get; set; }
    }
}
