/*
 * Shows a modal list of currencies for the user to pick one. Each constructor loads the list
 * through ModelController and passes it to PrepareForView. PrepareForView gives the first ten
 * items key captions, binds the list and selects the first row. Number keys, the minus key, a
 * double-click and the OK button all go through SetSelectedItem, which stores the chosen Currency
 * and sets DialogResult to true. Escape and Cancel set it to false instead.
 */
using QUAVOVEX.Db.Mepo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace QUAVOVEX.Mepo.DesktopManager.View
{
    /// <summary>
    /// Interaction logic for CurrencySelectWindow.xaml
    /// </summary>
    public partial class CurrencySelectWindow : Window
    {
        /// <summary>
        /// Only SetSelectedItem assigns this, so it stays null when the dialog ends through Escape
        /// or Cancel.
        /// </summary>
        public Currency SelectedItem { get; private set; }

        public CurrencySelectWindow(ExchangeOfficeService exchangeOfficeService)
        {
            InitializeComponent();

            List<Currency> list = (new ModelController()).GetCurrencyByExchangeOfficeService(exchangeOfficeService).ToList();

            PrepareForView(list);
        }

        public CurrencySelectWindow(int currencyTypeID, int exchangeOfficeServiceTypeID, int? exchangeOfficeCashDeskTypeID, bool? isInCurrency)
        {
            InitializeComponent();

            List<Currency> list = (new ModelController()).GetCurrencyByExchangeOfficeService(currencyTypeID, exchangeOfficeServiceTypeID, exchangeOfficeCashDeskTypeID, isInCurrency).ToList();

            PrepareForView(list);
        }

        private void PrepareForView(List<Currency> list)
        {
            #region Add Select order caption

            // The counter starts at 1, so index 0 gets "[1]" and index 8 gets "[9]". Index 9 gets
            // "[0]" to match the D0 key, and items from the eleventh on get no caption here.
            int i = 1;
            foreach (Currency item in list)
            {
                if (i < 10)
                    item.SelectOrderCaption = "[" + (i).ToString() + "]";

                if (i == 10)
                    item.SelectOrderCaption = "[0]";

                i++;
            }

            #endregion

            this.DataContext = list;
            // Selecting the first row before focusing lets the minus key or OK accept it with no
            // click. On an empty list nothing is selected, and SetSelectedItem returns without
            // closing.
            currencyListView.SelectedIndex = 0;
            currencyListView.Focus();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed into a TextBox are ignored, so digits and minus can be entered there
            // without picking a row.
            if (e.OriginalSource is TextBox)
                return;

            //  Escape -> Zatvori prozor
            if (e.Key == Key.Escape)
            {
                // Setting DialogResult closes a window shown with ShowDialog and makes that call
                // return this value.
                this.DialogResult = false;
            }

            //  Minus -> Select item
            if (e.Key == Key.OemMinus)
            {
                // Minus confirms whichever row is currently highlighted.
                SetSelectedItem();
            }

            // The list does not take an index past its end and keeps the old selection, so a
            // number key first clears it.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
                currencyListView.SelectedIndex = -1;

            //  1 -> Prva u listi
            if (e.Key == Key.D1)
            {
                currencyListView.SelectedIndex = 0;
                SetSelectedItem();
            }
            //  2 -> Druga u listi
            if (e.Key == Key.D2)
            {
                currencyListView.SelectedIndex = 1;
                SetSelectedItem();
            }
            //  3 -> Treca u listi
            if (e.Key == Key.D3)
            {
                currencyListView.SelectedIndex = 2;
                SetSelectedItem();
            }
            //  4 -> Cetvrta u listi
            if (e.Key == Key.D4)
            {
                currencyListView.SelectedIndex = 3;
                SetSelectedItem();
            }
            //  5 -> Peta u listi
            if (e.Key == Key.D5)
            {
                // Example: with three currencies, pressing 5 clears the selection and then asks
                // for index 4, which does not exist. The selection stays at -1, so SetSelectedItem
                // leaves the dialog open.
                currencyListView.SelectedIndex = 4;
                SetSelectedItem();
            }
            //  6 -> Sesta u listi 
            if (e.Key == Key.D6)
            {

                currencyListView.SelectedIndex = 5;
                SetSelectedItem();
            }
            //  7 -> Sedma u listi
            if (e.Key == Key.D7)
            {
                currencyListView.SelectedIndex = 6;
                SetSelectedItem();
            }
            //  8 -> Osma u listi
            if (e.Key == Key.D8)
            {
                currencyListView.SelectedIndex = 7;
                SetSelectedItem();
            }
            //  9 -> Deveta u listi
            if (e.Key == Key.D9)
            {
                currencyListView.SelectedIndex = 8;
                SetSelectedItem();
            }
            //  0 -> Deseta u listi
            if (e.Key == Key.D0)
            {
                // D0 maps to index 9, the row captioned "[0]".
                currencyListView.SelectedIndex = 9;
                SetSelectedItem();
            }
        }

        private void currencyListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SetSelectedItem();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            SetSelectedItem();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void SetSelectedItem()
        {
            object o = currencyListView.SelectedItem;
            // With no selection the dialog stays open and SelectedItem keeps its previous value.
            if (o == null)
                return;

            SelectedItem = (Currency)o;
            // A true result closes the dialog, and the caller can then read SelectedItem.
            this.DialogResult = true;
        }
    }
}
