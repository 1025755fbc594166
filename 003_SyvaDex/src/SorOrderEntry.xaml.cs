/*
 * A WPF order-entry control that drives a view model shared through NorenStores. The constructor
 * links the model to this control, makes it the DataContext, and sets up the scrip and client
 * search boxes. Choosing an order type turns the price and trigger inputs on or off, sets the
 * margin flag and resets both prices. Choosing an exchange sends the new filter to the search box
 * and the model.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for SorOrderEntry.xaml
    /// </summary>
    public sealed partial class SorOrderEntry : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Field initializers run before the constructor, so this holds whatever window the store
        /// has when the control is created.
        /// </summary>
        public OrderEntryWindow oew = NorenStores.NorenWindows.orderEntryWindow;
        public SorOrderEntry()
        {

            InitializeComponent();

            // The model is one shared instance, so each new control points it at itself and
            // replaces any earlier link.
            SorOrdEntryViewModel sorOrdEntryViewModel = GetSorOrdEntryViewModel();
            sorOrdEntryViewModel.SetSorOrderEntry(this);

            // This runs after SetSorOrderEntry, so bindings see a model already tied to this
            // control.
            base.DataContext = GetSorOrdEntryViewModel();
            this.ScripSearchBox.SetOkName(NorenStores.scripsDb);
            ScripSearchBox.KeyUp += this.GetSorOrdEntryViewModel().ScripSearchBox_KeyUpEvent;
            // The filter stays "NSE" until an exchange is chosen.
            ScripSearchBox.SetExchangeFilter("NSE");
            ScripSearchBox.SetBroadSearch(true);

            ClientSearchBox.SetOkName(NorenStores.clientsDb);


        }
        public SorOrdEntryViewModel GetSorOrdEntryViewModel()
        {
            return NorenStores.sorOrdEntryViewModel;
        }

        private void cbOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            String orderType = String.Empty;


            if (cbOrderType.SelectedItem == null)
            {
                return;
            }
            orderType = cbOrderType.SelectedItem.ToString();

            // Limit enables price only, Market neither, stop-loss limit both, and stop-loss market
            // trigger only.
            if (orderType == OrderEntryConstants.OET_Limit)
            {
                txtPrice.IsEnabled = true; txtTriggerPrice.IsEnabled = false;
                GetSorOrdEntryViewModel().OrderMarginEnabled = true;
            }
            else if (orderType == OrderEntryConstants.OET_Market)
            {
                txtPrice.IsEnabled = false; txtTriggerPrice.IsEnabled = false;
                GetSorOrdEntryViewModel().OrderMarginEnabled = true;
            }
            else if (orderType == OrderEntryConstants.OET_StopLossLimit)
            {
                txtPrice.IsEnabled = true; txtTriggerPrice.IsEnabled = true;
                GetSorOrdEntryViewModel().OrderMarginEnabled = true;
            }
            else if (orderType == OrderEntryConstants.OET_StopLossMarket)
            {
                txtPrice.IsEnabled = false; txtTriggerPrice.IsEnabled = true;
                GetSorOrdEntryViewModel().OrderMarginEnabled = true;
            }
            else if (orderType == OrderEntryConstants.OET_FreezeQty)
            {
                // Freeze quantity keeps the input states left by the previous type and only turns
                // the margin flag off.
                this.GetSorOrdEntryViewModel().OrderMarginEnabled = false;
            }
            else
            {
                GetSorOrdEntryViewModel().OrderMarginEnabled = true;
            }


            // Any non-null selection clears both prices, so switching from Limit to Market drops a
            // typed price.
            GetSorOrdEntryViewModel().TriggerPrice = OrderEntryConstants.TriggerPriceNoneText;
            GetSorOrdEntryViewModel().Price = OrderEntryConstants.TriggerPriceNoneText;
        }

        private void cbExchange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            String exchange = String.Empty;

            if (cbExchange.SelectedItem == null)
            {
                return;
            }
            ScripSearchBox.ResetWatchScrip();
            exchange = cbExchange.SelectedItem.ToString();
            // The search box and the view model both take the selected exchange text.
            ScripSearchBox.SetExchangeFilter(exchange);
            GetSorOrdEntryViewModel().Exchange = exchange;

        }

    }
}
