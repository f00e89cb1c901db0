/*
 * Fills the typed tables of the exchange office report data set, each report opening its own
 * database context, querying, and adding rows as positional arrays whose order must match the
 * table's columns. Shared helpers narrow the data by optional office, employee and day: WorkDays
 * is the root filter, CashDesks and Transactions build on it, and BankSales picks out sales to
 * banks. CashDeskChanges turns one transaction into signed cash desk movements, and the dinar
 * journal, the journals and the min/max report all replay transactions through it, so their
 * balances follow the same rules.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Reads the rows of the exchange office reports from the local database. A null filter
    /// means all offices, employees or days.
    /// </summary>
    public class CurrencyExchangeClientDataProvider
    {
        /// <summary>
        /// Takes every rate of the exchange rate lists whose Date equals the given value exactly,
        /// time part included, so several lists on that date all contribute. ToList loads the rates
        /// before OrderBy, so sorting by currency OrderNumber runs in memory. Each row is the three
        /// currency columns, then unit and the buying, middle and selling rates.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ExchangeRateListDataTable ExchangeRateList(DateTime date)
        {
            var table = new ExchangeOfficeClientReportDataSet.ExchangeRateListDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeRate x in db.ExchangeRateList.Where(l => l.Date == date).SelectMany(l => l.ExchangeRate).ToList().OrderBy(x => x.Currency.OrderNumber))
                {
                    table.Rows.Add(CurrencyValues(x.Currency).Concat(new object[] { x.Currency.Unit, x.BuyingRate, x.MiddleRate, x.SellingRate }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// Has the same row shape as ExchangeRateList, but the rates come from the office's own
        /// lists on the matching work days; both filters are non-nullable here, so WorkDays always
        /// applies them.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ExchangeOfficeExchangeRateListDataTable ExchangeOfficeExchangeRateList(long exchangeOfficeCode, DateTime date)
        {
            var table = new ExchangeOfficeClientReportDataSet.ExchangeOfficeExchangeRateListDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeOfficeExchangeRate x in WorkDays(db, exchangeOfficeCode, date).SelectMany(d => d.ExchangeOfficeExchangeRateList).SelectMany(l => l.ExchangeOfficeExchangeRate).ToList().OrderBy(x => x.Currency.OrderNumber))
                {
                    table.Rows.Add(CurrencyValues(x.Currency).Concat(new object[] { x.Currency.Unit, x.BuyingRate, x.MiddleRate, x.SellingRate }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// For each currency in the office's provision lists for that day, gives the currency
        /// columns followed by Otkup, OtkupOstecene, OtkupVanOpticajne and Prodaja, in the same
        /// order as the Provision model.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ExchangeOfficeProvisionDataTable ExchangeOfficeProvision(long exchangeOfficeCode, DateTime date)
        {
            var table = new ExchangeOfficeClientReportDataSet.ExchangeOfficeProvisionDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeOfficeProvision x in WorkDays(db, exchangeOfficeCode, date).SelectMany(d => d.ExchangeOfficeProvisionList).SelectMany(l => l.ExchangeOfficeProvision).ToList().OrderBy(x => x.Currency.OrderNumber))
                {
                    table.Rows.Add(CurrencyValues(x.Currency).Concat(new object[] { x.Otkup, x.OtkupOstecene, x.OtkupVanOpticajne, x.Prodaja }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// Lists the items of the cash desks in one state type for an office and day. A null
        /// employee code or desk type takes all of them. Rows are employee code and name, desk
        /// type, the currency columns and the amount, sorted by employee code, then desk type, then
        /// currency OrderNumber.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.CashDeskStateDataTable CashDeskState(long exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime date, int? exchangeOfficeCashDeskTypeID, int exchangeOfficeCashDeskStateTypeID)
        {
            var table = new ExchangeOfficeClientReportDataSet.CashDeskStateDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                // The desk type filter runs inside the query; ToList loads the items before the
                // in-memory sort, which reads the employee and desk through each item.
                List<ExchangeOfficeCashDeskItem> items = CashDesks(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, exchangeOfficeCashDeskStateTypeID)
                    .Where(x => exchangeOfficeCashDeskTypeID == null || x.ExchangeOfficeCashDeskTypeID == exchangeOfficeCashDeskTypeID)
                    .SelectMany(x => x.ExchangeOfficeCashDeskItem).ToList();
                foreach (ExchangeOfficeCashDeskItem x in items.OrderBy(x => x.ExchangeOfficeCashDesk.ExchangeOfficeEmployee.Code).ThenBy(x => x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID).ThenBy(x => x.Currency.OrderNumber))
                {
                    ExchangeOfficeEmployee employee = x.ExchangeOfficeCashDesk.ExchangeOfficeEmployee;
                    table.Rows.Add(new object[] { employee.Code, employee.Name, x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID }.Concat(CurrencyValues(x.Currency)).Concat(new object[] { x.Ammount }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// The active transactions that moved dinars in the cash desk of notes in circulation.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.BlagajnickiDnevnikDinariDataTable BlagajnickiDnevnikDinari(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? transactionDate)
        {
            var table = new ExchangeOfficeClientReportDataSet.BlagajnickiDnevnikDinariDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                Guid baseCurrencyID = BaseCurrencyID(db);
                // Transactions come back already sorted by TransactionDate; only status 0 is kept
                // here.
                foreach (ExchangeOfficeTransaction x in Transactions(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, transactionDate).Where(x => x.ExchangeOfficeTransactionStatusID == 0))
                {
                    // Only base-currency movements on the Indoor desk count. Type 40 with
                    // BaseCurrencyAmmountFinal 11712.34 gives +11712.34, type 30 gives −11712.34,
                    // and type 50 adds its ProvisionAmmount. Types 10 and 20 count only when their
                    // service desk is Indoor and their currency is the base one.
                    decimal change = CashDeskChanges(x, baseCurrencyID).Where(c => c.DeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor && c.CurrencyID == baseCurrencyID).Sum(c => c.Ammount);
                    // Transactions that leave the Indoor dinars unchanged produce no row.
                    if (change != decimal.Zero)
                    {
                        // A positive change fills the first amount column and a negative one the
                        // second, so one of them is always zero: +250 gives 250 and 0, −250 gives
                        // 0 and 250.
                        table.Rows.Add(x.Code, x.TransactionDate, x.ExchangeOfficeService.Name1, x.Currency.CurrencyCodeAlfaChar, x.CurrencyAmmount, Math.Max(change, decimal.Zero), Math.Max(-change, decimal.Zero));
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Totals across all matching employees: with isPerEmployee false, AddTotalRows merges
        /// every employee into one group per service and currency, and the rows carry no employee
        /// columns.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajDataTable KnjigovodstveniIzvestaj(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            var table = new ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajDataTable();
            AddTotalRows(table, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, false);
            return table;
        }

        /// <summary>
        /// The totals of the accounting report, per employee.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajInterniDataTable KnjigovodstveniIzvestajInterni(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            var table = new ExchangeOfficeClientReportDataSet.KnjigovodstveniIzvestajInterniDataTable();
            // isPerEmployee true splits the groups by employee and puts employee code and name in
            // the first two columns.
            AddTotalRows(table, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, true);
            return table;
        }

        /// <summary>
        /// Per currency, the lowest and highest balance of the cash desk of notes in circulation
        /// (all employees together), from the day's opening state through its active transactions
        /// in time order.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ExchangeOfficeMinMaxDataTable ExchangeOfficeMinMax(long? exchangeOfficeCode, DateTime? date)
        {
            var table = new ExchangeOfficeClientReportDataSet.ExchangeOfficeMinMaxDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                Guid baseCurrencyID = BaseCurrencyID(db);
                var min = new Dictionary<Guid, decimal>();
                var max = new Dictionary<Guid, decimal>();
                // min and max are keyed by currency ID and span every matching work day. With a
                // null date the range covers all days, while each day's running balance starts
                // again from that day's own opening state.
                foreach (long workDayID in WorkDays(db, exchangeOfficeCode, date).Select(x => x.ID).ToList())
                {
                    // The opening balance is the Before-state Indoor desks of the day, summed per
                    // currency over all employees.
                    Dictionary<Guid, decimal> balance = db.ExchangeOfficeCashDesk
                        .Where(x => x.ExchangeOfficeWorkDayID == workDayID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.Before && x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor)
                        .SelectMany(x => x.ExchangeOfficeCashDeskItem).ToList()
                        .GroupBy(x => x.CurrencyID).ToDictionary(g => g.Key, g => g.Sum(x => x.Ammount));
                    // Opening values are tracked first, so a currency that never moves still gets
                    // a row, with min equal to max.
                    foreach (KeyValuePair<Guid, decimal> opening in balance)
                    {
                        Track(min, max, opening.Key, opening.Value);
                    }
                    // Sorted by TransactionDate because the extremes depend on the order in which
                    // the movements are applied.
                    List<ExchangeOfficeTransaction> transactions = db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeWorkDayID == workDayID && x.ExchangeOfficeTransactionStatusID == 0).OrderBy(x => x.TransactionDate).ToList();
                    // Only Indoor movements are replayed; CashDeskChanges may also yield other
                    // desk types, and those are skipped.
                    foreach (var change in transactions.SelectMany(x => CashDeskChanges(x, baseCurrencyID)).Where(c => c.DeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor))
                    {
                        decimal value;
                        // A currency missing from the opening state starts at zero, and that zero
                        // is tracked, because TryGetValue leaves value at 0. Example: with no
                        // opening, movements −100 then +300 give balances −100 and 200, so min is
                        // −100 and max is 200.
                        if (!balance.TryGetValue(change.CurrencyID, out value))
                        {
                            Track(min, max, change.CurrencyID, decimal.Zero);
                        }
                        balance[change.CurrencyID] = value + change.Ammount;
                        Track(min, max, change.CurrencyID, value + change.Ammount);
                    }
                }
                // Only currencies that were tracked get a row, ordered by OrderNumber; Track
                // always writes both dictionaries, so max has every key that min has.
                foreach (Currency currency in db.Currency.ToList().Where(x => min.ContainsKey(x.ID)).OrderBy(x => x.OrderNumber))
                {
                    table.Rows.Add(CurrencyValues(currency).Concat(new object[] { min[currency.ID], max[currency.ID] }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// Lists each bank sale in the range for the office, across all legal entities, as the
        /// positional values from BankSaleValues.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.PregledProdajaBanciPoObaveziDataTable PregledProdajaBanciPoObavezi(long? exchangeOfficeCode, DateTime? dateFrom, DateTime? dateTo)
        {
            var table = new ExchangeOfficeClientReportDataSet.PregledProdajaBanciPoObaveziDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeOfficeTransaction x in BankSales(db, exchangeOfficeCode, null, dateFrom, dateTo))
                {
                    table.Rows.Add(BankSaleValues(x));
                }
            }
            return table;
        }

        /// <summary>
        /// The provision is the office's sale provision for the currency on the sale's work day.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.PregledProdajaBanciProcenatDataTable PregledProdajaBanciProcenat(long? exchangeOfficeCode, long? legalEntityExchangeMarketCode, DateTime? dateFrom, DateTime? dateTo)
        {
            var table = new ExchangeOfficeClientReportDataSet.PregledProdajaBanciProcenatDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeOfficeTransaction x in BankSales(db, exchangeOfficeCode, legalEntityExchangeMarketCode, dateFrom, dateTo))
                {
                    object[] values = BankSaleValues(x);
                    // Reads Prodaja from the office provision for the same work day and currency;
                    // when there is none, FirstOrDefault gives 0 and the last column also comes
                    // out 0.
                    decimal provisionPercent = db.ExchangeOfficeProvision.Where(p => p.ExchangeOfficeProvisionList.ExchangeOfficeWorkDayID == x.ExchangeOfficeWorkDayID && p.CurrencyID == x.CurrencyID).Select(p => p.Prodaja).FirstOrDefault();
                    // Appends the percent, then the obligation (the last value of BankSaleValues)
                    // times Prodaja, rounded to two places with halves to even. Example: 29280.85
                    // × 0.01 = 292.8085, which gives 292.81.
                    table.Rows.Add(values.Concat(new object[] { provisionPercent, decimal.Round((decimal)values[values.Length - 1] * provisionPercent, 2) }).ToArray());
                }
            }
            return table;
        }

        /// <summary>
        /// The foreign currencies of the cash desk of notes in circulation.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneDataTable ZbirniDnevnikBlagajne(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            var table = new ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneDataTable();
            // isVanOpticajneOstecene false keeps the Indoor rows except the base currency, with no
            // caption column.
            AddJournalRows(table, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, false);
            return table;
        }

        public ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable ZbirniDnevnikBlagajneVanOpticajneOstecene(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            // true keeps every non-Indoor desk and every currency, each row led by a caption for
            // its desk type.
            var table = new ExchangeOfficeClientReportDataSet.ZbirniDnevnikBlagajneVanOpticajneOsteceneDataTable();
            AddJournalRows(table, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, true);
            return table;
        }

        /// <summary>
        /// Every transaction, reversed ones too, with its status.
        /// </summary>
        public ExchangeOfficeClientReportDataSet.DnevnikTransakcijaDataTable DnevnikTransakcija(long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            var table = new ExchangeOfficeClientReportDataSet.DnevnikTransakcijaDataTable();
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                foreach (ExchangeOfficeTransaction x in Transactions(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, date))
                {
                    // The status name is the last column; rows keep the TransactionDate order that
                    // Transactions gives.
                    table.Rows.Add(x.ExchangeOfficeEmployee.Code, x.Code, x.TransactionDate, x.ExchangeOfficeService.Name1, x.Currency.CurrencyCodeAlfaChar, x.CurrencyAmmount, x.ExchangeRate, x.ProvisionAmmount, x.BaseCurrencyAmmountFinal, x.ExchangeOfficeTransactionStatus.Name);
                }
            }
            return table;
        }

        /// <summary>
        /// The root filter of every report: a null office code or date drops that condition, and a
        /// date is compared exactly. The query is returned without running, so callers can keep
        /// composing it.
        /// </summary>
        private static IQueryable<ExchangeOfficeWorkDay> WorkDays(CurrencyExchangeClientDbContext db, long? exchangeOfficeCode, DateTime? date)
        {
            return db.ExchangeOfficeWorkDay.Where(x => (exchangeOfficeCode == null || x.ExchangeOffice.Code == exchangeOfficeCode) && (date == null || x.Date == date));
        }

        /// <summary>
        /// Gives the cash desks of the matching work days in one state type, limited to one
        /// employee code unless that code is null.
        /// </summary>
        private static IQueryable<ExchangeOfficeCashDesk> CashDesks(CurrencyExchangeClientDbContext db, long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date, int exchangeOfficeCashDeskStateTypeID)
        {
            return WorkDays(db, exchangeOfficeCode, date).SelectMany(d => d.ExchangeOfficeCashDesk)
                .Where(x => x.ExchangeOfficeCashDeskStateTypeID == exchangeOfficeCashDeskStateTypeID && (exchangeOfficeEmployeeCode == null || x.ExchangeOfficeEmployee.Code == exchangeOfficeEmployeeCode));
        }

        private static List<ExchangeOfficeTransaction> Transactions(CurrencyExchangeClientDbContext db, long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date)
        {
            // Loads every transaction of the matching work days whatever its status, ordered by
            // TransactionDate; callers filter on status 0 themselves. workDayIDs stays an
            // IQueryable, so it becomes part of the same database query.
            IQueryable<long> workDayIDs = WorkDays(db, exchangeOfficeCode, date).Select(x => x.ID);
            return db.ExchangeOfficeTransaction
                .Where(x => workDayIDs.Contains(x.ExchangeOfficeWorkDayID) && (exchangeOfficeEmployeeCode == null || x.ExchangeOfficeEmployee.Code == exchangeOfficeEmployeeCode))
                .OrderBy(x => x.TransactionDate).ToList();
        }

        /// <summary>
        /// A sale to a bank is an active cash-out (service type 20) of a foreign currency to a
        /// bank client (client type 200), from the start of the range up to its end.
        /// </summary>
        private static List<ExchangeOfficeTransaction> BankSales(CurrencyExchangeClientDbContext db, long? exchangeOfficeCode, long? legalEntityExchangeMarketCode, DateTime? dateFrom, DateTime? dateTo)
        {
            // Work days are not filtered by date here; the range applies to TransactionDate
            // instead, and the optional legal entity code narrows the offices.
            IQueryable<long> workDayIDs = WorkDays(db, exchangeOfficeCode, null)
                .Where(x => legalEntityExchangeMarketCode == null || x.ExchangeOffice.LegalEntityExchangeMarket.Code == legalEntityExchangeMarketCode).Select(x => x.ID);
            return db.ExchangeOfficeTransaction
                .Where(x => workDayIDs.Contains(x.ExchangeOfficeWorkDayID) && x.ExchangeOfficeTransactionStatusID == 0
                    && x.ExchangeOfficeService.TypeID == 20 && x.ExchangeOfficeService.TypeClientID == 200 && x.Currency.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate
                    && (dateFrom == null || x.TransactionDate >= dateFrom) && (dateTo == null || x.TransactionDate < dateTo))
                .OrderBy(x => x.TransactionDate).ToList();
        }

        /// <summary>
        /// The last value is the dinar obligation: the amount at the rate, per unit.
        /// </summary>
        private static object[] BankSaleValues(ExchangeOfficeTransaction x)
        {
            // Example: 250 at rate 117.1234 with Unit 1 gives 29280.85, and 5000 at 0.9 with Unit
            // 100 gives 45.00; halves round to even. PregledProdajaBanciProcenat reads this value
            // by position, so it must stay last.
            return new object[] { x.TransactionDate, x.Code, x.Currency.CurrencyCodeAlfaChar, x.CurrencyAmmount, x.ExchangeRate, decimal.Round(x.CurrencyAmmount * x.ExchangeRate / x.Currency.Unit, 2) };
        }

        /// <summary>
        /// The base currency is the one whose TypeID is CurrencyCentralBankExchangeRate; the ID of
        /// the first such row is used.
        /// </summary>
        private static Guid BaseCurrencyID(CurrencyExchangeClientDbContext db)
        {
            return db.Currency.Where(x => x.TypeID == (int)CurrencyType.CurrencyCentralBankExchangeRate).Select(x => x.ID).FirstOrDefault();
        }

        /// <summary>
        /// These are the three currency columns most report rows share, always in this order:
        /// numeric code, letter code, Name1.
        /// </summary>
        private static object[] CurrencyValues(Currency currency)
        {
            return new object[] { currency.CurrencyCode, currency.CurrencyCodeAlfaChar, currency.Name1 };
        }

        /// <summary>
        /// How a transaction changed the cash desks (desk type, currency, amount), as
        /// CurrencyExchangeController.SaveTransaction changes them.
        /// </summary>
        private static IEnumerable<(int DeskTypeID, Guid CurrencyID, decimal Ammount)> CashDeskChanges(ExchangeOfficeTransaction x, Guid baseCurrencyID)
        {
            // An iterator, so nothing runs until it is enumerated. The transaction's currency
            // moves on the service's own desk type; any base-currency side always goes to Indoor.
            int deskTypeID = x.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID;
            int indoor = (int)ExchangeOfficeCashDeskTypeEnum.Indoor;
            // A TypeID without a case yields no movements, so that transaction changes no balance
            // in any report.
            switch (x.ExchangeOfficeService.TypeID)
            {
                case 10:
                    yield return (deskTypeID, x.CurrencyID, x.CurrencyAmmount);
                    break;
                case 20:
                    yield return (deskTypeID, x.CurrencyID, -x.CurrencyAmmount);
                    break;
                // Example: CurrencyAmmount 100 and BaseCurrencyAmmountFinal 11712.34 add 100 of
                // the currency to the service desk and take 11712.34 of base currency from Indoor.
                case 30:
                    yield return (deskTypeID, x.CurrencyID, x.CurrencyAmmount);
                    yield return (indoor, baseCurrencyID, -x.BaseCurrencyAmmountFinal);
                    break;
                // The mirror of type 30: the currency leaves the service desk and the final base
                // amount enters Indoor.
                case 40:
                    yield return (deskTypeID, x.CurrencyID, -x.CurrencyAmmount);
                    yield return (indoor, baseCurrencyID, x.BaseCurrencyAmmountFinal);
                    break;
                // The currency enters the service desk and leaves Indoor in the same amount, so
                // the two cancel when the service desk is Indoor; Indoor also gains the provision
                // in base currency.
                case 50:
                    yield return (deskTypeID, x.CurrencyID, x.CurrencyAmmount);
                    yield return (indoor, x.CurrencyID, -x.CurrencyAmmount);
                    yield return (indoor, baseCurrencyID, x.ProvisionAmmount);
                    break;
            }
        }

        /// <summary>
        /// Widens the stored min and max of one currency to include value, seeding both with it the
        /// first time. Example: values 50, −20 and 80 leave min −20 and max 80.
        /// </summary>
        private static void Track(Dictionary<Guid, decimal> min, Dictionary<Guid, decimal> max, Guid currencyID, decimal value)
        {
            min[currencyID] = min.ContainsKey(currencyID) ? Math.Min(min[currencyID], value) : value;
            max[currencyID] = max.ContainsKey(currencyID) ? Math.Max(max[currencyID], value) : value;
        }

        /// <summary>
        /// Per service and currency (and employee), the count and sums of the active transactions.
        /// </summary>
        private static void AddTotalRows(DataTable table, long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date, bool isPerEmployee)
        {
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                // Transactions are already loaded, so the grouping runs in memory. The key carries
                // the service and currency OrderNumbers only so the groups can be sorted by them.
                // With isPerEmployee false, EmployeeCode is 0 for everyone and employees merge.
                var groups = Transactions(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, date).Where(x => x.ExchangeOfficeTransactionStatusID == 0)
                    .GroupBy(x => new { EmployeeCode = isPerEmployee ? x.ExchangeOfficeEmployee.Code : (short)0, x.ExchangeOfficeService.OrderNumber, x.ExchangeOfficeServiceID, CurrencyOrderNumber = x.Currency.OrderNumber, x.CurrencyID })
                    .OrderBy(g => g.Key.EmployeeCode).ThenBy(g => g.Key.OrderNumber).ThenBy(g => g.Key.ExchangeOfficeServiceID).ThenBy(g => g.Key.CurrencyOrderNumber);
                foreach (var g in groups)
                {
                    // Names come from the group's first transaction, since every member shares its
                    // service and currency, and its employee when grouped per employee.
                    ExchangeOfficeTransaction first = g.First();
                    var values = new List<object>();
                    if (isPerEmployee)
                    {
                        values.Add(first.ExchangeOfficeEmployee.Code);
                        values.Add(first.ExchangeOfficeEmployee.Name);
                    }
                    // The columns are service name, currency letter code and count, then the sums
                    // of CurrencyAmmount, BaseCurrencyAmmount, ProvisionAmmount and
                    // BaseCurrencyAmmountFinal.
                    values.AddRange(new object[] { first.ExchangeOfficeService.Name1, first.Currency.CurrencyCodeAlfaChar, g.Count(), g.Sum(x => x.CurrencyAmmount), g.Sum(x => x.BaseCurrencyAmmount), g.Sum(x => x.ProvisionAmmount), g.Sum(x => x.BaseCurrencyAmmountFinal) });
                    table.Rows.Add(values.ToArray());
                }
            }
        }

        /// <summary>
        /// Per desk type and currency: the opening state, what came in and went out through the
        /// active transactions, and the closing state. The cash desk of notes in circulation shows
        /// its foreign currencies; the other shows the damaged and out-of-circulation desks.
        /// </summary>
        private static void AddJournalRows(DataTable table, long? exchangeOfficeCode, Int16? exchangeOfficeEmployeeCode, DateTime? date, bool isVanOpticajneOstecene)
        {
            using (CurrencyExchangeClientDbContext db = ModelController.CreateDbContext())
            {
                Guid baseCurrencyID = BaseCurrencyID(db);
                // Each key gets a three-slot array, 0 for opening, 1 for in and 2 for out; row
                // creates it on first use.
                var rows = new Dictionary<(int DeskTypeID, Guid CurrencyID), decimal[]>();
                Func<int, Guid, decimal[]> row = (deskTypeID, currencyID) =>
                {
                    if (!rows.ContainsKey((deskTypeID, currencyID)))
                        rows[(deskTypeID, currencyID)] = new decimal[3];
                    return rows[(deskTypeID, currencyID)];
                };
                // Opening amounts are the Before-state items, summed per desk type and currency
                // over all matching employees and days.
                var openings = CashDesks(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, date, (int)ExchangeOfficeCashDeskStateTypeEnum.Before)
                    .SelectMany(x => x.ExchangeOfficeCashDeskItem, (d, i) => new { d.ExchangeOfficeCashDeskTypeID, i.CurrencyID, i.Ammount }).ToList();
                foreach (var opening in openings)
                {
                    row(opening.ExchangeOfficeCashDeskTypeID, opening.CurrencyID)[0] += opening.Ammount;
                }
                foreach (ExchangeOfficeTransaction x in Transactions(db, exchangeOfficeCode, exchangeOfficeEmployeeCode, date).Where(x => x.ExchangeOfficeTransactionStatusID == 0))
                {
                    foreach (var change in CashDeskChanges(x, baseCurrencyID))
                    {
                        // Positive movements add to slot 1; the others add their absolute value to
                        // slot 2, so a zero lands in slot 2 and adds nothing. Movements of every
                        // desk type are gathered here, and the choice of rows comes later.
                        row(change.DeskTypeID, change.CurrencyID)[change.Ammount > decimal.Zero ? 1 : 2] += Math.Abs(change.Ammount);
                    }
                }
                Dictionary<Guid, Currency> currencies = db.Currency.ToDictionary(x => x.ID);
                // The journal kind chooses the rows: either the non-Indoor desks in any currency,
                // or the Indoor desk without the base currency.
                var shown = rows.Where(x => isVanOpticajneOstecene ? x.Key.DeskTypeID != (int)ExchangeOfficeCashDeskTypeEnum.Indoor : x.Key.DeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor && x.Key.CurrencyID != baseCurrencyID);
                foreach (var x in shown.OrderBy(x => x.Key.DeskTypeID).ThenBy(x => currencies[x.Key.CurrencyID].OrderNumber))
                {
                    var values = new List<object>();
                    if (isVanOpticajneOstecene)
                    {
                        // The caption is chosen by whether the desk type is Outdoor; any other
                        // non-Indoor type gets the second caption.
                        values.Add(x.Key.DeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor ? "Оштећене новчанице" : "Новчанице ван оптицаја");
                    }
                    values.AddRange(CurrencyValues(currencies[x.Key.CurrencyID]));
                    // Closing is opening + in − out: opening 500, in 200 and out 50 give 650.
                    values.AddRange(new object[] { x.Value[0], x.Value[1], x.Value[2], x.Value[0] + x.Value[1] - x.Value[2] });
                    table.Rows.Add(values.ToArray());
                }
            }
        }
    }
}
