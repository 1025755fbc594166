/*
 * Drives a basket-order entry window whose state lives in one view model kept in NorenStores and
 * shared by every instance of the window. The constructor binds to that view model and wires two
 * search boxes, one for scrips and one for client codes. After that, selection-change handlers
 * reconfigure the scrip search box and push each change into the view model. The exchange and
 * order-type handlers coordinate through the view model's LastSelectedExch. OnShowWindow reads the
 * caller's argument array to choose how the form is filled, BeforeInvokeWindow can reroute the
 * opening through OpenWindow, and WindowClosing saves the chosen sender comp id.
 */
namespace SyvaDex
{
    using DevExpress.Xpf.Grid;
    using FontAwesome.Sharp;
    using Microsoft.Win32;
    using SyreVex;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using SyvaDex.CustomControls;
    using SyvaDex.UFT_Stores;


    /// <summary>
    /// Interaction logic for BluCreateBaksetWindow.xaml
    /// </summary>
    public sealed partial class BluCreateBaksetWindow : WindowBase
    {
        /// <summary>
        /// Set in the constructor to the NorenStores.bluCreateBasketViewModel instance, which many
        /// handlers below also reach directly through NorenStores.
        /// </summary>
        public BluCreateBasketViewModel viewModel;

        public BluCreateBaksetWindow()
        {
            InitializeComponent();
            // The view model lives in NorenStores and is shared by every instance of this window,
            // so it is created only on first open and its state carries over between openings.
            // SetWindow(this) points it at the current window before the window binds to it.
            if (NorenStores.bluCreateBasketViewModel == null)
            {
                NorenStores.bluCreateBasketViewModel = new BluCreateBasketViewModel();
            }
            NorenStores.bluCreateBasketViewModel.SetWindow(this);
            this.viewModel = NorenStores.bluCreateBasketViewModel;
            this.DataContext = this.viewModel;
            // The quantity box takes keyboard focus as soon as the window is built; OnShowWindow
            // later moves focus again through FocusPriceOrQtyForModify.
            cbqty.Focus();

            // The scrip search box gets its source store and then two exclusion lists: the view
            // model's ExcludedExchanges and a single-entry list built here.
            SBoxScrip.SetOkName(NorenStores.scripsDb);
            SBoxScrip.InitExcList(NorenStores.bluCreateBasketViewModel.ExcludedExchanges);
            SBoxScrip.InitExcList(new List<String> { UFTConstants.aggw });
            // The scrip picked in the search box becomes the form's scrip (the one the send reads).
            SBoxScrip.Callback(() => viewModel.SetScrip(SBoxScrip.GetSelectedItem()));

            // Choosing a client in this box runs OnClientSelected, which is where the account and
            // target sub ids follow the client.
            SBoxCpCode.SetOkName(NorenStores.clientsDb);
            SBoxCpCode.RegisterValueChangedAction(OnClientSelected);
        }

        /// <summary>
        /// Passed to OpenWindow in BeforeInvokeWindow as the key that names this window.
        /// </summary>
        public static string RoleKey { get { return "BluCreateBaksetWindow"; } }

        /// <summary>
        /// Clears the on-behalf-of text on every client change; when CheckNOE is true it rebuilds
        /// EnabledSubId for the new client and preselects its first entry, and an empty list leaves
        /// SelectedTargetSubId as it was; in every case SetAccount then runs with the current
        /// exchange and the new client code.
        /// </summary>
        void OnClientSelected()
        {

            string clientCode = SBoxCpCode.__getSelectedViewId();
            cbOnBehalfOf.Text = string.Empty;
            if (viewModel.CheckNOE == true)
            {
                viewModel.EnabledSubId = new System.Collections.ObjectModel.ObservableCollection<string>(NorenStores.userData.GetTargetSubIds(clientCode));
                if (viewModel.EnabledSubId.Count > 0)
                {
                    viewModel.SelectedTargetSubId = viewModel.EnabledSubId[0];
                }
            }
            viewModel.SetAccount(viewModel.Exchange, clientCode, (string)null);

        }

        /// <summary>
        /// Reconfigures the scrip search box for the chosen exchange in one of three ways: STIP2
        /// turns on any mode and filters by a user setting, MCX and NCDEX turn it off and filter by
        /// that exchange, and any other exchange does the same using its own name. Only switches
        /// among STIP2, MCX and NCDEX also move the current contract across.
        /// </summary>
        void cbexch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string selectedExch = string.Empty;
            MarketWatchItem scripItem = null;
            // Selections raised before the combo box has loaded return here, leaving the search
            // box and LastSelectedExch untouched.
            if ((sender as ComboBox).IsLoaded == false)
            {
                return;
            }


