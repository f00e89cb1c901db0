/*
 * Tests what leaves a closed work day: the XML work-day export read back with
 * SerializationController, the data package written, read back and refused once its content
 * changes, the rule that import needs today's open day, and saving of local settings. Both export
 * tests start from the day CloseDayWithTransactions closes, so their expected counts and amounts
 * are the ones that day holds.
 */
using System;
using System.IO;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class ExportTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WorkDayExportIsReadBackAsImportReadsIt(bool withTransactions)
        {
            long dayID = WorkDayTests.CloseDayWithTransactions();
            string fileName = Path.Combine(FileSystemPathController.BaseDirPath, "20261201_1234.xml");

            new CurrencyExchangeExportController(new CurrencyExchangeExportControllerSetting { ExchangeOfficeWorkDayID = dayID, DestinationFilePath = fileName, IsContainTransactionData = withTransactions }).Execute();
            WorkDay workDay = new SerializationController().DeserializeFromFile<WorkDay>(fileName);

            // Date, office code and closed status are compared as one tuple; the closed day is
            // expected to carry today's date in the required time zone.
            Assert.Equal((TimeController.GetCurrentDateInRequiredTimeZone(), TestDb.OfficeCode, (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren), (workDay.Date, workDay.ExchangeOfficeCode, workDay.StatusID));
            Assert.Equal((116m, 118m), workDay.ExchangeRateList.Where(x => x.CurrencyCode == 978).Select(x => (x.BuyingRate.Value, x.SellingRate.Value)).Single());
            Assert.Equal((0.01m, 0.05m, 0.02m), workDay.ProvisionList.Where(x => x.CurrencyCode == 978).Select(x => (x.Otkup, x.OtkupOstecene, x.Prodaja)).Single());
            // Without transaction data the file still carries rates and provisions, but
            // transactions, their states and both cash desk lists are empty.
            Assert.Equal(withTransactions ? 5 : 0, workDay.TransactionList.Count);
            Assert.Equal(withTransactions ? 4 : 0, workDay.TransactionStateList.Count);
            // With data there are 3 start entries and 5 end entries.
            Assert.Equal(withTransactions ? (3, 5) : (0, 0), (workDay.CashDeskStart.Count, workDay.CashDeskEnd.Count));
            if (withTransactions)
            {
                Assert.Equal("Petar", workDay.TransactionList.Single(x => x.TransactionClient != null).TransactionClient.Name);
                Assert.Equal(9, workDay.TransactionList.Single(x => x.TransactionStorno != null).StatusID);
                Assert.Equal(18851.6m, workDay.CashDeskEnd.Single(x => x.ExchangeOfficeEmployeeCode == 2 && x.TypeID == 1 && x.CurrencyCode == 941).Ammount);
            }
        }

        [Fact]
        public void DataPackageOfClosedDayIsWrittenReadBackAndRejectedWhenChanged()
        {
            long dayID = WorkDayTests.CloseDayWithTransactions();
            string fileName = Path.Combine(FileSystemPathController.BaseDirPath, "export", "20261201_1234_DataPackage.xml");

            DataPackage dataPackage = DataPackageController.GetDataPackage(dayID);
            DataPackageController.SaveToFile(fileName, dataPackage);
            DataPackage read = DataPackageController.OpenFromFile(fileName);
            WorkDay workDay = DataPackageController.ReadWorkDayFromDataPackage(read);

            Assert.Equal((TestDb.OfficeCode, "ExchangeOfficeWorkDay", "1.0"), (read.Head.ExchangeOfficeCode, read.Head.Type, read.Head.Version));
            // Mapping to the service's package keeps the head type.
            Assert.Equal("ExchangeOfficeWorkDay", MappingController.PrepareServiceDataPackage(read).Head.Type);
            Assert.Equal((5, 4), (workDay.TransactionList.Count, workDay.TransactionStateList.Count));

            // Changing the content after it was read must make ReadWorkDayFromDataPackage refuse
            // the package with the corrupted-content message.
            read.Content = read.Content.Replace('A', 'B');
            Assert.Equal("Садржај пакета са подацима је корумпиран.", Assert.ThrowsAny<Exception>(() => DataPackageController.ReadWorkDayFromDataPackage(read)).Message);
        }

        /// <summary>
        /// Import needs both today's date and status 20: today with status 30 fails with the
        /// active-day message, yesterday with status 20 with the current-day one, and on success
        /// the error message is empty.
        /// </summary>
        [Theory]
        [InlineData(0, 20, null)]
        [InlineData(0, 30, "Операција може бити извршена само за активан радни дан.")]
        [InlineData(-1, 20, "Операција може бити извршена само за текући радни дан, који је активан.")]
        public void ImportOnlyIntoTodaysOpenDay(int days, int statusID, string message)
        {
            var workDay = new ExchangeOfficeWorkDay { Date = TimeController.GetCurrentDateInRequiredTimeZone().AddDays(days), StatusID = statusID };

            Assert.Equal(message == null, ValidationHelper.ValidateIsCanExecuteImportData(workDay, out string errorMessage));
            Assert.Equal(message ?? string.Empty, errorMessage);
        }

        [Fact]
        public void LocalSettingsAreSavedAndOpenedAgain()
        {
            TestDb.NewBaseDir();
            var controller = new AppLocalSettingController();
            // On a new base directory OpenFromFile still returns a setting with LptPrinter and
            // ExportLocation to change.
            AppLocalSetting setting = controller.OpenFromFile();
            setting.LptPrinter.Port = "LPT2";
            setting.ExportLocation.PathForWorkDay = "/srv/radni-dan";
            setting.ExportLocation.PathForDataPackage = "/srv/paketi";

            controller.SaveToFile(setting);
            // A new controller reads the file again, so the values are compared after the round
            // trip through the file.
            AppLocalSetting opened = new AppLocalSettingController().OpenFromFile();

            Assert.Equal(("LPT2", "/srv/radni-dan", "/srv/paketi"), (opened.LptPrinter.Port, opened.ExportLocation.PathForWorkDay, opened.ExportLocation.PathForDataPackage));
        }
    }
}
