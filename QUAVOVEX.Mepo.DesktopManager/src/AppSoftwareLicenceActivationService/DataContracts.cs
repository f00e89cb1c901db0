/*
 * Holds the request and answer shapes of the licence service. Each DataMember's wire name is its
 * property name, so renaming a property stops it matching the service.
 */
namespace QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService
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
    public partial class SoftwareLicenceActivationInputParam
    {
        /// <summary>
        /// Both input types carry identical fields, yet they are distinct contracts, so one cannot
        /// be passed where the other is expected.
        /// </summary>
        [DataMember]
        public string AppCode { get; set; }
        [DataMember]
        public string AppType { get; set; }
        [DataMember]
        public string OwnerCode { get; set; }
        [DataMember]
        public string ActivationCode { get; set; }
    }

    [DataContract]
    public partial class SoftwareLicenceValidationInputParam
    {
        [DataMember]
        public string AppCode { get; set; }
        [DataMember]
        public string AppType { get; set; }
        [DataMember]
        public string OwnerCode { get; set; }
        [DataMember]
        public string ActivationCode { get; set; }
    }

    [DataContract]
    public partial class SoftwareLicenceValidation
    {
        /// <summary>
        /// Stays false whenever the answer omits it, because the member is not marked required.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }
    }
}
