/*
 * Shows the cash-desk state of one exchange-office employee for one work day, as initial, current
 * or final depending on the arguments. The constructor stores the work day, employee and state
 * type, and sets the title and caption. It then calls LoadData, which reads the matching cash-desk
 * records and binds them to the view through a new view model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

// Generated on 01/23/2017 11:43:17
// Generator: ModelCodeGenerator

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Prikaz forme za otvaranje dokumenta tipa: Exchange Office Work Day Cash Desk.
    /// </summary>
    public partial class ExchangeOfficeCashDeskWindow : Window
    {
        public ExchangeOfficeCashDeskWindow(QUAVOVEX.Db.Mepo.ExchangeOfficeWorkDay workDay, QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee exchangeOfficeEmployee, QUAVOVEX.Db.Mepo.ExchangeOfficeCashDeskStateTypeEnum exchangeOfficeCashDeskStateTypeEnum)
        {
            InitializeComponent();
            WorkDay = workDay;
            ExchangeOfficeEmployee = exchangeOfficeEmployee;
            ExchangeOfficeCashDeskStateTypeEnum = exchangeOfficeCashDeskStateTypeEnum;
           

            // The title depends on two things. A Before state always gives the initial-state
            // title. Otherwise the work day's status picks the current title while the day is
            // Otvoren, and the final title in every other case.
            if (ExchangeOfficeCashDeskStateTypeEnum == Db.Mepo.ExchangeOfficeCashDeskStateTypeEnum.Before) { Title = "Почетно стање благајне"; } else if (WorkDay.StatusID == (int)Db.Mepo.ExchangeOfficeWorkDayStatusTypeEnum.Otvoren) { Title = "Текуће стање благајне"; } else { Title = "Крајње стање благајне"; }

            // The date is written as two-digit day, two-digit month and four-digit year separated
            // by dots, followed by the employee's name.
            captionLabel.Content = this.Title + " на дан: " + WorkDay.Date.ToString("dd.MM.yyyy") + ", Благајничко место: " + exchangeOfficeEmployee.Name;
            LoadData();
        }
        protected QUAVOVEX.Db.Mepo.ExchangeOfficeWorkDay WorkDay;

        protected QUAVOVEX.Db.Mepo.ExchangeOfficeEmployee ExchangeOfficeEmployee;

        protected QUAVOVEX.Db.Mepo.ExchangeOfficeCashDeskStateTypeEnum ExchangeOfficeCashDeskStateTypeEnum;

        // FUNKCIJE I PROCEDURE

        #region Window_KeyDown

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape pressed inside a text box is ignored, so the window is closed only when focus
            // is elsewhere.
            if (e.OriginalSource is TextBox) { return; }
            if (e.Key == Key.Escape) { Close(); }
        }
        #endregion

        #region LoadData

        /// <summary>
        /// Each call builds a fresh view model and replaces DataContext, so it can be called again
        /// to reload the displayed state.
        /// </summary>
        public void LoadData()
        {

            // Filters on work day, state type and employee together, then materializes the rows so
            // the per-type lookups below run in memory.
            var cashDesks = QUAVOVEX.Db.Mepo.ModelController.CreateDbContext().ExchangeOfficeCashDesk.Where(x => x.ExchangeOfficeWorkDayID == WorkDay.ID && x.ExchangeOfficeCashDeskStateTypeID == (int)ExchangeOfficeCashDeskStateTypeEnum && x.ExchangeOfficeEmployeeID==ExchangeOfficeEmployee.ID).ToList();
      
            var viewModel = new ViewModel.ExchangeOfficeCashDeskStateViewModel();
            // Each property gets the row of one cash-desk type, or null when none exists.
            // SingleOrDefault throws if two rows share a type.
            viewModel.Opticajne = cashDesks.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)Db.Mepo.ExchangeOfficeCashDeskTypeEnum.Indoor);
            viewModel.Ostecene = cashDesks.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)Db.Mepo.ExchangeOfficeCashDeskTypeEnum.Outdoor);
            viewModel.Vanopticajne = cashDesks.SingleOrDefault(x => x.ExchangeOfficeCashDeskTypeID == (int)Db.Mepo.ExchangeOfficeCashDeskTypeEnum.Transit);
            DataContext = viewModel;
        }

        #endregion

        #region cancelButton_Click
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window and makes ShowDialog return false.
            DialogResult = false;
        }
        #endregion

    }
}
