/*
 * Order-entry panel for cover orders. Every instance binds to the single view model kept in
 * NorenStores, so instances share state. The constructor prepares that model and the scrip and
 * client search boxes. The search box is limited to the NFO exchange. The selection handlers then
 * change which price fields can be edited and the market-protection settings, based on the chosen
 * order type and product.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
 
using SyvaDex.CustomControls;

namespace SyvaDex
{
    public sealed partial class CoverOrderEntry : UserControl
    {
        /// <summary>
        /// Set from the shared store when the control is constructed, so it refers to whatever
        /// orderEntryWindow holds at that time.
        /// </summary>
        public SyreVex.WindowBase Owner = NorenStores.NorenWindows.orderEntryWindow;
        public CoverOrderEntry(MilaBex.NorenConstants.TransType sendType)
        {
            InitializeComponent();
            // The shared model receives direction, a default symbol and a back-reference to this
            // view before it becomes the DataContext.
            this.model().IsBuy = sendType == MilaBex.NorenConstants.TransType.BUY;
            this.model().Symbol = "SBIN-EQ";
            this.model().SetView(this);
            this.DataContext = this.model();

            txtQty.Focus();
            scmScrips.SetOkName(NorenStores.scripsDb);
            // Scrip picks from the search box are passed to the model's UpdateSelectedScrip.
            scmScrips.Callback(this.model().UpdateSelectedScrip);
            scmScrips.SearchExchanges();
            scmScrips.SetExchangeFilter(new List<string>() {"NFO"});
            clmClients.SetOkName(NorenStores.clientsDb);
        }
        /// <summary>
        /// Returns the shared store instance on each call rather than a per-control model.
        /// </summary>
        public CoverOrderEntryViewModel model() { return NorenStores.coverOrderEntryViewModel; }
        /// <summary>
        /// Reads the order type from cmbOrderType. LIMIT and SL_LIMIT allow a price entry, and
        /// SL_LIMIT and SL_MARKET allow a trigger entry. MARKET and SL_MARKET compute market
        /// protection from the current scrip, but only MARKET shows that field. An unrecognised
        /// type leaves the field states as they were and resets only protection.
        /// </summary>
        private void ddlProductType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string orderType = string.Empty;
            if (cmbOrderType.SelectedItem == null)
                return;

            orderType = cmbOrderType.SelectedItem.ToString();
            switch (orderType)
            {
                case MilaBex.NorenConstants.OrderType.LIMIT:
                    txtPrice.IsEnabled = true;
                    txtTrigPrice.IsEnabled = false;
                    model().SetBracketVisibility(false);
                    model().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    model().setMktPercVisibility(false);
                    break;
                case MilaBex.NorenConstants.OrderType.MARKET:
                    txtPrice.IsEnabled = false;
                    txtTrigPrice.IsEnabled = false;
                    model().SetBracketVisibility(false);
					model().mktProtPerc = DataValidator.GetMarketProtection(model().CurrentScrip, MilaBex.NorenConstants.OrderType.MARKET, model().mktProtPerc);
                    model().setMktPercVisibility(true);
                    break;
                case MilaBex.NorenConstants.OrderType.SL_LIMIT:
                    txtPrice.IsEnabled = true;
                    txtTrigPrice.IsEnabled = true;
                    model().SetBracketVisibility(false);
                    model().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    model().setMktPercVisibility(false);
                    break;
                case MilaBex.NorenConstants.OrderType.SL_MARKET:
                    txtPrice.IsEnabled = false;
                    txtTrigPrice.IsEnabled = true;
                    model().SetBracketVisibility(false);
					model().mktProtPerc = DataValidator.GetMarketProtection(model().CurrentScrip, MilaBex.NorenConstants.OrderType.SL_MARKET, model().mktProtPerc);
                    model().setMktPercVisibility(false);
                    break;
                default:
                    model().SetBracketVisibility(false);
                    model().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    break;
            }
            // Runs after every order-type change, so Price and TriggerPrice are reset whichever
            // branch was taken.
            model().TriggerPrice = DataValidator.DefaultMktProtPerc;
            model().Price = DataValidator.DefaultMktProtPerc;
        }
        /// <summary>
        /// The watched scrip is reset before the search box is told which product was chosen.
        /// </summary>
        private void cmbOrderProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbOrderProduct.SelectedItem == null)
                return;

            scmScrips.ResetWatchScrip();
            string strProduct = cmbOrderProduct.SelectedItem.ToString();
            scmScrips.OnProductTypeChosenTask(strProduct);
        }
    }
}
