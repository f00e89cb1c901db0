/*
 * Dialog for entering the banknote serial numbers of a transaction record; the passed record is
 * bound as DataContext and edited directly. OK normalizes and length-checks the text before
 * closing with a true DialogResult. The isReadOnly flag only locks the serial-number box, while OK
 * and Cancel stay usable.
 */
using QUAVOVEX.Db.Mepo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionBanknoteWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionBanknoteWindow : Window
    {
        public ExchangeOfficeTransactionBanknote Data { get; set; }
        public ExchangeOfficeTransactionBanknoteWindow(ExchangeOfficeTransactionBanknote item, Boolean isReadOnly)
        {
            InitializeComponent();

            // Only the serial-number box follows the flag; the rest of the dialog is unaffected.
            this.banknoteSerialNumber.IsReadOnly = isReadOnly;

            this.Data = item;

            this.DataContext = Data;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.banknoteSerialNumber.Focus();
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
            // A new record has no serial number until one is typed; OK then leaves it empty.
            this.Data.BanknoteSerialNumber = (this.Data.BanknoteSerialNumber ?? string.Empty).Trim();

            // The limit applies to the trimmed text, so 3801 characters plus trailing spaces is
            // still rejected, and exactly 3800 passes.
            if(this.Data.BanknoteSerialNumber.Length > 3800)
            {
                MessageBox.Show("Дужина податка о серијским бројевима трансакција не може бити већа од 3800 карактера.");
                return;
            }

            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
