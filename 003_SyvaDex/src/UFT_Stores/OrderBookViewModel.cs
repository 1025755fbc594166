/*
 * Runs the order book window: it docks an open-orders pane and a completed-orders pane into the
 * host view, binds their grids to the order store collections, and exposes commands to modify,
 * cancel, exit and look up the history of orders. OrderBookView must run first to hand over the
 * host view. OrderBookRefresh then builds both panes, and most commands return early while
 * objOpenOrdBook is still null. Commands that act on one order take it from whichever pane is
 * active, through LastFocusedGridInst. A base-class timer drives OnTimerTick, which totals buy,
 * sell and net quantity and value over the rows visible in the open-orders grid and writes them to
 * the status-bar properties.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Derives from BaseTimerViewModel and overrides its tick and reset hooks. The base is built
    /// with 1000UL, true and null.
    /// </summary>
    public sealed class OrderBookViewModel : BaseTimerViewModel
    {
        /// <summary>
        /// Host view set by OrderBookView. It supplies the DockManager, OrdersDocumentGroup,
        /// tsLayoutMode and ClearFilters used below, and each `?.` on it skips docking while it is
        /// unset.
        /// </summary>
        public OrderBook objOrderBook;
        /// <summary>
        /// Open-orders pane, replaced with a new instance on every OrderBookRefresh. Its null check
        /// is how commands tell that the panes have not been built yet.
        /// </summary>
        public OpenOrdBook objOpenOrdBook;
        /// <summary>
        /// Completed-orders pane, replaced alongside objOpenOrdBook. LastFocusedGridInst takes the
        /// selection from it whenever it is the active pane.
        /// </summary>
        public CompOrdBook objCompOrdBook;
        ObservableCollection<UFT_DocumentPanel> _OrderBookPanels;
        RelayCommand _cmdToggleSwitch;
        RCommand<object> _cmdModifyOrder;
        RCommand<object> _cmdCancelOrder;
        RCommand<object> _cmdCancelFilteredOrd;
        RCommand<object> _cmdCancelAllOrd;
        RCommand<object> _cmdOrderHistory;
        RCommand<object> _cmdClickExitOrder;
        RelayCommand _cmdClickRefresh;
        RelayCommand _cmdClearFilters;
        RelayCommand _cmdOfsOrdRecov;
        bool _bShowMyOrders;
        bool _bShowOfsRec;
        /// <summary>
        /// Starts true, which matches the default OrderBookView uses when reading the saved
        /// auto-filter setting.
        /// </summary>
        bool _bAutoFilter = true;
        int _iCompOrd;
        int _iOpenOrd;
        string sBuyQty;
        string sSellQty;
        string sBuyVal;
        string sSellVal;
        string sNetVal;
        string sNetQty;
        /// <summary>
        /// Starts visible. The constructor hides it only when neither stop-loss cancel button is in
        /// the user's button configuration.
        /// </summary>
        bool _IsVisibleExitOrder = true;
        public OrderBookViewModel() : base(1000UL, true, null)
        {
            OrderBookPanels = new ObservableCollection<UFT_DocumentPanel>();
            // Each RCommand pairs a resource string with an object-taking handler. The grid or
            // menu passes its parameter straight to the handler.
            cmdCancelAllOrd = new(BrineLor.intro_mnCanAllOrd, CancelAllOrderCmd);
            cmdModifyOrder = new(BrineLor.intro_mnMdfOrd, ModifyOrderWindow);
            cmdCancelOrder = new(BrineLor.intro_mnCanFlOrd, CancelOrderCmd);
            cmdCancelFilteredOrd = new(BrineLor.intro_mnCanFiltOrder, CancelFilteredOrdersCmd);
            // Ignores the command parameter and takes the selected item from whichever pane
            // LastFocusedGridInst reports as focused, then calls the OrderBookItem overload.
            cmdOrderHistory = new("CmdOrderHistory", obj => OrderHistoryCmd(LastFocusedGridInst(out _)));
            cmdClickExitOrder = new(BrineLor.OrderBookView_r_CancelRepQtyOnly, ClickOrderExitCmd);
            cmdClickRefresh = new RelayCommand(new Action(OrderBookRefreshBtn));
            cmdToggleSwitch = new RelayCommand(new Action(LayoutModeSwitch));
            cmdClearFilters = new RelayCommand(new Action(ClearFilters));
            // Both button codes must be missing from ObBtnConfig before the exit-order button is
            // hidden. If either one is present, it stays visible.
            if (!NorenStores.userData.ObBtnConfig.Contains(UFTConstants.BTN_CancelPendingStopLossOrder) &&
                !NorenStores.userData.ObBtnConfig.Contains(UFTConstants.BTN_CancelPendingTradeLinkedStopLoss)
                )
            {
                IsVisibleExitOrder = false;
            }
            // The recovery menu entry shows only when the user's menu configuration contains the
            // recover-orders code.
            bShowOfsRec = NorenStores.userData.ObMenuConfig.Contains(UFTConstants.BTN_RecoverOrders);
        }
        public ObservableCollection<UFT_DocumentPanel> OrderBookPanels
        {
            get { return _OrderBookPanels; }
            set
            {
                // Each setter in this class compares against the stored value first, so assigning
                // an unchanged value raises no PropertyChanged and causes no needless rebinding.
                if (object.Equals(_OrderBookPanels, value)) return;
                _OrderBookPanels = value;
                RaisePropertyChanged(nameof(OrderBookPanels));
            }
        }
        public RelayCommand cmdToggleSwitch
        {
            get { return _cmdToggleSwitch; }
            set
            {
                if (object.Equals(_cmdToggleSwitch, value)) return;
                _cmdToggleSwitch = value;
                RaisePropertyChanged(nameof(cmdToggleSwitch));
            }
        }
        public RCommand<object> cmdModifyOrder
        {
            get { return _cmdModifyOrder; }
            set
            {
                if (object.Equals(_cmdModifyOrder, value)) return;
                _cmdModifyOrder = value;
                RaisePropertyChanged(nameof(cmdModifyOrder));
            }
        }
        public RCommand<object> cmdCancelOrder
        {
            get { return _cmdCancelOrder; }
            set
            {
                if (object.Equals(_cmdCancelOrder, value)) return;
                _cmdCancelOrder = value;
                RaisePropertyChanged(nameof(cmdCancelOrder));
            }
        }
        public RCommand<object> cmdCancelFilteredOrd
        {
            get { return _cmdCancelFilteredOrd; }
            set
            {
                if (object.Equals(_cmdCancelFilteredOrd, value)) return;
                _cmdCancelFilteredOrd = value;
                RaisePropertyChanged(nameof(cmdCancelFilteredOrd));
            }
        }
        public RCommand<object> cmdCancelAllOrd
        {
            get { return _cmdCancelAllOrd; }
            set
            {
                if (object.Equals(_cmdCancelAllOrd, value)) return;
                _cmdCancelAllOrd = value;
                RaisePropertyChanged(nameof(cmdCancelAllOrd));
            }
        }
        public RCommand<object> cmdOrderHistory
        {
            get { return _cmdOrderHistory; }
            set
            {
                if (object.Equals(_cmdOrderHistory, value)) return;
                _cmdOrderHistory = value;
                RaisePropertyChanged(nameof(cmdOrderHistory));
            }
        }
        public RCommand<object> cmdClickExitOrder
        {
            get { return _cmdClickExitOrder; }
            set
            {
                if (object.Equals(_cmdClickExitOrder, value)) return;
                _cmdClickExitOrder = value;
                RaisePropertyChanged(nameof(cmdClickExitOrder));
            }
        }
        public RelayCommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                if (object.Equals(_cmdClickRefresh, value)) return;
                _cmdClickRefresh = value;
                RaisePropertyChanged(nameof(cmdClickRefresh));
            }
        }
        public RelayCommand cmdClearFilters
        {
            get { return _cmdClearFilters; }
            set
            {
                if (object.Equals(_cmdClearFilters, value)) return;
                _cmdClearFilters = value;
                RaisePropertyChanged(nameof(cmdClearFilters));
            }
        }
        public RelayCommand cmdOfsOrdRecov
        {
            get { return _cmdOfsOrdRecov; }
            set
            {
                if (object.Equals(_cmdOfsOrdRecov, value)) return;
                _cmdOfsOrdRecov = value;
                RaisePropertyChanged(nameof(cmdOfsOrdRecov));
            }
        }
        public bool bShowMyOrders
        {
            get { return _bShowMyOrders; }
            set
            {
                if (_bShowMyOrders == value) return;
                _bShowMyOrders = value;
                RaisePropertyChanged(nameof(bShowMyOrders));
            }
        }
        public bool bShowOfsRec
        {
            get { return _bShowOfsRec; }
            set
            {
                if (_bShowOfsRec == value) return;
                _bShowOfsRec = value;
                RaisePropertyChanged(nameof(bShowOfsRec));
            }
        }
        public bool bAutoFilter
        {
            get { return _bAutoFilter; }
            set
            {
                if (_bAutoFilter == value) return;
                _bAutoFilter = value;
                RaisePropertyChanged(nameof(bAutoFilter));
            }
        }
        public int iCompOrd
        {
            get { return _iCompOrd; }
            set
            {
                if (_iCompOrd == value) return;
                _iCompOrd = value;
                RaisePropertyChanged(nameof(iCompOrd));
            }
        }
        public int iOpenOrd
        {
            get { return _iOpenOrd; }
            set
            {
                if (_iOpenOrd == value) return;
                _iOpenOrd = value;
                RaisePropertyChanged(nameof(iOpenOrd));
            }
        }
        public string StatusBarBuyQty
        {
            get { return sBuyQty; }
            set
            {
                // Ordinal comparison treats two nulls as equal, so StatusBarReset raises nothing
                // when the bar is already blank.
                if (string.Equals(sBuyQty, value, StringComparison.Ordinal)) return;
                sBuyQty = value;
                RaisePropertyChanged(nameof(StatusBarBuyQty));
            }
        }
        public string StatusBarSellQty
        {
            get { return sSellQty; }
            set
            {
                if (string.Equals(sSellQty, value, StringComparison.Ordinal)) return;
                sSellQty = value;
                RaisePropertyChanged(nameof(StatusBarSellQty));
            }
        }
        public string StatusBarBuyVal
        {
            get { return sBuyVal; }
            set
            {
                if (string.Equals(sBuyVal, value, StringComparison.Ordinal)) return;
                sBuyVal = value;
                RaisePropertyChanged(nameof(StatusBarBuyVal));
            }
        }
        public string StatusBarSellVal
        {
            get { return sSellVal; }
            set
            {
                if (string.Equals(sSellVal, value, StringComparison.Ordinal)) return;
                sSellVal = value;
                RaisePropertyChanged(nameof(StatusBarSellVal));
            }
        }
        public string StatusBarNetVal
        {
            get { return sNetVal; }
            set
            {
                if (string.Equals(sNetVal, value, StringComparison.Ordinal)) return;
                sNetVal = value;
                RaisePropertyChanged(nameof(StatusBarNetVal));
            }
        }
        public string StatusBarNetQty
        {
            get { return sNetQty; }
            set
            {
                if (string.Equals(sNetQty, value, StringComparison.Ordinal)) return;
                sNetQty = value;
                RaisePropertyChanged(nameof(StatusBarNetQty));
            }
        }
        public bool IsVisibleExitOrder
        {
            get { return _IsVisibleExitOrder; }
            set
            {
                if (_IsVisibleExitOrder == value) return;
                _IsVisibleExitOrder = value;
                RaisePropertyChanged(nameof(IsVisibleExitOrder));
            }
        }

        /// <summary>
        /// Keeps the host view and restores two saved settings. My Orders defaults to false and
        /// auto-filter to true when nothing is stored. Call this before OrderBookRefresh, or the
        /// new panes are created but never docked.
        /// </summary>
        public void OrderBookView(OrderBook pcOrders)
        {
            objOrderBook = pcOrders;
            bShowMyOrders = NorenStores.settingsStore.GetValue(UFTConstants.LbMyOrd, false);
            bAutoFilter = NorenStores.settingsStore.GetValue(UFTConstants.WOB_AutoFilter, true);
        }
        /// <summary>
        /// Builds fresh panes on every call and docks the open pane to fill the document group,
        /// then the completed pane to its right. The order store collections are then pointed at
        /// the new grids, so the previous panes stop receiving data.
        /// </summary>
        public void OrderBookRefresh()
        {
            objOpenOrdBook = new OpenOrdBook();
            // Clears any status-column auto-filter on the new grid, so both panes start showing
            // rows of every status.
            objOpenOrdBook.OrderGrid.Columns[UFTConstants.ColStatus].AutoFilterValue = string.Empty;
            objOrderBook?.DockManager.DockController.Dock(objOpenOrdBook, objOrderBook.OrdersDocumentGroup, DockType.Fill);
            objCompOrdBook = new CompOrdBook();
            objCompOrdBook.orderListCtrl.Columns[UFTConstants.ColStatus].AutoFilterValue = string.Empty;
            objOrderBook?.DockManager.DockController.Dock(objCompOrdBook, objOrderBook.OrdersDocumentGroup, DockType.Right);
            // Runs only after both panes exist, because OrderBookLayout sets a property on each
            // grid.
            OrderBookLayout();
            OrdersStore.BookNorenCollection().SetTargetGrid(objOpenOrdBook.OrderGrid);
            OrdersStore.TradeNorenCollection().SetTargetGrid(objCompOrdBook.orderListCtrl);
            objOpenOrdBook.OrderGrid.LoadColorSettings();
            objCompOrdBook.orderListCtrl.LoadColorSettings();
        }
        /// <summary>
        /// Live data shaping is switched on only for the OfsAdmin privilege. Nothing here switches
        /// it off again for other users.
        /// </summary>
        public void OrderBookLayout()
        {
            if (objOpenOrdBook != null && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OfsAdmin)
            {
                objOpenOrdBook.OrderGrid.AllowLiveDataShaping = true;
                objCompOrdBook.orderListCtrl.AllowLiveDataShaping = true;
            }
        }
        /// <summary>
        /// With no rows in the book collection, this shows an information box and stops. Otherwise
        /// it asks Yes/No with the count. On Yes it calls orderStore.RepaintOrderBook; any other
        /// answer does nothing.
        /// </summary>
        public void CancelAllOrderCmd(object obj)
        {
            if (OrdersStore.BookNorenCollection().Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, BrineLor.caps_ord, NorenConstants.IconType.Information);
                return;
            }
            string asMsg;
            // The resource strings are joined around a `{0}` slot that the count fills. With 3
            // orders, the text is PN_MSG_ALL_ORD_CAN + "3" + caps_ord + " ?".
            asMsg = string.Format(BrineLor.PN_MSG_ALL_ORD_CAN + "{0}" + BrineLor.caps_ord + " ?", OrdersStore.BookNorenCollection().Count);
            int iRes = UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.caps_con, asMsg, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question);
            if (iRes == (int)NorenConstants.ResMessageBox.Yes)
            {
                NorenStores.orderStore.RepaintOrderBook();
            }
        }
        /// <summary>
        /// A null item or an empty order number returns without touching the history view.
        /// Otherwise the history view's OnOrderHistory is handed to the request as the callback for
        /// the reply.
        /// </summary>
        public void OrderHistoryCmd(OrderBookItem sel)
        {
            string strNoOrd = string.Empty;
            if (sel == null) return;
            strNoOrd = sel.OrderNum;
            if (string.IsNullOrEmpty(strNoOrd)) return;
            // The history window's list is emptied before each history request.
            NorenStores.orderHistoryViewModel?.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, strNoOrd, null);
        }
        /// <summary>
        /// Same request as the item overload, for callers that already hold the order number as
        /// text.
        /// </summary>
        public void OrderHistoryCmd(string strNoOrd)
        {
            if (string.IsNullOrEmpty(strNoOrd)) return;
            NorenStores.orderHistoryViewModel?.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, strNoOrd, null);
        }
        /// <summary>
        /// Opens the entry form that matches the selected open order, prefilled from it. A
        /// parameter whose ToString is exactly "CALLED_FROM_KEYBD" marks a keyboard call, which
        /// suppresses the information boxes and delays showing the window.
        /// </summary>
        public void ModifyOrderWindow(object obj)
        {
            bool bComOrd = obj != null && obj.ToString().Equals("CALLED_FROM_KEYBD") ? true : false;
            if (objOpenOrdBook == null) return;
            OrderBookItem s = objOpenOrdBook.ViewModel.SelectedItem;
            if (s == null)
            {
                if (!bComOrd)
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, BrineLor.NoSel, NorenConstants.IconType.Information);
                return;
            }
            // When the validator rejects the order, no form is loaded and the window is not shown.
            if (!DataValidator.CanModifyOrder(s, true)) return;
            OrderEntryWindow objOrWin = NorenStores.NorenWindows.orderEntryWindow;
            // Side is taken from the numeric TransTypeCode here, not from the TransactionType text
            // that the timer tick reads.
            bool bIsBuy = s.TransTypeCode == (int)MilaBex.NorenConstants.TransType.Buy;

            // CNC and CNCA products branch further. An after-market AMO or a pending MMO reuses
            // the regular form with that order type. Any other AMO or MMO gets a message and
            // stops. Plain CNC opens cover entry, and the remaining case opens bracket entry.
            if (s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default) || s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNCA, NorenConstants.UFTDataForm.Default))
            {
                // UIStatus is a display string, so it is compared with the status enum's
                // description rather than with the enum value.
                if (s.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.AfterMarket) && s.SnoOrderType == UFTConstants.AMO)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.AMO);
                    NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    objOrWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, objOrWin);
                }
                else if (s.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Pending) && s.SnoOrderType == UFTConstants.MMO)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.MMO);
                    NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    objOrWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, objOrWin);
                }
                else if (s.SnoOrderType == UFTConstants.AMO || s.SnoOrderType == UFTConstants.MMO)
                {
                    string sMsg = string.Format(BrineLor.intro_CNC_MMO_AMO, s.Product, s.UIStatus);
                    if (!bComOrd)
                        UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, sMsg, NorenConstants.IconType.Information);
                    return;
                }
                else if (s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default))
                {
                    NorenStores.coverOrderEntryViewModel.ClearCOEData();
                    NorenStores.coverOrderEntryViewModel.SetupOrder(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                    objOrWin.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.coverOrderEntry.txtPrice, NorenStores.NorenWindows.coverOrderEntry.txtQty, objOrWin);
                }
                else //cncA
                {
                    // Only CNCA can reach this branch. The bracket form is reset before it is
                    // filled from the selected order.
                    NorenStores.bracketOrderEntryViewModel.ResetFields();
                    NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                    objOrWin.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.bracketOrderEntry.UTF_Price, NorenStores.NorenWindows.bracketOrderEntry.qtyTxtBox, objOrWin);
                }
            }
            else if (s.IsBlockDeal)
            {
                // Block deals switch the block form into its BL mode, then fill it twice: first
                // from the order, then with BID or ASK taken from the side.
                NorenStores.blockOrderEntryViewModel.SetFromBLMode(true);
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(s); NorenStores.blockOrderEntryViewModel.FillOrderEntry(bIsBuy ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.blockOrderEntryViewModel);
                objOrWin.LoadControl(NorenStores.NorenWindows.blockOrderEntry);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.blockOrderEntry.PriceBox, NorenStores.NorenWindows.blockOrderEntry.QuantityBox, objOrWin);
            }
            else
            {
                // All other products use the regular order entry form, reset without the flag and
                // filled from the selected order.
                NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                objOrWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, objOrWin);
            }
            // Keyboard calls schedule the show through RunOnStaThreadWhenReady with 500, rather
            // than showing the window at once as mouse and menu calls do.
            if (bComOrd)
            {
                UFT_Helper.RunOnStaThreadWhenReady(500, () => UFT_Invoker.InvokeWindow(objOrWin, false, null));
                return;
            }
            UFT_Invoker.InvokeWindow(objOrWin, false, null);
        }
        /// <summary>
        /// This is the keyboard-navigator counterpart for OrderBookItem rows. It differs from
        /// ModifyOrderWindow in several ways: buy is detected only by the text "BUY", SetVMProp
        /// receives true, there is no status or scrip-detail validation, and there is no block-deal
        /// branch.
        /// </summary>
        public void CalledFromKeyNavigatorCNC(object obj)
        {
            // Takes the order as the parameter itself, not from the pane's selection as
            // ModifyOrderWindow does.
            OrderBookItem s = obj as OrderBookItem;
            bool bIsBuy = s.TransactionType == "BUY" ? true : false;
            if (s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default) || s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNCA, NorenConstants.UFTDataForm.Default))
            {
                if (s.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.AfterMarket) && s.SnoOrderType == UFTConstants.AMO)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.AMO);
                    NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
                }
                else if (s.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Pending) && s.SnoOrderType == UFTConstants.MMO)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.MMO);
                    NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
                }
                else if (s.SnoOrderType == UFTConstants.AMO || s.SnoOrderType == UFTConstants.MMO)
                {
                    string sMsg = string.Format(BrineLor.intro_CNC_MMO_AMO, s.Product, s.UIStatus);
                    UFT_Helper.ShowMessageBox(null, BrineLor.CAPTION_Info, sMsg, NorenConstants.IconType.Information);
                    return;
                }
                else if (s.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default))
                {
                    NorenStores.coverOrderEntryViewModel.ClearCOEData();
                    NorenStores.coverOrderEntryViewModel.SetupOrder(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
                }
                else //CncA
                {
                    NorenStores.bracketOrderEntryViewModel.ResetFields();
                    NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(s, bIsBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
                }
            }
            else
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                NorenStores.orderEntryViewModel.FillOrderEntry(s, bIsBuy);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            }
            // Shows the window at once after any branch except the AMO/MMO message branch, which
            // returns before this line.
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            
        }
        /// <summary>
        /// Cancels every selected row that passes CanCancelOrder. It asks for confirmation first
        /// unless the ShCanConf setting, true by default, is off. Then it sends one cancel request
        /// per order and plays a sound after the last one.
        /// </summary>
        public void CancelOrderCmd(object avw)
        {
            if (objOpenOrdBook == null)
                return;

            List<OrderBookItem> orders = new List<OrderBookItem>();
            // reton collects the validator's rejection reason through ref. Each rejected row can
            // overwrite it, so only the latest reason remains.
            string reton = string.Empty, order = string.Empty;
            OmsProtos.CancelOrderParams od;
            IList<GridRowInfo> dataRows = objOpenOrdBook.OrderView.GetSelectedRows();
            if (dataRows == null || dataRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, BrineLor.intro_mnOrdSel, NorenConstants.IconType.Information);
                return;
            }
            foreach (GridRowInfo row in dataRows)
            {
                OrderBookItem oo = row.Row as OrderBookItem;
                if (oo != null && DataValidator.CanCancelOrder(oo, ref reton, false, true))
                {
                    orders.Add(oo);
                }
            }
            if (orders.Count == 0)
            {
                // Exactly one selected row that was rejected shows the validator's own reason.
                // Several rejected rows get the generic valid-order message instead.
                if (dataRows.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, reton, NorenConstants.IconType.Information);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, BrineLor.intro_mnValidOrd, NorenConstants.IconType.Information);
                return;
            }
            if (NorenStores.settingsStore.GetValue(UFTConstants.ShCanConf, true))
            {
                // One order names its number, as CaptCanConOr + "' 12345 '?". Four orders give
                // CaptCanConOrs1 + "(4)" + CaptCanConOrs2.
                if (orders.Count == 1)
                    order = BrineLor.CaptCanConOr + "' " + orders[0].OrderNum + " '?";
                else
                    order = BrineLor.CaptCanConOrs1 + "(" + orders.Count + ")" + BrineLor.CaptCanConOrs2;
                int resDisplay1 = UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Question, order, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true);
                if (resDisplay1 != (int)NorenConstants.ResMessageBox.Yes)
                    return;
            }
            // Passed to each CancelOrder call, so the broker knows the request is one of a batch
            // of more than one.
            bool bMultiOrd = orders.Count > 1;
            for (int i = 0; i < orders.Count; i++)
            {
                od = new OmsProtos.CancelOrderParams();
                // The order number text is converted to ulong for the request. The source is
                // tagged "OrdBook" and the logged-in user is recorded as sender.
                od.NorenOrdNum = UFT_Convertor.GetULongValue(orders[i].OrderNum);
                od.OrdSrc = "OrdBook";
                od.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(od, bMultiOrd, orders[i].Exchange);
            }
            UFT_Helper.PlaySound();
        }
        /// <summary>
        /// Delegates to the open pane's view model, passing the command parameter through
        /// unchanged.
        /// </summary>
        public void CancelFilteredOrdersCmd(object obj)
        {
            if (objOpenOrdBook == null) return;
            objOpenOrdBook?.ViewModel?.CancelFilteredOrds(obj);
        }
        /// <summary>
        /// Blanks all six status-bar fields. Each setter raises a change only if its field was not
        /// already null.
        /// </summary>
        public void StatusBarReset()
        {
            StatusBarBuyQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarSellQty = null;
            StatusBarNetVal = null;
            StatusBarNetQty = null;
        }
        /// <summary>
        /// Clears the bar before the base reset runs, so no stale totals are left showing.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            StatusBarReset();
            base.OnTimerReset(sender, e);
        }
        /// <summary>
        /// Totals only VisibleItems, so rows hidden by filters are left out. Each row's price is
        /// converted to paisa and its unfilled size to an actual quantity with that row's scrip
        /// data. Their product is converted back to rupees and added to the buy or sell value.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (objOpenOrdBook != null)
            {
                ScripData scd = null;
                long iBuyQty = 0, iSellQty = 0;
                double dBuyVal = 0.00, dSellVal = 0.00;
                double dPriceMul = 1, dMul = 1;
                foreach (OrderBookItem s in objOpenOrdBook.OrderGrid.VisibleItems)
                {
                    // scd is cleared per row, so a row without scrip info is converted with null,
                    // not with the previous row's data.
                    scd = null;
                    if (s != null)
                    {
                        if (s.mwItem != null && s.mwItem.ScripInfo != null)
                        {
                            dMul = s.mwItem.ScripInfo.Multiplier;
                            dPriceMul = s.mwItem.ScripInfo.PriceMultiplier;
                            scd = s.mwItem.ScripInfo;
                        }
                        long iPrice = PriceConvertor.ConvertRupeesToPaisa(s.Price, scd);
                        long acQty = UFT_Convertor.GetActualQty(s.UnfilledSize, scd);
                        // BUY, B and B2B count as buy, and SELL, S and S2S as sell. A row with any
                        // other transaction text adds to neither total.
                        if (s.TransactionType == "BUY" || s.TransactionType == "B" || s.TransactionType == "B2B")
                        {
                            // The quantity totals add the raw UnfilledSize, while the values use
                            // the converted acQty.
                            iBuyQty += s.UnfilledSize;
                            dBuyVal += PriceConvertor.ConvertPaisaToRupeesForAmount(acQty * iPrice, scd);
                        }
                        else if (s.TransactionType == "SELL" || s.TransactionType == "S" || s.TransactionType == "S2S")
                        {
                            iSellQty += s.UnfilledSize;
                            dSellVal += PriceConvertor.ConvertPaisaToRupeesForAmount(acQty * iPrice, scd);
                        }
                    }
                }
                // Values are formatted to the user's display precision, and quantities use the
                // thousand-separator format.
                int iEn = NorenStores.userData.get_DisplayPrecision();
                StatusBarBuyQty = iBuyQty.ToString(UFTConstants.ThousandSeparator);
                StatusBarBuyVal = UFT_Convertor.GetDecimalPreci_Str(dBuyVal, iEn);
                StatusBarSellVal = UFT_Convertor.GetDecimalPreci_Str(dSellVal, iEn);
                StatusBarSellQty = iSellQty.ToString(UFTConstants.ThousandSeparator);
                // Only net value is scaled by BookCurrency. With buy 5000, sell 2000 and
                // BookCurrency 1, net value is 3000. With buy quantity 150 and sell quantity 40,
                // net quantity is 110.
                double dNetVal = (dBuyVal - dSellVal) * UFTConfig.BookCurrency;
                StatusBarNetVal = UFT_Convertor.GetDecimalPreci_Str(dNetVal, iEn);
                long iNetQty = iBuyQty - iSellQty;
                StatusBarNetQty = iNetQty.ToString(UFTConstants.ThousandSeparator);
            }
            // The base tick runs even when no pane exists yet, in which case the bar keeps its
            // last values.
            base.OnTimerTick(sender, e);
        }
        /// <summary>
        /// Makes both panes visible again. It re-docks a pane to its usual place only when its
        /// state is Undefined, Docked or Floating; in any other state the pane keeps its position.
        /// </summary>
        public void OrderBookLayoutRestore()
        {
            if (objOpenOrdBook != null)
            {
                objOpenOrdBook.Visibility = Visibility.Visible;
                if (objOpenOrdBook.DockItemState == DockItemState.Undefined || objOpenOrdBook.DockItemState == DockItemState.Docked || objOpenOrdBook.DockItemState == DockItemState.Floating)
                {
                    objOrderBook?.DockManager.DockController.Dock(objOpenOrdBook, objOrderBook.OrdersDocumentGroup, DockType.Fill);
                }
            }
            if (objCompOrdBook != null)
            {
                objCompOrdBook.Visibility = Visibility.Visible;
                if (objCompOrdBook.DockItemState == DockItemState.Undefined || objCompOrdBook.DockItemState == DockItemState.Docked || objCompOrdBook.DockItemState == DockItemState.Floating)
                {
                    objOrderBook?.DockManager.DockController.Dock(objCompOrdBook, objOrderBook.OrdersDocumentGroup, DockType.Right);
                }
            }
        }
        /// <summary>
        /// Acts only on CNC or CNCA orders that pass CanModifyOrder. It then runs the exit command
        /// of the pane the order came from, if that command can execute, with a null parameter.
        /// </summary>
        public void ClickOrderExitCmd(object sender)
        {
            OrderBookItem obj = LastFocusedGridInst(out bool IsOpenBook);
            if (obj != null)
            {
                if (!DataValidator.CanModifyOrder(obj, true))
                {
                    return;
                }
                if (obj.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default) || obj.Product == ExchProd_Data.ConvertProduct(UFT_IndTerms.sCNCA, NorenConstants.UFTDataForm.Default))
                {
                    if (IsOpenBook)
                    {
                        if (objOpenOrdBook != null)
                        {
                            if (objOpenOrdBook.ViewModel.cmdExitOrder.CanExecute(null))
                            {
                                objOpenOrdBook.ViewModel.cmdExitOrder.Execute(null);
                            }
                        }
                    }
                    else
                    {
                        if (objCompOrdBook != null)
                        {
                            if (objCompOrdBook.viewModel.cmdExitOrder.CanExecute(null))
                            {
                                objCompOrdBook.viewModel.cmdExitOrder.Execute(null);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The completed pane wins whenever it is active. Otherwise this reports the open pane and
        /// returns its selection, which is null if that pane does not exist.
        /// </summary>
        public OrderBookItem LastFocusedGridInst(out bool IsOpenBook)
        {
            if (objCompOrdBook != null && objCompOrdBook.IsActive)
            {
                IsOpenBook = false;
                return objCompOrdBook.viewModel.SelectedItem;

            }
            IsOpenBook = true;
            return objOpenOrdBook?.ViewModel.SelectedItem;
        }
        /// <summary>
        /// Recomputes the status-bar totals at once by calling the tick handler directly, then
        /// restarts the timer.
        /// </summary>
        public void OrderBookRefreshBtn()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }
        /// <summary>
        /// Flips the host view's layout-mode toggle. objOrderBook must already be set by
        /// OrderBookView.
        /// </summary>
        public void LayoutModeSwitch()
        {
            objOrderBook.tsLayoutMode.IsChecked = !objOrderBook.tsLayoutMode.IsChecked;
        }
        /// <summary>
        /// Clears the filters of both grids and also turns off My Orders, then refreshes the
        /// window's own column filters.
        /// </summary>
        private void ClearFilters()
        {
            objOpenOrdBook?.OrderView.ClearFiltersBtnClick(null, null);
            objCompOrdBook?.orderListView.ClearFiltersBtnClick(null, null);
            // Turning My Orders off here raises a change only if it was on, so bound views drop
            // that filter too.
            bShowMyOrders = false;
            objOrderBook.ClearFilters();
        }
    }
}
