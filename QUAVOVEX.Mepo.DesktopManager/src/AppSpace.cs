/*
 * Holds the application's global state in static properties: fixed version and connection settings
 * set by Init, and settings and reference data read from the database by Load. ValidateDbVersion
 * compares the stored database version with the two version strings the app supports, and
 * ExecuteDbUpdate runs the upgrade script. Init must run first, since it configures
 * DbConnectionController before any DbContext is created. Load then fills the dynamic properties
 * that the rest of the app reads, and it can be called again to refresh them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUAVOVEX.Mepo.DesktopManager.Model;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;

using System.IO.Compression;

namespace QUAVOVEX.Mepo.DesktopManager
{
    public class AppSpace
    {
        #region Static app properties

        public static Boolean IsProduction { get; set; }
        public static String AppCode { get; set; }
        public static AppTypeEnum AppType { get; set; }

        /// <summary>
        /// Current app version.
        /// </summary>
        public static string AppVersion { get; set; }
        /// <summary>
        /// DB compatibility - Maximal value that database with current app version can operate with.
        /// </summary>
        public static string AppDbVersion { get; set; }
        /// <summary>
        /// DB compatibility - Minimal value that database with current app version can update from.
        /// </summary>
        public static string AppDbVersionMin { get; set; }
        #endregion
         
        #region Dynamic app properties

        /// <summary>
        /// Read from a local file rather than the database, as the first step of Load.
        /// </summary>
        public static AppLocalSetting AppLocalSetting { get; set; }

        public static AppParam AppParam { get; set; }
        public static AppBusinessSetting AppBusinessSetting { get; set; }
        public static AppTechSetting AppTechSetting { get; set; }


        public static ExchangeOffice ExchangeOffice { get; set; }
        public static ExchangeOfficeSoftwareLicence ExchangeOfficeSoftwareLicence { get; set; }
        public static ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public static List<ExchangeOfficeService> ExchangeOfficeServiceList { get; set; }
        public static List<Currency> CurrencyList { get; set; }
        public static Currency BaseCurrency { get; set; }

        #endregion

        /// <summary>
        /// ValidateDbVersion compares version strings as exact text, so AppDbVersion and
        /// AppDbVersionMin must match AppParam.DBVersion character for character.
        /// </summary>
        public static void Init()
        {
            IsProduction = true;
            AppCode = "QUAVOVEX.Mepo.DesktopManager";
            AppType = AppTypeEnum.Standard;
            AppVersion = "1.00.0004";
            AppDbVersionMin = "1.00.0003";
            AppDbVersion = "1.00.0004";

            // Standard connects to a local SQL Express database and any other type uses the
            // network connection; both pass on the IsProduction flag.
            if (AppType == AppTypeEnum.Standard)
            {
                DbConnectionController.ConnectionType = ModelControllerConnectionTypeEnum.LocalSqlExpress;
                DbConnectionController.IsProduction = IsProduction;
            }
            else
            {
                DbConnectionController.ConnectionType = ModelControllerConnectionTypeEnum.Network;
                DbConnectionController.IsProduction = IsProduction;
            }
        }

        /// <summary>
        /// Compares the two strings by sort order with the default string comparer of the current
        /// culture, not as numbers. Equal strings give false; otherwise the result is true when
        /// value1 sorts first. For example, "1.00.0003" against "1.00.0004" returns true, while
        /// "1.9" against "1.10" returns false because '1' sorts before '9'.
        /// </summary>
        private static bool IsValue1LessThanValue2(String value1, String value2)
        {
            if (value1 == value2)
                return false;

            var orderedList = new List<String> { value1, value2 }.OrderBy(x => x).ToList();
            var resultString = orderedList[0];

            if (resultString == value1)
                return true;
            else if (resultString == value2)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Returns true when the database is already at AppDbVersion, and false when it is at
        /// AppDbVersionMin and needs ExecuteDbUpdate. Any other version throws, including one newer
        /// than the app. AppParam must hold exactly one row, or an exception is thrown before the
        /// version is read.
        /// </summary>
        public static Boolean ValidateDbVersion()
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            if(db.AppParam.Count() == 0)
                throw new Exception("Неочекивана грешка при провери валидности верзије базе података. База података је у невалидном стању. Не постоје подаци о апликативним параметрима.");
            if (db.AppParam.Count() > 1)
                throw new Exception("Неочекивана грешка при провери валидности верзије базе података. База података је у невалидном стању. Постоји превише записа о апликативним параметрима.");

            var dbVersion = db.AppParam.Select(x => x.DBVersion).Take(1).ToList()[0];

            if(dbVersion == AppDbVersion)
                return true;
            else if (dbVersion == AppDbVersionMin)
                return false;
            else
                throw new Exception("Грешка при провери валидности верзије базе података. Ова верзија апликације не може извршити адекватну миграцију текуће верзије базе података. Инсталирајте одговарајућу верзију апликације, која може да извршити адекватну миграцију ове верзије базе података. Верзија базе:"+ dbVersion);
        }
        /// <summary>
        /// The script for AppDbVersion is cut into batches at every exact, case-sensitive
        /// occurrence of "GO" followed by Environment.NewLine, because GO is a batch separator of
        /// SQL tools and not a statement the server accepts. Each batch runs on its own with no
        /// enclosing transaction. An error therefore stops the loop and leaves the batches already
        /// run applied.
        /// </summary>
        public static void ExecuteDbUpdate()
        {
            var updateSql = DbUpdateContentController.GetDbUpdateSql(AppDbVersion);

            string goKeyword = "GO" + Environment.NewLine;
            var scriptParts = updateSql.Split(new string[] { goKeyword }, StringSplitOptions.RemoveEmptyEntries);

            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            foreach (var cmdSql in scriptParts)
            {
                //Exception if error in sql statement.
                Microsoft.EntityFrameworkCore.RelationalDatabaseFacadeExtensions.ExecuteSqlRaw(db.Database, cmdSql);
            }
        }
        /// <summary>
        /// Reads the local settings file first. It then requires every single-row table to hold
        /// exactly one row, throwing separate messages for empty and duplicate tables before
        /// anything is assigned. Properties are assigned one by one, so a failure inside the try
        /// leaves the earlier ones holding new values and the rest holding old ones.
        /// </summary>
        public static void Load(Guid exchangeOfficeEmployeeID)
        {
            //load local settings
            AppLocalSettingController localSettingController = new AppLocalSettingController();
            AppLocalSetting = localSettingController.OpenFromFile();

            //validate
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            if (db.AppParam.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о апликативним параметрима.");
            if (db.AppBusinessSetting.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о пословним подешавањима.");
            if (db.AppTechSetting.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о техничким подешавањима.");
            if (db.LegalEntityExchangeMarket.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о овлашћеном мењачу.");
            if (db.ExchangeOffice.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о мењачком месту.");
            if (db.ExchangeOfficeSoftwareLicence.Count() == 0)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Не постоје подаци о софтверској лицнеци.");

            if (db.AppParam.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа о апликативним параметрима.");
            if (db.AppBusinessSetting.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа о пословним подешавањима.");
            if (db.AppTechSetting.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа о техничким подешавањима.");
            if (db.LegalEntityExchangeMarket.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа о овлашћеном мењачу.");
            if (db.ExchangeOffice.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа о мењачком месту.");
            if (db.ExchangeOfficeSoftwareLicence.Count() > 1)
                throw new Exception("Неочекивана грешка. База података је у невалидном стању. Постоји превише записа o софтверској лицнеци.");

            try
            {
                AppParam = db.AppParam.Take(1).ToList()[0];
                AppBusinessSetting = db.AppBusinessSetting.Take(1).ToList()[0];
                AppTechSetting = db.AppTechSetting.Take(1).ToList()[0];
                ExchangeOffice = db.ExchangeOffice.Include("LegalEntityExchangeMarket").Take(1).ToList()[0];
                // SingleOrDefault leaves ExchangeOfficeEmployee null when no employee has this ID;
                // that case is not checked here.
                ExchangeOfficeEmployee = db.ExchangeOfficeEmployee.Include("ExchangeOffice").Where(x => x.ID == exchangeOfficeEmployeeID).SingleOrDefault();
                ExchangeOfficeSoftwareLicence = db.ExchangeOfficeSoftwareLicence.Include("ExchangeOfficeSoftwareLicenceParam").Take(1).ToList()[0];

                ExchangeOfficeServiceList = db.ExchangeOfficeService.ToList();
                CurrencyList = db.Currency.ToList();
                // Null when no currency has this type; more than one such currency throws, and the
                // catch below rewraps the exception.
                BaseCurrency = CurrencyList.SingleOrDefault(x => x.TypeID == (int)CurrencyType.CurrencyCentralBankExchangeRate);
            }
            catch (Exception ex)
            {
                // Only the inner message is kept, appended directly after the prefix; the original
                // exception and its stack are not passed on.
                throw new Exception("Неочекивана грешка. Грешка при иницијалном пуњењу података."+ ex.Message);
            }
        }
        /// <summary>
        /// Any AppType other than Standard gets the network version caption.
        /// </summary>
        public static string GetAppTypeCaption()
        {
            if (AppType == AppTypeEnum.Standard)
                return "Стандардна верзија";
            else
                return "Мрежна верзија";
        }
    }
}
