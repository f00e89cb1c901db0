/*
 * Sets up the cash desks for a work day by adding six cash-desk records to it. There is one record
 * for each pair of desk type (Indoor, Outdoor, Transit) and state type (Before, After), and all
 * six carry the given employee and the work day's open date. The public method opens its own
 * context and reloads the work day by ID so that the records attach to a tracked entity. It then
 * calls the protected builder and saves. The builder itself never saves, so it can also add rows
 * inside a context that the caller owns.
 */
using QUAVOVEX.Db.Mepo;
using System;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class ExchangeOfficeCashDeskStateController
    {
        public void CreateExchangeOfficeCashDeskState(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();

            // Find returns the entity tracked by this context, so adding to its collection is
            // enough for the new rows to be inserted. If no work day has this ID, Find returns
            // null and the builder fails when it reads workDay.ID.
            ExchangeOfficeWorkDay workDayFromDb = dbContext.ExchangeOfficeWorkDay.Find(workDay.ID);

            // Only the in-memory collection changes here. Nothing reaches the database until
            // SaveChanges below.
            DoCreateExchangeOfficeCashDeskState(workDayFromDb, exchangeOfficeEmployee);

            try
            {
                // All six cash-desk rows go to the database in this one SaveChanges call.
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Requires a non-null work day whose ExchangeOfficeCashDesk collection is initialized. It
        /// does not check for existing desks, so a second call for the same day adds another six
        /// records.
        /// </summary>
        protected void DoCreateExchangeOfficeCashDeskState(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            // The employee ID is read once and shared by all six records.
            Guid empGuid = exchangeOfficeEmployee.ID;

            ExchangeOfficeCashDesk eocd = new ExchangeOfficeCashDesk();

            // Keys are generated on the client, so each record has its ID before it is saved.
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Indoor;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            // The timestamp is the work day's OpenDate, not the current time, so all six records
            // carry the same value.
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            // The variable is reused for each new instance. The previous one already sits in the
            // collection, so reassigning the variable does not affect it.
            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Indoor;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Outdoor;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Outdoor;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Transit;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = (int)ExchangeOfficeCashDeskTypeEnum.Transit;
            eocd.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);
        }
    }
}
