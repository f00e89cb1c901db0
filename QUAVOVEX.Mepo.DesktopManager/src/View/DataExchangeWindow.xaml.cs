/*
 * Runs a single data exchange between this desktop client and several central web services when
 * the window loads, and writes a progress log into logTextBox as it goes. Window_Loaded sets the
 * order: the licence activation check, the licence info download with a re-check of the logged-in
 * employee, then office info, the upload of closed work days, and the support info check for
 * messages and versions. The two licence steps return bool and can stop the run. The three later
 * steps report only through shared bool fields, which Window_Loaded reads at the end to build one
 * error message. BeginProcess must run before the services and EndProcess after them, because the
 * window refuses to close until EndProcess sets isCanCloseWindow. Local state is read and written
 * through fresh contexts from Db.Mepo.ModelController, mainly the AppParam row with ID 1 and the
 * ExchangeOfficeWorkDay and ExchangeRateList tables.
 */
using QUAVOVEX.Mepo.DesktopManager.AppSoftwareLicenceActivationService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for DataExchangeWindow.xaml
    /// </summary>
    public partial class DataExchangeWindow : Window
    {
        #region Fields
        /// <summary>
        /// Variable is used to find out whether the execution of the download 
        /// data from the central server is error-free.
        /// </summary>
        private bool IsProcessExchangeOfficeInfoServiceValid;

        /// <summary>
        /// Variable is used to find out whether the execution of the package data from the central server is error-free.
        /// </summary>
        private bool IsProcessDataPackageServiceValid;

        /// <summary>
        /// Variable is used to find out whether the execution of the process
        /// downloading information about messages  and application versions
        /// from the central server is error-free.
        /// </summary>
        private bool IsProcessAppSupportInfoServiceValid;

        /// <summary>
        /// A variable that stores information about the current license as it comes from the service.
        /// </summary>
        private SoftwareLicenceValidation SoftwareLicenceValidation;

        /// <summary>
        /// Server time from the office info service. It is assigned as soon as that call succeeds.
        /// Window_Loaded later saves it as SoftwareLicenceLastTimeChecked and shows it in the clock
        /// warning. If the server time step never runs, it keeps default(DateTime).
        /// </summary>
        private DateTime ServerDate;
        /// <summary>
        /// Result of the two-minute clock comparison in ProcessExchangeOfficeInfoService.
        /// Window_Loaded sets it to true first, so a failed time download does not trigger the
        /// clock warning by itself.
        /// </summary>
        private bool IsSistemTimeValid;
        /// <summary>
        /// Set by the message check in ProcessAppSupportInfoService. Window_Loaded reads it at the
        /// end to decide whether to show the new-message notice.
        /// </summary>
        private bool IsExistNewMessage { get; set; }
        /// <summary>
        /// Number of messages from the last message check. It is read only for the log line written
        /// when that number is above zero.
        /// </summary>
        private int NewMessageCount { get; set; }
        /// <summary>
        /// True when the update list holds a version other than the running one, or when the
        /// running version is missing from a non-empty list. It drives the new-version notice at
        /// the end of Window_Loaded.
        /// </summary>
        private bool IsExistNewUpdate { get; set; }


        /// <summary>
        /// Gate read by Window_Closing and cancelButton_Click. It is false from construction and
        /// from BeginProcess until EndProcess, so the window stays open while services are being
        /// called.
        /// </summary>
        private bool isCanCloseWindow;
        /// <summary>
        /// Whole log text. WriteMessage appends to it and then assigns the full string to
        /// logTextBox, so the box always shows everything written since the last ClearMessagePanel.
        /// </summary>
        private string logString = String.Empty;

        /// <summary>
        /// Separators written into the log. The longest goes between services, the middle one
        /// around groups of actions, and the shortest around each exchange rate list download.
        /// </summary>
        private string MessageServiceDelimiter = "--------------------------------------";
        private string MessageActionGroupDelimiter = "-------------------";
        private string MessageActionDelimiter = "----------";


        #endregion

        #region Constructors
        public DataExchangeWindow()
        {
            InitializeComponent();
            // Closing is blocked from the start, before Window_Loaded begins the exchange.
            isCanCloseWindow = false;
        }

        #endregion
        #region Events Handlers

        /// <summary>
        /// Escape only asks the window to close. Window_Closing cancels that request while
        /// isCanCloseWindow is false, so Escape has an effect only after EndProcess.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }


        /// <summary>
        /// Every close attempt, whether from Escape, the title bar or a DialogResult assignment,
        /// passes through here and is cancelled until the exchange has ended.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isCanCloseWindow == true)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Drives the whole exchange. The two licence steps act as gates: a failure stops the run,
        /// and an invalid licence or a changed employee login kills the process. After that the
        /// three service steps run in sequence whatever each other's outcome, and they only record
        /// failure in flags. Every await resumes on the UI thread, so controls and fields are used
        /// directly without dispatching.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The service steps only ever set their flags to false, so all of them start as true
            // here. IsSistemTimeValid also starts as true, so the clock warning appears only after
            // a comparison that actually failed.
            IsProcessExchangeOfficeInfoServiceValid = true;
            IsSistemTimeValid = true;
            IsProcessDataPackageServiceValid = true;
            IsProcessAppSupportInfoServiceValid = true;

            // The log is cleared before the first message is written.
            await BeginProcess();

            //Service Exchange Office Software Licence Activation Service
            await WriteMessage("Почетак размене података са централним сервером");
            await WriteMessage(MessageServiceDelimiter);
            // False when either the service probe or the validation download throws.
            // SoftwareLicenceValidation is assigned only when the download succeeds.
            bool IsServiceActivationValidAndLisenceValid = await this.ProcessAppSoftwareLicenceActivationService();

            if (IsServiceActivationValidAndLisenceValid == false)
            {
                await WriteMessage("Размена података са централним сервером је прекинута");

                // EndProcess writes its own generic caption, so the caption is set after it to
                // replace that text with the interrupted message.
                EndProcess();
                captionLabel.Content = "Процес размене података са централним сервером је прекинут...";
                return;
            }
            else
            {
                // A null validation object falls through to the next step. Only an explicit
                // IsValid of false shuts the application down.
                if (SoftwareLicenceValidation != null && SoftwareLicenceValidation.IsValid == false)
                {
                    MessageBox.Show("Ваша софтверска лицнеца није валидна! Апликација ће бити затворена.\r\nПоново покрените апликацију и извршите њену активацију са валидним активационим кодом.");

                    // Clears IsSoftwareLicenceActivated in the AppParam row with ID 1 before the
                    // process is killed, so the stored state reflects the invalid licence at the
                    // next start. MessageBox.Show blocks until the user closes it, so the text is
                    // seen before this runs.
                    var cedb = Db.Mepo.ModelController.CreateDbContext();
                    var appParam = cedb.AppParam.SingleOrDefault(x => x.ID == 1);
                    appParam.IsSoftwareLicenceActivated = false;
                    cedb.SaveChanges();

                    // Kill ends the process at once, without Window_Closing or any other shutdown
                    // code, so the SaveChanges above must finish first.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    return;
                }

                else
                {
                    await WriteMessage(MessageServiceDelimiter);
                    //Service Exchange Office Software Licence Info Service
                    bool IsServiceExchangeOfficeSoftwareLicenceInfoServiceValid =
                        await this.ProcessExchangeOfficeSoftwareLicence();

                    // False here covers the probe, the download, a null or invalid licence and a
                    // failed local import. The detailed reason is already in the log, and the
                    // message box only says the exchange stopped.
                    if (IsServiceExchangeOfficeSoftwareLicenceInfoServiceValid == false)
                    {
                        await WriteMessage("Размена података са централним сервером је прекинута");
                        MessageBox.Show("Дошло је до неочекиване грешке приликом провере софтверске лиценце! Процес размене података је прекинут!");
                        EndProcess();
                        captionLabel.Content = "Процес размене података са централним сервером је прекинут...";
                        return;
                    }
                    else
                    {
                        // The lookup runs right after the licence data has been written locally.
                        // The employee held in AppSpace must still match a row on code, user name
                        // and password together.
                        var cedb = Db.Mepo.ModelController.CreateDbContext();

                        var currentEmployee = AppSpace.ExchangeOfficeEmployee;
                        var wfEmployee = cedb.ExchangeOfficeEmployee
                                                .SingleOrDefault(x => x.Code == currentEmployee.Code
                                                                      && x.UserName == currentEmployee.UserName
                                                                      && x.Password == currentEmployee.Password);

                        // No matching row means the stored credentials no longer match the
                        // logged-in user. The user is told and the process is killed, with no
                        // local write before it.
                        if (wfEmployee == null)
                        {
                            await WriteMessage("Размена података са централним сервером је прекинута");
                            MessageBox.Show("Након преузимања података о софтверској лиценци дошло је до промене корисничког имена или лозинке за ваше благајничко место. Апликација ће бити затворена.\r\n Поново покрените апликацију и улогујете се са новим корисничким именом и лозинком.");
                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                            return;
                        }
                    }
                }
            }

            // Reached only when both licence steps passed and the employee still matches.
            await WriteMessage(MessageServiceDelimiter);


            //Service Exchange Office Info Service
            await this.ProcessExchangeOfficeInfoService();

          
            // The data package step runs even if the office info step failed. Its outcome is kept
            // only in IsProcessDataPackageServiceValid.
            await WriteMessage(MessageServiceDelimiter);
            //Service Data Package Service
            await this.ProcessDataPackageService();


            // Support info runs last. Its message request reads AppSpace.AppParam, and that runs
            // before the AppParam save and the AppSpace.Load call below.
            await WriteMessage(MessageServiceDelimiter);

            //Service Support Info Service
            await this.ProcessAppSupportInfoService();

            await WriteMessage(MessageServiceDelimiter);
            await WriteMessage("Крај размене података са централним сервером");
            await WriteMessage(MessageServiceDelimiter);
            await WriteMessage("Синхронизација података са централним сервером је завршена");
            await WriteMessage(MessageServiceDelimiter);

            // Saves ServerDate as the time of this check in AppParam row ID 1. This happens even
            // when some service steps failed.
            var cedbContext = Db.Mepo.ModelController.CreateDbContext();
            var appParm = cedbContext.AppParam.SingleOrDefault(x => x.ID == 1);
            appParm.SoftwareLicenceLastTimeChecked = ServerDate;
            cedbContext.SaveChanges();

            // Called after all of this run's local writes, with the ID of the current employee.
            AppSpace.Load(AppSpace.ExchangeOfficeEmployee.ID);

            // Closing becomes possible from here, before the result dialogs below appear.
            EndProcess();

            // Each flag is tested on its own, so one message box can list up to three failed
            // steps, one line each. For example, failures in office info and support info give two
            // lines, and a data package success adds nothing.
            if (IsProcessExchangeOfficeInfoServiceValid == false
                || IsProcessDataPackageServiceValid == false
                || IsProcessAppSupportInfoServiceValid == false)
            {
                string message = string.Empty;

                if (IsProcessExchangeOfficeInfoServiceValid == false)
                {
                    message += "Било је грешака приликом преузимања података са централног сервера." + Environment.NewLine;
                }

                if (IsProcessDataPackageServiceValid == false)
                {
                    message += "Било је грешака приликом слања извештаја на централни сервер." + Environment.NewLine;
                }

                if (IsProcessAppSupportInfoServiceValid == false)
                {
                    message += "Било је грешака приликом преузимања информација о порукама и новим верзијама апликација." + Environment.NewLine;
                }

                captionLabel.Content = "Процес размене података са централним сервером је извршен са грешкама.";
                MessageBox.Show(message);
            }
            else
            {
                captionLabel.Content = "Процес размене података са централним сервером је успешно извршен.";
            }

            // Shown apart from the error summary. A failed clock comparison clears no step flag,
            // so a run can report success and still warn about the clock.
            if (IsSistemTimeValid==false)
            {
                MessageBox.Show("Уочено је да ваше системско време није синхронизовано са системским временом централног сервера. Ускладите ваше системско са системским временом централног сервера."+ServerDate.ToString(), "Упозорење");
            }

            // The notices appear one after another, each modal, after any error summary.
            if (IsExistNewMessage)
            {
                MessageBox.Show(
                    "Имате нових порука. Да би сте погледали поруке изаберите опцију Преглед порука.",
                    "Обавештење");
            }

            if (IsExistNewUpdate)
            {
                MessageBox.Show(
                    "Имате нових верзија апликације. Да би сте извршили преузимање нових верзија апликације изаберите опцију Преузимање нових верзија апликације.",
                    "Обавештење");
            }
        }

        /// <summary>
        /// Before EndProcess the button is disabled and the flag is false, so a click does nothing.
        /// Afterwards, setting DialogResult closes a window opened with ShowDialog, and
        /// Window_Closing lets that close through.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (isCanCloseWindow == true)
            {
                DialogResult = false;
            }
        }

        #endregion
        #region Exchange Office Software Licence Activation Service
        /// <summary>
        /// Метода врши комуникацију са сервисом за активацију софтверских лиценци
        /// и преузима податке о валидности софтверске лиценце.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ProcessAppSoftwareLicenceActivationService()
        {
            // A service info call comes first to see whether the activation service answers. Only
            // whether it throws matters; its result is not examined.
            try
            {
                await WriteMessage("Започета провера доступности сервиса за активацију софтверске лиценце.");
                var serviceInfo = await this.GetAppSoftwareLicenceActivationServiceInfo();
                await WriteMessage("Успешно завршена провера доступности сервиса за активацију софтверске лиценце.");
            }
            catch (Exception exceptionFromServiceInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionFromServiceInfo.Message);
                return false;
            }

            try
            {
                await WriteMessage("Започетo преузимање података о валидности софтверске лиценце.");

                // The result goes into the field that Window_Loaded tests for IsValid. An
                // exception leaves the field unchanged and returns false.
                var selidityModel = await this.GetSoftwareLicenceValidation();

                this.SoftwareLicenceValidation = selidityModel;

                await WriteMessage("Успешно завршено преузимање података о валидности софтверске лиценце.");
            }
            catch (Exception exceptionFromGetCountry)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери валиданости ваше лиценце." + @"
