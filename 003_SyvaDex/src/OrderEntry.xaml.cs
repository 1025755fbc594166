/*
 * Code-behind for an order-entry control whose bindings, lookups and handlers all work through one
 * view model kept in NorenStores, so every instance reads and writes the same order state. The
 * constructor sets the buy or sell direction, binds the control to that view model and wires the
 * symbol and client lookup boxes to its selection callbacks. Changing the product enables or
 * disables the price and trigger fields, sets the market-protection value and resets both prices
 * to "-1". The other handlers keep the buy and sell buttons exclusive, ask the view model to
 * recompute the deal, and work out the new quantity while modifying an order.
 */
using DevExpress.Xpf.Editors;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.CustomControls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OrderEntry.xaml
    /// </summary>
    public sealed partial class OrderEntry : UserControl
    {
        /// <summary>
        /// Read from the shared store when the control is created, so it refers to whichever window
        /// was stored at that moment.
        /// </summary>
        public OrderEntryWindow orderWindow = NorenStores.NorenWindows.orderEntryWindow;
        public OrderEntry(NorenConstants.TransType InitialType)
        {
            InitializeComponent();

            // Only TransType.Buy sets buy mode; any other value leaves the control on sell.
            this.viewModel.IsBuy = (InitialType == NorenConstants.TransType.Buy);
            this.viewModel.Symbol = "Acc 1EZ";

            // Hands the view model a reference to this control.
            this.viewModel.SetOrderEntry(this);

            

            this.DataContext = this.viewModel;
            txtLeg1Qty.Focus();
            // The symbol box searches the scrips store and reports each chosen scrip to
            // OnScripSelected.
            dbSymbol.SetOkName(NorenStores.scripsDb);
            dbSymbol.Callback(this.viewModel.OnScripSelected);
            dbSymbol.SearchText(true);

            // The client box searches the clients store, and each value change is passed to
            // OnClientSelected.
            dbClient.SetOkName(NorenStores.clientsDb);
            dbClient.RegisterValueChangedAction(this.viewModel.OnClientSelected);
        }
        /// <summary>
        /// Returns the shared instance on every read, so state set here is visible to anything else
        /// using NorenStores.orderEntryViewModel.
        /// </summary>
        public OrderEntryViewModel viewModel
        {
            get
            {
                return NorenStores.orderEntryViewModel;
            }
        }
        private void cbProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strOrderType = string.Empty;
            // The selection can be cleared to null; nothing is changed then.
            if (cbProduct.SelectedItem == null)
                return;
            strOrderType = cbProduct.SelectedItem.ToString();

            // Outside MCX, IsTotpEnabled is switched off on both price boxes. For MCX they keep
            // their current setting, and the MISSL case turns it back on for the price.
            if (viewModel.Exchange != "MCX")
            {
                txtPrice.IsTotpEnabled = false;
                txtTriggerPrice.IsTotpEnabled = false;
            }
            switch (strOrderType)
            {
                
                case Literals.BOProductCode:
                    {
                        txtPrice.IsEnabled = true;
                        txtTriggerPrice.IsEnabled = false;
                        viewModel.EnableDealorSLVisibility(false);
                        viewModel.OrderMarginEnabled = true;
                        viewModel.mktProtPerc = "-1";
                        break;
                    }
                case Literals.MISProductCode:
                    {
                        txtPrice.IsEnabled = false;
                        txtTriggerPrice.IsEnabled = false;
                        viewModel.EnableDealorSLVisibility(false);
                        viewModel.OrderMarginEnabled = true;
                        // Market protection is taken from DataValidator for the current scrip and
                        // this product, with the existing value passed in. Cases that don't call
                        // it set "-1".
                        viewModel.mktProtPerc =
                            DataValidator.GetMarketProtection(viewModel.CurrentScrip, Literals.MISProductCode, viewModel.mktProtPerc);
                        break;
                    }
                case Literals.NRMProductCode:
                    {
                        txtPrice.IsEnabled = true;
                        txtTriggerPrice.IsEnabled = true;
                        viewModel.EnableDealorSLVisibility(false);
                        viewModel.OrderMarginEnabled = true;
                        viewModel.mktProtPerc = "-1";
                        break;
                    }
                case Literals.NRIProductCode:
                    {
                        txtPrice.IsEnabled = false;
                        txtTriggerPrice.IsEnabled = true;
                        viewModel.EnableDealorSLVisibility(false);
                        viewModel.OrderMarginEnabled = true;
                        viewModel.mktProtPerc =
                            DataValidator.GetMarketProtection(viewModel.CurrentScrip, Literals.NRIProductCode, viewModel.mktProtPerc);
                        break;
                    }
                case Literals.MISSLProductCode:
                    {
                        txtPrice.IsEnabled = true;
                        txtTriggerPrice.IsEnabled = false;
                        viewModel.EnableDealorSLVisibility(true);
                        viewModel.OrderMarginEnabled = false;
                        viewModel.mktProtPerc = "-1";
                        txtPrice.IsTotpEnabled = true;
                        break;
                    }
                default:
                    {
                        viewModel.EnableDealorSLVisibility(false);
                        viewModel.OrderMarginEnabled = true;
                        viewModel.mktProtPerc = "-1";
                        break;
                    }
            }
            // Runs for every product, including the default case, so switching product always
            // clears any price entered earlier.
            viewModel.TriggerPrice = "-1";
            viewModel.Price = "-1";
        }

        private void cbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string type = string.Empty;
            if (cbType.SelectedItem == null)
                return;
            type = cbType.SelectedItem.ToString();
            // The chosen type becomes the symbol box's search key, narrowing later symbol lookups.
            dbSymbol.SetSearchKey(type);
        }
        private void rbBuy_Checked(object sender, RoutedEventArgs e)
        {
            viewModel.DealOrder(false, true);
        }
        private void rbSell_Checked(object sender, RoutedEventArgs e)
        {
            // The other button is cleared only when this one has keyboard focus; changes made in
            // code leave it as it is.
            if (rbSell.IsKeyboardFocused)
                rbBuy.IsChecked = false;
        }
        private void rbBuy_Checked_Product(object sender, RoutedEventArgs e)
        {
            if (rbBuy.IsKeyboardFocused)
                rbSell.IsChecked = false;
        }
        private void cmbProd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Recalculates only in pro mode when not in Blu modify mode.
            if (viewModel.IsPro && viewModel.IsBluModifyMode == false)
                viewModel.DealOrder(false, false);
        }
        private void txtNoOfOrderQty_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The typed value is added to the order's quantity; for example, ModifyOrderQty 100
            // and input 25 give modNewQty "125".
            if (viewModel.IsModifyMode && e.NewValue != null)
            {
                long lQty = GeneralConvertor.GetLongValue(e.NewValue.ToString());
                viewModel.modNewQty = (viewModel.ModifyOrderQty + lQty).ToString();
            }
        }
    }
}
