/*
 * Builds and drives the main window of the exchange office desktop client. The constructor loads
 * AppSpace for the employee, then DoFillMenuAndExpander builds one top-level menu item and one
 * left-panel expander per ExchangeOfficeServiceType read from the database, splitting services
 * into dinar and efektiva groups, and caches the generated Ulaz, Izlaz, Otkup, Prodaja and Zamena
 * items in fields. Window_KeyDown uses those cached items for letter and digit shortcuts, while
 * menu, button and toolbar handlers pass service IDs or currency numbers to AppActionController.
 * Each click handler clears isProcessKeyEnabled while its action runs, and Window_KeyDown ignores
 * keys while that flag is false.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class MainWindow : Window
    {
        #region Fields
        /// <summary>
        /// References to generated menu items, looked up by name after each rebuild in
        /// DoFillMenuAndExpander. Each stays null when no item with the expected name exists, for
        /// example ulazDinarMenuItem when the Ulaz type has no dinar services.
        /// </summary>
        protected MenuItem ulazMenuItem;
        protected MenuItem ulazDinarMenuItem;
        protected MenuItem ulazEfektivaMenuItem;
        protected MenuItem izlazMenuItem;
        protected MenuItem izlazDinarMenuItem;
        protected MenuItem izlazEfektivaMenuItem;
        protected MenuItem otkupMenuItem;
        protected MenuItem prodajaMenuItem;
        protected MenuItem zamenaMenuItem;
        /// <summary>
        /// Every top-level item added by FillMenuByExchangeOfficeService, kept so the next rebuild
        /// can take them out of mainMenu before adding fresh ones.
        /// </summary>
        protected List<MenuItem> serviceTypeMenuItemList = new List<MenuItem>();

        /// <summary>
        /// True until the first Activated event; Window_Activated uses it so the licence warning
        /// appears once rather than on every reactivation.
        /// </summary>
        private bool prviPutSeAktiviraWindow;
        /// <summary>
        /// When false, Window_KeyDown returns at once. Handlers clear it before calling into
        /// AppActionController and set it back afterwards.
        /// </summary>
        private bool isProcessKeyEnabled;
        #endregion

        #region Constructors
        /// <summary>
        /// Order matters here: InitializeComponent creates the named controls used below, and
        /// AppSpace.Load must run before the labels read the app type caption and version and
        /// before the menus are built.
        /// </summary>
        public MainWindow(Guid exchangeOfficeEmployeeID)
        {
            InitializeComponent();

            #region Init current window
            prviPutSeAktiviraWindow = true;
            isProcessKeyEnabled = true;
            #endregion

            #region Load AppSpace
            AppSpace.Load(exchangeOfficeEmployeeID);

            // Appends to whatever text the label already carries from the markup, so the caption
            // follows that prefix.
            appTypeLabel.Content = appTypeLabel.Content + AppSpace.GetAppTypeCaption();

            appVersionLabel.Content = appVersionLabel.Content + AppSpace.AppVersion.ToString();
            #endregion

            #region Fill Menu And Expander
            DoFillMenuAndExpander();
            #endregion

            #region Hide system setting
            // The cash desk edit item is only ever made visible here; when the check fails its
            // visibility is left as the markup sets it.
            if (AppActionController.IsUserCanDoSaveExchangeOfficeCashDeskItem())
            {
                exchangeOfficeCashDeskEditMenuItem.Visibility = System.Windows.Visibility.Visible;
            }
            #endregion
        }
        /// <summary>
        /// Rebuilds the service menus and the left expander panel from the database. It runs from
        /// the constructor and again after a successful data exchange, so it first removes
        /// everything a previous run added; without that step each call would add a second copy of
        /// every service type.
        /// </summary>
        private void DoFillMenuAndExpander()
    {
        #region Remove submenu
        if (ulazMenuItem != null)
        {
            this.mainMenu.Items.Remove(ulazMenuItem);
        }
        if (izlazMenuItem != null)
        {
            this.mainMenu.Items.Remove(izlazMenuItem);
        }
        if (otkupMenuItem != null)
        {
            this.mainMenu.Items.Remove(otkupMenuItem);
        }
        if (prodajaMenuItem != null)
        {
            this.mainMenu.Items.Remove(prodajaMenuItem);
        }
        if (zamenaMenuItem != null)
        {
            this.mainMenu.Items.Remove(zamenaMenuItem);
        }
        // A type with another code has no field of its own, so every generated menu is removed.
        foreach (MenuItem serviceTypeMenuItem in serviceTypeMenuItemList)
        {
            this.mainMenu.Items.Remove(serviceTypeMenuItem);
        }
        // Clearing the list after removal keeps it in step with mainMenu, so the next rebuild does
        // not work from stale items.
        serviceTypeMenuItemList.Clear();
        // Every child of the expander panel is removed, including anything the markup placed
        // there.
        this.leftExpanderPanelContentPlace.Children.Clear();
        #endregion

        #region Fill menu
        FillMenuByExchangeOfficeService();
        #endregion

        try
        {
            #region Set local menu items value
            // These lookups must follow FillMenuByExchangeOfficeService, because the names they
            // search for only exist once generated items are in mainMenu. A name is the service
            // type Code plus MenuItem, so UlazMenuItem is found only if some type has the Code
            // Ulaz, and UlazDinarMenuItem only if that type has dinar services.
            ulazMenuItem = GetMenuItemByName("UlazMenuItem");
            ulazDinarMenuItem = GetMenuItemByName("UlazDinarMenuItem");
            ulazEfektivaMenuItem = GetMenuItemByName("UlazEfektivaMenuItem");

            izlazMenuItem = GetMenuItemByName("IzlazMenuItem");
            izlazDinarMenuItem = GetMenuItemByName("IzlazDinarMenuItem");
            izlazEfektivaMenuItem = GetMenuItemByName("IzlazEfektivaMenuItem");

            otkupMenuItem = GetMenuItemByName("OtkupMenuItem");
            prodajaMenuItem = GetMenuItemByName("ProdajaMenuItem");
            zamenaMenuItem = GetMenuItemByName("ZamenaMenuItem");
            #endregion
        }
        catch (Exception ex)
        {
            throw ex;
        }

        #region Fill expander
        // Runs its own query for the service types and builds a matching expander per type in
        // leftExpanderPanelContentPlace.
        FillExpanderByExchangeOfficeService();
        #endregion
    }
    #endregion

    #region Window events
    /// <summary>
    /// Starts two timers once the window is loaded: a one-second clock refresh and a three-minute
    /// database query. Both are locals that keep running after this method returns.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        #region Init dispatcher timer
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
        dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
        dispatcherTimer.Start();

        DispatcherTimer dispatcherTimerForSql = new DispatcherTimer();
        dispatcherTimerForSql.Tick += new EventHandler(dispatcherTimerForSql_Tick);
        dispatcherTimerForSql.Interval = new TimeSpan(0, 3, 0);
        dispatcherTimerForSql.Start();
        #endregion
    }

    /// <summary>
    /// Activated fires every time the window regains focus, so the flag limits the licence payment
    /// warning to the first activation.
    /// </summary>
    private void Window_Activated(object sender, EventArgs e)
    {
        if (prviPutSeAktiviraWindow)
        {
            prviPutSeAktiviraWindow = false;

            #region Check software licence
            AppActionController.ShowSoftwareLicencePaymentWarning();
            #endregion
        }
    }

    /// <summary>
    /// Answering Yes shuts down the whole application through App.Current.Shutdown; any other
    /// answer cancels the close. Escape in Window_KeyDown also ends up here, so it asks the same
    /// question.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (MessageBox.Show("Да ли сте сигурни да желите да затворите апликацију?", "Затварање апликације", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            #region Close Current and exchange Server
            e.Cancel = false;
            App.Current.Shutdown();
            #endregion
        }
        else
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Runs every second on the UI thread and writes the current time, formatted by TimeController,
    /// into systemTime.
    /// </summary>
    private void dispatcherTimer_Tick(object sender, EventArgs e)
    {
        systemTime.Content = QUAVOVEX.Mepo.DesktopManager.BLL.TimeController.GetCurrentTimeInRequiredTimeZoneFormatedString();
    }

    /// <summary>
    /// Every three minutes opens a new context, runs a count query on AppParam and discards the
    /// result; the using declaration disposes the context when the method ends.
    /// </summary>
    private void dispatcherTimerForSql_Tick(object sender, EventArgs e)
    {
        using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
        db.AppParam.Count();
    }

    /// <summary>
    /// Requests focus for companyLabel; when that moves focus off a menu item,
    /// GetSpecificMenuItemInFocus returns null and digit keys fall back to the fixed otkup and
    /// prodaja shortcuts.
    /// </summary>
    private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        companyLabel.Focus();
    }

    /// <summary>
    /// Keyboard entry point. Checks run in sequence without else, so one key can pass several
    /// blocks: letter shortcuts first, then D and E for dinar or efektiva submenus, then digits.
    /// Example: U focuses Ulaz and opens it, D then opens UlazDinarMenuItem, and 3 starts the third
    /// active dinar service in the order FillMenuItem gives.
    /// </summary>
    private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (!isProcessKeyEnabled)
        {
            return;
        }

        try
        {
            #region Check if key down in TextBox
            // Keys typed into a TextBox are left to it, so letters and digits entered as text
            // never trigger shortcuts.
            if (e.OriginalSource is TextBox)
            {
                return;
            }
            #endregion

            #region Program opsteg formata
            #region Esc Zatvaranje aplikacije
            // Close raises Window_Closing, which asks for confirmation; the checks below still run
            // afterwards since this block does not return.
            if (e.Key == Key.Escape)
            {
                Close();
            }
            #endregion

            #region ~ Kraj rada blagajne
            if (e.Key == Key.Oem3)
            {
                // The flag is cleared while the end-of-cash-desk preview runs and focus returns to
                // ulazMenuItem afterwards, the same pattern the R, T, Q and K blocks follow.
                e.Handled = true;
                isProcessKeyEnabled = false;
                AppActionController.DoPreviewExchangeOfficeCashDeskEnd();
                ulazMenuItem.Focus();
                isProcessKeyEnabled = true;
            }
            #endregion

            #region R Prikaz izveštaja radnog dana
            if (e.Key == Key.R)
            {
                e.Handled = true;
                isProcessKeyEnabled = false;
                AppActionController.DoPreviewCurrentWorkDayReport();
                ulazMenuItem.Focus();
                isProcessKeyEnabled = true;
            }
            #endregion

            #region T Otvaranje menija transakcije
            if (e.Key == Key.T)
            {
                e.Handled = true;
                isProcessKeyEnabled = false;
                AppActionController.DoPreviewExchangeOfficeTransaction();
                ulazMenuItem.Focus();
                isProcessKeyEnabled = true;
            }
            #endregion

            #region Q - Prikaz poslednje transakcije
            // prikaz poslednje transakcije

            if (e.Key == Key.Q)
            {
                e.Handled = true;
                isProcessKeyEnabled = false;
                AppActionController.DoPreviewExchangeOfficeTransactionDetailLast();
                ulazMenuItem.Focus();
                isProcessKeyEnabled = true;
            }
            #endregion

            #region K - Konverzija
            // konverzija

            if (e.Key == Key.K)
            {
                e.Handled = true;
                isProcessKeyEnabled = false;
                AppActionController.DoCreateKonverzija(null, null);
                ulazMenuItem.Focus();
                isProcessKeyEnabled = true;
            }
            #endregion

            #region U Ulaz
            // U, I, O, P and Z only focus a generated top-level item and open its submenu; they
            // start no action, so the flag is not touched.
            if (e.Key == Key.U)
            {
                e.Handled = true;

                ulazMenuItem.Focus();
                ulazMenuItem.IsSubmenuOpen = true;
            }
            #endregion

            #region I Izlaz
            if (e.Key == Key.I)
            {
                e.Handled = true;

                izlazMenuItem.Focus();
                izlazMenuItem.IsSubmenuOpen = true;
            }
            #endregion

            #region O Otkup
            if (e.Key == Key.O)
            {
                e.Handled = true;

                otkupMenuItem.Focus();
                otkupMenuItem.IsSubmenuOpen = true;
            }
            #endregion

            #region P Prodaja
            if (e.Key == Key.P)
            {
                e.Handled = true;

                prodajaMenuItem.Focus();
                prodajaMenuItem.IsSubmenuOpen = true;
            }
            #endregion

            #region Z Zamena
            if (e.Key == Key.Z)
            {
                e.Handled = true;

                zamenaMenuItem.Focus();
                zamenaMenuItem.IsSubmenuOpen = true;
            }
            #endregion

            #region D Dinar
            // D and E act only while Ulaz or Izlaz holds focus, that is right after U or I, and
            // move into the dinar or efektiva submenu. With neither focused the key is marked
            // handled and nothing else happens.
            if (e.Key == Key.D)
            {
                e.Handled = true;

                if (ulazMenuItem.IsFocused)
                {
                    ulazDinarMenuItem.Focus();
                    ulazDinarMenuItem.IsSubmenuOpen = true;
                    return;
                }
                if (izlazMenuItem.IsFocused)
                {
                    izlazDinarMenuItem.Focus();
                    izlazDinarMenuItem.IsSubmenuOpen = true;
                    return;
                }
            }
            #endregion

            #region E Efektiva
            if (e.Key == Key.E)
            {
                e.Handled = true;

                if (ulazMenuItem.IsFocused)
                {
                    ulazEfektivaMenuItem.Focus();
                    ulazEfektivaMenuItem.IsSubmenuOpen = true;
                    return;
                }
                if (izlazMenuItem.IsFocused)
                {
                    izlazEfektivaMenuItem.Focus();
                    izlazEfektivaMenuItem.IsSubmenuOpen = true;
                    return;
                }
            }
            #endregion

            #region Po overenim postavkama
            // A focused service submenu takes priority over the fixed digit shortcuts below. Every
            // key is marked handled once such an item is found, and only a digit that matches an
            // existing entry starts a transaction.
            MenuItem menuItemInFocus = GetSpecificMenuItemInFocus();
            if (menuItemInFocus != null)
            {
                e.Handled = true;

                // D1 to D9 give 1 to 9 and D0 gives 10, matching the [1] to [0] gestures that
                // FillMenuItem writes; any other key gives 0 and stops here.
                int itemSelected = GetValueByKey(e.Key);
                if (itemSelected == 0)
                {
                    return;
                }

                // Example: a submenu with 4 entries ignores the keys 5 to 0, because its count of
                // 4 is below the selected position.
                if (menuItemInFocus.Items.Count < itemSelected)
                {
                    return;
                }
                // Entry n sits at index n minus 1, and its Tag holds the service ID written by
                // FillMenuItem.
                int id = Convert.ToInt32(((MenuItem)menuItemInFocus.Items[itemSelected - 1]).Tag.ToString());

                // Focus returns to ulazMenuItem before the action starts here, whereas the click
                // handlers refocus only after the action.
                ulazMenuItem.Focus();
                isProcessKeyEnabled = false;
                AppActionController.DoCreateExchangeOfficeTransaction(id);
                isProcessKeyEnabled = true;
                return;
            }
            else
            {
                #region Default tasta dolario i ostalih
                // Reached only when no service submenu holds focus. Keys 1 to 4 and 6 to 9 pass a
                // currency number along with the service type; 5 and 0 use the overload without
                // one.
                if (e.Key == Key.D1) // 1 Otkup EUR
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza, 978);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D2) // 2 Otkup USD
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza, 840);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D3) // 3 Otkup CHF
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza, 756);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D4) // 4 Otkup GBP
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza, 826);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D5) // 5 Otkup svih
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D6) // 6 Prodaja EUR
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza, 978);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D7) // 7 Prodaja USD
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza, 840);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D8) // 8 Prodaja CHF
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza, 756);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D9) // 9 Prodaja GBP
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza, 826);
                    isProcessKeyEnabled = true;
                }

                if (e.Key == Key.D0) // 0 Prodaja svih
                {
                    e.Handled = true;

                    isProcessKeyEnabled = false;
                    AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza);
                    isProcessKeyEnabled = true;
                }
                #endregion
            }
            #endregion
            #endregion
        }
        catch (Exception ex)
        {
            // Any exception from a shortcut lands here; resetting the flag keeps shortcuts working
            // after a failed action.
            MessageBox.Show("Неочекивана грешка.\r\n" + ex.Message);
            isProcessKeyEnabled = true;
        }
    }
    #endregion

    #region Menu events
    /// <summary>
    /// Shared by every service entry FillMenuItem creates; the sender's Tag carries the
    /// ExchangeOfficeService ID. Errors from the action are shown in a message box, and focus and
    /// the flag are restored either way.
    /// </summary>
    private void createExchangeOfficeTransactionMenuItem_Click(object sender, RoutedEventArgs e)
    {
        int iExchangeOfficeServiceID = Convert.ToInt32(((MenuItem)sender).Tag.ToString());
        isProcessKeyEnabled = false;
        try
        {
            AppActionController.DoCreateExchangeOfficeTransaction(iExchangeOfficeServiceID);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Неочекивана грешка.\r\n" + ex.Message);
        }
        ulazMenuItem.Focus();
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// Same as the menu entry handler, for the buttons FillExpander places in the left panel.
    /// </summary>
    private void createExchangeOfficeTransactionButton_Click(object sender, RoutedEventArgs e)
    {
        int iExchangeOfficeServiceID = Convert.ToInt32(((Button)sender).Tag.ToString());
        isProcessKeyEnabled = false;
        try
        {
            AppActionController.DoCreateExchangeOfficeTransaction(iExchangeOfficeServiceID);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Неочекивана грешка.\r\n" + ex.Message);
        }
        ulazMenuItem.Focus();
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// Starts a konverzija with both arguments null, the same call the K key makes.
    /// </summary>
    private void createSpecificTransactionMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoCreateKonverzija(null, null);
        ulazMenuItem.Focus();
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// The button Tag is parsed as a currency number; a Tag of 0 is turned into null so no currency
    /// number is passed on, and any other number goes through unchanged with the otkup service
    /// type.
    /// </summary>
    private void otkupToolbarItem_Click(object sender, RoutedEventArgs e)
    {
        string zeljenoId = ((Button)sender).Tag.ToString();
        int? currencyNumb = Convert.ToInt32(zeljenoId);
        isProcessKeyEnabled = false;
        if (currencyNumb == 0)
        {
            currencyNumb = null;
        }
        try
        {
            AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalSaleKupovinaDeviza, currencyNumb);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Неочекивана грешка.\r\n" + ex.Message);
        }
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// Mirror of otkupToolbarItem_Click with the same Tag parsing and 0 turned into null, but with
    /// the ExternalPurchaseProdajaDeviza service type.
    /// </summary>
    private void prodajaToolbarItem_Click(object sender, RoutedEventArgs e)
    {
        string zeljenoId = ((Button)sender).Tag.ToString();
        int? currencyNumb = Convert.ToInt32(zeljenoId);
        isProcessKeyEnabled = false;
        if (currencyNumb == 0)
        {
            currencyNumb = null;
        }
        try
        {
            AppActionController.DoCreateExchangeOfficeTransaction((int)DbConstantLibrary.ExchangeOfficeServiceTypeEnum.ExternalPurchaseProdajaDeviza, currencyNumb);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Неочекивана грешка.\r\n" + ex.Message);
        }
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// This and the following handlers each wrap one AppActionController call between clearing and
    /// setting isProcessKeyEnabled.
    /// </summary>
    private void workDayStartMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoStartCurrentWorkDay();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeCashDeskEdit_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoEditExchangeOfficeCashDesk();
        isProcessKeyEnabled = true;
    }

    private void exchangeRateListMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeRateList();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeExchangeRateListMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeExchangeRateList();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeProvisionMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeProvisionList();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeCashDeskStateBeginMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeCashDeskBegin();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeTransactionMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeTransaction();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeLastTransactionMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeTransactionDetailLast();
        isProcessKeyEnabled = true;
    }

        private void exchangeOfficeCashDeskStateEndMenuItem_Click(object sender, RoutedEventArgs e)
        {
            isProcessKeyEnabled = false;
            AppActionController.DoPreviewExchangeOfficeCashDeskEnd();
            isProcessKeyEnabled = true;
        }

    private void workDayEndMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoEndCurrentWorkDay();
        isProcessKeyEnabled = true;
    }

    private void currentWorkDayReportSelect_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewCurrentWorkDayReport();
        isProcessKeyEnabled = true;
    }

    private void workDayListMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewWorkDayHistory();
        isProcessKeyEnabled = true;
    }

    private void doPreviewExchangeRateListListMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeRateListList();
        isProcessKeyEnabled = true;
    }

    private void dataPreviewSelectMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewData();
        isProcessKeyEnabled = true;
    }

    private void reportSelectMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewReport();
        isProcessKeyEnabled = true;
    }

    private void controlReportMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewControlReport();
        isProcessKeyEnabled = true;
    }

    private void reportInternalSelectMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewReportInternal();
        isProcessKeyEnabled = true;
    }

    /// <summary>
    /// A true result from the exchange rebuilds menus and expanders, so they reflect the database
    /// as it stands after the exchange without a restart.
    /// </summary>
    private void dataExchangeMenuItem_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        if (AppActionController.DoDataExchangeWithCentralServer())
        {
            DoFillMenuAndExpander();
        }
        isProcessKeyEnabled = true;
    }

    private void downloadUpdate_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoDownloadNewAppVersion();
        isProcessKeyEnabled = true;
    }

    private void messageWebView_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewWebContentAppMessage();
        isProcessKeyEnabled = true;
    }

    private void pregledNovcanica_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewWebContentBanknote();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeEmployeeInfo_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeEmployeeInfo();
        isProcessKeyEnabled = true;
    }

    private void exchangeOfficeSoftwareLicence_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewExchangeOfficeSoftwareLicence();
        isProcessKeyEnabled = true;
    }

    private void appLocalSetting_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoEditAppLocalSetting();
        isProcessKeyEnabled = true;
    }

    private void helpContentButton_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewWebContentHelp();
        isProcessKeyEnabled = true;
    }

    private void aboutButton_Click(object sender, RoutedEventArgs e)
    {
        isProcessKeyEnabled = false;
        AppActionController.DoPreviewAboutApp();
        isProcessKeyEnabled = true;
    }
    #endregion

    #region Helper methods

    #region Fill menu items
    /// <summary>
    /// Adds one top-level item per service type, inserted from index 0 in query order, so generated
    /// items come before any items the markup already placed in mainMenu. Services with
    /// CurrencyTypeID 1 go into a dinar submenu; those with 10 go into an efektiva submenu when a
    /// dinar submenu exists, or straight under the type item otherwise. Services with any other
    /// CurrencyTypeID get no menu entry.
    /// </summary>
    private void FillMenuByExchangeOfficeService()
    {
        System.Windows.Controls.Menu destinationMenu = this.mainMenu;

        List<ExchangeOfficeServiceType> exchangeOfficeServiceTypeList = ModelController.CreateDbContext().ExchangeOfficeServiceType.ToList();
        int i = 0;
        foreach (ExchangeOfficeServiceType eost in exchangeOfficeServiceTypeList)
        {
            MenuItem mi = CreateMenuItem(eost);
            // The leading underscore makes the first letter of the name the access key. The name,
            // Code plus MenuItem, is what GetMenuItemByName later searches for, so Code must form
            // a valid element name.
            mi.Header = "_" + eost.Name;
            mi.Name = eost.Code + "MenuItem";

            List<ExchangeOfficeService> eosList = eost.ExchangeOfficeService.ToList();
            List<ExchangeOfficeService> eosListDinar = eosList.Where(x => x.CurrencyTypeID == 1).ToList();
            bool dodaoJeDinar = false;
            if (eosListDinar.Count > 0)
            {
                dodaoJeDinar = true;
                MenuItem miDinar = new MenuItem();
                miDinar.Header = "_Динари";
                miDinar.Name = eost.Code + "DinarMenuItem";
                miDinar.InputGestureText = "[D]";
                mi.Items.Add(miDinar);
                FillMenuItem(miDinar, eosListDinar);
            }

            List<ExchangeOfficeService> eosListEfektiva = eosList.Where(x => x.CurrencyTypeID == 10).ToList();
            if (eosListEfektiva.Count > 0)
            {
                // Example: 2 dinar and 3 efektiva services give two submenus, [D] and [E]; 0 dinar
                // and 3 efektiva give three entries directly under the type item, which
                // GetSpecificMenuItemInFocus then treats as the service list itself.
                if (dodaoJeDinar)
                {
                    MenuItem miEfektiva = new MenuItem();
                    miEfektiva.Header = "_Ефектива";
                    miEfektiva.Name = eost.Code + "EfektivaMenuItem";
                    miEfektiva.InputGestureText = "[E]";
                    mi.Items.Add(miEfektiva);
                    FillMenuItem(miEfektiva, eosListEfektiva);
                }
                else
                {
                    FillMenuItem(mi, eosListEfektiva);
                }
            }

            destinationMenu.Items.Insert(i, mi);
            serviceTypeMenuItemList.Add(mi);
            i++;
        }
    }

    /// <summary>
    /// The header set here is replaced by the caller with an underscore-prefixed version.
    /// </summary>
    private MenuItem CreateMenuItem(ExchangeOfficeServiceType item)
    {
        MenuItem newMenuItem = new MenuItem();
        newMenuItem.Header = item.Name;
        return newMenuItem;
    }

    /// <summary>
    /// Adds one entry per service with StatusID 1, ordered by OrderNumber and then ID as a
    /// tie-breaker. Entries 1 to 9 show [1] to [9], the tenth shows [0], and later ones show no
    /// gesture and cannot be reached by digit, matching GetValueByKey. The Tag holds the service ID
    /// read back on click.
    /// </summary>
    private void FillMenuItem(MenuItem parentMenuItem, List<ExchangeOfficeService> eosList)
    {
        var orderedEosList = from eos in eosList where eos.StatusID == 1 orderby eos.OrderNumber, eos.ID select eos;

        int i = 1;
        foreach (ExchangeOfficeService orderedEos in orderedEosList)
        {
            MenuItem mi = CreateMenuItem(orderedEos);
            mi.Header = orderedEos.Name1;
            mi.Tag = orderedEos.ID;

            if (i < 10)
            {
                mi.InputGestureText = "[" + i.ToString() + "]";
            }
            else
            {
                if (i == 10)
                {
                    mi.InputGestureText = "[0]";
                }
                else
                {
                    mi.InputGestureText = "";
                }
            }
            mi.Click += createExchangeOfficeTransactionMenuItem_Click;

            parentMenuItem.Items.Add(mi);
            i++;
        }
    }

    /// <summary>
    /// Overload for a single service; FillMenuItem sets the same header again after calling it.
    /// </summary>
    private MenuItem CreateMenuItem(ExchangeOfficeService item)
    {
        MenuItem newMenuItem = new MenuItem();
        newMenuItem.Header = item.Name1;
        return newMenuItem;
    }
    #endregion

    #region Get menu items
    /// <summary>
    /// Returns the generated item whose entries digit keys should select, or null. Ulaz and izlaz
    /// themselves are checked first, and only when they have no dinar submenu; then the dinar and
    /// efektiva submenus; then zamena, otkup and prodaja. The first focused match wins.
    /// </summary>
    private MenuItem GetSpecificMenuItemInFocus()
    {
        // Without a dinar submenu the efektiva services stand directly under the ulaz or izlaz item.
        if (ulazMenuItem != null && ulazDinarMenuItem == null && ulazMenuItem.IsFocused)
        {
            return ulazMenuItem;
        }

        if (izlazMenuItem != null && izlazDinarMenuItem == null && izlazMenuItem.IsFocused)
        {
            return izlazMenuItem;
        }

        if (ulazDinarMenuItem != null && ulazDinarMenuItem.IsFocused)
        {
            return ulazDinarMenuItem;
        }

        if (ulazEfektivaMenuItem != null && ulazEfektivaMenuItem.IsFocused)
        {
            return ulazEfektivaMenuItem;
        }

        if (izlazDinarMenuItem != null && izlazDinarMenuItem.IsFocused)
        {
            return izlazDinarMenuItem;
        }

        if (izlazEfektivaMenuItem != null && izlazEfektivaMenuItem.IsFocused)
        {
            return izlazEfektivaMenuItem;
        }

        if (zamenaMenuItem != null && zamenaMenuItem.IsFocused)
        {
            return zamenaMenuItem;
        }

        if (otkupMenuItem != null && otkupMenuItem.IsFocused)
        {
            return otkupMenuItem;
        }

        if (prodajaMenuItem != null && prodajaMenuItem.IsFocused)
        {
            return prodajaMenuItem;
        }

        return null;
    }

    /// <summary>
    /// Searches the top-level items of mainMenu and their direct children only, returning the first
    /// with the given name, or null. Deeper items are not found, which covers the type items and
    /// their dinar and efektiva submenus. Entries that are not MenuItem are skipped.
    /// </summary>
    private MenuItem GetMenuItemByName(string menuItemName)
    {
        foreach (var item in this.mainMenu.Items)
        {
            if (item is MenuItem)
            {
                MenuItem menuItem = (MenuItem)item;

                if (menuItem.Name == menuItemName)
                {
                    return menuItem;
                }

                foreach (var subItem in menuItem.Items)
                {
                    if (subItem is MenuItem)
                    {
                        MenuItem subMenuItem = (MenuItem)subItem;
                        if (subMenuItem.Name == menuItemName)
                        {
                            return subMenuItem;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Maps top-row digit keys to entry positions, with 0 standing for the tenth. Numeric keypad
    /// keys are different Key values and give 0, as does every other key, which callers read as no
    /// selection.
    /// </summary>
    private int GetValueByKey(Key key)
    {
        if (key == Key.D1)
        {
            return 1;
        }
        if (key == Key.D2)
        {
            return 2;
        }
        if (key == Key.D3)
        {
            return 3;
        }
        if (key == Key.D4)
        {
            return 4;
        }
        if (key == Key.D5)
        {
            return 5;
        }
        if (key == Key.D6)
        {
            return 6;
        }
        if (key == Key.D7)
        {
            return 7;
        }
        if (key == Key.D8)
        {
            return 8;
        }
        if (key == Key.D9)
        {
            return 9;
        }
        if (key == Key.D0)
        {
            return 10;
        }

        return 0;
    }
    #endregion

    #region Fill expanders items
    /// <summary>
    /// Builds the left panel like the menu, one expander per service type inserted from index 0 in
    /// query order, but with buttons instead of menu entries.
    /// </summary>
    private void FillExpanderByExchangeOfficeService()
    {


        StackPanel destinationStackPanel = this.leftExpanderPanelContentPlace;

        List<ExchangeOfficeServiceType> exchangeOfficeServiceTypeList = ModelController.CreateDbContext().ExchangeOfficeServiceType.ToList();
        int i = 0;
        foreach (ExchangeOfficeServiceType eost in exchangeOfficeServiceTypeList)
        {
            Expander expander = CreateExpander(eost);
            StackPanel expanderPanel = (StackPanel)expander.Content;

            List<ExchangeOfficeService> eosList = eost.ExchangeOfficeService.ToList();

            // With dinar services present, dinar and efektiva services get nested expanders and
            // services of other currency types are left out. With none, all of the type's
            // services, whatever their CurrencyTypeID, go directly into the type's expander,
            // unlike the menu, which then lists only efektiva.
            bool imaDinara = false;
            {
                List<ExchangeOfficeService> eosListDinar = eosList.Where(x => x.CurrencyTypeID == 1).ToList();
                if (eosListDinar.Count > 0)
                {
                    imaDinara = true;
                }
            }
            if (imaDinara)
            {
                {
                    List<ExchangeOfficeService> eosListDinar = eosList.Where(x => x.CurrencyTypeID == 1).ToList();
                    if (eosListDinar.Count > 0)
                    {
                        Expander dinarExpander = CreateExpander("Динари");
                        expanderPanel.Children.Add(dinarExpander);
                        FillExpander((StackPanel)dinarExpander.Content, eosListDinar);
                    }
                }

                {
                    List<ExchangeOfficeService> eosListEfektiva = eosList.Where(x => x.CurrencyTypeID == 10).ToList();
                    if (eosListEfektiva.Count > 0)
                    {
                        Expander efektivaExpander = CreateExpander("Ефектива");
                        expanderPanel.Children.Add(efektivaExpander);
                        FillExpander((StackPanel)efektivaExpander.Content, eosListEfektiva);
                    }
                }
            }
            else
            {
                FillExpander(expanderPanel, eosList);
            }

            destinationStackPanel.Children.Insert(i, expander);
            i++;
        }
    }

    private Expander CreateExpander(ExchangeOfficeServiceType item)
    {
        return CreateExpander(item.Name);
    }

    /// <summary>
    /// Each expander's content is a vertical StackPanel indented 15 units from the left, so nested
    /// dinar and efektiva expanders and their buttons step in under their parent. Callers cast
    /// Content back to StackPanel to fill it.
    /// </summary>
    private Expander CreateExpander(string name)
    {
        StackPanel sp = new StackPanel();
        sp.Orientation = Orientation.Vertical;
        sp.Margin = new Thickness(15, 0, 0, 0);

        Expander newExpander = new Expander();
        newExpander.Header = name;
        newExpander.ExpandDirection = ExpandDirection.Down;
        newExpander.Content = sp;
        newExpander.FontWeight = System.Windows.FontWeights.Bold;
        newExpander.Foreground = System.Windows.Media.Brushes.Black;
        return newExpander;
    }

    /// <summary>
    /// Adds one button per service with StatusID 1, in the same OrderNumber then ID order as
    /// FillMenuItem, so buttons and menu entries list services alike. The Tag carries the service
    /// ID for createExchangeOfficeTransactionButton_Click; no digit gestures are shown here.
    /// </summary>
    private void FillExpander(StackPanel parentStackPanel, List<ExchangeOfficeService> eosList)
    {
        var orderedEosList = from eos in eosList where eos.StatusID == 1 orderby eos.OrderNumber, eos.ID select eos;

        int i = 1;
        foreach (var orderedEos in orderedEosList)
        {
            Button newButton = new Button();
            newButton.Content = orderedEos.Name1;
            newButton.Tag = orderedEos.ID;
            newButton.Margin = new Thickness(0, 0, 0, 5);
            newButton.Click += createExchangeOfficeTransactionButton_Click;

            parentStackPanel.Children.Add(newButton);
            i++;
        }
    }

        #endregion
        #endregion
    }
}
