/*
 * Exports one exchange-office work day to a file. Execute loads the work-day row whose ID comes
 * from Setting and maps it into a WorkDay model through MappingController. Setting decides whether
 * the model includes transaction data. The model is then serialized to
 * Setting.DestinationFilePath. The database context is created once in the constructor, and every
 * Execute call on the same object reuses it.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    using System;
    using System.Linq;
    using QUAVOVEX.Db.Mepo;
    using QUAVOVEX.Mepo.DesktopManager.Model;

    public class CurrencyExchangeExportController
    {
        #region protected field

       protected CurrencyExchangeClientDbContext Db { get; private set; }

       public CurrencyExchangeExportControllerSetting Setting { get; private set; }

        #endregion

        public CurrencyExchangeExportController(CurrencyExchangeExportControllerSetting setting)
        {
            this.Setting = setting;
            this.Db = ModelController.CreateDbContext();
        }

        public void Execute()
        {
            // SingleOrDefault gives null when no row has the ID and throws when several do. A null
            // result is passed on to CreateWorkDay unchanged.
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = this.Db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.ID == Setting.ExchangeOfficeWorkDayID);

            WorkDay workDay;
            try
            {
                // Any exception from mapping or from serialization is rethrown to the caller of
                // Execute. The file is written only after mapping has completed.
                workDay = MappingController.CreateWorkDay(exchangeOfficeWorkDay, Setting.IsContainTransactionData);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            try
            {
                new SerializationController().SerializeToFile<WorkDay>(workDay, Setting.DestinationFilePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
