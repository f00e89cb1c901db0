/*
 * Code-behind for a dialog that edits an AppLocalSetting passed in by the caller and used as
 * DataContext. OK saves the settings to the local file and then reloads AppSpace, so the rest of
 * the app sees the new values. The dialog closes with true only when both steps succeed. The
 * dialog also offers a test print to the configured LPT port and folder pickers for two export
 * paths.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for AppLocalSettingEditWindow.xaml
    /// </summary>
    public partial class AppLocalSettingEditWindow : Window

    {
        public AppLocalSettingEditWindow(AppLocalSetting viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
        }
        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Prevent Escape key in text box.
            // If not done, Book/Cancel button will close the window.
            if (e.OriginalSource is TextBox)
                return;

            // implement key binding
            if (e.Key == Key.Escape)
                Close();
        }

        private void lptPrinterTest_Button(object sender, RoutedEventArgs e)
        {
            AppLocalSetting viewModel = ((AppLocalSetting)DataContext);
            // A port made only of spaces counts as empty, so nothing is sent to the printer.
            if (viewModel.LptPrinter.Port.Trim() == string.Empty)
            {
                MessageBox.Show("Морате поставити валидну вредност порта!");
                return;
            }

            try
            {
                string text = string.Empty;
                text = "---------------" + Environment.NewLine;
                text += "Mepo aplikacija" + Environment.NewLine;
                text += "Primer ustanova" + Environment.NewLine;
                text += "---------------" + Environment.NewLine;
                text += "Hvala sto koristite Mepo." + Environment.NewLine;
                text += "---------------" + Environment.NewLine;

                // Print errors are caught and shown here and do not change the settings.
                ReceiptController.PrintToPort(viewModel.LptPrinter.Port, text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при штампању тестног рачуна!\r\n" + ex.Message);
            }
        }

        private void exportLocationPathForWorkDayBrowse_Button(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling the folder dialog leaves the box unchanged.
                pathForWorkDayTextBox.Text = dialog.SelectedPath;
                pathForWorkDayTextBox.Focus();
            }
        }
        private void exportLocationPathForDataPackageBrowse_Button(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                pathForDataPackageTextBox.Text = dialog.SelectedPath;
                pathForDataPackageTextBox.Focus();
            }
        }

        /// <summary>
        /// The file is saved before the reload because AppSpace.Load reads the local settings from
        /// that file. Load also needs AppSpace.ExchangeOfficeEmployee to be set. If either step
        /// fails, the message is shown and the window stays open.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            AppLocalSetting viewModel = ((AppLocalSetting)DataContext);
            try
            {
                AppLocalSettingController controller = new AppLocalSettingController();
                controller.SaveToFile(viewModel);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при снимању локалних подешавања!\r\n" + ex.Message);
                return;
            }

            try
            {
                AppSpace.Load(AppSpace.ExchangeOfficeEmployee.ID);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Неочекивана грешка. Догодила се грешка при поновном учитавању параметара аплиакције за благајничко место!\r\n" + ex.Message);
                return;
            }

            // Setting DialogResult closes a window opened with ShowDialog and returns the value to
            // the caller.
            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
