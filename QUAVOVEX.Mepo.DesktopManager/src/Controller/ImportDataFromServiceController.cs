/*
 * Copies data delivered by three web-service proxy namespaces into the local database, each method
 * opening its own context from ModelController.CreateDbContext. The import methods load the
 * existing local rows, match each incoming item by ID, date or currency code, overwrite matches in
 * place or add new entities, and persist everything with SaveChanges at the end, so a thrown
 * exception leaves the tracked changes unsaved. The methods share no fields and can be called one
 * by one, but ImportCurrency has to run before ImportExchangeRateList, because rates are stored
 * only for currency codes already present locally. The licence methods split into a first
 * activation, which inserts the office, licence and employee rows, and two update paths, which
 * expect those rows to exist and edit them through the licence row's navigation properties.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    /// <summary>
    /// Holds only static methods and no fields, so every call is independent and gets its state
    /// from the database alone.
    /// </summary>
    class ImportDataFromServiceController
    {
        #region ExchangeOfficeService
        /// <summary>
        /// Upserts service rows by ID. Local rows whose ID is absent from serviceList are neither
        /// deleted nor changed, and an empty list still reaches SaveChanges with nothing to write.
        /// </summary>
        public static void ImportExchangeOfficeService(
            List<ExchangeOfficeInfoService.ExchangeOfficeService> serviceList)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            // The whole table is read once, so each lookup in the loop runs in memory instead of
            // as a query. The loaded entities are tracked by db, so setting their properties is
            // enough for SaveChanges to write them. Items added in the loop are not put into
            // localList, so two service items carrying the same new ID both go to the insert
            // branch and both are added.
            List<QUAVOVEX.Db.Mepo.ExchangeOfficeService> localList = db.ExchangeOfficeService.ToList();

            foreach (ExchangeOfficeInfoService.ExchangeOfficeService serviceItem in serviceList)
            {

                // SingleOrDefault returns null when no local row has this ID, which selects the
                // insert branch. It throws InvalidOperationException if localList holds more than
                // one row with the same ID.
                QUAVOVEX.Db.Mepo.ExchangeOfficeService localItem =
                    localList.SingleOrDefault(x => x.ID == serviceItem.ID);

                if (localItem != null)
                {
                    //update
                    localItem.Name1 = serviceItem.Name1;
                    // ID is the match key and is left alone. Every other field shown is
                    // overwritten with the service value, including a null Description, so local
                    // edits to these fields do not survive an import.
                    localItem.Name2 = serviceItem.Name2;
                    localItem.Name3 = serviceItem.Name3;
                    localItem.NameAscii = serviceItem.NameAscii;
                    localItem.TypeID = serviceItem.TypeID;
                    localItem.OrderNumber = serviceItem.OrderNumber;
                    localItem.TypeClientID = serviceItem.TypeClientID;
                    localItem.CurrencyTypeID = serviceItem.CurrencyTypeID;
                    localItem.ExchangeOfficeCashDeskTypeID = serviceItem.ExchangeOfficeCashDeskTypeID;
                    localItem.StatusID = serviceItem.StatusID;
                    localItem.Description = serviceItem.Description;
                }
                else
                {
                    //insert
                    localItem = new QUAVOVEX.Db.Mepo.ExchangeOfficeService();
                    // The local row takes the server's ID instead of getting a new one, so the
                    // next import finds this row by ID and updates it rather than inserting it
                    // again.
                    localItem.ID = serviceItem.ID;
                    localItem.Name1 = serviceItem.Name1;
                    localItem.Name2 = serviceItem.Name2;
                    localItem.Name3 = serviceItem.Name3;
                    localItem.NameAscii = serviceItem.NameAscii;
                    localItem.TypeID = serviceItem.TypeID;
                    localItem.OrderNumber = serviceItem.OrderNumber;
                    localItem.TypeClientID = serviceItem.TypeClientID;
                    localItem.CurrencyTypeID = serviceItem.CurrencyTypeID;
                    localItem.ExchangeOfficeCashDeskTypeID = serviceItem.ExchangeOfficeCashDeskTypeID;
                    localItem.StatusID = serviceItem.StatusID;
                    localItem.Description = serviceItem.Description;

                    // Add only marks the entity for insertion. The row is written by the single
                    // SaveChanges after the loop, together with all the updates.
                    db.ExchangeOfficeService.Add(localItem);
                }

            }

            // Save changes 
            db.SaveChanges();
        }
        #endregion ExchangeOfficeService

        #region Currency
        /// <summary>
        /// Follows the same upsert-by-ID pattern as ImportExchangeOfficeService for the currency
        /// table. Local currencies missing from serviceList stay as they are.
        /// </summary>
        public static void ImportCurrency(
            List<ExchangeOfficeInfoService.Currency> serviceList)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            List<QUAVOVEX.Db.Mepo.Currency> localList = db.Currency.ToList();

            foreach (var serviceItem in serviceList)
            {
                // The ID is read into a local Guid, and the lookup lambda compares each local row
                // against that value.
                Guid serviceItemID = serviceItem.ID;
                QUAVOVEX.Db.Mepo.Currency localItem =
                    localList.SingleOrDefault(x => x.ID == serviceItemID);

                // Matching on ID rather than on CurrencyCode means a code change sent by the
                // service overwrites the code of the existing row. That matters because
                // ImportExchangeRateList looks currencies up by code.
                if (localItem != null)
                {
                    //update
                    localItem.CurrencyCode = serviceItem.CurrencyCode;
                    // The update branch copies every field except ID: codes, unit, names, type and
                    // status, the IsAllowed flags and the four percent limits.
                    localItem.CurrencyCodeAlfaChar = serviceItem.CurrencyCodeAlfaChar;
                    localItem.OrderNumber = serviceItem.OrderNumber;
                    localItem.Unit = serviceItem.Unit;
                    localItem.Convertible = serviceItem.Convertible;
                    localItem.Name1 = serviceItem.Name1;
                    localItem.Name2 = serviceItem.Name2;
                    localItem.Name3 = serviceItem.Name3;
                    localItem.NameAscii = serviceItem.NameAscii;
                    localItem.TypeID = serviceItem.TypeID;
                    localItem.StatusID = serviceItem.StatusID;
                    localItem.IsInCurrency = serviceItem.IsInCurrency;
                    localItem.IsAllowedUlaz = serviceItem.IsAllowedUlaz;
                    localItem.IsAllowedIzlaz = serviceItem.IsAllowedIzlaz;
                    localItem.IsAllowedOtkupOpticajne = serviceItem.IsAllowedOtkupOpticajne;
                    localItem.IsAllowedOtkupOstecene = serviceItem.IsAllowedOtkupOstecene;
                    localItem.IsAllowedOtkupVanopticajne = serviceItem.IsAllowedOtkupVanopticajne;
                    localItem.IsAllowedProdaja = serviceItem.IsAllowedProdaja;
                    localItem.IsAllowedZamena = serviceItem.IsAllowedZamena;
                    localItem.OtkupExchangeRatePercentMax = serviceItem.OtkupExchangeRatePercentMax;
                    localItem.OtkupProvisionPercentMax = serviceItem.OtkupProvisionPercentMax;
                    localItem.ProdajaExchangeRatePercentMax = serviceItem.ProdajaExchangeRatePercentMax;
                    localItem.ProdajaProvisionPercentMax = serviceItem.ProdajaProvisionPercentMax;
                }
                else
                {
                    //insert
                    localItem = new QUAVOVEX.Db.Mepo.Currency();
                    // The insert branch keeps the server ID, so ExchangeRate rows created later
                    // point to the same key on client and server.
                    localItem.ID = serviceItem.ID;
                    localItem.CurrencyCode = serviceItem.CurrencyCode;
                    localItem.CurrencyCodeAlfaChar = serviceItem.CurrencyCodeAlfaChar;
                    localItem.OrderNumber = serviceItem.OrderNumber;
                    localItem.Unit = serviceItem.Unit;
                    localItem.Convertible = serviceItem.Convertible;
                    localItem.Name1 = serviceItem.Name1;
                    localItem.Name2 = serviceItem.Name2;
                    localItem.Name3 = serviceItem.Name3;
                    localItem.NameAscii = serviceItem.NameAscii;
                    localItem.TypeID = serviceItem.TypeID;
                    localItem.StatusID = serviceItem.StatusID;
                    localItem.IsInCurrency = serviceItem.IsInCurrency;
                    localItem.IsAllowedUlaz = serviceItem.IsAllowedUlaz;
                    localItem.IsAllowedIzlaz = serviceItem.IsAllowedIzlaz;
                    localItem.IsAllowedOtkupOpticajne = serviceItem.IsAllowedOtkupOpticajne;
                    localItem.IsAllowedOtkupOstecene = serviceItem.IsAllowedOtkupOstecene;
                    localItem.IsAllowedOtkupVanopticajne = serviceItem.IsAllowedOtkupVanopticajne;
                    localItem.IsAllowedProdaja = serviceItem.IsAllowedProdaja;
                    localItem.IsAllowedZamena = serviceItem.IsAllowedZamena;
                    localItem.OtkupExchangeRatePercentMax = serviceItem.OtkupExchangeRatePercentMax;
                    localItem.OtkupProvisionPercentMax = serviceItem.OtkupProvisionPercentMax;
                    localItem.ProdajaExchangeRatePercentMax = serviceItem.ProdajaExchangeRatePercentMax;
                    localItem.ProdajaProvisionPercentMax = serviceItem.ProdajaProvisionPercentMax;

                    // Queued for insert. It becomes visible to db.Currency queries in a later
                    // context only after SaveChanges below.
                    db.Currency.Add(localItem);
                }
            }

            // Save changes
            db.SaveChanges();
        }
        #endregion Currency

        #region ExchangeRateList
        /// <summary>
        /// Stores one rate list, identified locally by its Date. A list whose date is not yet
        /// stored is inserted together with all its rates. A list with a stored date has its rates
        /// merged by currency code: a code already present gets new values and a new code gets a
        /// new rate row. Either way, the work day with the same date is flagged as having its list
        /// loaded.
        /// </summary>
        public static void ImportExchangeRateList(ExchangeOfficeInfoService.ExchangeRateList serviceItem)
        {
            // The time is read once and used for both client timestamps of a new list, so
            // ClientCreateDate equals ClientLastChangeDate on insert. The update branch does not
            // touch either field.
            DateTime serverTime = TimeController.GetCurrentTimeInRequiredTimeZone();
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // The currency table is loaded once so that every rate can be resolved from its
            // CurrencyCode to the local currency ID in memory.
            List<QUAVOVEX.Db.Mepo.Currency> currencyList = db.Currency.ToList();

            //we dont need to look for just one item in ExchangeRateList because Ordinal number of day is unique in ExchangeRateList
            //update item exist
            QUAVOVEX.Db.Mepo.ExchangeRateList localItem =
                db.ExchangeRateList.SingleOrDefault(x => x.Date == serviceItem.Date);

            // The lookup above is a query against the database. It finds only rows already saved,
            // and it throws if two stored lists share the same Date.
            if (localItem == null)
            {
                //insert
                localItem = new QUAVOVEX.Db.Mepo.ExchangeRateList();
                // The list ID comes from the service. The new rates take it as ExchangeRateListID,
                // so it must be set before the loop.
                localItem.ID = serviceItem.ID;
                localItem.CreateDate = serviceItem.CreateDate;
                localItem.Date = serviceItem.Date;
                localItem.DateTo = serviceItem.DateTo;
                localItem.ExchangeRateListNumber = serviceItem.ExchangeRateListNumber;
                // These two client timestamps are the only values on the list that come from local
                // time rather than from the service.
                localItem.ClientCreateDate = serverTime;
                localItem.ClientLastChangeDate = serverTime;
                //exchange rate
                foreach (var item in serviceItem.ExchangeRate)
                {
                    // Rates are linked by currency code, not by the service's currency ID.
                    // SingleOrDefault throws if two local currencies share a code.
                    QUAVOVEX.Db.Mepo.Currency currency = currencyList.SingleOrDefault(x => x.CurrencyCode == item.CurrencyCode);
                    if (currency == null)
                    {
                        // A code missing from the local currency table aborts the whole import.
                        // SaveChanges is never reached, so no part of the list or its rates is
                        // stored.
                        throw new Exception("Неочекивана грешка. У курсној листи НБС постоји валута која се не налази у локалном шифарнику валута мењачнице.");
                    }

                    // Each new rate keeps the service's ID and takes the currency ID from the
                    // local currency found by code.
                    QUAVOVEX.Db.Mepo.ExchangeRate exchangeRate = new QUAVOVEX.Db.Mepo.ExchangeRate();
                    exchangeRate.ID = item.ID;
                    exchangeRate.CurrencyID = currency.ID;
                    exchangeRate.ExchangeRateListID = localItem.ID;
                    exchangeRate.BuyingRate = item.BuyingRate;
                    exchangeRate.MiddleRate = item.MiddleRate;
                    exchangeRate.SellingRate = item.SellingRate;
                    // The rate is linked both by ExchangeRateListID and by joining the list's
                    // ExchangeRate collection, so it is inserted along with the list.
                    localItem.ExchangeRate.Add(exchangeRate);
                }
                // Adding the list after its rates have joined its collection queues the list and
                // every rate for the same SaveChanges.
                db.ExchangeRateList.Add(localItem);

                //update in local db exchangeofficeWorkDay.IsExchangeRateListLoad for this LocalDate
                QUAVOVEX.Db.Mepo.ExchangeOfficeWorkDay day =
                db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == serviceItem.Date);

                // The flag is set only when a work day row for this exact Date already exists. No
                // work day is created here, so for a date with no work day the list is stored but
                // nothing records that it was loaded.
                if (day != null)
                {
                    day.IsExchangeRateListLoad = true;
                }
            }
            else
            {
                //update
                List<QUAVOVEX.Db.Mepo.ExchangeRate> exchangeRateList = localItem.ExchangeRate.ToList();
                // Merges the incoming rates into the stored list. Stored rates for currencies the
                // service no longer sends are kept unchanged, so a merged list can hold more rates
                // than the incoming one.
                foreach (var item in serviceItem.ExchangeRate)
                {
                    // The incoming rate must still map to a local currency, or the exception
                    // discards every change made so far in this update.
                    QUAVOVEX.Db.Mepo.Currency currency = currencyList.SingleOrDefault(x => x.CurrencyCode == item.CurrencyCode);
                    if (currency == null)
                    {
                        throw new Exception("Неочекивана грешка. У курсној листи НБС постоји валута која се не налази у локалном шифарнику валута мењачнице.");
                    }

                    // The stored rate is matched through its Currency navigation's code.
                    // SingleOrDefault throws if the stored list already holds two rates for one
                    // currency.
                    QUAVOVEX.Db.Mepo.ExchangeRate exchangeRate = 
                    exchangeRateList.SingleOrDefault(x => x.Currency.CurrencyCode == item.CurrencyCode);

                    // This currency appears in the stored list for the first time. The service's
                    // rate ID is used, as in the insert branch.
                    if (exchangeRate == null)
                    {
                        exchangeRate = new QUAVOVEX.Db.Mepo.ExchangeRate();
                        exchangeRate.ID = item.ID;
                        exchangeRate.CurrencyID = currency.ID;
                        exchangeRate.ExchangeRateListID = localItem.ID;
                        exchangeRate.BuyingRate = item.BuyingRate;
                        exchangeRate.MiddleRate = item.MiddleRate;
                        exchangeRate.SellingRate = item.SellingRate;
                        localItem.ExchangeRate.Add(exchangeRate);
                    }
                    else {
                        // The existing rate keeps its own ID. Its currency link, list link and
                        // three rates are overwritten with the incoming values.
                        exchangeRate.CurrencyID = currency.ID;
                        exchangeRate.ExchangeRateListID = localItem.ID;
                        exchangeRate.BuyingRate = item.BuyingRate;
                        exchangeRate.MiddleRate = item.MiddleRate;
                        exchangeRate.SellingRate = item.SellingRate;
                    }                    
                }

                //update in local db exchangeofficeWorkDay.IsExchangeRateListLoad for this LocalDate
                QUAVOVEX.Db.Mepo.ExchangeOfficeWorkDay day =
                    db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == serviceItem.Date);

                // The same work-day flagging as the insert branch, so re-importing a list for a
                // date also sets the flag.
                if (day != null)
                {
                    day.IsExchangeRateListLoad = true;
                }
            }

            // Save changes
            db.SaveChanges();
        }
        #endregion ExchangeRateList

        #region AppBusinessSetting
        /// <summary>
        /// Keeps exactly one AppBusinessSetting row. With no rows it inserts one with key 1, with
        /// one row it overwrites that row's three values, and with more than one row it throws
        /// before changing anything.
        /// </summary>
        public static void ImportAppBusinessSetting(ExchangeOfficeInfoService.AppBusinessSetting serviceItem)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            //we dont need to look for just one item in AppBusinessSetting because this table is (1) item
            List<QUAVOVEX.Db.Mepo.AppBusinessSetting> dbList = db.AppBusinessSetting.ToList();

            // Count() runs on the already loaded list, so this check does not query the database
            // again.
            if (dbList.Count() > 1)
            {
                // Nothing has been changed yet when this throws, and the using declaration
                // disposes the context.
                throw new Exception("Неочекивана грешка. Невалидно стање у бази. Не може бити више бизнис правила");
            }
            else if (dbList.Count() == 0)
            {
                //insert
                QUAVOVEX.Db.Mepo.AppBusinessSetting dbItem =
                new QUAVOVEX.Db.Mepo.AppBusinessSetting();
                // The single row always gets key 1 on insert. The service value carries no ID for
                // it.
                dbItem.ID = 1;
                dbItem.OtkupMaxProvision = serviceItem.OtkupMaxProvision;
                dbItem.TransactionAuthorizationAmmount = serviceItem.TransactionAuthorizationAmmount;
                dbItem.TransactionAuthorizationAmmountInCurrency = serviceItem.TransactionAuthorizationAmmountInCurrency;
                db.AppBusinessSetting.Add(dbItem);
            }
            else
            {
                //update item exist
                QUAVOVEX.Db.Mepo.AppBusinessSetting dbItem = dbList[0];
                if (dbItem != null)
                {
                    // The update copies the same three fields as the insert, leaving the row's ID
                    // unchanged.
                    dbItem.OtkupMaxProvision = serviceItem.OtkupMaxProvision;
                    dbItem.TransactionAuthorizationAmmount = serviceItem.TransactionAuthorizationAmmount;
                    dbItem.TransactionAuthorizationAmmountInCurrency = serviceItem.TransactionAuthorizationAmmountInCurrency;
                }
            }

            // Save changes
            db.SaveChanges();
        }
        #endregion AppBusinessSetting

        #region AppTechSetting
        /// <summary>
        /// Applies the same single-row rule as ImportAppBusinessSetting to AppTechSetting: insert
        /// with key 1 when the table is empty, update when it holds one row, throw when it holds
        /// more.
        /// </summary>
        public static void ImportAppTechSetting(ExchangeOfficeInfoService.AppTechSetting serviceItem)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            //we dont need to look for just one item in AppTechSetting because this table is (1) item
            List<QUAVOVEX.Db.Mepo.AppTechSetting> dbList = db.AppTechSetting.ToList();

            if (dbList.Count() > 1)
            {
                // Thrown before any change, so the existing rows are left as they were.
                throw new Exception("Неочекивана грешка. Невалидно стање у бази. Не може бити више бизнис правила.");
            }
            else if (dbList.Count() == 0)
            {
                //insert
                QUAVOVEX.Db.Mepo.AppTechSetting dbItem =
                new QUAVOVEX.Db.Mepo.AppTechSetting();
                // Fixed key 1, the same convention as the business setting row.
                dbItem.ID = 1;
                dbItem.SoftwareLicenceDisconectedWorkNumOfDay = serviceItem.SoftwareLicenceDisconectedWorkNumOfDay;
                dbItem.SoftwareLicencePaymentWarningNumOfDay = serviceItem.SoftwareLicencePaymentWarningNumOfDay;
                db.AppTechSetting.Add(dbItem);
            }
            else
            {
                //update item exist
                QUAVOVEX.Db.Mepo.AppTechSetting dbItem = dbList[0];
                if (dbItem != null)
                {
                    // Only the two day-count settings are copied. The ID of the existing row stays
                    // the same.
                    dbItem.SoftwareLicenceDisconectedWorkNumOfDay = serviceItem.SoftwareLicenceDisconectedWorkNumOfDay;
                    dbItem.SoftwareLicencePaymentWarningNumOfDay = serviceItem.SoftwareLicencePaymentWarningNumOfDay;
                }
            }

            // Save changes
            db.SaveChanges();
        }
        #endregion AppTechSetting

        #region ExchangeOfficeWorkDayDeletePeriod
        /// <summary>
        /// Passes the date to the context's method of the same name. No SaveChanges is called in
        /// this method.
        /// </summary>
        public static void ExchangeOfficeWorkDayDeletePeriod(DateTime date)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Whatever this context method does with the date happens inside this call. The
            // context is disposed when the method returns.
            db.ExchangeOfficeWorkDayDeletePeriod(date);
        }
        #endregion ExchangeOfficeWorkDayDeletePeriod

        #region ImportFromMySoftLicActivationServiceToLocalDb
        /// <summary>
        /// First activation. Inserts new rows for the legal entity, the office, the licence, the
        /// licence parameters and every employee, taking their IDs from the service, then sets the
        /// activation flag on the first AppParam row. No existing rows are looked up, so the
        /// incoming IDs are expected to be absent locally, and everything is written by one
        /// SaveChanges.
        /// </summary>
        public static void ImportFromMySoftLicActivationServiceToLocalDb
            (AppSoftwareLicenceActivationService.MepoSoftwareLicenceDef fromItem)
        {
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            // Reads the five parts of the licence definition. A null part throws
            // NullReferenceException when its first field is read below, and a null employee array
            // throws when the loop starts, all before anything is saved.
            AppSoftwareLicenceActivationService.LegalEntityExchangeMarket ExLego = fromItem.LegalEntityExchangeMarket;
            AppSoftwareLicenceActivationService.ExchangeOffice ExOffice = fromItem.ExchangeOffice;
            AppSoftwareLicenceActivationService.ExchangeOfficeSoftwareLicence ExSoftLicence = fromItem.ExchangeOfficeSoftwareLicence;
            AppSoftwareLicenceActivationService.ExchangeOfficeSoftwareLicenceParam ExSoftLicenceParam = fromItem.ExchangeOfficeSoftwareLicenceParam;
            AppSoftwareLicenceActivationService.ExchangeOfficeEmployee[] ExEmps = fromItem.ExchangeOfficeEmployee;

            // Legal entity fields, including the audit users and dates, are copied as the service
            // sent them.
            QUAVOVEX.Db.Mepo.LegalEntityExchangeMarket legalEntity = new QUAVOVEX.Db.Mepo.LegalEntityExchangeMarket();
            legalEntity.ID = ExLego.ID;            
            legalEntity.Code = ExLego.Code;
            legalEntity.Name = ExLego.Name;
            legalEntity.NationalID = ExLego.NationalID;
            legalEntity.TaxID = ExLego.TaxID;
            legalEntity.CreateUserID = ExLego.CreateUserID;
            legalEntity.CreateDate = ExLego.CreateDate;
            legalEntity.LastChangeUserID = ExLego.LastChangeUserID;
            legalEntity.LastChangeDate = ExLego.LastChangeDate;
            db.LegalEntityExchangeMarket.Add(legalEntity);

            // The office keeps the service's LegalEntityExchangeMarketID, which ties it by key to
            // the legal entity inserted just above.
            QUAVOVEX.Db.Mepo.ExchangeOffice exOffice = new QUAVOVEX.Db.Mepo.ExchangeOffice();
            exOffice.ID = ExOffice.ID;
            exOffice.LegalEntityExchangeMarketID = ExOffice.LegalEntityExchangeMarketID;
            exOffice.Code = (int)ExOffice.Code;
            exOffice.Name = ExOffice.Name;
            exOffice.City = ExOffice.City;
            exOffice.Address = ExOffice.Address;
            exOffice.Phone = ExOffice.Phone;
            exOffice.TypeID = ExOffice.TypeID;
            exOffice.StatusID = ExOffice.StatusID;
            exOffice.CreateUserID = ExOffice.CreateUserID;
            exOffice.CreateDate = ExOffice.CreateDate;
            exOffice.LastChangeUserID = ExOffice.LastChangeUserID;
            exOffice.LastChangeDate = ExOffice.LastChangeDate;
            db.ExchangeOffice.Add(exOffice);
             
            // The licence row copies every licence field from the service, including the password
            // and activation code.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicence ExSoftware_ = new QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicence();
            ExSoftware_.ID = ExSoftLicence.ID;
            ExSoftware_.IsSoftwareSupport = ExSoftLicence.IsSoftwareSupport;
            ExSoftware_.NumberOfTerminals = ExSoftLicence.NumberOfTerminals;
            ExSoftware_.SoftwareSupportOrganizationPartID = ExSoftLicence.SoftwareSupportOrganizationPartID;
            ExSoftware_.SoftwareLicenceStartDate = ExSoftLicence.SoftwareLicenceStartDate;
            ExSoftware_.SoftwareLicenceLastPayDate = ExSoftLicence.SoftwareLicenceLastPayDate;
            ExSoftware_.SoftwareLicenceEndDate = ExSoftLicence.SoftwareLicenceEndDate;
            ExSoftware_.SoftwarePassword = ExSoftLicence.SoftwarePassword;
            ExSoftware_.SoftwareActivationCode = ExSoftLicence.SoftwareActivationCode;
            ExSoftware_.TypeID = ExSoftLicence.TypeID;
            ExSoftware_.StatusID = ExSoftLicence.StatusID;
            ExSoftware_.Description = ExSoftLicence.Description;
            ExSoftware_.CreateUserID = ExSoftLicence.CreateUserID;
            ExSoftware_.CreateDate = ExSoftLicence.CreateDate;
            ExSoftware_.LastChangeUserID = ExSoftLicence.LastChangeUserID;
            ExSoftware_.LastChangeDate = ExSoftLicence.LastChangeDate;

            db.ExchangeOfficeSoftwareLicence.Add(ExSoftware_);

            // The licence parameters carry the legal entity and location texts, copied as the
            // service sent them.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicenceParam ExSoftware = new QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicenceParam();
            ExSoftware.ID = ExSoftLicenceParam.ID;
            ExSoftware.LegalEntityName = ExSoftLicenceParam.LegalEntityName;
            ExSoftware.LocationName = ExSoftLicenceParam.LocationName;
            ExSoftware.LocationAddress = ExSoftLicenceParam.LocationAddress;
            ExSoftware.LocationCity = ExSoftLicenceParam.LocationCity;
            ExSoftware.LocationPhone = ExSoftLicenceParam.LocationPhone;
            ExSoftware.CreateUserID = ExSoftLicenceParam.CreateUserID;
            ExSoftware.CreateDate = ExSoftLicenceParam.CreateDate;
            ExSoftware.LastChangeUserID = ExSoftLicenceParam.LastChangeUserID;
            ExSoftware.LastChangeDate = ExSoftLicenceParam.LastChangeDate;

            db.ExchangeOfficeSoftwareLicenceParam.Add(ExSoftware);

            // Each employee from the service becomes a new local row. An empty array adds none,
            // and the rest of the activation still goes ahead.
            foreach (AppSoftwareLicenceActivationService.ExchangeOfficeEmployee fromEOE in ExEmps)
            {
                QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee eOE = new QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee();
                eOE.ID = fromEOE.ID;
                // The office link comes from the office built above rather than from the employee
                // record, so every employee belongs to this office.
                eOE.ExchangeOfficeID = exOffice.ID;
                eOE.Code = fromEOE.Code;
                eOE.UserName = fromEOE.UserName;
                eOE.Password = fromEOE.Password;
                eOE.Name = fromEOE.Name;
                eOE.NameAscii = fromEOE.NameAscii;
                // The type and status are set to fixed values whatever the service sent for the
                // employee.
                eOE.TypeID = 1;//Type 1 = administrator
                eOE.StatusID = 20;//Status 20 = active
                eOE.Description = fromEOE.Description;
                eOE.CreateUserID = fromEOE.CreateUserID;
                // Both employee dates come from the local clock through DateTime.Now, unlike the
                // office and licence rows, whose dates come from the service.
                eOE.CreateDate = DateTime.Now;
                eOE.LastChangeUserID = fromEOE.LastChangeUserID;
                eOE.LastChangeDate = DateTime.Now;

                db.ExchangeOfficeEmployee.Add(eOE);
            }

            // Takes the first AppParam row. ToList()[0] throws ArgumentOutOfRangeException when
            // the table is empty, before anything is saved.
            QUAVOVEX.Db.Mepo.AppParam appParam = db.AppParam.Take(1).ToList()[0];
            // The flag is set in the same SaveChanges as the inserts, so it is stored only
            // together with them.
            appParam.IsSoftwareLicenceActivated = true;

            // Save changes 
            db.SaveChanges();
        }
        #endregion ImportFromMySoftLicActivationServiceToLocalDb

        #region UpdateFromMySoftLicActivationServiceToLocalDb
        /// <summary>
        /// Re-applies a licence definition from the activation service to rows that already exist.
        /// It loads the first licence row, reaches the office and legal entity through its
        /// navigations, overwrites their fields and the licence parameters, upserts the employees,
        /// and sets the activation flag again.
        /// </summary>
        public static void UpdateFromMySoftLicActivationServiceToLocalDb(AppSoftwareLicenceActivationService.MepoSoftwareLicenceDef fromItem)
        {
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // The first licence row is the anchor for every other row changed here. The call
            // throws when the licence table is empty.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicence ExSoftLicence = db.ExchangeOfficeSoftwareLicence.Take(1).ToList()[0];
            // All local employees are loaded once for the in-memory matching in the loop below.
            List<QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee> localEOElist = db.ExchangeOfficeEmployee.ToList();

            AppSoftwareLicenceActivationService.LegalEntityExchangeMarket ExLego = fromItem.LegalEntityExchangeMarket;
            AppSoftwareLicenceActivationService.ExchangeOffice ExOffice = fromItem.ExchangeOffice;
            AppSoftwareLicenceActivationService.ExchangeOfficeSoftwareLicence ExSoftLicenceServ = fromItem.ExchangeOfficeSoftwareLicence;
            AppSoftwareLicenceActivationService.ExchangeOfficeSoftwareLicenceParam ExSoftLicenceParam = fromItem.ExchangeOfficeSoftwareLicenceParam;
            AppSoftwareLicenceActivationService.ExchangeOfficeEmployee[] ExEmps = fromItem.ExchangeOfficeEmployee;

            // The legal entity is reached through licence, then ExchangeOffice, then
            // LegalEntityExchangeMarket. A null navigation along that path throws
            // NullReferenceException.
            QUAVOVEX.Db.Mepo.LegalEntityExchangeMarket legalEntity = ExSoftLicence.ExchangeOffice.LegalEntityExchangeMarket;
            legalEntity.ID = ExLego.ID;
            legalEntity.Code = ExLego.Code;
            legalEntity.Name = ExLego.Name;
            legalEntity.NationalID = ExLego.NationalID;
            legalEntity.TaxID = ExLego.TaxID;
            legalEntity.CreateUserID = ExLego.CreateUserID;
            legalEntity.CreateDate = ExLego.CreateDate;
            legalEntity.LastChangeUserID = ExLego.LastChangeUserID;
            legalEntity.LastChangeDate = ExLego.LastChangeDate;

            // The office is the same navigation target the legal entity was reached through. Its
            // fields are overwritten from the service's office record.
            QUAVOVEX.Db.Mepo.ExchangeOffice expOffice = ExSoftLicence.ExchangeOffice;
            expOffice.ID = ExOffice.ID;
            expOffice.LegalEntityExchangeMarketID = ExOffice.LegalEntityExchangeMarketID;
            expOffice.Code = (int)ExOffice.Code;
            expOffice.Name = ExOffice.Name;
            expOffice.City = ExOffice.City;
            expOffice.Address = ExOffice.Address;
            expOffice.Phone = ExOffice.Phone;
            expOffice.TypeID = ExOffice.TypeID;
            expOffice.StatusID = ExOffice.StatusID;
            expOffice.CreateUserID = ExOffice.CreateUserID;
            expOffice.CreateDate = ExOffice.CreateDate;
            expOffice.LastChangeUserID = ExOffice.LastChangeUserID;
            expOffice.LastChangeDate = ExOffice.LastChangeDate;

            ExSoftLicence.ID = ExSoftLicenceServ.ID;
            ExSoftLicence.IsSoftwareSupport = ExSoftLicenceServ.IsSoftwareSupport;
            ExSoftLicence.NumberOfTerminals = ExSoftLicenceServ.NumberOfTerminals;
            ExSoftLicence.SoftwareSupportOrganizationPartID = ExSoftLicenceServ.SoftwareSupportOrganizationPartID;
            ExSoftLicence.SoftwareLicenceStartDate = ExSoftLicenceServ.SoftwareLicenceStartDate;
            ExSoftLicence.SoftwareLicenceLastPayDate = ExSoftLicenceServ.SoftwareLicenceLastPayDate;
            ExSoftLicence.SoftwareLicenceEndDate = ExSoftLicenceServ.SoftwareLicenceEndDate;
            ExSoftLicence.SoftwarePassword = ExSoftLicenceServ.SoftwarePassword;
            ExSoftLicence.SoftwareActivationCode = ExSoftLicenceServ.SoftwareActivationCode;
            ExSoftLicence.TypeID = ExSoftLicenceServ.TypeID;
            ExSoftLicence.StatusID = ExSoftLicenceServ.StatusID;
            ExSoftLicence.Description = ExSoftLicenceServ.Description;
            ExSoftLicence.CreateUserID = ExSoftLicenceServ.CreateUserID;
            ExSoftLicence.CreateDate = ExSoftLicenceServ.CreateDate;
            ExSoftLicence.LastChangeUserID = ExSoftLicenceServ.LastChangeUserID;
            ExSoftLicence.LastChangeDate = ExSoftLicenceServ.LastChangeDate;

            // The parameter row is reached through the licence's
            // ExchangeOfficeSoftwareLicenceParam navigation, not by a query.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicenceParam ExSoftware = ExSoftLicence.ExchangeOfficeSoftwareLicenceParam;
            ExSoftware.ID = ExSoftLicenceParam.ID;
            ExSoftware.LegalEntityName = ExSoftLicenceParam.LegalEntityName;
            ExSoftware.LocationName = ExSoftLicenceParam.LocationName;
            ExSoftware.LocationAddress = ExSoftLicenceParam.LocationAddress;
            ExSoftware.LocationCity = ExSoftLicenceParam.LocationCity;
            ExSoftware.LocationPhone = ExSoftLicenceParam.LocationPhone;
            ExSoftware.CreateUserID = ExSoftLicenceParam.CreateUserID;
            ExSoftware.CreateDate = ExSoftLicenceParam.CreateDate;
            ExSoftware.LastChangeUserID = ExSoftLicenceParam.LastChangeUserID;
            ExSoftware.LastChangeDate = ExSoftLicenceParam.LastChangeDate;

            // Employees sent by the service are upserted. Local employees absent from the array
            // are left unchanged.
            foreach (AppSoftwareLicenceActivationService.ExchangeOfficeEmployee fromEOE in ExEmps)
            {
                // A local employee matches only when both ID and Code agree. A row with the same
                // ID but a different Code is not matched, so a new entity with that ID goes to the
                // insert path.
                QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee localEOE = localEOElist.SingleOrDefault(x => x.ID == fromEOE.ID && x.Code == fromEOE.Code);
                QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee eOE = localEOE;

                // An unmatched employee gets a new entity carrying the service ID. It is added to
                // the set only after all its fields are filled in below.
                if (eOE == null)
                {
                    eOE = new QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee();
                    eOE.ID = fromEOE.ID;
                }

                // The same assignments serve new and existing employees. An existing employee
                // therefore also gets its type and status reset to the fixed values.
                eOE.ExchangeOfficeID = expOffice.ID;
                eOE.Code = fromEOE.Code;
                eOE.UserName = fromEOE.UserName;
                eOE.Password = fromEOE.Password;
                eOE.Name = fromEOE.Name;
                eOE.NameAscii = fromEOE.NameAscii;
                eOE.TypeID = 1;//Type 1 = administrator
                eOE.StatusID = 20;//Status 20 = active
                eOE.Description = fromEOE.Description;
                eOE.CreateUserID = fromEOE.CreateUserID;
                // CreateDate is set to the local time here too, so an existing employee's creation
                // date is replaced on every update.
                eOE.CreateDate = DateTime.Now;
                eOE.LastChangeUserID = fromEOE.LastChangeUserID;
                eOE.LastChangeDate = DateTime.Now;

                // Only new entities are added. Matched ones are already tracked by db, and their
                // changes are written by SaveChanges.
                if (localEOE == null)
                {
                    db.ExchangeOfficeEmployee.Add(eOE);
                }
            }

            // Requires at least one AppParam row, the same as the activation path, and sets the
            // activation flag on the first row.
            QUAVOVEX.Db.Mepo.AppParam appParam = db.AppParam.Take(1).ToList()[0];
            appParam.IsSoftwareLicenceActivated = true;
            // Save changes 
            db.SaveChanges();

            // Save changes 
            db.SaveChanges();
        }
        #endregion UpdateFromMySoftLicActivationServiceToLocalDb

        #region UpdateFromMySoftLicServiceToLocalDbToLocalDb
        /// <summary>
        /// Applies the same licence update as UpdateFromMySoftLicActivationServiceToLocalDb, but
        /// from the ExchangeOfficeSoftwareLicenceInfoService proxy types. Employees are matched by
        /// ID only, SoftwareActivationCode is not among the copied licence fields, and AppParam is
        /// not touched.
        /// </summary>
        public static void UpdateFromMySoftLicServiceToLocalDbToLocalDb
            (ExchangeOfficeSoftwareLicenceInfoService.MepoSoftwareLicenceDef fromItem)
        {

            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Uses the first licence row as the anchor, as in the activation update. It throws
            // when the licence table is empty.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicence ExSoftLicence = db.ExchangeOfficeSoftwareLicence.Take(1).ToList()[0];
            List<QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee> localEOElist = db.ExchangeOfficeEmployee.ToList();

            ExchangeOfficeSoftwareLicenceInfoService.LegalEntityExchangeMarket ExLego = fromItem.LegalEntityExchangeMarket;
            ExchangeOfficeSoftwareLicenceInfoService.ExchangeOffice ExOffice = fromItem.ExchangeOffice;
            ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicence ExSoftLicenceServ = fromItem.ExchangeOfficeSoftwareLicence;
            ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceParam ExSoftLicenceParam = fromItem.ExchangeOfficeSoftwareLicenceParam;
            ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeEmployee[] ExEmps = fromItem.ExchangeOfficeEmployee;

            // A null office or legal entity navigation on the licence row throws here, before
            // anything is saved.
            QUAVOVEX.Db.Mepo.LegalEntityExchangeMarket legalEntity = ExSoftLicence.ExchangeOffice.LegalEntityExchangeMarket;
            legalEntity.ID = ExLego.ID;
            legalEntity.Code = ExLego.Code;
            legalEntity.Name = ExLego.Name;
            legalEntity.NationalID = ExLego.NationalID;
            legalEntity.TaxID = ExLego.TaxID;
            legalEntity.CreateUserID = ExLego.CreateUserID;
            legalEntity.CreateDate = ExLego.CreateDate;
            legalEntity.LastChangeUserID = ExLego.LastChangeUserID;
            legalEntity.LastChangeDate = ExLego.LastChangeDate;

            QUAVOVEX.Db.Mepo.ExchangeOffice expOffice = ExSoftLicence.ExchangeOffice;
            expOffice.ID = ExOffice.ID;
            expOffice.LegalEntityExchangeMarketID = ExOffice.LegalEntityExchangeMarketID;
            expOffice.Code = (int)ExOffice.Code;
            expOffice.Name = ExOffice.Name;
            expOffice.City = ExOffice.City;
            expOffice.Address = ExOffice.Address;
            expOffice.Phone = ExOffice.Phone;
            expOffice.TypeID = ExOffice.TypeID;
            expOffice.StatusID = ExOffice.StatusID;
            expOffice.CreateUserID = ExOffice.CreateUserID;
            expOffice.CreateDate = ExOffice.CreateDate;
            expOffice.LastChangeUserID = ExOffice.LastChangeUserID;
            expOffice.LastChangeDate = ExOffice.LastChangeDate;

            // The licence fields are overwritten from the service, so the stored activation code
            // is kept as it was.
            ExSoftLicence.ID = ExSoftLicenceServ.ID;
            ExSoftLicence.IsSoftwareSupport = ExSoftLicenceServ.IsSoftwareSupport;
            ExSoftLicence.NumberOfTerminals = ExSoftLicenceServ.NumberOfTerminals;
            ExSoftLicence.SoftwareSupportOrganizationPartID = ExSoftLicenceServ.SoftwareSupportOrganizationPartID;
            ExSoftLicence.SoftwareLicenceStartDate = ExSoftLicenceServ.SoftwareLicenceStartDate;
            ExSoftLicence.SoftwareLicenceLastPayDate = ExSoftLicenceServ.SoftwareLicenceLastPayDate;
            ExSoftLicence.SoftwareLicenceEndDate = ExSoftLicenceServ.SoftwareLicenceEndDate;
            ExSoftLicence.SoftwarePassword = ExSoftLicenceServ.SoftwarePassword;
            ExSoftLicence.TypeID = ExSoftLicenceServ.TypeID;
            ExSoftLicence.StatusID = ExSoftLicenceServ.StatusID;
            ExSoftLicence.Description = ExSoftLicenceServ.Description;
            ExSoftLicence.CreateUserID = ExSoftLicenceServ.CreateUserID;
            ExSoftLicence.CreateDate = ExSoftLicenceServ.CreateDate;
            ExSoftLicence.LastChangeUserID = ExSoftLicenceServ.LastChangeUserID;
            ExSoftLicence.LastChangeDate = ExSoftLicenceServ.LastChangeDate;

            // The parameter row is reached through the licence navigation and overwritten field by
            // field.
            QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicenceParam ExSoftware = ExSoftLicence.ExchangeOfficeSoftwareLicenceParam;
            ExSoftware.ID = ExSoftLicenceParam.ID;
            ExSoftware.LegalEntityName = ExSoftLicenceParam.LegalEntityName;
            ExSoftware.LocationName = ExSoftLicenceParam.LocationName;
            ExSoftware.LocationAddress = ExSoftLicenceParam.LocationAddress;
            ExSoftware.LocationCity = ExSoftLicenceParam.LocationCity;
            ExSoftware.LocationPhone = ExSoftLicenceParam.LocationPhone;
            ExSoftware.CreateUserID = ExSoftLicenceParam.CreateUserID;
            ExSoftware.CreateDate = ExSoftLicenceParam.CreateDate;
            ExSoftware.LastChangeUserID = ExSoftLicenceParam.LastChangeUserID;
            ExSoftware.LastChangeDate = ExSoftLicenceParam.LastChangeDate;

            foreach (ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeEmployee fromEOE in ExEmps)
            {
                // Matching by ID alone means an employee whose Code changed on the service side
                // updates the existing row instead of creating a second one. SingleOrDefault
                // throws if two local employees share an ID.
                QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee localEOE = localEOElist.SingleOrDefault(x => x.ID == fromEOE.ID);
                QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee eOE = localEOE;

                if (eOE == null)
                {
                    eOE = new QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee();
                    eOE.ID = fromEOE.ID;
                }

                // The shared assignments apply to new and existing employees alike, so both get
                // the fixed type and status and fresh local timestamps.
                eOE.ExchangeOfficeID = expOffice.ID;
                eOE.Code = fromEOE.Code;
                eOE.UserName = fromEOE.UserName;
                eOE.Password = fromEOE.Password;
                eOE.Name = fromEOE.Name;
                eOE.NameAscii = fromEOE.NameAscii;
                eOE.TypeID = 1;//Type 1 = administrator
                eOE.StatusID = 20;//Status 20 = active
                eOE.Description = fromEOE.Description;
                eOE.CreateUserID = fromEOE.CreateUserID;
                eOE.CreateDate = DateTime.Now;
                eOE.LastChangeUserID = fromEOE.LastChangeUserID;
                eOE.LastChangeDate = DateTime.Now;

                // Matched employees are already tracked, so only the new ones need Add before the
                // final SaveChanges.
                if (localEOE == null)
                {
                    db.ExchangeOfficeEmployee.Add(eOE);
                }
            }

            // Save changes
            db.SaveChanges();
        }
        #endregion UpdateFromMySoftLicServiceToLocalDbToLocalDb
    }
}
