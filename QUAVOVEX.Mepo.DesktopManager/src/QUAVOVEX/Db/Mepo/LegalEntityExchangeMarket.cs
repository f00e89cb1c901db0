/*
 * A legal entity that ExchangeOffice rows point to. It holds an optional numeric code, a name,
 * national and tax IDs, and create and last-change audit stamps.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class LegalEntityExchangeMarket
    {
        public Guid ID { get; set; }
        public Nullable<int> Code { get; set; }
        public string Name { get; set; }
        public string NationalID { get; set; }
        public string TaxID { get; set; }
        public Guid CreateUserID { get; set; }
        public DateTime CreateDate { get; set; }
        public Nullable<Guid> LastChangeUserID { get; set; }
        public Nullable<DateTime> LastChangeDate { get; set; }
    }
}
