/*
 * Runs one data exchange with the central server and logs each step, in Serbian, to a text box.
 * The action string given to a constructor decides which of three flows Window_Loaded runs. The
 * first fetches the software licence record and writes it to the local database. The second
 * fetches the exchange rate list for a date and imports it. The third sends a work day's data
 * package for validation and marks the work day as validated. BeginProcess locks the window and
 * clears the log first, EndProcess unlocks it afterwards, and until then Window_Closing cancels
 * every close attempt; each flow catches its service and database errors, logs them and stops, so
 * control returns to Window_Loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.DataPackageService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeInfoService;
using QUAVOVEX.Mepo.DesktopManager.ExchangeOfficeSoftwareLicenceInfoService;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for DataExchangeActionWindow.xaml
    /// </summary>
    public partial class DataExchangeActionWindow : Window
    {
        #region Fields
        /// <summary>
        /// Holds the full log text; WriteMessage appends to it and reassigns the whole string to
        /// logTextBox, so the field and the text box stay identical.
        /// </summary>
        private String logString = String.Empty;
        /// <summary>
        /// Written once after BeginProcess, before the selected flow starts.
        /// </summary>
        private String MessageServiceDelimiter = "--------------------------------------";
        /// <summary>
        /// Closes the block of messages for the software licence flow, on both success and failure.
        /// </summary>
        private String MessageActionGroupDelimiter = "-------------------";
        private String MessageActionDelimiter = "----------";
        private String Action = null;
        /// <summary>
        /// Set only by the work-day constructor; read by the validation flow.
        /// </summary>
        private ExchangeOfficeWorkDay exchangeOfficeWorkDay = null;
        /// <summary>
        /// Stays at new DateTime(), i.e. DateTime.MinValue, unless the date constructor supplies a
        /// date, and is what the exchange rate flow requests.
        /// </summary>
        private DateTime dateToCheck = new DateTime() ;
        /// <summary>
        /// Gate read by Window_Closing and cancelButton_Click; it is true only between EndProcess
        /// and the next BeginProcess.
        /// </summary>
        private bool isCanCloseWindow = false;
        #endregion
        
        #region C'Tor
        /// <summary>
        /// Each constructor only stores its arguments; no work runs until the window raises Loaded.
        /// </summary>
        public DataExchangeActionWindow(String action)
        {
            this.InitializeComponent();
            isCanCloseWindow = false;
            this.Action = action;
        }

        public DataExchangeActionWindow(String action, DateTime dateTime)
        {
            this.InitializeComponent();
            isCanCloseWindow = false;
            this.Action = action;
            this.dateToCheck = dateTime;
        }

        public DataExchangeActionWindow(String action, ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            this.InitializeComponent();
            isCanCloseWindow = false;
            this.Action = action;
            this.exchangeOfficeWorkDay = exchangeOfficeWorkDay;
        }
        #endregion

        #region UI Events
        /// <summary>
        /// Compares Action against three fixed strings with separate ifs, so an unrecognised action
        /// runs no flow: the log then holds only the delimiter, and the window is unlocked straight
        /// away. The async void handler returns control to WPF at the first await, so the window is
        /// shown while the flow is still running.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await BeginProcess();
            await this.WriteMessage(MessageServiceDelimiter);

            if (Action == "ProcessExchangeOfficeSoftwareLicence")
            {
                this.Title = "Преузимање података о софтверској лиценци";
                await this.ProcessExchangeOfficeSoftwareLicence();
            }
            if (Action == "ExchangeOfficeList")
            {
                this.Title = "Преузимање курсне листе";
                await this.ProcessExchangeRateList(dateToCheck);
            }
            if (Action == "ExchangeOfficeWorkDayValidateDataPackage")
            {
                this.Title = "Провера валидности података са централним сервером";
                await this.ProcessDataPackageService(exchangeOfficeWorkDay);
            }
            // Runs even when a flow stopped on an error, because every flow returns normally after
            // logging its failure.
            EndProcess();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Close still goes through Window_Closing, so Escape has no effect while a flow is
                // running.
                this.Close();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (isCanCloseWindow)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog; before EndProcess the
            // click does nothing.
            if (isCanCloseWindow)
            {
                this.DialogResult = false;
            }
        }
        #endregion

        #region Functions
        private async Task ProcessExchangeOfficeSoftwareLicence()
        {
            await WriteMessage("Започет процес преузимања података о софтверској лиценци.");

            Db.Mepo.ExchangeOfficeSoftwareLicence eosl = null;
            try
            {
                // Any failure here, including an empty ExchangeOfficeSoftwareLicence table
                // (indexing [0] on an empty list throws), is reported as a preparation error and
                // the flow ends without calling the service.
                CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
                eosl = db.ExchangeOfficeSoftwareLicence.Take(1).ToList()[0];
            }
            catch (Exception ex)
            {
                await WriteMessage("Грешка при припреми позива за преузимање података о софтверској лиценци.");
                await WriteMessage(MessageActionGroupDelimiter);
                return;
            }

            bool result = await ProcessExchangeOfficeSoftwareLicence(eosl);

            if (!result)
            {
                await WriteMessage("Процес преузимања података о софтверској лиценци завршен је са грешкама.");
                await WriteMessage(MessageActionGroupDelimiter);
            }
            else
            {
                await WriteMessage("Процес преузимања података о софтверској лиценци је успешно извршен.");
                await WriteMessage(MessageActionGroupDelimiter);
            }
        }

        /// <summary>
        /// Runs three stages in order (service reachability, licence download, local import) and
        /// returns false at the first one that throws, after logging its error text.
        /// </summary>
        private async Task<bool> ProcessExchangeOfficeSoftwareLicence(Db.Mepo.ExchangeOfficeSoftwareLicence eosl)
        {
            try
            {
                // The returned ServiceInfo is not used; the call only proves the service answers
                // before the licence request is made.
                ExchangeOfficeSoftwareLicenceInfoService.ServiceInfo serviceInfo = await ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient(eosl).GetServiceInfoAsync();
            }
            catch (Exception ex)
            {
                // Nema servisa nema dalje izvšenja.
                await WriteMessage("Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција." + Environment.NewLine + "Грешка:" + ex.Message);
                return false;
            }
            MepoSoftwareLicenceDef mepoSoftwareLicenceDef = null;


            try
            {
                await this.WriteMessage("Започето преузимање података о софтверској лиценци.");
                MepoSoftwareLicenceDef mepoSoftwareLicenceDefLocal = await this.GetExchangeOfficeSoftwareLicence(eosl);
                mepoSoftwareLicenceDef = mepoSoftwareLicenceDefLocal;
                await this.WriteMessage("Успешно извршено преузимање података о софтверској лиценци.");
            }
            catch (Exception ex)
            {
                // Nema servisa nema dalje izvšenja.
                await WriteMessage("Догодила се неочекивана грешка при преузимању података о софтверској лиценци." + Environment.NewLine + "Грешка:" + ex.Message);
                return false;
            }

            // A null licence definition from the service skips the import but still counts as
            // success.
            if (mepoSoftwareLicenceDef != null)
            {
                try
                {
                    ImportDataFromServiceController.UpdateFromMySoftLicServiceToLocalDbToLocalDb(mepoSoftwareLicenceDef);
                }
                catch (Exception ex)
                {
                    await WriteMessage("Догодила се неочекивана грешка при уписивању подaтака о софтверској лиценци у локалну базу података." +
                        Environment.NewLine + "Грешка:" + ex.Message);
                    return false;
                }
            }

            return true;
        }

        private async Task<MepoSoftwareLicenceDef> GetExchangeOfficeSoftwareLicence(Db.Mepo.ExchangeOfficeSoftwareLicence eosl)
        {
            // Builds the request from the local licence record: the office code comes from the
            // related ExchangeOffice, and ExchangeOfficeTypeAppID is the same fixed value in every
            // request.
            ExchangeOfficeSoftwareLicenceInputParam client = new ExchangeOfficeSoftwareLicenceInputParam();
            client.ExchangeOfficeCode = eosl.ExchangeOffice.Code;
            client.ExchangeOfficeTypeID = eosl.TypeID;
            client.ExchangeOfficeTypeAppID = 20;

            return await ServiceController.CreateExchangeOfficeSoftwareLicenceInfoServiceClient(eosl).GetExchangeOfficeSoftwareLicenceAsync(client);
        }

        // Rate List Section.
        private async Task ProcessExchangeRateList(DateTime date)
        {
            // GetExchangeRateList returns null both when no list is published for the date and
            // when the download throws, so in either case nothing is saved.
            var exchangeRateList = await this.GetExchangeRateList(date);
            if(exchangeRateList != null)
            {
                await this.SaveExchangeRateListToLocalDb(exchangeRateList);
            }
        }

        private async Task<ExchangeOfficeInfoService.ExchangeRateList> GetExchangeRateList(DateTime dateToLoad)
        {
            await WriteMessage("Започето преузимање курсне листе Народне банке Србије. Датум: " + dateToLoad);

            try
            {
                ExchangeRateListInputParam param = new ExchangeRateListInputParam();
                param.ExchangeRateListDate = dateToLoad;
                var exchangeRateList = await ServiceExchangeOfficeInfoController.GetExchangeRateListAsync(param);
                // A null answer from the service is treated as "no list published for this day",
                // not as an error.
                if (exchangeRateList == null)
                {
                    await this.WriteMessage("За овај дан не постоји објављена курсна листа Народне банке Србије. Датум: " + dateToLoad);
                    return null;
                }
                await WriteMessage("Успешно извршено преузимање курсне листе. Датум: " + dateToLoad);
                return exchangeRateList;
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при преузимању курсне листе НБС. Проверите да ли је активна ваша интернет конекција." + Environment.NewLine + " Грешка:" + ex.Message);
            }
            return null;
        }
        private async Task SaveExchangeRateListToLocalDb(ExchangeOfficeInfoService.ExchangeRateList exchangeRateList)
        {
            try
            {
                // Import errors are logged and swallowed, so the flow ends normally and the window
                // still unlocks.
                ImportDataFromServiceController.ImportExchangeRateList(exchangeRateList);
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при снимању курсне листе НБС у локалну базу података." + Environment.NewLine + " Грешка:" + ex.Message);
            }
        }
        // DataPackage Section.
        private async Task ProcessDataPackageService(ExchangeOfficeWorkDay workDay)
        {
            #region Provera servisa
            try
            {
                await WriteMessage("Започета провера доступности сервиса за слање извештаја о раду.");
                DataPackageService.ServiceInfo serviceInfo = await ServiceProcessDataPackageController.GetServiceInfoAsync();
                await WriteMessage("Успешно  завршена провера доступности сервиса за слање извештаја о раду.");
            }
            catch (Exception ex)
            {
                //Nema servisa nema dalje izvšenja.
                await WriteMessage("Догодила се неочекивана грешка при провери доступности сервиса. Проверите да ли је активна ваша интернет конекција." + Environment.NewLine + " Грешка:" + ex.Message);
                // EndProcess only sets flags and labels, so Window_Loaded calling it again
                // afterwards leaves the same state.
                this.EndProcess();
                return;
            }
            #endregion
            DataPackageService.DataPackage serviceDataPackage;
            try
            {
                // Builds the local data package for the work day, then maps it to the service's
                // DataPackage type; failure in either step stops the flow before anything is sent.
                serviceDataPackage = MappingController.PrepareServiceDataPackage(DataPackageController.GetDataPackage(workDay));
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при припреми података за проверу, за радни дан." + Environment.NewLine + "Грешка: " + ex.Message);
                return;
            }
            bool result = await SendDataPackageForValidation(serviceDataPackage);
            // The work day is marked only when the server reports the package valid; a mismatch or
            // a send error leaves its status unchanged.
            if (result == false)
            {
                return;
            }
            await this.SaveExchangeOfficeWorkDayStatus(workDay);
        }

        private async Task<DataPackageService.ServiceInfo> GetProcessDataPackageServiceInfo()
        {
            DataPackageService.ServiceInfo serviceInfo = await ServiceProcessDataPackageController.GetServiceInfoAsync();
            return serviceInfo;
        }

        private async Task<bool> SendDataPackageForValidation(DataPackageService.DataPackage serviceDataPackage)
        {
            try
            {
                await this.WriteMessage("Започето слање података за проверу, за радни дан: " + serviceDataPackage.Head.Date.ToString());
                // The request carries the current office code from AppSpace and today's date,
                // while the logged date comes from the package head.
                ValidateDataPackageInfo result = await this.SendDataPackageForValidationAsync(AppSpace.ExchangeOffice.Code, DateTime.Today, serviceDataPackage);
                if (result.IsValid)
                {
                    await WriteMessage("Послани подаци се слажу са подацима забележеним на централном серверу.");
                }
                else
                {
                    await WriteMessage("Послани подаци се не слажу са подацима забележеним на централном серверу." + Environment.NewLine + "Разлог: " + result.ErrorMessage);
                }
                await this.WriteMessage("Завршено слање података за проверу, за радни дан: " + serviceDataPackage.Head.Date.ToString());
                // A null result or a null Head throws inside the try and is reported as a send
                // error, returning false.
                return result.IsValid;
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при слању података за проверу, за радни дан." + Environment.NewLine + "Грешка: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Passes the arguments through unchanged to ServiceProcessDataPackageController and
        /// returns its result.
        /// </summary>
        public async Task<ValidateDataPackageInfo> SendDataPackageForValidationAsync(long exchangeOfficeCode, DateTime date, DataPackageService.DataPackage dataPackage)
        {
            ValidateDataPackageInfo result = await ServiceProcessDataPackageController.SendDataPackageForValidationAsync(exchangeOfficeCode, date, dataPackage);
            return result;
        }

        private async Task SaveExchangeOfficeWorkDayStatus(ExchangeOfficeWorkDay workDay)
        {
            try
            {
                using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
                // Reloads the work day by ID in a fresh context instead of saving the passed
                // object, so only StatusID is changed; a missing row is logged and nothing is
                // saved.
                ExchangeOfficeWorkDay dbWorkDay = db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.ID == workDay.ID);
                if (dbWorkDay == null)
                {
                    await WriteMessage("Догодила се неочекивана грешка при снимању резултата валидације у локалну базу података.");
                    return;
                }
                dbWorkDay.StatusID = 40; // Validovan sa centralnim serverom.
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                await WriteMessage("Догодила се неочекивана грешка при снимању резултата валидације у локалну базу података." +
                    Environment.NewLine + "Грешка: " + ex.Message);
            }
        }
        #endregion
        #region Help Functions and Members
        private async Task BeginProcess()
        {
            isCanCloseWindow = false;
            // The cancel button mirrors the close gate, so it stays disabled for the whole
            // exchange.
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Сачекајте да се размена података са централним сервером заврши...";
            await this.ClearMessagePanel();
            pleaseWaitLabel.Visibility = System.Windows.Visibility.Visible;
        }

        private void EndProcess()
        {
            isCanCloseWindow = true;
            cancelButton.IsEnabled = isCanCloseWindow;
            captionLabel.Content = "Размена података са централним сервером је завршена...";
            pleaseWaitLabel.Visibility = System.Windows.Visibility.Hidden;
        }

        private async Task ClearMessagePanel()
        {
            // Awaiting the delay yields to the dispatcher before the text box changes; the
            // continuation resumes on the UI thread, so the control is updated from the thread
            // that owns it.
            await Task.Delay(100);
            logString = String.Empty;
            logTextBox.Text = logString;
        }

        private async Task WriteMessage(String message)
        {
            await Task.Delay(100);
            // Each message gets its own line; the whole accumulated string is written back each
            // time, so earlier messages stay visible.
            logString = logString + message + Environment.NewLine;
            logTextBox.Text = logString;
        }
        #endregion
    }
}
