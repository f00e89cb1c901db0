/*
 * A settings row keyed by ID that holds two day counts for the software licence.
 */
namespace QUAVOVEX.Db.Mepo
{
    public partial class AppTechSetting
    {
        public int ID { get; set; }
        public int SoftwareLicenceDisconectedWorkNumOfDay { get; set; }
        public int SoftwareLicencePaymentWarningNumOfDay { get; set; }
    }
}
