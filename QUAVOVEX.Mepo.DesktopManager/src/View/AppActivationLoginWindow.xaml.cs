/*
 * Handles the activation form, whose DataContext must already be an ActivateApp set by the caller.
 * On OK it asks AppActivationController whether this exchange office's licence was activated
 * before and shows the matching warning for the OK/Cancel choice. It then runs the activation
 * through ProcessActivation. Success closes the dialog with true, which AppActivationWindow waits
 * for. Errors and a false result keep the dialog open, so the user can change the data and try
 * again.
 */
using System;
using System.Windows;
using QUAVOVEX.Mepo.DesktopManager.Controller;
using QUAVOVEX.Mepo.DesktopManager.Model;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    public partial class AppActivationLoginWindow : Window
    {
        public AppActivationLoginWindow()
        {
            InitializeComponent();
        }
        private async void okButton_Click(object sender, RoutedEventArgs e)
		{
            // The cast throws if the caller did not set an ActivateApp as DataContext before
            // showing the window.
            ActivateApp appActivate = (ActivateApp)this.DataContext;

			AppActivationController appActivationController = new AppActivationController(appActivate);

			// provjera da li je prethodno bila izvrsena aktivacija za to mjenjacko mjesto
			if (!appActivationController.IsExchangeOfficeSoftwareLicenceActivated())
			{
				// Any answer other than OK, including closing the box, returns here before
				// anything is sent.
				if (MessageBox.Show("Уколико извршите активацију Мепо апликације, на изабраном мењачком месту више нећете моћи да користите стару верзију Мепо апликације! Да ли сте сигурни да желите да активирате Мепо апликацију на вашем мењачком месту?", "Мепо - Активација", System.Windows.MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				{
					return;
				}
                // zahtjev za aktivaciju Mepo licence
                bool isActivationSucceed = false;
                try
                {
                    // Awaiting the request keeps the UI responsive. A thrown exception has its
                    // message appended to the error text, and the window stays open.
                    isActivationSucceed = await this.ProcessActivation(appActivate);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Догодила се грешка при активацији Мепо апликације на мењачком месту.\r\n" + exception.Message, "Грешка у процесу активације");
                    return;
                }
                // A false result shows no message and leaves the dialog open without a
                // DialogResult.
                if (isActivationSucceed)
                {
                    MessageBox.Show("Активација Мепо апликације на мењачком месту је успешно извршена!!");
                    this.DialogResult = true;
                }
			}
			// ako je vec prethodno bila izvrsena aktivacija, zapitati za eventualnu ponovnu izvrsenu aktivaciju na stanici koja je nova za aktivaciju
			else
			{
                // This branch follows the same steps as the first. Only the warning differs:
                // re-activating stops the app on machines that activated this exchange office
                // earlier.
                if(MessageBox.Show("У систему је регистровано да сте за изабрано мењачко место већ раније извршили активацију! Уколико извршите поновну активацију Мепо апликације на вашем мењачком месту, апликација неће моћи да буде кориштена на оним машинама са којих је извршена претходна активација. Да ли сте сигурни да желите да извршите поновну активацију Мепо апликацију на вашем мењачком месту?", "Мепо - Активација", System.Windows.MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				{
					return;
				}
                bool isActivationSucceed = false;
                try
                {
                    isActivationSucceed = await this.ProcessActivation(appActivate);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Догодила се грешка при активацији Мепо апликације на мењачком месту.\r\n" + exception.Message, "Грешка у процесу активације");
                    return;
                }
                if (isActivationSucceed)
                {
                    MessageBox.Show("Активација Мепо апликације на мењачком месту је успешно извршена!!");
                    this.DialogResult = true;
                }
			}
		}
        /// <summary>
        /// Builds its own controller from the same ActivateApp instead of reusing the one that ran
        /// the check, and passes back the controller's activation result unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ProcessActivation(ActivateApp appActivate)
        {
            AppActivationController appActivationController = new AppActivationController(appActivate);
            return await appActivationController.ActivateExchangeOfficeSoftwareLicence();
        }
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
