/*
 * One exchange transaction, with its work day, employee, service, currency, status, numeric code
 * and amounts, plus links to its client, banknote and storno records. A form binds to the Preview
 * properties. Setting the percent or the currency amount stores the value and asks the business
 * layer's CurrencyExchangeController to recompute the dependent amounts into this same object. It
 * then raises PropertyChanged for each amount so that bound views refresh.
 * KonverzijaCreateViewModel listens to these events to follow the base amount of each leg.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class ExchangeOfficeTransaction : INotifyPropertyChanged
    {
        public Guid ID { get; set; }
        public long ExchangeOfficeWorkDayID { get; set; }
        public Guid ExchangeOfficeEmployeeID { get; set; }
        public int ExchangeOfficeServiceID { get; set; }
        public Guid CurrencyID { get; set; }
        public int ExchangeOfficeTransactionStatusID { get; set; }
        public int Code { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal CurrencyAmmount { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal ProvisionPercent { get; set; }
        public decimal ProvisionAmmount { get; set; }
        public decimal BaseCurrencyAmmount { get; set; }
        public decimal BaseCurrencyAmmountFinal { get; set; }

        public virtual ExchangeOfficeService ExchangeOfficeService { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual ExchangeOfficeEmployee ExchangeOfficeEmployee { get; set; }
        public virtual ExchangeOfficeTransactionStatus ExchangeOfficeTransactionStatus { get; set; }
        public virtual ExchangeOfficeTransactionClient ExchangeOfficeTransactionClient { get; set; }
        public virtual ExchangeOfficeTransactionBanknote ExchangeOfficeTransactionBanknote { get; set; }
        public virtual ExchangeOfficeTransactionStorno ExchangeOfficeTransactionStorno { get; set; }

        /// <summary>
        /// Tells bound views of the amounts a preview setter recomputed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The provision in percent (ProvisionPercent holds a fraction).
        /// </summary>
        [NotMapped]
        public decimal ProvisionPercentPreview
        {
            // Example: a stored 0.015 reads as 1.5, and typing 1.5 stores 0.015.
            get { return this.ProvisionPercent * 100m; }
            // The fraction is stored before CalculatePreview so the controller works from the new
            // value. Setting ProvisionPercent directly recomputes and notifies nothing.
            set { this.ProvisionPercent = value / 100m; this.CalculatePreview(); }
        }

        [NotMapped]
        public decimal CurrencyAmmountPreview
        {
            get { return this.CurrencyAmmount; }
            // The same order as the percent setter: store the value, then recompute and notify.
            set { this.CurrencyAmmount = value; this.CalculatePreview(); }
        }

        [NotMapped]
        public decimal BaseCurrencyAmmountFinalPreview
        {
            // Read-only. It changes only through the recomputation, and CalculatePreview raises
            // its name so a binding picks up the new value.
            get { return this.BaseCurrencyAmmountFinal; }
        }

        /// <summary>
        /// Recomputes the amounts as the user types, by the rule the save applies, from the
        /// service and currency the transaction was created with.
        /// </summary>
        private void CalculatePreview()
        {
            // A new controller is made on every call, and whatever the call returns is discarded.
            // The recomputed amounts can only arrive by the call writing into this transaction.
            new QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeController().PrepareTransactionParams(this,
                new QUAVOVEX.Mepo.DesktopManager.BLL.CurrencyExchangeControllerParam() { ExchangeOfficeService = this.ExchangeOfficeService, Currency = this.Currency });

            // Every name is raised even when its value did not change. BaseCurrencyAmmount is
            // among them, and that is the one name KonverzijaCreateViewModel forwards.
            foreach (string propertyName in new[] { "CurrencyAmmountPreview", "ProvisionPercentPreview", "ProvisionAmmount", "BaseCurrencyAmmount", "BaseCurrencyAmmountFinal", "BaseCurrencyAmmountFinalPreview" })
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
