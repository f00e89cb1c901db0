/*
 * An office employee row: the office it works in, a short numeric code, login user name and
 * password, a display name with an ASCII form, type, status, description, and the create and
 * last-change audit stamps.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class ExchangeOfficeEmployee
    {
        public Guid ID { get; set; }
        public Guid ExchangeOfficeID { get; set; }
        public short Code { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string NameAscii { get; set; }
        public int TypeID { get; set; }
        public int StatusID { get; set; }
        public string Description { get; set; }
        public Guid CreateUserID { get; set; }
        public DateTime CreateDate { get; set; }
        public Nullable<Guid> LastChangeUserID { get; set; }
        public Nullable<DateTime> LastChangeDate { get; set; }

        public virtual ExchangeOffice ExchangeOffice { get; set; }
    }
}
