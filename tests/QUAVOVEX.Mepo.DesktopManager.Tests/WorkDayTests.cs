using System;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class WorkDayTests
    {
        [Fact]
        public void FirstDayHasZeroRatesAndProvisionsPerActiveForeignCurrencyAndSixDesks()
        {
            TestDb.InstallActivated();
            using (var db = ModelController.CreateDbContext())
            {
                Currency inactive = TestDb.NewCurrency(756, "CHF", 10, 3);
                inactive.StatusID = 10;
                db.Currency.Add(inactive);
                db.SaveChanges();
            }
            AppSpace.Load(TestDb.EmployeeID);

            new ExchangeOfficeWorkDayFirstDayController(new ExchangeOfficeWorkDayFirstDayControllerSetting { ExchangeOffice = AppSpace.ExchangeOffice, ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee }).CreateExchangeOfficeWorkDay();

            ExchangeOfficeWorkDay day = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single();
            Assert.Equal(TimeController.GetCurrentDateInRequiredTimeZone(), day.Date);
            Assert.Equal((int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren, day.StatusID);
            ExchangeOfficeExchangeRate rate = day.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate.Single();
            Assert.Equal(("EUR", 0m, 0m), (rate.Currency.CurrencyCodeAlfaChar, rate.BuyingRate.Value, rate.SellingRate.Value));
            ExchangeOfficeProvision provision = day.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single();
            Assert.Equal(("EUR", 0m, 0m), (provision.Currency.CurrencyCodeAlfaChar, provision.Otkup, provision.Prodaja));
            Assert.Equal(new[] { "1-1", "1-2", "2-1", "2-2", "3-1", "3-2" },
                day.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeEmployeeID == TestDb.EmployeeID).Select(x => x.ExchangeOfficeCashDeskTypeID + "-" + x.ExchangeOfficeCashDeskStateTypeID).OrderBy(x => x));
        }

        [Fact]
        public void NextDayOpensWithLastDaysClosingBalancesRatesAndProvisions()
        {
            long firstDayID = TestDb.InstallOpenDay().ID;
            TestDb.Transact(2004, "EUR", 100m);
            using (var db = ModelController.CreateDbContext())
            {
                ExchangeOfficeWorkDay first = db.ExchangeOfficeWorkDay.Find(firstDayID);
                first.Date = first.Date.AddDays(-1);
                first.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren;
                db.SaveChanges();
            }

            ExchangeOfficeWorkDay lastWorkday = ModelController.CreateDbContext().ExchangeOfficeWorkDay.OrderByDescending(x => x.Date).Take(1).ToList()[0];
            new ExchangeOfficeWorkDayByWorkDayController(new ExchangeOfficeWorkDayByWorkDayControllerSetting { FromWorkDay = lastWorkday }).CreateExchangeOfficeWorkDay();

            ExchangeOfficeWorkDay next = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single(x => x.ID != firstDayID);
            Assert.Equal((TimeController.GetCurrentDateInRequiredTimeZone(), (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren), (next.Date, next.StatusID));
            foreach (int state in new[] { 1, 2 })
            {
                ExchangeOfficeCashDesk desk = next.ExchangeOfficeCashDesk.Single(x => x.ExchangeOfficeCashDeskTypeID == 1 && x.ExchangeOfficeCashDeskStateTypeID == state);
                Assert.Equal(new[] { "EUR 1100", "RSD 88516", "USD 500" }, desk.ExchangeOfficeCashDeskItem.Select(x => x.Currency.CurrencyCodeAlfaChar + " " + x.Ammount).OrderBy(x => x));
            }
            Assert.Equal(6, next.ExchangeOfficeCashDesk.Count);
            ExchangeOfficeExchangeRate rate = next.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate.Single(x => x.Currency.CurrencyCodeAlfaChar == "EUR");
            Assert.Equal((116m, 117m, 118m), (rate.BuyingRate.Value, rate.MiddleRate.Value, rate.SellingRate.Value));
            ExchangeOfficeProvision provision = next.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single(x => x.Currency.CurrencyCodeAlfaChar == "EUR");
            Assert.Equal((0.01m, 0.05m, 0.02m), (provision.Otkup, provision.OtkupOstecene, provision.Prodaja));
        }
    }
}
