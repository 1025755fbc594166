/*
 * Hosts the basket order entry window. The constructor puts a new shared basket view model in
 * NorenStores, binds it as DataContext and embeds an AddScripControl whose exchange and Enter-key
 * callbacks feed that same view model. Before the window opens, option scrips can be refused; when
 * it shows, the current scrip is resolved from the passed item, trade types are loaded and grid
 * columns are switched by basket kind. The static RemapPosition and RemapHoldings turn positions
 * or holdings into checked market orders and load them into the view model, creating the window
 * first when none exists. A saved grid layout is restored once, on the first show after
 * construction.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using static MilaBex.NorenConstants;
using SyreVex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.UFT_Stores;
using SyvaDex.UTF_Helper;

namespace SyvaDex
{
    public sealed partial class BasketOrderWindow : WindowBase
    {
        /// <summary>
        /// Built and configured in the constructor, then added to pnlAddscripContainer; it is the
        /// window's only scrip entry control.
        /// </summary>
        public AddScripControl addscripCtrl;

        public BasketOrderWindow()
        {
            InitializeComponent();
            _ = new WindowResizer(this, grdTop);

            // Each construction replaces the shared view model, so anything holding the previous
            // instance no longer sees this window's state.
            NorenStores.basketOrderViewModel = new BasketOrderViewModel();
            DataContext = NorenStores.basketOrderViewModel;
            // Init must run before the client box and AddScripControl are wired, because
            // both take callbacks from this same view model instance.
            NorenStores.basketOrderViewModel.Init(this);

            clientSearchBox.SetOkName(NorenStores.clientsDb);
            clientSearchBox.SetFilterCallback(NorenStores.basketOrderViewModel.FilterClients);

            // Configured for basket use: the symbol combo and currency tab are hidden,
            // add-to-basket is shown, exchange changes go to RefreshExchange and Enter adds the
            // entered scrip through AddScritToBasket.
            addscripCtrl = new AddScripControl(normalMode: true);
            addscripCtrl.ShowcbSymCombo(false);
            addscripCtrl.showCurrencyTabControl(false);
            addscripCtrl.SetAddToBaskVisible();
            addscripCtrl.SetSelectScripText_Invisible();
            addscripCtrl.SetContextMenuVisible(true);
            addscripCtrl.BindOnExchangeChanged(NorenStores.basketOrderViewModel.RefreshExchange);
            addscripCtrl.SetOnKeyEnterFn(NorenStores.basketOrderViewModel.AddScritToBasket);
            addscripCtrl.AddTouchlineRestriction(false);
            pnlAddscripContainer.Children.Add(addscripCtrl);

            string FilePath = Path.Combine(UFTConstants.aavf, "Layout_BasketOrder.bin");

            // True here means a saved layout exists and should be restored; View_GridLayoutChanged
            // applies it once and then clears the flag.
            bSkipRestore = File.Exists(FilePath);

            // The grid is registered under the same key as the layout file name, so the file on
            // disk and the registration refer to one layout.
            LayoutManager.Register("Layout_BasketOrder", grdBasket);

        }


        #region Events 

        /// <summary>
        /// Sets which price fields can be edited for the chosen price type and resets the prices;
        /// for CO/BO baskets it also calls UpdateTrialState, with true only for MKT.
        /// </summary>
        private void OnOrderTypChange(object sender, SelectionChangedEventArgs e)
        {
            if (cbOrderType.SelectedItem == null)
                return;
            var sel_item = cbOrderType.SelectedItem.ToString();

            // LIMIT keeps the price editable and resets market protection to zero, because
            // protection is only computed for MKT and SLM.
            if (sel_item == nameof(NorenConstants.PriceType.LIMIT))
            {
                tbPrice.IsEnabled = true;
                tbMktProt.IsEnabled = false;
                NorenStores.basketOrderViewModel.mktProtPerc = DataConstants.StrZero;

                if (NorenStores.basketOrderViewModel.IsCOBOBasket)
                    NorenStores.basketOrderViewModel.UpdateTrialState(false);
            }
            else if (sel_item == nameof(NorenConstants.PriceType.MKT))
            {
                tbPrice.IsEnabled = false;
                tbMktProt.IsEnabled = false;
                // Market protection is taken from DataValidator for the current scrip and passes
                // in the existing value; SLM below follows the same path.
                NorenStores.basketOrderViewModel.mktProtPerc =
                    DataValidator.GetMarketProtection(NorenStores.basketOrderViewModel.CurrentScrip,
                    nameof(NorenConstants.PriceType.MKT), NorenStores.basketOrderViewModel.mktProtPerc);
                if (NorenStores.basketOrderViewModel.IsCOBOBasket)
                    NorenStores.basketOrderViewModel.UpdateTrialState(true);
            }
            else if (sel_item == nameof(NorenConstants.PriceType.SL_LIMIT))
            {
                tbPrice.IsEnabled = true;
                tbMktProt.IsEnabled = true;
                NorenStores.basketOrderViewModel.mktProtPerc = DataConstants.StrZero;
                if (NorenStores.basketOrderViewModel.IsCOBOBasket)
                    NorenStores.basketOrderViewModel.UpdateTrialState(false);
            }
            else if (sel_item == nameof(NorenConstants.PriceType.SLM))
            {
                tbPrice.IsEnabled = false;
                tbMktProt.IsEnabled = true;
                NorenStores.basketOrderViewModel.mktProtPerc =
                    DataValidator.GetMarketProtection(NorenStores.basketOrderViewModel.CurrentScrip,
                    nameof(NorenConstants.PriceType.SLM), NorenStores.basketOrderViewModel.mktProtPerc);
                if (NorenStores.basketOrderViewModel.IsCOBOBasket)
                    NorenStores.basketOrderViewModel.UpdateTrialState(false);
            }
            else
            {
                // Any price type outside the four known ones only resets the protection and leaves
                // the enabled state of the fields unchanged.
                NorenStores.basketOrderViewModel.mktProtPerc = DataConstants.StrZero;
            }

            // Runs on every type change, so switching type always clears the trigger and zeroes
            // the price, whatever was typed before.
            NorenStores.basketOrderViewModel.TriggerPrice = string.Empty;
            NorenStores.basketOrderViewModel.Price = DataConstants.StrZero;
        }

        private void OnWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 selects the trade type equal to B and F2 the one equal to S, searched in the
            // loaded TransTypes list.
            if (e.Key == Key.F1)
                NorenStores.basketOrderViewModel.SelectedTransType =
                    NorenStores.basketOrderViewModel.TransTypes.Find(item => item == DataConstants.B);
            if (e.Key == Key.F2)
                NorenStores.basketOrderViewModel.SelectedTransType =
                    NorenStores.basketOrderViewModel.TransTypes.Find(item => item == DataConstants.S);
        }

        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Deletes whatever the view model has selected; the clicked row in e is not used.
            NorenStores.basketOrderViewModel.DeleteSelectedItems();
        }

        /// <summary>
        /// Toggles a row's check box on a mouse click, but only for a cell in the first visible
        /// column; clicks on headers or other columns return early.
        /// </summary>
        private void WindowStart(object sender, MouseButtonEventArgs e)
        {
            var row = ((sender as UFT_DataGrid).View as UFT_DgTableView).
                CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);
            if (row.HitTest != TableViewHitTest.RowCell)
                return;

            if (row.Column.ActualVisibleIndex != 0) return;

            var item = (sender as UFT_DataGrid).GetRow(row.RowHandle) as BasketItemData;
            if (item != null && NorenStores.basketOrderViewModel.IsCOBOBasket)
            {
                // For CO/BO baskets the view model decides through GetCheckState whether this item
                // may be toggled at all; normal baskets always toggle.
                if (NorenStores.basketOrderViewModel.GetCheckState(item))
                    item.CheckState = !item.CheckState;
            }
            else if (item != null)
            {
                item.CheckState = !item.CheckState;
            }
        }

        public override bool BeforeInvokeWindow(object[] lstParams)
        {
            if (lstParams != null && lstParams.Length != 0)
            {
                // A null first argument is replaced in place with the selected market watch item,
                // so later steps see a real item.
                if (lstParams[0] == null)
                    lstParams[0] = UFT_Helper.GetSelMwItem(false);
                if (lstParams[0] is UFT_Stores.MarketWatchItem sif && sif.ScripInfo.OptionType ==
                    nameof(FOInstrunmentType.OPT))
                {
                    // For option scrips, an enabled QUERYLOGFORM role stops the window from
                    // opening and shows the floating log; without that role only a notice is
                    // logged and opening continues.
                    if (UFT_Helper.IsRoleEnabled(NorenStores.QUERYLOGFORM))
                    {
                        NotifyManager.NotifyLog(nameof(NotificationMessage.OPTIONS_NOT_ALLOWED), false);
                        UFT_Invoker.InvokeWindow_FloatLog();
                        return false;
                    }
                    else
                    {
                        NotifyManager.NotifyLog(nameof(NotificationMessage.OPTIONS_NOT_ALLOWED_BUT_OK), false);
                    }
                }
            }
            return base.BeforeInvokeWindow(lstParams);
        }

        public override void OnShowWindow(object[] lstParams)
        {
            base.OnShowWindow(lstParams);
            // With IsTransactionShort the basket is shown straight away and no scrip is taken from
            // the arguments.
            if (UFTConfig.IsTransactionShort)
            {
                NorenStores.basketOrderViewModel.ShowBasket();
            }
            else if (lstParams != null && lstParams.Length != 0)
            {
                var firstParam = lstParams[0];
                SyvaDex.UFT_Stores.MarketWatchItem? ObjMWItem = null;

                if (firstParam is SyvaDex.UFT_Stores.PositionsItem posItem)
                {
                    // BCD positions are looked up by unique key, with the exchange taken from
                    // the user's default segments when the segment is mapped and NSE otherwise.
                    if (posItem.ExchSeg.Equals(nameof(NorenConstants.rmsexchanges.BCD)))
                    {
                        if (NorenStores.userData.DefaultExchSegs != null && NorenStores.userData.DefaultExchSegs.ContainsKey(posItem.ExchSeg))
                        {
                            string exch = NorenStores.userData.GetInteropExchange(posItem.ExchSeg);
                            ObjMWItem = ScripsStore.GetPeerOnExch(posItem.UniqueKey, exch);
                        }
                        else
                        {
                            ObjMWItem = ScripsStore.GetPeerOnExch(posItem.UniqueKey, DataConstants.Nse);
                        }
                    }
                    else
                    {
                        // Non-BCD positions are found by exchange segment plus trading symbol.
                        ObjMWItem = ScripsStore.GetByTradingSymbol(posItem.ExchSeg, posItem.TradingSymbol);
                    }
                    NorenStores.basketOrderViewModel.SetCurrentScrip(ObjMWItem);
                }
                else
                {
                    // Any argument that is not a MarketWatchItem reaches SetCurrentScrip as null.
                    NorenStores.basketOrderViewModel.SetCurrentScrip(lstParams[0] as SyvaDex.UFT_Stores.MarketWatchItem);
                }
            }
            NorenStores.basketOrderViewModel.LoadTransTypes();
            // The exchange combo is cleared on each show.
            cbExchange.SelectedIndex = -1;

            if (NorenStores.basketOrderViewModel != null)
            {
                NorenStores.basketOrderViewModel.IsBasketMarginVisible = NorenStores.userData.IsBasketMarginVisible;
            }

            var dc = NorenStores.basketOrderViewModel;
            // The client filter needs both an exchange and a trade type, so it is skipped until
            // both are set.
            if (dc != null && !string.IsNullOrEmpty(dc.Exchange) && !string.IsNullOrEmpty(dc.SelectedTransType))
            {
                clientSearchBox.ApplyFilter(dc.Exchange, dc.SelectedTransType);
            }
            // Layout is restored before ChangeLayoutBasedOnType, so the basket kind decides the
            // final column visibility.
            View_GridLayoutChanged();
            ChangeLayoutBasedOnType();
        }

        /// <summary>
        /// Shows level, trigger and axis columns only for CO/BO baskets, BO quantity only for BO
        /// baskets, and product and profit only for normal baskets.
        /// </summary>
        private void ChangeLayoutBasedOnType()
        {
            levelCol.Visible = NorenStores.basketOrderViewModel.IsCOBOBasket;
            // Each column's chooser entry follows its Visible value, so a hidden column cannot be
            // brought back from the column chooser.
            levelCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsCOBOBasket;
            triggerCol.Visible = NorenStores.basketOrderViewModel.IsCOBOBasket;
            triggerCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsCOBOBasket;
            boquantityCol.Visible = NorenStores.basketOrderViewModel.IsBOBasket;
            boquantityCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsBOBasket;
            axisCurrentCol.Visible = NorenStores.basketOrderViewModel.IsCOBOBasket;
            axisCurrentCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsCOBOBasket;

            productCol.Visible = NorenStores.basketOrderViewModel.IsNormalBasket;
            productCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsNormalBasket;
            profitCol.Visible = NorenStores.basketOrderViewModel.IsNormalBasket;
            profitCol.ShowInColumnChooser = NorenStores.basketOrderViewModel.IsNormalBasket;
        }


        public override void WindowClosing()
        {
            // Selections in market watch and positions are cleared on close; the null-conditional
            // calls skip any view model that does not exist.
            NorenStores.mktWatchViewModel?.SelectedItems?.Clear();
            NorenStores.positionsViewModel?.SelectedPositionItems?.Clear();
            NorenStores.mktWatchViewModel?.SelectedItemsCard?.Clear();
            base.WindowClosing();
            NorenStores.basketOrderViewModel.WindowClosing(true);
        }

        public void View_GridLayoutChanged()
        {
            // Runs only while a saved layout is pending from construction, so a window instance
            // restores its layout at most once.
            if (!bSkipRestore)
                return;
            string FilePath = Path.Combine(UFTConstants.aavf, $"Layout_BasketOrder.bin");
            LayoutManager.RestoreFromBackUpFile(FilePath);
            bSkipRestore = false;
        }

        #endregion

        #region Internal methods
        /// <summary>
        /// Builds a basket of closing market orders from open positions, one side opposite to the
        /// net quantity, and loads it into the basket view model.
        /// </summary>
        internal static void RemapPosition(List<PositionsItem>? lstPosition)
        {
            if (lstPosition == null || lstPosition.Count == 0) return;
            var list = new List<BasketItemData>();

            foreach (var item in lstPosition)
            {
                if(item.mwItem == null)
                {
                    UFT_Helper.ShowLogMessage($"Skipping position {item.ExchSeg} {item.TradingSymbol} as Scrip not found", string.Empty, NorenConstants.LogMsgType.UserError);
                    continue;
                }

                var sif = item.mwItem.ScripInfo;

                // MARGIN and CNC products are skipped, compared in their local DB form as returned
                // by ConvertProduct; flat positions with zero net quantity are skipped as well.
                if (item.Product == ExchProd_Data.ConvertProduct("MARGIN", NorenConstants.UFTDataForm.LocalDB))
                    continue;
                if (item.Product == ExchProd_Data.ConvertProduct("CNC", NorenConstants.UFTDataForm.LocalDB))
                    continue;
                if (item.NetQty == 0) continue;

                bool isPro = false;

                // Accounts in the unsubscribed-clients list are sent as Pro and known client ids
                // as Cli; any other account is logged and skipped.
                if (NorenStores.entityStore.GetUnsubscribedClients().Contains(item.AcctId))
                {
                    isPro = true;
                }
                else if(NorenStores.entityStore.ClientIdExist(item.AcctId))
                {
                    isPro = false;
                }
                else
                {
                    UFT_Helper.ShowLogMessage($"Skipping position {item.ExchSeg} {item.TradingSymbol} as account type not found", string.Empty, NorenConstants.LogMsgType.UserError);
                    continue;
                }

      
                var bkt = new BasketItemData
                {
                    mwScripInfo = item.mwItem,
                    TransType = item.NetQty > 0 ? DataConstants.S : DataConstants.B,
                    CustFirm = isPro ? DataConstants.Pro : DataConstants.Cli,
                    AccountId = item.AcctId,
                    Product = item.Product,
                    PriceType = DataConstants.PriceType_MKT,
                    OrdDuration = DataConstants.Day,
                    TriggerPrice = 0,
                    DiscQty = 0,
                    Remarks = "Position To Basket",
                    Group = UFT_Helper.GetBasketGroupName(item.ExchSeg, item.Product),
                    CheckState = true,
                    MktProtPerc = 0,
                };
                
                // The display quantity is derived from the scrip's freeze quantity; zero means no
                // limit, so for example a net of 1800 against a limit of 900 goes to OrdSlicer,
                // while 600 or a zero limit stays one item.
                var dispQty = UFT_Convertor.GetDisplayQty(item.mwItem.FreezQty, sif);
                var allQty = Math.Abs(item.NetQty);
                if (dispQty == 0 || allQty <= dispQty)
                {
                    bkt.QtyToFill = allQty;
                    list.Add(bkt);
                }
                else
                {
                    bkt.QtyToFill = allQty;
                    var items = UFT_Stores.OrdSlicer.SliceBasketItem(bkt);
                    foreach (var it in items)
                    {
                        list.Add(it);
                    }
                }
            }
            if (list.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, StaticStrings.NZ_SO_POSITIONS_AVAILABLE, StaticStrings.NM_BASKET_ORDER, NorenConstants.IconType.Error);
                return;
            }

            // LoadBaskets needs the view model, which the window constructor creates, so the
            // window is built first when none exists.
            if (NorenStores.NorenWindows.basketOrderWindow == null)
            {
                NorenStores.NorenWindows.basketOrderWindow = new BasketOrderWindow();
            }
            NorenStores.basketOrderViewModel.LoadBaskets(list);
        }

        /// <summary>
        /// Builds a basket of sell market orders for whole holdings, with no product filter and no
        /// slicing by freeze quantity.
        /// </summary>
        internal static void RemapHoldings(System.Collections.ObjectModel.ObservableCollection<HoldingsItem> lstHoldings)
        {
            var list = new List<BasketItemData>();

            foreach (var item in lstHoldings)
            {
                var bkt = new BasketItemData();
                // When a holding has no NSE scrip, the BSE scrip is used; with neither, the
                // holding is logged and skipped.
                bkt.mwScripInfo = item.NSEmwItem;
                // Take NSE as primary exchange
                if (bkt.mwScripInfo == null)
                {
                    bkt.mwScripInfo = item.BSEmwItem;
                    if (bkt.mwScripInfo == null)
                    {
                        UFT_Helper.ShowLogMessage($"Skipping holding {item.ExchSegs} {item.Tokens} as Scrip not found", string.Empty, NorenConstants.LogMsgType.UserError);
                        continue;
                    }
                }
                var sif = bkt.mwScripInfo.ScripInfo;

                if (item.TotalQty == 0) continue;

                bool isPro = false;

                if (NorenStores.entityStore.GetUnsubscribedClients().Contains(item.AcctId))
                {
                    isPro = true;
                }
                else if(NorenStores.entityStore.ClientIdExist(item.AcctId))
                {
                    isPro = false;
                }
                else
                {
                    UFT_Helper.ShowLogMessage($"Skipping holding {item.ExchSegs} {item.Tokens} as account type not found", string.Empty, NorenConstants.LogMsgType.UserError);
                    continue;
                }

                bkt.TransType = DataConstants.S;
                bkt.CustFirm = isPro ? DataConstants.Pro : DataConstants.Cli;
                bkt.AccountId = item.AcctId;
                bkt.Product = item.Product;
                bkt.PriceType = DataConstants.PriceType_MKT;
                bkt.OrdDuration = DataConstants.Day;
                // The holding's total quantity is cast to long and made positive before it is used
                // as the quantity to fill.
                bkt.QtyToFill = Math.Abs((long)item.TotalQty);
                bkt.TriggerPrice = 0;
                bkt.DiscQty = 0;
                bkt.Remarks = "Holdings To Basket";
                // The group is named from the exchange of the scrip chosen above, so NSE and BSE
                // holdings can land in different groups.
                bkt.Group = UFT_Helper.GetBasketGroupName(bkt.mwScripInfo?.Exchange, bkt.Product);
                bkt.CheckState = true;
                bkt.MktProtPerc = 0;

                list.Add(bkt);
            }
            if (list.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, StaticStrings.NZ_SO_POSITIONS_AVAILABLE, StaticStrings.NM_HOLDINGS_TO_BASKET, NorenConstants.IconType.Error);
                return;
            }

            if (NorenStores.NorenWindows.basketOrderWindow == null)
            {
                NorenStores.NorenWindows.basketOrderWindow = new BasketOrderWindow();
            }
            NorenStores.basketOrderViewModel.LoadBaskets(list);
        }

        private void BskOptions_Refresh(object sender, RoutedEventArgs e)
        {
            // Recomputes the basket margin when the options refresh is clicked; nothing happens if
            // the view model is not set.
            NorenStores.basketOrderViewModel?.CheckBasketMargin();
        }


        #endregion


    }
}
