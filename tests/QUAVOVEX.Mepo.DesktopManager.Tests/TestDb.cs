using System;
using System.IO;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using Xunit;

// The program keeps its state in statics (AppSpace, the folder of its files), so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    /// <summary>
    /// A fresh folder for the program's files, with the database installed the way the program
    /// installs it, and rows a licence activation would have brought.
    /// </summary>
    public static class TestDb
    {
        public static readonly Guid OfficeID = Guid.NewGuid();
        public static readonly Guid EmployeeID = Guid.NewGuid();
        public const int OfficeCode = 1234;
        public const string SoftwarePassword = "lozinka-licence";

        public static string NewBaseDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mepo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            FileSystemPathController.BaseDirPath = dir;
            AppSpace.Init();
            return dir;
        }

        /// <summary>
        /// Installs the local database; off Windows the installer's folder access grant throws
        /// after the files are written.
        /// </summary>
        public static void Install()
        {
            NewBaseDir();
            try
            {
                InstallLocalDbController.InstallDatabase();
            }
            catch (PlatformNotSupportedException) when (!OperatingSystem.IsWindows())
            {
            }
        }

        /// <summary>
        /// Installs a database and writes the office, its licence and one employee, with the
        /// dinar and euro, as if the licence had been activated and data exchanged.
        /// </summary>
        public static void InstallActivated()
        {
            Install();
            using (var db = ModelController.CreateDbContext())
            {
                var legalEntity = new LegalEntityExchangeMarket { ID = Guid.NewGuid(), Code = 77, Name = "Мењач д.о.о.", TaxID = "100200300", CreateDate = DateTime.Now };
                db.LegalEntityExchangeMarket.Add(legalEntity);
                db.ExchangeOffice.Add(new ExchangeOffice { ID = OfficeID, LegalEntityExchangeMarketID = legalEntity.ID, Code = OfficeCode, Name = "Мењачница 1", Phone = "011 123", CreateDate = DateTime.Now });
                db.ExchangeOfficeSoftwareLicence.Add(new ExchangeOfficeSoftwareLicence
                {
                    ID = OfficeID,
                    TypeID = 1,
                    StatusID = (int)ExchangeOfficeSoftwareLicenceStatusTypeEnum.Aktivan,
                    SoftwarePassword = new SoftwarePasswordCryptController().EncryptPassword(SoftwarePassword),
                    ExchangeOfficeSoftwareLicenceParam = new ExchangeOfficeSoftwareLicenceParam { ID = OfficeID, LegalEntityName = "Menjac doo", LocationName = "Menjacnica 1", LocationAddress = "Glavna 1", LocationCity = "Beograd", CreateDate = DateTime.Now }
                });
                db.ExchangeOfficeEmployee.Add(new ExchangeOfficeEmployee { ID = EmployeeID, ExchangeOfficeID = OfficeID, Code = 1, UserName = "pera", Name = "Пера", NameAscii = "Pera", TypeID = 1, StatusID = 20 });
                db.Currency.Add(NewCurrency(941, "RSD", 1, 1));
                db.Currency.Add(NewCurrency(978, "EUR", 10, 2));
                db.AppParam.Single().IsSoftwareLicenceActivated = true;
                db.SaveChanges();
            }
        }

        public static Currency NewCurrency(int code, string alfa, int typeID, int order)
        {
            return new Currency
            {
                ID = Guid.NewGuid(), CurrencyCode = code, CurrencyCodeAlfaChar = alfa, Name1 = alfa, NameAscii = alfa, Unit = 1, OrderNumber = order,
                TypeID = typeID, StatusID = (int)StatusEnum.Active, IsAllowedUlaz = true, IsAllowedIzlaz = true, IsAllowedOtkupOpticajne = true,
                IsAllowedOtkupOstecene = true, IsAllowedOtkupVanopticajne = true, IsAllowedProdaja = true, IsAllowedZamena = true
            };
        }
    }
}
