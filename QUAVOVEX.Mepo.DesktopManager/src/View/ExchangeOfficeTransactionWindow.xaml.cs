/*
 * Lists the transactions one employee made on one work day, newest first, and acts on the selected
 * row. LoadData reads them through the db field and binds the list as DataContext so the grid
 * fills from it. Each load replaces that context, and the Closed handler disposes it. Reversal is
 * offered only while the work day is open: it checks the row, asks for a reversal record in a
 * dialog, calls CurrencyExchangeController, prints and reloads. Receipt and detail previews,
 * reached by button or by the R and T keys, read the selected row and open their own windows.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Model;
using QUAVOVEX.Mepo.DesktopManager.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionWindow : Window
    {
        /// <summary>
        /// Work day and employee are fixed at construction and are the two filters every load
        /// applies.
        /// </summary>
        protected ExchangeOfficeWorkDay WorkDay;
        protected ExchangeOfficeEmployee ExchangeOfficeEmployee;
        /// <summary>
        /// Context behind the rows currently shown. LoadData replaces it, and the Closed handler
        /// disposes whichever one is current.
        /// </summary>
        protected CurrencyExchangeClientDbContext db;
        public ExchangeOfficeTransactionWindow(ExchangeOfficeWorkDay workDay, ExchangeOfficeEmployee exchangeOfficeEmployee)
        {
            this.InitializeComponent();
            this.WorkDay = workDay;
            this.ExchangeOfficeEmployee = exchangeOfficeEmployee;
            // The reversal button shows only while the work day status is Otvoren; otherwise it is
            // collapsed and this window offers no other way to reverse.
            if (this.WorkDay.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                this.stornoTransactionButton.Visibility = Visibility.Visible;
            }
            else
            {
                this.stornoTransactionButton.Visibility = Visibility.Collapsed;
            }
            this.captionLabel.Content = "Трансакције на дан: " + this.WorkDay.Date.ToString("dd.MM.yyyy") + ", Благајничко место: " + exchangeOfficeEmployee.Name;
            // The lambda reads the field at close time, so it disposes the context from the latest
            // LoadData.
            this.Closed += (s, e) => db.Dispose();
            this.LoadData();
        }
        public void LoadData()
        {
            // A fresh context is created on every load, so the grid always shows what is in the
            // database right now, including reversals just written. The earlier one is disposed.
            db?.Dispose();
            db = ModelController.CreateDbContext();
            // Include loads currency, employee, service and status along with each row, so the
            // grid and the reversal code can read them. A row must match both the work day and the
            // employee to appear.
            List<ExchangeOfficeTransaction> list = db.ExchangeOfficeTransaction.Include("Currency")
                .Include("ExchangeOfficeEmployee")
                .Include("ExchangeOfficeService")
                .Include("ExchangeOfficeTransactionStatus")
                .Where(x => x.ExchangeOfficeWorkDayID == this.WorkDay.ID)
                .Where(x => x.ExchangeOfficeEmployeeID == this.ExchangeOfficeEmployee.ID)
                .OrderByDescending(x => x.TransactionDate)
                .ToList();

            this.DataContext = list;

            // Row 0 is the newest transaction. Selecting it and focusing the grid lets R and T act
            // at once without a click.
            if (list.Count > 0)
            {
                this.exchangeOfficeTransactionDataGrid.SelectedIndex = 0;
                this.exchangeOfficeTransactionDataGrid.Focus();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed in a TextBox are ignored so that R, T or Escape there do not trigger
            // these actions.
            if(e.OriginalSource is TextBox)
            {
                return;
            }
            if(e.Key == Key.R)
            {
                this.DoPreviewReceipt();
            }
            if(e.Key == Key.T)
            {
                this.DoPreviewTransactionDetail();
            }
            if(e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        private void stornoTransactionButton_Click(object sender, RoutedEventArgs e)
        {
            ExchangeOfficeTransaction transaction = this.GetSelectedItem();
            if(transaction == null)
            {
                return;
            }
            // A transaction with status ID 9 is refused with a message, and no reversal dialog
            // opens.
            if (transaction.ExchangeOfficeTransactionStatusID == 9)
            {
                MessageBox.Show("Трансакција је већ сторнирана! Не може се сторнирати трансакција која је већ сторнирана.");
                return;
            }
            // Only the signed-in employee from AppSpace may reverse, and only its own rows. This
            // is checked separately from the employee the list was filtered by.
            if (transaction.ExchangeOfficeEmployeeID != AppSpace.ExchangeOfficeEmployee.ID)
            {
                MessageBox.Show("Трансакција изврешена на другом багајничком месту! Трансакција се може сторнирати само под налогом оног благајничког места на коме је извршена.");
                return;
            }
            // The reversal record starts with the current time in the required zone and an empty
            // description, and the dialog edits both.
            ExchangeOfficeTransactionStorno newStorno = new ExchangeOfficeTransactionStorno();
            newStorno.ExchangeOfficeTransactionID = transaction.ID;
            newStorno.StornoDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            newStorno.StornoDescription = "";
            var stornoEditWindow = new ExchangeOfficeTransactionStornoWindow(newStorno, false);
            // Any result other than true cancels with nothing written.
            if (stornoEditWindow.ShowDialog() != true)
            {
                return;
            }
            try
            {
                // SingleOrDefault returns null when no currency has this ID and throws when
                // several do. A throw lands in the catch below before any reversal is attempted.
                var currency = AppSpace.CurrencyList.SingleOrDefault(x => x.ID == transaction.CurrencyID);
                CurrencyExchangeControllerParam param = new CurrencyExchangeControllerParam();
                param.ExchangeOfficeWorkDay = this.WorkDay;
                param.ExchangeOfficeEmployee = AppSpace.ExchangeOfficeEmployee;
                // The transaction's own service is passed, while the employee and base currency
                // come from AppSpace.
                param.ExchangeOfficeService = transaction.ExchangeOfficeService;
                param.Currency = currency;
                param.BaseCurrency = AppSpace.BaseCurrency;
                CurrencyExchangeController controller = new CurrencyExchangeController();
                controller.StornoTransaction(transaction.ID, newStorno, param);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Дошло је до грешке приликом покушаја сторнирања трансакције у бази података.\r\n" + ex.Message);
                return;
            }
            // Printing and reloading run only after StornoTransaction returned without exception,
            // and the reload shows the new status.
            AppActionController.PrintTransaction(transaction.ID);
            this.LoadData();
        }

        private void previewReceiptButton_Click(object sender, RoutedEventArgs e)
        {
            this.DoPreviewReceipt();
        }

        private void previewTransactionButton_Click(object sender, RoutedEventArgs e)
        {
            this.DoPreviewTransactionDetail();
        }
        private void DoPreviewTransactionDetail()
        {
            ExchangeOfficeTransaction transaction = this.GetSelectedItem();
            if(transaction == null)
            {
                return;
            }
            AppActionController.DoPreviewExchangeOfficeTransactionDetail(transaction);           
        }
        private void DoPreviewReceipt()
        {
            ExchangeOfficeTransaction transaction = this.GetSelectedItem();
            if (transaction == null)
            {
                return;
            }
            ExchangeOfficeEmployee exchangeOfficeEmployee;
            try
            {
                // The employee who made the transaction is looked up by the row's employee ID and
                // passed on to the receipt builder.
                exchangeOfficeEmployee = this.GetExchangeOfficeEmployee(transaction);
                if(exchangeOfficeEmployee == null)
                {
                    MessageBox.Show("Неочекивана грешка приликом идентификације благајничког места на коме је извршена трансакција. Благајничко место није пронађено.");
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Неочекивана грешка приликом идентификације благајничког места на коме је извршена трансакција.\r\n" + ex.Message);
                return;
            }
            string receiptContent = null;
            try
            {
                // The receipt text is built from the transaction and that employee and shown
                // read-only in its own window.
                receiptContent = QUAVOVEX.Mepo.DesktopManager.Controller.ReceiptController.GetReceiptContent(transaction, true, exchangeOfficeEmployee);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Догодила се непредвиђена грешка приликом припреме садржаја рачуна.\r\n" + ex.Message);
                return;
            }
            var window = new ExchangeOfficeTransactionReceiptWindow(receiptContent);
            window.ShowDialog();
        }
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        private ExchangeOfficeTransaction GetSelectedItem()
        {
            if(this.exchangeOfficeTransactionDataGrid.SelectedItem == null)
            {
                return null;
            }
            // The cast holds because the grid's rows come from the transaction list bound in
            // LoadData.
            return (ExchangeOfficeTransaction)this.exchangeOfficeTransactionDataGrid.SelectedItem;
        }
        /// <summary>
        /// Uses a separate context that the using declaration disposes when the method returns,
        /// leaving db untouched. Returns null when no employee has the ID.
        /// </summary>
        private ExchangeOfficeEmployee GetExchangeOfficeEmployee(ExchangeOfficeTransaction trans)
        {
            using CurrencyExchangeClientDbContext employeeDb = ModelController.CreateDbContext();
            return employeeDb.ExchangeOfficeEmployee.SingleOrDefault(x => x.ID == trans.ExchangeOfficeEmployeeID);
        }
    }
}
