/*
 * Static entry points that the desktop menus and windows call for user actions of the exchange
 * office client. These cover opening and closing work days, entering transactions and printing
 * receipts, previewing rate lists, provisions, cash desks and reports, and exporting or importing
 * day data as XML files. Many actions first call IsUserCanWork, which reads licence, last data
 * exchange and version limits from the shared AppSpace state, shows a message and refuses when a
 * limit is passed. Actions bound to today then call GetCurrentExchangeOfficeWorkDay, which returns
 * the work day dated with the current date in the required time zone, or null after a message.
 * Parameterless overloads take today and the logged-in employee from AppSpace and delegate to the
 * overload that receives them.
 */
using System;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;
using QUAVOVEX.Mepo.DesktopManager.ReportViewer;
using QUAVOVEX.Mepo.DesktopManager.ReportViewer.Data;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Holds no instance state and every member is static. Shared data such as the office, the
    /// logged-in employee, the licence and the settings is read from AppSpace, so any window can
    /// call these actions without creating an object.
    /// </summary>
    public class AppActionController
    {
        /// <summary>
        /// Opens the Konverzija dialog for today's work day, with the two optional currency codes
        /// passed through to preselect currencies. A null view model means the dialog produced
        /// nothing and nothing is printed. A completed dialog carries two transactions, and a
        /// receipt is printed for Transaction and then for Transaction2. Each print goes through
        /// PrintTransaction, which catches its own errors, so a failure on the first receipt still
        /// lets the second be attempted.
        /// </summary>
        internal static void DoCreateKonverzija(int? currencyCode1, int? currencyCode2)
        {
            if (IsUserCanWork() == false)
                return;

            // Stops without a message of its own when today is not registered, because
            // GetCurrentExchangeOfficeWorkDay has already shown one.
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();

            if (exchangeOfficeWorkDay == null)
                return;

            KonverzijaCreateViewModel konverzijaCreateViewModel = AppDialogController.ShowCreateKonverzijaWindow(exchangeOfficeWorkDay, currencyCode1, currencyCode2);

            if (konverzijaCreateViewModel == null)
                return;

            PrintTransaction(konverzijaCreateViewModel.Transaction.ID);
            PrintTransaction(konverzijaCreateViewModel.Transaction2.ID);
        }

        /// <summary>
        /// Entry point for entering a single transaction for the given service, optionally with a
        /// preselected currency. It checks that the user may work and that today is a registered
        /// work day, then passes the day on for the remaining checks and the dialog.
        /// </summary>
        internal static void DoCreateExchangeOfficeTransaction(int exchangeOfficeServiceID, int? currencyCode = null)
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();

            if (exchangeOfficeWorkDay == null)
                return;

            DoCreateShowExchangeOfficeTransaction(exchangeOfficeWorkDay, exchangeOfficeServiceID, currencyCode);
        }

        /// <summary>
        /// Continues transaction entry for a known work day. Three gates apply in order. The day
        /// must have status Otvoren, the logged-in employee must already have a cash desk row for
        /// that day, and the create dialog must return a transaction. If the cash desk row is
        /// missing, the cash desk state creation flow runs instead. The method then returns without
        /// opening the transaction window, so the user starts the action again once the cash desk
        /// exists.
        /// </summary>
        private static void DoCreateShowExchangeOfficeTransaction(ExchangeOfficeWorkDay workDay, int exchangeOfficeServiceID, int? currencyCode)
        {
           
            if (workDay.StatusID != (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                MessageBox.Show("Текући радни дан је затворен. Није могуће уносити трансакције за текући радни дан.");
                return;
            }

            // Short-lived context used only for the existence query. It is disposed before any
            // dialog opens, so no connection stays open while the user works in a window.
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Matches on both the work day ID and the logged-in employee ID, so another employee's
            // cash desk for the same day does not count as this employee's.
            bool isExchangeOfficeCashDeskExist = db.ExchangeOfficeCashDesk.Any(x => x.ExchangeOfficeWorkDayID == workDay.ID && x.ExchangeOfficeEmployeeID == AppSpace.ExchangeOfficeEmployee.ID);
            db.Dispose();

            if (isExchangeOfficeCashDeskExist == false)
            {
                // The state controller receives the day and the AppSpace employee. Its result is
                // not inspected here, and the method returns whatever happened.
                ExchangeOfficeCashDeskStateController exchangeOfficeCashDeskStateController = new ExchangeOfficeCashDeskStateController();
                exchangeOfficeCashDeskStateController.CreateExchangeOfficeCashDeskState(workDay, AppSpace.ExchangeOfficeEmployee);
                return;
            }

            // A null result means the dialog closed without producing a transaction. Only a
            // returned transaction gets a receipt, printed by its ID.
            ExchangeOfficeTransaction exchangeOfficeTransaction = AppDialogController.ShowExchangeOfficeTransactionCreateWindow(workDay, exchangeOfficeServiceID, currencyCode);

            if (exchangeOfficeTransaction == null)
                return;

            PrintTransaction(exchangeOfficeTransaction.ID);
        }

        /// <summary>
        /// Reloads the transaction by ID from a fresh context instead of taking an object from the
        /// caller, then hands it to ReceiptController. Loading and printing sit in separate try
        /// blocks so the user is told which stage failed. The printing error text adds that the
        /// transaction is already stored and that a copy can be printed from the transaction
        /// journal.
        /// </summary>
        public static void PrintTransaction(Guid exchangeOfficeTransactionID)
        {
            ExchangeOfficeTransaction exchangeOfficeTransaction;
            try
            {
                CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
                // SingleOrDefault returns null when no row has this ID and throws when more than
                // one does. A throw lands in the catch below, which ends the method before
                // printing.
                exchangeOfficeTransaction = db.ExchangeOfficeTransaction.SingleOrDefault(x => x.ID == exchangeOfficeTransactionID);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка при припреми података за штампање рачуна.\r\n" + ex.Message, "Грешка при припреми података за штамапање рачуна.");
                return;
            }

            try
            {
                // Any exception from the receipt printer is caught, so a caller such as
                // DoCreateKonverzija continues with its next receipt.
                ReceiptController.Print(exchangeOfficeTransaction);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\nТрансакција је успешно унета у базу података. Копију рачуна можете одштампати из дневника трансакција.", "Грешка при штамапању рачуна.");
            }
        }

        /// <summary>
        /// Opens today's work day. With no work days at all, it offers to create the first one.
        /// Otherwise it refuses when any day lies after today, when today already exists, or when
        /// the latest day is still Otvoren, and only then builds the new day from the latest one.
        /// The licence expiry warning shown first is informational and never stops the flow.
        /// </summary>
        internal static void DoStartCurrentWorkDay()
        {
            if (IsUserCanWork() == false)
                return;

            //приказати поруку којом се упозорава на истецање софтверске лиценце
            ShowSoftwareLicencePaymentWarning();

            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            // An empty work day table selects the first-day path. That path takes the office and
            // the employee from AppSpace because there is no earlier day to derive the new one
            // from.
            if (db.ExchangeOfficeWorkDay.Count() == 0)
            {
                // Any answer other than OK, including closing the box, cancels before a row is
                // created.
                if (MessageBox.Show("Мењачко место нема регистрован ниједан радни дан! Да ли желите да започнете отварање првог радног дана?", "Отварање радног дана", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return;

                ExchangeOfficeWorkDayFirstDayControllerSetting exchangeOfficeWorkDayFirstDayControllerSetting = new ExchangeOfficeWorkDayFirstDayControllerSetting()
                {
                    ExchangeOffice = AppSpace.ExchangeOffice,
                    ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee,
                    IsGenerateExchangeRateFromCurrentCentralBankList = false //службеник мењачица сам поставља курсну листу
                };
                // The controller is configured entirely through the settings object built above.
                // CreateExchangeOfficeWorkDay then performs the creation for the first day.
                ExchangeOfficeWorkDayFirstDayController exchangeOfficeWorkDayFirstDayController = new ExchangeOfficeWorkDayFirstDayController(exchangeOfficeWorkDayFirstDayControllerSetting);
                exchangeOfficeWorkDayFirstDayController.CreateExchangeOfficeWorkDay();
            }
            else
            {
                // Only the date part, in the time zone that TimeController requires. It is
                // compared as a whole day with the stored Date values in the checks below.
                DateTime today = TimeController.GetCurrentDateInRequiredTimeZone();

                // Any stored day later than today blocks the opening, for example when the machine
                // clock has been set back. This check runs before the latest day is looked up, so
                // that lookup cannot pick a future day.
                if (db.ExchangeOfficeWorkDay.Where(x => x.Date > today).Count() > 0)
                {
                    MessageBox.Show("У систему постоје регистровани радни дани који су после текућег дана! Због тога није могуће регистровати радни дан. Проверите системско време, на вашој машини!");
                    return;
                }

                // A match means today already exists, whether open or closed, and nothing new is
                // created. SingleOrDefault would throw if two rows shared today's date.
                if (db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == today) != null)
                {
                    MessageBox.Show("Текући датум je већ регистрован као радни дан мењачког места!");
                    return;
                }

                // Count was positive above, so the list holds exactly one element: the day with
                // the greatest Date. After the two checks above, that day lies before today.
                var lastWorkday = db.ExchangeOfficeWorkDay.OrderByDescending(x => x.Date).Take(1).ToList()[0];

                // A new day may only follow a closed one. An Otvoren predecessor must first be
                // closed through the work days window that the message names.
                if (lastWorkday.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
                {
                    MessageBox.Show("У систему је регистровано да претходни радни дан није затворен! Не можете да креирате нови радни дан док се претходни радни дан не затвори.\r\n Затварање радног дана можете извршити у прозору Алати -> Радни дани.", "Отварање текућег радног дана", MessageBoxButton.OK);
                    return;
                }

                try
                {
                    // Uses the same false central bank flag as the first-day path, but the new day
                    // is derived from lastWorkday instead of from the AppSpace office and
                    // employee.
                    ExchangeOfficeWorkDayByWorkDayControllerSetting exchangeOfficeWorkDayByWorkDayControllerSetting = new ExchangeOfficeWorkDayByWorkDayControllerSetting()
                    {
                        FromWorkDay = lastWorkday,
                        IsGenerateExchangeRateFromCurrentCentralBankList = false
                    };

                    ExchangeOfficeWorkDayByWorkDayController exchangeOfficeWorkDayByWorkDayController = new ExchangeOfficeWorkDayByWorkDayController(exchangeOfficeWorkDayByWorkDayControllerSetting);
                    // Only this next-day creation is wrapped in try/catch. A failure shows its
                    // message and returns before the success message.
                    exchangeOfficeWorkDayByWorkDayController.CreateExchangeOfficeWorkDay();

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Догодила се грешка при покушају отварања радног дана.\r\n" + ex.Message);
                    return;
                }
            }

            // Reached after either path completes without an early return. It reminds the user to
            // set rates and provisions for the new day before entering transactions.
            MessageBox.Show("Успешно је извршено отварање текућег радног дана.\r\nПре почетка уноса трансакција поставите одговарајуће курсеве и провизије за ваше мењачко место.");
        }

        /// <summary>
        /// Lets the employee edit the cash desk state of type Before, which is allowed only in a
        /// narrow situation. At most one work day may exist, the employee may have no transactions,
        /// and that single day must be today. Example: with two work day rows Count() returns 2,
        /// the first check fails, and the window never opens.
        /// IsUserCanDoSaveExchangeOfficeCashDeskItem evaluates the same two conditions without
        /// messages.
        /// </summary>
        internal static void DoEditExchangeOfficeCashDesk()
        {
            if (IsUserCanWork() == false)
                return;

            DateTime today = TimeController.GetCurrentDateInRequiredTimeZone();
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            if (db.ExchangeOfficeWorkDay.Count() > 1)
            {
                MessageBox.Show("У систему је регистровано да вам ово није први радни дан! Операцију можете извршити само првог радног дана након реинсталирања апликације на мењачком месту.");
                return;
            }

            // Counts the employee's transactions across all days, not only today. A single earlier
            // transaction is enough to refuse.
            if (db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeEmployeeID == AppSpace.ExchangeOfficeEmployee.ID).Count() > 0)
            {
                MessageBox.Show("У систему је регистровано да имате регистрованих трансакција на благајничком месту! Не можете извршити ову операцију уколико имате регистрованих трансакција.");
                return;
            }

            // Looked up directly instead of through GetCurrentExchangeOfficeWorkDay, because this
            // method shows its own message for a missing day.
            ExchangeOfficeWorkDay exchangeOfficeWorkDay =
                   db.ExchangeOfficeWorkDay.SingleOrDefault(
                       x => x.Date == today);

            if (exchangeOfficeWorkDay == null)
            {
                MessageBox.Show("Текући радни дан није регистрован као радни дан мењачког места! Морате најпре извршити отварање радног дана.");
                return;
            }

            // The window receives the Before state type, the same type the Begin cash desk
            // previews show.
            ExchangeOfficeCashDeskEditWindow exchangeOfficeCashDeskEditWindow = new ExchangeOfficeCashDeskEditWindow(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum.Before);
            exchangeOfficeCashDeskEditWindow.ShowDialog();
        }

        /// <summary>
        /// Shows the central bank list for today by delegating with the current date. The delegate
        /// repeats the permission check.
        /// </summary>
        internal static void DoPreviewExchangeRateList()
        {
            if (IsUserCanWork() == false)
                return;

            DoPreviewExchangeRateList(TimeController.GetCurrentDateInRequiredTimeZone());
        }

        /// <summary>
        /// Finds the central bank rate list stored for the given date. When none has been loaded,
        /// the user is pointed to the data exchange with the central server instead of getting an
        /// empty window. SingleOrDefault expects at most one list per date.
        /// </summary>
        internal static void DoPreviewExchangeRateList(DateTime date)
        {
            if (IsUserCanWork() == false)
                return;

            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            ExchangeRateList exchangeRateList = db.ExchangeRateList.SingleOrDefault(x => x.Date == date);

            if (exchangeRateList == null)
            {
                MessageBox.Show("За изабрани радни дан не постоји учитана курсна листа централне банке. Уколико желите да учитате курсну листу изаберите опцију: Алати -> Размена података са централним сервером.");
                return;
            }

            ExchangeRateListWindow exchangeRateListWindow = new ExchangeRateListWindow(exchangeRateList);
            exchangeRateListWindow.ShowDialog();
        }

        /// <summary>
        /// Current-day variant. It resolves today's work day first and stops quietly if
        /// GetCurrentExchangeOfficeWorkDay has already reported that there is none.
        /// </summary>
        internal static void DoPreviewExchangeOfficeExchangeRateList()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
                return;

            AppDialogController.ShowExchangeOfficeExchangeRateListWindow(exchangeOfficeWorkDay);
        }

        /// <summary>
        /// Variant for a day chosen by the caller. No lookup or status check is made on the day
        /// before the window opens.
        /// </summary>
        internal static void DoPreviewExchangeOfficeExchangeRateList(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            AppDialogController.ShowExchangeOfficeExchangeRateListWindow(workDay);
        }
          
        /// <summary>
        /// Current-day provision list. It follows the same pattern as the rate list preview and
        /// opens the window modally for today's work day.
        /// </summary>
        internal static void DoPreviewExchangeOfficeProvisionList()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
                return;

            ExchangeOfficeProvisionWindow exchangeOfficeProvisionWindow = new ExchangeOfficeProvisionWindow(exchangeOfficeWorkDay);
            exchangeOfficeProvisionWindow.ShowDialog();
        }

        /// <summary>
        /// Provision window for a day supplied by the caller, with no check on the day's status.
        /// </summary>
        internal static void DoPreviewExchangeOfficeProvisionList(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeProvisionWindow exchangeOfficeProvisionWindow = new ExchangeOfficeProvisionWindow(workDay);
            exchangeOfficeProvisionWindow.ShowDialog();
        }

        /// <summary>
        /// The parameterless cash desk previews bind today's work day and the logged-in employee
        /// from AppSpace. The Begin pair passes Before and the End pair passes After to
        /// DoPreviewExchangeOfficeCashDesk.
        /// </summary>
        internal static void DoPreviewExchangeOfficeCashDeskBegin()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();

            if (exchangeOfficeWorkDay == null)
                return;

            DoPreviewExchangeOfficeCashDesk(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum.Before);
        }

        /// <summary>
        /// Overload for an explicit day and employee. Permission is checked here and again in the
        /// shared method it calls.
        /// </summary>
        internal static void DoPreviewExchangeOfficeCashDeskBegin(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            if (IsUserCanWork() == false)
                return;

            DoPreviewExchangeOfficeCashDesk(workDay, exchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum.Before);
        }

        /// <summary>
        /// Same as the Begin variant but with the After state type.
        /// </summary>
        internal static void DoPreviewExchangeOfficeCashDeskEnd()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();

            if (exchangeOfficeWorkDay == null)
                return;

            DoPreviewExchangeOfficeCashDesk(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum.After);
        }

        internal static void DoPreviewExchangeOfficeCashDeskEnd(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            if (IsUserCanWork() == false)
                return;

            DoPreviewExchangeOfficeCashDesk(workDay, exchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum.After);
        }

        /// <summary>
        /// Shared target of the Begin and End overloads. The state argument decides which cash desk
        /// state the window displays for the given day and employee.
        /// </summary>
        internal static void DoPreviewExchangeOfficeCashDesk(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee, ExchangeOfficeCashDeskStateTypeEnum state)
        {
            if (IsUserCanWork() == false)
                return;
            
            ExchangeOfficeCashDeskWindow exchangeOfficeCashDeskWindow = new ExchangeOfficeCashDeskWindow(workDay, exchangeOfficeEmployee, state);
            exchangeOfficeCashDeskWindow.ShowDialog();
        }

        /// <summary>
        /// Transaction journal for today and the logged-in employee.
        /// </summary>
        internal static void DoPreviewExchangeOfficeTransaction()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();

            if (exchangeOfficeWorkDay == null)
                return;

            DoPreviewExchangeOfficeTransaction(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Opens the transaction journal window for any day and employee the caller passes. Report
        /// and detail actions are reached from there.
        /// </summary>
        internal static void DoPreviewExchangeOfficeTransaction(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeTransactionWindow exchangeOfficeTransactionWindow = new ExchangeOfficeTransactionWindow(workDay, exchangeOfficeEmployee);
            exchangeOfficeTransactionWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the detail of the newest transaction that the logged-in employee entered today.
        /// Ordering by TransactionDate descending and taking one yields a list of zero or one
        /// element. Zero means no transaction exists today, and a message is shown instead of a
        /// window.
        /// </summary>
        internal static void DoPreviewExchangeOfficeTransactionDetailLast()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay workDay = GetCurrentExchangeOfficeWorkDay();
            if (workDay == null)
                return;

            // Filters on both today's work day ID and the employee ID, so a later transaction by
            // another employee at the same office is not picked.
            var transactions = ModelController.CreateDbContext().ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeWorkDayID == workDay.ID && x.ExchangeOfficeEmployeeID == AppSpace.ExchangeOfficeEmployee.ID).OrderByDescending(x => x.TransactionDate).Take(1).ToList();

            if (transactions.Count() == 0)
            {
                MessageBox.Show("У текућем радном дану није пронађена ни једна трансакција!");
                return;
            }

            DoPreviewExchangeOfficeTransactionDetail(transactions[0]);
        }

        /// <summary>
        /// Opens the detail window for the transaction object the caller passes, without reloading
        /// it.
        /// </summary>
        internal static void DoPreviewExchangeOfficeTransactionDetail(ExchangeOfficeTransaction transaction)
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeTransactionDetailWindow exchangeOfficeTransactionDetailWindow = new ExchangeOfficeTransactionDetailWindow(transaction);
            exchangeOfficeTransactionDetailWindow.ShowDialog();
        }

        /// <summary>
        /// Closes today's work day. GetCurrentExchangeOfficeWorkDay serves only as a guard that
        /// shows a message when today is not registered. DoEndWorkDay then looks the day up again
        /// by date in its own context.
        /// </summary>
        internal static void DoEndCurrentWorkDay()
        {
           
            if (IsUserCanWork() == false)
                return;

            if (GetCurrentExchangeOfficeWorkDay() == null)
                return;

            DoEndWorkDay(TimeController.GetCurrentDateInRequiredTimeZone());
        }

        /// <summary>
        /// Closes the work day with the given date after a confirmation. The day must exist and be
        /// Otvoren. The method then adds one ExchangeOfficeTransactionState row per row returned by
        /// PrepareExchangeOfficeTransactionState, sets the day to Zatvoren, and stores everything
        /// with a single SaveChanges call. EF Core runs that call as one transaction, so the state
        /// rows and the new status are stored together or not at all.
        /// </summary>
        internal static void DoEndWorkDay(DateTime date)
        {
            if (IsUserCanWork() == false)
                return;

            DateTime today = TimeController.GetCurrentDateInRequiredTimeZone();
            // Today's date gets the longer warning that no more transactions can be entered once
            // the day is closed; any other date gets a short confirmation. Both boxes use Cancel
            // as the default result, so pressing Enter does not close the day.
            if (date == today)
            {
                if (MessageBox.Show("Уколико извршите затварање радног дана више нећете бити у могућности да вршите трансакције уз помоћ апликације, на мењачком месту. Извршите ову операцију искључиво уколико мењачница за текући дан завршава са радом. \r\nДа ли сте сигурни да желите да извршите затварање текућег радног дана на мењачком месту?", "Затварање текућег радног дана", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                    return;
            }
            else
            {
                if (MessageBox.Show("Да ли сте сигурни да желите да извршите затварање радног дана на мењачком месту?", "Затварање радног дана", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                    return;
            }

            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Loaded in this context so that the status change below is tracked and written by
            // SaveChanges.
            ExchangeOfficeWorkDay workDay = db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == date);

            if (workDay == null)
            {
                MessageBox.Show("Неочекивана грешка! Радни дан са изабраним датумом не постоји!");
                return;
            }

            // An already Zatvoren day is refused, so this path does not add a second set of state
            // rows for the same day.
            if (workDay.StatusID != (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                MessageBox.Show("Неочекивана грешка! Радни дан са избраним датумом није активан!");
                return;
            }

            //preparing states
            var data = db.PrepareExchangeOfficeTransactionState(workDay.ID, workDay.ExchangeOffice.Code).ToList();

            // Each row from PrepareExchangeOfficeTransactionState, called with the day ID and the
            // office code, becomes a new state entity with a fresh Guid. Its ClientCreateDate is
            // the local DateTime.Now, not the time-zone-adjusted time used elsewhere in this
            // class. The .Value reads require every amount, rate and provision in the row to be
            // non-null.
            foreach (var item in data)
            {
                ExchangeOfficeTransactionState st = new ExchangeOfficeTransactionState()
                {
                    ID = Guid.NewGuid(),
                    ExchangeOfficeWorkDayID = item.ExchangeOfficeWorkDayID,
                    ExchangeOfficeEmployeeID = item.ExchangeOfficeEmployeeID,
                    ExchangeOfficeServiceID = item.ExchangeOfficeServiceID,
                    ClientCreateDate = DateTime.Now,
                    CurrencyID = item.CurrencyID,
                    CurrencyAmmount = item.CurrencyAmmount.Value,
                    ExchangeRate = item.ExchangeRate.Value,
                    ProvisionPercent = item.ProvisionPercent.Value,
                    ProvisionAmmount =item.ProvisionAmmount.Value,
                    BaseCurrencyAmmount= item.BaseCurrencyAmmount.Value,
                    BaseCurrencyAmmountFinal = item.BaseCurrencyAmmountFinal.Value
                };

                // Only added to the context here. Nothing reaches the database until SaveChanges.
                db.ExchangeOfficeTransactionState.Add(st);
            }

            //end

            try
            {
              
                // The status is set inside the try block. If SaveChanges throws, the database
                // keeps the day Otvoren with no new state rows, and a later attempt reloads the
                // day from a new context.
                workDay.StatusID = (int)ExchangeOfficeWorkDayStatusTypeEnum.Zatvoren;
                db.SaveChanges();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при покушају затварања претходног радног дана.\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Opens the report selection for today's work day. The second argument is false here,
        /// while DoPreviewReport passes true to the same window.
        /// </summary>
        internal static void DoPreviewCurrentWorkDayReport()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeOfficeWorkDay exchangeOfficeWorkDay = GetCurrentExchangeOfficeWorkDay();
            if (exchangeOfficeWorkDay == null)
                return;

            SelectReportWindow selectReportWindow = new SelectReportWindow(exchangeOfficeWorkDay.Date, false);
            selectReportWindow.ShowDialog();
        }

        /// <summary>
        /// Exports rates and provisions only. The user picks the target file in a save dialog
        /// prefilled with the default name. A cancelled dialog makes ShowDialog return false or
        /// null, and nothing is exported.
        /// </summary>
        internal static void ExportWorkDayExchangeRateProvisionToFileSystemChooseLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportWorkDayExchangeRateProvision(workDay);
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml|*.xml";
            saveFileDialog.FileName = defaultFileName;
            if (saveFileDialog.ShowDialog() != true)
                return;

            ExportWorkDayExchangeRateProvisionToFileSystem(workDay, saveFileDialog.FileName);
        }

        /// <summary>
        /// Writes the same export to the configured work day export folder. A null or empty setting
        /// stops with a message that points to the settings window.
        /// </summary>
        internal static void ExportWorkDayExchangeRateProvisionToFileSystemDefaultLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportWorkDayExchangeRateProvision(workDay);
            string filePath = AppSpace.AppLocalSetting.ExportLocation.PathForWorkDay;
            if (filePath == null || filePath == String.Empty)
            {
                MessageBox.Show("Операција не може бити извршена. Нисте поставили предефинисану локацију. Предефинисану локацију можете поставити кроз опцију Алати -> Подешавања.");
                return;
            }

            // Joins the configured folder and the default file name. An existing file with that
            // name is handled by the export controller, not here.
            string fileName = Path.Combine(filePath, defaultFileName);
            ExportWorkDayExchangeRateProvisionToFileSystem(workDay, fileName);
        }

        /// <summary>
        /// Runs the export with IsContainTransactionData false, which is its only difference from
        /// ExportWorkDayToFileSystem. Any exception from the BLL controller becomes a message. The
        /// success message appears only after Execute returns.
        /// </summary>
        private static void ExportWorkDayExchangeRateProvisionToFileSystem(ExchangeOfficeWorkDay workDay, string fileName)
        {
            try
            {
                CurrencyExchangeExportControllerSetting currencyExchangeExportControllerSetting = new CurrencyExchangeExportControllerSetting()
                {
                    ExchangeOfficeWorkDayID = workDay.ID,
                    DestinationFilePath = fileName,
                    IsContainTransactionData = false
                };

                CurrencyExchangeExportController currencyExchangeExportController = new CurrencyExchangeExportController(currencyExchangeExportControllerSetting);
                currencyExchangeExportController.Execute();

                MessageBox.Show("Успешно је извршен експорт података за радни дан на дефинисану локацију!");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при експорту података за радни дан.\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the name from the day's date as yyyyMMdd, an underscore, the AppSpace office code
        /// and the fixed suffix. For office code 17 it is the eight date digits followed by
        /// _17_ExchangeRateProvision.xml.
        /// </summary>
        private static string CreateDefaultFileNameForExportWorkDayExchangeRateProvision(ExchangeOfficeWorkDay workDay)
        {
            return workDay.Date.ToString("yyyyMMdd") + "_" + AppSpace.ExchangeOffice.Code.ToString() + "_ExchangeRateProvision.xml";
        }

        /// <summary>
        /// Full work day export, with transactions, to a file the user chooses. It is prefilled
        /// with the name built by CreateDefaultFileNameForExportWorkDay.
        /// </summary>
        internal static void ExportWorkDayToFileSystemChooseLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportWorkDay(workDay);
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml|*.xml";
            saveFileDialog.FileName = defaultFileName;
            if (saveFileDialog.ShowDialog() != true)
                return;

            ExportWorkDayToFileSystem(workDay, saveFileDialog.FileName);
        }

        /// <summary>
        /// Full work day export to the folder in PathForWorkDay, the same setting the rate and
        /// provision export uses.
        /// </summary>
        internal static void ExportWorkDayToFileSystemDefaultLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportWorkDay(workDay);
            string filePath = AppSpace.AppLocalSetting.ExportLocation.PathForWorkDay;
            if (filePath == null || filePath == String.Empty)
            {
                MessageBox.Show("Операција не може бити извршена. Нисте поставили предефинисану локацију. Предефинисану локацију можете поставити кроз опцију Алати -> Подешавања.");
                return;
            }

            string fileName = Path.Combine(filePath, defaultFileName);
            ExportWorkDayToFileSystem(workDay, fileName);
        }

        /// <summary>
        /// Identical to the rate and provision export except that IsContainTransactionData is true,
        /// so transaction data is included in the XML.
        /// </summary>
        private static void ExportWorkDayToFileSystem(ExchangeOfficeWorkDay workDay, string fileName)
        {
            try
            {
                CurrencyExchangeExportControllerSetting currencyExchangeExportControllerSetting = new CurrencyExchangeExportControllerSetting()
                {
                    ExchangeOfficeWorkDayID = workDay.ID,
                    DestinationFilePath = fileName,
                    IsContainTransactionData = true
                };

                CurrencyExchangeExportController currencyExchangeExportController = new CurrencyExchangeExportController(currencyExchangeExportControllerSetting);
                currencyExchangeExportController.Execute();

                MessageBox.Show("Успешно је извршен експорт података за радни дан на дефинисану локацију!");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при експорту података за радни дан.\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern without a suffix. For office code 17 the name is the eight date digits
        /// followed by _17.xml.
        /// </summary>
        private static string CreateDefaultFileNameForExportWorkDay(ExchangeOfficeWorkDay workDay)
        {
            return workDay.Date.ToString("yyyyMMdd") + "_" + AppSpace.ExchangeOffice.Code.ToString() + ".xml";
        }

        /// <summary>
        /// Data package export to a file the user chooses.
        /// </summary>
        internal static void ExportDataPackageToFileSystemChooseLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportDataPackage(workDay);
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml|*.xml";
            saveFileDialog.FileName = defaultFileName;
            if (saveFileDialog.ShowDialog() != true)
                return;

            ExportDataPackageToFileSystem(workDay, saveFileDialog.FileName);
        }

        /// <summary>
        /// Reads PathForDataPackage, a setting separate from the work day export folder. An empty
        /// value stops with the same settings message.
        /// </summary>
        internal static void ExportDataPackageToFileSystemDefaultLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            string defaultFileName = CreateDefaultFileNameForExportDataPackage(workDay);
            string filePath = AppSpace.AppLocalSetting.ExportLocation.PathForDataPackage;
            if (filePath == null || filePath == String.Empty)
            {
                MessageBox.Show("Операција не може бити извршена. Нисте поставили предефинисану локацију. Предефинисану локацију можете поставити кроз опцију Алати -> Подешавања.");
                return;
            }

            string fileName = Path.Combine(filePath, defaultFileName);
            ExportDataPackageToFileSystem(workDay, fileName);
        }

        /// <summary>
        /// Works in two stages with separate catches. DataPackageController builds the package for
        /// the day, then SerializationController writes it as XML. A failure while building returns
        /// before any file is written, and each stage reports its own error text.
        /// </summary>
        private static void ExportDataPackageToFileSystem(ExchangeOfficeWorkDay workDay , String fileName)
        {
            DataPackage dataPackage = null;

            try
            {
                dataPackage = DataPackageController.GetDataPackage(workDay.ID);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при припреми пакета података за радни дан.\r\n" + ex.Message);
                return;
            }

            try
            {
                SerializationController serializationController = new SerializationController();
                serializationController.SerializeToFile<DataPackage>(dataPackage, fileName);

                MessageBox.Show("Успешно је извршен експорт пакета података за радни дан на дефинисану локацију!");
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при експорту пакета података за радни дан.\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// For office code 17 the name is the eight date digits followed by _17_DataPackage.xml.
        /// </summary>
        private static string CreateDefaultFileNameForExportDataPackage(ExchangeOfficeWorkDay workDay)
        {
            return workDay.Date.ToString("yyyyMMdd") + "_" + AppSpace.ExchangeOffice.Code.ToString() + "_DataPackage.xml";
        }

        /// <summary>
        /// Lets the user pick an XML file and imports rates and provisions from it into the given
        /// work day. A cancelled dialog leaves the day untouched.
        /// </summary>
        public static void ImportWorkDayExchangeRateProvisionToDbFromFileSystemChooseLocation(ExchangeOfficeWorkDay workDay)
        {
            if (IsUserCanWork() == false)
                return;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "xml|*.xml";

            if (openFileDialog.ShowDialog() != true)
                return;

            ImportWorkDayExchangeRateProvisionToDbFromFileSystem(workDay, openFileDialog.FileName);
        }

        /// <summary>
        /// Deserializes the file into a WorkDay object and accepts it only when its Date equals the
        /// target day's Date. The import itself happens in
        /// ImportWorkDayExchangeRateProvisionWindow, which receives both objects. A file that fails
        /// to deserialize stops with a message before the date comparison.
        /// </summary>
        private static void ImportWorkDayExchangeRateProvisionToDbFromFileSystem(ExchangeOfficeWorkDay exchangeOfficeWorkDay, string fileName)
        {
            WorkDay workDay = null;

            try
            {               
                SerializationController serializationController = new SerializationController();
                workDay = serializationController.DeserializeFromFile<WorkDay>(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при учитавању података из изабраног фајла.\r\n" + ex.Message);
                return;
            }

            // Dates must be equal, so a file exported for another day is refused before any window
            // opens.
            if (exchangeOfficeWorkDay.Date != workDay.Date)
            {
                MessageBox.Show("Подаци у изабраном фајлу нису за текући радни дан. Не може се извршити увоз податка из фајла са подацима који нису за текући радни дан.");
                return;
            }

            try
            {
                // Errors raised while building or showing the import window are caught and
                // reported separately from read errors.
                ImportWorkDayExchangeRateProvisionWindow importWorkDayExchangeRateProvisionWindow = new ImportWorkDayExchangeRateProvisionWindow(exchangeOfficeWorkDay, workDay);
                importWorkDayExchangeRateProvisionWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка при учитавању података о курсевима и провизијама за радни дан.\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the date picked in SelectDateWindow, or null when the dialog closes without
        /// confirmation. There is no permission check, so callers that act on the date make their
        /// own.
        /// </summary>
        internal static DateTime? SelectDate()
        {
            SelectDateWindow selectDateWindow = new SelectDateWindow();

            if (selectDateWindow.ShowDialog() == true)
                return selectDateWindow.SelectedDate;

            return null;
        }

        /// <summary>
        /// Opens the list of stored central bank rate lists.
        /// </summary>
        internal static void DoPreviewExchangeRateListList()
        {
            if (IsUserCanWork() == false)
                return;

            ExchangeRateListListWindow exchangeRateListListWindow = new ExchangeRateListListWindow();
            exchangeRateListListWindow.ShowDialog();
        }
        /// <summary>
        /// Opens the work day history window through AppDialogController.
        /// </summary>
        internal static void DoPreviewWorkDayHistory()
        {
            if (IsUserCanWork() == false)
                return;

            AppDialogController.ShowExchangeOfficeWorkDayWindow();
        }

        /// <summary>
        /// Current-date variant. It has no permission check of its own because the date overload
        /// performs it.
        /// </summary>
        internal static void DoPreviewData()
        {
            DoPreviewData(TimeController.GetCurrentDateInRequiredTimeZone());
        }

        /// <summary>
        /// Opens the data preview selection for the given date.
        /// </summary>
        internal static void DoPreviewData(DateTime date)
        {
            if (IsUserCanWork() == false)
                return;

            SelectDataPreviewWindow selectDataPreviewWindow = new SelectDataPreviewWindow(date);
            selectDataPreviewWindow.ShowDialog();
        }

        /// <summary>
        /// Current-date variant that delegates for the permission check.
        /// </summary>
        internal static void DoPreviewReport()
        {
            DoPreviewReport(TimeController.GetCurrentDateInRequiredTimeZone());
        }

        internal static void DoPreviewReport(DateTime date)
        {
            if (IsUserCanWork() == false)
                return;

            // Passes true as the second argument, unlike the current work day report preview,
            // which passes false.
            SelectReportWindow selectReportWindow = new SelectReportWindow(date, true);
            selectReportWindow.ShowDialog();
        }

        internal static void DoPreviewControlReport()
        {
            if (IsUserCanWork() == false)
                return;
               
            AppDialogController.ShowControlReportWindow();
        }

        /// <summary>
        /// Current-date variant of the internal report selection.
        /// </summary>
        internal static void DoPreviewReportInternal()
        {
            DoPreviewReportInternal(TimeController.GetCurrentDateInRequiredTimeZone());
        }

        internal static void DoPreviewReportInternal(DateTime date)
        {
            if (IsUserCanWork() == false)
                return;

            // Same arguments as the regular report preview but opens SelectReportInternalWindow.
            SelectReportInternalWindow selectReportWindow = new SelectReportInternalWindow(date, true);
            selectReportWindow.ShowDialog();
        }

        internal static void DoDownloadNewAppVersion()
        {
            if (IsUserCanWork() == false)
                return;
         
            AppDialogController.ShowDownloadNewVersionWindow();
        }

        /// <summary>
        /// Not gated by IsUserCanWork: the refusal messages there tell the user to run this
        /// exchange, so it stays reachable when other actions are blocked. It returns false only
        /// when the user does not confirm. True means the exchange window was shown, not that the
        /// exchange succeeded.
        /// </summary>
        internal static bool DoDataExchangeWithCentralServer()
        {
            if (MessageBox.Show("Да ли сте сигурни да желите да извршите размену података са централним сервером?", "Размена података са централним сервером", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) != MessageBoxResult.OK)
                return false;

            //shows modal dialog
            AppDialogController.ShowDataExchangeWindow();

            return true;
        }

        internal static void DoPreviewWebContentAppMessage()
        {
            if (IsUserCanWork() == false)
                return;

            AppDialogController.ShowMessageWebContent();
        }

        internal static void DoPreviewWebContentBanknote()
        {
            if (IsUserCanWork() == false)
                return;

            AppDialogController.ShowPregledNovcanicaWindow();
        }

        /// <summary>
        /// Reloads the logged-in employee by ID from a new context, so the window receives the
        /// stored record rather than the AppSpace object. There is no permission check, so it opens
        /// even when work is blocked.
        /// </summary>
        internal static void DoPreviewExchangeOfficeEmployeeInfo()
        {
            AppDialogController.ShowExchangeOfficeEmployeeWindow(ModelController.CreateDbContext().ExchangeOfficeEmployee.SingleOrDefault(x => x.ID == AppSpace.ExchangeOfficeEmployee.ID));
        }

        internal static void DoPreviewExchangeOfficeSoftwareLicence()
        {
            // Looks up the licence row whose ID equals the AppSpace exchange office ID and passes
            // the result, which is null when there is no match, to the window. Like the employee
            // info, it bypasses IsUserCanWork.
            AppDialogController.ShowExchangeOfficeSoftwareLicenceWindow(ModelController.CreateDbContext().ExchangeOfficeSoftwareLicence.SingleOrDefault(x => x.ID == AppSpace.ExchangeOffice.ID));
        }

        internal static void DoEditAppLocalSetting()
        {
            if (IsUserCanWork() == false)
                return;

            AppDialogController.ShowAppLocalSettingEditWindow();
        }

        /// <summary>
        /// The report previews below follow one pattern. Each fills ReportParameters with a
        /// ReportType, the day's Date and usually the office code and name from AppSpace, then lets
        /// ReportViewerController show the report, and turns any exception into a message. None of
        /// them call IsUserCanWork. This one sets only the central bank list type and the date.
        /// </summary>
        internal static void DoPreviewReportExchangeRateList(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();             
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_ExchangeRateListReport;
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Office rate list report: adds the office code and name to the shared pattern.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeExchangeRateList(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_ExchangeOfficeExchangeRateListReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Office provision report with the same office and date parameters.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeProvision(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_ExchangeOfficeProvisionReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// MinMaxDinari report with office and date parameters and no employee.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeMinMax(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_MinMaxDinariReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeCashDeskBegin(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportExchangeOfficeCashDeskBegin(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Cash desk state report with state type Before. An employee Code of -1 sends a null
        /// employee code and an empty name to the report; any other code sends that employee's code
        /// and name. Example: Code 5 sends 5 and the employee's name.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeCashDeskBegin(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_CashDeskStateReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if(employee.Code == -1)
                { 
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                { 
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.Date = exchangeOfficeWorkDay.Date;
                reportParameters.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.Before;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportDnevnikTransakcija(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportDnevnikTransakcija(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Transaction journal report with the same -1 employee rule. No cash desk state type is
        /// set.
        /// </summary>
        internal static void DoPreviewReportDnevnikTransakcija(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_DnevnikTransakcijaReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeCashDeskEnd(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportExchangeOfficeCashDeskEnd(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Same report type as the Begin variant, but with state type After and
        /// ExchangeOfficeCashDeskTypeID explicitly set to null.
        /// </summary>
        internal static void DoPreviewReportExchangeOfficeCashDeskEnd(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_CashDeskStateReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.ExchangeOfficeCashDeskTypeID = null;
                reportParameters.ExchangeOfficeCashDeskStateTypeID = (int)ExchangeOfficeCashDeskStateTypeEnum.After;
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }


        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportZbirniDnevnikBlagajneEfektiva(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportZbirniDnevnikBlagajneEfektiva(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Chooses between two report layouts by the day's date. A day before
        /// operationUpdateEffectsReportChangeDate uses ZbirniDnevnikBlagajneReport1, and that date
        /// or later uses Report2. Date is assigned first because the choice reads it from
        /// reportParameters.
        /// </summary>
        internal static void DoPreviewReportZbirniDnevnikBlagajneEfektiva(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            // starting from operation update effects was not implemented 
            DateTime operationUpdateEffectsReportChangeDate = new DateTime(2019, 1, 1);

            try
            {
                ReportParameters reportParameters = new ReportParameters();

                reportParameters.Date = exchangeOfficeWorkDay.Date;
                // Strict less-than, so a day exactly on the cutoff already gets Report2.
                if (reportParameters.Date < operationUpdateEffectsReportChangeDate)
                    reportParameters.ReportType = ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport1;
                else
                    reportParameters.ReportType = ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneReport2;

                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewZbirniDnevnikBlagajneOstecenaVanopticajna(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewZbirniDnevnikBlagajneOstecenaVanopticajna(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Single report type with no date split, and the same -1 employee rule as the other
        /// employee reports.
        /// </summary>
        internal static void DoPreviewZbirniDnevnikBlagajneOstecenaVanopticajna(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_ZbirniDnevnikBlagajneVanOpticajneOsteceneReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }
        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportZbirniDnevnikBlagajneDinari(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportZbirniDnevnikBlagajneDinari(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Uses the same date split as the Efektiva report, selecting
        /// BlagajnickiDnevnikDinariReport1 before the cutoff and Report2 on or after it.
        /// </summary>
        internal static void DoPreviewReportZbirniDnevnikBlagajneDinari(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            // starting from operation update effects was not implemented 
            DateTime operationUpdateEffectsReportChangeDate = new DateTime(2019, 1, 1);

            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.Date = exchangeOfficeWorkDay.Date;
                if (reportParameters.Date < operationUpdateEffectsReportChangeDate)
                    reportParameters.ReportType = ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport1;
                else
                    reportParameters.ReportType = ReportType.ExchangeOfficeClient_BlagajnickiDnevnikDinariReport2;

                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;

                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportKnjigovodstveniIzvestaj(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportKnjigovodstveniIzvestaj(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// KnjigovodstveniIzvestaj report with office, employee and date parameters.
        /// </summary>
        internal static void DoPreviewReportKnjigovodstveniIzvestaj(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }

        /// <summary>
        /// Uses the logged-in employee from AppSpace.
        /// </summary>
        internal static void DoPreviewReportKnjigovodstveniIzvestajInterni(ExchangeOfficeWorkDay exchangeOfficeWorkDay)
        {
            DoPreviewReportKnjigovodstveniIzvestajInterni(exchangeOfficeWorkDay, AppSpace.ExchangeOfficeEmployee);
        }

        /// <summary>
        /// Same parameters as KnjigovodstveniIzvestaj, but selects the Interni report type.
        /// </summary>
        internal static void DoPreviewReportKnjigovodstveniIzvestajInterni(ExchangeOfficeWorkDay exchangeOfficeWorkDay, ExchangeOfficeEmployee employee)
        {
            try
            {
                ReportParameters reportParameters = new ReportParameters();
                reportParameters.ReportType = ReportType.ExchangeOfficeClient_KnjigovodstveniIzvestajInterniReport;
                reportParameters.ExchangeOfficeCode = AppSpace.ExchangeOffice.Code;
                reportParameters.ExchangeOfficeName = AppSpace.ExchangeOffice.Name;
                if (employee.Code == -1)
                {
                    reportParameters.ExchangeOfficeEmployeeCode = null;
                    reportParameters.ExchangeOfficeEmployeeName = "";
                }
                else
                {
                    reportParameters.ExchangeOfficeEmployeeCode = employee.Code;
                    reportParameters.ExchangeOfficeEmployeeName = employee.Name;
                }
                reportParameters.Date = exchangeOfficeWorkDay.Date;

                ReportViewerController reportController = new ReportViewerController();
                reportController.ShowReport(reportParameters);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекивана грешка приликом приказивања извештаја.\r\n" + ex.Message, "Грешка при приказивању извештаја");
            }
        }
        /// <summary>
        /// Help and about open without IsUserCanWork, so they stay available when work is blocked.
        /// </summary>
        internal static void DoPreviewWebContentHelp()
        {
            AppDialogController.ShowHelpWebContent();
        }

        internal static void DoPreviewAboutApp()
        {
            AppDialogController.ShowAboutWindow();
        }

        /// <summary>
        /// Warns about licence expiry without blocking anything, in two tiers. If today is past the
        /// end date, the expired text is shown. Otherwise, if today plus
        /// SoftwareLicencePaymentWarningNumOfDay days is past the end date, the expiring text is
        /// shown. Example with 10 warning days: an end date 7 days ahead gives today+10 past it, so
        /// the expiring warning appears. An end date exactly 10 days ahead gives equality, which is
        /// not greater, so no message appears.
        /// </summary>
        internal static void ShowSoftwareLicencePaymentWarning()
        {
            DateTime time = TimeController.GetCurrentDateInRequiredTimeZone();
            // Nullable. When it is null, both lifted comparisons below are false, and no warning
            // is shown.
            DateTime? dateTo = AppSpace.ExchangeOfficeSoftwareLicence.SoftwareLicenceEndDate;
            int dayNum = AppSpace.AppTechSetting.SoftwareLicencePaymentWarningNumOfDay;

            //мењачници без валидне софтверске лиценце не могу да раде
            if (time > dateTo)
            {
                // Returns after this message so that only one of the two warnings appears.
                MessageBox.Show("Ваша софтверска лиценцa је истекла дана:" + dateTo.ToString() + ".\r\nИзвршите продужење ваше софтверске лиценце за ово мењачко место, да не бисте дошли у ситуацијау да вам лиценца буде деактивирана, а самим тим и онемогућен рад у Мепо апликацији.");
                return;
            }

            //мењачница са валидном софтверском лиценцом који истиче, упозорава се
            if (time.AddDays(dayNum) > dateTo)
            {
                MessageBox.Show("Ваша софтверска лиценцa истиче дана:" + dateTo.ToString() + ".\r\nИзвршите на време продужење ваше софтверске лиценце за ово мењачко место, да не бисте дошли у ситуацијау да вам лиценца буде деактивирана, а самим тим и онемогућен рад у Мепо апликацији.");
                return;
            }

        }

        /// <summary>
        /// checks if user can do any operation with entity
        /// </summary>
        /// <returns></returns>
        internal static bool IsUserCanWork()
        {
            //корисник може радити ако:
            //софтверска лиценца је активна
            //има софтверску лиценцу која није истекла
            //има дозвољено број дана рада без размене података
            //верзија апликације је подржана
            //y осталим случајевима корисник добија грешку да не может да ради

            //мењачница ако не извршава размену података са централним сервером са одређеним бројем дана се деактивира, а самим тим јој онемогуђено и коришћење апклиације
            DateTime time = TimeController.GetCurrentDateInRequiredTimeZone();
            // Runs three checks in order, and each stops with a message and false. The licence
            // status must be Aktivan. The last data exchange plus
            // SoftwareLicenceDisconectedWorkNumOfDay days must not be before today. When
            // SoftwareEndDate is set, the current time must not be after it. Example: 7 allowed
            // days and a last exchange on day 1 give day 8. Work is allowed through day 8 and
            // refused from day 9.
            int maxNumOfDaysWithouDataExchange = AppSpace.AppTechSetting.SoftwareLicenceDisconectedWorkNumOfDay;
            DateTime lastDataExcange = AppSpace.AppParam.SoftwareLicenceLastTimeChecked;

            //softverska licenca je neaktivan obavezan par 
            if (AppSpace.ExchangeOfficeSoftwareLicence.StatusID != (int)ExchangeOfficeSoftwareLicenceStatusTypeEnum.Aktivan)
            {
                MessageBox.Show("Софтверска лиценца је неактивна. Проверите да ли сте извршили уплату за одржавање мењачког софтвера. Након тога извршите размену података са централним сервером, како би се ваша софтверска лиценца за ово мењачко место поново активирала.");
                return false;
            }

            //nije vrseno azuriranje podataka sa centralnim serverom sa odredjenim brojem dana rada
            if (lastDataExcange.AddDays(maxNumOfDaysWithouDataExchange) < time)
            {
                MessageBox.Show("Нисте вршили размену података са централним сервером више од " + maxNumOfDaysWithouDataExchange.ToString() + " дана. Да би сте наставили са радом извршите размену података са централним сервером.");
                return false;
            }
           
            //proverava se da li je verzija dozvoljena
            time = TimeController.GetCurrentTimeInRequiredTimeZone();
            //ne zabranjuje se rad ako je AppSpace.AppParam.SoftwareEndDate == null
            if (AppSpace.AppParam.SoftwareEndDate != null)
            { 
                // Compared with the full current time, because time was reassigned above. A
                // version end at midday blocks work from that moment on the same day.
                if (time > AppSpace.AppParam.SoftwareEndDate)
                {
                    MessageBox.Show("Текућа верзија апликације је престала да буде подржана:" + AppSpace.AppParam.SoftwareEndDate.ToString() + ". Да би сте наставили са радом извршите размену података са централним сервером.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// checks if user can create or update or delete beginning state of cash desk
        /// </summary>
        /// <returns></returns>
        internal static bool IsUserCanDoSaveExchangeOfficeCashDeskItem()
        {
            // Message-free form of the two checks in DoEditExchangeOfficeCashDesk. It returns
            // false when more than one work day exists or when the logged-in employee has a
            // transaction on any day. It returns true otherwise, including when no work day exists
            // yet.
            CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();

            if (db.ExchangeOfficeWorkDay.Count() > 1)
                return false;

            if (db.ExchangeOfficeTransaction.Where(x => x.ExchangeOfficeEmployeeID == AppSpace.ExchangeOfficeEmployee.ID).Count() > 0)
                return false;

            return true;
        }

       /// <summary>
       /// Returns today's work day whatever its status, or null after telling the user that today
       /// is not registered; callers check for null and return without a message of their own. The
       /// context is disposed on return, so the entity comes back untracked, and callers read its
       /// ID, Date and StatusID.
       /// </summary>
       internal static ExchangeOfficeWorkDay GetCurrentExchangeOfficeWorkDay()
        {
            DateTime today = TimeController.GetCurrentDateInRequiredTimeZone();
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // SingleOrDefault throws if two rows carry today's date, so one row per date is
            // expected.
            ExchangeOfficeWorkDay exchangeOfficeWorkDay = db.ExchangeOfficeWorkDay.SingleOrDefault(x => x.Date == today);

            if (exchangeOfficeWorkDay == null)
            {
                MessageBox.Show("Текући датум није регистрован радни дан. Уколико желите да извршите ову операцију, најпре извршите отварање текућег радног дана.");
                return null;
            }

            return exchangeOfficeWorkDay;
        }
    }
}
