namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.IO;

    /// <summary>
    /// The program's files on this machine. Each folder is created when its path is asked for.
    /// </summary>
    public static class FileSystemPathController
    {
        /// <summary>
        /// The folder that holds everything, shared by all users of the machine.
        /// </summary>
        public static string BaseDirPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "QUAVOVEX", "Mepo.DesktopManager");

        public static string GetDirPathForDb()
        {
            return CreateDir(Path.Combine(BaseDirPath, "Db"));
        }

        public static string GetFilePathForDbMdf()
        {
            return Path.Combine(GetDirPathForDb(), "CurrencyExchangeClient.mdf");
        }

        public static string GetFilePathForDbLdf()
        {
            return Path.Combine(GetDirPathForDb(), "CurrencyExchangeClient_log.ldf");
        }

        /// <summary>
        /// The network version's file that names the database server.
        /// </summary>
        public static string GetFilePathForDbConfig()
        {
            return Path.Combine(CreateDir(BaseDirPath), "DbConfig.txt");
        }

        public static string GetFilePathForAppLocalSetting()
        {
            return Path.Combine(CreateDir(BaseDirPath), "AppLocalSetting.xml");
        }

        private static string CreateDir(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
