/*
 * Defines the envelope sent to the data package service: a head describing the package, and its
 * content as one string.
 */
namespace QUAVOVEX.Mepo.DesktopManager.DataPackageService
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public partial class DataPackage
    {
        [DataMember]
        public DataPackageHead Head { get; set; }
        [DataMember]
        public string Content { get; set; }
    }

    [DataContract]
    public partial class DataPackageHead
    {
        /// <summary>
        /// A long, matching the office code that the service methods also take as a separate
        /// argument.
        /// </summary>
        [DataMember]
        public long ExchangeOfficeCode { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string Hash { get; set; }
        [DataMember]
        public Guid ClientCreateUserID { get; set; }
        [DataMember]
        public DateTime ClientCreateDate { get; set; }
    }
}
