/*
 * Reads the currencies a service may use. The overload that takes a service unpacks its currency
 * type, service type and desk type, then calls the main overload with no in-currency filter. The
 * main overload builds one query step by step and runs it once at ToList.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System.Collections.Generic;
    using System.Linq;

    public class ModelController
    {
        public static CurrencyExchangeClientDbContext CreateDbContext()
        {
            // Each call makes a new context, so every currency lookup opens its own.
            return new CurrencyExchangeClientDbContext();
        }

        public List<Currency> GetCurrencyByExchangeOfficeService(ExchangeOfficeService exchangeOfficeService)
        {
            // Passing null for isInCurrency leaves out the IsInCurrency filter.
            return GetCurrencyByExchangeOfficeService(exchangeOfficeService.CurrencyTypeID, exchangeOfficeService.TypeID, exchangeOfficeService.ExchangeOfficeCashDeskTypeID, null);
        }

        /// <summary>
        /// The active currencies of the given type that the service type allows (a buy by its
        /// desk type), in their order.
        /// </summary>
        public List<Currency> GetCurrencyByExchangeOfficeService(int currencyTypeID, int exchangeOfficeServiceTypeID, int? exchangeOfficeCashDeskTypeID, bool? isInCurrency)
        {
            IQueryable<Currency> query = CreateDbContext().Currency.Where(x => x.StatusID == (int)StatusEnum.Active && x.TypeID == currencyTypeID);

            // Example: service type 40 keeps only currencies with IsAllowedProdaja. A type other
            // than these five adds no filter and returns every active currency of the given type.
            switch (exchangeOfficeServiceTypeID)
            {
                case 10: query = query.Where(x => x.IsAllowedUlaz); break;
                case 20: query = query.Where(x => x.IsAllowedIzlaz); break;
                case 30:
                    // The desk type picks the flag: Outdoor uses IsAllowedOtkupOstecene and
                    // Transit uses IsAllowedOtkupVanopticajne. Any other desk type, or null, uses
                    // IsAllowedOtkupOpticajne.
                    if (exchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor)
                        query = query.Where(x => x.IsAllowedOtkupOstecene);
                    else if (exchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit)
                        query = query.Where(x => x.IsAllowedOtkupVanopticajne);
                    else
                        query = query.Where(x => x.IsAllowedOtkupOpticajne);
                    break;
                case 40: query = query.Where(x => x.IsAllowedProdaja); break;
                case 50: query = query.Where(x => x.IsAllowedZamena); break;
            }

            if (isInCurrency.HasValue)
                query = query.Where(x => x.IsInCurrency == isInCurrency.Value);

            // Nothing runs against the database until ToList; the Where calls above only compose
            // the query.
            return query.OrderBy(x => x.OrderNumber).ToList();
        }
    }
}
