/*
 * Tests the receipt text ReceiptController builds for a buy, its copy and its storno, and for cash
 * movements with and without a bank rate, then the exact bytes Print writes to the printer port.
 * Each test opens today's day with TestDb and makes its transaction through TestDb.Transact.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    public class ReceiptTests
    {
        /// <summary>
        /// A new context each time, so values, including a storno saved later, are read from the
        /// database; gives null when no row has the ID.
        /// </summary>
        private static ExchangeOfficeTransaction Load(Guid id)
        {
            return ModelController.CreateDbContext().ExchangeOfficeTransaction.SingleOrDefault(x => x.ID == id);
        }

        [Fact]
        public void ReceiptOfBuyCopyAndStornoHoldTheirValues()
        {
            TestDb.InstallOpenDay();
            ExchangeOfficeTransaction buy = Load(TestDb.Transact(2004, "EUR", 100m, x =>
            {
                x.ExchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient { ClientName = "Petar", ClientDocumentCode = "123456" };
                x.ExchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote { BanknoteSerialNumber = "AB123 CD456" };
            }).ID);

            const string rule = "---------------------------------";
            // The whole receipt is fixed line by line: 100 EUR at 116 gives 11600, provision 1.00%
            // gives 116 and the total 11600 − 116 = 11484; the date and percent are formatted with
            // the current culture on both sides.
            Assert.Equal(string.Join(Environment.NewLine, rule, "Menjac doo", "Ovl. menjac: 77", "PIB: 100200300", "Menjacko mesto: 1234", "Menjacnica 1", "Glavna 1", "Beograd", "Tel: 011 123",
                rule, "POTVRDA BR. 1", "Datum: " + buy.TransactionDate, "Usluga: 2004 Otkup efektive", "Valuta: EUR", "Iznos valute: 100", "Kurs: 116", "Protivvrednost: 11600",
                "Provizija %: " + 1.00m, "Provizija: 116", "Ukupno: 11484", "Blagajnik: Pera", "Serijski brojevi novcanica:", "AB123 CD456", "Klijent: Petar", "Dokument: 123456", rule),
                ReceiptController.GetReceiptContent(buy, false, null));

            // Only NameAscii is set: the copy names this employee as cashier in place of the one
            // who made the transaction.
            var mika = new ExchangeOfficeEmployee { NameAscii = "Mika" };
            string copy = ReceiptController.GetReceiptContent(buy, true, mika);
            // A copy marks itself right after the cashier line and has no storno mark while the
            // transaction stands.
            Assert.Contains(Environment.NewLine + "Blagajnik: Mika" + Environment.NewLine + "*** KOPIJA POTVRDE ***" + Environment.NewLine, copy);
            Assert.DoesNotContain("STORNIRANO", copy);

            DateTime stornoDate = new DateTime(2026, 12, 1, 10, 30, 0);
            // StornoTransaction cancels the buy; the receipt is then built from a reloaded
            // transaction so it sees the storno.
            new CurrencyExchangeController().StornoTransaction(buy.ID, new ExchangeOfficeTransactionStorno { StornoDate = stornoDate, StornoDescription = "Greska" }, TestDb.Param(2004, "EUR"));
            string storno = ReceiptController.GetReceiptContent(Load(buy.ID), true, mika);
            // On a cancelled copy the two marks, the storno date and the reason come in this order
            // before the banknote serial list.
            Assert.Contains(string.Join(Environment.NewLine, "*** KOPIJA POTVRDE ***", "*** STORNIRANO ***", "Storno: " + stornoDate, "Razlog: Greska", "Serijski brojevi novcanica:"), storno);
            Assert.DoesNotContain("#", storno);
        }

        // A cash movement with a bank in foreign currency shows the bank's rate; otherwise its
        // line goes.
        [Theory]
        [InlineData(1020, "EUR", 117, "Iznos: 30\n   Kurs u banci: 117\nBlagajnik: Pera")]
        [InlineData(1010, "RSD", 0, "Iznos: 30\nBlagajnik: Pera")]
        public void CashMovementReceiptShowsBankRateOnlyForBankInForeignCurrency(int serviceID, string currency, double rate, string lines)
        {
            TestDb.InstallOpenDay();
            // The rate arrives as double because decimal constants cannot be attribute arguments;
            // the cast gives back 117 or 0.
            ExchangeOfficeTransaction transaction = Load(TestDb.Transact(serviceID, currency, 30m, x => x.ExchangeRate = (decimal)rate).ID);

            string receipt = ReceiptController.GetReceiptContent(transaction, false, null);

            // The expected lines are written with \n and turned into the platform's line breaks,
            // so the check holds on any OS.
            Assert.Contains(lines.Replace("\n", Environment.NewLine), receipt);
            Assert.DoesNotContain("#", receipt);
        }

        [Fact]
        public void PrintingWritesReceiptWithClosingSequenceToPort()
        {
            TestDb.InstallOpenDay();
            ExchangeOfficeTransaction buy = Load(TestDb.Transact(2004, "EUR", 100m).ID);
            // The port is a file in the base directory, created empty so the printed bytes can be
            // read back exactly.
            string port = Path.Combine(FileSystemPathController.BaseDirPath, "LPT1");
            File.WriteAllText(port, string.Empty);
            AppSpace.AppLocalSetting.LptPrinter.Port = port;

            ReceiptController.Print(buy);

            // Print writes the receipt, then nine lines of one space each, then ESC followed by
            // 'i', all as ASCII bytes.
            string expected = ReceiptController.GetReceiptContent(buy, false, null) + string.Concat(Enumerable.Repeat(" " + Environment.NewLine, 9)) + "\u001bi";
            Assert.Equal(Encoding.ASCII.GetBytes(expected), File.ReadAllBytes(port));

            // LPT9 is never created, so Print must fail with a message that starts with the
            // printing error text.
            AppSpace.AppLocalSetting.LptPrinter.Port = Path.Combine(FileSystemPathController.BaseDirPath, "LPT9");
            Assert.StartsWith("Догодила се грешка при штампању рачуна.", Assert.ThrowsAny<Exception>(() => ReceiptController.Print(buy)).Message);
        }
    }
}
