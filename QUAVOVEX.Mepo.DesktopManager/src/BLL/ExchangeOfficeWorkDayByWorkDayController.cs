/*
 * Opens a new exchange-office work day by carrying state forward from an earlier day given in the
 * setting. The public CreateExchangeOfficeWorkDay loads the active currencies into CurrencyList,
 * builds the new day through the private overload, adds it to a new context and saves once, so
 * desks, items, provisions and rates are inserted as one graph. The private builders run only
 * after OpenDate is set, because every child copies OpenDate into its client dates. The provision
 * and rate builders iterate CurrencyList, which must already be loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class ExchangeOfficeWorkDayByWorkDayControllerSetting
    {
        /// <summary>
        /// The builders read cash desks with their items, provision lists and rate lists from this
        /// entity's collections, not from the database, so those collections must already be
        /// populated.
        /// </summary>
        public ExchangeOfficeWorkDay FromWorkDay { get; set; }
        public Boolean IsGenerateExchangeRateFromCurrentCentralBankList { get; set; }
    }

    public class ExchangeOfficeWorkDayByWorkDayController
    {
        protected ExchangeOfficeWorkDayByWorkDayControllerSetting Setting { get; private set; }
        /// <summary>
        /// Set by the public CreateExchangeOfficeWorkDay and read by the provision and rate
        /// builders, so it is null until that method has run.
        /// </summary>
        protected List<Currency> CurrencyList { get; private set; }

        #region Constructors
        public ExchangeOfficeWorkDayByWorkDayController(
            ExchangeOfficeWorkDayByWorkDayControllerSetting setting)
        {
            this.Setting = setting;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds the whole new day in memory, then writes it with a single SaveChanges call on a
        /// context that lives only for this method; exceptions from saving reach the caller.
        /// </summary>
        public void CreateExchangeOfficeWorkDay()
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            // Loaded before building because the provision and rate builders make exactly one row
            // per currency in this list. Inactive currencies and the central-bank-rate type get no
            // row on the new day, even if the earlier day had one.
            CurrencyList = dbContext.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList();
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = CreateExchangeOfficeWorkDay(this.Setting.FromWorkDay);
            dbContext.ExchangeOfficeWorkDay.Add(exchangeOfficeWorkDay);
            try
            {
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Assembles the new day without touching the database. Date is the date-only value in the
        /// office time zone and OpenDate is the full time, taken by two separate clock reads.
        /// </summary>
        private ExchangeOfficeWorkDay CreateExchangeOfficeWorkDay(ExchangeOfficeWorkDay fromWorkDay)
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = new ExchangeOfficeWorkDay();
            exchangeOfficeWorkDay.ExchangeOfficeID = AppSpace.ExchangeOffice.ID;
            exchangeOfficeWorkDay.Date = TimeController.GetCurrentDateInRequiredTimeZone();
            exchangeOfficeWorkDay.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren;
            exchangeOfficeWorkDay.IsExchangeRateListLoad = false;
            exchangeOfficeWorkDay.OpenDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            // OpenDate is assigned above before these calls because each desk, item, provision and
            // rate copies it as its client timestamp.
            CreateExchangeOfficeCashDeskState(exchangeOfficeWorkDay, fromWorkDay);
            CreateExchangeOfficeProvisionList(exchangeOfficeWorkDay, fromWorkDay);
            CreateExchangeOfficeExchangeRateList(exchangeOfficeWorkDay, fromWorkDay);
            return exchangeOfficeWorkDay;
        }

        /// <summary>
        /// Copies the closing (After) desks of the source day into the new day in three passes:
        /// Indoor, then Outdoor, then Transit; desks of other types are not carried over. Each
        /// closing desk yields two new desks, a Before and an After, with the same employee, type
        /// and item amounts, so the new day starts from the earlier closing balance. Example: one
        /// Indoor After desk holding EUR 100 and USD 0 gives a Before and an After desk, each with
        /// a single EUR 100 item.
        /// </summary>
        private void CreateExchangeOfficeCashDeskState(
            ExchangeOfficeWorkDay toWorkDay, 
            ExchangeOfficeWorkDay fromWorkDay)
        {
            //---ClosingIndoorCashDesk
            foreach (ExchangeOfficeCashDesk x in fromWorkDay.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeWorkDayID == fromWorkDay.ID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After && x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Indoor))
            {
                // The filter also requires the desk's work day ID to equal the source day's ID, so
                // a desk in the collection that points to another day is skipped.
                ExchangeOfficeCashDesk exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.Before);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
                // The After desk is a separate object with its own new ID and its own copied
                // items, so the two desks never share item rows.
                exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.After);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
            }
            //---ClosingOutdoorCashDesk
            foreach (ExchangeOfficeCashDesk x in fromWorkDay.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeWorkDayID == fromWorkDay.ID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After && x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Outdoor))
            {
                ExchangeOfficeCashDesk exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.Before);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
                exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.After);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
            }
            //---ClosingTransitCashDesk
            foreach (ExchangeOfficeCashDesk x in fromWorkDay.ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeWorkDayID == fromWorkDay.ID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After && x.ExchangeOfficeCashDeskTypeID == (int)ExchangeOfficeCashDeskTypeEnum.Transit))
            {
                ExchangeOfficeCashDesk exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.Before);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
                exchangeOfficeCashDesk = CreateExchangeOfficeCashDesk(toWorkDay, x, ExchangeOfficeCashDeskStateTypeEnum.After);
                FillExchangeOfficeCashDeskItem(toWorkDay, exchangeOfficeCashDesk, x);
                toWorkDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
            }
        }

        /// <summary>
        /// Returns an empty desk with a fresh ID, linked to the new day's ID, that copies employee
        /// and desk type from the source desk and takes the state passed in.
        /// </summary>
        private ExchangeOfficeCashDesk CreateExchangeOfficeCashDesk(
            ExchangeOfficeWorkDay toWorkDay,
            ExchangeOfficeCashDesk fromItem,
            ExchangeOfficeCashDeskStateTypeEnum exchangeOfficeCashDeskStateTypeEnum)
        {
            return new ExchangeOfficeCashDesk()
            {
                ID = Guid.NewGuid(),
                ExchangeOfficeWorkDayID = toWorkDay.ID,
                ExchangeOfficeEmployeeID = fromItem.ExchangeOfficeEmployeeID,
                ExchangeOfficeCashDeskTypeID = fromItem.ExchangeOfficeCashDeskTypeID,
                ExchangeOfficeCashDeskStateTypeID = (int)exchangeOfficeCashDeskStateTypeEnum,
                ClientCreateDate = toWorkDay.OpenDate,
            };
        }

        /// <summary>
        /// Copies each nonzero item of the source desk into the target desk under a new ID, keeping
        /// currency and amount. Zero amounts are dropped, so a currency whose balance reached zero
        /// does not appear on the new day's desks.
        /// </summary>
        private void FillExchangeOfficeCashDeskItem(
            ExchangeOfficeWorkDay toWorkDay,
            ExchangeOfficeCashDesk toItem,
            ExchangeOfficeCashDesk fromItem)
        {
            foreach (ExchangeOfficeCashDeskItem fromExchangeOfficeCashDeskItem in fromItem.ExchangeOfficeCashDeskItem)
            {
                if (fromExchangeOfficeCashDeskItem.Ammount != decimal.Zero)
                {
                    ExchangeOfficeCashDeskItem exchangeOfficeCashDeskItem = new ExchangeOfficeCashDeskItem();
                    exchangeOfficeCashDeskItem.ID = Guid.NewGuid();
                    exchangeOfficeCashDeskItem.ExchangeOfficeCashDeskID = toItem.ID;
                    exchangeOfficeCashDeskItem.CurrencyID = fromExchangeOfficeCashDeskItem.CurrencyID;
                    exchangeOfficeCashDeskItem.Ammount = fromExchangeOfficeCashDeskItem.Ammount;
                    exchangeOfficeCashDeskItem.ClientCreateDate = toWorkDay.OpenDate;
                    exchangeOfficeCashDeskItem.ClientLastChangeDate = toWorkDay.OpenDate;
                    toItem.ExchangeOfficeCashDeskItem.Add(exchangeOfficeCashDeskItem);
                }
            }
        }

        /// <summary>
        /// Builds the new day's single provision list, using the first provision list of the source
        /// day as the template; ToList()[0] throws if the source day has none. Each currency in
        /// CurrencyList gets its matching source provision copied under new IDs, or a row of zeros
        /// when none matches. The new list therefore has exactly one row per listed currency.
        /// SingleOrDefault throws if the source list holds two rows for one currency.
        /// </summary>
        private void CreateExchangeOfficeProvisionList(ExchangeOfficeWorkDay toWorkDay,ExchangeOfficeWorkDay fromWorkDay)
        {
            ExchangeOfficeProvisionList fromExchangeOfficeProvisionList = fromWorkDay.ExchangeOfficeProvisionList.ToList()[0];
            ExchangeOfficeProvisionList exchangeOfficeProvisionList = new ExchangeOfficeProvisionList();
            exchangeOfficeProvisionList.ID = Guid.NewGuid();
            exchangeOfficeProvisionList.ExchangeOfficeWorkDayID = toWorkDay.ID;
            exchangeOfficeProvisionList.ClientCreateDate = toWorkDay.OpenDate;
            foreach (Currency currency in CurrencyList)
            {
                ExchangeOfficeProvision fromExchangeOfficeProvision = fromExchangeOfficeProvisionList.ExchangeOfficeProvision.SingleOrDefault(x => x.CurrencyID == currency.ID);
                if (fromExchangeOfficeProvision == null)
                {
                    ExchangeOfficeProvision exchangeOfficeProvision = new ExchangeOfficeProvision();
                    exchangeOfficeProvision.ID = Guid.NewGuid();
                    exchangeOfficeProvision.ExchangeOfficeProvisionListID = exchangeOfficeProvisionList.ID;
                    exchangeOfficeProvision.CurrencyID = currency.ID;
                    exchangeOfficeProvision.Otkup = decimal.Zero;
                    exchangeOfficeProvision.OtkupOstecene = decimal.Zero;
                    exchangeOfficeProvision.OtkupVanOpticajne = decimal.Zero;
                    exchangeOfficeProvision.Prodaja = decimal.Zero;
                    exchangeOfficeProvision.ClientCreateDate = toWorkDay.OpenDate;
                    exchangeOfficeProvision.ClientLastChangeDate = toWorkDay.OpenDate;
                    exchangeOfficeProvisionList.ExchangeOfficeProvision.Add(exchangeOfficeProvision);
                }
                else
                {
                    ExchangeOfficeProvision exchangeOfficeProvision = new ExchangeOfficeProvision();
                    exchangeOfficeProvision.ID = Guid.NewGuid();
                    exchangeOfficeProvision.ExchangeOfficeProvisionListID = exchangeOfficeProvisionList.ID;
                    exchangeOfficeProvision.CurrencyID = currency.ID;
                    exchangeOfficeProvision.Otkup = fromExchangeOfficeProvision.Otkup;
                    exchangeOfficeProvision.OtkupOstecene = fromExchangeOfficeProvision.OtkupOstecene;
                    exchangeOfficeProvision.OtkupVanOpticajne = fromExchangeOfficeProvision.OtkupVanOpticajne;
                    exchangeOfficeProvision.Prodaja = fromExchangeOfficeProvision.Prodaja;
                    exchangeOfficeProvision.ClientCreateDate = toWorkDay.OpenDate;
                    exchangeOfficeProvision.ClientLastChangeDate = toWorkDay.OpenDate;
                    exchangeOfficeProvisionList.ExchangeOfficeProvision.Add(exchangeOfficeProvision);
                }
            }
            toWorkDay.ExchangeOfficeProvisionList.Add(exchangeOfficeProvisionList);
        }

        /// <summary>
        /// Follows the same pattern as the provision list: the first rate list of the source day is
        /// the template, and each listed currency gets its buying, middle and selling rates copied,
        /// or set to zero when missing. The source day needs at least one rate list and at most one
        /// rate per currency.
        /// </summary>
        private void CreateExchangeOfficeExchangeRateList(ExchangeOfficeWorkDay toWorkDay, ExchangeOfficeWorkDay fromWorkDay)
        {
            ExchangeOfficeExchangeRateList fromExchangeOfficeExchangeRateList = fromWorkDay.ExchangeOfficeExchangeRateList.ToList()[0];
            ExchangeOfficeExchangeRateList exchangeOfficeExchangeRateList = new ExchangeOfficeExchangeRateList();
            exchangeOfficeExchangeRateList.ID = Guid.NewGuid();
            exchangeOfficeExchangeRateList.ExchangeOfficeWorkDayID = toWorkDay.ID;
            exchangeOfficeExchangeRateList.ClientCreateDate = toWorkDay.OpenDate;
            foreach (Currency currency in CurrencyList)
            {
                ExchangeOfficeExchangeRate fromExchangeOfficeExchangeRate = fromExchangeOfficeExchangeRateList.ExchangeOfficeExchangeRate.SingleOrDefault
                    (x => x.CurrencyID == currency.ID);
                // Example: a currency added to CurrencyList after the earlier day has no source
                // rate, so it starts with all three rates at zero.
                if (fromExchangeOfficeExchangeRate == null)
                {
                    ExchangeOfficeExchangeRate exchangeOfficeExchangeRate = new ExchangeOfficeExchangeRate();
                    exchangeOfficeExchangeRate.ID = Guid.NewGuid();
                    exchangeOfficeExchangeRate.ExchangeOfficeExchangeRateListID = Guid.NewGuid();
                    exchangeOfficeExchangeRate.CurrencyID = currency.ID;
                    exchangeOfficeExchangeRate.BuyingRate = decimal.Zero;
                    exchangeOfficeExchangeRate.MiddleRate = decimal.Zero;
                    exchangeOfficeExchangeRate.SellingRate = decimal.Zero;
                    exchangeOfficeExchangeRate.ClientCreateDate = toWorkDay.OpenDate;
                    exchangeOfficeExchangeRate.ClientLastChangeDate = toWorkDay.OpenDate;
                    exchangeOfficeExchangeRateList.ExchangeOfficeExchangeRate.Add(exchangeOfficeExchangeRate);
                }
                else
                {
                    ExchangeOfficeExchangeRate exchangeOfficeExchangeRate = new ExchangeOfficeExchangeRate();
                    exchangeOfficeExchangeRate.ID = Guid.NewGuid();
                    exchangeOfficeExchangeRate.ExchangeOfficeExchangeRateListID = Guid.NewGuid();
                    exchangeOfficeExchangeRate.CurrencyID = currency.ID;
                    exchangeOfficeExchangeRate.BuyingRate = fromExchangeOfficeExchangeRate.BuyingRate;
                    exchangeOfficeExchangeRate.MiddleRate = fromExchangeOfficeExchangeRate.MiddleRate;
                    exchangeOfficeExchangeRate.SellingRate = fromExchangeOfficeExchangeRate.SellingRate;
                    exchangeOfficeExchangeRate.ClientCreateDate = toWorkDay.OpenDate;
                    exchangeOfficeExchangeRate.ClientLastChangeDate = toWorkDay.OpenDate;
                    exchangeOfficeExchangeRateList.ExchangeOfficeExchangeRate.Add(exchangeOfficeExchangeRate);
                }
            }
            toWorkDay.ExchangeOfficeExchangeRateList.Add(exchangeOfficeExchangeRateList);
        }
        #endregion Methods
    }
}