Грешка:" + exceptionFromGetCountry.Message);

                return false;
            }

            // True means only that both calls completed. Licence validity is decided in
            // Window_Loaded from SoftwareLicenceValidation.
            return true;
        }

        /// <summary>
        /// Метода проверава доступност сервиса за активацију софтверских лиценци и враћа информацију о сервису.
        /// </summary>
        /// <returns></returns>
        private async Task<ServiceInfo> GetAppSoftwareLicenceActivationServiceInfo()
        {
            // Exceptions from the controller propagate to
            // ProcessAppSoftwareLicenceActivationService, which logs them and returns false.
            var serviceInfo =
                await Controller.ServiceAppSoftwareLicenceActivationController.GetServiceInfoAsync();
            return serviceInfo;
        }

        private async Task<SoftwareLicenceValidation> GetSoftwareLicenceValidation()
        {
            // Returns the controller's result unchanged. A failure surfaces as an exception in the
            // caller's second try block.
            var countryInfo =
                await Controller.ServiceAppSoftwareLicenceActivationController.GetSoftwareLicenceValidation();
            return countryInfo;
        }
        #endregion

        #region Exchange Office Software Licence Info Service
        /// <summary>
        /// Метода врши комуникацију са сервисом: ServiceExchangeOfficeSoftwareLicenceInfo.svc
        /// и у стуктуре података апликације уписује податке о софтверској лиценци.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> ProcessExchangeOfficeSoftwareLicence()
        {
            // Follows the same pattern as the activation step: probe, then download. Any exception
            // is logged and returns false.
            try
            {
                await WriteMessage("Започета провера доступности сервиса о софтверској лиценци.");
                var serviceInfo = await this.GetExchangeOfficeSoftwareLicenceInfoServiceInfo();
                await WriteMessage("Успешно извршена провера доступности сервиса о софтверској лиценци.");
            }
            catch (Exception exceptionFromServiceInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionFromServiceInfo.Message);
                return false;
            }

            // Declared outside the try so the checks below can use the downloaded object.
            ExchangeOfficeSoftwareLicenceInfoService.MepoSoftwareLicenceDef softLicence = null;
            try
            {
                await WriteMessage("Започето преузимање података о софтверској лиценци.");


                var softwareLicence = await this.GetExchangeOfficeSoftwareLicence();

                softLicence = softwareLicence;


                await WriteMessage("Успешно извршено преузимање података о софтверској лиценци.");
            }
            catch (Exception exceptionFromGetExchangeOfficeSoftwareLicence)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању података о софтверској лиценци.
 Грешка:" + exceptionFromGetExchangeOfficeSoftwareLicence.Message);

                return false;
            }

            // There are three outcomes: a null object, an invalid licence or a valid licence. Only
            // a valid licence is written to the local database, and only a successful import lets
            // the method return true.
            if (softLicence != null)
            {
                if (softLicence.IsValid)
                {
                    try
                    {
                        // An import error is logged and returns false, and Window_Loaded then
                        // stops the exchange.
                        Controller.ImportDataFromServiceController.UpdateFromMySoftLicServiceToLocalDbToLocalDb(softLicence);
                    }
                    catch (Exception softLicenceUpdateLocalDbException)
                    {
                        await WriteMessage(
                            @"Догодила се неочекивана грешка при уписивању подaтака о софтверској лиценци у локалну базу података." +
                                          @"
" + " Грешка:" + softLicenceUpdateLocalDbException.Message);

                        return false;
                    }
                }
                else
                {
                    // The service's own Message is included so the log shows why the licence was
                    // rejected.
                    await WriteMessage(
                        string.Format(@"Сервис је вратио информацију да је лиценца невалидна .Процес ће бити прекинут.
Порука:{0}",
                            softLicence.Message));

                    return false;
                }
            }
            else
            {
                // A missing object is treated as an error, because validity cannot be decided
                // without it.
                await WriteMessage(
                    string.Format(@"Догодила се неочекивана грешка при преузимању података о софтверској лиценци. Мора постојати објекат са информацијом о валидности лиценце."));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceExchangeOfficeSoftwareLicenceInfo.svc и враћа информацију о 
        /// типу и верзији тог сервиса.
        /// </summary>
        /// <returns></returns>
        private async Task<ExchangeOfficeSoftwareLicenceInfoService.ServiceInfo> GetExchangeOfficeSoftwareLicenceInfoServiceInfo()
        {
            Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService.ServiceInfo serviceInfo =
                await Controller.ServiceExchangeOfficeSoftwareLicenceInfoController.GetServiceInfoAsync();
            return serviceInfo;
        }

        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceExchangeOfficeSoftwareLicenceInfo.svc и враћа податке
        /// о софтверској лиценци мењачнице.
        /// </summary>
        /// <returns></returns>
        private async Task<ExchangeOfficeSoftwareLicenceInfoService.MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicence()
        {
            // The request names the office by its code from AppSpace and the licence TypeID held
            // in AppSpace, and sends ExchangeOfficeTypeAppID as the fixed value 20.
            Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService.MepoSoftwareLicenceDef softwareLicence = await Controller.ServiceExchangeOfficeSoftwareLicenceInfoController.GetExchangeOfficeSoftwareLicence(new Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService.ExchangeOfficeSoftwareLicenceInputParam()
            {
                ExchangeOfficeCode = AppSpace.ExchangeOffice.Code,
                ExchangeOfficeTypeID = AppSpace.ExchangeOfficeSoftwareLicence.TypeID,
                ExchangeOfficeTypeAppID = 20
            });
            return softwareLicence;
        }
        #endregion

        #region Exchange Office Info Service
        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceExchangeOfficeInfo.svc и у стуктуре података
        /// апликације уписује податке о сиситемском времену и о параметрима сервисa мењачког биоре.
        /// Такође ажурира шифарник послова, шифарник валута и курсне листе.
        /// </summary>
        /// <returns></returns>
        private async Task ProcessExchangeOfficeInfoService()
        {
            // The probe, server-time and settings failures set
            // IsProcessExchangeOfficeInfoServiceValid to false and skip everything after them.
            // Failures in client info, job codes, currencies, rate lists and the retention period
            // are only logged, and the following steps still run.
            try
            {
                await WriteMessage("Започета провера доступности сервиса са информацијама за Мепо апликацију.");
                // If the info service does not answer, the flag is cleared and none of the later
                // downloads, rate lists or cleanup run.
                var serviceInfo = await this.GetExchangeOfficeInfoServiceInfo();
                await WriteMessage("Успешно извршена проверена доступност сервиса са информацијама за Мепо апликацију.");
            }
            catch (Exception exceptionFromServiceInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionFromServiceInfo.Message);
                IsProcessExchangeOfficeInfoServiceValid = false;
                return;
            }

            try
            {
                await WriteMessage("Започето преузимање података о системском времену централног сервера.");
                // ServerDate is assigned before the comparison, so it keeps this value even if
                // later steps fail.
                var serverDate = await this.GetCurrentDateTimeAsync();
                ServerDate = serverDate;

                await WriteMessage("Успешно преузето системско време централног сервера.");

                // Client time comes from BLL.TimeController in its required time zone and is
                // compared with the server value as the service returned it.
                var cliendDate = BLL.TimeController.GetCurrentTimeInRequiredTimeZone();

                // Strict two-minute window on both sides. With a server time of 10:00:00, a client
                // time of 10:01:59 passes, while 10:02:00 or 09:58:00 fails.
                if ((serverDate.AddMinutes(-2) < cliendDate) && (cliendDate < serverDate.AddMinutes(2)))
                {
                    IsSistemTimeValid = true;
                    await WriteMessage("Системско на вашој машини je синхронизовано са системским временом централног сервера.");
                }
                else
                {
                    // Only the warning flag changes. The step continues and its validity flag
                    // stays set.
                    IsSistemTimeValid = false;

                    await WriteMessage(@"Системско време на вашој машини није синхронизовано са системским временом на централном серверу. Системско време централног сервера је:"+serverDate.ToString());
                }
            }
            catch (Exception exceptionGetDate)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању информација о системском времену централног сервера. Проверите да ли је активна ваша интернет конекција.
 Грешка: " + exceptionGetDate.Message);
                IsProcessExchangeOfficeInfoServiceValid = false;
                return;
            }

            try
            {
                await WriteMessage("Започето слање клијентских системских информација.");
                // Client system info is collected locally and sent. A failure here is only logged
                // and does not clear the step flag.
                var clientInfo = Controller.ClientInfoController.GetClientInfo();
                await this.SendClientInfoAsync(AppSpace.ExchangeOffice.Code, clientInfo);
                await WriteMessage("Успешно извршено слање клијентских системских информација.");
            }
            catch (Exception exceptionSendingClientInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при слању клијентских ситемских информација. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionSendingClientInfo.Message);
            }

            try
            {
                await WriteMessage("Започето преузимање бизнис правила са централног сервера.");
                // The settings are imported as soon as they arrive, so a download failure and an
                // import failure land in the same catch.
                var appBusinessSetting = await this.GetAppBusinessSettingAsync(AppSpace.ExchangeOffice.Code);
                Controller.ImportDataFromServiceController.ImportAppBusinessSetting(appBusinessSetting);
                await WriteMessage("Успешно извршено преузимање бизнис правила са централног сервера.");
            }
            catch (Exception exceptionGetAppBusinessSetting)
            {
                // A business settings failure returns from the whole info step. Tech settings,
                // code lists, exchange rate lists and the retention cleanup are then skipped, and
                // the step flag is cleared.
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању бизнис правила са централног сервера.
 Грешка:" + exceptionGetAppBusinessSetting.Message);
                IsProcessExchangeOfficeInfoServiceValid = false;
                return;
            }

            try
            {
                await WriteMessage("Започето преузимање апликативних правила са централног сервера.");
                // Runs only after business settings were imported, and its failure likewise ends
                // the whole info step.
                var appTechSetting = await this.GetAppTechSettingAsync(AppSpace.ExchangeOffice.Code);
                Controller.ImportDataFromServiceController.ImportAppTechSetting(appTechSetting);
                await WriteMessage("Успешно извршено преузимање апликативних правила са централног сервера.");
            }
            catch (Exception exceptionGetAppTechSetting)
            {
                // Same as for business settings: the remaining downloads and the cleanup are
                // skipped, and the flag is cleared.
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању апликативних правила са централног сервера.
 Грешка:" + exceptionGetAppTechSetting.Message);
                IsProcessExchangeOfficeInfoServiceValid = false;
                return;
            }

            try
            {
                await WriteMessage("Започето преузимање шифарника послова.");
                // Job code list. A download or import failure is only logged and the flag stays
                // set.
                var exchangeOfficeServiceList = await this.GetExchangeOfficeServiceAsync();
                Controller.ImportDataFromServiceController.ImportExchangeOfficeService(exchangeOfficeServiceList);
                await WriteMessage("Успешно извршено преузимање шифарника послова.");
            }
            catch (Exception exceptionGetExchangeOfficeService)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању информација о шифарнику мењачких послова. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionGetExchangeOfficeService.Message);
            }

            try
            {
                // The download sits in the outer try and the import in the inner one, so the log
                // tells a network failure apart from a local save failure. Both are only logged.
                var curList = await this.GetCurrencyAsync();

                try
                {
                    await WriteMessage("Започето преузимање шифарника валута.");
                    Controller.ImportDataFromServiceController.ImportCurrency(curList.ToList());
                    await WriteMessage("Успешно извршено преузимање шифарника валута.");
                }
                catch (Exception exceptionSaveCurrency)
                {
                    await WriteMessage(
                          @"Догодила се неочекивана грешка при снимању података о шифарнику валута у локалну базу података.
 Грешка:" + exceptionSaveCurrency.Message);
                }
             }
                 catch (Exception exceptionGetCurrency)
                 {
                     await WriteMessage(
                         @"Догодила се неочекивана грешка при преузимању информација о шифарнику валута. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionGetCurrency.Message);
                 }


            // Rate lists are fetched one date at a time. GetExchangeRateList catches its own
            // errors and returns null, so one bad date does not stop the others, and none of these
            // failures clear the step flag.
            await WriteMessage("Започето преузимање курсних листи НБС.");
            await WriteMessage(this.MessageActionGroupDelimiter);
            // This call is not inside any try block here.
            var datesForExchangeRateListLoad = GetDateForExchangeRateList();

            if (datesForExchangeRateListLoad != null)
            {
                foreach (var date in datesForExchangeRateListLoad)
                {
                    var exchangeRateList = await GetExchangeRateList(date);

                    // Null covers both a date with no published list and a failed download. In
                    // either case nothing is saved for that date.
                    if (exchangeRateList != null)
                    {
                        await SaveExchangeRateListToLocalDb(exchangeRateList);
                    }
                }
            }

            await WriteMessage("Завршено преузимање курсних листи НБС.");
            await WriteMessage(this.MessageActionGroupDelimiter);


            await WriteMessage("Започето преузимање и обрада информације о периоду за који се чувају подаци на клијентским машинама.");
            await WriteMessage(this.MessageActionGroupDelimiter);

            // Stays null if the download throws or the service returns no date, and the cleanup
            // below is then skipped.
            DateTime? storingMinDate = null;

            try
            {
                await WriteMessage("Започето преузимање информације о периоду.");
                storingMinDate = await GetWorkDayStoringMinDateAsync();
                await WriteMessage("Успешно извршено преузимање информације о периоду.");
            }
            catch (Exception exceptionGetWorkDayStoringMinDate)
            {
                await WriteMessage(
                          @"Догодила се неочекивана грешка при преузимању информације о периоду за који се чувају подаци на клијентским машинама.
 Грешка:" + exceptionGetWorkDayStoringMinDate.Message);
            }

            if (storingMinDate.HasValue)
            {

                try
                {
                    await WriteMessage("Започето брисање података о радним данима.");
                    // Passes the server's minimum storing date to the controller, which deletes
                    // local work day data for that period. A failure is only logged.
                    Controller.ImportDataFromServiceController.ExchangeOfficeWorkDayDeletePeriod(storingMinDate.Value);
                    await WriteMessage("Успешно извршено брисање података о радним данима.");

                }
                catch (Exception exceptionGetWorkDayStoringMinDate)
                {
                    await WriteMessage(
                        @"Догодила се неочекивана грешка при брисању података о радним данима на клијентској машини.
 Грешка:" + exceptionGetWorkDayStoringMinDate.Message);
                }
            }
            
            await WriteMessage("Завршено преузимање и обрада информације о периоду за који се чувају подаци на клијентским машинама.");
            await WriteMessage(this.MessageActionGroupDelimiter);
        


            return;
        }

        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceExchangeOfficeInfo.svc и враћа информацију о 
        /// типу и верзији тог сервиса.
        /// </summary>
        /// <returns></returns>
        private async Task<ExchangeOfficeInfoService.ServiceInfo> GetExchangeOfficeInfoServiceInfo()
        {
            var serviceInfo = await Controller.ServiceExchangeOfficeInfoController.GetServiceInfoAsync();
            return serviceInfo;
        }

        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceExchangeOfficeInfo.svc и враћа информацију
        /// о времену на серверу.
        /// </summary>
        /// <returns></returns>
        private async Task<DateTime> GetCurrentDateTimeAsync()
        {
            // Returns the server time as the controller gives it. Exceptions reach the caller's
            // catch, which clears the step flag.
            var utcTime = await Controller.ServiceExchangeOfficeInfoController.GetCurrentDateTimeAsync();
            return utcTime;

        }

        /// <summary>
        /// Sends the office code and the collected client info. There is no result, only an
        /// exception on failure.
        /// </summary>
        private async Task SendClientInfoAsync(long exchangeOfficeCode, ExchangeOfficeInfoService.ClientInfo clientInfo)
        {
            await Controller.ServiceExchangeOfficeInfoController.SendClientInfoAsync(exchangeOfficeCode, clientInfo);
        }

        /// <summary>
        /// Settings are requested per office code, and the import is left to the caller.
        /// </summary>
        private async Task<ExchangeOfficeInfoService.AppBusinessSetting> GetAppBusinessSettingAsync(long exchangeOfficeCode)
        {
            var appBusinessSetting = await Controller.ServiceExchangeOfficeInfoController.GetAppBusinessSettingAsync(exchangeOfficeCode);
            return appBusinessSetting;
        }

        private async Task<ExchangeOfficeInfoService.AppTechSetting> GetAppTechSettingAsync(long exchangeOfficeCode)
        {
            var appTechSetting = await Controller.ServiceExchangeOfficeInfoController.GetAppTechSettingAsync(exchangeOfficeCode);
            return appTechSetting;
        }

        private async Task<List<ExchangeOfficeInfoService.ExchangeOfficeService>> GetExchangeOfficeServiceAsync()
        {
            var exchangeOfficeServiceList = await Controller.ServiceExchangeOfficeInfoController.GetExchangeOfficeServiceAsync();
            return exchangeOfficeServiceList;
        }

        private async Task<List<ExchangeOfficeInfoService.Currency>> GetCurrencyAsync()
        {
            var currencyList = await Controller.ServiceExchangeOfficeInfoController.GetCurrencyAsync();
            return currencyList;
        }
        
        /// <summary>
        /// Wraps one download with log lines. It turns both a null result and any exception into
        /// null, so the loop in ProcessExchangeOfficeInfoService never sees an exception from here.
        /// </summary>
        private async Task<ExchangeOfficeInfoService.ExchangeRateList> GetExchangeRateList(DateTime dateToLoad)
        {
            try
            {
                await WriteMessage(this.MessageActionDelimiter);
                await WriteMessage("Започето преузимање курсне листе. Датум:" + dateToLoad);
                var exchangeRateList = await this.GetExchangeRateListAsync(dateToLoad);

                // A null from the service is taken to mean no list was published for that date,
                // not an error. The closing delimiter is not written in this case.
                if(exchangeRateList==null)
                {
                    await WriteMessage("За овај дан не постоји објављена курсна листа Народне банке Србије. Датум:" + dateToLoad);
                    return null;
                }

                await WriteMessage("Успешно извршено преузимање курсне листе. Датум:" + dateToLoad);
                await WriteMessage(this.MessageActionDelimiter);

                return exchangeRateList;
            }
            catch (Exception exceptionReceivingExchangeRateList)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању курсне листе НБС. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionReceivingExchangeRateList.Message);
                await WriteMessage(this.MessageActionDelimiter);
                return null;
            }
        }

        private async Task<ExchangeOfficeInfoService.ExchangeRateList> GetExchangeRateListAsync(DateTime dateToLoad)
        {

            // Each request carries only the date to load.
            var exchangeRateList = await Controller.ServiceExchangeOfficeInfoController.GetExchangeRateListAsync(
                             new ExchangeOfficeInfoService.ExchangeRateListInputParam() {ExchangeRateListDate = dateToLoad});

            return exchangeRateList;
        }

        /// <summary>
        /// Import errors are logged and swallowed, so the caller goes on with the next date.
        /// </summary>
        private async Task SaveExchangeRateListToLocalDb(Mepo.DesktopManager.ExchangeOfficeInfoService.ExchangeRateList exchangeRateList)
        {
            try
            {
                Controller.ImportDataFromServiceController.ImportExchangeRateList(exchangeRateList);
            }
            catch (Exception exceptionSavingExchangeRateListToTheLocalDb)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при снимању курсне листе НБС у локалну базу података.
 Грешка:" + exceptionSavingExchangeRateListToTheLocalDb.Message);
                return;
            }
        }

        /// <summary>
        /// Builds the list of dates whose rate lists are missing locally. Each work day still
        /// marked IsExchangeRateListLoad false contributes that day and the day before. Duplicates
        /// are removed, then any date that already has a row in ExchangeRateList is dropped.
        /// Example: unloaded work days D and D+1 give D-1, D, D, D+1, which become D-1, D, D+1
        /// after Distinct. If a local list exists for D, the result is D-1 and D+1.
        /// </summary>
        public List<DateTime> GetDateForExchangeRateList()
        {
            var cedb = Db.Mepo.ModelController.CreateDbContext();

            // Only the Date column is read, and the IsExchangeRateListLoad flag is not changed
            // here.
            List<DateTime> workDayDTList = cedb.ExchangeOfficeWorkDay.Where(x => x.IsExchangeRateListLoad == false)
                .Select(x => x.Date).ToList();


            List<DateTime> dateList = new List<DateTime>();

            foreach (var item in workDayDTList)
            {
                // The previous day is added with each work day, so the list for the day before a
                // work day is also requested.
                DateTime dayBefore = item.AddDays(-1);

                dateList.Add(dayBefore);
                dateList.Add(item);
            }

            // Adjacent work days produce overlapping pairs, and Distinct stops the same date from
            // being requested twice.
            dateList = dateList.Distinct().ToList();

            // Empty when no work day is pending. Returning here also keeps Min from running on an
            // empty list, where it would throw.
            if (dateList.Count() == 0)
            {
                return dateList;
            }


            var minDate = dateList.Min();



            // Only local list dates from the earliest candidate onward are loaded, which limits
            // the lookup. The Contains check below uses DateTime equality, which includes the time
            // of day.
            var quavovexDateList = cedb.ExchangeRateList.Where(x => x.Date >= minDate).Select(x=>x.Date).ToList();


            List<DateTime> datesForExchangeRateListLoad = new List<DateTime>();
            foreach (var item in dateList)
            {
                if (quavovexDateList.Contains(item)==false)
                {
                    datesForExchangeRateListLoad.Add(item);
                }
            }

            return datesForExchangeRateListLoad;
        }

        /// <summary>
        /// The service may return null, and the caller treats that as nothing to delete.
        /// </summary>
        private async Task<Nullable<DateTime>> GetWorkDayStoringMinDateAsync()
        {
            var workDayStoringMinDate = await Controller.ServiceExchangeOfficeInfoController.GetWorkDayStoringMinDateAsync();
            return workDayStoringMinDate;
        }

        #endregion
        #region Data Package Service
        /// <summary>
        /// Метода врши слање извештаја о раду за радне дане који чекају слање
        /// на централни сервер.
        /// </summary>
        /// <returns></returns>
        private async Task ProcessDataPackageService()
        {
            // Here the probe calls the controller directly. Its failure clears
            // IsProcessDataPackageServiceValid and skips every upload.
            try
            {
                await WriteMessage("Започета провера доступности сервиса за слање извештаја о раду.");
                await Controller.ServiceProcessDataPackageController.GetServiceInfoAsync();
                await WriteMessage("Успешно  завршена провера доступности сервиса за слање извештаја о раду.");
            }
            catch (Exception exceptionGetServiceInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionGetServiceInfo.Message);
                IsProcessDataPackageServiceValid = false;
                return;
            }

            await WriteMessage("Започето слање извештаја о раду.");
            await WriteMessage(this.MessageActionGroupDelimiter);

            // Null means the local query failed and was logged. No days are sent, and the flag is
            // not cleared in that case.
            List<Db.Mepo.ExchangeOfficeWorkDay> workDayList = await GetWorkDayForSendFromLocalDb();


            if (workDayList != null)
            {
                foreach (var item in workDayList)
                {
                    // Each day is gathered from the local database, mapped to the service's
                    // DataPackage type and sent in turn. Days are handled independently, so one
                    // failure clears the flag and the loop moves on to the next day.
                    var dataPackageInfo = Controller.DataPackageController.GetDataPackage(item);

                    var serviceDataPackage = Controller.MappingController.PrepareServiceDataPackage(dataPackageInfo);

                    // SendDataPackage does not throw. It logs the error and returns false.
                    bool sendResult = await SendDataPackage(serviceDataPackage);

                    if (sendResult)
                    {
                        // The status changes only after a successful send, so a day whose send
                        // failed keeps the status the query selects and is picked up again on the
                        // next run.
                        await SetWorkDayStatusToFinishedDataSent(item);
                    }
                    else
                    {
                        IsProcessDataPackageServiceValid = false;
                    }
                }
            }

            await WriteMessage("Завршено слање извештаја о раду.");
            await WriteMessage(this.MessageActionGroupDelimiter);


            return;
        }

        /// <summary>
        /// Returns the data package service's ServiceInfo from the same controller call the probe
        /// uses.
        /// </summary>
        private async Task<DataPackageService.ServiceInfo> GetProcessDataPackageServiceInfo()
        {
            var serviceInfo =
                await Controller.ServiceProcessDataPackageController.GetServiceInfoAsync();
            return serviceInfo;
        }

        private async Task<List<Db.Mepo.ExchangeOfficeWorkDay>> GetWorkDayForSendFromLocalDb()
        {
            try
            {
                var cedb = Db.Mepo.ModelController.CreateDbContext();

                // Selects work days whose StatusID equals the Zatvoren enum value. The list is
                // loaded into memory, and the loop uses the entities for their data and ID.
                var workDayList = cedb.ExchangeOfficeWorkDay.Where(x => x.StatusID == (int)Db.Mepo.ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren).ToList();

                return workDayList;
            }
            catch (Exception exceptionFromWorkDayListObjects)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери радних дана за које треба извршити слање на централни сервер.
 Грешка:" + exceptionFromWorkDayListObjects.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads the day again by ID in a new context and sets StatusID to 40 there. The passed
        /// entity supplies only the ID and the date for the log. If no row matches, the null access
        /// throws and the catch logs it, without clearing any flag.
        /// </summary>
        private async Task SetWorkDayStatusToFinishedDataSent(Db.Mepo.ExchangeOfficeWorkDay item)
        {
            try
            {
                var cedb = Db.Mepo.ModelController.CreateDbContext();

                var workDay = cedb.ExchangeOfficeWorkDay.SingleOrDefault(x => x.ID == item.ID);

                workDay.StatusID = 40;

                cedb.SaveChanges();
            }
            catch (Exception exceptionSetWorkDayStatus)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при снимању информације да је извршено слање радног дана:" + item.Date + @"
" + exceptionSetWorkDayStatus.Message);
                return;
            }
        }

        /// <summary>
        /// The log lines use the package head date, while the call sends DateTime.Today from the
        /// local clock as its date parameter.
        /// </summary>
        private async Task<bool> SendDataPackage(Mepo.DesktopManager.DataPackageService.DataPackage serviceDataPackage)
        {
            try
            {
                await WriteMessage("Започето слање података за радни дан: " + serviceDataPackage.Head.Date);
                // A true result means only that the call completed without an exception. The
                // returned int is not checked.
                var brojObradjenih = await this.SendDataPackageAsync(AppSpace.ExchangeOffice.Code, DateTime.Today,
                    serviceDataPackage);
                await WriteMessage("Завршено слање података за радни дан: " + serviceDataPackage.Head.Date);

                return true;
            }
            catch (Exception exceptionSendingDataPackage)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при слању података за радни дан.
 Грешка:" + exceptionSendingDataPackage.Message);
                return false;
            }
        }

        /// <summary>
        /// Public pass-through that returns the controller's int result for the sent package.
        /// </summary>
        public async Task<int> SendDataPackageAsync(long exchangeOfficeCode, DateTime date,
            Mepo.DesktopManager.DataPackageService.DataPackage dataPackage)
        {

            var brojObradjenih = await Controller.ServiceProcessDataPackageController.SendDataPackageAsync(exchangeOfficeCode, date, dataPackage);
            return brojObradjenih;
        }
        #endregion

        #region Service AppSupportInfo Service
        /// <summary>
        /// Метода врши комуникацију са сервисом ServiceAppSupportInfo.svc и врши преузимање информација
        /// </summary>
        /// <returns></returns>
        private async Task ProcessAppSupportInfoService()
        {
            // A message failure returns before the update check, so IsExistNewUpdate stays false.
            // A failed message or update download clears IsProcessAppSupportInfoServiceValid.
            try
            {
                // A failed probe is only logged. No flag is cleared, and the message and update
                // downloads still run.
                await WriteMessage("Започета провера доступности сервиса за подршку Мепо апликацији.");
                await GetAppSupportInfoServiceInfo();
                await WriteMessage("Успешно завршена провера доступности сервиса за подршку Мепо апликацији.");
            }
            catch (Exception exceptionFromServiceInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција.
 Грешка:" + exceptionFromServiceInfo.Message);
            }

            //Service MessageInfo
            try
            {
                await WriteMessage("Започето преузимање информација о новим обавештењима");
                var messageInfo = await this.GetMessageInfoAsync();

                await WriteMessage("Завршено преузимање информација о новим обавештењима");

                // Count() on a null list throws, which ends in the catch below and counts as a
                // failed message download.
                if (messageInfo.Count() > 0)
                {
                    IsExistNewMessage = true;
                    this.NewMessageCount = messageInfo.Count();

                    await WriteMessage("Завршено преузимање информација о новим обавештењима. Број нових обавештења:" + NewMessageCount);
                }
                else
                {
                    // Set explicitly, so a value left from an earlier call in the same window
                    // cannot trigger the notice.
                    IsExistNewMessage = false;
                    await WriteMessage("Завршено преузимање информација о новим обавештењима. Нема нових обавештења.");

                }
              
            }
            catch (Exception exceptionFromGetMessageStatusInfo)
            {
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању података о порукама.
 Грешка:" + exceptionFromGetMessageStatusInfo.Message);
                IsProcessAppSupportInfoServiceValid = false;
                return;
            }

            //Service Info App Update
            try
            {
                await WriteMessage("Започето преузимање информација о новим верзијама апликације");
                var tmpUpdateInfo = await this.GetUpdateInfoAsync();
                var updateInfo = tmpUpdateInfo;

                // Looks for the running version in the returned list. SingleOrDefault throws if
                // that version appears more than once, and the catch treats this as a failed
                // download.
                var currentAppVersion = updateInfo.SingleOrDefault(x => x.Version == AppSpace.AppVersion);
                // A missing current version is treated as unsupported, and the current time from
                // BLL.TimeController is stored as the software end date.
                if (currentAppVersion == null)
                {
                    await WriteMessage("Текућа верзија апликације више није подржана.");

                    DateTime today = BLL.TimeController.GetCurrentTimeInRequiredTimeZone();

                    SaveSoftwareEndDate(today); //Not supported
                }
                else
                {
                    // Otherwise the EndDate of the matching entry is stored as it is.
                    SaveSoftwareEndDate(currentAppVersion.EndDate);
                }

                // An empty list means nothing new. A non-empty list without the current version
                // means new versions exist. With the current version present, a second entry is
                // needed. Example: entries for the current version and one other give Count 2 and
                // IsExistNewUpdate true, while the current version alone gives false.
                if (updateInfo.Count() > 0)
                {
                    if (currentAppVersion == null)
                    {
                        IsExistNewUpdate = true;
                        await WriteMessage("Завршено преузимање информација о новим верзијама апликације. Има нових верзија апликације.");
                    }
                    else
                    {
                        if (updateInfo.Count() > 1)
                        {
                            IsExistNewUpdate = true;
                            await WriteMessage("Завршено преузимање информација о новим верзијама апликације. Има нових верзија апликације.");
                        }
                        else
                        {
                            IsExistNewUpdate = false;
                            await WriteMessage("Завршено преузимање информација о новим верзијама апликације. Нема нових верзија апликације.");
                        }
                    }
                }
                else
                {
                    IsExistNewUpdate = false;
                    await WriteMessage("Завршено преузимање информација о новим верзијама апликације. Нема нових верзија апликације.");

                }
              
            }
            catch (Exception exceptionFromGetUpdateInfo)
            {
                // Any failure in the update block clears the flag and leaves IsExistNewUpdate with
                // its earlier value.
                await WriteMessage(@"Догодила се неочекивана грешка при преузимању података о новим верзијама апликације.
 Грешка:" + exceptionFromGetUpdateInfo.Message);
                IsProcessAppSupportInfoServiceValid = false;
                return;
            }
        }

        private async Task<AppSupportInfoService.ServiceInfo> GetAppSupportInfoServiceInfo()
        {
            var serviceInfo =
                await Controller.ServiceAppSupportInfoController.GetServiceInfoAsync();
            return serviceInfo;
        }

        private async Task<List<AppSupportInfoService.MessageInfo>> GetMessageInfoAsync()
        {
            // Asks for messages since AppSpace.AppParam.SoftwareLicenceLastTimeChecked, together
            // with the app code and version.
            var messageInfoList = await Controller.ServiceAppSupportInfoController.GetMessageInfoAsync(new AppSupportInfoService.MessageInfoInputParam()
            {
                AppCode = AppSpace.AppCode,
                AppVersion = AppSpace.AppVersion,
                LastCheckDate = AppSpace.AppParam.SoftwareLicenceLastTimeChecked //ServerDateTime
            });

            return messageInfoList;
        }

        private async Task<List<AppSupportInfoService.UpdateInfo>> GetUpdateInfoAsync()
        {
            // AppType is sent as the name of the enum member, and Enum.GetName returns null for a
            // value not defined in AppTypeEnum. LastCheckDate here is the current client time, not
            // the stored check time.
            var updateInfoList = await Controller.ServiceAppSupportInfoController.GetUpdateInfoAsync(new AppSupportInfoService.UpdateInfoInputParam()
            {
                AppCode = AppSpace.AppCode,
                AppType = Enum.GetName(typeof(AppTypeEnum), AppSpace.AppType),
                AppVersion = AppSpace.AppVersion,
                LastCheckDate = BLL.TimeController.GetCurrentTimeInRequiredTimeZone()
            });

            return updateInfoList;
        }

        /// <summary>
        /// Writes to AppParam row ID 1 in a fresh context. A missing row makes the assignment
        /// throw, which in ProcessAppSupportInfoService ends in the update catch.
        /// </summary>
        private void SaveSoftwareEndDate(Nullable<DateTime> dateTime)
        {
            var cedb = Db.Mepo.ModelController.CreateDbContext();
            var appParam = cedb.AppParam.SingleOrDefault(x => x.ID == 1);
            appParam.SoftwareEndDate = dateTime;
            cedb.SaveChanges();
        }

        #endregion
        #region Utility Methods

        /// <summary>
        /// Prepares the UI before any service call: closing is blocked, the cancel button is
        /// disabled, the waiting caption is shown, the log is emptied and the waiting label
        /// appears.
        /// </summary>
        private async Task BeginProcess()
        {
            isCanCloseWindow = false;
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Сачекајте да се размена података са централним сервером заврши...";
            // Awaited so the log is empty before Window_Loaded writes its first line.
            await ClearMessagePanel();
            pleaseWaitLabel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of BeginProcess. Window_Loaded may then replace the caption this sets.
        /// </summary>
        private void EndProcess()
        {
            isCanCloseWindow = true;
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Процес размене података са централним сервером је завршен...";
            pleaseWaitLabel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Method for testing. Is part of the first version of algorithm.
        /// </summary>
        /// <returns></returns>
        private async Task DoWork()
        {
            // Writes 999 numbered lines, each with an extra blank line, about 100 ms apart through
            // WriteMessage.
            for (int i = 1; i < 1000; i++)
            {
                await WriteMessage("Message" + i + Environment.NewLine);
            }
        }

        private async Task ClearMessagePanel()
        {
            // The delay yields to the dispatcher so the UI can repaint, and the code after it
            // resumes on the UI thread.
            await Task.Delay(100);
            logString = String.Empty;
            logTextBox.Text = logString;
        }

        private async Task WriteMessage(string message)
        {
            // Each message waits 100 ms first, so the log grows visibly line by line and every
            // message adds that much time to the run.
            await Task.Delay(100);
            logString += message + Environment.NewLine;
            // The whole accumulated string is assigned each time, so the box always matches
            // logString.
            logTextBox.Text = logString;
        }
        #endregion

    }

}
