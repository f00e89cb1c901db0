/*
 * Dialog for the client data of a transaction: the given record is bound as DataContext and edited
 * directly. OK trims the name and document code and turns blank values into null. Both values are
 * required before the dialog closes with a true DialogResult; Cancel returns false.
 */
using QUAVOVEX.Db.Mepo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionClientWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionClientWindow : Window
    {
        public ExchangeOfficeTransactionClient Data { get; set; }
        public ExchangeOfficeTransactionClientWindow(ExchangeOfficeTransactionClient item, Boolean isReadOnly)
        {
            InitializeComponent();

            this.Data = item;

            this.DataContext = Data;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.clientNameTextBox.Focus();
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
            // Trimming and then replacing an empty result with null means spaces alone count as no
            // input, and a stored value is never an empty string.
            if(this.Data.ClientName != null)
            {
                this.Data.ClientName = this.Data.ClientName.Trim();

                if (this.Data.ClientName == string.Empty)
                {
                    this.Data.ClientName = null;
                }
            }

            if (this.Data.ClientDocumentCode != null)
            {
                this.Data.ClientDocumentCode = this.Data.ClientDocumentCode.Trim();

                if (this.Data.ClientDocumentCode == string.Empty)
                {
                    this.Data.ClientDocumentCode = null;
                }
            }

            // The name is checked before the document code, so when both are missing only the name
            // message is shown, and the second appears on the next OK.
            if (this.Data.ClientName == null)
            {
                MessageBox.Show("Морате унети име и презиме клијента.");
                return;
            }

            if (this.Data.ClientDocumentCode == null)
            {
                MessageBox.Show("Морате унети матични број/број важеће путне исправе.");
                return;
            }

            // Reached only when both fields hold non-empty trimmed text.
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
