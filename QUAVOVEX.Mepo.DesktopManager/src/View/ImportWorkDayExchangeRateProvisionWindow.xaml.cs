/*
 * Copies exchange rates or provisions from an in-memory WorkDay onto the stored lists of an
 * exchange office work day. Each import button handler works on its own: it opens a context and
 * reloads the work day by ID. It then checks ValidateIsCanExecuteImportData, updates rows of the
 * work day's first list that match by currency code, validates the whole list and saves. WorkDay
 * entries with no matching row are skipped. A validation or save failure shows a message and
 * returns without saving. The window stays open after an import, so both imports can be run in
 * turn.
 */
using QUAVOVEX.Db.Mepo;
using QUAVOVEX.Mepo.DesktopManager.BLL;
using QUAVOVEX.Mepo.DesktopManager.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for ImportWorkDayExchangeRateProvisionWindow.xaml
    /// </summary>
    public partial class ImportWorkDayExchangeRateProvisionWindow : Window
    {
        /// <summary>
        /// Only its ID is used; each handler reloads the entity in its own context so changes are
        /// tracked there.
        /// </summary>
        protected ExchangeOfficeWorkDay ExchangeOfficeWorkDay;
        /// <summary>
        /// Supplies the values to copy, and also serves as the DataContext.
        /// </summary>
        protected WorkDay WorkDay;

        public ImportWorkDayExchangeRateProvisionWindow(ExchangeOfficeWorkDay exchangeOfficeWorkDay, WorkDay workDay)
        {
            InitializeComponent();
            ExchangeOfficeWorkDay = exchangeOfficeWorkDay;
            WorkDay = workDay;
            // The date is shown as two-digit day, two-digit month and four-digit year, separated
            // by dots.
            captionLabel.Content = "Увоз курсева и провизија за радни дан: " + WorkDay.Date.ToString("dd.MM.yyyy");
            DataContext = workDay;
        }

        /// <summary>
        /// Escape calls Close instead of setting DialogResult, so it works whether or not the
        /// window was opened with ShowDialog.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Close the window when the user hits 'Esc'.
            if (e.Key == Key.Escape)
                this.Close();
        }

        private void importExchangeRate_Click(object sender, RoutedEventArgs e)
        {
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            ExchangeOfficeWorkDay source = db.ExchangeOfficeWorkDay.Find(ExchangeOfficeWorkDay.ID);

            string message = string.Empty;
            if (!ValidationHelper.ValidateIsCanExecuteImportData(source, out message))
            {
                MessageBox.Show(message);
                return;
            }

            // Only the first exchange rate list is updated, so the work day must have at least
            // one.
            ExchangeOfficeExchangeRateList eoExchangeRateList = source.ExchangeOfficeExchangeRateList.ToList()[0];

            // Loads every rate of that list; validation later runs over this full set, not just
            // the rows changed.
            List<ExchangeOfficeExchangeRate> destination = db.ExchangeOfficeExchangeRate.Where(x => x.ExchangeOfficeExchangeRateListID == eoExchangeRateList.ID).ToList();
            // One timestamp is shared by every row changed in this import.
            DateTime lastChangeDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            foreach (var item in WorkDay.ExchangeRateList)
            {
                // Matches on the currency code through the Currency navigation; for example, if
                // WorkDay has EUR and USD but the list holds only EUR, only the EUR row changes.
                ExchangeOfficeExchangeRate eoItem = destination.SingleOrDefault(x => x.Currency.CurrencyCode == item.CurrencyCode);
                if (eoItem != null)
                {
                    eoItem.BuyingRate = item.BuyingRate;
                    eoItem.SellingRate = item.SellingRate;

                    eoItem.ClientLastChangeDate = lastChangeDate;
                }
            }

            //Validacija korektnosti kursne liste. Ukoliko je lista nekorektna, odbacuju se sve promene kursne liste pre importa.
            string errorMessageExchangeRate = string.Empty;
            // Validation runs on the whole destination list after the edits, so unchanged rows are
            // checked too; returning here disposes the context with all edits unsaved.
            if (!ValidationHelper.ValidateExchangeOfficeExchangeRateList(destination, out errorMessageExchangeRate))
            {
                MessageBox.Show("Курсна листа није валидна." + "\r\n" + errorMessageExchangeRate, "Грешка у курсној листи");
                return;
            }

            try
            {
                // A single save commits every updated rate. On an exception its message is shown
                // and the success message is skipped.
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при снимању података у базу података." + "\r\n" + ex.Message, "Грешка при снимању података");
                return;
            }

            MessageBox.Show("Успешно извршен увоз курсева у базу података.");
        }

        private void importProvision_Click(object sender, RoutedEventArgs e)
        {            
            using CurrencyExchangeClientDbContext db = ModelController.CreateDbContext();
            // Used only as input to ValidateExchangeOfficeProvisionList, not to choose which rows
            // are updated.
            List<Db.Mepo.Currency> allCurrencyList = db.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList(); //Sve u opticaju afirmisane valute, koje nisu tipa dinar.

            ExchangeOfficeWorkDay source = db.ExchangeOfficeWorkDay.Find(ExchangeOfficeWorkDay.ID);

            string message = string.Empty;
            if (!ValidationHelper.ValidateIsCanExecuteImportData(source, out message))
            {
                MessageBox.Show(message);
                return;
            }

            // Only the first provision list is updated, so the work day must have at least one.
            ExchangeOfficeProvisionList eoProvisionList = source.ExchangeOfficeProvisionList.ToList()[0];

            //Dohvati sva trenutna stanja provizija iz baze.
            List<ExchangeOfficeProvision> destination = db.ExchangeOfficeProvision.Where(x => x.ExchangeOfficeProvisionListID == eoProvisionList.ID).ToList();

            DateTime lastChangeDate = TimeController.GetCurrentTimeInRequiredTimeZone();
            foreach (var item in WorkDay.ProvisionList)
            {
                // Matching works as for rates: by currency code, skipping WorkDay entries with no
                // stored row.
                ExchangeOfficeProvision eoItem = destination.SingleOrDefault(x => x.Currency.CurrencyCode == item.CurrencyCode);
                if (eoItem != null)
                {
                    // Only these four provision values and the change date are overwritten; other
                    // columns keep their stored values.
                    eoItem.Otkup = item.Otkup;
                    eoItem.OtkupOstecene = item.OtkupOstecene;
                    eoItem.OtkupVanOpticajne = item.OtkupVanOpticajne;
                    eoItem.Prodaja = item.Prodaja;
                    eoItem.ClientLastChangeDate = lastChangeDate;
                }
            }

            //Validacija korektnosti liste provizija. Ukoliko je lista nekorektna, odbacuju se sve promene liste provizija pre importa.
            string errorMessageProvision = string.Empty;
            // On failure the context is disposed unsaved, so none of the provision edits reach the
            // database.
            if (!ValidationHelper.ValidateExchangeOfficeProvisionList(destination, allCurrencyList, out errorMessageProvision))
            {
                MessageBox.Show("Листа провизија није валидна." + "\r\n" + errorMessageProvision, "Грешка у листи провизија");
                return;
            }

            try
            {
                // A single save commits every updated provision. On an exception the success
                // message is not shown.
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се грешка при снимању података у базу података." + "\r\n" + ex.Message, "Грешка при снимању података");
                return;
            }

            MessageBox.Show("Успешно извршен увоз провизија у базу података.");
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, which WPF allows only when the window was
            // opened with ShowDialog; imports already saved are not undone.
            DialogResult = false;
        }
    }
}
