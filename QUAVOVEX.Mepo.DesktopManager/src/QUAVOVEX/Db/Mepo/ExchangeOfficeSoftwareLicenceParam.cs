namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The receipt header data of a licence. It shares its key with the licence.
    /// </summary>
    public partial class ExchangeOfficeSoftwareLicenceParam
    {
        public Guid ID { get; set; }
        public string LegalEntityName { get; set; }
        public string LocationName { get; set; }
        public string LocationAddress { get; set; }
        public string LocationCity { get; set; }
        public string LocationPhone { get; set; }
        public Guid CreateUserID { get; set; }
        public DateTime CreateDate { get; set; }
        public Nullable<Guid> LastChangeUserID { get; set; }
        public Nullable<DateTime> LastChangeDate { get; set; }
    }
}
