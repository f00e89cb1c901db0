/*
 * Opens an office's first work day by building the whole day in memory and then inserting it.
 * CreateExchangeOfficeWorkDayFirst sets the day's date, status and open time, then attaches a zero
 * rate list, a zero provision list and six empty cash desks. The two list builders each query the
 * active, non-central-bank currencies through a short-lived context of their own. Setting must
 * carry a non-null ExchangeOffice and ExchangeOfficeEmployee before CreateExchangeOfficeWorkDay is
 * called, because only their IDs are read and a null one throws NullReferenceException during
 * building, before anything is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    /// <summary>
    /// Settings for an office's first work day, when there is no earlier day to copy from.
    /// </summary>
    public class ExchangeOfficeWorkDayFirstDayControllerSetting
    {
        /// <summary>
        /// Only its ID is read, and it becomes the new day's ExchangeOfficeID.
        /// </summary>
        public ExchangeOffice ExchangeOffice { get; set; }
        /// <summary>
        /// Only its ID is read, and all six new desks are assigned to that one employee.
        /// </summary>
        public ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        /// <summary>
        /// Not read by ExchangeOfficeWorkDayFirstDayController; first day rates are always zero.
        /// </summary>
        public Boolean IsGenerateExchangeRateFromCurrentCentralBankList { get; set; }
    }

    /// <summary>
    /// Opens an office's first work day: empty cash desks, and zero fees and rates for each active
    /// currency.
    /// </summary>
    public class ExchangeOfficeWorkDayFirstDayController
    {
        /// <summary>
        /// Assigned once in the constructor and only read afterwards.
        /// </summary>
        protected ExchangeOfficeWorkDayFirstDayControllerSetting Setting { get; private set; }

        #region Constructors
        /// <summary>
        /// The setting is not checked here, so a null setting fails only when
        /// CreateExchangeOfficeWorkDay runs.
        /// </summary>
        public ExchangeOfficeWorkDayFirstDayController(
            ExchangeOfficeWorkDayFirstDayControllerSetting setting)
        {
            this.Setting = setting;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Each call builds a new day with fresh Guids and adds it for insert; nothing in this
        /// class looks for a day the office already has.
        /// </summary>
        public void CreateExchangeOfficeWorkDay()
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = CreateExchangeOfficeWorkDayFirst();
            // The lists are built before this context exists, and each currency query opens its
            // own context; only this one saves the work day.
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            dbContext.ExchangeOfficeWorkDay.Add(exchangeOfficeWorkDay);
            // If SaveChanges throws, the exception reaches the caller and the day built in memory
            // is dropped along with the context.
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
        /// Builds the entity graph only; nothing here is added to a context, so a failure part way
        /// leaves the database untouched.
        /// </summary>
        private ExchangeOfficeWorkDay CreateExchangeOfficeWorkDayFirst()
        {
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = new ExchangeOfficeWorkDay();
            exchangeOfficeWorkDay.ExchangeOfficeID = this.Setting.ExchangeOffice.ID;
            // Date and OpenDate come from two separate clock reads; if midnight in the office zone
            // passes between them, Date holds the earlier day while OpenDate falls on the next.
            exchangeOfficeWorkDay.Date = TimeController.GetCurrentDateInRequiredTimeZone();
            // Every new day starts in the Otvoren status, the same as days opened from an earlier
            // day.
            exchangeOfficeWorkDay.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren;
            // Starts false even though a rate list of zeros is attached below.
            exchangeOfficeWorkDay.IsExchangeRateListLoad = false;
            exchangeOfficeWorkDay.OpenDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            // Each builder copies workDay.ID and workDay.OpenDate, so OpenDate must be set before
            // these calls.
            CreateExchangeOfficeExchangeRateList(exchangeOfficeWorkDay);
            CreateExchangeOfficeProvision(exchangeOfficeWorkDay);
            CreateExchangeOfficeCashDeskState(exchangeOfficeWorkDay);
            return exchangeOfficeWorkDay;
        }

        /// <summary>
        /// Creates six empty desks, Before and After for Indoor, Outdoor and Transit, all assigned
        /// to the setting's employee. Later days carry over only the After desks, so every type
        /// needs one here.
        /// </summary>
        public void CreateExchangeOfficeCashDeskState(ExchangeOfficeWorkDay workDay)
        {
            // Read once so all six desks share it; a null employee throws here, before any desk is
            // added.
            Guid exchangeOfficeEmployeeID = this.Setting.ExchangeOfficeEmployee.ID;
            //---Indoor-Before
            ExchangeOfficeCashDesk exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            // Each desk gets its own Guid and no item rows, so every balance on the first day
            // starts empty.
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Indoor;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            // All six desks share the single OpenDate timestamp as their creation time.
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);

            //---Indoor-After
            exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Indoor;
            // An After desk is what a later day copies from. For example, these three After desks
            // (Indoor, Outdoor, Transit) give the next day six desks, and with no items here the
            // copied desks start empty too.
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);

            //---Outdoor-Before
            exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Outdoor;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);

            //---Outdoor-After
            exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Outdoor;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);

            //---Transit-Before
            exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Transit;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);

            //---Transit-After
            exchangeOfficeCashDesk = new ExchangeOfficeCashDesk();
            exchangeOfficeCashDesk.ID = Guid.NewGuid();
            exchangeOfficeCashDesk.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeCashDesk.ExchangeOfficeEmployeeID = exchangeOfficeEmployeeID;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Transit;
            exchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            exchangeOfficeCashDesk.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(exchangeOfficeCashDesk);
        }

        /// <summary>
        /// The context is opened only to read currencies and is disposed when the method ends; the
        /// rows built here are not tracked by it.
        /// </summary>
        private void CreateExchangeOfficeProvision(ExchangeOfficeWorkDay workDay)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            // Same filter as the day-by-day controller; changing it in one place and not the other
            // gives the two kinds of day different currency sets.
            List<Currency> currencyList = dbContext.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList();
            // The list's own Guid is assigned before the loop, so each provision row below can
            // reference it.
            ExchangeOfficeProvisionList exchangeOfficeProvisionList = new ExchangeOfficeProvisionList();
            exchangeOfficeProvisionList.ID = Guid.NewGuid();
            exchangeOfficeProvisionList.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeProvisionList.ClientCreateDate = workDay.OpenDate;
            // One row per currency in the filtered list. With five active currencies the list gets
            // five rows, all zero; with none it is saved empty.
            foreach (Currency currency in currencyList)
            {
                ExchangeOfficeProvision exchangeOfficeProvision = new ExchangeOfficeProvision();
                exchangeOfficeProvision.ID = Guid.NewGuid();
                // The foreign key is set explicitly as well as through the collection Add below.
                exchangeOfficeProvision.ExchangeOfficeProvisionListID = exchangeOfficeProvisionList.ID;
                exchangeOfficeProvision.CurrencyID = currency.ID;
                // All four fee fields start at zero, so fees must be entered before they mean
                // anything.
                exchangeOfficeProvision.Otkup = decimal.Zero;
                exchangeOfficeProvision.OtkupOstecene = decimal.Zero;
                exchangeOfficeProvision.OtkupVanOpticajne = decimal.Zero;
                exchangeOfficeProvision.Prodaja = decimal.Zero;
                exchangeOfficeProvision.ClientCreateDate = workDay.OpenDate;
                exchangeOfficeProvision.ClientLastChangeDate =workDay.OpenDate;
                exchangeOfficeProvisionList.ExchangeOfficeProvision.Add(exchangeOfficeProvision);
            }
            // Attaching the list to workDay is what brings it into the insert once the day is
            // added to the saving context.
            workDay.ExchangeOfficeProvisionList.Add(exchangeOfficeProvisionList);
        }

        private void CreateExchangeOfficeExchangeRateList(ExchangeOfficeWorkDay workDay)
        {
            // Only the list header is built here; the rows are added in
            // FillExchangeOfficeExchangeRateList.
            ExchangeOfficeExchangeRateList exchangeOfficeExchangeRateList = new ExchangeOfficeExchangeRateList();
            exchangeOfficeExchangeRateList.ID = Guid.NewGuid();
            exchangeOfficeExchangeRateList.ExchangeOfficeWorkDayID = workDay.ID;
            exchangeOfficeExchangeRateList.ClientCreateDate = workDay.OpenDate;
            // The rows are filled before the list is attached to workDay, so the day never holds a
            // list without its rows.
            FillExchangeOfficeExchangeRateList(workDay, exchangeOfficeExchangeRateList);
            workDay.ExchangeOfficeExchangeRateList.Add(exchangeOfficeExchangeRateList);
        }

        /// <summary>
        /// Unlike the day-by-day path, each rate row here points at its list through exchangeOfficeExchangeRateList.ID.
        /// </summary>
        private void FillExchangeOfficeExchangeRateList(ExchangeOfficeWorkDay workDay,
            ExchangeOfficeExchangeRateList exchangeOfficeExchangeRateList)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();
            // A currency query separate from the one in CreateExchangeOfficeProvision, run through
            // another short-lived context.
            List<Currency> currencyList = dbContext.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList();
            // One rate row per currency in this query, with its buying, middle and selling rates
            // all at zero.
            foreach (Currency currency in currencyList)
            {
                ExchangeOfficeExchangeRate exchangeOfficeExchangeRate = new ExchangeOfficeExchangeRate();
                exchangeOfficeExchangeRate.ID = Guid.NewGuid();
                exchangeOfficeExchangeRate.CurrencyID = currency.ID;
                exchangeOfficeExchangeRate.ExchangeOfficeExchangeRateListID = exchangeOfficeExchangeRateList.ID;
                // Zero rates are the starting values, because this path copies nothing from an
                // earlier day.
                exchangeOfficeExchangeRate.BuyingRate = decimal.Zero;
                exchangeOfficeExchangeRate.MiddleRate = decimal.Zero;
                exchangeOfficeExchangeRate.SellingRate = decimal.Zero;
                exchangeOfficeExchangeRate.ClientCreateDate = workDay.OpenDate;
                exchangeOfficeExchangeRate.ClientLastChangeDate = workDay.OpenDate;
                exchangeOfficeExchangeRateList.ExchangeOfficeExchangeRate.Add(exchangeOfficeExchangeRate);
            }
        }
        #endregion Methods 
    }
}
