/*
 * Activates the software licence for this installation. It sends the codes held in Setting to the
 * central activation service and rejects a reply the service marks invalid. It also rejects a
 * licence whose type does not suit the running application type, and then writes the licence into
 * the local database. ActivateExchangeOfficeSoftwareLicence runs the steps in order:
 * GetDataFromCentralServer, ValidateDataFromServer, then GetExistingLicenceStoredInDb, which
 * decides between importing a new licence and updating the stored one.
 * IsExchangeOfficeSoftwareLicenceActivated only reads the local flag.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Model;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace QUAVOVEX.Mepo.DesktopManager.Controller
{
    public class AppActivationController
    {
        /// <summary>
        /// Holds the exchange office code and activation code that are sent to the service, so it
        /// must be filled before GetDataFromCentralServer runs.
        /// </summary>
        public ActivateApp Setting { get; set; }

        public AppActivationController(ActivateApp setting)
        {
            Setting = setting;
        }

        /// <summary>
        /// Reads the flag from the first AppParam row of a new database context. The table must
        /// hold at least one row, because indexing an empty list with [0] throws.
        /// </summary>
        public bool IsExchangeOfficeSoftwareLicenceActivated()
        {
            if (QUAVOVEX.Db.Mepo.ModelController.CreateDbContext().AppParam.Take(1).ToList()[0].IsSoftwareLicenceActivated)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only when every step succeeds. Every failure, including a reply the service
        /// marks invalid, reaches the caller as an exception.
        /// </summary>
        public async Task<bool> ActivateExchangeOfficeSoftwareLicence()
        {
            QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService.MepoSoftwareLicenceDef dataFromServer = null;
            try
            {
                dataFromServer = await GetDataFromCentralServer();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            // An invalid reply stops activation before anything is validated or written, and the
            // service's own message becomes the exception text.
            if (!dataFromServer.IsValid)
            {
                throw new Exception(dataFromServer.Message);
            }
            try
            {
                ValidateDataFromServer(dataFromServer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            try
            {
                // With no licence row stored yet, the server data is imported as new; otherwise
                // the existing stored licence is updated from it.
                if (GetExistingLicenceStoredInDb() == null)
                {
                    ImportDataFromServiceController.ImportFromMySoftLicActivationServiceToLocalDb(dataFromServer);
                }
                else
                {
                    ImportDataFromServiceController.UpdateFromMySoftLicActivationServiceToLocalDb(dataFromServer);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        public async Task<QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService.MepoSoftwareLicenceDef> GetDataFromCentralServer()
        {
            QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService.AppSoftwareLicenceActivationServiceClient serviceClient = Controller.ServiceController.CreateAppSoftwareLicenceActivationServiceClient();
            // The request names the application by its code and by the name of its AppType enum
            // value, for example "Standard". It names the owner by the exchange office code as
            // text.
            QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService.SoftwareLicenceActivationInputParam inputParam = new AppSoftwareLicenceActivationService.SoftwareLicenceActivationInputParam();
            inputParam.AppCode = AppSpace.AppCode;
            inputParam.AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType);
            inputParam.OwnerCode = Setting.ExchangeOfficeCode.ToString();
            inputParam.ActivationCode = Setting.ExchangeOfficeActivationCode;

            return await serviceClient.SoftwareLicenceActivationAsync(inputParam);
        }

        /// <summary>
        /// Throws when the licence type does not suit the running application. A Standard
        /// application needs TypeID 1; a Special one needs TypeID 10 and an employee count other
        /// than exactly one. Other application types pass unchecked. For example, Standard with
        /// TypeID 10 throws, and Special with TypeID 10 and one employee throws, while Special with
        /// zero employees passes.
        /// </summary>
        public void ValidateDataFromServer(QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService.MepoSoftwareLicenceDef fromItem)
        {
            if (AppSpace.AppType == AppTypeEnum.Standard && fromItem.ExchangeOfficeSoftwareLicence.TypeID != 1) //Standard license cannot be activated with server license
            {
                throw new Exception("Софтверска лиценца коју поседујете је намењена мрежној верзији апликације, а ви покушавате да је активирате са стандардном " +
                            "верзијом апликације! То није дозвољено. Извршите инсталацију стандардне верзије апликације, " +
                            "како би сте могли да извршите активацију.");
            }
            if (AppSpace.AppType == AppTypeEnum.Special)
            {
                if (fromItem.ExchangeOfficeSoftwareLicence.TypeID != 10) //Server license cannot be activated with stander license
                {
                    throw new Exception("Софтверска лиценца коју поседујете није намењена мрежној верзији апликације, а ви покушавате да је активирате са мрежном " +
                            "верзијом апликације! То није дозвољено. Извршите инсталацију стандардне верзије апликације, " +
                            "како би сте могли да извршите активацију.");
                }
                if (fromItem.ExchangeOfficeEmployee.Count() == 1) //Server license cannot have exaclty one exchange office
                {
                    throw new Exception("У мрежној верзији апликације морате да имате активирано више од једног благајничког места. Обратите се техничкој подршци.");
                }
            }
        }

        /// <summary>
        /// Returns null when no licence row is stored. Otherwise it returns the first row that
        /// Take(1) yields, with no ordering applied.
        /// </summary>
        public QUAVOVEX.Db.Mepo.ExchangeOfficeSoftwareLicence GetExistingLicenceStoredInDb()
        {
            CurrencyExchangeClientDbContext dbContext = QUAVOVEX.Db.Mepo.ModelController.CreateDbContext();
            if (dbContext.ExchangeOfficeSoftwareLicence.Count() == 0)
            {
                return null;
            }
            return (dbContext.ExchangeOfficeSoftwareLicence.Take(1).ToList())[0];
        }
    }
}
