namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    /// <summary>
    /// The settings of this machine: the receipt printer's port and the export folders. Kept in a
    /// file by AppLocalSettingController.
    /// </summary>
    public class AppLocalSetting
    {
        public AppLocalSetting()
        {
            this.LptPrinter = new LptPrinterSetting();
            this.ExportLocation = new ExportLocationSetting();
        }

        public LptPrinterSetting LptPrinter { get; set; }
        public ExportLocationSetting ExportLocation { get; set; }
    }

    public class LptPrinterSetting
    {
        public string Port { get; set; } = "LPT1";
    }

    /// <summary>
    /// An empty path means that none is set.
    /// </summary>
    public class ExportLocationSetting
    {
        public string PathForWorkDay { get; set; } = string.Empty;
        public string PathForDataPackage { get; set; } = string.Empty;
    }
}
