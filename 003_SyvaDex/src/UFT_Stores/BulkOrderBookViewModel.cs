/*
 * Backs the bulk order book window. Command properties route toolbar actions to handlers that
 * check the selected row or rows through DataValidator, then either load an order entry screen or
 * send a request through the broker classes. The base class timer calls OnTimerTick, which
 * recomputes the buy, sell and net totals into string properties, and OnTimerReset blanks them.
 * SetTargetWin must run first: OnTimerTick does nothing while the window is null, and CancelOrder
 * and SelectAndFocus1stRow use the window without a null check. Most actions act on SelectedItem,
 * BluOrderLink uses SelectedItems, and CancelOrder reads the selected rows straight from the grid
 * view.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// View model for the bulk order book. Its row source is OrdersStore.BookNorenCollection(), while the
    /// status-bar totals are computed only from the rows the grid currently shows, so filters
    /// change the totals.
    /// </summary>
    public class BulkOrderBookViewModel : BaseTimerViewModel
    {
        /// <summary>
        /// Window whose grid supplies visible rows, selected rows and the focused row. It stays
        /// null until SetTargetWin. ClearFilters uses it through null-conditional calls, but
        /// CancelOrder and SelectAndFocus1stRow use it directly.
        /// </summary>
        BulkOrderBook targetWin;
        /// <summary>
        /// Passed to the BaseTimerViewModel constructor, which drives the periodic OnTimerTick
        /// refresh of the status bar totals.
        /// </summary>
        private const ulong UpdateTimer = 1000;
        /// <summary>
        /// Each RCommand pairs a string key with a handler taking an object argument. The two
        /// RelayCommands wrap parameterless refresh and clear-filter actions.
        /// </summary>
        public BulkOrderBookViewModel() : base(UpdateTimer, true)
        {
            cmdOrderHistory = new RCommand<object>("AR_OB_HIST", OpenOrderHistory);
            cmdCancelAllOrd = new RCommand<object>("AR_OB_CANCLAL", CancellAllOrders);
            cmdModifyOrder = new RCommand<object>("AR_OB_MOD", ModifyOrder);
            cmdCancelOrder = new RCommand<object>("AR_OB_CANCL", CancelOrder);
            cmdExitOrder = new RCommand<object>("AR_OB_EXITORD", ExitOrder);
            cmdAcceptOrder = new RCommand<object>("AR_OB_ACPAUTH", AcceptOrder);
            cmdRejectOrder = new RCommand<object>("AR_OB_REJAUTH", RejectOrder);
            cmdReGenerateOrder = new RCommand<object>("AR_OB_REGENORD", ReGenerateOrder);
            cmdOrderLinkBlu = new RCommand<object>("AR_OB_ORDERLINK", BluOrderLink);
            cmdUpdateLimits = new RCommand<object>("AR_RLIMITS_UPDATE", UpdateLimits);
            cmdClickRefresh = new RelayCommand(() => { ClickRefreshHandler(); });
            cmdClearFilters = new RelayCommand(() => { ClearFilters(); });
            // The exit action is hidden when neither product code "H" nor "B" is among the user's
            // products. ExitOrder does not read this flag itself; it relies on
            // DataValidator.IsProductAllowed.
            if (!NorenStores.userData.UserProducts.Contains("H") && !NorenStores.userData.UserProducts.Contains("B"))
            {
                IsVisibleExitOrder = false;
            }
            // Starts as an empty collection, so BluOrderLink sees a count of zero rather than null
            // before any multi-selection is bound.
            SelectedItems = new ObservableCollection<OrderBookItem>();
        }

        #region Command Declaration

        /// <summary>
        /// Every command property below uses the same setter pattern. Assigning an equal instance
        /// is ignored, and a change raises PropertyChanged with the property's own name so bindings
        /// pick up the new command.
        /// </summary>
        private RCommand<object> _cmdModifyOrder;
        public RCommand<object> cmdModifyOrder
        {
            get { return _cmdModifyOrder; }
            set
            {
                var prev = _cmdModifyOrder;
                if (Equals(prev, value)) return;

                _cmdModifyOrder = value;

                OnPropertyChanged("cmdModifyOrder");
            }
        }

        private RCommand<object> _cmdCancelOrder;
        public RCommand<object> cmdCancelOrder
        {
            get { return _cmdCancelOrder; }
            set
            {
                var prev = _cmdCancelOrder;
                if (Equals(prev, value))
                    return;

                _cmdCancelOrder = value;

                OnPropertyChanged("cmdCancelOrder");
            }
        }

        private RCommand<object> _cmdCancelAllOrd;
        public RCommand<object> cmdCancelAllOrd
        {
            get { return _cmdCancelAllOrd; }
            set
            {
                var prev = _cmdCancelAllOrd;
                if (Equals(prev, value)) return;

                _cmdCancelAllOrd = value;

                OnPropertyChanged("cmdCancelAllOrd");
            }
        }

        private RCommand<object> _cmdOrderHistory;
        public RCommand<object> cmdOrderHistory
        {
            get { return _cmdOrderHistory; }
            set
            {
                var prev = _cmdOrderHistory;
                if (Equals(prev, value)) return;

                _cmdOrderHistory = value;

                OnPropertyChanged("cmdOrderHistory");
            }
        }

        private RCommand<object> _cmdAcceptOrder;
        public RCommand<object> cmdAcceptOrder
        {
            get { return _cmdAcceptOrder; }
            set
            {
                var prev = _cmdAcceptOrder;
                if (Equals(prev, value))
                    return;

                _cmdAcceptOrder = value;

                OnPropertyChanged("cmdAcceptOrder");
            }
        }

        private RCommand<object> _cmdRejectOrder;
        public RCommand<object> cmdRejectOrder
        {
            get { return _cmdRejectOrder; }
            set
            {
                var prev = _cmdRejectOrder;
                if (Equals(prev, value))
                    return;

                _cmdRejectOrder = value;

                OnPropertyChanged("cmdRejectOrder");
            }
        }
        private RCommand<object> _cmdReGenerateOrder;
        public RCommand<object> cmdReGenerateOrder
        {
            get { return _cmdReGenerateOrder; }
            set
            {
                var prev = _cmdReGenerateOrder;
                if (Equals(prev, value))
                    return;

                _cmdReGenerateOrder = value;

                OnPropertyChanged("cmdReGenerateOrder");
            }
        }

        private RCommand<object> _cmdExitOrder;
        public RCommand<object> cmdExitOrder
        {
            get { return _cmdExitOrder; }
            set
            {
                var prev = _cmdExitOrder;
                if (Equals(prev, value))
                    return;

                _cmdExitOrder = value;

                OnPropertyChanged("cmdExitOrder");
            }
        }

        private RCommand<object> _cmdOrderLinkBlu;
        public RCommand<object> cmdOrderLinkBlu
        {
            get { return _cmdOrderLinkBlu; }
            set
            {
                var prev = _cmdOrderLinkBlu;
                if (Equals(prev, value))
                    return;

                _cmdOrderLinkBlu = value;

                OnPropertyChanged("cmdOrderLinkBlu");
            }
        }

        private RelayCommand _cmdClearFilters;
        public RelayCommand cmdClearFilters
        {
            get { return _cmdClearFilters; }
            set
            {
                var prev = _cmdClearFilters;
                if (Equals(prev, value))
                    return;

                _cmdClearFilters = value;

                OnPropertyChanged("cmdClearFilters");
            }
        }
        private RCommand<object> _cmdUpdateLimits;
        public RCommand<object> cmdUpdateLimits
        {
            get { return _cmdUpdateLimits; }
            set
            {
                var prev = _cmdUpdateLimits;
                if (Equals(prev, value))
                    return;

                _cmdUpdateLimits = value;

                OnPropertyChanged("cmdUpdateLimits");
            }
        }
        private RelayCommand _cmdClickRefresh;
        public RelayCommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                var prev = _cmdClickRefresh;
                if (Equals(prev, value)) return;

                _cmdClickRefresh = value;

                OnPropertyChanged("cmdClickRefresh");
            }
        }
        #endregion

        /// <summary>
        /// Single selected row. It is read by ModifyOrder, AcceptOrder, RejectOrder,
        /// ReGenerateOrder, ExitOrder, the object OpenOrderHistory overload and IsRedRejectedOrder,
        /// and it is set by SelectAndFocus1stRow.
        /// </summary>
        private OrderBookItem _selectedItem;
        public OrderBookItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                var prev = _selectedItem;
                if (Equals(prev, value)) return; 
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// Multi-row selection. Within this class only BluOrderLink reads it; CancelOrder takes its
        /// rows from the grid view instead.
        /// </summary>
        private ObservableCollection<OrderBookItem> _selectedItems;
        public ObservableCollection<OrderBookItem> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                var prev = _selectedItems;
                if (Equals(prev, value)) return;

                _selectedItems = value;

                OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// Loaded from the PREF_SHOWMYORD setting (default false) in SetTargetWin and forced back
        /// to false by ClearFilters.
        /// </summary>
        private bool _showMyOrders = false;
        public bool bShowMyOrders
        {
            get { return _showMyOrders; }
            set
            {
                var prev = _showMyOrders;

                if (prev == value)
                    return;

                _showMyOrders = value;

                OnPropertyChanged("bShowMyOrders");
            }
        }
        /// <summary>
        /// Loaded from the PREF_OBAUTO_FILTER setting in SetTargetWin, with true used when the
        /// setting is absent.
        /// </summary>
        private bool _autoFilter = true;
        public bool bAutoFilter
        {
            get { return _autoFilter; }
            set
            {
                var prev = _autoFilter;

                if (prev == value)
                    return;

                _autoFilter = value;

                OnPropertyChanged("bAutoFilter");
            }
        }

        private bool _isVisibleExitOrder = true;
        public bool IsVisibleExitOrder
        {
            get { return _isVisibleExitOrder; }
            set
            {
                var prev = _isVisibleExitOrder;

                if (prev == value)
                    return;

                _isVisibleExitOrder = value;

                OnPropertyChanged("IsVisibleExitOrder");
            }
        }
        private int _totalOrders = 0;
        public int lTotalOrders
        {
            get { return _totalOrders; }
            set
            {
                var prev = _totalOrders;

                if (prev == value)
                    return;

                _totalOrders = value;

                OnPropertyChanged("lTotalOrders");
            }
        }
        /// <summary>
        /// The six status bar strings are set as formatted text by OnTimerTick and set to null by
        /// ResetStatusBarValues. Ordinal comparison means a tick that produces the same text as
        /// before raises no change notification.
        /// </summary>
        private string _statusBarBuyQty;
        public string StatusBarBuyQty
        {
            get { return _statusBarBuyQty; }
            set
            {
                var prev = _statusBarBuyQty;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarBuyQty = value;

                OnPropertyChanged("StatusBarBuyQty");
            }
        }

        private string _statusBarSellQty;
        public string StatusBarSellQty
        {
            get { return _statusBarSellQty; }
            set
            {
                var prev = _statusBarSellQty;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarSellQty = value;

                OnPropertyChanged("StatusBarSellQty");
            }
        }

        private string _statusBarBuyVal;
        public string StatusBarBuyVal
        {
            get { return _statusBarBuyVal; }
            set
            {
                var prev = _statusBarBuyVal;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarBuyVal = value;

                OnPropertyChanged("StatusBarBuyVal");
            }
        }

        private string _statusBarSellVal;
        public string StatusBarSellVal
        {
            get { return _statusBarSellVal; }
            set
            {
                var prev = _statusBarSellVal;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarSellVal = value;


                OnPropertyChanged("StatusBarSellVal");
            }
        }

        private string _statusBarNetQty;
        public string StatusBarNetQty
        {
            get { return _statusBarNetQty; }
            set
            {
                var prev = _statusBarNetQty;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarNetQty = value;


                OnPropertyChanged("StatusBarNetQty");
            }
        }

        private string _statusBarNetVal;
        public string StatusBarNetVal
        {
            get { return _statusBarNetVal; }
            set
            {
                var prev = _statusBarNetVal;

                if (string.Equals(prev, value, StringComparison.Ordinal)) return;

                _statusBarNetVal = value;

                OnPropertyChanged("StatusBarNetVal");
            }
        }

        /// <summary>
        /// Evaluated on each get, so bindings receive whatever OrdersStore.BookNorenCollection()
        /// returns at that moment. CancellAllOrders and SelectAndFocus1stRow call the same method
        /// directly.
        /// </summary>
        public NorenCollection<OrderBookItem> OrdersList
        {
            get
            {
                return OrdersStore.BookNorenCollection();
            }
        }
        /// <summary>
        /// Binds the view model to its window and loads the two filter preferences. Until this
        /// runs, timer ticks produce no totals.
        /// </summary>
        public void SetTargetWin(BulkOrderBook win)
        {
            targetWin = win;
            bShowMyOrders = NorenStores.settingsStore.GetValue(UFTConstants.PREF_SHOWMYORD, false);
            bAutoFilter = NorenStores.settingsStore.GetValue(UFTConstants.PREF_OBAUTO_FILTER, true);
        }
        /// <summary>
        /// Clears the grid filters through the view's button handler with null sender and
        /// arguments, drops the show-my-orders flag, then clears the window's own order book
        /// filter. With no window attached, only the flag reset takes effect.
        /// </summary>
        void ClearFilters()
        {
            targetWin?.BulkBookView.ClearFiltersBtnClick(null, null);

            bShowMyOrders = false;

            targetWin?.ClearOBViewFilter();
        }
        /// <summary>
        /// An empty book shows an error and stops. Otherwise the confirmation text includes the
        /// current count, and a dialog result of 1 (Yes, as elsewhere in this class) leads to
        /// orderStore.RepaintOrderBook.
        /// </summary>
        public void CancellAllOrders(object obj)
        {
            if (OrdersStore.BookNorenCollection().Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Error", "No Working Orders to Cancel.", NorenConstants.IconType.Error);
                return;
            }
            string sMsg1 = string.Format(string.Format("Do you want to Cancel All Working Orders?\n (Count : {0})", OrdersStore.BookNorenCollection().Count));
            if (UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", sMsg1, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) == 1)
                NorenStores.orderStore.RepaintOrderBook();
        }

        /// <summary>
        /// Returns silently for a null item or an empty order number. Otherwise it clears the
        /// shared history view model and sends a history request for that order number, passing the
        /// history view model's OnOrderHistory as the callback.
        /// </summary>
        public void OpenOrderHistory(OrderBookItem obItem)
        {
            string sOrdNo = string.Empty;

            if (obItem == null)
                return;

            sOrdNo = obItem.OrderNum;
            if (string.IsNullOrEmpty(sOrdNo))
                return;

            NorenStores.orderHistoryViewModel?.ClearHistory();
            MilaBex.ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, sOrdNo, null);
        }

        /// <summary>
        /// Chooses which entry screen to prefill. Products "H" and "B" branch by leg type and
        /// status. A pending stop-loss leg or an open profit leg gets the standard entry with
        /// restricted fields. Any other status on those legs is an error. The main H order goes to
        /// cover entry and the main B order to bracket entry. Every other product uses the standard
        /// entry. Each path prepares its view model, makes it current, loads its control and
        /// focuses price or quantity. The shared window is opened once at the end, and error paths
        /// return before that.
        /// </summary>
        public void ModifyOrder(object obj)
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Please select a order to Modify", NorenConstants.IconType.Error);
                return;
            }

            if (!DataValidator.CanModifyOrder(SelectedItem, true))
                return;

            OrderEntryWindow orderEntryWin = NorenStores.NorenWindows.orderEntryWindow;

            // True only when TransTypeCode is 1. The same flag is passed to every fill or setup
            // call below.
            bool chkCH = SelectedItem.TransTypeCode == 1 ? true : false;

            // Product is compared with the converted form of "H" and "B", so the item holds the
            // product in the form ConvertProduct returns.
            if (SelectedItem.Product == ExchProd_Data.ConvertProduct("H") ||
                SelectedItem.Product == ExchProd_Data.ConvertProduct("B"))
            {
                // Example: an "H" stop-loss leg whose UIStatus equals the PENDING description
                // takes this branch. AllowModifyFieldsForCOBO runs between the reset and the fill,
                // restricting which fields can change for that leg type.
                if (SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.PENDING) && SelectedItem.SnoOrderType == UFTConstants.STR_SNO_STOPLOSS_ORDERTYPE)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.AllowModifyFieldsForCOBO(UFTConstants.STR_SNO_STOPLOSS_ORDERTYPE);
                    NorenStores.orderEntryViewModel.FillOrderEntry(SelectedItem, chkCH);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    orderEntryWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, orderEntryWin);
                }
                else if (SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.OPEN) && SelectedItem.SnoOrderType == UFTConstants.STR_SNO_PROFIT_ORDERTYPE)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.AllowModifyFieldsForCOBO(UFTConstants.STR_SNO_PROFIT_ORDERTYPE);
                    NorenStores.orderEntryViewModel.FillOrderEntry(SelectedItem, chkCH);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    orderEntryWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                    DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, orderEntryWin);
                }
                else
                {
                    // Reached for leg orders outside the two allowed status pairs. Example: an
                    // open stop-loss leg reports its product and status, and the entry window is
                    // never shown.
                    if (SelectedItem.SnoOrderType == UFTConstants.STR_SNO_STOPLOSS_ORDERTYPE ||
                        SelectedItem.SnoOrderType == UFTConstants.STR_SNO_PROFIT_ORDERTYPE)
                    {
                        // No need to open WhatToModify Popup if any Leg order Status : OPEN / PENDING..
                        string sMsg1 = string.Format("Cannot Modify {0} Leg Order in Order Status : {1}", SelectedItem.Product, SelectedItem.UIStatus);
                        UFT_Helper.ShowMessageBox(null, "Error", sMsg1, NorenConstants.IconType.Error);
                        return;
                    }

                    // Only main orders of products H and B get here, because leg orders returned
                    // above.
                    if (SelectedItem.Product == ExchProd_Data.ConvertProduct("H"))
                    {
                        NorenStores.coverOrderEntryViewModel.ClearCOEData();
                        NorenStores.coverOrderEntryViewModel.SetupOrder(SelectedItem, chkCH);
                        NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                        orderEntryWin.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
                        DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.coverOrderEntry.txtPrice, NorenStores.NorenWindows.coverOrderEntry.txtQty, orderEntryWin);
                    }
                    else
                    {
                        NorenStores.bracketOrderEntryViewModel.ResetFields();
                        NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(SelectedItem, chkCH);
                        NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                        orderEntryWin.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
                        DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.bracketOrderEntry.UTF_Price, NorenStores.NorenWindows.bracketOrderEntry.qtyTxtBox, orderEntryWin);
                    }
                }
            }
            else
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                NorenStores.orderEntryViewModel.FillOrderEntry(SelectedItem, chkCH);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                orderEntryWin.LoadControl(NorenStores.NorenWindows.orderEntry);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, orderEntryWin);
            }

            // Shared by all successful branches, so the order entry window is shown once, after
            // the chosen control has been loaded and focused.
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
        }

        /// <summary>
        /// Works on the grid's own selected rows, not on SelectedItems. Rows that are not
        /// OrderBookItem are skipped, and each remaining row is checked by CanCancelOrder, which
        /// fills sMsg2 with its message. Example: with three rows selected and two passing, the
        /// confirmation reads "Count : 2" and two cancel requests are sent.
        /// </summary>
        public void CancelOrder(object obj)
        {
            string sMsg = string.Empty, sMsg2 = string.Empty;
            List<string> lstOrdToCance = new List<string>();
            OrderBookItem oItem = null;
            IList<GridRowInfo> selectedrowIndex = targetWin.BulkBookView.GetSelectedRows();
            if (selectedrowIndex == null || selectedrowIndex.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Please select a order to cancel", NorenConstants.IconType.Error);
                return;
            }

            foreach (var item in selectedrowIndex)
            {
                oItem = item.Row as OrderBookItem;
                if (oItem == null)
                    continue;

                if (DataValidator.CanCancelOrder(oItem, ref sMsg2, false, true))
                {
                    lstOrdToCance.Add(oItem.OrderNum);
                }
            }

            // With one selected row, the validator's own message is shown. With several, sMsg2
            // only holds the last row's message, so a generic text is used instead.
            if(lstOrdToCance.Count == 0)
            {
                if(selectedrowIndex.Count == 1)
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Error", sMsg2, NorenConstants.IconType.Error);
                else
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Selected Orders can not be cancelled.\n(Please Check logs for more Info)", NorenConstants.IconType.Error);
                return;
            }

            // Confirmation is asked only when the PREF_CANCLORD_CONFRM setting is on, and it
            // defaults to on. Any result other than 1 aborts before any request is sent.
            if (NorenStores.settingsStore.GetValue(UFTConstants.PREF_CANCLORD_CONFRM, true))
            {
                if (lstOrdToCance.Count == 1)
                {
                    sMsg = "Do you want to cancel Order : " + lstOrdToCance[0] + " ?";
                }
                else
                {
                    sMsg = string.Format(string.Format("Do you want to cancel Selected Orders?\n (Count : {0})", lstOrdToCance.Count));
                }

                if (UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", sMsg, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1)
                    return;
            }

            CancelOrderParams oCOP = null;
            // A fresh CancelOrderParams is built for each order number, with the string number
            // converted to ulong, source "TT" and the logged-in user. Each one goes through its
            // own CancelOrder call.
            foreach (var item in lstOrdToCance) 
            {
                oCOP = new CancelOrderParams();
                oCOP.NorenOrdNum = MilaBex.UFT_Convertor.GetULongValue(item);
                oCOP.OrdSrc = "TT";
                oCOP.SrcUserId = NorenStores.userData.LoggedInUser;

                NorenStores.norenBroker.CancelOrder(oCOP);
            }
            // Called once, after all cancel requests have been handed to the broker.
            UFT_Helper.CancelToastMsg();
        }

        /// <summary>
        /// Nothing selected returns silently. CanReleaseOrder gates the request. The accept flag
        /// true is sent, and the information box appears as soon as the send call returns, not on a
        /// reply.
        /// </summary>
        public void AcceptOrder(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (!DataValidator.CanReleaseOrder(SelectedItem)) // returns true if order sent for authorization
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, true);
            UFT_Helper.ShowMessageBox(App.MainWindow, "Information", "Request Sent to Accept the Order: " + SelectedItem.OrderNum, NorenConstants.IconType.Information);
        }

        /// <summary>
        /// Same gate as AcceptOrder, with a Yes/No confirmation added before the request is sent
        /// with the accept flag false.
        /// </summary>
        public void RejectOrder(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (!DataValidator.CanReleaseOrder(SelectedItem)) // returns true if order sent for authorization
                return;

            if (UFT_Helper.ShowMessageBox(App.MainWindow, "Confirmation", "Do you want to Reject Order : " + SelectedItem.OrderNum + " ?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1)
            {
                return; // Cancelled;
            }

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, false);
            UFT_Helper.ShowMessageBox(App.MainWindow, "Information", "Request Sent to Reject the Order: " + SelectedItem.OrderNum, NorenConstants.IconType.Information);
        }

        /// <summary>
        /// Builds a RedSqroff with the product converted to its REDIS form. For profit or stop-loss
        /// leg rows, the number comes from SnoNorenOrdNum; otherwise it comes from OrderNum.
        /// ulong.Parse throws if the chosen string is null, empty or not numeric, and nothing here
        /// catches it.
        /// </summary>
        public void ReGenerateOrder(object obj)
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Please select a order to ReGenerate", NorenConstants.IconType.Error);
                return;
            }

            RedSqroff oRedClosePos = new RedSqroff();
            oRedClosePos.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, NorenConstants.UFTDataForm.REDIS);
            if (SelectedItem.SnoOrderType == UFTConstants.STR_SNO_PROFIT_ORDERTYPE ||
                SelectedItem.SnoOrderType == UFTConstants.STR_SNO_STOPLOSS_ORDERTYPE)
            {
                oRedClosePos.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
            }
            else
                oRedClosePos.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);

            UFT_Helper.ShowLogMessage("Sending Request for ReGenerate Orders:- NorenOrderNum:" + oRedClosePos.NorenOrdNum.ToString(), "", NorenConstants.LogMsgType.DEBUG);
            MilaBex.OrderBroker.SendReGenerateOrders(oRedClosePos);
        }
        /// <summary>
        /// Uses the same product conversion and order number choice as ReGenerateOrder. It differs
        /// in the IsProductAllowed gate and in sending SendSnoCloseOrders.
        /// </summary>
        public void ExitOrder(object obj)
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Please select a order to Exit", NorenConstants.IconType.Error);
                return;
            }

            if (!DataValidator.IsProductAllowed(SelectedItem))
                return;

            RedSqroff oRedClosePos = new RedSqroff();
            oRedClosePos.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, NorenConstants.UFTDataForm.REDIS);
            if (SelectedItem.SnoOrderType == UFTConstants.STR_SNO_PROFIT_ORDERTYPE ||
                SelectedItem.SnoOrderType == UFTConstants.STR_SNO_STOPLOSS_ORDERTYPE)
            {
                oRedClosePos.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
            }
            else
                oRedClosePos.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);

            UFT_Helper.ShowLogMessage("Sending Request for Sno Close Orders:- NorenOrderNum:" + oRedClosePos.NorenOrdNum.ToString(), "", NorenConstants.LogMsgType.DEBUG);

            MilaBex.OrderBroker.SendSnoCloseOrders(oRedClosePos);
        }

        /// <summary>
        /// Object-argument form for command binding; it forwards the current SelectedItem.
        /// </summary>
        public void OpenOrderHistory(object obj)
        {
            OpenOrderHistory(SelectedItem);
        }

        /// <summary>
        /// Groups the selection by a TradingSymbol|Account|TransactionType key taken from the first
        /// selected row. Only rows with that key and no BasketOrdId are kept. Example: rows
        /// X|A1|BUY, X|A1|SELL and X|A1|BUY with a basket id keep only the first. The link view
        /// model is created on first use, cleared and refilled. The link window opens only when
        /// FillEnabledBlu accepts the key, and the basket combo is filled after the window is
        /// invoked.
        /// </summary>
        public void BluOrderLink(object obj)
        {
            var selectedOrdersWithSameScrip = new List<OrderBookItem>();

            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "Please select a Order to Link", NorenConstants.IconType.Error);
                return;
            }

            var sampleOrd = SelectedItems[0];

            string sKey = sampleOrd.TradingSymbol + "|" + sampleOrd.Account + "|" + sampleOrd.TransactionType;

            foreach (var i in SelectedItems)
            {
                if (i != null && i.TradingSymbol + "|" + i.Account + "|" + i.TransactionType == sKey && string.IsNullOrEmpty(i.BasketOrdId))
                {
                    selectedOrdersWithSameScrip.Add(i);
                }
            }

            if (selectedOrdersWithSameScrip.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Error", "No Blu orders to link :" + sKey, NorenConstants.IconType.Error);
                return;
            }

            if (NorenStores.orderLinkViewModel == null)
                NorenStores.orderLinkViewModel = new OrderLinkViewModel();

            NorenStores.orderLinkViewModel.ClearOrderBook();

            foreach (var item in selectedOrdersWithSameScrip)
            {
                NorenStores.orderLinkViewModel.addOrder(item);
            }

            if (NorenStores.orderLinkViewModel.FillEnabledBlu(sKey))
            {
                UFT_Invoker.InvokeWindow(new OrderLinkWindow(), false, null);
                NorenStores.orderLinkViewModel.FillBasketCombo();
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Error", "No Blu orders to link", NorenConstants.IconType.Error);
            }
        }
        /// <summary>
        /// An explicit argument is used when it is an LvlInfoFormat. A non-null argument of another
        /// type becomes null and returns silently. With no argument, entity info comes from the
        /// selected rejected order, and errors are shown there. The entity id is the level prefix
        /// plus the id. Segment takes priority over exchange, so at most one of them is set, and
        /// the product is converted only when present.
        /// </summary>
        public void UpdateLimits(object obj)
        {
            LvlInfoFormat oLvlInfo = null;
            if (obj != null)
            {
                oLvlInfo = obj as LvlInfoFormat; // incase of OB window, no obj will be passed..
            }
            else
            {
                oLvlInfo = IsRedRejectedOrder(true);
            }

            if (oLvlInfo == null)
                return;

            RedGetParamInput oRed = new RedGetParamInput();
            oRed.EntityId = UFT_Helper.GetPropNameForLevel(oLvlInfo.entityType) + oLvlInfo.strEntityId;
            if (!string.IsNullOrEmpty(oLvlInfo.strSegment))
            {
                oRed.Segment = oLvlInfo.strSegment;
            }
            else if (!string.IsNullOrEmpty(oLvlInfo.strExchange))
            {
                oRed.ExchSeg = oLvlInfo.strExchange;
            }

            if (!string.IsNullOrEmpty(oLvlInfo.strProduct))
            {
                oRed.Product = ExchProd_Data.ConvertProduct(oLvlInfo.strProduct, NorenConstants.UFTDataForm.REDIS);
            }
            MilaBex.ReqBroker.ReqGetEntityLimitsToSet(NorenStores.NorenUFT_Handler.OnGetRedParam, oRed, true, UFTConstants.STR_FROM_OB);
        }

        /// <summary>
        /// Takes the first row the grid currently shows, after its filtering and sorting. It sets
        /// that row as the view model selection and the grid selection, then maps it to a display
        /// index in the book collection and a grid row handle for focus. A negative index leaves
        /// the selection set but focus unchanged.
        /// </summary>
        public void SelectAndFocus1stRow()
        {
            if (this.targetWin.BulkBookView.DataControl.VisibleItems == null)
                return;

            if (this.targetWin.BulkBookView.DataControl.VisibleItems.Count == 0)
                return;

            OrderBookItem oItem = this.targetWin.BulkBookView.DataControl.VisibleItems[0] as OrderBookItem;

            if (oItem == null)
                return;

            SelectedItem = oItem;
            this.targetWin.uiOrderBookBulk.SelectedItem = oItem;
            int iIndex = OrdersStore.BookNorenCollection().GetDisplayIndex(oItem);

            if (iIndex < 0)
                return;

            int handle = this.targetWin.uiOrderBookBulk.GetRowHandleByListIndex(iIndex);
            this.targetWin.BulkBookView.FocusedRowHandle = handle;
        }

        /// <summary>
        /// Returns entity limit info only for an order whose text names one of four limit or margin
        /// reasons. Example: text containing "Margin Shortfall" passes, while blank text shows
        /// "Order is not rejected" when bShowErr is true. Contains is case-sensitive and ordinal. A
        /// failed parse or an empty entity id returns null with no message, even when bShowErr is
        /// true.
        /// </summary>
        public LvlInfoFormat IsRedRejectedOrder(bool bShowErr)
        {
            if (SelectedItem == null)
                return null;


            if (string.IsNullOrWhiteSpace(SelectedItem.OrderText))
            {
                if (bShowErr)
                    UFT_Helper.ShowMessageBox(null, "Error", "Order is not rejected", NorenConstants.IconType.Exclamation);
                return null;
            }

            if (!SelectedItem.OrderText.Contains("Turnover limit") && !SelectedItem.OrderText.Contains("Pending Order value") &&
                 !SelectedItem.OrderText.Contains("Sqroff Shortfall") && !SelectedItem.OrderText.Contains("Margin Shortfall"))
            {
                if (bShowErr)
                    UFT_Helper.ShowMessageBox(null, "Error", "Rejection not due to margin / limits", NorenConstants.IconType.Exclamation);
                return null;
            }

            LvlInfoFormat oLvlInfo = UFT_Helper.GetEntityInfoFromObject(SelectedItem.OrderText);
            if (oLvlInfo == null)
                return null;

            if (string.IsNullOrEmpty(oLvlInfo.strEntityId))
                return null;

            return oLvlInfo;
        }

        /// <summary>
        /// Blanks all six totals, including the net ones, so the status bar shows nothing rather
        /// than stale figures.
        /// </summary>
        public void ResetStatusBarValues()
        {
            StatusBarBuyQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarSellQty = null;

            StatusBarNetVal = null;
            StatusBarNetQty = null;
        }

        /// <summary>
        /// Totals are cleared before the base reset runs, so they stay empty until the next tick
        /// recomputes them.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            ResetStatusBarValues();
            base.OnTimerReset(sender, e);
        }

        /// <summary>
        /// Recomputes totals at once with null sender and arguments, then restarts the timer period
        /// through ResetTimer.
        /// </summary>
        public void ClickRefreshHandler()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }

        /// <summary>
        /// Only rows whose OrderState equals ORD_OPEN are counted. Quantity totals add the raw
        /// Quantity. Value adds Price times GetActualQty(Quantity, sd) times the scrip Multiplier
        /// and PriceMultiplier. Without scrip info both multipliers stay 1 and sd stays null.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (targetWin == null)
                return;

            long lBuyQty = 0, lSellQty = 0;
            double dbBuyValue = 0, dbSellValue = 0,dbNetValue=0;

            foreach (var v in targetWin.uiOrderBookBulk.VisibleItems)
            {
                var multiplier = 1.00d;
                var qtyMultiplier = 1.00d;
                ScripData sd = null;
                var item = v as OrderBookItem;
                if (item == null || item.OrderState != UFTConstants.ORD_OPEN)
                    continue;

                if (item.mwItem != null && item.mwItem.ScripInfo != null)
                {
                    qtyMultiplier = item.mwItem.ScripInfo.Multiplier;
                    multiplier = item.mwItem.ScripInfo.PriceMultiplier;
                    sd = item.mwItem.ScripInfo;
                }

                // TransactionType must equal "BUY" or "SELL" exactly. Rows with any other text
                // count toward neither side.
                if (item.TransactionType == "BUY")
                {
                    lBuyQty += item.Quantity;
                    dbBuyValue += item.Price * MilaBex.UFT_Convertor.GetActualQty(item.Quantity, sd) * qtyMultiplier * multiplier;
                }
                else if (item.TransactionType == "SELL")
                {
                    lSellQty += item.Quantity;
                    dbSellValue += item.Price * MilaBex.UFT_Convertor.GetActualQty(item.Quantity, sd) * qtyMultiplier * multiplier;
                }
            }
            // N2 gives two decimals with the current culture's group separators, so under en-US a
            // value of 6000 shows as "6,000.00".
            StatusBarBuyQty = lBuyQty.ToString();
            StatusBarBuyVal = string.Format("{0:N2}", dbBuyValue);
            StatusBarSellVal = string.Format("{0:N2}", dbSellValue);
            StatusBarSellQty = lSellQty.ToString();

            // Net figures are buy minus sell. Example: buy value 10000 and sell value 4000 give
            // "6,000.00", and buy quantity 150 against sell quantity 200 gives "-50".
            dbNetValue = dbBuyValue - dbSellValue;
            StatusBarNetVal = string.Format("{0:N2}", dbNetValue);

            var l = lBuyQty - lSellQty;
            StatusBarNetQty = l.ToString();

            // The base tick runs after all six properties have been updated.
            base.OnTimerTick(sender, e);
        }
    }
}
