namespace QUAVOVEX.Mepo.DesktopManager.DataPackageService
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer of the availability probe; the callers read none of it.
    /// </summary>
    [DataContract]
    public partial class ServiceInfo
    {
    }

    /// <summary>
    /// Whether a sent package matches the server's copy of that office's day.
    /// </summary>
    [DataContract]
    public partial class ValidateDataPackageInfo
    {
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
