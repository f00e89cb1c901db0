/*
 * User control whose write-only flag IsVisibleBaseCurrencyAmmountFinal shows or hides the final
 * base-currency amount panel. False collapses the panel, so it takes no layout space instead of
 * leaving a gap.
 */
using System.Windows;
using System.Windows.Controls;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ExchangeOfficeTransactionFinalParamView : UserControl
    {
        public ExchangeOfficeTransactionFinalParamView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public bool IsVisibleBaseCurrencyAmmountFinal
        {
            set
            {
                if (value)
                {
                    baseCurrencyAmmountFinalPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    baseCurrencyAmmountFinalPanel.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
