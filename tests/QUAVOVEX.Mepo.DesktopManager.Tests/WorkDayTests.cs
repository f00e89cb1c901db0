/*
 * Checks how work days are opened and closed. It covers the first day built from an activated
 * office, a day opened on the office's date whatever zone the machine is in, the next day carried
 * over from the last closed one, and a day closed into states per employee, service and currency.
 * Each test installs the database through TestDb and loads an employee into AppSpace, whose office
 * and employee the day controllers take. Results are read back through fresh contexts from
 * ModelController. CloseDayWithTransactions builds the closed day that the last test checks; it is
 * internal, so other test classes in the assembly can reach it.
 */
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
                // The currency is saved before the day is created. The single EUR rate and
                // provision asserted below then show that a currency with StatusID 10 gets
                // neither.
                Currency inactive = TestDb.NewCurrency(756, "CHF", 10, 3);
                inactive.StatusID = 10;
                db.Currency.Add(inactive);
                db.SaveChanges();
            }
            // AppSpace.Load must come before the controller setting is built, because that setting
            // reads AppSpace.ExchangeOffice and AppSpace.ExchangeOfficeEmployee.
            AppSpace.Load(TestDb.EmployeeID);

            new ExchangeOfficeWorkDayFirstDayController(new ExchangeOfficeWorkDayFirstDayControllerSetting { ExchangeOffice = AppSpace.ExchangeOffice, ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee }).CreateExchangeOfficeWorkDay();

            ExchangeOfficeWorkDay day = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single();
            Assert.Equal(TimeController.GetCurrentDateInRequiredTimeZone(), day.Date);
            Assert.Equal((int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren, day.StatusID);
            ExchangeOfficeExchangeRate rate = day.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate.Single();
            // A first day has no earlier day to copy from, so its rates and provisions start at
            // zero.
            Assert.Equal(("EUR", 0m, 0m), (rate.Currency.CurrencyCodeAlfaChar, rate.BuyingRate.Value, rate.SellingRate.Value));
            ExchangeOfficeProvision provision = day.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single();
            Assert.Equal(("EUR", 0m, 0m), (provision.Currency.CurrencyCodeAlfaChar, provision.Otkup, provision.Prodaja));
            // The six desks are desk types 1 to 3, each in state types 1 and 2. They are written
            // as type-state and sorted, so their order in the database does not matter.
            Assert.Equal(new[] { "1-1", "1-2", "2-1", "2-2", "3-1", "3-2" },
                day.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeEmployeeID == TestDb.EmployeeID).Select(x => x.ExchangeOfficeCashDeskTypeID + "-" + x.ExchangeOfficeCashDeskStateTypeID).OrderBy(x => x));
        }

        [Fact]
        public void DayOpensOnTheOfficesDateWhenTheMachineIsInAnotherZone()
        {
            // A machine zone where it is now 23 o'clock: its midnight fell on the office's
            // previous day, unless the office is in its own last hour too.
            int offset = 23 - DateTime.UtcNow.Hour;
            // offset is the number of hours to add to UTC for it to be 23 o'clock; above 14 it is
            // moved a day back. At 22 UTC offset is 1, and at 5 UTC it is 18, which is moved to
            // −6.
            if (offset > 14) offset -= 24;
            string machineZone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT names have inverted signs: offset 1 gives Etc/GMT-1, which is UTC+1, and
            // offset −6 gives Etc/GMT+6, which is UTC−6. Offset 0 gives plain Etc/GMT.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" + offset : offset < 0 ? "+" + -offset : ""));
            // ClearCachedData drops the cached local zone, so the new TZ is read the next time
            // local time is needed.
            TimeZoneInfo.ClearCachedData();
            try
            {
                TestDb.InstallActivated();
                AppSpace.Load(TestDb.EmployeeID);
                new ExchangeOfficeWorkDayFirstDayController(new ExchangeOfficeWorkDayFirstDayControllerSetting { ExchangeOffice = AppSpace.ExchangeOffice, ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee }).CreateExchangeOfficeWorkDay();

                // The expected date is worked out from UTC in Central Europe Standard Time,
                // independent of the machine zone.
                Assert.Equal(TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Central Europe Standard Time").Date, ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single().Date);
            }
            finally
            {
                // TZ is restored and the cache cleared again in finally, so the changed zone does
                // not reach later tests even when the assert fails.
                Environment.SetEnvironmentVariable("TZ", machineZone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void NextDayOpensWithLastDaysClosingBalancesRatesAndProvisions()
        {
            long firstDayID = TestDb.InstallOpenDay().ID;
            // The EUR 100 buy leaves desk 1 with EUR 1100 and RSD 88516 (100000 − 11484), the
            // balances the next day must open with.
            TestDb.Transact(2004, "EUR", 100m);
            using (var db = ModelController.CreateDbContext())
            {
                ExchangeOfficeWorkDay first = db.ExchangeOfficeWorkDay.Find(firstDayID);
                // Backdating and closing the first day leaves it as the latest closed day, on a
                // different date from the day created for today.
                first.Date = first.Date.AddDays(-1);
                first.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren;
                db.SaveChanges();
            }

            // The latest day by date is the source that the next day is copied from.
            ExchangeOfficeWorkDay lastWorkday = ModelController.CreateDbContext().ExchangeOfficeWorkDay.OrderByDescending(x => x.Date).Take(1).ToList()[0];
            new ExchangeOfficeWorkDayByWorkDayController(new ExchangeOfficeWorkDayByWorkDayControllerSetting { FromWorkDay = lastWorkday }).CreateExchangeOfficeWorkDay();

            ExchangeOfficeWorkDay next = ModelController.CreateDbContext().ExchangeOfficeWorkDay.Single(x => x.ID != firstDayID);
            Assert.Equal((TimeController.GetCurrentDateInRequiredTimeZone(), (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren), (next.Date, next.StatusID));
            foreach (int state in new[] { 1, 2 })
            {
                ExchangeOfficeCashDesk desk = next.ExchangeOfficeCashDesk.Single(x => x.ExchangeOfficeCashDeskTypeID == 1 && x.ExchangeOfficeCashDeskStateTypeID == state);
                // Both state types of desk 1 open with the same carried balances. USD 500 shows
                // that a currency untouched during the day carries over as well.
                Assert.Equal(new[] { "EUR 1100", "RSD 88516", "USD 500" }, desk.ExchangeOfficeCashDeskItem.Select(x => x.Currency.CurrencyCodeAlfaChar + " " + x.Ammount).OrderBy(x => x));
            }
            Assert.Equal(6, next.ExchangeOfficeCashDesk.Count);
            ExchangeOfficeExchangeRate rate = next.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate.Single(x => x.Currency.CurrencyCodeAlfaChar == "EUR");
            // Rates and provisions come across unchanged from the closed day, including the 5 %
            // provision in OtkupOstecene.
            Assert.Equal((116m, 117m, 118m), (rate.BuyingRate.Value, rate.MiddleRate.Value, rate.SellingRate.Value));
            ExchangeOfficeProvision provision = next.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single(x => x.Currency.CurrencyCodeAlfaChar == "EUR");
            Assert.Equal((0.01m, 0.05m, 0.02m), (provision.Otkup, provision.OtkupOstecene, provision.Prodaja));
        }

        /// <summary>
        /// Today's day with the employee's buy with a client (EUR 100), sale (EUR 50) and a
        /// stornoed buy (EUR 10), and a second employee, given desks when first working, with a
        /// cash in (RSD 20000) and a buy (EUR 10); closed as View/AppActionController.DoEndWorkDay
        /// closes it.
        /// </summary>
        internal static long CloseDayWithTransactions()
        {
            long dayID = TestDb.InstallOpenDay().ID;
            TestDb.Transact(2004, "EUR", 100m, x => x.ExchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient { ClientName = "Petar", ClientDocumentCode = "123456" });
            TestDb.Transact(2000, "EUR", 50m);
            // The ID is kept so the buy can be stornoed at once. This stornoed buy takes code 3.
            Guid stornoedID = TestDb.Transact(2004, "EUR", 10m).ID;
            new CurrencyExchangeController().StornoTransaction(stornoedID, new ExchangeOfficeTransactionStorno { StornoDate = DateTime.Now, StornoDescription = "Greska" }, TestDb.Param(2004, "EUR"));

            // A second employee of the same office is added only after the first employee's
            // transactions.
            var employee = new ExchangeOfficeEmployee { ID = Guid.NewGuid(), ExchangeOfficeID = TestDb.OfficeID, Code = 2, Name = "Мика", NameAscii = "Mika", TypeID = 1, StatusID = 20 };
            using (var db = ModelController.CreateDbContext())
            {
                db.ExchangeOfficeEmployee.Add(employee);
                db.SaveChanges();
            }
            // The second employee gets his own desks on the already open day before any of his
            // transactions.
            new ExchangeOfficeCashDeskStateController().CreateExchangeOfficeCashDeskState(ModelController.CreateDbContext().ExchangeOfficeWorkDay.Find(dayID), employee);
            // From here on, TestDb.Transact books under the second employee, as the states under
            // employee code 2 show.
            AppSpace.Load(employee.ID);
            TestDb.Transact(1010, "RSD", 20000m);
            TestDb.Transact(2004, "EUR", 10m);

            CurrencyExchangeClientDbContext closing = ModelController.CreateDbContext();
            // The day is looked up by today's date in the required time zone rather than by dayID.
            ExchangeOfficeWorkDay workDay = closing.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == TimeController.GetCurrentDateInRequiredTimeZone());
            // The prepared rows are summed per employee, service and currency. Each nullable sum
            // is unwrapped with Value, which throws if a sum is null.
            foreach (var item in closing.PrepareExchangeOfficeTransactionState(workDay.ID, workDay.ExchangeOffice.Code).ToList())
            {
                closing.ExchangeOfficeTransactionState.Add(new ExchangeOfficeTransactionState()
                {
                    ID = Guid.NewGuid(), ExchangeOfficeWorkDayID = item.ExchangeOfficeWorkDayID, ExchangeOfficeEmployeeID = item.ExchangeOfficeEmployeeID,
                    ExchangeOfficeServiceID = item.ExchangeOfficeServiceID, ClientCreateDate = DateTime.Now, CurrencyID = item.CurrencyID,
                    CurrencyAmmount = item.CurrencyAmmount.Value, ExchangeRate = item.ExchangeRate.Value, ProvisionPercent = item.ProvisionPercent.Value,
                    ProvisionAmmount = item.ProvisionAmmount.Value, BaseCurrencyAmmount = item.BaseCurrencyAmmount.Value, BaseCurrencyAmmountFinal = item.BaseCurrencyAmmountFinal.Value
                });
            }
            // The closed status and the new states go through one SaveChanges on the same context.
            workDay.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren;
            closing.SaveChanges();
            return dayID;
        }

        [Fact]
        public void ClosedDayHoldsStatesPerEmployeeServiceAndCurrencyWithoutStornoed()
        {
            long dayID = CloseDayWithTransactions();

            var db = ModelController.CreateDbContext();
            Assert.Equal((int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren, db.ExchangeOfficeWorkDay.Find(dayID).StatusID);
            // Employee 1's 2004 row holds only the EUR 100 buy: 11600 less 1 % is 11484, and the
            // stornoed EUR 10 is left out. Employee 2's EUR 10 gives 1160 less 1 %, which is
            // 1148.4.
            Assert.Equal(new[] { "1 2000 EUR 50 5900 6018", "1 2004 EUR 100 11600 11484", "2 1010 RSD 20000 20000 20000", "2 2004 EUR 10 1160 1148.4" },
                db.ExchangeOfficeTransactionState.ToList()
                    .Select(x => string.Join(" ", x.ExchangeOfficeEmployee.Code, x.ExchangeOfficeServiceID, x.Currency.CurrencyCodeAlfaChar, x.CurrencyAmmount, x.BaseCurrencyAmmount, x.BaseCurrencyAmmountFinal))
                    .OrderBy(x => x));
            // The stornoed buy keeps its row and code 3, so storno leaves it out of the states but
            // not out of the transactions.
            Assert.Equal(new[] { 1, 2, 3 }, db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeEmployeeID == TestDb.EmployeeID).Select(x => x.Code).OrderBy(x => x));
            // AppSpace still holds the second employee. His RSD is the 20000 cashed in less the
            // 1148.4 paid for his buy, so his desk started with no dinars.
            Assert.Equal(18851.6m, TestDb.Balance(1, "RSD", AppSpace.ExchangeOfficeEmployee.ID));
        }
    }
}
