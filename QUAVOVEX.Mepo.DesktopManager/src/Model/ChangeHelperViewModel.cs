/*
 * Holds a transaction's preview amounts and the base amount the client hands over, and works out
 * the change from them each time it is read. Only setting the client amount raises
 * PropertyChanged, once for itself and once for the derived change.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System.ComponentModel;

    /// <summary>
    /// The change to give back: what the client hands over less what the transaction costs.
    /// </summary>
    public class ChangeHelperViewModel : INotifyPropertyChanged
    {
        private decimal baseCurrencyAmmountFromClient;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These two previews raise no PropertyChanged, so a view bound to them, or to the change,
        /// does not refresh when only they are set.
        /// </summary>
        public decimal CurrencyAmmountPreview { get; set; }
        public decimal BaseCurrencyAmmountFinalPreview { get; set; }

        public decimal BaseCurrencyAmmountFromClient
        {
            get { return this.baseCurrencyAmmountFromClient; }
            set
            {
                this.baseCurrencyAmmountFromClient = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BaseCurrencyAmmountFromClient)));
                // The change has no field of its own, so it must be announced here for bindings to
                // read it again. Example: client 5000 and final preview 4685.50 give 314.50; a
                // client amount below the final preview gives a negative change.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BaseCurrencyAmmountChange)));
            }
        }

        public decimal BaseCurrencyAmmountChange
        {
            get { return this.BaseCurrencyAmmountFromClient - this.BaseCurrencyAmmountFinalPreview; }
        }
    }
}
