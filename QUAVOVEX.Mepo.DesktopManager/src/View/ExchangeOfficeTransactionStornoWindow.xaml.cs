/*
 * Dialog for the reason a transaction is cancelled (storno). The given record becomes the
 * DataContext, and isReadOnly locks only the description box. OK requires a non-empty trimmed
 * reason and writes the trimmed text back before returning true.
 */
using QUAVOVEX.Db.Mepo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ExchangeOfficeTransactionStornoWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeTransactionStornoWindow : Window
    {
        public ExchangeOfficeTransactionStornoWindow(ExchangeOfficeTransactionStorno storno, Boolean isReadOnly)
        {
            InitializeComponent();

            stornoDescription.IsReadOnly = isReadOnly;

            DataContext = storno;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.stornoDescription.Focus();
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
            // The record is read back from DataContext, which is the object passed to the
            // constructor.
            ExchangeOfficeTransactionStorno item = (ExchangeOfficeTransactionStorno)DataContext;

            // The null check must come before Trim, which would throw on null.
            if (item.StornoDescription == null)
            {
                MessageBox.Show("Моратe унети разлог сторнирања");
                return;
            }

            item.StornoDescription = item.StornoDescription.Trim();

            // A reason of only spaces trims to empty and gets the same message as no reason.
            if (item.StornoDescription == string.Empty)
            {
                MessageBox.Show("Моратe унети разлог сторнирања");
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
