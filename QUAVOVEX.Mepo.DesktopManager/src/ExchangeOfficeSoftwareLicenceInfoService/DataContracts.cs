namespace QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer of the availability probe; the callers read none of it.
    /// </summary>
    [DataContract]
    public partial class ServiceInfo
    {
    }

    [DataContract]
    public partial class ExchangeOfficeSoftwareLicenceInputParam
    {
        [DataMember]
        public long ExchangeOfficeCode { get; set; }
        [DataMember]
        public int ExchangeOfficeTypeID { get; set; }
        [DataMember]
        public int ExchangeOfficeTypeAppID { get; set; }
    }
}
