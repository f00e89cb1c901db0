namespace QUAVOVEX.Db.Mepo
{
    using System.Threading.Tasks;
    using Microsoft.Data.Sqlite;
    using Microsoft.EntityFrameworkCore;
    using QUAVOVEX.Mepo.DesktopManager.Controller;

    /// <summary>
    /// Where the database is. The standard version uses the file the installer wrote; the network
    /// version uses the same file shared by the machine named in DbServerName.
    /// </summary>
    public static class DbConnectionController
    {
        public static ModelControllerConnectionTypeEnum ConnectionType { get; set; }
        public static bool IsProduction { get; set; }
        public static string DbServerName { get; set; }

        internal static string GetConnectionString()
        {
            string dbFilePath;
            if (ConnectionType == ModelControllerConnectionTypeEnum.Network)
                dbFilePath = @"\\" + DbServerName + @"\CurrencyExchangeClient\CurrencyExchangeClient.mdf";
            else
                dbFilePath = FileSystemPathController.GetFilePathForDbMdf();

            // ReadWrite never creates a missing file, so a wrong path fails to connect.
            return new SqliteConnectionStringBuilder
            {
                DataSource = dbFilePath,
                Mode = SqliteOpenMode.ReadWrite,
                ForeignKeys = true,
                Pooling = false
            }.ToString();
        }

        /// <summary>
        /// Throws when the database cannot be reached.
        /// </summary>
        public static async Task<int> TestDbConnectionAsync()
        {
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                return await db.Currency.CountAsync();
            }
        }
    }
}
