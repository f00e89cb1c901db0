/*
 * Static checks on exchange-office data, each returning true when valid and giving error text
 * through an out string. The work-day check stops at the first failed rule. The list checks go
 * through every item, add one line per failed rule to errorMessage and keep going, so the caller
 * gets all problems at once. The two checks that take currencyList look up each item's currency by
 * ID. Limits stored as fractions are shown in messages multiplied by 100 as percentages.
 */
using QUAVOVEX.Db.Mepo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class ValidationHelper
    {

        /// <summary>
        /// Метода враћа да ли је радни дан активан и да је исти за текући датум
        /// </summary>
        /// <param name="exchangeOfficeWorkDay">Радни дан пуномоћника</param>
        /// <param name="errorMessage">Текст грешке ако није испуњен услов</param>
        /// <returns>Да ли се може извршити операција импорта</returns>
        public static bool ValidateIsCanExecuteImportData(ExchangeOfficeWorkDay exchangeOfficeWorkDay, out string errorMessage)
        {
            // The out parameter must be set on every path, and on success it stays empty.
            errorMessage = string.Empty;

            // The status is compared with the enum value cast to int. A day that is not open fails
            // here before the date is checked, so it gets only this message.
            if (exchangeOfficeWorkDay.StatusID != (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                errorMessage = "Операција може бити извршена само за активан радни дан.";
                return false;
            }

            // A day that is still open but is not the current date in the required time zone, such
            // as yesterday's unclosed day, fails here.
            if (TimeController.GetCurrentDateInRequiredTimeZone() != exchangeOfficeWorkDay.Date)
            {
                errorMessage = "Операција може бити извршена само за текући радни дан, који је активан.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Метода провјерава да курсеви нису негативни и да куповни курс није већи од продајног.
        /// </summary>
        public static bool ValidateExchangeOfficeExchangeRateList(List<ExchangeOfficeExchangeRate> list, out string errorMessage)
        {
            // An empty list returns true with an empty message.
            var isValid = true;
            errorMessage = string.Empty;
          
            foreach (var item in list)
            {
                // The two rules are checked separately, so one item can add two lines. For
                // example, buying -1 and selling -2 is negative and also has buying above selling.
                if (item.BuyingRate < 0 || item.SellingRate < 0)
                {
                    isValid = false;
                    errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Курсеви не смеју бити негативни." + Environment.NewLine;
                }

                // Equal rates pass; buying 117.0 with selling 117.0 adds nothing.
                if (item.BuyingRate > item.SellingRate)
                {
                    isValid = false;
                    errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Куповни курс не сме бити већи од продајног курса." + Environment.NewLine;
                }

            }

            return isValid;
        }

        public static bool ValidateExchangeOfficeExchangeRateListByParams(List<ExchangeOfficeExchangeRate> list, List<Currency> currencyList, List<ExchangeRate> exchangeRateList, out string errorMessage)
        {
            // Used only to format fractional limits, so 0.02 is shown as "2 %".
            int percentConst = 100;

            var isValid = true;
            errorMessage = string.Empty;

            foreach (var item in list)
            {

                // SingleOrDefault throws if two currencies share the ID. If none match, currency
                // is null and the next property access throws.
                var currency = currencyList.SingleOrDefault(x => x.ID == item.CurrencyID);

                ExchangeRate exchangeRate = null;
                // If exchangeRateList is null, every limit that is set fails, because there is no
                // middle rate to compare against.
                if (exchangeRateList != null)
                {
                    exchangeRate = exchangeRateList.SingleOrDefault(x => x.CurrencyID == item.CurrencyID);
                }

                // A null limit means the buying rate has no lower bound.
                if (currency.OtkupExchangeRatePercentMax != null)
                {
                    var procenat = (currency.OtkupExchangeRatePercentMax * percentConst) + " %";

                    // A limit with no middle rate fails with the same message as an out-of-range
                    // rate.
                    if (exchangeRate == null)
                    {
                        errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Куповни курс може да одступа од средњег курса НБС за " + procenat + "." + Environment.NewLine;
                        isValid = false;
                    }
                    else
                    {
                        // Lower bound is middle × (1 − max). With middle 117.20 and max 0.01 the
                        // bound is 116.028, so a buying rate of 116.00 fails and 116.10 passes. A
                        // buying rate above the middle rate is not checked here.
                        if (item.BuyingRate < exchangeRate.MiddleRate - (exchangeRate.MiddleRate * currency.OtkupExchangeRatePercentMax))
                        {
                            errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Куповни курс може да одступа од средњег курса НБС за " + procenat + "." + Environment.NewLine;
                            isValid = false;
                        }
                    }

                }

                if (currency.ProdajaExchangeRatePercentMax != null)
                {
                    var procenat = (currency.ProdajaExchangeRatePercentMax * percentConst) + " %";

                    if (exchangeRate == null)
                    {
                        errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Продајни курс може да одступа од средњег курса НБС за " + procenat + "." + Environment.NewLine;
                        isValid = false;
                    }
                    else
                    {
                        // Upper bound is middle × (1 + max). With middle 117.20 and max 0.01 the
                        // bound is 118.372, so a selling rate of 118.40 fails.
                        if (item.SellingRate > exchangeRate.MiddleRate + (exchangeRate.MiddleRate * currency.ProdajaExchangeRatePercentMax))
                        {
                            errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Продајни курс може да одступа од средњег курса НБС за " + procenat + "." + Environment.NewLine;
                            isValid = false;
                        }
                    }
                }

            }

            return isValid;
        }



        /// <summary>
        /// Метида валидира да ли је задовољен услов од максимума дозвољене провизије за задату валуту
        /// </summary>
        /// <param name="list">Листа провизија које се провјеравају</param>
        /// <param name="currencyList">Листа валута</param>
        /// <param name="errorMessage">Порука грешке, уколико се пронађе да је неко одступање</param>
        /// <returns>Да ли је испуњен услов</returns>
        public static bool ValidateExchangeOfficeProvisionList(List<ExchangeOfficeProvision> list, List<Currency> currencyList, out string errorMessage)
        {
            int percentConst = 100;

            var isValid = true;
            errorMessage = string.Empty;

            foreach (var item in list)
            {


                // Adds one line however many of the four fields are negative. OtkupOstecene and
                // OtkupVanOpticajne are checked only for sign, not against a maximum.
                if (item.Otkup < 0 || item.OtkupOstecene < 0 || item.OtkupVanOpticajne < 0 || item.Prodaja < 0)
                {
                    errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Провизија је мања од нуле." + Environment.NewLine;
                    isValid = false;
                }


                var currency = currencyList.SingleOrDefault(x => x.ID == item.CurrencyID);

                if (currency.OtkupProvisionPercentMax != null)
                {
                    // The provision is compared with the limit in the same fractional units. With
                    // a limit of 0.015, an Otkup of 0.02 fails and the message shows 1.5 %. A
                    // value equal to the limit passes.
                    if (item.Otkup > currency.OtkupProvisionPercentMax && currency.OtkupProvisionPercentMax != null)
                    {
                        var procenat = (currency.OtkupProvisionPercentMax * percentConst) + " %";
                        errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Откупна провизија не сме бити већа од " + procenat + "." + Environment.NewLine;
                        isValid = false;
                    }
                }

                if (currency.ProdajaProvisionPercentMax != null)
                {
                    // Same rule for selling: a Prodaja equal to ProdajaProvisionPercentMax passes.
                    if (item.Prodaja > currency.ProdajaProvisionPercentMax)
                    {
                        var procenat = (currency.ProdajaProvisionPercentMax * percentConst) + " %";
                        errorMessage = errorMessage + item.Currency.CurrencyCodeAlfaChar + ": Продајна провизија не сме бити већа од " + procenat + "." + Environment.NewLine;
                        isValid = false;
                    }
                }
            }

            return isValid;
        }
    }
}
