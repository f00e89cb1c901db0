/*
 * One currency's rates in an office's rate list. It holds the list and currency IDs, the buying,
 * middle and selling rates, and the client-side creation and change times. Each rate is nullable,
 * so any of them can be missing for a currency.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class ExchangeOfficeExchangeRate
    {
        public Guid ID { get; set; }
        public Guid ExchangeOfficeExchangeRateListID { get; set; }
        public Guid CurrencyID { get; set; }
        public Nullable<decimal> BuyingRate { get; set; }
        public Nullable<decimal> MiddleRate { get; set; }
        public Nullable<decimal> SellingRate { get; set; }
        public DateTime ClientCreateDate { get; set; }
        public DateTime ClientLastChangeDate { get; set; }

        public virtual Currency Currency { get; set; }
        public virtual ExchangeOfficeExchangeRateList ExchangeOfficeExchangeRateList { get; set; }
    }
}
