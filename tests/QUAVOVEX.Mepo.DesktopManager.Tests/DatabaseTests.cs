/*
 * Tests database setup and checks: a local install on a fresh base directory and a repeated
 * install, migration from an older version, rejection of bad AppParam states, the network config
 * file, and AppSpace.Load with its single-row checks. Each test begins with a TestDb helper that
 * makes a new base directory or database.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public async Task InstallOnNewMachineGivesCurrentDatabaseAndSecondInstallKeepsIt()
        {
            TestDb.NewBaseDir();
            // Before any install the connection test must fail.
            await Assert.ThrowsAnyAsync<Exception>(() => DbConnectionController.TestDbConnectionAsync());

            TestDb.Install();
            Assert.True(File.Exists(FileSystemPathController.GetFilePathForDbLdf()));
            Assert.Equal(0, await DbConnectionController.TestDbConnectionAsync());
            Assert.True(AppSpace.ValidateDbVersion());

            using (var db = ModelController.CreateDbContext())
            {
                // The flag is changed from its installed value so the second install can be shown
                // to keep existing data.
                db.AppParam.Single().IsSoftwareLicenceActivated = true;
                db.SaveChanges();
            }
            // A second InstallDatabase may throw PlatformNotSupportedException here, which is
            // ignored; either way the flag set above must still be true.
            try { InstallLocalDbController.InstallDatabase(); } catch (PlatformNotSupportedException) { }
            Assert.True(ModelController.CreateDbContext().AppParam.Single().IsSoftwareLicenceActivated);
        }

        [Fact]
        public void DatabaseAtMinimalVersionIsMigrated()
        {
            TestDb.Install();
            using (var db = ModelController.CreateDbContext())
            {
                // Puts the database in the shape of version 1.00.0003, without the SoftwareEndDate
                // column, so ExecuteDbUpdate has a migration to run.
                db.Database.ExecuteSqlRaw("ALTER TABLE AppParam DROP COLUMN SoftwareEndDate; UPDATE AppParam SET DBVersion = '1.00.0003';");
            }

            Assert.False(AppSpace.ValidateDbVersion());
            AppSpace.ExecuteDbUpdate();

            Assert.True(AppSpace.ValidateDbVersion());
            // After migration the column exists again and is null for the existing row.
            Assert.Null(ModelController.CreateDbContext().AppParam.Single().SoftwareEndDate);
        }

        /// <summary>
        /// ValidateDbVersion must throw for an older version, for no AppParam row and for a second
        /// row; only the end of the message is compared, so any prefix passes.
        /// </summary>
        [Theory]
        [InlineData("UPDATE AppParam SET DBVersion = '1.00.0002'", "Верзија базе:1.00.0002")]
        [InlineData("DELETE FROM AppParam", "Не постоје подаци о апликативним параметрима.")]
        [InlineData("INSERT INTO AppParam VALUES (2, '1.00.0004', 0, '2000-01-01 00:00:00', NULL)", "Постоји превише записа о апликативним параметрима.")]
        public void InvalidVersionStateIsRejected(string sql, string message)
        {
            TestDb.Install();
            ModelController.CreateDbContext().Database.ExecuteSqlRaw(sql);

            Exception ex = Assert.ThrowsAny<Exception>(() => AppSpace.ValidateDbVersion());
            Assert.EndsWith(message, ex.Message);
        }

        [Fact]
        public async Task NetworkVersionReadsServerNameFromConfigFile()
        {
            TestDb.NewBaseDir();
            // A new base directory has no config file yet.
            Assert.False(InstallNetworkDbController.IsExistDbConfigFile());

            InstallNetworkDbController.InstallDbConfigFile("MENJACNICA-SERVER");
            Assert.True(InstallNetworkDbController.IsExistDbConfigFile());
            Assert.Equal("MENJACNICA-SERVER", InstallNetworkDbController.ReadConfigFile());

            DbConnectionController.ConnectionType = ModelControllerConnectionTypeEnum.Network;
            DbConnectionController.DbServerName = InstallNetworkDbController.ReadConfigFile();
            // The connection is expected to fail; the test checks that the name read from the file
            // can be set as the network server name.
            await Assert.ThrowsAnyAsync<Exception>(() => DbConnectionController.TestDbConnectionAsync());
        }

        [Fact]
        public void LoadFillsAppSpaceFromActivatedDatabase()
        {
            TestDb.InstallActivated();

            // Each assert below traces an AppSpace value back to what InstallActivated seeded,
            // from the office and employee to the currencies, parameters and settings.
            AppSpace.Load(TestDb.EmployeeID);

            Assert.Equal(TestDb.OfficeCode, AppSpace.ExchangeOffice.Code);
            Assert.Equal(77, AppSpace.ExchangeOffice.LegalEntityExchangeMarket.Code);
            Assert.Equal("Пера", AppSpace.ExchangeOfficeEmployee.Name);
            Assert.Equal(TestDb.OfficeID, AppSpace.ExchangeOfficeEmployee.ExchangeOffice.ID);
            Assert.Equal("Beograd", AppSpace.ExchangeOfficeSoftwareLicence.ExchangeOfficeSoftwareLicenceParam.LocationCity);
            Assert.Equal("RSD", AppSpace.BaseCurrency.CurrencyCodeAlfaChar);
            Assert.Equal(2, AppSpace.CurrencyList.Count);
            Assert.True(AppSpace.AppParam.IsSoftwareLicenceActivated);
            Assert.NotNull(AppSpace.AppBusinessSetting);
            Assert.NotNull(AppSpace.AppTechSetting);
            Assert.Equal("LPT1", AppSpace.AppLocalSetting.LptPrinter.Port);
        }

        /// <summary>
        /// Load needs exactly one row in each single-row settings table: removing the business
        /// setting row or adding a second tech setting row must make it throw with the matching
        /// message.
        /// </summary>
        [Theory]
        [InlineData("DELETE FROM AppBusinessSetting", "Не постоје подаци о пословним подешавањима.")]
        [InlineData("INSERT INTO AppTechSetting VALUES (2, 1, 1)", "Постоји превише записа о техничким подешавањима.")]
        public void LoadRejectsSingleRowTableWithoutOneRow(string sql, string message)
        {
            TestDb.InstallActivated();
            ModelController.CreateDbContext().Database.ExecuteSqlRaw(sql);

            Exception ex = Assert.ThrowsAny<Exception>(() => AppSpace.Load(TestDb.EmployeeID));
            Assert.EndsWith(message, ex.Message);
        }
    }
}
