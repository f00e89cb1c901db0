/*
 * A modal date picker that starts on the current date in the required time zone. On OK, it accepts
 * only a chosen date that is no later than that current date, then stores it in SelectedDate and
 * closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using QUAVOVEX.Mepo.DesktopManager.BLL;



namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for SelectDateWindow.xaml
    /// </summary>
    public partial class SelectDateWindow : Window
    {
        public DateTime SelectedDate 
        {
            get; 
            set;
        }

        public SelectDateWindow()
        {
            InitializeComponent();
            this.dateFromDatePicker.SelectedDate = TimeController.GetCurrentDateInRequiredTimeZone();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape pressed inside a text box, such as the date picker's text field, is left to
            // that control instead of closing the window.
            if (e.OriginalSource is TextBox) return;
            if (e.Key == Key.Escape)
            {
                this.Close();
            }



        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DateTime? dt = this.dateFromDatePicker.SelectedDate;
            if (dt == null)
            {
                MessageBox.Show("Морате изабрати датум.");
                return;
            }

            if (dt > TimeController.GetCurrentDateInRequiredTimeZone())
            {
                MessageBox.Show("Не можете изабрати датум који је након текућег датума.");
                return;
            }

            this.SelectedDate = dt.Value;
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }





    }
}
