namespace QUAVOVEX.Db.Mepo
{
    using System;

    /// <summary>
    /// The single row of application parameters (ID 1).
    /// </summary>
    public partial class AppParam
    {
        public int ID { get; set; }
        public string DBVersion { get; set; }
        public bool IsSoftwareLicenceActivated { get; set; }
        public DateTime SoftwareLicenceLastTimeChecked { get; set; }
        public Nullable<DateTime> SoftwareEndDate { get; set; }
    }
}
