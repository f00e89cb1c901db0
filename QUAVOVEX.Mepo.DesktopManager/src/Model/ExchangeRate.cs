namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    /// <summary>
    /// A row of the work day's rate list, by currency code.
    /// </summary>
    public class ExchangeRate
    {
        public int CurrencyCode { get; set; }
        public Nullable<decimal> BuyingRate { get; set; }
        public Nullable<decimal> SellingRate { get; set; }
    }
}
