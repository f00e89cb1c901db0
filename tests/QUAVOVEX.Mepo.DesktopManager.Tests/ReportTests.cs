/*
 * Builds one shared database with two days of real activity and checks each report query against
 * totals worked out by hand from that activity. ReportData runs once for the whole class through
 * xUnit's class fixture. It installs an activated office, closes a first day of transactions by
 * two employees, then opens today's day from it and adds a purchase and a reversed sale.
 * ReportTests calls the report controller for each report and flattens the returned table with
 * Rows. The expected strings can therefore be compared whole, and the sums behind them are traced
 * in the comments.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QUAVOVEX.CurrencyExchange.WebSite.Report.BLL;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    /// <summary>
    /// An activated office with two employees and two work days, filled by the program's work-day
    /// and transaction code: the first day (moved to yesterday and closed) and today's day built
    /// from it.
    /// </summary>
    public class ReportData
    {
        /// <summary>
        /// Day1 is the day before Day2 in the required time zone; the closed work day and every
        /// transaction of the first day are moved onto it.
        /// </summary>
        public readonly DateTime Day1;
        public readonly DateTime Day2;

        /// <summary>
        /// The order matters. Services, the second employee and the rate lists must exist before
        /// AppSpace.Load and the work-day controllers run. Day one must be closed and its dates
        /// moved before the next day is built from it.
        /// </summary>
        public ReportData()
        {
            TestDb.InstallActivated();
            Day2 = TimeController.GetCurrentDateInRequiredTimeZone();
            Day1 = Day2.AddDays(-1);
            var employee2 = new ExchangeOfficeEmployee { ID = Guid.NewGuid(), ExchangeOfficeID = TestDb.OfficeID, Code = 2, Name = "Мика" };
            using (var db = ModelController.CreateDbContext())
            {
                // Service IDs are the ones TestDb.Transact is called with below. Cash desk type 2
                // holds only service 2010, and 3001 is the only service with TypeClientID 200. The
                // bank-sales reports depend on that second fact.
                db.ExchangeOfficeService.AddRange(
                    new ExchangeOfficeService { ID = 1001, TypeID = 10, CurrencyTypeID = 1, ExchangeOfficeCashDeskTypeID = 1, Name1 = "Улаз динара" },
                    new ExchangeOfficeService { ID = 2004, TypeID = 30, CurrencyTypeID = 2, ExchangeOfficeCashDeskTypeID = 1, Name1 = "Откуп" },
                    new ExchangeOfficeService { ID = 2000, TypeID = 40, CurrencyTypeID = 2, ExchangeOfficeCashDeskTypeID = 1, Name1 = "Продаја" },
                    new ExchangeOfficeService { ID = 2010, TypeID = 30, CurrencyTypeID = 2, ExchangeOfficeCashDeskTypeID = 2, Name1 = "Откуп оштећених" },
                    new ExchangeOfficeService { ID = 3001, TypeID = 20, TypeClientID = 200, CurrencyTypeID = 2, ExchangeOfficeCashDeskTypeID = 1, Name1 = "Продаја банци" });
                db.ExchangeOfficeEmployee.Add(employee2);
                // The limit is set well above every amount transacted here.
                db.AppBusinessSetting.Single().TransactionAuthorizationAmmount = 1000000m;
                // Both days get a euro list with its own middle rate, 117.2 and 117.3. This lets
                // the rate-list report show which day it read.
                Guid euroID = db.Currency.Single(x => x.CurrencyCode == 978).ID;
                foreach (var day in new[] { Day1, Day2 })
                {
                    var list = new ExchangeRateList { ID = Guid.NewGuid(), Date = day };
                    list.ExchangeRate.Add(new ExchangeRate { ID = Guid.NewGuid(), CurrencyID = euroID, MiddleRate = day == Day1 ? 117.2m : 117.3m });
                    db.ExchangeRateList.Add(list);
                }
                db.SaveChanges();
            }
            // Loading the first employee makes that employee the one that the following
            // transactions are posted under, unless another employee is passed.
            AppSpace.Load(TestDb.EmployeeID);

            // Creates the office's first work day, which SetRates then fills.
            new ExchangeOfficeWorkDayFirstDayController(new ExchangeOfficeWorkDayFirstDayControllerSetting { ExchangeOffice = AppSpace.ExchangeOffice, ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee }).CreateExchangeOfficeWorkDay();
            // Day-one rates are 117 buy and 118 sell, with a 0.01 sale provision. Example: a sale
            // of 10 EUR brings in 10×118 + 1% = 1191.8 RSD.
            var workDay1 = SetRates(117m, 118m, 0.01m);
            // Gives the second employee a cash desk state on the same work day, so that employee's
            // transactions can be posted.
            new ExchangeOfficeCashDeskStateController().CreateExchangeOfficeCashDeskState(workDay1, employee2);
            // Employee 1's day one is traced here. The RSD desk goes 100000 − 11700 (100 EUR
            // bought at 117) + 1191.8 (sale) − 555.75 (5 damaged EUR at 117 less 5%) = 88936.05.
            // The EUR desk goes 100 − 10 − 50 = 40, and the damaged desk holds 5.
            TestDb.Transact(1001, "RSD", 100000m);
            TestDb.Transact(2004, "EUR", 100m);
            TestDb.Transact(2000, "EUR", 10m);
            TestDb.Transact(2010, "EUR", 5m);
            // The bank sale is priced at its own rate of 117.5, so its obligation is 50×117.5 =
            // 5875. The reports below show it with a base-currency amount of 0.
            TestDb.Transact(3001, "EUR", 50m, x => x.ExchangeRate = 117.5m);
            // Employee 2 ends day one with 5000 − 20×117 = 2660 RSD and 20 EUR.
            TestDb.Transact(1001, "RSD", 5000m, null, employee2);
            TestDb.Transact(2004, "EUR", 20m, null, employee2);
            using (var db = ModelController.CreateDbContext())
            {
                // Single works here because only one work day exists at this point. Setting its
                // date to Day1 and the closed status lets the next controller build today's day
                // from it.
                var day = db.ExchangeOfficeWorkDay.Single();
                day.Date = Day1;
                day.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren;
                // Transactions are shifted back one day, so that their dates fall on Day1 like
                // their work day.
                foreach (var transaction in db.ExchangeOfficeTransaction)
                    transaction.TransactionDate = transaction.TransactionDate.AddDays(-1);
                db.SaveChanges();
                // Builds the next work day from the closed one. That day's opening states are the
                // closing states of day one.
                new ExchangeOfficeWorkDayByWorkDayController(new ExchangeOfficeWorkDayByWorkDayControllerSetting { FromWorkDay = day }).CreateExchangeOfficeWorkDay();
            }
            // Day-two rates are 116 buy and 119 sell, with a 0.02 sale provision. The 30 EUR
            // bought next costs 30×116 = 3480 RSD.
            SetRates(116m, 119m, 0.02m);
            TestDb.Transact(2004, "EUR", 30m);
            // The parameters are taken before the sale and passed to the reversal.
            var param = TestDb.Param(2000, "EUR");
            var sale = TestDb.Transact(2000, "EUR", 5m);
            // The 5 EUR sale is reversed right away. Reports that count only active transactions
            // leave it out, and the transaction journal lists it with its reversed status.
            new CurrencyExchangeController().StornoTransaction(sale.ID, new ExchangeOfficeTransactionStorno { StornoDate = DateTime.Now, StornoDescription = "грешка" }, param);
        }

        /// <summary>
        /// Sets the euro rates and the provisions of the newest work day, as the office does
        /// before its first transaction.
        /// </summary>
        private static ExchangeOfficeWorkDay SetRates(decimal buying, decimal selling, decimal prodaja)
        {
            using (var db = ModelController.CreateDbContext())
            {
                // "Newest" is decided by the highest ID, so after the second day is built this
                // reaches today's day and not the closed one.
                var day = db.ExchangeOfficeWorkDay.OrderByDescending(x => x.ID).First();
                // Single assumes each day has one rate list with one rate and one provision list
                // with one provision, which holds while euro is the only rate currency.
                var rate = day.ExchangeOfficeExchangeRateList.Single().ExchangeOfficeExchangeRate.Single();
                rate.BuyingRate = buying;
                // For example, 117 and 118 give a middle rate of 117.5.
                rate.MiddleRate = (buying + selling) / 2;
                rate.SellingRate = selling;
                var provision = day.ExchangeOfficeProvisionList.Single().ExchangeOfficeProvision.Single();
                // The 0.05 provision on damaged purchases is the same on both days. Example:
                // 5×117×0.05 = 29.25.
                provision.OtkupOstecene = 0.05m;
                provision.Prodaja = prodaja;
                db.SaveChanges();
                return day;
            }
        }
    }

    public class ReportTests : IClassFixture<ReportData>
    {
        /// <summary>
        /// The office code every report is asked for. Office + 1 serves as an office with no data.
        /// </summary>
        private const long Office = TestDb.OfficeCode;
        private readonly ReportData data;
        /// <summary>
        /// One controller instance is shared by every test of an instance. The tests only read the
        /// fixture's data.
        /// </summary>
        private readonly ExchangeOfficeClientReportControler reports = new ExchangeOfficeClientReportControler();

        public ReportTests(ReportData data)
        {
            this.data = data;
        }

        /// <summary>
        /// The rows as "a|b;c|d" of the given columns, numbers in invariant form without trailing zeros.
        /// </summary>
        private static string Rows(DataTable table, params string[] columns)
        {
            // Rows are joined with ";" and columns with "|". Decimals go through double, so a
            // value stored as 117.20 prints as "117.2" and 100000.00 prints as "100000". An empty
            // table gives "".
            return string.Join(";", table.Rows.Cast<DataRow>().Select(r => string.Join("|", columns.Select(c => Convert.ToString(r[c] is decimal d ? (double)d : r[c], CultureInfo.InvariantCulture)))));
        }

        [Fact]
        public void RateListsAndProvisionsAreThoseOfTheDayAsked()
        {
            // Each date returns only its own list, 117.2 for Day1 and 117.3 for Day2.
            Assert.Equal("EUR|117.2", Rows(reports.ExchangeRateList(data.Day1), "CurrencyCodeAlfaChar", "MiddleRate"));
            Assert.Equal("EUR|117.3", Rows(reports.ExchangeRateList(data.Day2), "CurrencyCodeAlfaChar", "MiddleRate"));
            Assert.Equal("EUR|117|118", Rows(reports.ExchangeOfficeExchangeRateList(Office, data.Day1), "CurrencyCodeAlfaChar", "BuyingRate", "SellingRate"));
            Assert.Equal("EUR|116|119", Rows(reports.ExchangeOfficeExchangeRateList(Office, data.Day2), "CurrencyCodeAlfaChar", "BuyingRate", "SellingRate"));
            // An unknown office code gives no rows, not another office's rates.
            Assert.Empty(reports.ExchangeOfficeExchangeRateList(Office + 1, data.Day2).Rows);
            Assert.Equal("EUR|0.05|0.01", Rows(reports.ExchangeOfficeProvision(Office, data.Day1), "CurrencyCodeAlfaChar", "OtkupOstecene", "Prodaja"));
            Assert.Equal("EUR|0.05|0.02", Rows(reports.ExchangeOfficeProvision(Office, data.Day2), "CurrencyCodeAlfaChar", "OtkupOstecene", "Prodaja"));
        }

        /// <summary>
        /// State type 1 is the day's opening state and type 2 its closing state. Day two opens with
        /// day one's closing amounts: 88936.05 RSD and 40 EUR on desk 1, and 5 EUR on desk 2. After
        /// buying 30 EUR at 116 it closes at 85456.05 RSD and 70 EUR; the reversed sale changes
        /// nothing. The first day has no opening state, so its case is "". A null employee adds
        /// employee 2's rows after employee 1's.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 2, "1|1|RSD|88936.05;1|1|EUR|40;1|2|EUR|5")]
        [InlineData(1, 2, 2, "1|1|RSD|85456.05;1|1|EUR|70;1|2|EUR|5")]
        [InlineData(null, 1, 2, "1|1|RSD|88936.05;1|1|EUR|40;1|2|EUR|5;2|1|RSD|2660;2|1|EUR|20")]
        [InlineData(null, 1, 1, "")]
        [InlineData(2, 2, 1, "2|1|RSD|2660;2|1|EUR|20")]
        public void CashDeskStateIsTheStartOrEndOfTheDayOfOneOrAllEmployees(int? employee, int stateTypeID, int day, string expected)
        {
            // The employee code is passed as short?, so a null case asks for every employee.
            var table = reports.CashDeskState(Office, (short?)employee, day == 1 ? data.Day1 : data.Day2, null, stateTypeID);
            Assert.Equal(expected, Rows(table, "ExchangeOfficeEmployeeCode", "ExchangeOfficeCashDeskTypeID", "CurrencyCodeAlfaChar", "Ammount"));
        }

        /// <summary>
        /// Dinar purchases pay dinars out and sales take them in. On day one that gives 11700 out
        /// for 100 EUR and 1191.8 in for the sale. The damaged purchase pays out 555.75. The bank
        /// sale has no dinar movement and is not listed. On day two only the purchase of 3480
        /// appears, because the reversed sale is left out.
        /// </summary>
        [Theory]
        [InlineData(1, 1, "1|Улаз динара|100000|0;2|Откуп|0|11700;3|Продаја|1191.8|0;4|Откуп оштећених|0|555.75")]
        [InlineData(1, 2, "1|Откуп|0|3480")]
        [InlineData(null, 1, "1|Улаз динара|100000|0;2|Откуп|0|11700;3|Продаја|1191.8|0;4|Откуп оштећених|0|555.75;1|Улаз динара|5000|0;2|Откуп|0|2340")]
        public void DinarJournalListsTheDaysActiveDinarMovements(int? employee, int day, string expected)
        {
            var table = reports.BlagajnickiDnevnikDinari(Office, (short?)employee, day == 1 ? data.Day1 : data.Day2);
            Assert.Equal(expected, Rows(table, "Code", "ServiceName", "Ulaz", "Izlaz"));
        }

        [Fact]
        public void AccountingReportsSumTheDaysActiveTransactionsPerServiceAndCurrency()
        {
            string[] columns = { "ServiceName", "CurrencyCodeAlfaChar", "TransactionCount", "CurrencyAmmount", "ProvisionAmmount", "BaseCurrencyAmmountFinal" };
            // Purchases add up across employees: 2 transactions, 100 + 20 = 120 EUR and 11700 +
            // 2340 = 14040 RSD. The sale's provision is 1% of 1180, which is 11.8, and the damaged
            // purchase's provision is 5% of 585, which is 29.25. Dinar inflows add up to 100000 +
            // 5000 = 105000.
            Assert.Equal("Улаз динара|RSD|2|105000|0|105000;Продаја|EUR|1|10|11.8|1191.8;Откуп|EUR|2|120|0|14040;Откуп оштећених|EUR|1|5|29.25|555.75;Продаја банци|EUR|1|50|0|0",
                Rows(reports.KnjigovodstveniIzvestaj(Office, null, data.Day1), columns));
            Assert.Equal("Откуп|EUR|1|30|0|3480", Rows(reports.KnjigovodstveniIzvestaj(Office, 1, data.Day2), columns));
            Assert.Equal("2|Улаз динара|RSD|1|5000|0|5000;2|Откуп|EUR|1|20|0|2340",
                Rows(reports.KnjigovodstveniIzvestajInterni(Office, 2, data.Day1), new[] { "ExchangeOfficeEmployeeCode" }.Concat(columns).ToArray()));
            // The internal report groups by employee as well, so day one has employee 1's five
            // groups plus employee 2's two, which makes 7 rows.
            Assert.Equal(7, reports.KnjigovodstveniIzvestajInterni(Office, null, data.Day1).Rows.Count);
        }

        [Fact]
        public void MinMaxFollowsTheCashDeskOfAllEmployeesThroughTheDay()
        {
            // Day two starts with both employees together at 88936.05 + 2660 = 91596.05 RSD and 40
            // + 20 = 60 EUR. The purchase then takes them to 88116.05 RSD and 90 EUR.
            Assert.Equal("RSD|88116.05|91596.05;EUR|60|90", Rows(reports.ExchangeOfficeMinMax(Office, data.Day2), "CurrencyCodeAlfaChar", "MinAmmount", "MaxAmmount"));
            // Day one starts from nothing and its peaks come from employee 1's 100000 RSD and 100
            // EUR. Employee 2's later 5000 lifts the total only to 93936.05.
            Assert.Equal("RSD|0|100000;EUR|0|100", Rows(reports.ExchangeOfficeMinMax(Office, data.Day1), "CurrencyCodeAlfaChar", "MinAmmount", "MaxAmmount"));
        }

        [Fact]
        public void BankSalesAreThoseOfTheDateRange()
        {
            // The bank sale's obligation is 50 × 117.5 = 5875. The range from Day1 to Day2
            // includes Day1, and the two empty checks show that a range has to include Day1 to see
            // the sale.
            Assert.Equal("EUR|50|117.5|5875", Rows(reports.PregledProdajaBanciPoObavezi(Office, data.Day1, data.Day2), "CurrencyCodeAlfaChar", "CurrencyAmmount", "ExchangeRate", "Obaveza"));
            Assert.Empty(reports.PregledProdajaBanciPoObavezi(Office, data.Day2, data.Day2.AddDays(1)).Rows);
            Assert.Empty(reports.PregledProdajaBanciPoObavezi(Office, data.Day1.AddDays(-1), data.Day1).Rows);
            // Code 77 yields a 0.01 percentage, so the provision is 5875 × 0.01 = 58.75. Code 78
            // yields no rows.
            Assert.Equal("5875|0.01|58.75", Rows(reports.PregledProdajaBanciProcenat(Office, 77, data.Day1, data.Day2), "Obaveza", "ProvisionPercent", "ProvisionAmmount"));
            Assert.Empty(reports.PregledProdajaBanciProcenat(Office, 78, data.Day1, data.Day2).Rows);
        }

        /// <summary>
        /// Opening + in − out = closing. For employee 1 on day one: 0 + 100 − (10 + 50) = 40. On
        /// day two: 40 + 30 − 0 = 70, since the reversed sale is not counted. With every employee
        /// on day two, the opening is 40 + 20 = 60. The damaged-notes journal carries 5 EUR from
        /// day one into day two. Employee 2 has no damaged notes, so that case is "".
        /// </summary>
        [Theory]
        [InlineData(1, 1, false, "EUR|0|100|60|40")]
        [InlineData(1, 2, false, "EUR|40|30|0|70")]
        [InlineData(null, 2, false, "EUR|60|30|0|90")]
        [InlineData(1, 1, true, "Оштећене новчанице|EUR|0|5|0|5")]
        [InlineData(1, 2, true, "Оштећене новчанице|EUR|5|0|0|5")]
        [InlineData(2, 1, true, "")]
        public void SummaryJournalsGoFromTheOpeningToTheClosingState(int? employee, int day, bool isVanOpticajneOstecene, string expected)
        {
            DateTime date = day == 1 ? data.Day1 : data.Day2;
            string[] columns = { "CurrencyCodeAlfaChar", "PocetnoStanje", "Ulaz", "Izlaz", "ZavrsnoStanje" };
            string rows = isVanOpticajneOstecene
                ? Rows(reports.ZbirniDnevnikBlagajneVanOpticajneOstecene(Office, (short?)employee, date), new[] { "ExchangeOfficeCashDeskTypeName" }.Concat(columns).ToArray())
                : Rows(reports.ZbirniDnevnikBlagajne(Office, (short?)employee, date), columns);
            Assert.Equal(expected, rows);
        }

        [Fact]
        public void TransactionJournalListsEveryTransactionOfTheDayWithItsStatus()
        {
            // The journal lists the reversed sale as well, each transaction with its status name,
            // ordered by transaction code.
            Assert.Equal("1|1|Откуп|30|Активна;1|2|Продаја|5|Сторнирана", Rows(reports.DnevnikTransakcija(Office, 1, data.Day2), "ExchangeOfficeEmployeeCode", "Code", "ServiceName", "CurrencyAmmount", "StatusName"));
            // All seven of day one's transactions from both employees are listed: five from
            // employee 1 and two from employee 2.
            Assert.Equal(7, reports.DnevnikTransakcija(Office, null, data.Day1).Rows.Count);
            // A null date lists the employee's transactions from every day. Employee 2 has two,
            // both on day one.
            Assert.Equal(2, reports.DnevnikTransakcija(Office, 2, null).Rows.Count);
        }
    }
}
