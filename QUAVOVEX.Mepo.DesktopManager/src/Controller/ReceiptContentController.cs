/*
 * Builds a plain-text receipt for one exchange-office transaction from text templates that are
 * embedded as assembly resources. GetReceiptContent validates the office and licence fields and
 * picks a main body by the service TypeID. It joins a header, that body and optional copy, storno,
 * banknote and client sections, with each piece filled in by token replacement, and places the
 * result between two dashed rules. The two main bodies are cached in static fields by Init, while
 * the sub-templates are read from resources on every call.
 */
using QUAVOVEX.Db.Mepo;
using System;
using System.IO;
using System.Windows;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class ReceiptContentController
    {
        #region Static variables

        /// <summary>
        /// These fields are null until Init loads them, and they then keep the template text for
        /// the rest of the process.
        /// </summary>
        static string OtkupProdajaZamenaTemplate;
        static string UlazIzlazTemplate;

        #endregion

        #region Static methods

        /// <summary>
        /// Each field is loaded separately and only while it is null. If a resource is missing, the
        /// read throws, the field stays null and the next call tries again.
        /// </summary>
        static internal void Init()
        {
            if (OtkupProdajaZamenaTemplate == null)
            {
                OtkupProdajaZamenaTemplate = GetReceiptTemplateByName("OtkupProdajaZamena.txt");
            }

            if (UlazIzlazTemplate == null)
            {
                UlazIzlazTemplate = GetReceiptTemplateByName("UlazIzlaz.txt");
            }
        }

        static internal string GetReceiptContent(ExchangeOffice eo, ExchangeOfficeSoftwareLicence eosl, ExchangeOfficeEmployee employee, ExchangeOfficeTransaction eoTrans, bool isCopy)
        {
            Init();

            // A non-null result is the joined list of missing-field messages, and it is thrown as
            // a plain Exception carrying that text.
            string validationResult = ValidateParams(eo, eosl, employee);
            if (validationResult != null)
            {
                throw new Exception(validationResult);
            }

            string receiptFull = "---------------------------------" + Environment.NewLine;

            // TypeID 30, 40 or 50 uses the OtkupProdajaZamena body and can add a client section.
            // TypeID 10 or 20 uses the UlazIzlaz body and never adds a client section. Any other
            // TypeID produces only the two dashed rules. Example: TypeID 20 with a storno and no
            // banknote gives rule, header, body, storno, rule.
            if (eoTrans.ExchangeOfficeService.TypeID == 30 ||
                eoTrans.ExchangeOfficeService.TypeID == 40 ||
                eoTrans.ExchangeOfficeService.TypeID == 50)
            {
                // Sub-templates are not cached, so each one is read again from the assembly on
                // every receipt.
                string subTemplateHeader = GetReceiptTemplateByName("SubTemplate.Header.txt");
                string receiptHeader = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateHeader);
                receiptFull += (receiptHeader + Environment.NewLine);

                string receiptBody = OtkupProdajaZamenaTemplate;
                string receipt = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, receiptBody);
                receiptFull += (receipt + Environment.NewLine);

                if (isCopy)
                {
                    string subTemplateCopy = GetReceiptTemplateByName("SubTemplate.KopijaPotvrde.txt");
                    string receiptCopy = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateCopy);
                    receiptFull += (receiptCopy + Environment.NewLine);
                }

                // The sections are always appended in this order: header, body, copy, storno,
                // banknote, client. Each section ends with a newline.
                if (eoTrans.ExchangeOfficeTransactionStorno != null)
                {
                    string subTemplateStorno = GetReceiptTemplateByName("SubTemplate.Storno.txt");
                    string receiptStorno = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateStorno);
                    receiptFull += (receiptStorno + Environment.NewLine);
                }

                if (eoTrans.ExchangeOfficeTransactionBanknote != null)
                {
                    string subTemplateBanknote = GetReceiptTemplateByName("SubTemplate.Banknote.txt");
                    string receiptBanknote = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateBanknote);
                    receiptFull += (receiptBanknote + Environment.NewLine);
                }

                // Only this branch has a client section, so client data on a type 10 or 20
                // transaction does not appear on the receipt.
                if (eoTrans.ExchangeOfficeTransactionClient != null)
                {
                    string subTemplateClient = GetReceiptTemplateByName("SubTemplate.Client.txt");
                    string receiptClient = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateClient);
                    receiptFull += (receiptClient + Environment.NewLine);
                }
            }

            if (eoTrans.ExchangeOfficeService.TypeID == 10 ||
                eoTrans.ExchangeOfficeService.TypeID == 20)
            {
                string subTemplateHeader = GetReceiptTemplateByName("SubTemplate.Header.txt");
                string receiptHeader = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateHeader);
                receiptFull += (receiptHeader + Environment.NewLine);

                string receiptBody = UlazIzlazTemplate;
                string receipt = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, receiptBody);
                receiptFull += (receipt + Environment.NewLine);

                if (isCopy)
                {
                    string subTemplateCopy = GetReceiptTemplateByName("SubTemplate.KopijaPotvrde.txt");
                    string receiptCopy = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateCopy);
                    receiptFull += (receiptCopy + Environment.NewLine);
                }

                if (eoTrans.ExchangeOfficeTransactionStorno != null)
                {
                    string subTemplateStorno = GetReceiptTemplateByName("SubTemplate.Storno.txt");
                    string receiptStorno = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateStorno);
                    receiptFull += (receiptStorno + Environment.NewLine);
                }

                if (eoTrans.ExchangeOfficeTransactionBanknote != null)
                {
                    string subTemplateBanknote = GetReceiptTemplateByName("SubTemplate.Banknote.txt");
                    string receiptBanknote = GetReceiptContentByTemplate(eo, eosl, employee, eoTrans, isCopy, subTemplateBanknote);
                    receiptFull += (receiptBanknote + Environment.NewLine);
                }
            }

            // The closing rule has no trailing newline.
            receiptFull += "---------------------------------";

            return receiptFull;
        }

        /// <summary>
        /// Adds one message line for each missing field and returns null when nothing is missing,
        /// so callers test for null rather than for an empty string. An office Code of 0 counts as
        /// undefined.
        /// </summary>
        static internal string ValidateParams(ExchangeOffice eo, ExchangeOfficeSoftwareLicence eosl, ExchangeOfficeEmployee employee)
        {
            string retVal = string.Empty;

            // These checks cover the fields that GetReceiptContentByTemplate calls ToString on
            // without a null guard. Only Code is nullable here, so the others are tested for null.
            if (!eo.LegalEntityExchangeMarket.Code.HasValue)
            {
                retVal += "Поље Шифра овл. мењача није дефинисано." + Environment.NewLine;
            }

            if (eosl.ExchangeOfficeSoftwareLicenceParam.LegalEntityName == null)
            {
                retVal += "Поље Назив овл. мењача није дефинисано." + Environment.NewLine;
            }

            if (eo.LegalEntityExchangeMarket.TaxID == null)
            {
                retVal += "Поље Порески број није дефинисано." + Environment.NewLine;
            }

            if (eo.Code == 0)
            {
                retVal += "Поље Шифра мењ. места није дефинисано." + Environment.NewLine;
            }

            if (eosl.ExchangeOfficeSoftwareLicenceParam.LocationName == null)
            {
                retVal += "Поље Назив мењ. места није дефинисано." + Environment.NewLine;
            }

            if (eosl.ExchangeOfficeSoftwareLicenceParam.LocationAddress == null)
            {
                retVal += "Поље Адреса мењ. места није дефинисано." + Environment.NewLine;
            }

            if (eosl.ExchangeOfficeSoftwareLicenceParam.LocationCity == null)
            {
                retVal += "Поље Град мењ. места није дефинисано." + Environment.NewLine;
            }

            if (eo.Phone == null)
            {
                retVal += "Поље Телефон није дефинисано." + Environment.NewLine;
            }

            // An empty result is turned into null so that callers only need a single null test.
            if (retVal == string.Empty)
            {
                return null;
            }

            return retVal;
        }

        /// <summary>
        /// The isCopy argument is not read. The placeholders are #NAME# tokens and each is
        /// replaced everywhere it appears. A token with no matching value, such as the banknote
        /// token when there is no banknote, stays in the output as literal text.
        /// </summary>
        static internal string GetReceiptContentByTemplate(ExchangeOffice eo, ExchangeOfficeSoftwareLicence eosl, ExchangeOfficeEmployee employee, ExchangeOfficeTransaction eoTrans, bool isCopy, string template)
        {
            // Order does not matter among these replacements because every token ends with '#'.
            // For example, #BASE_CURRENCY_AMMOUNT# cannot match inside
            // #BASE_CURRENCY_AMMOUNT_FINAL#, because the character after AMMOUNT there is '_'.
            string content = template;

            content = content.Replace("#EXCHANGE_MARKET_ENTITY_CODE#", eo.LegalEntityExchangeMarket.Code.ToString());
            content = content.Replace("#EXCHANGE_MARKET_ENTITY_NAME#", eosl.ExchangeOfficeSoftwareLicenceParam.LegalEntityName.ToString());
            content = content.Replace("#EXCHANGE_MARKET_ENTITY_TAX_ID#", eo.LegalEntityExchangeMarket.TaxID.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_CODE#", eo.Code.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_NAME#", eosl.ExchangeOfficeSoftwareLicenceParam.LocationName.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_ADDRESS#", eosl.ExchangeOfficeSoftwareLicenceParam.LocationAddress.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_CITY#", eosl.ExchangeOfficeSoftwareLicenceParam.LocationCity.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_PHONE#", eo.Phone.ToString());

            content = content.Replace("#EXCHANGE_OFFICE_EMPLOYEE_NAME#", employee.NameAscii.ToString());

            content = content.Replace("#TRANSACTION_DATE#", eoTrans.TransactionDate.ToString());
            content = content.Replace("#TRANSACTION_CODE#", eoTrans.Code.ToString());
            content = content.Replace("#EXCHANGE_OFFICE_SERVICE_NAME#", eoTrans.ExchangeOfficeService.NameAscii.ToString());
            // The service-code token is filled with the service's ID.
            content = content.Replace("#EXCHANGE_OFFICE_SERVICE_CODE#", eoTrans.ExchangeOfficeService.ID.ToString());
            content = content.Replace("#CURRENCY_CODE_ALFA_CHAR#", eoTrans.Currency.CurrencyCodeAlfaChar.ToString());
            content = content.Replace("#CURRENCY_AMMOUNT#", eoTrans.CurrencyAmmount.ToString());
            content = content.Replace("#EXCHANGE_RATE#", eoTrans.ExchangeRate.ToString());
            content = content.Replace("#PROVISION_PERCENT#", eoTrans.ProvisionPercentPreview.ToString());
            content = content.Replace("#PROVISION_AMMOUNT#", eoTrans.ProvisionAmmount.ToString());
            content = content.Replace("#BASE_CURRENCY_AMMOUNT#", eoTrans.BaseCurrencyAmmount.ToString());
            content = content.Replace("#BASE_CURRENCY_AMMOUNT_FINAL#", eoTrans.BaseCurrencyAmmountFinal.ToString());

            if (eoTrans.ExchangeOfficeTransactionBanknote != null)
            {
                // The serial number is inserted directly, without ToString.
                content = content.Replace("#TRANSACTION_BANKNOTE_SERIAL_NUMBER#", eoTrans.ExchangeOfficeTransactionBanknote.BanknoteSerialNumber);
            }

            if (eoTrans.ExchangeOfficeTransactionClient != null)
            {
                content = content.Replace("#TRANSACTION_CLIENT_NAME#", eoTrans.ExchangeOfficeTransactionClient.ClientName.ToString());
                content = content.Replace("#TRANSACTION_CLIENT_DOCUMENT_CODE#", eoTrans.ExchangeOfficeTransactionClient.ClientDocumentCode.ToString());
            }

            if (eoTrans.ExchangeOfficeTransactionStorno != null)
            {
                content = content.Replace("#TRANSACTION_STORNO_DATE#", eoTrans.ExchangeOfficeTransactionStorno.StornoDate.ToString());
                content = content.Replace("#TRANSACTION_STORNO_DESCRIPTION#", eoTrans.ExchangeOfficeTransactionStorno.StornoDescription.ToString());
            }

            // When the rate is shown, the token becomes a labelled line that repeats ExchangeRate.
            if (IsShowExchangeRateInBank(eoTrans))
            {
                content = content.Replace("#EXCHANGE_RATE_IN_BANK#", "   Kurs u banci: " + eoTrans.ExchangeRate.ToString());
            }
            else
            {
                // Otherwise the token is removed together with the Environment.NewLine after it,
                // so no blank line is left. This matches only when the template's line ending
                // equals Environment.NewLine. If it does not, the token text stays in the output.
                content = content.Replace("#EXCHANGE_RATE_IN_BANK#" + Environment.NewLine, string.Empty);
            }

            return content;
        }

        /// <summary>
        /// Returns true for TypeID 10 or 20 when TypeClientID is 200 and the currency differs from
        /// AppSpace.BaseCurrency. Example: TypeID 20, TypeClientID 200 and a non-base currency give
        /// true, while the same transaction in the base currency gives false.
        /// </summary>
        static bool IsShowExchangeRateInBank(ExchangeOfficeTransaction eoTrans)
        {
            if (eoTrans.ExchangeOfficeService.TypeID == 20 &&
                eoTrans.ExchangeOfficeService.TypeClientID == 200 &&
                eoTrans.CurrencyID != AppSpace.BaseCurrency.ID)
            {
                return true;
            }

            if (eoTrans.ExchangeOfficeService.TypeID == 10 &&
                eoTrans.ExchangeOfficeService.TypeClientID == 200 &&
                eoTrans.CurrencyID != AppSpace.BaseCurrency.ID)
            {
                return true;
            }

            return false;
        }

        static string GetReceiptTemplateByName(string templateName)
        {
            // The resource name is the fixed folder prefix followed by the file name, so a
            // template must be embedded under that folder with exactly this name.
            string resourceName = "QUAVOVEX.Mepo.DesktopManager.Resource.RacunTemplate." + templateName;

            return GetTextFromResources(resourceName);
        }

        static internal string GetTextFromResources(string resourceName)
        {
            // GetManifestResourceStream returns null for an unknown name, which makes the
            // StreamReader constructor throw ArgumentNullException.
            using (Stream str = typeof(ReceiptContentController).Assembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader sr = new StreamReader(str))
                {
                    return sr.ReadToEnd();
                }
            }
        }
        #endregion
    }
}
