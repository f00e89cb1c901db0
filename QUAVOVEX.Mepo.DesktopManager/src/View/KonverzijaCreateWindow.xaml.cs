/*
 * Lets the user enter two linked exchange transactions in one dialog, Transaction and
 * Transaction2, and save them together. The constructor asks CurrencyExchangeController for a
 * default transaction for each of two parameter sets. The sets differ only in service and
 * currency. Each transaction is bound to its own content view and final-parameter view. While the
 * user edits, view model change notifications refresh a difference label and derive Transaction2's
 * currency amount from Transaction's base amount. The OK button and Enter in a text box both run
 * DoInsertTransaction. It copies the client, prepares both transactions, runs a warning check,
 * validates each one, saves both in one call, and only then sets DialogResult to true.
 */
using System;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for KonverzijaCreateWindow.xaml
    /// </summary>
    public partial class KonverzijaCreateWindow : Window
    {
        /// <summary>
        /// Holds the shared state that every handler reads: both transactions, the work day, the
        /// employee, the services and the currencies.
        /// </summary>
        protected KonverzijaCreateViewModel ViewModel { get; set; }

        public KonverzijaCreateWindow(KonverzijaCreateViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            // The handler reacts only to the two BaseCurrencyAmmount property names it compares
            // against. It is attached before the transactions are created.
            ViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);

            this.TransactionContentControl.Content = new ExchangeOfficeTransactionOtkupView();

            this.TransactionContentFinalControl.Content = new ExchangeOfficeTransactionFinalParamView();

            ExchangeOfficeTransactionProdajaView exchangeOfficeTransactionProdajaView = new ExchangeOfficeTransactionProdajaView();
            // When the Prodaja view finishes loading, focus moves into the Otkup view held by
            // TransactionContentControl.
            exchangeOfficeTransactionProdajaView.Loaded += new RoutedEventHandler(Transaction1UserControl_Loaded);
            this.TransactionContentControl1.Content = exchangeOfficeTransactionProdajaView;

            this.TransactionContentFinalControl1.Content = new ExchangeOfficeTransactionFinalParamView();

            // One controller builds both defaults. The two parameter sets share the work day,
            // employee and base currency, and differ in service and currency.
            CurrencyExchangeController currencyExchangeController = new CurrencyExchangeController();
            CurrencyExchangeControllerParam param = CreateCurrencyExchangeControllerParam1();
            this.ViewModel.Transaction = currencyExchangeController.CreateDefaultTransaction(param);

            CurrencyExchangeControllerParam param2 = CreateCurrencyExchangeControllerParam2();
            this.ViewModel.Transaction2 = currencyExchangeController.CreateDefaultTransaction(param2);

            DataContext = this.ViewModel;
            // These DataContexts point at the transaction objects that exist at this moment. If
            // ViewModel.Transaction or Transaction2 were later replaced, these controls would keep
            // showing the old objects. Each final-parameter view shares its transaction with the
            // content view above it.
            this.TransactionContentControl.DataContext = this.ViewModel.Transaction;
            this.TransactionContentFinalControl.DataContext = this.ViewModel.Transaction;

            this.TransactionContentControl1.DataContext = this.ViewModel.Transaction2;
            this.TransactionContentFinalControl1.DataContext = this.ViewModel.Transaction2;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The cast requires TransactionContentControl to still hold the
        /// ExchangeOfficeTransactionOtkupView set in the constructor. Otherwise it throws.
        /// </summary>
        private void Transaction1UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ((ExchangeOfficeTransactionOtkupView)this.TransactionContentControl.Content).SetCurrencyAmmountFocus();
        }

        /// <summary>
        /// Only the two BaseCurrencyAmmount change names are handled; any other property change is
        /// ignored. Either one refreshes the difference label. Only a change to the first
        /// transaction also recalculates the second transaction's currency amount.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Transaction1.BaseCurrencyAmmount" || e.PropertyName == "Transaction2.BaseCurrencyAmmount")
            {
                // The label shows the first preview minus the second. For example, 11700 − 11650
                // gives "50". The value is formatted in the current culture.
                decimal difference = this.ViewModel.Transaction.BaseCurrencyAmmountFinalPreview - this.ViewModel.Transaction2.BaseCurrencyAmmountFinalPreview;
                this.baseCurrencyAmmountCalcLabel.Content = difference.ToString();
                if (e.PropertyName == "Transaction1.BaseCurrencyAmmount")
                {
                    ExchangeOfficeTransaction trans = this.ViewModel.Transaction;
                    ExchangeOfficeTransaction trans2 = this.ViewModel.Transaction2;
                    // This is Transaction2's rate for one unit of its currency. For example, a
                    // rate of 58.5 quoted per 100 units gives 0.585.
                    decimal exchangeRate = CalculateExchangeRate(trans2);
                    // A zero rate would make the division throw DivideByZeroException. In that
                    // case Transaction2's preview is left as it was.
                    if (exchangeRate != 0)
                    {
                        // With 1170 as the base amount and a per-unit rate of 0.585, this gives
                        // 2000 units. decimal.Round with no mode uses banker's rounding, so 2.5
                        // becomes 2 and 3.5 becomes 4.
                        decimal howMuchCurrency = trans.BaseCurrencyAmmountFinalPreview / exchangeRate;
                        howMuchCurrency = decimal.Round(howMuchCurrency, 0);

                        this.ViewModel.Transaction2.CurrencyAmmountPreview = howMuchCurrency;
                    }
                }
            }

        }

        /// <summary>
        /// Turns a rate quoted per Currency.Unit into a rate per single unit, for example 117 per
        /// 100 becomes 1.17. A Unit of 1 leaves the rate unchanged. A Unit of 0 would throw
        /// DivideByZeroException.
        /// </summary>
        private decimal CalculateExchangeRate(ExchangeOfficeTransaction trans)
        {
            decimal exchangeRate = trans.ExchangeRate;
            if (trans.Currency.Unit != 1)
                exchangeRate = exchangeRate / trans.Currency.Unit;

            return exchangeRate;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The as-cast gives null when the event source is not a UIElement.
            UIElement keyboardFocus = (e.OriginalSource as UIElement);
            // Numpad plus moves focus forward, as Tab would. The empty catch swallows any
            // exception from MoveFocus, including a null source, so the key is then just ignored.
            if (e.Key == Key.Add)
            {
                e.Handled = true;
                try
                {
                    keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
                catch
                {

                }
            }
            // Enter submits only while a TextBox has the key. The three checks are independent, so
            // a single key can match more than one.
            if (e.OriginalSource is TextBox && e.Key == Key.Return)
            {
                this.DoInsertTransaction();
            }
            // Closing without setting DialogResult makes ShowDialog return false to the caller.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Edits the banknote record of the first transaction. The dialog works on a separate
        /// record tied to the transaction's ID, so the transaction changes only after the dialog is
        /// confirmed.
        /// </summary>
        private void banknoteInfo1Button_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionBanknote exchangeOfficeTransactionBanknote;
            if (this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote == null)
            {
                exchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote();
                exchangeOfficeTransactionBanknote.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
            }
            else
            {
                // A copy goes to the dialog, so a cancelled edit leaves the record untouched.
                exchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote();
                exchangeOfficeTransactionBanknote.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
                exchangeOfficeTransactionBanknote.BanknoteSerialNumber = this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote.BanknoteSerialNumber;
            }

            ExchangeOfficeTransactionBanknoteWindow w = new ExchangeOfficeTransactionBanknoteWindow(exchangeOfficeTransactionBanknote, false);
            if (w.ShowDialog() == false)
                return;

            // Confirming with an empty or whitespace-only serial number removes the banknote
            // record instead of storing a blank one.
            if (w.Data.BanknoteSerialNumber.Trim() == string.Empty)
            {
                this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote = null;
                return;
            }

            this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote = w.Data;
        }

        /// <summary>
        /// Edits the first transaction's client on a fresh record. It carries the name, document
        /// code and issuer copied from the existing client, if there is one. Unlike the banknote
        /// dialog, a confirmed dialog always attaches a client record, even one with blank fields.
        /// </summary>
        private void clientInfo1Button_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionClient exchangeOfficeTransactionClient;
            if (this.ViewModel.Transaction.ExchangeOfficeTransactionClient == null)
            {
                exchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient();
                exchangeOfficeTransactionClient.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
            }
            else
            {
                exchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient();
                exchangeOfficeTransactionClient.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
                exchangeOfficeTransactionClient.ClientName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientName;
                exchangeOfficeTransactionClient.ClientDocumentCode = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentCode;
                exchangeOfficeTransactionClient.ClientDocumentIsuerName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentIsuerName;

            }

            ExchangeOfficeTransactionClientWindow w = new ExchangeOfficeTransactionClientWindow(exchangeOfficeTransactionClient, false);
            if (w.ShowDialog() == false)
                return;

            this.ViewModel.Transaction.ExchangeOfficeTransactionClient = w.Data;
        }

        /// <summary>
        /// Does the same as banknoteInfo1Button_Click, but for Transaction2.
        /// </summary>
        private void banknoteInfo2Button_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionBanknote exchangeOfficeTransactionBanknote;
            if (this.ViewModel.Transaction2.ExchangeOfficeTransactionBanknote == null)
            {
                exchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote();
                exchangeOfficeTransactionBanknote.ExchangeOfficeTransactionID = this.ViewModel.Transaction2.ID;
            }
            else
            {
                // A copy goes to the dialog, so a cancelled edit leaves the record untouched.
                exchangeOfficeTransactionBanknote = new ExchangeOfficeTransactionBanknote();
                exchangeOfficeTransactionBanknote.ExchangeOfficeTransactionID = this.ViewModel.Transaction2.ID;
                exchangeOfficeTransactionBanknote.BanknoteSerialNumber = this.ViewModel.Transaction2.ExchangeOfficeTransactionBanknote.BanknoteSerialNumber;
            }

            ExchangeOfficeTransactionBanknoteWindow w = new ExchangeOfficeTransactionBanknoteWindow(exchangeOfficeTransactionBanknote, false);
            if (w.ShowDialog() == false)
                return;

            if (w.Data.BanknoteSerialNumber.Trim() == string.Empty)
            {
                this.ViewModel.Transaction2.ExchangeOfficeTransactionBanknote = null;
                return;
            }

            this.ViewModel.Transaction2.ExchangeOfficeTransactionBanknote = w.Data;
        }

        /// <summary>
        /// Does the same as clientInfo1Button_Click, but for Transaction2. DoInsertTransaction
        /// later overwrites or clears Transaction2's client from Transaction's client, so changes
        /// made here do not survive saving.
        /// </summary>
        private void clientInfo2Button_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionClient exchangeOfficeTransactionClient;
            if (this.ViewModel.Transaction2.ExchangeOfficeTransactionClient == null)
            {
                exchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient();
                exchangeOfficeTransactionClient.ExchangeOfficeTransactionID = this.ViewModel.Transaction2.ID;
            }
            else
            {
                exchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient();
                exchangeOfficeTransactionClient.ExchangeOfficeTransactionID = this.ViewModel.Transaction2.ID;
                exchangeOfficeTransactionClient.ClientName = this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientName;
                exchangeOfficeTransactionClient.ClientDocumentCode = this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientDocumentCode;
                exchangeOfficeTransactionClient.ClientDocumentIsuerName = this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientDocumentIsuerName;
            }

            ExchangeOfficeTransactionClientWindow w = new ExchangeOfficeTransactionClientWindow(exchangeOfficeTransactionClient, false);
            if (w.ShowDialog() == false)
                return;

            this.ViewModel.Transaction2.ExchangeOfficeTransactionClient = w.Data;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DoInsertTransaction();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Runs the save steps in a fixed order: copy the client, prepare, warn, validate, save. A
        /// failed warning, validation or save returns early, so DialogResult stays unset and the
        /// window stays open.
        /// </summary>
        private void DoInsertTransaction()
        {
            #region Calc
            // The parameter sets are rebuilt from the view model, so the current work day,
            // employee, services and currencies are used.
            CurrencyExchangeController currencyExchangeController = new CurrencyExchangeController();
            CurrencyExchangeControllerParam param = CreateCurrencyExchangeControllerParam1();
            CurrencyExchangeControllerParam param2 = CreateCurrencyExchangeControllerParam2();

            // The second transaction always takes the first one's client data, matched to its own
            // ID. When the first has no client, the second's client is cleared.
            if (this.ViewModel.Transaction.ExchangeOfficeTransactionClient != null)
            {
                if (this.ViewModel.Transaction2.ExchangeOfficeTransactionClient == null)
                    this.ViewModel.Transaction2.ExchangeOfficeTransactionClient = new ExchangeOfficeTransactionClient();
                this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ExchangeOfficeTransactionID = this.ViewModel.Transaction2.ID;
                this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientName;
                this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientDocumentCode = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentCode;
                this.ViewModel.Transaction2.ExchangeOfficeTransactionClient.ClientDocumentIsuerName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentIsuerName;
            }
            else
            {
                this.ViewModel.Transaction2.ExchangeOfficeTransactionClient = null;
            }

            // Each preparation has its own try, so a failure in the first still lets the second
            // run. A preparation error is only reported; execution then goes on to validation.
            try
            {
                currencyExchangeController.PrepareTransactionParams(this.ViewModel.Transaction, param);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Неочекивана грешка при припреми трансакције откупа за снимање." + ex.Message);
            }
            try
            {
                currencyExchangeController.PrepareTransactionParams(this.ViewModel.Transaction2, param2);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Неочекивана грешка при припреми трансакције продаје за снимање." + ex.Message);
            }
            #endregion

            #region Validation 1 - spec. za QUAVOVEX
            ValidationWarning warning;
            try
            {
                // The warning check runs on Transaction2 alone. An invalid result asks the user:
                // OK continues to validation, and Cancel stops the save.
                warning = currencyExchangeController.ValidationTransactionWarning(this.ViewModel.Transaction2, param2);
                if (!warning.IsValid)
                {
                    if (System.Windows.MessageBox.Show(warning.ValidationMessage, warning.ValidationCaption, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Неочекивана грешка при валидацији пре валидацији везаној за спречавање прања новца." + ex.Message);
                return;
            }
            #endregion Validation 1 - spec. za QUAVOVEX

            #region Validation 2
            try
            {
                // Each transaction is stamped with the current time just before it is validated,
                // so the two dates can differ slightly.
                this.ViewModel.Transaction.TransactionDate = QUAVOVEX.Mepo.DesktopManager.BLL.TimeController.GetCurrentTimeInRequiredTimeZone();
                // Validation reports a failure by throwing. The exception message is shown and the
                // save stops.
                currencyExchangeController.ValidateTransaction(this.ViewModel.Transaction, param);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Откуп");
                return;
            }

            try
            {
                this.ViewModel.Transaction2.TransactionDate = QUAVOVEX.Mepo.DesktopManager.BLL.TimeController.GetCurrentTimeInRequiredTimeZone();
                currencyExchangeController.ValidateTransaction(this.ViewModel.Transaction2, param2);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Продаја");
                return;
            }
            #endregion Validation 2

            try
            {
                // Both transactions and their parameter sets go to the controller in one call.
                currencyExchangeController.SaveTransaction(this.ViewModel.Transaction, param,
                    this.ViewModel.Transaction2, param2);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Откуп");
                return;
            }

            // Setting DialogResult closes the dialog, and ShowDialog returns true to the caller.
            // This line is reached only after the save succeeds.
            DialogResult = true;

        }

        /// <summary>
        /// Builds the parameters for Transaction from ExchangeOfficeService and Currency. It is
        /// called both in the constructor and at save time.
        /// </summary>
        private QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeControllerParam CreateCurrencyExchangeControllerParam1()
        {
            QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeControllerParam param = new BLL.CurrencyExchangeControllerParam()
            {
                ExchangeOfficeWorkDay = this.ViewModel.ExchangeOfficeWorkDay,
                ExchangeOfficeEmployee = this.ViewModel.ExchangeOfficeEmployee,
                ExchangeOfficeService = this.ViewModel.ExchangeOfficeService,
                Currency = this.ViewModel.Currency,
                BaseCurrency = this.ViewModel.BaseCurrency
            };

            return param;
        }

        /// <summary>
        /// Builds the parameters for Transaction2. It matches the first set except that it uses
        /// ExchangeOfficeService2 and Currency2.
        /// </summary>
        private QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeControllerParam CreateCurrencyExchangeControllerParam2()
        {
            QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeControllerParam param = new BLL.CurrencyExchangeControllerParam()
            {
                ExchangeOfficeWorkDay = this.ViewModel.ExchangeOfficeWorkDay,
                ExchangeOfficeEmployee = this.ViewModel.ExchangeOfficeEmployee,
                ExchangeOfficeService = this.ViewModel.ExchangeOfficeService2,
                Currency = this.ViewModel.Currency2,
                BaseCurrency = this.ViewModel.BaseCurrency
            };

            return param;
        }

    }
}
