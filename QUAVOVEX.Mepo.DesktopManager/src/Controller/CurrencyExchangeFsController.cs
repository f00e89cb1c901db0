/*
 * Saves a WorkDay model to a file. SaveExchangeOfficeWorkDay hands the model to
 * SerializationController.SerializeToFile and passes that call's bool result back to the caller.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System.Collections.Generic;
    using QUAVOVEX.Mepo.DesktopManager.Model;
    using System.IO.Compression;
    using System.Xml.Serialization;
    using QUAVOVEX.Db.Mepo;

    public class CurrencyExchangeFsController
    {
        public CurrencyExchangeFsController()
        {
        }

        /// <summary>
        /// The model is written as given. Whether it holds transaction data depends on how the
        /// caller built it with MappingController.CreateWorkDay.
        /// </summary>
        public bool SaveExchangeOfficeWorkDay(WorkDay workDay, string fileName)
        {
            return new SerializationController().SerializeToFile<WorkDay>(workDay, fileName);
        }

        public void SaveExchangeOfficeTransaction(string fileName, List<ExchangeOfficeTransaction> transactionList)
        {
        }

        public void SaveExchangeOfficeCashDesk(string fileName, List<ExchangeOfficeCashDesk> cashDeskStateList)
        {
        }
    }
}
