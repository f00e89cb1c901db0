/*
 * Prints transaction receipts to an LPT printer. The receipt text is built by
 * ReceiptContentController from the office, licence and employee held in AppSpace. Blank lines and
 * a closing control sequence are appended, and the text is sent to the port set in
 * AppSpace.AppLocalSetting through ReceiptPrinterController. A failure in either stage is rethrown
 * as a new exception whose fixed prefix is followed by the original message.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.Linq;
    using QUAVOVEX.Db.Mepo;

    public class ReceiptController
    {
        internal static void Print(ExchangeOfficeTransaction transaction)
        {
            // Prints an original receipt. The employee argument is null because an original always
            // uses the current AppSpace employee.
            Print(transaction, false, null);
        }

        internal static void Print(ExchangeOfficeTransaction transaction, bool isCopy, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            string receiptContent = GetReceiptContent(transaction, isCopy, exchangeOfficeEmployee);

            try
            {
                PrintToPort(AppSpace.AppLocalSetting.LptPrinter.Port, receiptContent);
            }
            catch (Exception ex)
            {
                // Only the original message text is carried over, appended to the fixed prefix.
                // The original exception object is not attached to the new one.
                throw new Exception("Догодила се грешка при штампању рачуна."+ex.Message);
            }
        }

        internal static string GetReceiptContent(ExchangeOfficeTransaction transaction, bool isCopy, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            try
            {
                ExchangeOffice exchangeOffice = AppSpace.ExchangeOffice;

                ExchangeOfficeSoftwareLicence exchangeOfficeSoftwareLicence = AppSpace.ExchangeOfficeSoftwareLicence;
                ExchangeOfficeEmployee eoEmployee = null;

                // A copy shows the employee the caller passes in. An original ignores that
                // argument and shows the employee currently held in AppSpace.
                if (isCopy)
                {
                    eoEmployee = exchangeOfficeEmployee;
                }
                else
                {
                    eoEmployee = AppSpace.ExchangeOfficeEmployee;
                }

                return ReceiptContentController.GetReceiptContent(exchangeOffice,
                    exchangeOfficeSoftwareLicence,
                    eoEmployee,
                    transaction,
                    isCopy);
            }
            catch(Exception ex)
            {
                throw new Exception("Догодила се грешка при припреми рачуна за штампање.\r\n"+ex.Message);
            }
        }

        internal static void PrintToPort(string lptPort, string receiptText)
        {
            // Builds the text sent to the port: the receipt, then nine lines that each hold a
            // single space, then the end sequence.
            string content = string.Empty;

            content += receiptText;

            //add aditional empty lines to be able to tear paper from the printer
            content += " " + Environment.NewLine; //1 line
            content += " " + Environment.NewLine; //2 lines
            content += " " + Environment.NewLine; //3 lines
            content += " " + Environment.NewLine; //4 lines
            content += " " + Environment.NewLine; //5 lines
            content += " " + Environment.NewLine; //6 lines
            content += " " + Environment.NewLine; //7 lines
            content += " " + Environment.NewLine; //8 lines
            content += " " + Environment.NewLine; //9 lines

            // GetEndSequence's two characters, code 27 followed by 'i', are always the last thing
            // sent, after all the padding lines.
            content += GetEndSequence();

            ReceiptPrinterController.PrintToPort(lptPort, content);
        }

        private static string GetCutPaperSequence()
        {
            return new string(new char[] { (char)29, 'V', 'B', (char)3 });
        }

        private static string GetEndSequence()
        {
            return new string(new char[] { (char)27, 'i' });
        }
    }
}
