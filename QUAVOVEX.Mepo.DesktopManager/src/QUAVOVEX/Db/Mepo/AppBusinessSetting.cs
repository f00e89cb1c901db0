/*
 * A settings row keyed by ID, with two transaction authorization amounts and an optional
 * OtkupMaxProvision.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;

    public partial class AppBusinessSetting
    {
        public int ID { get; set; }
        public Nullable<decimal> OtkupMaxProvision { get; set; }
        public decimal TransactionAuthorizationAmmount { get; set; }
        public decimal TransactionAuthorizationAmmountInCurrency { get; set; }
    }
}
