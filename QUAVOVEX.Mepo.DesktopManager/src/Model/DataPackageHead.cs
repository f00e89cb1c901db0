/*
 * A plain header record for a data package: its office, date, kind, version and hash, and the
 * client user and time that created it.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    public class DataPackageHead
    {
        public int ExchangeOfficeCode { get; set; }
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Version { get; set; }
        public string Hash { get; set; }
        public Guid ClientCreateUserID { get; set; }
        public DateTime ClientCreateDate { get; set; }
    }
}