            if (cbexch.SelectedItem == null)
            {
                return;
            }

            selectedExch = cbexch.SelectedItem.ToString();
            // Example: with LastSelectedExch "MCX", picking "STIP2" sets IsAnyMode, switches the
            // search key, enables any mode, resets the watch scrip, applies the user-setting
            // filter and then replaces the form's scrip with the looked-up contract.
            if (selectedExch == "STIP2")
            {
                NorenStores.bluCreateBasketViewModel.IsAnyMode = true;
                // Coming from NCDEX or MCX into STIP2, the current contract is looked up again in
                // the new search mode and pushed into both the search box and the view model. The
                // early return skips the final assignment, so LastSelectedExch is set just before
                // it instead.
                if (viewModel.LastSelectedExch is "NCDEX" or "MCX")
                {

                    SBoxScrip.SetSearchKey(UFTConstants.aggh);
                    SBoxScrip.EnableAny(true);
                    SBoxScrip.ResetWatchScrip();
                    SBoxScrip.SetExchangeFilter(NorenStores.userData.GetUserSetting("min_bbarir5aZZor5"));
                    if (viewModel.LastSelectedExch == "NCDEX")
                    {
                        // From NCDEX the contract is found by its own exchange and trading symbol,
                        // and from MCX by its unique key's peer on MCX; whichever result comes
                        // back is given as is to both SetScrip calls.
                        scripItem = ScripsStore.GetByTradingSymbol(viewModel?.CurrentScrip?.Exchange, viewModel?.CurrentScrip?.ScripInfo.TradingSymbol);
                    }
                    else
                    {
                        scripItem = ScripsStore.GetPeerOnExch(viewModel?.CurrentScrip?.ScripInfo?.UniqueKey, "MCX");
                    }

                    SBoxScrip.SetScrip(scripItem, true);

                    viewModel.SetScrip(scripItem);
                    viewModel.LastSelectedExch = selectedExch;
                    return;
                }
                // Entering STIP2 from any other exchange only reconfigures the search box; the
                // view model's current scrip is not replaced.
                SBoxScrip.SetSearchKey(UFTConstants.aggh);
                SBoxScrip.EnableAny(true);
                SBoxScrip.ResetWatchScrip();
                SBoxScrip.SetExchangeFilter(NorenStores.userData.GetUserSetting("min_bbarir5aZZor5"));
            }
            else if (selectedExch == "MCX" || selectedExch == "NCDEX")
            {
                NorenStores.bluCreateBasketViewModel.IsAnyMode = false;
                SBoxScrip.SetSearchKey(UFTConstants.aggi);
                SBoxScrip.EnableAny(false);
                SBoxScrip.ResetWatchScrip();
                SBoxScrip.SetExchangeFilter(selectedExch);
                // Example: going from STIP2 to MCX looks up the current scrip's MCX peer by unique
                // key and sets it in both places, while arriving from an exchange outside these
                // three keeps the scrip unchanged.
                if (viewModel.LastSelectedExch == "NCDEX" || viewModel.LastSelectedExch == "MCX" || viewModel.LastSelectedExch == "STIP2")
                {
                    MarketWatchItem exchScrip = null;
                    exchScrip = ScripsStore.GetPeerOnExch(viewModel?.CurrentScrip?.ScripInfo.UniqueKey, selectedExch);

                    SBoxScrip.SetScrip(exchScrip, true);
                    viewModel.SetScrip(exchScrip);
                    viewModel.LastSelectedExch = selectedExch;
                }


            }
            else
            {
                // Every exchange other than STIP2, MCX and NCDEX uses its own name as the search
                // filter and leaves the current scrip alone.
                NorenStores.bluCreateBasketViewModel.IsAnyMode = false;
                SBoxScrip.SetSearchKey(UFTConstants.aggi);
                SBoxScrip.EnableAny(false);
                SBoxScrip.ResetWatchScrip();
                SBoxScrip.SetExchangeFilter(selectedExch);
            }

            viewModel.LastSelectedExch = selectedExch;
        }

        /// <summary>
        /// Only the exact text "Option" selects the option instrument type; any other non-null
        /// selection becomes Future.
        /// </summary>
        void cbinstType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            if (cbinstType.SelectedItem == null)
            {
                return;
            }

