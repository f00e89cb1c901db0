/*
 * The licence row of an office. It holds the support flag and optional support organisation part,
 * the terminal count, and the start, last payment and end dates. It also holds the password and
 * activation code, type, status, description and audit stamps, with links to the office and to its
 * ExchangeOfficeSoftwareLicenceParam.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The office's licence. It shares its key with the office: ID is the office's ID.
    /// </summary>
    public partial class ExchangeOfficeSoftwareLicence
    {
        public Guid ID { get; set; }
        public bool IsSoftwareSupport { get; set; }
        public int NumberOfTerminals { get; set; }
        public Nullable<Guid> SoftwareSupportOrganizationPartID { get; set; }
        public DateTime SoftwareLicenceStartDate { get; set; }
        /// <summary>
        /// The last payment date and the end date are nullable, so code that compares them must
        /// handle rows that carry neither.
        /// </summary>
        public Nullable<DateTime> SoftwareLicenceLastPayDate { get; set; }
        public Nullable<DateTime> SoftwareLicenceEndDate { get; set; }
        public string SoftwarePassword { get; set; }
        public string SoftwareActivationCode { get; set; }
        public int TypeID { get; set; }
        public int StatusID { get; set; }
        public string Description { get; set; }
        public Guid CreateUserID { get; set; }
        public DateTime CreateDate { get; set; }
        public Nullable<Guid> LastChangeUserID { get; set; }
        public Nullable<DateTime> LastChangeDate { get; set; }

        public virtual ExchangeOffice ExchangeOffice { get; set; }
        public virtual ExchangeOfficeSoftwareLicenceParam ExchangeOfficeSoftwareLicenceParam { get; set; }
    }
}
