using QUAVOVEX.Db.Mepo;
using System;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    /// <summary>
    /// Opens the cash-desk balances for a work day.
    /// </summary>
    public class ExchangeOfficeCashDeskStateController
    {
        /// <summary>
        /// The work day is reloaded through a fresh context so that the new rows are tracked and
        /// saved by that context. An ID missing from the database gives null and then a
        /// NullReferenceException.
        /// </summary>
        public void CreateExchangeOfficeCashDeskState(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeofficeEmployee)
        {
            using CurrencyExchangeClientDbContext dbContext = ModelController.CreateDbContext();

            ExchangeOfficeWorkDay workDayFromDb = dbContext.ExchangeOfficeWorkDay.Find(workDay.ID);

            DoCreateExchangeOfficeCashDeskState(workDayFromDb, exchangeofficeEmployee);

            try
            {
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                // throw ex resets the stack trace to this line.
                throw ex;
            }
        }

        /// <summary>
        /// Adds six rows, one for each pairing of desk type 1 to 3 with state type 1 or 2, all
        /// owned by the employee and dated at the day's open time. Nothing here stops a second call
        /// from adding a duplicate set.
        /// </summary>
        protected void DoCreateExchangeOfficeCashDeskState(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeofficeEmployee)
        {
            Guid empGuid = exchangeofficeEmployee.ID;

            ExchangeOfficeCashDesk eocd = new ExchangeOfficeCashDesk();

            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 1;
            eocd.ExchangeOfficeCashDeskStateTypeID = 1;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 1;
            eocd.ExchangeOfficeCashDeskStateTypeID = 2;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 2;
            eocd.ExchangeOfficeCashDeskStateTypeID = 1;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 2;
            eocd.ExchangeOfficeCashDeskStateTypeID = 2;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 3;
            eocd.ExchangeOfficeCashDeskStateTypeID = 1;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);

            eocd = new ExchangeOfficeCashDesk();
            eocd.ID = Guid.NewGuid();
            eocd.ExchangeOfficeWorkDayID = workDay.ID;
            eocd.ExchangeOfficeEmployeeID = empGuid;
            eocd.ExchangeOfficeCashDeskTypeID = 3;
            eocd.ExchangeOfficeCashDeskStateTypeID = 2;
            eocd.ClientCreateDate = workDay.OpenDate;
            workDay.ExchangeOfficeCashDesk.Add(eocd);
        }
    }
}
