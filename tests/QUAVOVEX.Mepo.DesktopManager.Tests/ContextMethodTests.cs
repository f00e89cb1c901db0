/*
 * Tests two database context methods on an activated database:
 * PrepareExchangeOfficeTransactionState, which sums one work day's transactions into state rows,
 * and ExchangeOfficeWorkDayDeletePeriod, which removes work days before a date together with their
 * dependent rows. The helpers build that data: a work day with one cash desk and item, and
 * transactions whose derived amounts follow amount × rate with a 1% provision.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using QUAVOVEX.Db.Mepo;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class ContextMethodTests
    {
        /// <summary>
        /// Adds a status-20 day for the test office with one cash desk of the first employee
        /// holding one item of 5 in the first currency, and saves at once so AddTransaction can use
        /// the day's ID.
        /// </summary>
        private static ExchangeOfficeWorkDay AddDay(CurrencyExchangeClientDbContext db, DateTime date)
        {
            var day = new ExchangeOfficeWorkDay { ExchangeOfficeID = TestDb.OfficeID, Date = date, StatusID = 20, OpenDate = date };
            var desk = new ExchangeOfficeCashDesk { ID = Guid.NewGuid(), ExchangeOfficeEmployeeID = TestDb.EmployeeID, ExchangeOfficeCashDeskTypeID = 1, ExchangeOfficeCashDeskStateTypeID = 2 };
            desk.ExchangeOfficeCashDeskItem.Add(new ExchangeOfficeCashDeskItem { ID = Guid.NewGuid(), CurrencyID = db.Currency.First().ID, Ammount = 5m });
            day.ExchangeOfficeCashDesk.Add(desk);
            db.ExchangeOfficeWorkDay.Add(day);
            db.SaveChanges();
            return day;
        }

        /// <summary>
        /// Always uses the currency with code 978 and a 1% provision: base = amount × rate,
        /// provision = 1% of base, final = 99% of base; e.g. 100 at 117 gives 11700, 117 and 11583.
        /// </summary>
        private static ExchangeOfficeTransaction AddTransaction(CurrencyExchangeClientDbContext db, ExchangeOfficeWorkDay day, Guid employeeID, int serviceID, int status, decimal amount, decimal rate)
        {
            var transaction = new ExchangeOfficeTransaction
            {
                ID = Guid.NewGuid(), ExchangeOfficeWorkDayID = day.ID, ExchangeOfficeEmployeeID = employeeID, ExchangeOfficeServiceID = serviceID,
                CurrencyID = db.Currency.Single(x => x.CurrencyCode == 978).ID, ExchangeOfficeTransactionStatusID = status, TransactionDate = day.Date,
                CurrencyAmmount = amount, ExchangeRate = rate, ProvisionPercent = 0.01m, ProvisionAmmount = amount * rate * 0.01m,
                BaseCurrencyAmmount = amount * rate, BaseCurrencyAmmountFinal = amount * rate * 0.99m
            };
            db.ExchangeOfficeTransaction.Add(transaction);
            db.SaveChanges();
            return transaction;
        }

        /// <summary>
        /// Installs a fresh activated database, then adds services 2004 and 2000 and a second
        /// employee with code 2, which the tests find again by that code.
        /// </summary>
        private static CurrencyExchangeClientDbContext NewActivatedDbWithServices()
        {
            TestDb.InstallActivated();
            var db = ModelController.CreateDbContext();
            db.ExchangeOfficeService.Add(new ExchangeOfficeService { ID = 2004, TypeID = 30, Name1 = "Откуп" });
            db.ExchangeOfficeService.Add(new ExchangeOfficeService { ID = 2000, TypeID = 40, Name1 = "Продаја" });
            db.ExchangeOfficeEmployee.Add(new ExchangeOfficeEmployee { ID = Guid.NewGuid(), ExchangeOfficeID = TestDb.OfficeID, Code = 2, Name = "Мика" });
            db.SaveChanges();
            return db;
        }

        [Fact]
        public void TransactionStateSumsActiveTransactionsPerEmployeeServiceAndCurrency()
        {
            var db = NewActivatedDbWithServices();
            Guid secondEmployeeID = db.ExchangeOfficeEmployee.Single(x => x.Code == 2).ID;
            var day = AddDay(db, new DateTime(2026, 12, 1));
            var otherDay = AddDay(db, new DateTime(2026, 12, 2));
            AddTransaction(db, day, TestDb.EmployeeID, 2004, 0, 100m, 117m);
            AddTransaction(db, day, TestDb.EmployeeID, 2004, 0, 50m, 118m);
            // This status-9 transaction of 1000 must be left out: the 2004 sums asserted below
            // match the two status-0 rows alone.
            AddTransaction(db, day, TestDb.EmployeeID, 2004, 9, 1000m, 117m);
            AddTransaction(db, day, TestDb.EmployeeID, 2000, 0, 10m, 119m);
            AddTransaction(db, day, secondEmployeeID, 2004, 0, 20m, 116m);
            // Same employee and service but another day, so it must not reach the sums for day.
            AddTransaction(db, otherDay, TestDb.EmployeeID, 2004, 0, 70m, 117m);

            var rows = db.PrepareExchangeOfficeTransactionState(day.ID, TestDb.OfficeCode).ToList();

            // One row per employee, service and currency: first employee with 2004, first employee
            // with 2000, and second employee with 2004.
            Assert.Equal(3, rows.Count);
            var buys = rows.Single(x => x.ExchangeOfficeEmployeeID == TestDb.EmployeeID && x.ExchangeOfficeServiceID == 2004);
            Assert.Equal(day.ID, buys.ExchangeOfficeWorkDayID);
            // 100 + 50; base 11700 + 5900 = 17600, provision 1% of that = 176, final 17600 − 176 =
            // 17424.
            Assert.Equal(150m, buys.CurrencyAmmount);
            Assert.Equal(17600m, buys.BaseCurrencyAmmount);
            Assert.Equal(176m, buys.ProvisionAmmount);
            Assert.Equal(17424m, buys.BaseCurrencyAmmountFinal);
            // 117.5 is the plain mean of 117 and 118, not the amount-weighted 17600 / 150 ≈
            // 117.33, and the test expects the plain mean.
            Assert.Equal(117.5m, buys.ExchangeRate);
            Assert.Equal(0.01m, buys.ProvisionPercent);
            Assert.Equal(10m, rows.Single(x => x.ExchangeOfficeServiceID == 2000).CurrencyAmmount);
            Assert.Equal(20m, rows.Single(x => x.ExchangeOfficeEmployeeID == secondEmployeeID).CurrencyAmmount);
            // An office code other than the day's yields no rows, so that argument filters as well
            // as the day ID.
            Assert.Empty(db.PrepareExchangeOfficeTransactionState(day.ID, TestDb.OfficeCode + 1));
        }

        [Fact]
        public void DeletePeriodRemovesOlderWorkDaysWithAllTheirRows()
        {
            var db = NewActivatedDbWithServices();
            var oldDay = AddDay(db, new DateTime(2026, 11, 30));
            var keptDay = AddDay(db, new DateTime(2026, 12, 1));
            var oldTransaction = AddTransaction(db, oldDay, TestDb.EmployeeID, 2004, 0, 100m, 117m);
            // The storno is attached to the tracked transaction and is written together with the
            // state row by the SaveChanges below.
            oldTransaction.ExchangeOfficeTransactionStorno = new ExchangeOfficeTransactionStorno { StornoDate = oldDay.Date, StornoDescription = "грешка" };
            AddTransaction(db, keptDay, TestDb.EmployeeID, 2004, 0, 100m, 117m);
            db.ExchangeOfficeTransactionState.Add(new ExchangeOfficeTransactionState { ID = Guid.NewGuid(), ExchangeOfficeWorkDayID = oldDay.ID, ExchangeOfficeEmployeeID = TestDb.EmployeeID, ExchangeOfficeServiceID = 2004, CurrencyID = oldTransaction.CurrencyID });
            db.SaveChanges();

            // The day dated before 1 December goes and the day on that date stays; the result 1
            // matches the one work day removed.
            Assert.Equal(1, db.ExchangeOfficeWorkDayDeletePeriod(new DateTime(2026, 12, 1)));

            // A new context reads the database afresh rather than the first context's tracked
            // entities.
            var check = ModelController.CreateDbContext();
            Assert.Equal(keptDay.ID, check.ExchangeOfficeWorkDay.Single().ID);
            // Each AddDay made one desk and one item, so a single one of each left means the old
            // day's desk and item were deleted with it.
            Assert.Single(check.ExchangeOfficeCashDesk);
            Assert.Single(check.ExchangeOfficeCashDeskItem);
            Assert.Equal(keptDay.ID, check.ExchangeOfficeTransaction.Single().ExchangeOfficeWorkDayID);
            Assert.Empty(check.ExchangeOfficeTransactionState);
            // SqlQueryRaw of a scalar type maps the column named Value, hence the alias; 0 shows
            // the old transaction's storno row was deleted too.
            Assert.Equal(0, check.Database.SqlQueryRaw<int>("SELECT COUNT(*) AS Value FROM ExchangeOfficeTransactionStorno").Single());
        }
    }
}
