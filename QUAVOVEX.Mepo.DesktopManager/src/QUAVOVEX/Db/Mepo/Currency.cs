/*
 * A database row that describes one currency: its codes and names, display order, unit, type and
 * status, flags for which services are allowed, and optional percent limits. The report provider
 * sorts every listing by OrderNumber. It uses CurrencyCode, CurrencyCodeAlfaChar and Name1 as a
 * report's three currency columns. It treats the currency whose TypeID is
 * CurrencyCentralBankExchangeRate as the base currency.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class Currency
    {
        public Guid ID { get; set; }
        public int CurrencyCode { get; set; }
        public string CurrencyCodeAlfaChar { get; set; }
        public int OrderNumber { get; set; }
        /// <summary>
        /// Rates apply per Unit: a bank sale obligation is CurrencyAmmount × rate / Unit, so 5000
        /// at 0.9 with Unit 100 gives 45.00.
        /// </summary>
        public int Unit { get; set; }
        public bool Convertible { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string NameAscii { get; set; }
        public int TypeID { get; set; }
        public int StatusID { get; set; }
        public bool IsInCurrency { get; set; }
        public bool IsAllowedUlaz { get; set; }
        public bool IsAllowedIzlaz { get; set; }
        public bool IsAllowedOtkupOpticajne { get; set; }
        public bool IsAllowedOtkupOstecene { get; set; }
        public bool IsAllowedOtkupVanopticajne { get; set; }
        public bool IsAllowedProdaja { get; set; }
        public bool IsAllowedZamena { get; set; }
        public Nullable<decimal> OtkupExchangeRatePercentMax { get; set; }
        public Nullable<decimal> OtkupProvisionPercentMax { get; set; }
        public Nullable<decimal> ProdajaExchangeRatePercentMax { get; set; }
        public Nullable<decimal> ProdajaProvisionPercentMax { get; set; }

        /// <summary>
        /// The key caption ("[1]" ...) a selection list shows before the currency; not stored.
        /// </summary>
        [NotMapped]
        public string SelectOrderCaption { get; set; }
    }
}
