/*
 * Shows the given receipt text and closes on Escape or Cancel. OK sends the text currently in the
 * box to the LPT printer port from local settings. The window closes with true only if printing
 * does not throw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.CodeBook;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class ExchangeOfficeTransactionReceiptWindow : Window
    {
        public ExchangeOfficeTransactionReceiptWindow(string receiptText)
        {
            InitializeComponent();
            this.receiptContentTextBox.Text = receiptText;
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            try
			{
                // The text is read from the box at click time, not taken from the constructor
                // argument.
                ReceiptController.PrintToPort(AppSpace.AppLocalSetting.LptPrinter.Port, this.receiptContentTextBox.Text);

                this.DialogResult = true;
			}
			catch (Exception exception)
			{
                // On failure the exception message follows the error text. The window stays open,
                // so printing can be retried.
                MessageBox.Show("Догодила се грешка при штампању копије рачуна!" + exception.Message);
			}
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
