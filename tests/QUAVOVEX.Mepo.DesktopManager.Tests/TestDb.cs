using System;
using System.IO;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager;
using QUAVOVEX.Mepo.DesktopManager.BLL;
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

        /// <summary>
        /// An activated database with the dollar, five services (cash in dinars 1010, cash out to
        /// a bank 1020, buy 2004, sell 2000, exchange of damaged notes 3050) and an authorization
        /// amount of 50000; the employee is logged in and today's first work day is open with
        /// rates (EUR 116/118, USD 100/110), provisions (EUR buy 1 %, damaged 5 %, sell 2 %) and
        /// RSD 100000, EUR 1000, USD 500 in the employee's desk of notes in circulation.
        /// </summary>
        public static ExchangeOfficeWorkDay InstallOpenDay()
        {
            InstallActivated();
            using (var db = ModelController.CreateDbContext())
            {
                db.Currency.Add(NewCurrency(840, "USD", 10, 3));
                db.ExchangeOfficeService.Add(NewService(1010, 10, 0, 1, 1, "Uplata dinara"));
                db.ExchangeOfficeService.Add(NewService(1020, 20, 200, 10, 1, "Isplata banci"));
                db.ExchangeOfficeService.Add(NewService(2004, 30, 0, 10, 1, "Otkup efektive"));
                db.ExchangeOfficeService.Add(NewService(2000, 40, 0, 10, 1, "Prodaja efektive"));
                db.ExchangeOfficeService.Add(NewService(3050, 50, 0, 10, 2, "Zamena ostecenih"));
                db.AppBusinessSetting.Single().TransactionAuthorizationAmmount = 50000m;
                db.SaveChanges();
            }
            AppSpace.Load(EmployeeID);
            new ExchangeOfficeWorkDayFirstDayController(new ExchangeOfficeWorkDayFirstDayControllerSetting { ExchangeOffice = AppSpace.ExchangeOffice, ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee }).CreateExchangeOfficeWorkDay();

            using (var db = ModelController.CreateDbContext())
            {
                ExchangeOfficeWorkDay day = db.ExchangeOfficeWorkDay.Single();
                foreach (ExchangeOfficeExchangeRate rate in day.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate)
                {
                    bool euro = rate.Currency.CurrencyCodeAlfaChar == "EUR";
                    rate.BuyingRate = euro ? 116m : 100m;
                    rate.MiddleRate = euro ? 117m : 105m;
                    rate.SellingRate = euro ? 118m : 110m;
                }
                ExchangeOfficeProvision provision = day.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single(x => x.Currency.CurrencyCodeAlfaChar == "EUR");
                provision.Otkup = 0.01m;
                provision.OtkupOstecene = 0.05m;
                provision.Prodaja = 0.02m;
                foreach (ExchangeOfficeCashDesk desk in day.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeCashDeskTypeID == 1))
                {
                    foreach (var amount in new[] { ("RSD", 100000m), ("EUR", 1000m), ("USD", 500m) })
                    {
                        desk.ExchangeOfficeCashDeskItem.Add(new ExchangeOfficeCashDeskItem { ID = Guid.NewGuid(), CurrencyID = AppSpace.CurrencyList.Single(x => x.CurrencyCodeAlfaChar == amount.Item1).ID, Ammount = amount.Item2 });
                    }
                }
                db.SaveChanges();
                return day;
            }
        }

        public static ExchangeOfficeService NewService(int id, int typeID, int typeClientID, int currencyTypeID, int cashDeskTypeID, string name)
        {
            return new ExchangeOfficeService { ID = id, TypeID = typeID, TypeClientID = typeClientID, CurrencyTypeID = currencyTypeID, ExchangeOfficeCashDeskTypeID = cashDeskTypeID, Name1 = name, NameAscii = name, StatusID = 1 };
        }

        /// <summary>
        /// What the transaction windows hand the rules: today's day, the logged-in employee, the
        /// service and the currency.
        /// </summary>
        public static CurrencyExchangeControllerParam Param(int serviceID, string currency, ExchangeOfficeEmployee employee = null)
        {
            return new CurrencyExchangeControllerParam
            {
                ExchangeOfficeWorkDay = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single(x => x.Date == TimeController.GetCurrentDateInRequiredTimeZone()),
                ExchangeOfficeEmployee = employee ?? AppSpace.ExchangeOfficeEmployee,
                ExchangeOfficeService = AppSpace.ExchangeOfficeServiceList.Single(x => x.ID == serviceID),
                Currency = AppSpace.CurrencyList.Single(x => x.CurrencyCodeAlfaChar == currency),
                BaseCurrency = AppSpace.BaseCurrency
            };
        }

        /// <summary>
        /// Enters a transaction as the create window does: default, typed amount, the user's
        /// changes, prepare, validate, save.
        /// </summary>
        public static ExchangeOfficeTransaction Transact(int serviceID, string currency, decimal amount, Action<ExchangeOfficeTransaction> change = null, ExchangeOfficeEmployee employee = null)
        {
            CurrencyExchangeControllerParam param = Param(serviceID, currency, employee);
            var controller = new CurrencyExchangeController();
            ExchangeOfficeTransaction transaction = controller.CreateDefaultTransaction(param);
            transaction.CurrencyAmmountPreview = amount;
            change?.Invoke(transaction);
            controller.PrepareTransactionParams(transaction, param);
            transaction.TransactionDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            controller.ValidateTransaction(transaction, param);
            controller.SaveTransaction(transaction, param);
            return transaction;
        }

        /// <summary>
        /// The current balance of a currency in the employee's desk of the given type today.
        /// </summary>
        public static decimal Balance(int cashDeskTypeID, string currency, Guid? employeeID = null)
        {
            var db = ModelController.CreateDbContext();
            long dayID = db.ExchangeOfficeWorkDay.Single(x => x.Date == TimeController.GetCurrentDateInRequiredTimeZone()).ID;
            return db.ExchangeOfficeCashDeskItem
                .Where(x => x.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID == dayID && x.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID == (employeeID ?? EmployeeID) && x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID == 2
                    && x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID == cashDeskTypeID && x.Currency.CurrencyCodeAlfaChar == currency)
                .Select(x => x.Ammount).ToList().Sum();
        }
    }
}
