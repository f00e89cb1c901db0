using System;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.CentralServer;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;
using Xunit;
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
        private readonly CentralServerFixture server;

        public ServiceTests(CentralServerFixture server)
        {
            this.server = server;
        }

        private static void InstallActivatedAndLoad()
        {
            TestDb.InstallActivated();
            AppSpace.Load(TestDb.EmployeeID);
        }

        [Fact]
        public async Task ActivationIsRefusedAndDatabaseStaysNotActivated()
        {
            TestDb.Install();
            AppActivationController controller = new AppActivationController(new ActivateApp { ExchangeOfficeCode = TestDb.OfficeCode, ExchangeOfficeActivationCode = "ABCD-1234" });

            Exception ex = await Assert.ThrowsAnyAsync<Exception>(() => controller.ActivateExchangeOfficeSoftwareLicence());

            Assert.Equal(AppSoftwareLicenceActivationServiceStub.RefusalMessage, ex.Message);
            Assert.False(controller.IsExchangeOfficeSoftwareLicenceActivated());
            Assert.Null(controller.GetExistingLicenceStoredInDb());
        }

        [Fact]
        public async Task LicenceValidationAndLicenceInfoOfDataExchangeAreRefused()
        {
            InstallActivatedAndLoad();

            await ServiceAppSoftwareLicenceActivationController.GetServiceInfoAsync();
            Assert.False((await ServiceAppSoftwareLicenceActivationController.GetSoftwareLicenceValidation()).IsValid);

            await ServiceExchangeOfficeSoftwareLicenceInfoController.GetServiceInfoAsync();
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
            Assert.InRange(clientDate, serverDate.AddMinutes(-2), serverDate.AddMinutes(2));
        }

        [Fact]
        public async Task ClientInfoIsSentAndKept()
        {
            InstallActivatedAndLoad();

            await ServiceExchangeOfficeInfoController.SendClientInfoAsync(AppSpace.ExchangeOffice.Code, ClientInfoController.GetClientInfo());

            INFO.ClientInfo kept = this.server.Data.ClientInfo[TestDb.OfficeCode];
            Assert.Equal(Environment.MachineName, kept.MachineName);
            Assert.Equal(new[] { "QUAVOVEX.Mepo.DesktopManager", "Standard", "1.00.0004" }, new[] { kept.AppCode, kept.AppType, kept.AppVersion });
        }
    }
}
