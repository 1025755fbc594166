/*
 * Sets up an order-entry control around a shared view model: the constructor creates the model,
 * stores it in NorenStores, points the two scrip searches and the account search at their
 * databases, and every handler later reaches the model through vm(). The market-protection handler
 * enables or disables the price and trigger protection boxes for each choice and then clears all
 * entered prices. Creating a second control replaces the stored model, so vm() in the first one
 * then returns the new model, while the first control's DataContext keeps the old one.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluOrderEntry.xaml
    /// </summary>
    public sealed partial class BluOrderEntry : UserControl
    {
        /// <summary>
        /// Read from NorenStores once, when the control is built; a later change to the stored
        /// order-entry window is not seen here.
        /// </summary>
        public OrderEntryWindow _parent = NorenStores.NorenWindows.orderEntryWindow;

        public BluOrderEntry()
        {
            this.InitializeComponent();

            // The model must be stored before the vm() calls below, because vm() reads it back
            // from NorenStores rather than from DataContext.
            NorenStores.bluOrderEntryViewModel = new BluOrderEntryViewModel();
            this.DataContext = NorenStores.bluOrderEntryViewModel;

            NorenStores.bluOrderEntryViewModel.SetView(this);

            mscr1.SetOkName(NorenStores.scripsDb);
            mscr1.SetExchangeCode(vm().TradingSymbol);
            mscr1.SearchScrip();


            mscrToSqroff.SetOkName(NorenStores.scripsDb);
            mscrToSqroff.SetExchangeCode(vm().TradingSymbolSqrOff);
            mscrToSqroff.SearchScrip();


            accountsearch1.SetOkName(NorenStores.clientsDb);
            accountsearch1.ResetToDefault();


        }

        public BluOrderEntryViewModel vm()
        {
            return NorenStores.bluOrderEntryViewModel;
        }

        private void cboPriceMktProtectionPerc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var value = string.Empty;
            if (cboPriceMktProtectionPerc.SelectedItem == null) return;
            value = cboPriceMktProtectionPerc.SelectedItem.ToString();


            // Manual entry is turned off for every choice first; only the MannualValue_Editable
            // branch turns it back on.
            priceMktProtectionPerc.AllowManualEntry = false; triggerMktProtectionPerc.AllowManualEntry = false;

            if (value == Resource.MannualValue)
            {
                priceMktProtectionPerc.IsEnabled = true;
                pcboPriceMktProtectionPerc.IsEnabled = false;
                triggerMktProtectionPerc.IsEnabled = true;
                pcbTriggerMktProtectionPerc.IsEnabled = false;
                vm().mktProtPercNse = ("");
                vm().mktProtPercBse = ("");
            }
            else if (value == Resource.MarketValue)
            {
                priceMktProtectionPerc.IsEnabled = false;
                pcboPriceMktProtectionPerc.IsEnabled = false;
                triggerMktProtectionPerc.IsEnabled = false;
                pcbTriggerMktProtectionPerc.IsEnabled = false;
                // For the Market and Account choices, the NSE value is taken from CurrentScrip and
                // the BSE value from UniquekeyWatchItem, each passed its current value.
                vm().mktProtPercNse = DataValidator.GetMarketProtection(vm().CurrentScrip, Resource.MarketValue, vm().mktProtPercNse);
                vm().mktProtPercBse = DataValidator.GetMarketProtection(vm().UniquekeyWatchItem, Resource.MarketValue, vm().mktProtPercBse);

            }
            else if (value == Resource.MannualValue_Market)
            {
                priceMktProtectionPerc.IsEnabled = true;
                pcboPriceMktProtectionPerc.IsEnabled = true;
                triggerMktProtectionPerc.IsEnabled = true;
                pcbTriggerMktProtectionPerc.IsEnabled = true;
                vm().mktProtPercNse = ("");
                vm().mktProtPercBse = ("");
            }
            else if (value == Resource.Account)
            {
                priceMktProtectionPerc.IsEnabled = false;
                pcboPriceMktProtectionPerc.IsEnabled = true;
                triggerMktProtectionPerc.IsEnabled = false;
                pcbTriggerMktProtectionPerc.IsEnabled = true;
                vm().mktProtPercNse = DataValidator.GetMarketProtection(vm().CurrentScrip, Resource.Account, vm().mktProtPercNse);
                vm().mktProtPercBse = DataValidator.GetMarketProtection(vm().UniquekeyWatchItem, Resource.Account, vm().mktProtPercBse);
            }
            else if (value == Resource.MannualValue_Editable)
            {
                priceMktProtectionPerc.IsEnabled = true;
                pcboPriceMktProtectionPerc.IsEnabled = false;
                triggerMktProtectionPerc.IsEnabled = true;
                pcbTriggerMktProtectionPerc.IsEnabled = false;
                priceMktProtectionPerc.AllowManualEntry = true; triggerMktProtectionPerc.AllowManualEntry = true;
                vm().mktProtPercNse = ("");
                vm().mktProtPercBse = ("");
            }
            else
            {
                // Any other choice keeps the boxes as they were and only clears both values.
                vm().mktProtPercNse = ("");
                vm().mktProtPercBse = ("");
            }

            // These four prices are cleared on every change that has a selected item, whichever
            // branch ran above.
            vm().TriggerPrice1 = ("");
            vm().Price1 = ("");
            vm().TriggerPrice2 = ("");
            vm().Price2 = ("");
        }

        private void mscr1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var value = string.Empty;

            // Reads the expiry combo rather than the sender; with no expiry chosen, the list is
            // not refreshed either.
            if (cboScripExpiry.SelectedItem == null)
                return;

            // The expiry list is fetched again before the chosen expiry is applied.
            mscr1.GetExpiryList();

            value = cboScripExpiry.SelectedItem.ToString();
            mscr1.UpdateExpiry(value);
        }

        private void mscrToSqroff_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var value = string.Empty;

            if (cboScripExpirySqrOff.SelectedItem == null)
                return;

            mscrToSqroff.GetExpiryList();

            value = cboScripExpirySqrOff.SelectedItem.ToString();
            mscrToSqroff.UpdateExpiry(value);
        }
        private void chk1_Checked(object sender, RoutedEventArgs e)
        {
            // Only a check made while chk1 has keyboard focus clears chk2, so setting IsChecked
            // from code or a binding can leave both checked.
            if (chk1.IsKeyboardFocused)
                chk2.IsChecked = false;
        }

        private void chk2_Checked(object sender, RoutedEventArgs e)
        {

            if (chk2.IsKeyboardFocused)
                chk1.IsChecked = false;
        }
    }
}
