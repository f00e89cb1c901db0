/*
 * Drives the program's service controllers against the central-server fixture the way the
 * activation window and the data exchange use them, then checks what reached the local database or
 * the fixture's stored data. Most tests start from a fresh activated database with AppSpace
 * loaded, so the controllers read the office, licence and employee from it. Each service is asked
 * for its service info before its other calls, following the order the data exchange uses. Imports
 * go through ImportDataFromServiceController and packages through DataPackageController and
 * MappingController, so every layer between the service reply and the database is covered.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.CentralServer;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;
using Xunit;
using DP = QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using INFO = QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;
using LIC = QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;
using SUP = QUAVOVEX.Mepo.DesktopManager.AppSupportInfoService;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    /// <summary>
    /// The program's calls to the central server, as the activation window and the data exchange
    /// make them, against the stand-in.
    /// </summary>
    public class ServiceTests : IClassFixture<CentralServerFixture>
    {
        /// <summary>
        /// Shared across all tests of the class. Its Data records what the server received, and its
        /// config file tells the program's clients where the server is.
        /// </summary>
        private readonly CentralServerFixture server;

        public ServiceTests(CentralServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Reinstalls an activated database, then loads the first employee into AppSpace. Most
        /// calls below read the office and licence from AppSpace.
        /// </summary>
        private static void InstallActivatedAndLoad()
        {
            TestDb.InstallActivated();
            AppSpace.Load(TestDb.EmployeeID);
        }

        [Fact]
        public async Task ActivationIsRefusedAndDatabaseStaysNotActivated()
        {
            // Installs the database without activating it, so no licence is stored yet.
            TestDb.Install();
            AppActivationController controller = new AppActivationController(new ActivateApp { ExchangeOfficeCode = TestDb.OfficeCode, ExchangeOfficeActivationCode = "ABCD-1234" });

            // The refusal arrives as an exception from the activation call, and its message is the
            // one the fixture's service gives.
            Exception ex = await Assert.ThrowsAnyAsync<Exception>(() => controller.ActivateExchangeOfficeSoftwareLicence());

            Assert.Equal(AppSoftwareLicenceActivationServiceStub.RefusalMessage, ex.Message);
            // After a refused activation, the database is still not activated and holds no licence
            // row.
            Assert.False(controller.IsExchangeOfficeSoftwareLicenceActivated());
            Assert.Null(controller.GetExistingLicenceStoredInDb());
        }

        [Fact]
        public async Task LicenceValidationAndLicenceInfoOfDataExchangeAreRefused()
        {
            InstallActivatedAndLoad();

            // Each service is asked for its service info first, and only then for the licence.
            await ServiceAppSoftwareLicenceActivationController.GetServiceInfoAsync();
            Assert.False((await ServiceAppSoftwareLicenceActivationController.GetSoftwareLicenceValidation()).IsValid);

            await ServiceExchangeOfficeSoftwareLicenceInfoController.GetServiceInfoAsync();
            // Type app 20 is the value sent for this program. Asked this way, the licence comes
            // back invalid, with the refusal message of the fixture's licence-info service.
            LIC.MepoSoftwareLicenceDef licence = await ServiceExchangeOfficeSoftwareLicenceInfoController.GetExchangeOfficeSoftwareLicence(new LIC.ExchangeOfficeSoftwareLicenceInputParam
            {
                ExchangeOfficeCode = AppSpace.ExchangeOffice.Code,
                ExchangeOfficeTypeID = AppSpace.ExchangeOfficeSoftwareLicence.TypeID,
                ExchangeOfficeTypeAppID = 20
            });
            Assert.False(licence.IsValid);
            Assert.Equal(ExchangeOfficeSoftwareLicenceInfoServiceStub.RefusalMessage, licence.Message);
        }

        [Fact]
        public async Task ServerTimeIsInSyncWithThisMachine()
        {
            InstallActivatedAndLoad();

            await ServiceExchangeOfficeInfoController.GetServiceInfoAsync();
            DateTime serverDate = await ServiceExchangeOfficeInfoController.GetCurrentDateTimeAsync();

            DateTime clientDate = BLL.TimeController.GetCurrentTimeInRequiredTimeZone();
            // The client's time in the required time zone may differ from the server's by at most
            // two minutes either way.
            Assert.InRange(clientDate, serverDate.AddMinutes(-2), serverDate.AddMinutes(2));
        }

        [Fact]
        public void ClientsCarryLicenceIdAndDecryptedPassword()
        {
            InstallActivatedAndLoad();

            // Both service clients are built from the loaded AppSpace and carry the same
            // credentials: the office ID as the user name and the software password as the
            // password.
            foreach (var credentials in new[] { ServiceController.CreateExchangeOfficeInfoServiceClient().ClientCredentials, ServiceController.CreateAppSupportInfoServiceClient().ClientCredentials })
            {
                Assert.Equal(TestDb.OfficeID.ToString(), credentials.UserName.UserName);
                Assert.Equal(TestDb.SoftwarePassword, credentials.UserName.Password);
            }
        }

        /// <summary>
        /// An unreachable server fails the call with the communication error, which the data
        /// exchange logs before it stops.
        /// </summary>
        [Fact]
        public async Task UnreachableServerFailsCallWithCommunicationError()
        {
            // A free port is found by binding the listener to port 0 and reading the port the
            // system assigned. Stopping the listener leaves nothing listening there. Rewriting the
            // config then points the clients at that closed address.
            InstallActivatedAndLoad();
            string config = File.ReadAllText(this.server.ConfigFilePath);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string closedAddress = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            File.WriteAllText(this.server.ConfigFilePath, config.Replace(this.server.Address, closedAddress));
            // The shared config is written back in finally, so later tests in the class reach the
            // fixture again even if the assertion fails.
            try
            {
                await Assert.ThrowsAnyAsync<CommunicationException>(() => ServiceExchangeOfficeInfoController.GetServiceInfoAsync());
            }
            finally
            {
                File.WriteAllText(this.server.ConfigFilePath, config);
            }
        }

        [Fact]
        public async Task ClientInfoIsSentAndKept()
        {
            InstallActivatedAndLoad();

            await ServiceExchangeOfficeInfoController.SendClientInfoAsync(AppSpace.ExchangeOffice.Code, ClientInfoController.GetClientInfo());

            // The fixture keeps the last client info per office code, so the office must have sent
            // it under its own code.
            INFO.ClientInfo kept = this.server.Data.ClientInfo[TestDb.OfficeCode];
            Assert.Equal(Environment.MachineName, kept.MachineName);
            // The program sends its app code, its app type name and its version.
            Assert.Equal(new[] { "QUAVOVEX.Mepo.DesktopManager", "Standard", "1.00.0004" }, new[] { kept.AppCode, kept.AppType, kept.AppVersion });
        }

        /// <summary>
        /// The data exchange's downloads of the settings and code lists, imported as it imports
        /// them; the second exchange puts back what changed locally.
        /// </summary>
        [Fact]
        public async Task SettingsServicesAndCurrenciesAreImportedAndUpdatedOnNextImport()
        {
            InstallActivatedAndLoad();

            // The second round runs after local edits to the settings, a service and a currency.
            // Running the same assertions again shows that an import overwrites existing rows
            // instead of keeping local values.
            for (int exchange = 0; exchange < 2; exchange++)
            {
                ImportDataFromServiceController.ImportAppBusinessSetting(await ServiceExchangeOfficeInfoController.GetAppBusinessSettingAsync(AppSpace.ExchangeOffice.Code));
                ImportDataFromServiceController.ImportAppTechSetting(await ServiceExchangeOfficeInfoController.GetAppTechSettingAsync(AppSpace.ExchangeOffice.Code));
                ImportDataFromServiceController.ImportExchangeOfficeService(await ServiceExchangeOfficeInfoController.GetExchangeOfficeServiceAsync());
                ImportDataFromServiceController.ImportCurrency(await ServiceExchangeOfficeInfoController.GetCurrencyAsync());

                // A new context is opened each round, so the assertions read what the import
                // saved, not tracked entities.
                using (var db = ModelController.CreateDbContext())
                {
                    Assert.Equal(15000m, db.AppBusinessSetting.Single().TransactionAuthorizationAmmountInCurrency);
                    Assert.Equal(7, db.AppTechSetting.Single().SoftwareLicenceDisconectedWorkNumOfDay);
                    ExchangeOfficeService otkup = db.ExchangeOfficeService.Single(x => x.ID == 2004);
                    Assert.Equal(new[] { 30, 10, 1 }, new[] { otkup.TypeID, otkup.CurrencyTypeID, otkup.StatusID });
                    Assert.Equal(40, db.ExchangeOfficeService.Single(x => x.ID == 2000).TypeID);
                    Assert.Equal(2, db.ExchangeOfficeService.Count(x => x.TypeClientID == 200));
                    Currency jpy = db.Currency.Single(x => x.CurrencyCodeAlfaChar == "JPY");
                    Assert.Equal(new[] { 392, 100, 10 }, new[] { jpy.CurrencyCode, jpy.Unit, jpy.TypeID });
                    Assert.Equal(0.03m, jpy.OtkupExchangeRatePercentMax);
                    // The dinar is found by its type and name, and its code must come from the
                    // import.
                    Assert.Equal(941, db.Currency.Single(x => x.TypeID == 1 && x.Name1 == "Српски динар").CurrencyCode);

                    // These local changes are made on purpose, so that the next round can show
                    // they are undone.
                    db.AppTechSetting.Single().SoftwareLicenceDisconectedWorkNumOfDay = 99;
                    otkup.StatusID = 2;
                    jpy.Unit = 1;
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The data exchange asks for the list of each day it lacks: a day with a published list
        /// is imported and its work day marked, a day without one is skipped.
        /// </summary>
        [Fact]
        public async Task ExchangeRateListOfDateIsImportedAndDateWithoutListSkipped()
        {
            InstallActivatedAndLoad();
            using (var db = ModelController.CreateDbContext())
            {
                // Currencies are cleared and then imported from the server. The list's rates are
                // then matched against the imported currencies only.
                db.Currency.RemoveRange(db.Currency);
                // A work day with status 30 exists only on the later of the two dates asked. The
                // flag checked at the end is set on that day.
                db.ExchangeOfficeWorkDay.Add(new ExchangeOfficeWorkDay { ExchangeOfficeID = TestDb.OfficeID, Date = new DateTime(2024, 3, 4), StatusID = 30, OpenDate = new DateTime(2024, 3, 4, 8, 0, 0) });
                db.SaveChanges();
            }
            ImportDataFromServiceController.ImportCurrency(await ServiceExchangeOfficeInfoController.GetCurrencyAsync());

            foreach (DateTime date in new[] { new DateTime(2024, 3, 3), new DateTime(2024, 3, 4) })
            {
                INFO.ExchangeRateList list = await ServiceExchangeOfficeInfoController.GetExchangeRateListAsync(new INFO.ExchangeRateListInputParam { ExchangeRateListDate = date });
                // The server returns a list only for the later date; for the earlier one it
                // returns null, and the loop skips it.
                Assert.Equal(date.Day == 4, list != null);
                if (list != null)
                {
                    ImportDataFromServiceController.ImportExchangeRateList(list);
                }
            }

            using (var db = ModelController.CreateDbContext())
            {
                // Single shows that the skipped date created no list.
                ExchangeRateList imported = db.ExchangeRateList.Single();
                Assert.Equal(new DateTime(2024, 3, 4), imported.Date);
                Assert.Equal(10, imported.ExchangeRate.Count);
                Assert.Equal(117.2641m, imported.ExchangeRate.Single(x => x.Currency.CurrencyCode == 978).MiddleRate);
                // Importing the list marks the work day of its date as having its rate list
                // loaded.
                Assert.True(db.ExchangeOfficeWorkDay.Single().IsExchangeRateListLoad);
            }
        }

        [Fact]
        public async Task StoringMinDateRemovesOlderWorkDays()
        {
            InstallActivatedAndLoad();
            using (var db = ModelController.CreateDbContext())
            {
                // One work day 800 days ago and one 10 days ago. The server's minimum date falls
                // between them.
                foreach (int daysAgo in new[] { 800, 10 })
                {
                    DateTime date = DateTime.Today.AddDays(-daysAgo);
                    db.ExchangeOfficeWorkDay.Add(new ExchangeOfficeWorkDay { ExchangeOfficeID = TestDb.OfficeID, Date = date, StatusID = 40, OpenDate = date });
                }
                db.SaveChanges();
            }

            // Value is read without a null check, so the test needs the server to return a date.
            Nullable<DateTime> storingMinDate = await ServiceExchangeOfficeInfoController.GetWorkDayStoringMinDateAsync();
            ImportDataFromServiceController.ExchangeOfficeWorkDayDeletePeriod(storingMinDate.Value);

            // Only the recent day remains; every work day older than the minimum date was deleted.
            Assert.Equal(DateTime.Today.AddDays(-10), ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single().Date);
        }

        /// <summary>
        /// The data exchange sends each closed day's package and then marks the day sent; checking
        /// a day against the server's copy passes until the day's data changes locally.
        /// </summary>
        [Fact]
        public async Task ClosedDaysPackagesAreSentAndValidatedAgainstServerCopy()
        {
            // Builds a database with a closed work day holding transactions and returns that day's
            // ID.
            long dayID = WorkDayTests.CloseDayWithTransactions();

            foreach (ExchangeOfficeWorkDay day in ModelController.CreateDbContext().ExchangeOfficeWorkDay.Where(x => x.StatusID == 30).ToList())
            {
                // Each day with status 30 is packaged and sent. Afterwards all of them are set to
                // 40, as the data exchange marks a day sent once its package has gone.
                await ServiceProcessDataPackageController.SendDataPackageAsync(AppSpace.ExchangeOffice.Code, DateTime.Today, MappingController.PrepareServiceDataPackage(DataPackageController.GetDataPackage(day)));
            }
            using (var db = ModelController.CreateDbContext())
            {
                db.ExchangeOfficeWorkDay.Where(x => x.StatusID == 30).ToList().ForEach(x => x.StatusID = 40);
                db.SaveChanges();
            }
            ExchangeOfficeWorkDay workDay = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Find(dayID);
            // The package is built again from the database on each call, so a later change to the
            // day's data reaches the validation.
            Func<Task<DP.ValidateDataPackageInfo>> validate = () => ServiceProcessDataPackageController.SendDataPackageForValidationAsync(AppSpace.ExchangeOffice.Code, DateTime.Today, MappingController.PrepareServiceDataPackage(DataPackageController.GetDataPackage(workDay)));

            // The fixture stores packages by office code and work-day date.
            Assert.True(this.server.Data.DataPackage.ContainsKey((TestDb.OfficeCode, workDay.Date)));
            Assert.True((await validate()).IsValid);

            using (var db = ModelController.CreateDbContext())
            {
                // One transaction's amount is raised by 1. This is enough to make the day's
                // package differ from the copy on the server.
                db.ExchangeOfficeTransaction.First(x => x.ExchangeOfficeWorkDayID == dayID).CurrencyAmmount += 1m;
                db.SaveChanges();
            }
            DP.ValidateDataPackageInfo changed = await validate();
            Assert.False(changed.IsValid);
            // The failure is reported through IsValid and ErrorMessage, not by an exception.
            Assert.Contains("се разликује", changed.ErrorMessage);
        }

        /// <summary>
        /// Support info as the data exchange reads it: this version is still supported until its
        /// end date and a newer one is offered; messages since the last check are counted.
        /// </summary>
        [Fact]
        public async Task SupportInfoGivesUpdateInfoAndNewMessages()
        {
            TestDb.InstallActivated();
            using (var db = ModelController.CreateDbContext())
            {
                // The last-check time is set before AppSpace.Load, so the loaded AppParam carries
                // it into the message request below.
                db.AppParam.Single().SoftwareLicenceLastTimeChecked = new DateTime(2024, 2, 1);
                db.SaveChanges();
            }
            AppSpace.Load(TestDb.EmployeeID);

            await ServiceAppSupportInfoController.GetServiceInfoAsync();
            // The update request sends the app type as the enum's name and the current time as the
            // check date.
            var updateInfo = await ServiceAppSupportInfoController.GetUpdateInfoAsync(new SUP.UpdateInfoInputParam
            {
                AppCode = AppSpace.AppCode,
                AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType),
                AppVersion = AppSpace.AppVersion,
                LastCheckDate = BLL.TimeController.GetCurrentTimeInRequiredTimeZone()
            });
            var messageInfo = await ServiceAppSupportInfoController.GetMessageInfoAsync(new SUP.MessageInfoInputParam
            {
                AppCode = AppSpace.AppCode,
                AppVersion = AppSpace.AppVersion,
                LastCheckDate = AppSpace.AppParam.SoftwareLicenceLastTimeChecked
            });

            // The entry for this version carries the date until which it is supported.
            // SingleOrDefault would return null, and the test would fail, if the version were
            // missing.
            Assert.Equal(new DateTime(2030, 12, 31), updateInfo.SingleOrDefault(x => x.Version == AppSpace.AppVersion).EndDate);
            // The list contains this version and then the newer one, in that order.
            Assert.Equal(new[] { "1.00.0004", "1.00.0005" }, updateInfo.Select(x => x.Version));
            // Exactly one message is newer than the last check time set above.
            Assert.Single(messageInfo);
        }
    }
}
