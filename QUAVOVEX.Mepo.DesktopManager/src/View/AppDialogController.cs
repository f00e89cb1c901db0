/*
 * Opens the application's modal dialogs and browser pages through static helpers, and prepares the
 * view models for the two transaction entry dialogs. Each create flow first looks up its services
 * in AppSpace.ExchangeOfficeServiceList. It then resolves a currency or currency pair, often by
 * asking the user in a selection dialog, and loads the matching cash desk balances through
 * GetCashDeskItem, which opens a short-lived database context on each call. A missing service, an
 * unresolved currency or an unconfirmed dialog makes a create flow return null, so callers must
 * treat null as nothing created.
 */
using System;
using System.Linq;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using System.Windows;
using Microsoft.EntityFrameworkCore;


namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Holds no fields; every member is static and reads shared state such as the signed-in
    /// employee, the service list and the base currency from AppSpace.
    /// </summary>
    class AppDialogController
    {
        /// <summary>
        /// Builds the view model for a two-sided conversion. Side one uses the
        /// ExternalSaleKupovinaDeviza service and the first currency of the chosen pair, and side
        /// two uses ExternalPurchaseProdajaDeviza and the second currency. Returns null if either
        /// service is absent from the list, if the pair dialog is cancelled, or if the conversion
        /// window is not confirmed.
        /// </summary>
        internal static KonverzijaCreateViewModel ShowCreateKonverzijaWindow(ExchangeOfficeWorkDay workDay, int? currencyCode1, int? currencyCode2)
        {
            // Matches on service ID; SingleOrDefault yields null when no service has this ID and
            // throws when more than one does.
            ExchangeOfficeService exchangeOfficeService1 = AppSpace.ExchangeOfficeServiceList.SingleOrDefault(x => x.ID == (int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza);
            if (exchangeOfficeService1 == null) { return null; }
            ExchangeOfficeService exchangeOfficeService2 = AppSpace.ExchangeOfficeServiceList.SingleOrDefault(x => x.ID == (int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza);
            if (exchangeOfficeService2 == null) { return null; }


            // Both services go to the pair dialog, and SelectedItem1 and SelectedItem2 of its
            // result feed the first and second side below.
            CurrencyPairSelectViewModel currencyPair = SelectCurrencyPair(exchangeOfficeService1, exchangeOfficeService2);
            if (currencyPair == null) { return null; }

           

            // The signed-in employee from AppSpace is used for every cash desk lookup that
            // follows.
            ExchangeOfficeEmployee employee = AppSpace.ExchangeOfficeEmployee;


            // Each call gets a fresh view model; the window below works on this same instance,
            // which is returned once the window is confirmed.
            KonverzijaCreateViewModel createViewModel = new KonverzijaCreateViewModel();
            createViewModel.ExchangeOfficeWorkDay = workDay;
            createViewModel.ExchangeOfficeEmployee = employee;


            createViewModel.ExchangeOfficeService = exchangeOfficeService1;
            createViewModel.Currency = currencyPair.SelectedItem1;
            // Each side reads its balance from the cash desk type configured on its own service,
            // so the two sides may read different desks.
            createViewModel.CashDeskCurrency = GetCashDeskItem(workDay, employee, createViewModel.Currency, exchangeOfficeService1.ExchangeOfficeCashDeskTypeID);

            createViewModel.ExchangeOfficeService2 = exchangeOfficeService2;
            createViewModel.Currency2 = currencyPair.SelectedItem2;
            createViewModel.CashDeskCurrency2 = GetCashDeskItem(workDay, employee, createViewModel.Currency2, exchangeOfficeService2.ExchangeOfficeCashDeskTypeID);


            createViewModel.BaseCurrency = AppSpace.BaseCurrency; //задржавамо из razloga plus i minus 
            // The base currency balance is always read from the Indoor desk, whichever desk types
            // the two services use.
            createViewModel.CashDeskBaseCurrency = GetCashDeskItem(workDay, employee, AppSpace.BaseCurrency, (int)ExchangeOfficeCashDeskTypeEnum.Indoor); //задржавамо из razloga plus i minus 


            KonverzijaCreateWindow window = new KonverzijaCreateWindow(createViewModel);
            // ShowDialog returns bool?, so false or null (for example, a window closed without a
            // result) both count as a cancel.
            if (window.ShowDialog() != true)
            {
                return null;
            }

            // The edited view model is returned, not a saved transaction; anything that persists
            // it happens outside this method.
            return createViewModel;
        }

        /// <summary>
        /// Prepares and shows the single-currency transaction window for one service ID. Returns
        /// the window's CreatedTransaction, or null if the ID is unknown, no currency is resolved,
        /// or the window is not confirmed.
        /// </summary>
        internal static ExchangeOfficeTransaction ShowExchangeOfficeTransactionCreateWindow(
                                                                                            ExchangeOfficeWorkDay workDay, 
                                                                                            int exchangeOfficeServiceID, 
                                                                                            int? currencyCode)
        {           
            ExchangeOfficeService exchangeOfficeService = AppSpace.ExchangeOfficeServiceList.SingleOrDefault(x => x.ID == exchangeOfficeServiceID);
            if (exchangeOfficeService == null) { return null; }

            // An explicit currencyCode is looked up directly. Without one, services priced at the
            // central bank rate get the base currency, and any other service prompts the user.
            Currency currency = SelectCurrency(exchangeOfficeService, currencyCode);
            if (currency == null) { return null; }
    

            ExchangeOfficeEmployee employee = AppSpace.ExchangeOfficeEmployee;
            if (currency == null)
            {
                return null;
            }
            
            
            ExchangeOfficeTransactionCreateViewModel createViewModel = new ExchangeOfficeTransactionCreateViewModel();
            createViewModel.ExchangeOfficeWorkDay = workDay;
            createViewModel.ExchangeOfficeEmployee = employee;


            createViewModel.ExchangeOfficeService = exchangeOfficeService; 
            createViewModel.Currency = currency;
            
            // For the InternalExchangeRateUsageServiceNaplataNeispravneMenice service type, the
            // currency balance comes from the Indoor desk instead of from the service's configured
            // desk type.
            if (exchangeOfficeService.TypeID == (int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.InternalExchangeRateUsageServiceNaplataNeispravneMenice)
            {
                createViewModel.CashDeskCurrency = GetCashDeskItem(workDay, employee, currency, (int)ExchangeOfficeCashDeskTypeEnum.Indoor); 
            }
            else
            {
                createViewModel.CashDeskCurrency = GetCashDeskItem(workDay, employee, currency, exchangeOfficeService.ExchangeOfficeCashDeskTypeID); 
            }
            
            createViewModel.BaseCurrency = AppSpace.BaseCurrency; //задржавамо из razloga plus i minus 
            createViewModel.CashDeskBaseCurrency = GetCashDeskItem(workDay, employee, AppSpace.BaseCurrency, (int)ExchangeOfficeCashDeskTypeEnum.Indoor); //задржавамо из razloga plus i minus 


            ExchangeOfficeTransactionCreateWindow window = new ExchangeOfficeTransactionCreateWindow(createViewModel);
            if (window.ShowDialog() != true)
            {
                return null;
            }

            // The result is whatever the window exposes as CreatedTransaction once ShowDialog has
            // returned true.
            return window.CreatedTransaction;
        }

          

        /// <summary>
        /// Finds the one cash desk item for this work day, employee, currency and desk type whose
        /// desk is in the After state. When none exists, it returns a new, unsaved item with
        /// Ammount 0, so callers always get an item but cannot tell from it whether it came from
        /// the database. The context is disposed on return, so a loaded item is no longer tracked.
        /// workDay, employee and currency are dereferenced and must not be null, and more than one
        /// match makes SingleOrDefault throw.
        /// </summary>
        internal static ExchangeOfficeCashDeskItem GetCashDeskItem(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee employee, Currency currency, int cashDeskTypeID)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            ExchangeOfficeCashDeskItem retItem = db
                                                        .ExchangeOfficeCashDeskItem
                                                        .SingleOrDefault(x =>
                                                                            x.ExchangeOfficeCashDesk.ExchangeOfficeWorkDayID == workDay.ID &&
                                                                            x.ExchangeOfficeCashDesk.ExchangeOfficeEmployeeID == employee.ID &&
                                                                            x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum.After &&
                                                                            x.ExchangeOfficeCashDesk.ExchangeOfficeCashDeskTypeID == cashDeskTypeID &&
                                                                            x.CurrencyID == currency.ID);
            if(retItem == null)
            {
                retItem = new ExchangeOfficeCashDeskItem();
                // A currency that was never held at this desk therefore shows a balance of 0
                // instead of failing.
                retItem.Ammount = 0m;
            }

            return retItem;

        }


        internal static void ShowCreateTransactionWindow()
        {
        }

        internal static void ShowExchangeOfficeTransactionBanknoteWindow()
        {
        }

        internal static void ShowExchangeOfficeTransactionClientWindow()
        {
        }

        internal static void ShowExchangeOfficeTransactionStornoWindow()
        {
        }

        /// <summary>
        /// Resolves a currency in priority order. First, an explicit code is matched against
        /// AppSpace.CurrencyList by CurrencyCode, giving null on no match. Next, a service whose
        /// CurrencyTypeID is CurrencyCentralBankExchangeRate gets the base currency with no dialog.
        /// Otherwise the user picks a currency in a dialog, and cancelling gives null. Example: a
        /// null code with a central-bank-rate service returns AppSpace.BaseCurrency.
        /// </summary>
        internal static Currency SelectCurrency(ExchangeOfficeService exchangeOfficeService, int? currencyCode)
        {
            Currency selectedCurrency = null;
            if(currencyCode != null)
            {
                selectedCurrency = AppSpace.CurrencyList.SingleOrDefault(x => x.CurrencyCode == currencyCode.Value);
            }
            else if (exchangeOfficeService.CurrencyTypeID == (int)CurrencyType.CurrencyCentralBankExchangeRate)
            {
                selectedCurrency = AppSpace.BaseCurrency;
            }
            else
            {
                selectedCurrency = SelectCurrency(exchangeOfficeService);
                if (selectedCurrency == null)
                {
                    return null;
                }
            }

            return selectedCurrency;
        }

        /// <summary>
        /// A variant driven by raw IDs. A central-bank-rate currency type returns the base currency
        /// at once. Any other type opens CurrencySelectWindow with all four arguments and returns
        /// its SelectedItem only when the dialog is confirmed, otherwise null.
        /// </summary>
        internal static Currency SelectCurrency(int currencyTypeID, int exchangeOfficeServiceTypeID, int? exchangeOfficeCashDeskTypeID, bool? isInCurrency = null)
        {
            Currency selectedCurrency = null;
            if (currencyTypeID == (int)CurrencyType.CurrencyCentralBankExchangeRate)
            {
                selectedCurrency = AppSpace.BaseCurrency;
            }
            else
            {
                CurrencySelectWindow csw = new CurrencySelectWindow(currencyTypeID, exchangeOfficeServiceTypeID, exchangeOfficeCashDeskTypeID, isInCurrency);
                if (csw.ShowDialog() == true)
                {
                    return csw.SelectedItem;
                }

                return null;
            }

            return selectedCurrency;
        }

        /// <summary>
        /// Returns the window's CurrencyPair only when the dialog is confirmed; a cancelled or
        /// closed window gives null.
        /// </summary>
        internal static CurrencyPairSelectViewModel SelectCurrencyPair(ExchangeOfficeService exchangeOfficeService1, ExchangeOfficeService exchangeOfficeService2)
        {
            CurrencyPairSelectWindow window = new CurrencyPairSelectWindow(exchangeOfficeService1, exchangeOfficeService2);
            if (window.ShowDialog() == true)
            {
                return window.CurrencyPair;
            }
            return null;
        }


        /// <summary>
        /// Always shows the dialog; the base-currency shortcut exists only in the overloads above.
        /// </summary>
        internal static Currency SelectCurrency(ExchangeOfficeService exchangeOfficeService)
        {
            CurrencySelectWindow window = new CurrencySelectWindow(exchangeOfficeService);
            if (window.ShowDialog() == true)
            {
                return window.SelectedItem;
            }
            return null;
        }


        internal static void ShowExchangeOfficeWorkDayWindow()
        {
            ExchangeOfficeWorkDayWindow window = new ExchangeOfficeWorkDayWindow();
            window.ShowDialog();
        }

        internal static void ShowExchangeOfficeCashDeskWindow()
        {
        }

        /// <summary>
        /// Shows the window modally for the given work day; the dialog result is not used.
        /// </summary>
        internal static void ShowExchangeOfficeExchangeRateListWindow(ExchangeOfficeWorkDay workDay)
        {
            ExchangeOfficeExchangeRateListWindow window = new ExchangeOfficeExchangeRateListWindow(workDay);
            window.ShowDialog();
        }

        internal static void ShowExchangeOfficeProvisionWindow()
        {
        }

        internal static void ShowExchangeOfficeTransactionWindow()
        {
        }

        internal static void ShowExchangeRateListWindow()
        {
        }

        internal static void ShowControlReportWindow()
        {
            SelectControlReportWindow window = new SelectControlReportWindow();
            window.ShowDialog();
        }

        internal static void ShowDataExchangeWindow()
        {
            DataExchangeWindow window = new DataExchangeWindow();
            window.ShowDialog();
        }

        internal static void ShowDownloadNewVersionWindow()
        {
            DownloadNewVersionWindow window = new DownloadNewVersionWindow();
            window.ShowDialog();
        }

        internal static void ShowAppLocalSettingEditWindow()
        {
            // The settings are read from file before the window opens, and nothing is done with
            // them after it closes.
            Controller.AppLocalSettingController controller = new Controller.AppLocalSettingController();
            Model.AppLocalSetting appLocalSetting = controller.OpenFromFile();

            AppLocalSettingEditWindow window = new AppLocalSettingEditWindow(appLocalSetting);
            window.ShowDialog();
        }

        internal static void ShowPregledNovcanicaWindow()
        {
            // The userName parameter is the office code and the employee user name joined by a
            // dot. For example, code 12 and user name teller3 give 12.teller3, which
            // Uri.EscapeDataString then percent-encodes. AppSpace.ExchangeOffice and
            // AppSpace.ExchangeOfficeEmployee must both be set, or this line throws.
            string strOffice = AppSpace.ExchangeOffice.Code.ToString();
            string strEmployee = AppSpace.ExchangeOfficeEmployee.UserName.ToString();
            string user = strOffice + @"." + strEmployee;

            // UseShellExecute = true hands the address to the operating system's default browser;
            // on .NET Core and later it defaults to false, and starting an address without it
            // fails.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.banknotes.example/BanknoteViewer/banknote/?userName=" + Uri.EscapeDataString(user)) { UseShellExecute = true });
        }

        internal static void ShowMessageWebContent()
        {
            // Opens a fixed address in the default browser through the shell, with no user data
            // appended.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://currencyexchange.example/WebSite/News") { UseShellExecute = true });
        }

        internal static void ShowExchangeOfficeEmployeeWindow(ExchangeOfficeEmployee employee)
        {
            // The window works on the passed employee instance through its DataContext, not on a
            // copy.
            ExchangeOfficeEmployeeWindow window = new ExchangeOfficeEmployeeWindow()
            {
                DataContext = employee
            };

            window.ShowDialog();
        }

        internal static void ShowExchangeOfficeSoftwareLicenceWindow(ExchangeOfficeSoftwareLicence exchangeOfficeSoftwareLicence)
        {
            ExchangeOfficeSoftwareLicenceWindow window = new ExchangeOfficeSoftwareLicenceWindow()
            {
                DataContext = exchangeOfficeSoftwareLicence
            };

            window.ShowDialog();
        }

        internal static void ShowHelpWebContent()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.help.example/mepo") { UseShellExecute = true });
        }

        internal static void ShowAboutWindow()
        {
            AboutWindow window = new AboutWindow();
            window.ShowDialog();
        }
    }
}
