/*
 * Declares the shapes the exchange office information service sends and receives. These are the
 * client description the program reports, the list of office services, and the currency list with
 * its permission flags and limits. They also include the rate list of a date with its rates, and
 * per-office business and technical settings. Each property is a DataMember named after itself, so
 * renaming one breaks matching with the service. A member missing from a message stays at its type
 * default.
 */
namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer of the availability probe; the callers read none of it.
    /// </summary>
    [DataContract]
    public partial class ServiceInfo
    {
    }

    /// <summary>
    /// The machine and the program that exchange data with the central server.
    /// </summary>
    [DataContract]
    public partial class ClientInfo
    {
        /// <summary>
        /// Five strings the caller sets before SendClientInfo; nothing here checks them.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string OSVersion { get; set; }
        [DataMember]
        public string AppCode { get; set; }
        [DataMember]
        public string AppType { get; set; }
        [DataMember]
        public string AppVersion { get; set; }
    }

    [DataContract]
    public partial class ExchangeOfficeService
    {
        /// <summary>
        /// ID is an int here, while Currency and ExchangeRate use Guid IDs.
        /// </summary>
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name1 { get; set; }
        [DataMember]
        public string Name2 { get; set; }
        [DataMember]
        public string Name3 { get; set; }
        [DataMember]
        public string NameAscii { get; set; }
        [DataMember]
        public int TypeID { get; set; }
        [DataMember]
        public int OrderNumber { get; set; }
        [DataMember]
        public int TypeClientID { get; set; }
        [DataMember]
        public int CurrencyTypeID { get; set; }
        [DataMember]
        public int ExchangeOfficeCashDeskTypeID { get; set; }
        [DataMember]
        public int StatusID { get; set; }
        [DataMember]
        public string Description { get; set; }
    }

    [DataContract]
    public partial class Currency
    {
        [DataMember]
        public Guid ID { get; set; }
        /// <summary>
        /// ExchangeRate carries the same int CurrencyCode, which is the member the two classes
        /// share beyond a Guid ID.
        /// </summary>
        [DataMember]
        public int CurrencyCode { get; set; }
        [DataMember]
        public string CurrencyCodeAlfaChar { get; set; }
        [DataMember]
        public int OrderNumber { get; set; }
        [DataMember]
        public int Unit { get; set; }
        [DataMember]
        public bool Convertible { get; set; }
        [DataMember]
        public string Name1 { get; set; }
        [DataMember]
        public string Name2 { get; set; }
        [DataMember]
        public string Name3 { get; set; }
        [DataMember]
        public string NameAscii { get; set; }
        [DataMember]
        public int TypeID { get; set; }
        [DataMember]
        public int StatusID { get; set; }
        [DataMember]
        public bool IsInCurrency { get; set; }
        /// <summary>
        /// The six IsAllowed flags are independent booleans, each false when absent from the
        /// message.
        /// </summary>
        [DataMember]
        public bool IsAllowedUlaz { get; set; }
        [DataMember]
        public bool IsAllowedIzlaz { get; set; }
        [DataMember]
        public bool IsAllowedOtkupOpticajne { get; set; }
        [DataMember]
        public bool IsAllowedOtkupOstecene { get; set; }
        [DataMember]
        public bool IsAllowedOtkupVanopticajne { get; set; }
        [DataMember]
        public bool IsAllowedProdaja { get; set; }
        [DataMember]
        public bool IsAllowedZamena { get; set; }
        /// <summary>
        /// The four percent limits are nullable decimals. Null means the service sent no value, so
        /// code must treat it apart from zero.
        /// </summary>
        [DataMember]
        public Nullable<decimal> OtkupExchangeRatePercentMax { get; set; }
        [DataMember]
        public Nullable<decimal> OtkupProvisionPercentMax { get; set; }
        [DataMember]
        public Nullable<decimal> ProdajaExchangeRatePercentMax { get; set; }
        [DataMember]
        public Nullable<decimal> ProdajaProvisionPercentMax { get; set; }
    }

    [DataContract]
    public partial class ExchangeRateListInputParam
    {
        /// <summary>
        /// The only input of GetExchangeRateList; its time part is passed as is.
        /// </summary>
        [DataMember]
        public DateTime ExchangeRateListDate { get; set; }
    }

    /// <summary>
    /// The central bank's rate list of one date.
    /// </summary>
    [DataContract]
    public partial class ExchangeRateList
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        /// <summary>
        /// DateTo may be null, while Date is non-nullable.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> DateTo { get; set; }
        [DataMember]
        public int ExchangeRateListNumber { get; set; }
        /// <summary>
        /// The rates arrive as an array that may be null or empty, and each entry names its
        /// currency only by CurrencyCode.
        /// </summary>
        [DataMember]
        public ExchangeRate[] ExchangeRate { get; set; }
    }

    [DataContract]
    public partial class ExchangeRate
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public int CurrencyCode { get; set; }
        /// <summary>
        /// Buying, middle and selling rates are decimals, so arithmetic on them avoids binary
        /// floating-point rounding.
        /// </summary>
        [DataMember]
        public decimal BuyingRate { get; set; }
        [DataMember]
        public decimal MiddleRate { get; set; }
        [DataMember]
        public decimal SellingRate { get; set; }
    }

    [DataContract]
    public partial class AppBusinessSetting
    {
        [DataMember]
        public Nullable<decimal> OtkupMaxProvision { get; set; }
        /// <summary>
        /// The two authorization amounts are non-nullable decimals, while OtkupMaxProvision above
        /// may be null.
        /// </summary>
        [DataMember]
        public decimal TransactionAuthorizationAmmount { get; set; }
        [DataMember]
        public decimal TransactionAuthorizationAmmountInCurrency { get; set; }
    }

    [DataContract]
    public partial class AppTechSetting
    {
        /// <summary>
        /// Both members are plain ints whose names state day counts; nothing here checks their
        /// range.
        /// </summary>
        [DataMember]
        public int SoftwareLicenceDisconectedWorkNumOfDay { get; set; }
        [DataMember]
        public int SoftwareLicencePaymentWarningNumOfDay { get; set; }
    }
}
