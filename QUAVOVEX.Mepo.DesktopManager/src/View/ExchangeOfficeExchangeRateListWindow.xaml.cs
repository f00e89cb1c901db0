/*
 * Shows and edits the exchange office's rate list for one work day, and saves it to the database.
 * The constructor opens the context and calls LoadData, which builds the grid's list from stored
 * rates and adds zero-rate rows for active currencies that have none. That list becomes the
 * DataContext, and both button handlers cast it back. The central-bank button copies buying and
 * selling rates into it. OK checks the date, runs two validations, stamps changed rows and saves
 * through the same context that LoadData filled.
 */
using QUAVOVEX.Db.Mepo;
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
    /// Interaction logic for ExchangeOfficeExchangeRateListWindow.xaml
    /// </summary>
    public partial class ExchangeOfficeExchangeRateListWindow : Window
    {
        /// <summary>
        /// Work day whose rate list is edited; its ID, Date, StatusID and OpenDate drive loading,
        /// button state and saving.
        /// </summary>
        protected ExchangeOfficeWorkDay WorkDay;
        /// <summary>
        /// Context owned by the window: LoadData replaces it, and okButton_Click saves through it.
        /// </summary>
        protected CurrencyExchangeClientDbContext db;
        /// <summary>
        /// Set by LoadData; okButton_Click passes both to the parameter validation, and
        /// ExchangeRateList may be null when no central-bank list exists for the date.
        /// </summary>
        protected List<Currency> CurrencyList { get; set; }
        protected ExchangeRateList ExchangeRateList { get; set; }

        public ExchangeOfficeExchangeRateListWindow(ExchangeOfficeWorkDay workDay)
        {
            InitializeComponent();

            db = ModelController.CreateDbContext();
            // The lambda reads the field at close time, so it disposes whichever context LoadData
            // left in place, not the one created on the line above.
            Closed += (s, e) => db.Dispose();

            this.WorkDay = workDay;

            // Only an open work day gets a visible OK button and the central-bank copy button. For
            // any other status nothing can be saved from this window.
            if (this.WorkDay.StatusID == (int)ExchangeOfficeWorkDayStatusTypeEnum.Otvoren)
            {
                this.okButton.Visibility = System.Windows.Visibility.Visible;
                this.setExchangeRateFromCentralBankExchangeRateButton.IsEnabled = true;
            }
            else
            {
                this.okButton.Visibility = System.Windows.Visibility.Hidden;
                this.setExchangeRateFromCentralBankExchangeRateButton.IsEnabled = false;
            }

            this.captionLabel.Content = "Курсна листа мењачнице, курсеви на дан: " + this.WorkDay.Date.ToString("dd.MM.yyyy");

            LoadData();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape typed while a TextBox has focus, such as a grid cell being edited, is left to
            // that box and does not close the window.
            if (e.OriginalSource is TextBox)
                return;

            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Creates a fresh context each time and disposes the earlier one, so anything added or
        /// edited in it is dropped and only what this call tracks is saved by okButton_Click.
        /// </summary>
        public void LoadData()
        {
            db?.Dispose();
            db = ModelController.CreateDbContext();

            // The list row for this work day must already exist, because its rates are read from
            // its navigation collection on the next line; SingleOrDefault throws if more than one
            // row matches.
            var exchangeOfficeExchangeRateList = db.ExchangeOfficeExchangeRateList.SingleOrDefault(x => x.ExchangeOfficeWorkDayID == WorkDay.ID);

            // Rows are ordered by the currency's OrderNumber, and rows appended below for missing
            // currencies come after them.
            List<ExchangeOfficeExchangeRate> dataSource = exchangeOfficeExchangeRateList.ExchangeOfficeExchangeRate.OrderBy(x => x.Currency.OrderNumber).ToList();

            ExchangeRateList = db.ExchangeRateList.SingleOrDefault(x => x.Date == WorkDay.Date);

            // Takes only active currencies that are not of the central-bank-rate type; these are
            // the currencies the office list must cover.
            CurrencyList = db.Currency.Where(x => x.TypeID != (int)CurrencyType.CurrencyCentralBankExchangeRate && x.StatusID == (int)StatusEnum.Active).ToList();
            foreach (var c in CurrencyList)
            {
                // A currency with no stored rate gets a row with all three rates at 0, dated by
                // the day's OpenDate. For example, if three currencies are active and two have
                // rates, one zero row is appended.
                if (dataSource.SingleOrDefault(x => x.CurrencyID == c.ID) == null)
                {
                    var newExchangeOfficeExchangeRate = new ExchangeOfficeExchangeRate()
                    {
                        ID = Guid.NewGuid(),
                        ExchangeOfficeExchangeRateListID = exchangeOfficeExchangeRateList.ID,
                        Currency = c,
                        CurrencyID = c.ID,
                        BuyingRate = 0,
                        MiddleRate = 0,
                        SellingRate = 0,
                        ClientCreateDate = WorkDay.OpenDate,
                        ClientLastChangeDate = WorkDay.OpenDate
                    };
                    dataSource.Add(newExchangeOfficeExchangeRate);

                    // Adding the row to the context as well as the grid list makes SaveChanges
                    // insert it when OK is pressed.
                    db.ExchangeOfficeExchangeRate.Add(newExchangeOfficeExchangeRate);
                }
            }

            // The grid binds to this list, and the handlers below read it back from DataContext by
            // casting.
            DataContext = dataSource;
        }

        private void setExchangeRateFromCentralBankExchangeRateButton_Click(object sender, RoutedEventArgs e)
        {
            // Queries the current context again instead of using the ExchangeRateList field, so a
            // missing list is caught here with a message.
            var exchangeRateList = db.ExchangeRateList.SingleOrDefault(x => x.Date == WorkDay.Date);

            if (exchangeRateList == null)
            {
                MessageBox.Show("За изабрани радни дан не постоји учитана курсна листа НБС! Курсну листу можете учитати избором опције Алати->Размена података са централним сервером, из менија апликације.");
                return;
            }

            List<ExchangeOfficeExchangeRate> exchangeOfficeExchangeRateList = (List<ExchangeOfficeExchangeRate>)DataContext;
            // For each currency on the central-bank list, only BuyingRate and SellingRate are
            // copied, and only when the grid has a row for that currency. MiddleRate keeps its
            // value, and currencies with no grid row are skipped.
            foreach (ExchangeRate item in exchangeRateList.ExchangeRate)
            {
                var exchangeOfficeExchangeRateItem = exchangeOfficeExchangeRateList.SingleOrDefault(x => x.CurrencyID == item.CurrencyID);
                if (exchangeOfficeExchangeRateItem != null)
                {
                    exchangeOfficeExchangeRateItem.BuyingRate = item.BuyingRate;
                    exchangeOfficeExchangeRateItem.SellingRate = item.SellingRate;
                }
            }

            // Reassigning the same list reference would not count as a change, so the DataContext
            // is cleared first to make the bindings read the updated rates.
            this.DataContext = null;
            DataContext = exchangeOfficeExchangeRateList;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving is refused once the current date in the required time zone no longer equals
            // the work day's date.
            if (BLL.TimeController.GetCurrentDateInRequiredTimeZone() != this.WorkDay.Date)
            {
                MessageBox.Show("Подаци не могу бити снимљени, зато што је изабрани радни дан истекао!");
                return;
            }

            List<ExchangeOfficeExchangeRate> exchangeOfficeExchangeRateList = (List<ExchangeOfficeExchangeRate>)DataContext;

            if (exchangeOfficeExchangeRateList == null)
            {
                MessageBox.Show("Неочекивана грешка. Курсна листа не постоји!");
                return;
            }

            try
            {
                string message = string.Empty;
                // The first validation checks the list by itself, before it is compared with
                // currencies and central-bank rates below.
                if (BLL.ValidationHelper.ValidateExchangeOfficeExchangeRateList(exchangeOfficeExchangeRateList, out message) == false)
                {
                    MessageBox.Show("Курсна листа није валидна.\r\n" + message, "Грешка у курсној листи");
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекавана грашка при валидацији података!\r\n" + ex.Message);
                return;
            }

            try
            {
                string message = string.Empty;

                List<ExchangeRate> exchangeRateList = null;

                if(ExchangeRateList != null)
                    exchangeRateList = ExchangeRateList.ExchangeRate.ToList();

                // Validation runs even when there is no central-bank list, with null passed for
                // its rates. In that case its message is shown as a warning instead of blocking
                // the save.
                bool isValid = BLL.ValidationHelper.ValidateExchangeOfficeExchangeRateListByParams(exchangeOfficeExchangeRateList, CurrencyList, exchangeRateList, out message);

                if (ExchangeRateList != null)
                {
                    if (isValid == false)
                    {
                        MessageBox.Show("Курсна листа није валидна.\r\n" + message, "Грешка у курсној листи");
                        return;
                    }
                }
                else
                {
                    //сигнализираћемо упозорење да нема курсне листа НБС, али дозволавамо да се настави са записом ове курсне листе
                    if (MessageBox.Show("Немате учитану курсну листу НБС. Обратите пажњу на следећа правила.\r\n" + message + "\r\n. Да ли сте сигурни да желите да сачувате курсну листу?", "Упозорење везано за курсну листу", System.Windows.MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекавана грашка при валидацији података!\r\n" + ex.Message);
                return;
            }

            try
            {
                var currentDateTime = BLL.TimeController.GetCurrentTimeInRequiredTimeZone();

                // These are the rates as stored, read through a separate context, so they can be
                // compared with the edited entities tracked by db.
                var previousExchangeOfficeExchangeRateList = GetExchangeOfficeExchangeRateList();

                foreach (var item in exchangeOfficeExchangeRateList)
                {
                    // A row with no stored counterpart is new, for example one added by LoadData,
                    // and always gets the current time. A stored row gets it only if any of its
                    // three rates differs.
                    var previousExchangeOfficeExchangeRateItem = previousExchangeOfficeExchangeRateList.SingleOrDefault(x => x.CurrencyID == item.CurrencyID);
                    if (previousExchangeOfficeExchangeRateItem == null)
                        item.ClientLastChangeDate = currentDateTime;
                    else
                    {
                        if (item.BuyingRate == previousExchangeOfficeExchangeRateItem.BuyingRate &&
                            item.MiddleRate == previousExchangeOfficeExchangeRateItem.MiddleRate &&
                            item.SellingRate == previousExchangeOfficeExchangeRateItem.SellingRate)
                            continue;
                        else
                            item.ClientLastChangeDate = currentDateTime;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Догодила се неочекавана грашка при припреми података за снимање!\r\n" + ex.Message);
                return;
            }
            
            try
            {
                // Saves the edited rates, the new rows and the updated ClientLastChangeDate values
                // in one call.
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Дошло је до грешке при снимању података!\r\n" + ex.Message, "Грешка при снимању података");
                return;
            }

            // Setting DialogResult closes the window when it was opened with ShowDialog.
            this.DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private List<ExchangeOfficeExchangeRate> GetExchangeOfficeExchangeRateList()
        {
            using var db = ModelController.CreateDbContext();
            // ToList reads the rows before the using declaration disposes this short-lived context
            // at the end of the method.
            return db.ExchangeOfficeExchangeRateList.SingleOrDefault(x => x.ExchangeOfficeWorkDayID == WorkDay.ID).ExchangeOfficeExchangeRate.ToList();

        }
    }
}
