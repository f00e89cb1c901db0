/*
 * Builds and submits one new exchange office transaction for a given service and currency. The
 * constructor picks the entry control by service type and adjusts panels and the change-helper
 * button to that type. It then asks CurrencyExchangeController for a default transaction, which
 * both content controls bind to. DoInsertTransaction saves in a fixed order: prepare, a warning
 * check the user may override, timestamp and validation, then save. Banknote and client details
 * are edited in dialogs on copies and attached only when accepted, and a successful save exposes
 * the transaction in CreatedTransaction and closes with DialogResult true.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Model;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionCreateWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionCreateWindow : Window
    {
        /// <summary>
        /// Holds the work day, employee, service, currency and base currency that every controller
        /// parameter set is built from, plus the Transaction being edited.
        /// </summary>
        protected ExchangeOfficeTransactionCreateViewModel ViewModel { get; set; }
        /// <summary>
        /// Set only after SaveTransaction succeeds, just before DialogResult becomes true, so a
        /// caller should read it only when ShowDialog returned true.
        /// </summary>
        public ExchangeOfficeTransaction CreatedTransaction { get; set; }
        public ExchangeOfficeTransactionCreateWindow(
            ExchangeOfficeTransactionCreateViewModel viewModel)
        {
            this.InitializeComponent();

            this.ViewModel = viewModel;
            this.Title = this.ViewModel.ExchangeOfficeService.Name1;

            // GetTransactionUserControl returns null for a type ID other than 10, 20, 30, 40 or
            // 50, which leaves this area empty.
            this.TransactionContentControl.Content = this.GetTransactionUserControl();
            // The final parameter view is kept in a local so the type checks below can switch off
            // its base currency final amount.
            var transContFinal = new ExchangeOfficeTransactionFinalParamView();
            this.TransactionContentFinalControl.Content = transContFinal;

            // Types 10 and 20 hide the base currency panel and client button and collapse the
            // change button. Types 30 and 50 also collapse it, type 40 is the only one made
            // visible, and any other type keeps the markup's setting; ShowChangeHelper gates on
            // this visibility.
            if (this.ViewModel.ExchangeOfficeService.TypeID == 10 || this.ViewModel.ExchangeOfficeService.TypeID == 20)
            {
                this.cashDeskBaseCurrencyPanel.Visibility = Visibility.Hidden;
                this.clientInfoButton.Visibility = Visibility.Hidden;
                transContFinal.IsVisibleBaseCurrencyAmmountFinal = false;
                this.changeInfoButton.Visibility = Visibility.Collapsed;
            }
            if (this.ViewModel.ExchangeOfficeService.TypeID == 50)
            {
                this.changeInfoButton.Visibility = Visibility.Collapsed;
            }
            if(this.ViewModel.ExchangeOfficeService.TypeID == 30)
            {
                this.exchangeOfficeServiceInfoPanel.Background = Brushes.DarkRed;
                this.currencyInfoPanel.Background = Brushes.DarkRed;
                this.changeInfoButton.Visibility = Visibility.Collapsed;
            }
            if(this.ViewModel.ExchangeOfficeService.TypeID == 40)
            {
                this.exchangeOfficeServiceInfoPanel.Background = Brushes.DarkBlue;
                this.currencyInfoPanel.Background = Brushes.DarkBlue;
                this.changeInfoButton.Visibility = Visibility.Visible;
            }
            
            // The default transaction comes from the same parameter builder that
            // DoInsertTransaction calls again later, so both read the view model's current values.
            CurrencyExchangeController controller = new CurrencyExchangeController();
            CurrencyExchangeControllerParam param = this.CreateCurrencyExchangeControllerParamByViewModel();
            this.ViewModel.Transaction = controller.CreateDefaultTransaction(param);
            this.DataContext = this.ViewModel;

            // The two content controls bind straight to this transaction object, not through the
            // view model, so assigning a different ViewModel.Transaction afterwards would not
            // reach them.
            this.TransactionContentControl.DataContext = this.ViewModel.Transaction;
            this.TransactionContentFinalControl.DataContext = this.ViewModel.Transaction;
        }
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var uiElem = e.OriginalSource as UIElement;
            // The keypad plus key moves focus to the next element like Tab. The empty catch
            // swallows any failure of the focus move, so it stays silent.
            if (e.Key == System.Windows.Input.Key.Add)
            {
                e.Handled = true;
                try
                {
                    uiElem.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                }
                catch { }
            }
            // Enter inside any TextBox submits at once, running the same DoInsertTransaction as
            // the OK button.
            if (e.OriginalSource is System.Windows.Controls.TextBox && e.Key == System.Windows.Input.Key.Return)
            {
                this.DoInsertTransaction();
            }
            // K opens the change helper, but only for service types where the change button is
            // visible.
            if(e.Key == System.Windows.Input.Key.K)
            {
                this.ShowChangeHelper();
            }
            // Closing here leaves DialogResult unset, so ShowDialog returns false and
            // CreatedTransaction stays unset.
            if(e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }
        private void banknoteInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionBanknote data;
            // A new banknote record is tied to the transaction through its ID before the dialog
            // sees it.
            if (this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote == null)
            {
                data = new ExchangeOfficeTransactionBanknote();
                data.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
            }
            else
            {
                // A copy goes to the dialog, so a cancelled edit leaves the record untouched.
                data = new ExchangeOfficeTransactionBanknote();
                data.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
                data.BanknoteSerialNumber = this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote.BanknoteSerialNumber;
            }
            var window = new ExchangeOfficeTransactionBanknoteWindow(data, false);           
            // On cancel the transaction keeps its banknote record exactly as before, since only
            // the copy was edited.
            if(window.ShowDialog() == false)
            {
                return;
            }
            // An accepted serial number that is empty after trimming, e.g. "   ", detaches the
            // banknote record. Any other value replaces it with the dialog's data.
            if (window.Data.BanknoteSerialNumber.Trim() == string.Empty)
            {
                this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote = null;
                return;
            }
            this.ViewModel.Transaction.ExchangeOfficeTransactionBanknote = window.Data;
        }

        private void clientInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransactionClient data;
            if (this.ViewModel.Transaction.ExchangeOfficeTransactionClient == null)
            {
                data = new ExchangeOfficeTransactionClient();
                data.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
            }
            else
            {
                // As with the banknote, the dialog edits a copy, so cancelling leaves the attached
                // client record untouched.
                data = new ExchangeOfficeTransactionClient();
                data.ExchangeOfficeTransactionID = this.ViewModel.Transaction.ID;
                data.ClientName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientName;
                data.ClientDocumentCode = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentCode;
                data.ClientDocumentIsuerName = this.ViewModel.Transaction.ExchangeOfficeTransactionClient.ClientDocumentIsuerName;
            }
            var window = new ExchangeOfficeTransactionClientWindow(data, false);
            if (window.ShowDialog() == false)
            {
                return;
            }
            // Any accepted dialog result replaces the client record, with no blank check like the
            // one on the banknote path.
            this.ViewModel.Transaction.ExchangeOfficeTransactionClient = window.Data;
        }

        private void changeInfoButton_Click(object sender, RoutedEventArgs e)
        {
            this.ShowChangeHelper();           
        }
        private void ShowChangeHelper()
        {
            // Because the gate is the button's visibility, the K shortcut cannot open the helper
            // for types whose constructor collapsed it.
            if (this.changeInfoButton.Visibility == Visibility.Visible)
            {
                // The helper gets the two preview amounts as they stand, with the client amount
                // starting at zero. Nothing from the helper is written back to the transaction.
                var changeHelpViewModel = new ChangeHelperViewModel
                {
                    CurrencyAmmountPreview = this.ViewModel.Transaction.CurrencyAmmountPreview,
                    BaseCurrencyAmmountFinalPreview = this.ViewModel.Transaction.BaseCurrencyAmmountFinalPreview,
                    BaseCurrencyAmmountFromClient = 0m
                };
                var changeHelpWindow = new ChangeHelperWindow(changeHelpViewModel);
                changeHelpWindow.ShowDialog();
                // Focus goes back to OK after the helper closes, ready for submission.
                this.okButton.Focus();
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.DoInsertTransaction();            
        }
        /// <summary>
        /// Each stage works on the transaction as the previous stage left it. A stage that throws
        /// shows a message and returns, so the window stays open for correction and nothing later
        /// runs.
        /// </summary>
        private void DoInsertTransaction()
        {
            var currencyExchangeController = new QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeController();
            // The parameters are rebuilt from the view model here instead of reusing the
            // constructor's set.
            var param = this.CreateCurrencyExchangeControllerParamByViewModel();
            try
            {
                currencyExchangeController.PrepareTransactionParams(this.ViewModel.Transaction, param);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Неочекивана грешка при припреми трансакције за снимање." + ex.Message);
                return;
            }
            try
            {
                // When the warning is not valid, the user is asked: OK continues to validation and
                // saving, and Cancel stops with nothing saved.
                ValidationWarning validation = currencyExchangeController.ValidationTransactionWarning(
                    this.ViewModel.Transaction, 
                    param);
                if (!validation.IsValid)
                {
                    if (MessageBox.Show(validation.ValidationMessage, validation.ValidationCaption, MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Неочекивана грешка при валидацији пре валидацији везаној за спречавање прања новца." + ex.Message);
                return;
            }
            
            try
            {
                // The date is stamped just before ValidateTransaction, so validation and the save
                // see the same moment. A validation exception shows only its own message.
                this.ViewModel.Transaction.TransactionDate = TimeController.GetCurrentTimeInRequiredTimeZone();                
                currencyExchangeController.ValidateTransaction(this.ViewModel.Transaction, param);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);                
                return;
            }
            try
            {
                currencyExchangeController.SaveTransaction(this.ViewModel.Transaction, param);
            }
            catch (Exception ex)
            {
                // Walks the inner exception chain so the user sees every message. For example, an
                // outer "A" wrapping "B" shows "A", a new line, then "B".
                Exception exception = ex;
                string fullMessage = ex.Message;
                while (exception.InnerException != null)
                {
                    fullMessage += Environment.NewLine + exception.InnerException.Message;
                    exception = exception.InnerException;
                }
                MessageBox.Show(fullMessage);
                return;
            }
            this.CreatedTransaction = this.ViewModel.Transaction;
            // Setting DialogResult to true closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private CurrencyExchangeControllerParam CreateCurrencyExchangeControllerParamByViewModel()
        {
            // A new object is built on every call, so it always carries the view model's values at
            // that moment.
            var param = new CurrencyExchangeControllerParam()
            {
                ExchangeOfficeWorkDay = this.ViewModel.ExchangeOfficeWorkDay,
                ExchangeOfficeEmployee = this.ViewModel.ExchangeOfficeEmployee,
                ExchangeOfficeService = this.ViewModel.ExchangeOfficeService,
                Currency = this.ViewModel.Currency,
                BaseCurrency = this.ViewModel.BaseCurrency
            };
            return param;
        }
        private UserControl GetTransactionUserControl()
        {
            UserControl result = null;
            ExchangeOfficeService service = this.ViewModel.ExchangeOfficeService;
            // Type 10 with client type 200 and a currency whose code differs from
            // AppSpace.BaseCurrency gets ExchangeOfficeTransactionUlazBankaView, while with the
            // base currency it stays ExchangeOfficeTransactionUlazView. Type 20 follows the same
            // rule, and types 30, 40 and 50 have a single view each.
            switch (service.TypeID)
            {
                case 10:
                    result = new ExchangeOfficeTransactionUlazView();
                    if(service.TypeClientID == 200 && this.ViewModel.Currency.CurrencyCode != AppSpace.BaseCurrency.CurrencyCode)
                    {
                        result = new ExchangeOfficeTransactionUlazBankaView();
                    }
                    break;
                case 20:
                    result = new ExchangeOfficeTransactionIzlazView();
                    if (service.TypeClientID == 200 && this.ViewModel.Currency.CurrencyCode != AppSpace.BaseCurrency.CurrencyCode)
                    {
                        result = new ExchangeOfficeTransactionIzlazBankaView();
                    }
                    break;
                case 30:
                    result = new ExchangeOfficeTransactionOtkupView();
                    break;
                case 40:
                    result = new ExchangeOfficeTransactionProdajaView();
                    break;
                case 50:
                    result = new ExchangeOfficeTransactionZamenaView();
                    break;
            }
            return result;
        }
    }
}
