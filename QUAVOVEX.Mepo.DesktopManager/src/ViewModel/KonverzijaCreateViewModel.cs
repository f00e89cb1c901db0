/*
 * Holds everything one conversion form works on: the work day and employee, and for each leg a
 * service, a currency and the desk balance of that currency. It also holds the base currency and
 * its desk balance. The two Transaction setters move this view model's handler from the old
 * transaction to the new one, so only the current pair's changes reach the form. Each handler
 * forwards only BaseCurrencyAmmount, which ExchangeOfficeTransaction raises after every preview
 * recomputation.
 */
namespace QUAVOVEX.Mepo.DesktopManager.ViewModel
{
    using System.ComponentModel;
    using QUAVOVEX.Db.Mepo;

    /// <summary>
    /// A conversion: the buy (Transaction) and the sale (Transaction2) for one client. When a
    /// leg's amounts change it tells "Transaction1.BaseCurrencyAmmount" or
    /// "Transaction2.BaseCurrencyAmmount".
    /// </summary>
    public class KonverzijaCreateViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set these only through the properties, so the handlers stay attached to exactly the
        /// current objects.
        /// </summary>
        private ExchangeOfficeTransaction transaction;
        private ExchangeOfficeTransaction transaction2;

        public event PropertyChangedEventHandler PropertyChanged;

        public ExchangeOfficeWorkDay ExchangeOfficeWorkDay { get; set; }
        public ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }

        public ExchangeOfficeService ExchangeOfficeService { get; set; }
        public Currency Currency { get; set; }
        public ExchangeOfficeCashDeskItem CashDeskCurrency { get; set; }

        public ExchangeOfficeService ExchangeOfficeService2 { get; set; }
        public Currency Currency2 { get; set; }
        public ExchangeOfficeCashDeskItem CashDeskCurrency2 { get; set; }

        public Currency BaseCurrency { get; set; }
        public ExchangeOfficeCashDeskItem CashDeskBaseCurrency { get; set; }

        public ExchangeOfficeTransaction Transaction
        {
            get { return this.transaction; }
            set
            {
                // Unhooking first stops a replaced transaction from still calling this handler.
                // Setting the same object again unhooks and then rehooks it, leaving one
                // subscription.
                if (this.transaction != null)
                    this.transaction.PropertyChanged -= this.Transaction_PropertyChanged;
                this.transaction = value;
                // Null clears the leg without subscribing to anything.
                if (this.transaction != null)
                    this.transaction.PropertyChanged += this.Transaction_PropertyChanged;
            }
        }

        public ExchangeOfficeTransaction Transaction2
        {
            get { return this.transaction2; }
            set
            {
                if (this.transaction2 != null)
                    this.transaction2.PropertyChanged -= this.Transaction2_PropertyChanged;
                this.transaction2 = value;
                if (this.transaction2 != null)
                    this.transaction2.PropertyChanged += this.Transaction2_PropertyChanged;
            }
        }

        private void Transaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The first leg is reported as Transaction1, not Transaction, so a listener must match
            // that exact string.
            if (e.PropertyName == "BaseCurrencyAmmount")
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Transaction1.BaseCurrencyAmmount"));
        }

        private void Transaction2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only BaseCurrencyAmmount passes through; the other names the transaction raises are
            // dropped.
            if (e.PropertyName == "BaseCurrencyAmmount")
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Transaction2.BaseCurrencyAmmount"));
        }
    }
}