            if (cbinstType.SelectedItem.ToString() == "Option")
            {
                NorenStores.bluCreateBasketViewModel.SetInstrumentType(UFTConstants.xf.Option);
            }
            else
            {
                NorenStores.bluCreateBasketViewModel.SetInstrumentType(UFTConstants.xf.Future);
            }
        }

        /// <summary>
        /// Adjusts price-entry controls and market protection for the chosen order type, then
        /// resets the price. Outside BSE both choice columns are hidden first; on BSE they keep
        /// their previous visibility, which only MARKET PROTECTION changes here.
        /// </summary>
        void cborderType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string orderType = string.Empty;

            if (cborderType.SelectedItem == null)
            {
                return;
            }
            // cbPantype is shown again on every order-type change, so leaving MARKET PROTECTION
            // undoes the hide applied in that case.
            cbPantype.Visibility = Visibility.Visible;
            orderType = cborderType.SelectedItem.ToString();
            bool resetProtection = true;

            if (viewModel.Exchange != "BSE")
            {
                txt_OrdPrice.IsChoiceColumnVisible = false;
                TriggerPrice.IsChoiceColumnVisible = false;
            }

            // On STIP2, NCDEX and MCX, choosing LIMIT or MARKET leaves the current SetMarketProtection state
            // alone. SL types and unknown types always call SetMarketProtection(false), whatever the exchange.
            if (viewModel.LastSelectedExch == "STIP2" || viewModel.LastSelectedExch == "NCDEX" || viewModel.LastSelectedExch == "MCX")
            {
                resetProtection = false;
            }

            // The price box is enabled for LIMIT, SL-LIMIT and MARKET PROTECTION and disabled for
            // MARKET and SL-MARKET; an unlisted type leaves it as it was.
            switch (orderType)
            {
                case "LIMIT":
                    txt_OrdPrice.IsEnabled = true;
                    if (resetProtection == true)
                    {
                        viewModel.SetMarketProtection(false);
                    }
                    break;

                case "MARKET":
                    txt_OrdPrice.IsEnabled = false;
                    if (resetProtection == true)
                    {
                        viewModel.SetMarketProtection(false);
                    }
                    break;

                case "SL-LIMIT":
                    txt_OrdPrice.IsEnabled = true;
                    viewModel.SetMarketProtection(false);
                    break;

                case "SL-MARKET":
                    txt_OrdPrice.IsEnabled = false;
                    viewModel.SetMarketProtection(false);
                    break;

                // The only order type that turns market protection on; it also reveals both choice
                // columns and hides cbPantype.
                case "MARKET PROTECTION":
                    txt_OrdPrice.IsEnabled = true;
                    txt_OrdPrice.IsChoiceColumnVisible = true;
                    viewModel.SetMarketProtection(true);
                    TriggerPrice.IsChoiceColumnVisible = true;
                    cbPantype.Visibility = Visibility.Hidden;
                    break;

                default:
                    viewModel.SetMarketProtection(false);
                    break;
            }

            // The price is reset on every order-type change. LIMIT then calls SetPriceToLtp, so SetPriceToLtp must run
            // after this reset.
            NorenStores.bluCreateBasketViewModel.Price = UFTConstants.aggz;
            // Only LIMIT refills the price from the last traded price; every other type keeps the
            // reset value.
            if (orderType == "LIMIT")
            {
                viewModel.SetPriceToLtp();
            }

        }

        /// <summary>
        /// Rebuilds the target sub id list for the selected client whenever cbPantype is checked.
        /// The existing list and the on-behalf-of text are cleared first, so with no client
        /// selected the method returns with both left empty.
        /// </summary>
        void cbPantype_Checked(object sender, RoutedEventArgs e)
        {
            string clientCode = SBoxCpCode.__getSelectedViewId();
            if (viewModel.EnabledSubId.Count > 0)
            {
                viewModel.EnabledSubId.Clear();
            }
            cbOnBehalfOf.Text = string.Empty;
            if (string.IsNullOrEmpty(clientCode))
            {
                return;
            }
            // A new collection replaces the cleared one, and the first sub id, if there is any,
            // becomes the selection.
            viewModel.EnabledSubId = new System.Collections.ObjectModel.ObservableCollection<string>(NorenStores.userData.GetTargetSubIds(clientCode));
            if (viewModel.EnabledSubId.Count > 0)
            {
                viewModel.SelectedTargetSubId = viewModel.EnabledSubId[0];
            }
        }

        /// <summary>
        /// Double-clicking a row in the basket grid loads the selected basket into the form.
        /// </summary>
        void basketView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            NorenStores.bluCreateBasketViewModel.FillFromSelectedBasket();
        }

        /// <summary>
        /// Changing the basket selection reloads the basket list, the same call the refresh button
        /// makes.
        /// </summary>
        void cbBasket_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            NorenStores.bluCreateBasketViewModel.RefreshBaskets();
        }

        /// <summary>
        /// Points the scrip search at the user setting named by the selected text. Unlike the
        /// exchange handler, it leaves EnableAny and IsAnyMode as they were.
        /// </summary>
        void cbsValan_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string valan = string.Empty;
            if (cbsValan.SelectedItem == null)
            {
                return;
            }

            SBoxScrip.SetSearchKey(UFTConstants.aggh);
            SBoxScrip.ResetWatchScrip();
            valan = cbsValan.SelectedItem.ToString();
            SBoxScrip.SetExchangeFilter(NorenStores.userData.GetUserSetting(valan));
        }

        /// <summary>
        /// Fills the form for this opening from h, or from the selected market-watch item when h is
        /// null or empty. A non-empty h must hold a source object in h[0] and text that bool.Parse
        /// accepts in h[1]. An optional non-null h[2] must parse the same way and sets
        /// keepTransType. Each source type below has its own reset and fill path.
        /// </summary>
        public override void OnShowWindow(object[] h)
        {
            base.OnShowWindow(h);
            bool isBuy;
            BluBookItem bookItem;
            MarketWatchItem fallbackScrip, activeScrip;
            object source;
            bool keepTransType = false;


            // With no arguments the form is reset and, if a market-watch item is selected, filled
            // from it as a buy; with nothing selected it stays reset.
            if (h == null || (h != null && h.Length == 0))
            {
                NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: true);
                activeScrip = UFT_Helper.GetSelMwItem(false);
                if (activeScrip != null)
                {
                    // isOption is true only when the scrip's OptionType equals UFTConstants.aggu;
                    // the same test sets isOption on every path below except the sub-line one.
                    if (activeScrip?.ScripInfo?.OptionType == UFTConstants.aggu)
                    {
                        NorenStores.bluCreateBasketViewModel.FillFromScrip(activeScrip, isBuy: true, isOption: true);
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.FillFromScrip(activeScrip, isBuy: true, isOption: false);
                    }
                }
            }
            else
            {
                source = h[0];
                isBuy = bool.Parse(h[1].ToString());
                bookItem = null;
                if (h != null && h.Length > 2 && h[2] != null)
                {
                    keepTransType = bool.Parse(h[2].ToString());
                }

                // A market-watch row resets the form and fills it from that scrip with the
                // caller's isBuy.
                if (source is MarketWatchItem marketItem)
                {
                    if (marketItem != null)
                    {
                        NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: true);
                        if (marketItem?.ScripInfo?.OptionType == UFTConstants.aggu)
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromScrip(marketItem, isBuy, isOption: true);
                        }
                        else
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromScrip(marketItem, isBuy, isOption: false);
                        }
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.ClearScrip(true);
                    }
                }
                else if (source is BluBookItem basketItem)
                {
                    if (basketItem != null)
                    {
                        // The item's own side: buy when TransType equals UFTConstants.aggk,
                        // otherwise sell.
                        var isBuyTrans = basketItem.TransType == UFTConstants.aggk ? true : false;
                        // With keepTransType, the side comes from the item's own TransType and the
                        // isBuy argument is ignored. This is also the only path that calls ResetForm
                        // with isRevise false.
                        if (keepTransType == true)
                        {
                            NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: false);
                            NorenStores.bluCreateBasketViewModel.FillFromBasket(basketItem, isBuyTrans);
                        }
                        else
                        {
                            NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: true);
                            if (basketItem.ScripInfo?.ScripInfo?.OptionType == UFTConstants.aggu)
                            {
                                NorenStores.bluCreateBasketViewModel.FillFromBasket(basketItem, isBuy, isOption: true);
                            }
                            else
                            {
                                NorenStores.bluCreateBasketViewModel.FillFromBasket(basketItem, isBuy, isOption: false);
                            }
                        }
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.SetSide(isBuy ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                    }
                }
                else if (source is UFT_Stores.LineBookItem lineItem)
                {
                    // A line item is looked up in bluStore by its BasketOrdId, and the form is
                    // reset before the result is checked, so a failed lookup leaves a reset form
                    // with only the side set.
                    bookItem = NorenStores.bluStore.GetBluBkLines(lineItem.BasketOrdId);
                    NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: true);
                    if (bookItem != null)
                    {
                        if (bookItem.ScripInfo?.ScripInfo?.OptionType == UFTConstants.aggu)
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromBasket(bookItem, isBuy, isOption: true);
                        }
                        else
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromBasket(bookItem, isBuy, isOption: false);
                        }
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.SetSide(isBuy ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                    }
                }
                else if (source is UFT_Stores.BluSubLineItem subLineItem)
                {
                    // Unlike the other paths, the sub-line path does not call ResetForm and always
                    // passes isOption false.
                    bookItem = NorenStores.bluStore.GetBluBkLines(subLineItem.BasketOrdId);
                    if (bookItem != null)
                    {
                        NorenStores.bluCreateBasketViewModel.FillFromBasket(bookItem, isBuy, isOption: false);
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.SetSide(isBuy ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                    }
                }
                else
                {
                    // Any other source type falls back to the selected market-watch item, like the
                    // no-argument path but with the caller's isBuy.
                    fallbackScrip = UFT_Helper.GetSelMwItem(false);
                    NorenStores.bluCreateBasketViewModel.ResetForm(isRevise: true);
                    if (fallbackScrip != null)
                    {
                        if (fallbackScrip?.ScripInfo?.OptionType == UFTConstants.aggu)
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromScrip(fallbackScrip, isBuy, isOption: true);
                        }
                        else
                        {
                            NorenStores.bluCreateBasketViewModel.FillFromScrip(fallbackScrip, isBuy, isOption: false);
                        }
                    }
                    else
                    {
                        NorenStores.bluCreateBasketViewModel.SetSide(isBuy ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                    }
                }
            }

            // Runs after every path, so focus lands on the price or quantity box once the form
            // holds its new values.
            DataValidator.FocusPriceOrQtyForModify(txt_OrdPrice, cbqty, this);
        }

        /// <summary>
        /// When the first argument is a market-watch item whose OptionType equals
        /// UFTConstants.aggu, the same arguments are passed to OpenWindow under RoleKey and false
        /// is returned; in every other case the base class decides.
        /// </summary>
        public override bool BeforeInvokeWindow(object[] h)
        {
            if (h != null && h.Length > 0)
            {
                MarketWatchItem scrip = h[0] as MarketWatchItem;
                if (scrip != null && scrip.ScripInfo.OptionType == UFTConstants.aggu)
                {
                    NorenStores.uft_GCommands.OpenWindow(RoleKey, h);
                    return false;
                }
            }

            return base.BeforeInvokeWindow(h);
        }

        /// <summary>
        /// After the base closing logic, SelectedSenderCompId is written to the settings store
        /// under UFTConstants.abev, with an empty string as the third argument.
        /// </summary>
        public override void WindowClosing()
        {
            base.WindowClosing();

            NorenStores.settingsStore.SetValue(UFTConstants.abev, this.viewModel.SelectedSenderCompId, string.Empty);
        }

        void RefreshBasket_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NorenStores.bluCreateBasketViewModel.RefreshBaskets();
        }

        /// <summary>
        /// Checked can fire during InitializeComponent, before the constructor assigns viewModel,
        /// so a null view model is skipped.
        /// </summary>
        void chkMultiline_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (viewModel == null)
            {
                return;
            }

            this.viewModel.IsMultilineEnabled = true;
        }

        /// <summary>
        /// Unchecking also clears CheckMultiline, which checking never sets.
        /// </summary>
        void chkMultiline_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (viewModel == null)
            {
                return;
            }
            viewModel.IsMultilineEnabled = false;
            viewModel.CheckMultiline = false;
        }

        /// <summary>
        /// The window is dragged by its header unless the right button is pressed. DragMove throws
        /// InvalidOperationException when the left button is not down, and the empty catch absorbs
        /// it.
        /// </summary>
        void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shift+Tab in the editable on-behalf-of box moves focus to the left through the
        /// dispatcher, after the current input is processed. Marking the key handled stops the
        /// default Shift+Tab traversal.
        /// </summary>
        void cbOnBehalfOf_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift && cbOnBehalfOf.IsEditable == true)
            {
                if (cbOnBehalfOf is UIElement focusTarget)
                {
                    this.Dispatcher.BeginInvoke(() => focusTarget.MoveFocus(new TraversalRequest(FocusNavigationDirection.Left)));
                }

                e.Handled = true;
            }
        }
    }
}
