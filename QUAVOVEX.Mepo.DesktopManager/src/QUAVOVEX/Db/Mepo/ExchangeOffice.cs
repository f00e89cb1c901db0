/*
 * An exchange office row: its numeric code, name, city, address and phone, type and status IDs,
 * who created and last changed it and when, and the legal entity it belongs to, which
 * LegalEntityExchangeMarketID keys.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class ExchangeOffice
    {
        public Guid ID { get; set; }
        public Guid LegalEntityExchangeMarketID { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public int TypeID { get; set; }
        public int StatusID { get; set; }
        public Guid CreateUserID { get; set; }
        public DateTime CreateDate { get; set; }
        public Nullable<Guid> LastChangeUserID { get; set; }
        public Nullable<DateTime> LastChangeDate { get; set; }

        public virtual LegalEntityExchangeMarket LegalEntityExchangeMarket { get; set; }
    }
}
