namespace QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer of the availability probe; the callers read none of it.
    /// </summary>
    [DataContract]
    public partial class ServiceInfo
    {
    }

    [DataContract]
    public partial class UpdateInfoInputParam
    {
        [DataMember]
        public string AppCode { get; set; }
        [DataMember]
        public string AppType { get; set; }
        [DataMember]
        public string AppVersion { get; set; }
        [DataMember]
        public DateTime LastCheckDate { get; set; }
    }

    /// <summary>
    /// A supported version of the program: the version, where its installer is, and the date its
    /// support ends.
    /// </summary>
    [DataContract]
    public partial class UpdateInfo
    {
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string Url { get; set; }
        [DataMember]
        public Nullable<DateTime> EndDate { get; set; }
    }

    [DataContract]
    public partial class MessageInfoInputParam
    {
        [DataMember]
        public string AppCode { get; set; }
        [DataMember]
        public string AppVersion { get; set; }
        [DataMember]
        public DateTime LastCheckDate { get; set; }
    }

    /// <summary>
    /// A new message; the program only counts them and shows them on the web.
    /// </summary>
    [DataContract]
    public partial class MessageInfo
    {
    }

    [DataContract]
    public partial class UpdateDbInfoInputParam
    {
    }

    [DataContract]
    public partial class UpdateDbInfo
    {
    }
}
