/*
 * Describes the licence package the activation service returns: one root object holding the
 * office's legal entity, the office, its licence, its receipt parameters and its employee list.
 * Each class is a plain DataContract. The serializer fills members by name, and members missing
 * from the message stay at their type default. The same shapes also exist in
 * ExchangeOfficeSoftwareLicenceInfoService as separate types, so moving data between the two
 * services needs member-by-member copying. This copy of the licence class additionally carries
 * SoftwareActivationCode.
 */
namespace QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The licence package of an office: validity with its message, the legal entity, the office,
    /// its licence and receipt data, and the employees.
    /// </summary>
    [DataContract]
    public partial class MepoSoftwareLicenceDef
    {
        /// <summary>
        /// Read IsValid first. The nested objects are reference members that may be null, so
        /// dereference them only after checking.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public LegalEntityExchangeMarket LegalEntityExchangeMarket { get; set; }
        [DataMember]
        public ExchangeOffice ExchangeOffice { get; set; }
        [DataMember]
        public ExchangeOfficeSoftwareLicence ExchangeOfficeSoftwareLicence { get; set; }
        [DataMember]
        public ExchangeOfficeSoftwareLicenceParam ExchangeOfficeSoftwareLicenceParam { get; set; }
        /// <summary>
        /// Employee entries arrive as an array that may be null or empty, so check before
        /// iterating.
        /// </summary>
        [DataMember]
        public ExchangeOfficeEmployee[] ExchangeOfficeEmployee { get; set; }
    }

    [DataContract]
    public partial class LegalEntityExchangeMarket
    {
        [DataMember]
        public Guid ID { get; set; }
        /// <summary>
        /// Code is nullable here, unlike ExchangeOffice.Code, so read it through HasValue.
        /// </summary>
        [DataMember]
        public Nullable<int> Code { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string NationalID { get; set; }
        [DataMember]
        public string TaxID { get; set; }
        [DataMember]
        public Guid CreateUserID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// The last-change pair is nullable throughout these classes, while the creator pair is
        /// non-nullable.
        /// </summary>
        [DataMember]
        public Nullable<Guid> LastChangeUserID { get; set; }
        [DataMember]
        public Nullable<DateTime> LastChangeDate { get; set; }
    }

    [DataContract]
    public partial class ExchangeOffice
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public Guid LegalEntityExchangeMarketID { get; set; }
        /// <summary>
        /// A long, the same type as the exchangeOfficeCode arguments that the other service clients
        /// take.
        /// </summary>
        [DataMember]
        public long Code { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public string Phone { get; set; }
        [DataMember]
        public int TypeID { get; set; }
        [DataMember]
        public int StatusID { get; set; }
        [DataMember]
        public Guid CreateUserID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public Nullable<Guid> LastChangeUserID { get; set; }
        [DataMember]
        public Nullable<DateTime> LastChangeDate { get; set; }
    }

    [DataContract]
    public partial class ExchangeOfficeSoftwareLicence
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public bool IsSoftwareSupport { get; set; }
        [DataMember]
        public int NumberOfTerminals { get; set; }
        [DataMember]
        public Nullable<Guid> SoftwareSupportOrganizationPartID { get; set; }
        /// <summary>
        /// The start date is required, while the last pay and end dates are nullable, so date
        /// comparisons must handle a missing end.
        /// </summary>
        [DataMember]
        public DateTime SoftwareLicenceStartDate { get; set; }
        [DataMember]
        public Nullable<DateTime> SoftwareLicenceLastPayDate { get; set; }
        [DataMember]
        public Nullable<DateTime> SoftwareLicenceEndDate { get; set; }
        [DataMember]
        public string SoftwarePassword { get; set; }
        /// <summary>
        /// Present only in this namespace's copy of the class; the
        /// ExchangeOfficeSoftwareLicenceInfoService copy has no such member.
        /// </summary>
        [DataMember]
        public string SoftwareActivationCode { get; set; }
        [DataMember]
        public int TypeID { get; set; }
        [DataMember]
        public int StatusID { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Guid CreateUserID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public Nullable<Guid> LastChangeUserID { get; set; }
        [DataMember]
        public Nullable<DateTime> LastChangeDate { get; set; }
    }

    [DataContract]
    public partial class ExchangeOfficeSoftwareLicenceParam
    {
        /// <summary>
        /// Holds location and legal-entity text apart from ExchangeOffice's own Name, City, Address
        /// and Phone, so the two sets can differ.
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string LegalEntityName { get; set; }
        [DataMember]
        public string LocationName { get; set; }
        [DataMember]
        public string LocationAddress { get; set; }
        [DataMember]
        public string LocationCity { get; set; }
        [DataMember]
        public string LocationPhone { get; set; }
        [DataMember]
        public Guid CreateUserID { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public Nullable<Guid> LastChangeUserID { get; set; }
        [DataMember]
        public Nullable<DateTime> LastChangeDate { get; set; }
    }

    [DataContract]
    public partial class ExchangeOfficeEmployee
    {
        [DataMember]
        public Guid ID { get; set; }
        /// <summary>
        /// Code is a short, so it holds at most 32767.
        /// </summary>
        [DataMember]
        public short Code { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string NameAscii { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Unlike the other classes, employees carry creator and changer IDs but no create or
        /// change dates.
        /// </summary>
        [DataMember]
        public Guid CreateUserID { get; set; }
        [DataMember]
        public Nullable<Guid> LastChangeUserID { get; set; }
    }
}
