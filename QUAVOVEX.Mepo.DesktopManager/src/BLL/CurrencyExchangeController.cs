/*
 * Builds, prices, validates, books and reverses (storno) exchange-office transactions against
 * cash-desk balances kept per work day and employee. A caller first gets a zero-amount transaction
 * from CreateDefaultTransaction, fills in CurrencyAmmount, and calls PrepareTransactionParams to
 * derive the base-currency and provision amounts. It then calls ValidationTransactionWarning and
 * ValidateTransaction, which read those derived amounts, and finally SaveTransaction, which moves
 * amounts between cash-desk items and assigns a per-day, per-employee Code. Lookups for rates,
 * provisions, cash-desk state and the day's rate extremes use the shared db context. The save and
 * storno paths each open their own context and persist only if no step throws.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    /// <summary>
    /// Behaviour branches on ExchangeOfficeService.TypeID (10, 20, 30, 40, 50) and on the service's
    /// cash-desk type. Type 30 reads BuyingRate and type 40 reads SellingRate from the work day's
    /// rate list.
    /// </summary>
    public class CurrencyExchangeController
    {
        /// <summary>
        /// Long-lived context created once per controller instance. Every private lookup helper
        /// below queries through it, while the save and storno paths use fresh contexts of their
        /// own.
        /// </summary>
        protected CurrencyExchangeClientDbContext db;
        
        /// <summary>
        /// Assigns the shared db context, so every lookup helper depends on this constructor having
        /// run.
        /// </summary>
        public CurrencyExchangeController()
        {
            db = ModelController.CreateDbContext();
        }

        /// <summary>
        /// Returns an unsaved transaction with the rate and provision percent filled in and all
        /// amounts at zero. Nothing is added to any context, so the caller must set CurrencyAmmount
        /// and call PrepareTransactionParams before validating or saving.
        /// </summary>
        public ExchangeOfficeTransaction CreateDefaultTransaction(CurrencyExchangeControllerParam param)

        {
            
            DateTime currentTime = TimeController.GetCurrentTimeInRequiredTimeZone();

            // A separate context from the shared db field. The ExchangeOfficeService and Currency
            // navigations below are loaded from it.
            CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();

            ExchangeOfficeExchangeRate exchangeRate = null;

            ExchangeOfficeProvision provision = null;
            
            // Central-bank-rate currencies skip both lookups, which leaves exchangeRate and
            // provision null. The two helpers below then return zero for both the rate and the
            // provision percent.
            if (param.Currency.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate)
            {
                // SingleOrDefault returns null when the work day's rate list has no rate for the
                // currency, which leads to the throw below. It throws instead if more than one
                // rate matches.
                exchangeRate = dbContext.ExchangeOfficeExchangeRate
                .SingleOrDefault(x => x.CurrencyID == param.Currency.ID &&
                    (
                       x.ExchangeOfficeExchangeRateList.ExchangeOfficeWorkDay.ID == param.ExchangeOfficeWorkDay.ID)
                    );

                if (exchangeRate == null)
                {
                    throw new Exception("Не постоји курс у курсној листи мењачког места за изабрану валуту. Поставите курс у курсној листи мењачког места.");
                }

                // Same rule as the rate lookup: there must be exactly one provision row for this
                // currency in the work day's provision list, otherwise an exception is raised.
                provision = dbContext.ExchangeOfficeProvision
                 .SingleOrDefault(x => x.CurrencyID == param.Currency.ID &&
                     (
                        x.ExchangeOfficeProvisionList.ExchangeOfficeWorkDay.ID == param.ExchangeOfficeWorkDay.ID)
                     );

                if (provision == null)
                {
                    throw new Exception("Не постоји провизија у листи провизија мењачког места места за изабрану валуту. Поставите провизију у листи провизија мењачког места.");
                }
            }


            
            
            decimal exchangeRateValue = this.GetExchangeRateForTransaction(exchangeRate, param);

            decimal provisionValue = this.GetProvisionForTransaction(provision, param);

            // ExchangeOfficeTransactionStatusID 0 marks an active transaction.
            // GetMaxOtkupExchangeRate and GetMinProdajaExchangeRate only consider status 0, and
            // StornoTransaction changes it to 9.
            ExchangeOfficeTransaction newTransaction = new ExchangeOfficeTransaction
            {
                ID = Guid.NewGuid(),
                ExchangeOfficeWorkDayID = param.ExchangeOfficeWorkDay.ID,
                ExchangeOfficeEmployeeID = param.ExchangeOfficeEmployee.ID,
                ExchangeOfficeServiceID = param.ExchangeOfficeService.ID,
                ExchangeOfficeService = dbContext.ExchangeOfficeService.SingleOrDefault(x => x.ID == param.ExchangeOfficeService.ID),
                TransactionDate = currentTime,
                CurrencyID = param.Currency.ID,
                Currency = dbContext.Currency.SingleOrDefault(x => x.ID == param.Currency.ID),
                CurrencyAmmount = Decimal.Zero,
                ExchangeRate = exchangeRateValue,
                ProvisionPercent = provisionValue,
                ProvisionAmmount = Decimal.Zero,
                BaseCurrencyAmmount = Decimal.Zero,
                BaseCurrencyAmmountFinal = Decimal.Zero,
                ExchangeOfficeTransactionStatusID  = 0
            };

            return newTransaction;
        }

        /// <summary>
        /// Chooses the list rate by service type: BuyingRate for 30, SellingRate for 40 and 50. Any
        /// other type, or a null rate row, gives zero. BuyingRate and SellingRate are nullable, and
        /// .Value throws if the chosen one is unset.
        /// </summary>
        private decimal GetExchangeRateForTransaction(ExchangeOfficeExchangeRate exchangeRate, CurrencyExchangeControllerParam param)
        {
            decimal toReturn;
            toReturn = decimal.Zero;

            if (exchangeRate != null)
            {
                if (param.ExchangeOfficeService.TypeID == 30)
                {
                    toReturn = exchangeRate.BuyingRate.Value;
                }

                if (param.ExchangeOfficeService.TypeID == 50)
                {
                    toReturn = exchangeRate.SellingRate.Value;
                }

                if (param.ExchangeOfficeService.TypeID == 40)
                {
                    toReturn = exchangeRate.SellingRate.Value;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Chooses the provision column by service type and cash-desk type. Type 30 maps Indoor,
        /// Transit and Outdoor to Otkup, OtkupVanOpticajne and OtkupOstecene. Type 50 maps only
        /// Transit and Outdoor, so an Indoor desk leaves it at zero. Type 40 always takes Prodaja.
        /// A null provision or any other type gives zero.
        /// </summary>
        private decimal GetProvisionForTransaction(ExchangeOfficeProvision provision, CurrencyExchangeControllerParam param)
        {
            decimal toReturn;
            toReturn = decimal.Zero;

            if (provision != null)
            {
                if (param.ExchangeOfficeService.TypeID == 30)
                {
                    if(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor)
                        toReturn = provision.Otkup;

                    if(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit)
                        toReturn = provision.OtkupVanOpticajne;

                    if(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor)
                        toReturn = provision.OtkupOstecene;
                }

                if (param.ExchangeOfficeService.TypeID == 50)
                {
                    if(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit)
                        toReturn = provision.OtkupVanOpticajne;

                    if(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor)
                        toReturn = provision.OtkupOstecene;
                }
                
                if (param.ExchangeOfficeService.TypeID == 40)
                {
                    toReturn = provision.Prodaja;
                }
            }

            return toReturn;
        }
        
        /// <summary>
        /// Derives ProvisionAmmount, BaseCurrencyAmmount and BaseCurrencyAmmountFinal from
        /// CurrencyAmmount, ExchangeRate, ProvisionPercent and Currency.Unit. ValidateTransaction
        /// and SaveTransaction read these results, so this must run after CurrencyAmmount is set
        /// and before either of them.
        /// </summary>
        public void PrepareTransactionParams(ExchangeOfficeTransaction transaction, CurrencyExchangeControllerParam param)
        {
            ExchangeOfficeService service = param.ExchangeOfficeService;
            Currency currency = param.Currency;

            // Types 10 and 20 involve no conversion. When the service's currency type is the
            // central-bank-rate type, the base amount mirrors the currency amount; otherwise both
            // base amounts are zero.
            if ((service.TypeID == 10 ) || (service.TypeID == 20))
            {
                if (service.CurrencyTypeID == (int)CurrencyType.CurrencyCentralBankExchangeRate)
                {
                    //uplata folira u domacoj valuti
                    transaction.BaseCurrencyAmmount = transaction.CurrencyAmmount;
                    transaction.BaseCurrencyAmmountFinal = transaction.CurrencyAmmount;
                }
                else
                {
                    //uplata folira nema veze sa domacom valutom
                    transaction.BaseCurrencyAmmount = Decimal.Zero;
                    transaction.BaseCurrencyAmmountFinal = Decimal.Zero;
                }
            }
            else
            {
                //proracunavamo ukupan iznos u domacoj valuti
                decimal exchangeRateForCalculation = transaction.ExchangeRate;
                // ExchangeRate is quoted per Unit of the currency, so it is divided down to a
                // per-one rate. Example: Unit 100 and rate 15.00 give 0.15 per unit, so 1000 units
                // give a BaseCurrencyAmmount of 150.00.
                int unit = currency.Unit;
                if (unit != 1)
                {
                    exchangeRateForCalculation = exchangeRateForCalculation / unit;
                }
                decimal baseCurrencyAmmount = decimal.Round(transaction.CurrencyAmmount * exchangeRateForCalculation, 2);

                //proracunavamo provizioni iznos u domacoj valuti
                decimal provisionAmmount;
                provisionAmmount = decimal.Zero;

                // ProvisionPercent is multiplied in directly, so it is stored as a fraction.
                // Continuing the example, 0.01 on 150.00 gives 1.50. Zero or negative percents
                // leave the provision at zero.
                if (transaction.ProvisionPercent > decimal.Zero)
                {
                    provisionAmmount = decimal.Round(baseCurrencyAmmount * transaction.ProvisionPercent, 2);
                }

                transaction.ProvisionAmmount = provisionAmmount;

                transaction.BaseCurrencyAmmount = baseCurrencyAmmount;

                // Type 30 pays out the base amount minus the provision: 150.00 − 1.50 = 148.50.
                // Type 40 charges the base amount plus the provision: 151.50. Any other type keeps
                // whatever BaseCurrencyAmmountFinal already held.
                if (service.TypeID == 30)
                {
                    decimal baseCurrencyAmmountFinal = baseCurrencyAmmount - provisionAmmount;
                    transaction.BaseCurrencyAmmountFinal = baseCurrencyAmmountFinal;
                }


                if (service.TypeID == 40)
                {
                    decimal baseCurrencyAmmountFinal = baseCurrencyAmmount + provisionAmmount;
                    transaction.BaseCurrencyAmmountFinal = baseCurrencyAmmountFinal;
                }


                // For type 50 only the provision is counted in base currency. BaseCurrencyAmmount
                // is zeroed and BaseCurrencyAmmountFinal equals ProvisionAmmount (1.50 in the
                // example).
                if (service.TypeID == 50)
                {
                    decimal baseCurrencyAmmountFinal = provisionAmmount;
                    transaction.BaseCurrencyAmmount = Decimal.Zero;
                    transaction.BaseCurrencyAmmountFinal = baseCurrencyAmmountFinal;
                }
            }
        }

        /// <summary>
        /// Returns a non-blocking warning with IsValid false for type-40 USD transactions of 50
        /// units or more. The first case fires when no banknote data is attached; the second fires
        /// when banknotes are attached but client data is not. The first matching case is returned,
        /// and with neither IsValid stays true and the caption and message stay null.
        /// </summary>
        public ValidationWarning ValidationTransactionWarning(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            ValidationWarning validationWarning = new ValidationWarning();
            validationWarning.IsValid = true;
            validationWarning.ValidationCaption = null;
            validationWarning.ValidationMessage = null;

            //upozorava korisnika u slucaju prodaje USD u denominaciji od 50 i 100 dolara da unese lične podatke o klijentu
            if(param.ExchangeOfficeService.TypeID == 40 &&
            param.Currency.CurrencyCodeAlfaChar == "USD" &&
            eot.CurrencyAmmount >= 50m &&
            eot.ExchangeOfficeTransactionBanknote == null)
                    {
                        validationWarning.IsValid = false;
                        validationWarning.ValidationCaption = "Апоени од 50 и 100 долара";
                        validationWarning.ValidationMessage = "За доларске трансакције у којима радите са апоенима од 50 и 100 долара, потребно је да унесете серијске бројеве новчаница тих апоена и личне податке о клијенту. Уколико ваша трансакција садржи такве апоене изаберите опцију Cancel, унесите захтеване податке и поново извршите снимање трансакције." + "\r\n" + "У супротном изаберите опцију OK.";

                        return validationWarning;
                    }

            // Reached only when banknote data is present, because the branch above already
            // returned when it was null.
            if (param.ExchangeOfficeService.TypeID == 40 &&
                param.Currency.CurrencyCodeAlfaChar == "USD" &&
                    eot.CurrencyAmmount >= 50m &&
                    eot.ExchangeOfficeTransactionBanknote != null &&
                    eot.ExchangeOfficeTransactionClient == null)
                            {
                                validationWarning.IsValid = false;
                                validationWarning.ValidationCaption = "Апоени од 50 и 100 долара";
                                validationWarning.ValidationMessage = "Трансакцијa садржи информације о серијским бројевима доларских новчаница. Уколико су то серијски бројеви новчанице са апоенима од 50 и 100 долара, морате унети и личне податке о клијенту." + "\r\n" + "Уколико ваша трансакција садржи такве апоене изаберите опцију Cancel, унесите захтеване податке и поново извршите снимање трансакције." + "\r\n" + "У супротном изаберите опцију OK.";

                                return validationWarning;
                            }


            return validationWarning;
        }

        

        /// <summary>
        /// Runs the checks in a fixed order, and the first failing check throws. Because the
        /// cash-desk and additional-info checks read BaseCurrencyAmmountFinal and
        /// BaseCurrencyAmmount, PrepareTransactionParams must already have run. On a fresh default
        /// transaction those fields are still zero.
        /// </summary>
        public void ValidateTransaction(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            ValidateTransactionByCurrencyAmmount(eot, param);
            ValidateTransactionByExchangeRate(eot, param);
            ValidateTransactionByProvision(eot, param);
            ValidateTransactionByCashDeskState(eot, param);
            ValidateTransactionByAdditionalInfo(eot, param);
        }

        /// <summary>
        /// Rejects zero and negative amounts. The cash-desk arithmetic in SaveTransaction depends
        /// on positive amounts to move balances in the intended direction.
        /// </summary>
        protected void ValidateTransactionByCurrencyAmmount(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            if (eot.CurrencyAmmount <= decimal.Zero)
            {
                throw new Exception("Морате унети позитиван износ за трансакцију!");
            }
        }

        /// <summary>
        /// Keeps each manual rate inside the list spread and on the correct side of today's active
        /// rates for the opposite service type. Example for type 30 with buying 117.00, selling
        /// 118.00 and a lowest active type-40 rate today of 117.60: 117.50 passes, 117.60 fails,
        /// and 116.90 fails.
        /// </summary>
        protected void ValidateTransactionByExchangeRate(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            if (param.ExchangeOfficeService.TypeID == 30)
            {
                if (eot.ExchangeRate <= decimal.Zero)
                {
                    throw new Exception("Морате поставити курс за жељену валуту!");
                }

                // Called with param, so this resolves to the list rate for the service's own type,
                // which is BuyingRate inside this type-30 branch.
                decimal buyingExchangeRate = this.GetExchangeRateValue(param);


                if (eot.ExchangeRate < buyingExchangeRate)
                {
                    throw new Exception("Курс не може бити мањи од откупног курса постављеног у курсној листи мењачнице!");
                }

                // The upper bound is the list SellingRate, and the comparison is strict, so a rate
                // equal to the selling rate is rejected.
                decimal sellingExchangeRate = this.GetExchangeRateValue(40, param);

                if (eot.ExchangeRate >= sellingExchangeRate)
                {
                    throw new Exception("Курс мора бити мањи од продајног курса постављеног у курсној листи мењачнице!");
                }
                
                // Null means no active type-40 transaction in this currency today, so there is no
                // further bound and the check ends here.
                decimal? minSellingExchangeRateTemp = this.GetMinProdajaExchangeRate(param);

                if (minSellingExchangeRateTemp == null)
                {
                    return;
                }

                if (eot.ExchangeRate >= minSellingExchangeRateTemp)
                {
                    throw new Exception("Курс мора бити мањи од минималног продајног курса по коме су рађене трансакције у току текућег дана!");
                }
            }

            // Mirror of the type-30 branch. The rate may equal the list SellingRate but must be
            // strictly above BuyingRate and strictly above today's highest active type-30 rate,
            // when one exists.
            if (param.ExchangeOfficeService.TypeID == 40)
            {
                if (eot.ExchangeRate <= decimal.Zero)
                {
                    throw new Exception("Морате поставити курс за жељену валуту!");
                }

                decimal sellingExchangeRate = this.GetExchangeRateValue(param);

                if (eot.ExchangeRate > sellingExchangeRate)
                {
                    throw new Exception("Курс не може бити већи од продајног курса постављеног у курсној листи мењачнице!");
                }

                decimal buyingExchangeRate = this.GetExchangeRateValue(30, param);

                if (eot.ExchangeRate <= buyingExchangeRate)
                {
                    throw new Exception("Курс мора бити већи од откупног курса постављеног у курсној листи мењачнице!");
                }

                decimal? maxOtkupExchangeRateTemp = this.GetMaxOtkupExchangeRate(param);

                if (maxOtkupExchangeRateTemp == null)
                {
                    return;
                }

                if (eot.ExchangeRate <= maxOtkupExchangeRateTemp)
                {
                    throw new Exception("Курс мора бити већи од максималног откупног курса по коме су рађене трансакције у току текућег дана!");
                }
            }

            // Types 20 and 10 only need a positive rate, and only for TypeClientID 200 in a
            // currency other than AppSpace.BaseCurrency. No list bounds apply to them.
            if (param.ExchangeOfficeService.TypeID == 20 && param.ExchangeOfficeService.TypeClientID == 200 && eot.CurrencyID != AppSpace.BaseCurrency.ID)
            {
                if (eot.ExchangeRate <= decimal.Zero)
                {
                    throw new Exception("Морате поставити курс за жељену валуту!");
                }
            }

            if (param.ExchangeOfficeService.TypeID == 10 && param.ExchangeOfficeService.TypeClientID == 200 && eot.CurrencyID != AppSpace.BaseCurrency.ID)
            {
                if (eot.ExchangeRate <= decimal.Zero)
                {
                    throw new Exception("Морате поставити курс за жељену валуту!");
                }
            }
        }

        /// <summary>
        /// For types 30, 40 and 50 the provision percent must lie between zero and the ceiling
        /// returned by GetExchangeOfficeProvisionValue for the same service and cash-desk type. Any
        /// other type is not checked.
        /// </summary>
        protected void ValidateTransactionByProvision(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            if (param.ExchangeOfficeService.TypeID == 30)
            {
                if (eot.ProvisionPercent < decimal.Zero)
                {
                    throw new Exception("Провизија не може бити негативна!");
                }

                // When no provision row exists for the work day, the ceiling is zero, so only a
                // zero percent passes.
                decimal provisionValueTemp = this.GetExchangeOfficeProvisionValue(param);

                if (eot.ProvisionPercent > provisionValueTemp)
                {
                    throw new Exception("Провизија не може бити већа од откупне провизије постављене за текући радни дан!");
                }
            }


            if (param.ExchangeOfficeService.TypeID == 40)
            {
                if (eot.ProvisionPercent < decimal.Zero)
                {
                    throw new Exception("Провизија не може бити негативна!");
                }

                decimal provisionValueTemp = this.GetExchangeOfficeProvisionValue(param);

                if (eot.ProvisionPercent > provisionValueTemp)
                {
                    throw new Exception("Провизија не може бити већа од продајне провизије постављене за текући радни дан!");
                }
            }

            if (param.ExchangeOfficeService.TypeID == 50)
            {
                if (eot.ProvisionPercent < decimal.Zero)
                {
                    throw new Exception("Провизија не може бити негативна!");
                }

                decimal provisionValueTemp = this.GetExchangeOfficeProvisionValue(param);

                if (eot.ProvisionPercent > provisionValueTemp)
                {
                    throw new Exception("Провизија не може бити већа од провизије постављене за текући радни дан!");
                }
            }
            
        }

        /// <summary>
        /// Pre-checks balances using the shared db context before SaveTransaction repeats the check
        /// on its own context. A missing cash-desk item counts as a balance of zero.
        /// </summary>
        protected void ValidateTransactionByCashDeskState(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            if (param.ExchangeOfficeService.TypeID == 20)
            {
                decimal cashDeskStateValue = this.GetExchangeOfficeCashDeskStateItemValue(param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID, param.Currency, param);
                
                if (cashDeskStateValue < eot.CurrencyAmmount)
                {
                    throw new Exception("У благајни нема довољно тражене валуте. Тренутно стање благајне за валуту је:" + cashDeskStateValue);
                }
            }

            // Type 30 pays out base currency, so the Indoor desk's base-currency balance must
            // cover BaseCurrencyAmmountFinal, the amount after provision.
            if (param.ExchangeOfficeService.TypeID == 30)
            {
                decimal cashDeskStateValue = this.GetExchangeOfficeCashDeskStateItemValue((int)ExchangeOfficeCashDeskTypeEnum.Indoor, param.BaseCurrency, param);

                if (cashDeskStateValue < eot.BaseCurrencyAmmountFinal)
                {
                    throw new Exception("У благајни нема довољно динара. Тренутно стање благајне за динаре је:" + cashDeskStateValue);
                }
            }

            // Types 40 and 50 draw the foreign currency from the Indoor desk regardless of the
            // service's own cash-desk type.
            if (param.ExchangeOfficeService.TypeID == 40)
            {
                decimal cashDeskStateValue = this.GetExchangeOfficeCashDeskStateItemValue((int)ExchangeOfficeCashDeskTypeEnum.Indoor, param.Currency, param);

                if (cashDeskStateValue < eot.CurrencyAmmount)
                {
                    throw new Exception("У благајни нема довољно тражене валуте. Тренутно стање благајне за валуту је:" + cashDeskStateValue);
                }
            }

            if (param.ExchangeOfficeService.TypeID == 50)
            {
                decimal cashDeskStateValue = this.GetExchangeOfficeCashDeskStateItemValue((int)ExchangeOfficeCashDeskTypeEnum.Indoor, param.Currency, param);

                if (cashDeskStateValue < eot.CurrencyAmmount)
                {
                    throw new Exception("У благајни нема довољно тражене валуте. Тренутно стање благајне за валуту је:" + cashDeskStateValue);
                }
            }
        }
            

        /// <summary>
        /// Client data is required for types 30 and 40 once BaseCurrencyAmmount, the value before
        /// provision, reaches the configured authorization amount. Equality already counts as
        /// reaching it.
        /// </summary>
        protected void ValidateTransactionByAdditionalInfo(ExchangeOfficeTransaction eot, CurrencyExchangeControllerParam param)
        {
            if (param.ExchangeOfficeService.TypeID == 30 || param.ExchangeOfficeService.TypeID == 40)
            {
                if (eot.BaseCurrencyAmmount >= AppSpace.AppBusinessSetting.TransactionAuthorizationAmmount && eot.ExchangeOfficeTransactionClient == null)
                {
                    throw new Exception("Морате унети податке о клијенту, зато што је износ трансакције већи од законског максимума за неауторизоване трансакције.");
                }
            }
        }

        /// <summary>
        /// Books one transaction in a private context. SaveChanges runs only if every step
        /// succeeds, so a throw leaves the database unchanged.
        /// </summary>
        public void SaveTransaction(ExchangeOfficeTransaction transaction, CurrencyExchangeControllerParam param)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            try
            {
                this.SaveTransaction(transaction, param, dbContext, null);
            }
            catch (Exception e)
            {
                throw e;
            }

            dbContext.SaveChanges();
        }

        /// <summary>
        /// Books two transactions in one context and one SaveChanges, so either both persist or
        /// neither does.
        /// </summary>
        public void SaveTransaction(ExchangeOfficeTransaction transaction, CurrencyExchangeControllerParam param, ExchangeOfficeTransaction transaction2, CurrencyExchangeControllerParam param2)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            try
            {
                this.SaveTransaction(transaction, param, dbContext, null);
                // The first transaction is only Added, not saved, so a Max query would not see its
                // Code. The second one is therefore given that Code + 1 explicitly instead of
                // being recomputed.
                this.SaveTransaction(transaction2, param2, dbContext, transaction.Code + 1);
            }
            catch (Exception e)
            {
                throw e;
            }
            dbContext.SaveChanges();
        }


        /// <summary>
        /// Adjusts the cash-desk items for the service type, checks that no balance goes negative
        /// and that no later-dated transaction exists, assigns the Code, and adds the transaction
        /// to db. It never calls SaveChanges itself; the public overloads do that.
        /// </summary>
        protected void SaveTransaction(ExchangeOfficeTransaction transaction, CurrencyExchangeControllerParam param, CurrencyExchangeClientDbContext db, int? transactionCodeInput)
        {
            // Service and currency are reloaded from db and assigned to the navigations. Adding
            // the transaction would otherwise make the context start tracking instances it did not
            // load.
            ExchangeOfficeService service = db.ExchangeOfficeService.SingleOrDefault(x => x.ID == param.ExchangeOfficeService.ID);

            Currency foreignCurrency = db.Currency.SingleOrDefault(x => x.ID == param.Currency.ID);

            transaction.ExchangeOfficeService = service;
            transaction.Currency = foreignCurrency;

            
            // The employee's After-state desk for the service's own cash-desk type on this work
            // day. It holds the foreign-currency item that every service type changes.
            ExchangeOfficeCashDesk eocd = db.ExchangeOfficeCashDesk
                .SingleOrDefault(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                    x.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID &&
                    x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                    x.ExchangeOfficeCashDeskTypeID == service.ExchangeOfficeCashDeskTypeID);

            ExchangeOfficeCashDeskItem eocdi = eocd.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == param.Currency.ID);


            // The employee's Indoor desk. It holds the base-currency item and, for type 50, the
            // foreign-currency item being moved out. When the service's desk type is Indoor, this
            // is the same desk as eocd.
            ExchangeOfficeCashDesk dinarCashDesk =
                    db.ExchangeOfficeCashDesk.SingleOrDefault(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                        x.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID &&
                        x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                        x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor);

            ExchangeOfficeCashDeskItem eocdiDinarDeskCurrency = dinarCashDesk.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == foreignCurrency.ID);

            ExchangeOfficeCashDeskItem eocdiBase = dinarCashDesk.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == param.BaseCurrency.ID);
         
            DateTime currentTime = TimeController.GetCurrentTimeInRequiredTimeZone();


            // Each branch first creates missing items at zero, so a withdrawal from a missing item
            // drops below zero and throws. Type 10 adds CurrencyAmmount and type 20 subtracts it.
            if (service.TypeID == 10)
            {
                if (eocdi == null)
                {
                    eocdi = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, eocd, currentTime, db);
                }

                eocdi.Ammount = eocdi.Ammount + transaction.CurrencyAmmount;

                if (eocdi.Ammount < decimal.Zero)
                {
                    throw new Exception("Немате довољно новца у благајни да би сте извршили ову трансакцију!");
                }
            }

            if (service.TypeID == 20)
            {
                if (eocdi == null)
                {
                    eocdi = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, eocd, currentTime, db);
                }

                eocdi.Ammount = eocdi.Ammount - transaction.CurrencyAmmount;

                if (eocdi.Ammount < decimal.Zero)
                {
                    throw new Exception("Немате довољно новца у благајни да би сте извршили ову трансакцију!");
                }
            }


            // Type 30 takes the foreign currency into the service desk and pays
            // BaseCurrencyAmmountFinal out of the Indoor desk's base currency.
            if (service.TypeID == 30)
            {
                if (eocdi == null)
                {
                    eocdi = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, eocd, currentTime, db);
                }

                if (eocdiBase == null)
                {
                    eocdiBase = CreateExchangeOfficeCashDeskItem(param.BaseCurrency.ID, dinarCashDesk, currentTime, db);
                }

                eocdi.Ammount = eocdi.Ammount + transaction.CurrencyAmmount;
                // Subtracts the amount after provision, so with the earlier example the base
                // balance falls by 148.50, not 150.00.
                eocdiBase.Ammount = eocdiBase.Ammount - transaction.BaseCurrencyAmmountFinal;

                if (eocdi.Ammount < decimal.Zero || eocdiBase.Ammount < decimal.Zero)
                {
                    throw new Exception("Немате довољно новца у благајни да би сте извршили ову трансакцију!");
                }
            }

            if (service.TypeID == 40)
            {
                if (eocdi == null)
                {
                   eocdi = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, eocd, currentTime, db);
                }

                if (eocdiBase == null)
                {
                    eocdiBase = CreateExchangeOfficeCashDeskItem(param.BaseCurrency.ID, dinarCashDesk, currentTime, db);
                }

                eocdi.Ammount = eocdi.Ammount - transaction.CurrencyAmmount;
                eocdiBase.Ammount = eocdiBase.Ammount + transaction.BaseCurrencyAmmountFinal;

                if (eocdi.Ammount < decimal.Zero || eocdiBase.Ammount < decimal.Zero)
                {
                    throw new Exception("Немате довољно новца у благајни да би сте извршили ову трансакцију!");
                }
            }


            // Type 50 moves CurrencyAmmount from the Indoor desk's foreign-currency item to the
            // service desk's item and adds ProvisionAmmount to the Indoor base-currency item.
            if (service.TypeID == 50)
            {
                if (eocdi == null)
                {
                    eocdi = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, eocd, currentTime, db);
                }

                // eocdiDinarDeskCurrency is the foreign currency held in cash desk type 1. For type 50 it is
                // the source of the moved amount.
                if (eocdiDinarDeskCurrency == null)
                {
                    eocdiDinarDeskCurrency = CreateExchangeOfficeCashDeskItem(foreignCurrency.ID, dinarCashDesk, currentTime, db);
                }

                if (eocdiBase == null)
                {
                    eocdiBase = CreateExchangeOfficeCashDeskItem(param.BaseCurrency.ID, dinarCashDesk, currentTime, db);
                }

                eocdi.Ammount = eocdi.Ammount + transaction.CurrencyAmmount;
                //umanjuje se porez
                eocdiDinarDeskCurrency.Ammount = eocdiDinarDeskCurrency.Ammount - transaction.CurrencyAmmount;
                //dodaje se dinarski deo provizije
                eocdiBase.Ammount = eocdiBase.Ammount + transaction.ProvisionAmmount;

             
                // All three items must stay non-negative. The throw abandons the context before
                // SaveChanges, so none of the adjustments above persist.
                if (eocdi.Ammount < decimal.Zero || eocdiDinarDeskCurrency.Ammount < decimal.Zero || eocdiBase.Ammount < decimal.Zero)
                {
                    throw new Exception("Немате довољно новца у благајни да би сте извршили ову трансакцију!");
                }

              
            }

            // Runs after the balance changes but before the Add, so a failure here also leaves
            // nothing saved.
            ValidateBySystemTime(currentTime, param);
            // Only the service-desk item's change date is updated, not the base-currency or Indoor
            // items.
            eocdi.ClientLastChangeDate = currentTime;

            // A null input asks for the next Code in the sequence that is numbered per work day
            // and employee.
            if (transactionCodeInput == null)
            {
                // new codificaton per workDay and user

                int? maxTransactionCode = db.ExchangeOfficeTransaction.Where(x =>
                    x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                    x.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID
                    ).Max(x => (int?)x.Code);


                // With no transactions yet for this day and employee, Max returns null and the
                // first Code becomes 1.
                if (maxTransactionCode == null)
                {
                    maxTransactionCode = 0;
                }

                int? newTransactionCode = (maxTransactionCode + 1);

                transaction.Code = (int)newTransactionCode;
            }
            else
            {
                transaction.Code = transactionCodeInput.Value;
            }



            db.ExchangeOfficeTransaction.Add(transaction);
        }

        /// <summary>
        /// Rejects a new transaction if any transaction in the same work day is dated after
        /// currentTime, which guards against a clock that has moved backwards. It uses its own
        /// short-lived context.
        /// </summary>
        public void ValidateBySystemTime(DateTime currentTime, CurrencyExchangeControllerParam param)
        {
            try
            {
                using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
                int validateResultCode = db.ExchangeOfficeTransaction
                   .Where(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                       x.TransactionDate > currentTime).Count();

                if (validateResultCode > 0)
                {
                    throw new Exception("Догодила се неочекивана грешка. У бази постоје трансакције које су одрађене после ове трансакције што није дозвољено! Проверите и синхронизујте системско време!");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the out-of-order case thrown just above, is rethrown
                // with this general message followed by the original message on a new line.
                throw new Exception("Догодила се неочекивана грешка при провери системског времена при уносу трансакције!" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Reverses the cash-desk effects of a saved transaction and marks it as status 9 with the
        /// given storno record, then saves. The reversal follows param's service and currency
        /// rather than the stored transaction's own, so param must describe the same service and
        /// currency the transaction was booked with.
        /// </summary>
        public void StornoTransaction(Guid id, ExchangeOfficeTransactionStorno storno, CurrencyExchangeControllerParam param)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();

            ExchangeOfficeTransaction transaction = dbContext.ExchangeOfficeTransaction.SingleOrDefault(x => x.ID == id);
            // Status 9 takes the transaction out of the status-0 queries that bound the day's
            // exchange rates.
            transaction.ExchangeOfficeTransactionStatusID = 9;
            transaction.ExchangeOfficeTransactionStorno = storno;

            // Looks up the same service-desk item that SaveTransaction changed, keyed by work day,
            // employee, After state and the service's cash-desk type.
            ExchangeOfficeCashDeskItem eocdi = dbContext.ExchangeOfficeCashDesk
                .SingleOrDefault(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                    x.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID &&
                    x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                    x.ExchangeOfficeCashDeskTypeID == param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID)
                    .ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == param.Currency.ID);


            ExchangeOfficeCashDesk dinarCashDesk =
                    dbContext.ExchangeOfficeCashDesk.SingleOrDefault(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                        x.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID &&
                        x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                        x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor);

            ExchangeOfficeCashDeskItem eocdiDinarDeskCurrency = dinarCashDesk.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == param.Currency.ID);
            ExchangeOfficeCashDeskItem eocdiBase = dinarCashDesk.ExchangeOfficeCashDeskItem.SingleOrDefault(x => x.CurrencyID == param.BaseCurrency.ID);


            DateTime currentTime = TimeController.GetCurrentTimeInRequiredTimeZone();

            // Each branch applies the opposite of SaveTransaction's change for that type, using
            // the amounts stored on the transaction. For example, type 30 removes CurrencyAmmount
            // from the foreign item and returns BaseCurrencyAmmountFinal to the base item.
            if (param.ExchangeOfficeService.TypeID == 10)
            {
                eocdi.Ammount = eocdi.Ammount - transaction.CurrencyAmmount;
            }

            if (param.ExchangeOfficeService.TypeID == 20)
            {
                eocdi.Ammount = eocdi.Ammount + transaction.CurrencyAmmount;
            }

            if (param.ExchangeOfficeService.TypeID == 30)
            {
                eocdi.Ammount = eocdi.Ammount - transaction.CurrencyAmmount;
                eocdiBase.Ammount = eocdiBase.Ammount + transaction.BaseCurrencyAmmountFinal;
            }

            if (param.ExchangeOfficeService.TypeID == 40)
            {
                eocdi.Ammount = eocdi.Ammount + transaction.CurrencyAmmount;
                eocdiBase.Ammount = eocdiBase.Ammount - transaction.BaseCurrencyAmmountFinal;
            }


            if (param.ExchangeOfficeService.TypeID == 50)
            {
                eocdi.Ammount = eocdi.Ammount - transaction.CurrencyAmmount;
                //umanjuje se porez
                eocdiDinarDeskCurrency.Ammount = eocdiDinarDeskCurrency.Ammount + transaction.CurrencyAmmount;
                //dodaje se dinarski deo provizije
                eocdiBase.Ammount = eocdiBase.Ammount - transaction.ProvisionAmmount;
            }

            // As in SaveTransaction, only the service-desk item's change date is updated.
            eocdi.ClientLastChangeDate = currentTime;
            

            // eocdiDinarDeskCurrency is only used for type 50 and may be null otherwise. The other two items
            // are required.
            if ((eocdi.Ammount < decimal.Zero || eocdiDinarDeskCurrency != null && eocdiDinarDeskCurrency.Ammount < decimal.Zero || eocdiBase.Ammount < decimal.Zero))
            {
                throw new Exception("Догодила се грешка. Благајна не сме да буде у минусу, а уколико би се ова трансакција извршила благајна би отишла у минус!");
            }

            // Reached only when no balance would go negative, so the status change and all
            // reversals persist together.
            dbContext.SaveChanges();
        }


        #region Private Methods

        //only used for buying and selling
        private decimal GetExchangeRateValue(CurrencyExchangeControllerParam param)
        {
            // Delegates with the service's own type, so the result is BuyingRate for type 30,
            // SellingRate for type 40 and zero for any other type.
            ExchangeOfficeExchangeRate exchangeRate = this.GetExchangeOfficeExchangeRate(param);

            return this.GetExchangeRateValue(param.ExchangeOfficeService.TypeID, param);
        }

        /// <summary>
        /// The type argument lets validation fetch the opposite list rate, such as the selling rate
        /// while checking a type-30 transaction. It expects a rate row to exist for the work day
        /// and currency.
        /// </summary>
        private decimal GetExchangeRateValue(int exchangeOfficeServiceTypeID, CurrencyExchangeControllerParam param)
        {
            ExchangeOfficeExchangeRate exchangeRate = this.GetExchangeOfficeExchangeRate(param);

            decimal toReturn;
            toReturn = decimal.Zero;

            if (exchangeOfficeServiceTypeID == 30)
            {
                toReturn = exchangeRate.BuyingRate.Value;
            }

            if (exchangeOfficeServiceTypeID == 40)
            {
                toReturn = exchangeRate.SellingRate.Value;
            }

            return toReturn;
        }

        /// <summary>
        /// Finds the rate for this currency in the work day's rate list through the shared db
        /// context. It returns null when none exists and throws when more than one matches.
        /// </summary>
        private ExchangeOfficeExchangeRate GetExchangeOfficeExchangeRate(CurrencyExchangeControllerParam param)
        {
            //exchangeOfficeExchangeRateList -> exchangeOfficeWorkDay
            return db.ExchangeOfficeExchangeRate
                        .SingleOrDefault(x => x.ExchangeOfficeExchangeRateList.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                        x.CurrencyID == param.Currency.ID);
        }


        /// <summary>
        /// Gives the provision ceiling used in validation, with the same column choice as
        /// GetProvisionForTransaction. With no provision row, or for an unlisted combination of
        /// service type and desk type, the ceiling is zero.
        /// </summary>
        private decimal GetExchangeOfficeProvisionValue(CurrencyExchangeControllerParam param)
        {
            decimal toReturn;
            toReturn = decimal.Zero;

            ExchangeOfficeProvision provision = this.GetExchangeOfficeProvision(param);

            if (provision != null)
            {
                if (param.ExchangeOfficeService.TypeID == 30)
                {
                    if (param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor)
                        toReturn = provision.Otkup;

                    if (param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor)
                        toReturn = provision.OtkupOstecene;

                    if (param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit)
                        toReturn = provision.OtkupVanOpticajne;

                }

                if (param.ExchangeOfficeService.TypeID == 40)
                {
                    toReturn = provision.Prodaja;
                }

                if (param.ExchangeOfficeService.TypeID == 50)
                {
                    if (param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor)
                        toReturn = provision.OtkupOstecene;

                    if (param.ExchangeOfficeService.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit)
                        toReturn = provision.OtkupVanOpticajne;

                }
            }

            return toReturn;
        }

        /// <summary>
        /// The provision row for this currency in the work day's provision list. It returns null
        /// when none exists.
        /// </summary>
        private ExchangeOfficeProvision GetExchangeOfficeProvision(CurrencyExchangeControllerParam param)
        {
            return db.ExchangeOfficeProvision
                        .SingleOrDefault(x => x.ExchangeOfficeProvisionList.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                        x.CurrencyID == param.Currency.ID);
        }

        /// <summary>
        /// Current balance for a desk type and currency. A missing item reads as zero, so balance
        /// checks fail for any positive amount.
        /// </summary>
        private decimal GetExchangeOfficeCashDeskStateItemValue(int exchangeOfficeCashDeskType, Currency currency, CurrencyExchangeControllerParam param)
        {
            ExchangeOfficeCashDeskItem eocdi = this.GetExchangeOfficeCashDeskStateItem(exchangeOfficeCashDeskType, currency.ID, param);
            decimal toReturn;
            toReturn = decimal.Zero;

            if (eocdi != null)
            {
                toReturn = eocdi.Ammount;
            }

            return toReturn;
        }

        /// <summary>
        /// Matches the employee's After-state desk of the given type on the work day. At most one
        /// item per currency is expected, because SingleOrDefault throws on duplicates.
        /// </summary>
        private ExchangeOfficeCashDeskItem GetExchangeOfficeCashDeskStateItem(int exchangeOfficeCashDeskType, Guid currencyID, CurrencyExchangeControllerParam param)
        {
            return db.ExchangeOfficeCashDeskItem.SingleOrDefault(x =>
                            (
                                x.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                                x.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID == param.ExchangeOfficeEmployee.ID &&
                                x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                                (
                                    x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID == exchangeOfficeCashDeskType)
                                    && x.CurrencyID == currencyID
                            )
                        );
        }

        /// <summary>
        /// Highest rate among today's active type-30 transactions in this currency. The nullable
        /// projection makes Max return null for an empty set instead of throwing.
        /// </summary>
        private decimal? GetMaxOtkupExchangeRate(CurrencyExchangeControllerParam param)
        {
            return db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                x.ExchangeOfficeTransactionStatusID == 0 &&
                x.CurrencyID == param.Currency.ID &&
                x.ExchangeOfficeService.TypeID == 30).
                Max(x => (decimal?)x.ExchangeRate);
        }

        /// <summary>
        /// Lowest rate among today's active type-40 transactions in this currency, or null when
        /// there are none.
        /// </summary>
        private decimal? GetMinProdajaExchangeRate(CurrencyExchangeControllerParam param)
        {
            return db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeWorkDayID == param.ExchangeOfficeWorkDay.ID &&
                x.ExchangeOfficeTransactionStatusID == 0 &&
                x.CurrencyID == param.Currency.ID &&
                x.ExchangeOfficeService.TypeID == 40).
                Min(x => (decimal?)x.ExchangeRate);
        }

        /// <summary>
        /// Creates a zero-balance item linked to the given desk and adds it to the passed context,
        /// so it is saved only if the caller's SaveChanges runs.
        /// </summary>
        private ExchangeOfficeCashDeskItem CreateExchangeOfficeCashDeskItem(Guid currencyID, ExchangeOfficeCashDesk eocd, DateTime currentTime, CurrencyExchangeClientDbContext db)
        {
            ExchangeOfficeCashDeskItem eocdi = new ExchangeOfficeCashDeskItem();
            eocdi.ID = Guid.NewGuid();
            eocdi.CurrencyID = currencyID;
            eocdi.Ammount = decimal.Zero;
            eocdi.ExchangeOfficeCashDeskID = eocd.ID;
            eocdi.ClientCreateDate = currentTime;
            eocdi.ClientLastChangeDate = currentTime;

            // The new item is returned so the caller can adjust its Ammount in the same unit of
            // work before saving.
            db.ExchangeOfficeCashDeskItem.Add(eocdi);

            return eocdi;
        }
        #endregion
    }
}
