/*
 * Drives the currency exchange business layer against a test database opened for one work day.
 * Each test opens the day through TestDb, records transactions with TestDb.Transact or
 * CurrencyExchangeController, and then reads the stored rows and cash desk balances back through
 * fresh contexts from ModelController. The numbers below show what the day opens with: EUR 1000
 * and RSD 100000 in desk 1, EUR buying and selling rates of 116 and 118, and provisions of 1 % on
 * buys and 2 % on sales. A refused transaction is checked by its exact message and by finding no
 * transaction saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class TransactionTests
    {
        // After a cash in of RSD 1000 (code 1), the service's transaction gets code 2 and leaves
        // these balances: EUR and RSD in the desk of notes in circulation, EUR among damaged notes.
        [Theory]
        [InlineData(1010, "RSD", 5000, 0, 1000, 106000, 0)]
        [InlineData(2004, "EUR", 100, 0, 1100, 89516, 0)]      // 11600 less 1 % paid out
        [InlineData(2000, "EUR", 50, 0, 950, 107018, 0)]       // 5900 and 2 % taken in
        [InlineData(3050, "EUR", 20, 0, 980, 101118, 20)]      // 5 % of 2360 taken in
        [InlineData(1020, "EUR", 30, 117, 970, 101000, 0)]     // to a bank, at the bank's rate
        public void ServiceMovesCashDeskBalancesAndTakesNextCodeOfDay(int serviceID, string currency, double amount, double bankRate, double euro, double dinars, double damagedEuro)
        {
            TestDb.InstallOpenDay();
            // The cash in takes code 1 and raises RSD to 101000, which every row's dinar figure is
            // measured from. In the 1020 row RSD stays at 101000 while EUR falls by 30.
            TestDb.Transact(1010, "RSD", 1000m);

            // A zero bankRate leaves the rate that the default transaction carries, so only the
            // 1020 row overrides it.
            ExchangeOfficeTransaction transaction = TestDb.Transact(serviceID, currency, (decimal)amount, x => { if (bankRate != 0) x.ExchangeRate = (decimal)bankRate; });

            // Code 2 after a cash in shows that codes are numbered per day across all services,
            // not per service.
            Assert.Equal(2, transaction.Code);
            Assert.Equal(2, ModelController.CreateDbContext().ExchangeOfficeTransaction.Count());
            // In the 3050 row EUR 20 leaves desk 1 and lands in desk 2 while RSD gains 118, so
            // only the provision reaches the dinar balance.
            Assert.Equal(((decimal)euro, (decimal)dinars, (decimal)damagedEuro), (TestDb.Balance(1, "EUR"), TestDb.Balance(1, "RSD"), TestDb.Balance(2, "EUR")));
        }

        [Fact]
        public void ConversionRecomputesLegsAsTypedAndSavesBothOrNeither()
        {
            TestDb.InstallOpenDay();
            var controller = new CurrencyExchangeController();
            var buy = TestDb.Param(2004, "EUR");
            var sell = TestDb.Param(2000, "USD");
            var viewModel = new KonverzijaCreateViewModel { Transaction = controller.CreateDefaultTransaction(buy), Transaction2 = controller.CreateDefaultTransaction(sell) };
            var raised = new List<string>();
            // raised records every PropertyChanged name, so the test can show that each typed
            // amount raises exactly one notice, named after its own leg.
            viewModel.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            viewModel.Transaction.CurrencyAmmountPreview = 100m;
            // The USD leg is sized from the EUR leg: 11484 / 110 = 104.4, which rounds to 104. The
            // final dinar amount then found is 104 × 110 = 11440, with no provision added.
            viewModel.Transaction2.CurrencyAmmountPreview = decimal.Round(viewModel.Transaction.BaseCurrencyAmmountFinalPreview / 110m, 0);

            Assert.Equal(new[] { "Transaction1.BaseCurrencyAmmount", "Transaction2.BaseCurrencyAmmount" }, raised);
            Assert.Equal((11484m, 104m, 11440m), (viewModel.Transaction.BaseCurrencyAmmountFinalPreview, viewModel.Transaction2.CurrencyAmmount, viewModel.Transaction2.BaseCurrencyAmmountFinalPreview));

            var tooMuch = controller.CreateDefaultTransaction(sell);
            tooMuch.CurrencyAmmountPreview = 600m;
            // USD 600 is more than the USD 500 the desk holds, so the pair is refused. The empty
            // table afterwards shows that the valid EUR leg was not saved on its own either.
            Assert.ThrowsAny<Exception>(() => controller.SaveTransaction(controller.CreateDefaultTransaction(buy), buy, tooMuch, sell));
            Assert.Empty(ModelController.CreateDbContext().ExchangeOfficeTransaction);

            controller.SaveTransaction(viewModel.Transaction, buy, viewModel.Transaction2, sell);

            Assert.Equal(new[] { 1, 2 }, ModelController.CreateDbContext().ExchangeOfficeTransaction.OrderBy(x => x.Code).Select(x => x.Code));
            // The balances are EUR 1000 + 100, USD 500 − 104, and RSD 100000 − 11484 + 11440 =
            // 99956.
            Assert.Equal((1100m, 396m, 99956m), (TestDb.Balance(1, "EUR"), TestDb.Balance(1, "USD"), TestDb.Balance(1, "RSD")));
        }

        /// <summary>
        /// A buy (2004) must take a rate from 116 up to just below 118, and a sale (2000) a rate
        /// above 116 up to 118. The EUR 900 buy fails because 900 × 116 less 1 % is 103356, over
        /// the RSD 100000 in the desk.
        /// </summary>
        [Theory]
        [InlineData(2004, "EUR", 0, 0, -1, "Морате унети позитиван износ за трансакцију!")]
        [InlineData(2004, "EUR", 10, 115, -1, "Курс не може бити мањи од откупног курса постављеног у курсној листи мењачнице!")]
        [InlineData(2004, "EUR", 10, 118, -1, "Курс мора бити мањи од продајног курса постављеног у курсној листи мењачнице!")]
        [InlineData(2000, "EUR", 10, 119, -1, "Курс не може бити већи од продајног курса постављеног у курсној листи мењачнице!")]
        [InlineData(2000, "EUR", 10, 116, -1, "Курс мора бити већи од откупног курса постављеног у курсној листи мењачнице!")]
        [InlineData(2004, "EUR", 10, 0, 2, "Провизија не може бити већа од откупне провизије постављене за текући радни дан!")]
        [InlineData(2000, "USD", 10, 0, 1, "Провизија не може бити већа од продајне провизије постављене за текући радни дан!")]
        [InlineData(2000, "EUR", 1001, 0, -1, "У благајни нема довољно тражене валуте. Тренутно стање благајне за валуту је:1000")]
        [InlineData(2004, "EUR", 900, 0, -1, "У благајни нема довољно динара. Тренутно стање благајне за динаре је:100000")]
        [InlineData(2000, "EUR", 500, 0, -1, "Морате унети податке о клијенту, зато што је износ трансакције већи од законског максимума за неауторизоване трансакције.")]
        public void RulesRefuseWithTheirMessage(int serviceID, string currency, double amount, double rate, double provisionPercent, string message)
        {
            TestDb.InstallOpenDay();

            // The rate is overridden only when it is nonzero, and the provision only when it is
            // not negative, so each row changes one input away from the day's defaults.
            Exception ex = Assert.ThrowsAny<Exception>(() => TestDb.Transact(serviceID, currency, (decimal)amount, x =>
            {
                if (rate != 0) x.ExchangeRate = (decimal)rate;
                if (provisionPercent >= 0) x.ProvisionPercentPreview = (decimal)provisionPercent;
            }));

            Assert.Equal(message, ex.Message);
            // A refusal leaves no transaction row.
            Assert.Empty(ModelController.CreateDbContext().ExchangeOfficeTransaction);
        }

        [Fact]
        public void ClientDataLetsTransactionAboveAuthorizationAmountThrough()
        {
            TestDb.InstallOpenDay();

            // The client row is linked to the transaction through x.ID. With it, the same EUR 500
            // sale that is refused in the rule rows above goes through.
            TestDb.Transact(2000, "EUR", 500m, x => x.ExchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient { ExchangeOfficeTransactionID = x.ID, ClientName = "Petar Petrovic", ClientDocumentCode = "123456" });

            Assert.Equal("Petar Petrovic", ModelController.CreateDbContext().ExchangeOfficeTransaction.Single().ExchangeOfficeTransactionClient.ClientName);
        }

        /// <summary>
        /// Only a USD amount of 50 or more is flagged. It passes once both the banknote serial and
        /// the client data are set, while a serial alone gives a different message under the same
        /// caption.
        /// </summary>
        [Theory]
        [InlineData("USD", 49, false, false, null)]
        [InlineData("EUR", 100, false, false, null)]
        [InlineData("USD", 50, false, false, "За доларске трансакције")]
        [InlineData("USD", 100, true, false, "Трансакцијa садржи информације")]
        [InlineData("USD", 100, true, true, null)]
        public void DollarSaleOfFiftyOrMoreWarnsWithoutBanknotesOrClient(string currency, double amount, bool banknote, bool client, string warning)
        {
            TestDb.InstallOpenDay();
            var param = TestDb.Param(2000, currency);
            var controller = new CurrencyExchangeController();
            ExchangeOfficeTransaction transaction = controller.CreateDefaultTransaction(param);
            transaction.CurrencyAmmountPreview = (decimal)amount;
            if (banknote) transaction.ExchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote { BanknoteSerialNumber = "AB123" };
            if (client) transaction.ExchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient { ClientName = "Petar" };

            ValidationWarning result = controller.ValidationTransactionWarning(transaction, param);

            Assert.Equal(warning == null, result.IsValid);
            if (warning != null)
            {
                Assert.Equal("Апоени од 50 и 100 долара", result.ValidationCaption);
                // StartsWith is used because the messages go on past the part checked.
                Assert.StartsWith(warning, result.ValidationMessage);
            }
        }

        [Fact]
        public void StornoReversesBalancesAndMarksTransaction()
        {
            TestDb.InstallOpenDay();
            ExchangeOfficeTransaction transaction = TestDb.Transact(2004, "EUR", 100m);

            // Storno takes the transaction's ID and the same service parameters that were used to
            // create it.
            new CurrencyExchangeController().StornoTransaction(transaction.ID, new ExchangeOfficeTransactionStorno { StornoDate = DateTime.Now, StornoDescription = "Pogresan iznos" }, TestDb.Param(2004, "EUR"));

            ExchangeOfficeTransaction stored = ModelController.CreateDbContext().ExchangeOfficeTransaction.Single();
            // Status 9 marks the stornoed transaction, which keeps its row and its storno
            // description.
            Assert.Equal((9, "Pogresan iznos"), (stored.ExchangeOfficeTransactionStatusID, stored.ExchangeOfficeTransactionStorno.StornoDescription));
            // The buy had moved EUR 100 in and RSD 11484 out, and both balances return to their
            // opening values.
            Assert.Equal((1000m, 100000m), (TestDb.Balance(1, "EUR"), TestDb.Balance(1, "RSD")));
        }
    }
}
