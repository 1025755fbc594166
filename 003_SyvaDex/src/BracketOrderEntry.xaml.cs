/*
 * Drives a bracket order entry form whose state lives in the one view model reached through
 * NorenStores.bracketOrderEntryViewModel. The constructor sets the side, hands this control to
 * that view model, binds it as DataContext and configures the symbol and client search boxes. The
 * order type combo then enables or disables the price fields for each type and resets submit
 * readiness, market protection and prices. The exchange combo resets the symbol box and limits its
 * search to the chosen exchange.
 */
using MilaBex;
using SyreVex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.CustomControls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BracketOrderEntry.xaml
    /// </summary>
    public sealed partial class BracketOrderEntry : UserControl
    {
        /// <summary>
        /// Set when the control is created, from the order entry window held in NorenStores.
        /// </summary>
        public WindowBase ParentWindow = NorenStores.NorenWindows.orderEntryWindow;

        // Bracket orders are entered on the NSE segment; the symbol starts there.
        private const string default_exchange = UFTConstants.ExchangeSegment.NSE;
        private const string allowed_exchange = UFTConstants.ExchangeSegment.NSE;

        /// <summary>
        /// Only BUY sets IsBuy to true; any other transType gives a sell form.
        /// </summary>
        public BracketOrderEntry(NorenConstants.TransType transType)
        {
            InitializeComponent();

            NorenStores.bracketOrderEntryViewModel.IsBuy = transType == NorenConstants.TransType.BUY;
            NorenStores.bracketOrderEntryViewModel.Symbol = default_exchange;

            // The view model receives this control before DataContext is assigned.
            NorenStores.bracketOrderEntryViewModel.LoadBOEControls(this);

            //Set Context
            DataContext = NorenStores.bracketOrderEntryViewModel;

            UTF_Price.Focus();

            //CustomControl setup
            SBSymbol.SetOkName(NorenStores.scripsDb);
            // The filter is first set to the view model's quote exchanges so that
            // SelectDefaultExchange picks from that list, then narrowed to NSE alone on the next
            // call.
            SBSymbol.SetExchangeFilter(NorenStores.bracketOrderEntryViewModel.QuoteExchanges);
            SBSymbol.SelectDefaultExchange();

            SBSymbol.SetExchangeFilter(new List<string> { allowed_exchange });
            // Passes the view model's OnWindowLoadedAC handler to the symbol box.
            SBSymbol.Callback(NorenStores.bracketOrderEntryViewModel.OnWindowLoadedAC);

            CBClient.SetOkName(NorenStores.clientsDb);
        }

        public BracketOrderEntryViewModel GetContext() => NorenStores.bracketOrderEntryViewModel;


        #region "ComboBox selection event"
        /// <summary>
        /// Returns early on a null selection. LMT enables only the limit price, MKT neither field,
        /// SL_LMT both, and SL_MKT only the trigger price; an unknown type leaves both fields as
        /// they were. Every known type clears submit readiness.
        /// </summary>
        private void CmOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strValue = string.Empty;
            if (cmOrderType.SelectedItem == null)
            {
                return;
            }
            strValue = cmOrderType.SelectedItem.ToString();

            switch (strValue)
            {
                case ComFunction.strLMT:
                    UTF_LmtPrice.IsEnabled = true;
                    UTF_TriPrice.IsEnabled = false;
                    GetContext().SetReadyToSubmit(false);
                    GetContext().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    GetContext().SetMktProt(false);
                    break;
                case ComFunction.strMKT:
                    UTF_LmtPrice.IsEnabled = false;
                    UTF_TriPrice.IsEnabled = false;
                    GetContext().SetReadyToSubmit(false);
                    // The protection percentage is recomputed from the current scrip, the order
                    // type and the existing percentage, and protection is switched on only for
                    // MKT.
                    GetContext().mktProtPerc = DataValidator.GetMarketProtection(GetContext().CurrentScrip, ComFunction.strMKT, GetContext().mktProtPerc);
                    GetContext().SetMktProt(true);
                    break;
                case ComFunction.strSL_LMT:
                    UTF_LmtPrice.IsEnabled = true;
                    UTF_TriPrice.IsEnabled = true;
                    GetContext().SetReadyToSubmit(false);
                    GetContext().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    GetContext().SetMktProt(false);
                    break;
                case ComFunction.strSL_MKT:
                    UTF_LmtPrice.IsEnabled = false;
                    UTF_TriPrice.IsEnabled = true;
                    GetContext().SetReadyToSubmit(false);
                    GetContext().mktProtPerc = DataValidator.GetMarketProtection(GetContext().CurrentScrip, ComFunction.strSL_MKT, GetContext().mktProtPerc);
                    GetContext().SetMktProt(false);
                    break;
                default:
                    GetContext().SetReadyToSubmit(false);
                    GetContext().mktProtPerc = DataValidator.DefaultMktProtPerc;
                    break;
            }

            // After any non-null selection, both TriggerPrice and Price are set to
            // DataValidator.DefaultMktProtPerc.
            GetContext().TriggerPrice = DataValidator.DefaultMktProtPerc;
            GetContext().Price = DataValidator.DefaultMktProtPerc;
        }



        /// <summary>
        /// A null selection returns early. Otherwise the watched scrip is reset before the filter
        /// is replaced with the selected exchange.
        /// </summary>
        private void CBExchCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strValue = string.Empty;
            if (CBExchange.SelectedItem == null)
            {
                return;
            }
            //When Prod is changed search List it need to be filtered
            SBSymbol.ResetWatchScrip();
            strValue = CBExchange.SelectedItem.ToString();
            SBSymbol.SetExchangeFilter(strValue);
        }
        #endregion

    }
}
