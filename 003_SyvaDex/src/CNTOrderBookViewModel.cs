/*
 * Drives an order book window for one chosen client account. The window holds two docked grid
 * panels, one for open orders and one for completed orders, and the public commands bound to the
 * UI act on the row selected in them. Choosing an account empties the type-level CNTOrdersStore
 * and CNTTradesStore collections, moves the order subscription to the new account and asks
 * ReqBroker for order and trade recovery. The recovery callbacks refill those stores on the UI
 * dispatcher. A timer inherited from BaseTimerViewModel calls OnTimerTick, which totals the
 * visible open orders into the status bar strings. SetOrderBook must run before
 * InitOrderBookPanels, or the panels are built but never docked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// OnTimerTick and OnTimerReset override the base timer handlers and call the base version
    /// afterwards. The status bar strings are also public fields, so writing a field directly
    /// raises no change notification; only the properties do.
    /// </summary>
    public sealed class CNTOrderBookViewModel : BaseTimerViewModel
    {
        /// <summary>
        /// Set only by SetOrderBook. Docking code reaches it through ?., but ClearFilters,
        /// AddClient and UpdateSelectedAccId dereference it directly, so they need SetOrderBook to
        /// have run first.
        /// </summary>
        public CNTOrderBook orderBookView;

        Stream streamData;

        /// <summary>
        /// Null until InitOrderBookPanels runs. ModifyOrder and CancelOrder then return at once,
        /// and OnTimerTick computes no totals.
        /// </summary>
        public CNTOpenOrdBook openOrdBook;

        /// <summary>
        /// Null until InitOrderBookPanels runs. While it is null, GetSelectedOrder always falls
        /// back to the open orders panel.
        /// </summary>
        public CNTCompOrdBook compOrdBook;

        ObservableCollection<UFT_DocumentPanel> orderBookPanels;

        RelayCommand clearFiltersCommand;

        RCommand<object> modifyOrderCommand;

        RCommand<object> cancelOrderCommand;

        RCommand<object> cancelAllOrdCommand;

        ICommand orderHistoryCommand;

        ICommand addClientCommand;

        RCommand<object> clickExitOrderCommand;

        ICommand clickRefreshCommand;

        ICommand refreshOrdersCommand;

        /// <summary>
        /// Bound through bShowMyOrders. In this class only ClearFilters writes it, resetting it to
        /// false.
        /// </summary>
        bool showMyOrders;

        /// <summary>
        /// Starts true, so bAutoFilter reads true before any binding writes to it.
        /// </summary>
        private bool autoFilter = true;

        /// <summary>
        /// Backs iCompOrd; iOpenOrd below works the same way. Each setter returns early on an equal
        /// value, so rewriting the same count raises no notification.
        /// </summary>
        private int compOrdCount;

        private int openOrdCount;

        /// <summary>
        /// These six strings are written on each timer tick from the visible open orders and set
        /// back to null by ClearStatusBar.
        /// </summary>
        public string statusBarBuyQty;

        public string statusBarSellQty;

        public string statusBarBuyVal;

        public string statusBarSellVal;

        public string statusBarNetVal;

        public string statusBarNetQty;

        public string accountName;

        RelayCommand showHideSearchCommand;

        /// <summary>
        /// Starts true, so the exit order control is shown by default.
        /// </summary>
        private bool isVisibleExitOrder = true;

        private bool isOBPanelsInit;

        /// <summary>
        /// Null until AddClient or UpdateSelectedAccId reads the client search box. RefreshOrders
        /// passes it on as is, and a null or empty id only empties the stores.
        /// </summary>
        private string selectedAccId = null;

        /// <summary>
        /// Creates an empty panel collection and wires the commands. cmdOrderHistory and
        /// cmdShowHideSearch are not created here and stay null until something assigns them
        /// through their setters. Because those setters raise a notification, bound controls pick
        /// up a command assigned later.
        /// </summary>
        public CNTOrderBookViewModel() : base(1000ul, true, null)
        {
            OrderBookPanels = new ObservableCollection<UFT_DocumentPanel>();
            // Each RCommand passes its command parameter through an Action<dynamic>.
            // CancelAllOrders, ModifyOrder, CancelOrder and ExitOrder all ignore it and act on the
            // current selection or store instead.
            cmdCancelAllOrd = new RCommand<object>(n.cor(-184389451), new Action<dynamic>(CancelAllOrders));
            cmdModifyOrder = new RCommand<object>(n.cor(-184389543), new Action<dynamic>(ModifyOrder));
            cmdCancelOrder = new RCommand<object>(n.cor(-184389527), new Action<dynamic>(CancelOrder));
            // The RelayCommand handlers are small private methods that forward to the public
            // methods, so those methods can also be called from code.
            cmdRefreshOrders = new RelayCommand(new Action(RefreshOrdersClick));
            cmdClickExitOrder = new RCommand<object>(n.cor(-184388764), new Action<dynamic>(ExitOrder));
            cmdClickRefresh = new RelayCommand(new Action(RefreshClick));
            cmdAddClient = new RelayCommand(new Action(AddClientClick));
            cmdClearFilters = new RelayCommand(new Action(ClearFiltersClick));
        }

        /// <summary>
        /// Clears the column filters in each panel that exists by calling its ClearFiltersBtnClick
        /// with a null sender and null arguments. It then turns off the my-orders switch, which
        /// notifies the UI, and finally clears the view's own filters.
        /// </summary>
        private void ClearFilters()
        {
            this.openOrdBook?.tblOpenOrders.ClearFiltersBtnClick(null, null);
            this.compOrdBook?.tvCompOrders.ClearFiltersBtnClick(null, null);
            this.bShowMyOrders = false;
            this.orderBookView.ClearFilters();
        }

        /// <summary>
        /// Each property setter below follows one pattern: it returns early when the new value
        /// equals the current one, so a bound control is notified only on a real change.
        /// </summary>
        public Stream stream
        {
            get
            {
                return this.streamData;
            }
            set
            {
                // Object.Equals is true when both values are null or are the same reference.
                // Stream does not override Equals, so only assigning the very same stream instance
                // is skipped.
                if (Object.Equals(this.streamData, value))
                {
                    return;
                }
                this.streamData = value;
                OnPropertyChanged(n.cor(-184389509));
            }
        }

        /// <summary>
        /// Assigned once in the constructor. Because the setter raises a notification, swapping in
        /// a new collection rebinds any control bound to it.
        /// </summary>
        public ObservableCollection<UFT_DocumentPanel> OrderBookPanels
        {
            get
            {
                return this.orderBookPanels;
            }
            set
            {
                if (Object.Equals(this.orderBookPanels, value))
                {
                    return;
                }
                this.orderBookPanels = value;
                OnPropertyChanged(n.cor(-184389514));
            }
        }

        public RelayCommand cmdClearFilters
        {
            get
            {
                return this.clearFiltersCommand;
            }
            set
            {
                if (Object.Equals(this.clearFiltersCommand, value))
                {
                    return;
                }
                this.clearFiltersCommand = value;
                OnPropertyChanged(n.cor(-184389604));
            }
        }

        public RCommand<object> cmdModifyOrder
        {
            get
            {
                return this.modifyOrderCommand;
            }
            set
            {
                if (Object.Equals(this.modifyOrderCommand, value))
                {
                    return;
                }
                this.modifyOrderCommand = value;
                OnPropertyChanged(n.cor(-184389091));
            }
        }

        public RCommand<object> cmdCancelOrder
        {
            get
            {
                return this.cancelOrderCommand;
            }
            set
            {
                if (Object.Equals(this.cancelOrderCommand, value))
                {
                    return;
                }
                this.cancelOrderCommand = value;
                OnPropertyChanged(n.cor(-184398486));
            }
        }

        public RCommand<object> cmdCancelAllOrd
        {
            get
            {
                return this.cancelAllOrdCommand;
            }
            set
            {
                if (Object.Equals(this.cancelAllOrdCommand, value))
                {
                    return;
                }
                this.cancelAllOrdCommand = value;
                OnPropertyChanged(n.cor(-184389598));
            }
        }

        public ICommand cmdOrderHistory
        {
            get
            {
                return this.orderHistoryCommand;
            }
            set
            {
                if (Object.Equals(this.orderHistoryCommand, value))
                {
                    return;
                }
                this.orderHistoryCommand = value;
                OnPropertyChanged(n.cor(-184390372));
            }
        }

        public ICommand cmdAddClient
        {
            get
            {
                return this.addClientCommand;
            }
            set
            {
                if (Object.Equals(this.addClientCommand, value))
                {
                    return;
                }
                this.addClientCommand = value;
                OnPropertyChanged(n.cor(-184389176));
            }
        }

        public RCommand<object> cmdClickExitOrder
        {
            get
            {
                return this.clickExitOrderCommand;
            }
            set
            {
                if (Object.Equals(this.clickExitOrderCommand, value))
                {
                    return;
                }
                this.clickExitOrderCommand = value;
                OnPropertyChanged(n.cor(-184389155));
            }
        }

        public ICommand cmdClickRefresh
        {
            get
            {
                return this.clickRefreshCommand;
            }
            set
            {
                if (Object.Equals(this.clickRefreshCommand, value))
                {
                    return;
                }
                this.clickRefreshCommand = value;
                OnPropertyChanged(n.cor(-184314656));
            }
        }

        public ICommand cmdRefreshOrders
        {
            get
            {
                return this.refreshOrdersCommand;
            }
            set
            {
                if (Object.Equals(this.refreshOrdersCommand, value))
                {
                    return;
                }
                this.refreshOrdersCommand = value;
                OnPropertyChanged(n.cor(-184389147));
            }
        }

        /// <summary>
        /// Compares bools by value, so setting false when it is already false, as ClearFilters may
        /// do, raises nothing.
        /// </summary>
        public bool bShowMyOrders
        {
            get
            {
                return this.showMyOrders;
            }
            set
            {
                if (this.showMyOrders == value)
                {
                    return;
                }
                this.showMyOrders = value;
                this.OnPropertyChanged(n.cor(-184389238));
            }
        }

        public bool bAutoFilter
        {
            get
            {
                return this.autoFilter;
            }
            set
            {
                if (this.autoFilter == value)
                {
                    return;
                }
                this.autoFilter = value;
                this.OnPropertyChanged(n.cor(-184416941));
            }
        }

        public int iCompOrd
        {
            get
            {
                return this.compOrdCount;
            }
            set
            {
                if (this.compOrdCount == value)
                {
                    return;
                }
                this.compOrdCount = value;
                this.OnPropertyChanged(n.cor(-184390345));
            }
        }

        public int iOpenOrd
        {
            get
            {
                return this.openOrdCount;
            }
            set
            {
                if (this.openOrdCount == value)
                {
                    return;
                }
                this.openOrdCount = value;
                this.OnPropertyChanged(n.cor(-184388856));
            }
        }

        /// <summary>
        /// object.Equals uses string.Equals, which compares text. When OnTimerTick writes the same
        /// formatted total on each tick, no notification is raised until the text actually changes.
        /// </summary>
        public string StatusBarBuyQty
        {
            get
            {
                return this.statusBarBuyQty;
            }
            set
            {
                if (object.Equals(this.statusBarBuyQty, value))
                {
                    return;
                }
                this.statusBarBuyQty = value;
                OnPropertyChanged(n.cor(-184304193));
            }
        }

        public string StatusBarSellQty
        {
            get
            {
                return this.statusBarSellQty;
            }
            set
            {
                if (object.Equals(this.statusBarSellQty, value))
                {
                    return;
                }
                this.statusBarSellQty = value;
                OnPropertyChanged(n.cor(-184304315));
            }
        }

        public string StatusBarBuyVal
        {
            get
            {
                return this.statusBarBuyVal;
            }
            set
            {
                if (object.Equals(this.statusBarBuyVal, value))
                {
                    return;
                }
                this.statusBarBuyVal = value;
                OnPropertyChanged(n.cor(-184304278));
            }
        }

        public string StatusBarSellVal
        {
            get
            {
                return this.statusBarSellVal;
            }
            set
            {
                if (object.Equals(this.statusBarSellVal, value))
                {
                    return;
                }
                this.statusBarSellVal = value;
                OnPropertyChanged(n.cor(-184304272));
            }
        }

        public string StatusBarNetVal
        {
            get
            {
                return this.statusBarNetVal;
            }
            set
            {
                if (object.Equals(this.statusBarNetVal, value))
                {
                    return;
                }
                this.statusBarNetVal = value;
                OnPropertyChanged(n.cor(-184304359));
            }
        }

        public string StatusBarNetQty
        {
            get
            {
                return this.statusBarNetQty;
            }
            set
            {
                if (object.Equals(this.statusBarNetQty, value))
                {
                    return;
                }
                this.statusBarNetQty = value;
                OnPropertyChanged(n.cor(-184302907));
            }
        }

        public string viewAccountName
        {
            get
            {
                return this.accountName;
            }
            set
            {
                if (object.Equals(this.accountName, value))
                {
                    return;
                }
                this.accountName = value;
                OnPropertyChanged(n.cor(-184389218));
            }
        }

        public bool IsVisibleExitOrder
        {
            get
            {
                return this.isVisibleExitOrder;
            }
            set
            {
                if (this.isVisibleExitOrder == value)
                {
                    return;
                }
                this.isVisibleExitOrder = value;
                this.OnPropertyChanged(n.cor(-184389212));
            }
        }

        public RelayCommand cmdShowHideSearch
        {
            get
            {
                return this.showHideSearchCommand;
            }
            set
            {
                if (Object.Equals(this.showHideSearchCommand, value))
                {
                    return;
                }
                this.showHideSearchCommand = value;
                this.OnPropertyChanged(n.cor(-184311195));
            }
        }

        public bool bIsOBPanelsInit
        {
            get
            {
                return this.isOBPanelsInit;
            }
            set
            {
                if (this.isOBPanelsInit == value)
                {
                    return;
                }
                this.isOBPanelsInit = value;
                this.OnPropertyChanged(n.cor(-184389297));
            }
        }

        /// <summary>
        /// Compared as text, so assigning the id already held, as UpdateSelectedAccId can do,
        /// raises no notification.
        /// </summary>
        public string SelectedAccId
        {
            get
            {
                return this.selectedAccId;
            }
            set
            {
                if (object.Equals(this.selectedAccId, value))
                {
                    return;
                }
                this.selectedAccId = value;
                OnPropertyChanged(n.cor(-184389291));
            }
        }

        /// <summary>
        /// Stores the view that owns the dock manager and document group used by
        /// InitOrderBookPanels and RestorePanels.
        /// </summary>
        public void SetOrderBook(CNTOrderBook orderBook)
        {
            this.orderBookView = orderBook;
        }

        /// <summary>
        /// Each call builds new panel instances and replaces the stored references. In both grids
        /// it sets one column's AutoFilterValue to an empty string. It then docks the open panel to
        /// fill the document group and the completed panel at its bottom. If orderBookView is null,
        /// the ?. calls skip docking and the panels are never placed.
        /// </summary>
        public void InitOrderBookPanels()
        {
            this.openOrdBook = new CNTOpenOrdBook();
            this.openOrdBook.grdOpenOrders.Columns[n.cor(-184322710)].AutoFilterValue = string.Empty;
            this.orderBookView?.dockManager.DockController.Dock(this.openOrdBook, this.orderBookView?.docGroup, DockType.Fill);
            this.compOrdBook = new CNTCompOrdBook();
            this.compOrdBook.dgCompOrders.Columns[n.cor(-184322710)].AutoFilterValue = string.Empty;
            this.orderBookView?.dockManager.DockController.Dock(this.compOrdBook, this.orderBookView?.docGroup, DockType.Bottom);
            // Runs only after both panels exist. ApplyLiveDataShaping checks openOrdBook for null
            // but not compOrdBook, and the two are assigned together just above.
            this.ApplyLiveDataShaping();
        }

        /// <summary>
        /// Turns on live data shaping in both grids only when the logged-in user's privilege is
        /// Client, so sorting and filtering are re-applied as row values change. For other
        /// privileges the grids keep whatever setting they already had.
        /// </summary>
        public void ApplyLiveDataShaping()
        {
            if (this.openOrdBook != null && NorenStores.userData.UserPrivilege == UserPrev.Client)
            {
                this.openOrdBook.grdOpenOrders.AllowLiveDataShaping = true;
                this.compOrdBook.dgCompOrders.AllowLiveDataShaping = true;
            }
        }

        /// <summary>
        /// Acts on the whole open order list in the store, not on the selected rows.
        /// </summary>
        public void CancelAllOrders(object parameter)
        {
            // With no open orders, shows an error box and sends nothing.
            if (CNTOrdersStore.OpenOrderList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184389255), IconType.Error);
                return;
            }
            // ShowMessageBox returns an int, and only 1 is taken as the Yes answer. CancelOrder
            // uses the same test, so any other result cancels nothing.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319943), n.cor(-184389350), MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) == 1)
            {
                NorenStores.CNTOrderStore.CancelAllOrders();
            }
        }

        /// <summary>
        /// Returns quietly when the order is null or has no order number. Otherwise it clears the
        /// history view model and requests history for that number, with that view model's
        /// OnOrderHistory as the callback.
        /// </summary>
        public void ShowOrderHistory(OrderBookItem order)
        {
            string text = string.Empty;
            if (order == null)
            {
                return;
            }
            text = order.OrderNum;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            NorenStores.orderHistoryViewModel?.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, text, null);
        }

        /// <summary>
        /// Switches the book to the account selected in the client search box. It empties the
        /// stores, drops the subscription of the previous client, records the new id, requests
        /// order and trade recovery, syncs the trade book window's search box and subscribes to the
        /// new client. If the id is empty, it shows an error and changes nothing.
        /// </summary>
        public void AddClient()
        {
            this.SelectedAccId = this.orderBookView.clientSearch.__getSelectedViewId();
            if (string.IsNullOrEmpty(this.SelectedAccId))
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184317225), n.cor(-184387894), IconType.Error);
                return;
            }
            // Stores are emptied before recovery starts, so rows of the previous account never mix
            // with the recovered rows of the new one.
            this.ClearStores();
            // GetClientId still returns the previous account here, because SetClientId runs only
            // afterwards. Moving the unsubscribe below SetClientId would remove the new account's
            // subscription instead.
            if (!string.IsNullOrEmpty(CNTOrdersStore.GetClientId()))
            {
                OrderBroker.RemoveCNTOrderSubscription(CNTOrdersStore.GetClientId());
            }
            if (!string.IsNullOrEmpty(this.SelectedAccId))
            {
                CNTOrdersStore.SetClientId(this.SelectedAccId);
                ReqBroker.SendGetOrderRecovery(this.SelectedAccId, OnOrderRecovery);
                ReqBroker.SendGetTradeRecovery(this.SelectedAccId, OnTradeRecovery);
                // The trade book window may not be open, in which case only this book is switched.
                if (NorenStores.cntTradeBookViewModel.pCntradeBookWindow != null)
                {
                    NorenStores.cntTradeBookViewModel.pCntradeBookWindow.clientSearchBox.SetAccount(this.SelectedAccId, true, string.Empty);
                }
                // The live subscription is added after the recovery requests have been sent.
                OrderBroker.AddCNTOrderSubscription(this.SelectedAccId);
            }

            // Both the information box and the log line wrap the account id between two fixed text
            // pieces.
            UFT_Helper.ShowMessageBox(null, n.cor(-184387861), n.cor(-184387865) + this.SelectedAccId + n.cor(-184387852), IconType.Information);
            UFT_Helper.ShowLogMessage(n.cor(-184387938) + this.SelectedAccId + n.cor(-184387852), string.Empty, LogMsgType.Normal);
        }

        /// <summary>
        /// Opens an entry window prefilled from the row selected in the open orders panel only. The
        /// product and state decide which entry model and control are loaded. Products other than
        /// the two checked below always get the regular order entry.
        /// </summary>
        public void ModifyOrder(object parameter)
        {
            if (this.openOrdBook == null)
            {
                return;
            }
            OrderBookItem order = this.openOrdBook.ViewModel.SelectedItem;
            if (order == null)
            {
                // No selected row shows an error box and opens nothing.
                UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319985), n.cor(-184306269), IconType.Error);
                return;
            }
            // When CanModifyOrder rejects the order, the method returns here and adds no message
            // box of its own.
            if (!DataValidator.CanModifyOrder(order, true))
                return;

            // Only TransTypeCode 1 counts as buy; every other code fills the form as a sell.
            bool isBuy = order.TransTypeCode == 1;
            // Both product names are converted with UFTDataForm.Default, so the comparison is made
            // against order.Product in that same form.
            if (order.Product == ExchProd_Data.ConvertProduct(n.cor(-184294567), UFTDataForm.Default) || order.Product == ExchProd_Data.ConvertProduct(n.cor(-184309645), UFTDataForm.Default))
            {
                // A Trigger_Pending order with SnoOrderType abfc goes to the regular order entry,
                // with the abfc order type set before the form is filled.
                if (order.UIStatus == NorenConstants.GetDescription(OrderStatus.Trigger_Pending) && order.SnoOrderType == UFTConstants.abfc)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.abfc);
                    NorenStores.orderEntryViewModel.FillOrderEntry(order, isBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
                }
                else if (order.UIStatus == NorenConstants.GetDescription(OrderStatus.Rejected) && order.SnoOrderType == UFTConstants.abfb)
                {
                    NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                    NorenStores.orderEntryViewModel.SetOrderType(UFTConstants.abfb);
                    NorenStores.orderEntryViewModel.FillOrderEntry(order, isBuy);
                    NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                    NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
                }
                else
                {
                    // Any other state of an abfc or abfb order cannot be edited here. The error
                    // message is formatted with the product and its UIStatus, and the method
                    // returns before a window is opened.
                    if (order.SnoOrderType == UFTConstants.abfc || order.SnoOrderType == UFTConstants.abfb)
                    {
                        string msg2 = string.Format(n.cor(-184387931), order.Product, order.UIStatus);
                        UFT_Helper.ShowMessageBox(null, n.cor(-184319985), msg2, IconType.Error);
                        return;
                    }
                    else if (order.Product == ExchProd_Data.ConvertProduct(n.cor(-184294567), UFTDataForm.Default))
                    {
                        NorenStores.coverOrderEntryViewModel.ClearCOEData();
                        NorenStores.coverOrderEntryViewModel.SetupOrder(order, isBuy);
                        NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                        NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
                    }
                    else
                    {
                        NorenStores.bracketOrderEntryViewModel.ResetFields();
                        NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(order, isBuy);
                        NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                        NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
                    }
                }
            }
            else
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                NorenStores.orderEntryViewModel.FillOrderEntry(order, isBuy);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            }

            // Reached by every branch that loaded a control. The error branch above returns before
            // it, so the entry window is shown only when it has content.
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
        }

        /// <summary>
        /// Reloads the book for SelectedAccId. The stores are emptied first even when the id is
        /// empty.
        /// </summary>
        public void RefreshOrders()
        {
            LoadAccountOrders(this.SelectedAccId);
        }

        /// <summary>
        /// Cancels every selected open order that passes CanModifyOrder. The last rejection reason
        /// is kept in text so it can be shown when a single row was selected.
        /// </summary>
        public void CancelOrder(object parameter)
        {
            if (this.openOrdBook == null)
            {
                return;
            }
            List<string> list = new List<string>();
            IList<GridRowInfo> selectedRows = this.openOrdBook.tblOpenOrders.GetSelectedRows();
            // With no selection, shows an error box and sends nothing.
            if (selectedRows == null || selectedRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319985), n.cor(-184304913), IconType.Error);
                return;
            }
            OrderBookItem orderBookItem;
            var text = string.Empty;
            foreach (GridRowInfo item in selectedRows)
            {
                // Selected rows that are not OrderBookItem instances are skipped without a
                // message.
                orderBookItem = item.Row as OrderBookItem;
                if (orderBookItem != null)
                {
                    if (DataValidator.CanModifyOrder(orderBookItem, ref text, false, true) == true)
                        list.Add(orderBookItem.OrderNum);
                }

            }
            // When every selected row fails, a single selection shows the validator's reason and
            // several selections show one general message.
            if (list.Count == 0)
            {
                if (selectedRows.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319985), text, IconType.Error);
                }
                else {
                    UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319985), n.cor(-184305019), IconType.Error);
                }
                
                return;
            }
            // Confirmation is asked only when the settings store returns true for aaxt. Otherwise
            // the cancels are sent at once.
            if (NorenStores.settingsStore.GetValue(UFTConstants.aaxt, true))
            {
                string text2 = string.Empty;
                // One order gets a prompt built around its order number. Two or more share one
                // fixed prompt.
                if (list.Count == 1)
                {
                    text2 = n.cor(-184305072) + list[0] + n.cor(-184305033);
                }
                else
                {
                    text2 = n.cor(-184387987);
                }
                if (UFT_Helper.ShowMessageBox(App.MainWindow, n.cor(-184319943), text2, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                {
                    return;
                }
            }
            // Example: three rows are selected and one fails validation. The list then holds two
            // numbers, cancel_multi is true and two cancel requests are sent, each carrying that
            // flag.
            bool cancel_multi = list.Count > 1;
            foreach (string text3 in list)
            {
                CancelOrderParams cancelOrderParams = new CancelOrderParams();
                // The stored order number text is turned into the ulong the cancel request
                // expects.
                cancelOrderParams.NorenOrdNum = UFT_Convertor.GetULongValue(text3);
                cancelOrderParams.OrdSrc = n.cor(-184317505);
                cancelOrderParams.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(cancelOrderParams, cancel_multi, string.Empty);
            }
            // The sound plays once after all the requests are sent and never on the early returns.
            UFT_Helper.PlaySound();
        }

        /// <summary>
        /// Setting each total to null raises a notification whenever it previously held text, which
        /// blanks the status bar.
        /// </summary>
        public void ClearStatusBar()
        {
            this.StatusBarBuyQty = null;
            this.StatusBarBuyVal = null;
            this.StatusBarSellVal = null;
            this.StatusBarSellQty = null;
            this.StatusBarNetVal = null;
            this.StatusBarNetQty = null;
        }

        public override void OnTimerReset(object sender, EventArgs e)
        {
            
            // The totals are blanked before the base reset, so the bar stays empty until the next
            // tick fills it.
            this.ClearStatusBar();
            base.OnTimerReset(sender, e);
        }

        /// <summary>
        /// Totals only the rows the open orders grid currently shows, so column filters change the
        /// figures. Three transaction type texts count as buy and three as sell; rows of any other
        /// type are ignored. Quantities add the raw UnfilledSize, while values use the actual
        /// quantity from GetActualQty times the price converted to paisa, converted back to rupees.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (this.openOrdBook != null)
            {
                ScripData scrip = null;
                long num = 0L;
                long num2 = 0L;
                double num3 = 0.0;
                double num4 = 0.0;
                foreach (OrderBookItem orderBookItem in this.openOrdBook.grdOpenOrders.VisibleItems)
                {
                    // Reset for each row, so a row without ScripInfo passes null to the converters
                    // instead of the previous row's scrip.
                    scrip = null;
                    if (orderBookItem != null)
                    {
                        if (orderBookItem.mwItem != null && orderBookItem.mwItem.ScripInfo != null)
                        {
                            int multiplier = orderBookItem.mwItem.ScripInfo.Multiplier;
                            int priceMultiplier = orderBookItem.mwItem.ScripInfo.PriceMultiplier;
                            scrip = orderBookItem.mwItem.ScripInfo;
                        }
                        long convertRupeesToPaisa = PriceConvertor.ConvertRupeesToPaisa(orderBookItem.Price, scrip);
                        long actualQty = UFT_Convertor.GetActualQty(orderBookItem.UnfilledSize, scrip);
                        if (orderBookItem.TransactionType == n.cor(-184318925) || orderBookItem.TransactionType == n.cor(-184307490) || orderBookItem.TransactionType == n.cor(-184307475))
                        {
                            num += orderBookItem.UnfilledSize;
                            num3 += PriceConvertor.ConvertPaisaToRupeesForAmount(actualQty * convertRupeesToPaisa, scrip);
                        }
                        else if (orderBookItem.TransactionType == n.cor(-184309906) || orderBookItem.TransactionType == n.cor(-184292497) || orderBookItem.TransactionType == n.cor(-184292526))
                        {
                            num2 += orderBookItem.UnfilledSize;
                            num4 += PriceConvertor.ConvertPaisaToRupeesForAmount(actualQty * convertRupeesToPaisa, scrip);
                        }
                    }
                }
                // All three value strings use the user's display precision; the quantities use one
                // fixed format string.
                int precision = NorenStores.userData.get_DisplayPrecision();
                this.StatusBarBuyQty = num.ToString(n.cor(-184303009));
                this.StatusBarBuyVal = UFT_Convertor.GetInPreci_Str(num3, precision);
                this.StatusBarSellVal = UFT_Convertor.GetInPreci_Str(num4, precision);
                this.StatusBarSellQty = num2.ToString(n.cor(-184303009));
                // The net value is buy minus sell, scaled by UFTConfig.DefaultPosMultiplier. The net quantity
                // below is not scaled.
                double value = (num3 - num4) * UFTConfig.DefaultPosMultiplier;
                this.StatusBarNetVal = UFT_Convertor.GetInPreci_Str(value, precision);
                long value2 = num - num2;
                this.StatusBarNetQty = value2.ToString(n.cor(-184303009));
            }
            // The base tick runs after the totals even when no panel exists yet.
            base.OnTimerTick(sender, e);
        }

        /// <summary>
        /// Docks a panel back to its original place, the open one filling the group and the
        /// completed one at the bottom, when it is hidden, floating or docked as a tabbed document.
        /// A panel in any other state is left alone.
        /// </summary>
        public void RestorePanels()
        {
            if (this.openOrdBook != null && (this.openOrdBook.DockItemState == DockItemState.Hidden || this.openOrdBook.DockItemState == DockItemState.Undocked || this.openOrdBook.DockItemState == DockItemState.DockedAsTabbedDocument))
            {
                this.orderBookView?.dockManager.DockController.Dock(this.openOrdBook, this.orderBookView?.docGroup, DockType.Fill);
            }
            if (this.compOrdBook != null && (this.compOrdBook.DockItemState == DockItemState.Hidden || this.compOrdBook.DockItemState == DockItemState.Undocked || this.compOrdBook.DockItemState == DockItemState.DockedAsTabbedDocument))
            {
                this.orderBookView?.dockManager.DockController.Dock(this.compOrdBook, this.orderBookView?.docGroup, DockType.Bottom);
            }
        }

        /// <summary>
        /// Refreshes SelectedAccId from the search box without emptying the stores, changing
        /// subscriptions or requesting recovery, unlike AddClient.
        /// </summary>
        internal void UpdateSelectedAccId()
        {
            this.orderBookView.clientSearch.__getSelectedViewId();
            this.SelectedAccId = this.orderBookView.clientSearch.__getSelectedViewId();
        }

        /// <summary>
        /// Hands the exit to the exit command of the panel the selected row came from, but only for
        /// the two products checked below. Other products get an information box naming both
        /// allowed products. A null selection, or a command whose CanExecute is false, does nothing
        /// and shows no message.
        /// </summary>
        public void ExitOrder(object parameter)
        {
            bool is_open;
            OrderBookItem order = this.GetSelectedOrder(out is_open);
            if (order != null)
            {
                if (order.Product == ExchProd_Data.ConvertProduct(n.cor(-184294567), UFTDataForm.Default) || order.Product == ExchProd_Data.ConvertProduct(n.cor(-184309645), UFTDataForm.Default))
                {
                    if (is_open)
                    {
                        if (this.openOrdBook != null && this.openOrdBook.ViewModel.cmdExitOrder.CanExecute(null))
                        {
                            this.openOrdBook.ViewModel.cmdExitOrder.Execute(null);
                            return;
                        }
                    }
                    else
                    {
                        if (this.compOrdBook != null && this.compOrdBook.viewModel.cmdExitOrder.CanExecute(null))
                        {
                            this.compOrdBook.viewModel.cmdExitOrder.Execute(null);
                            return;
                        }
                    }
                }
                else
                {
                    string message = string.Format(n.cor(-184388072), ExchProd_Data.ConvertProduct(n.cor(-184294567), UFTDataForm.Default), ExchProd_Data.ConvertProduct(n.cor(-184309645), UFTDataForm.Default));
                    UFT_Helper.ShowMessageBox(null, n.cor(-184416584), message, IconType.Information);
                }
            }
        }

        /// <summary>
        /// The completed panel wins only when it exists and is active. In every other case isOpen
        /// is true, and the result is null when the open panel is missing or has no selection.
        /// </summary>
        public OrderBookItem GetSelectedOrder(out bool isOpen)
        {
            if (this.compOrdBook != null && this.compOrdBook.IsActive)
            {
                isOpen = false;
                return this.compOrdBook.viewModel.SelectedItem;
            }
            isOpen = true;
            return this.openOrdBook?.ViewModel.SelectedItem;
        }

        /// <summary>
        /// Computes the totals at once instead of waiting for the next tick, then restarts the
        /// timer through ResetTimer.
        /// </summary>
        public void RefreshView()
        {
            this.OnTimerTick(null, null);
            this.ResetTimer();
        }

        /// <summary>
        /// Emptying comes first, so an empty id leaves both books empty. Recovery callbacks then
        /// refill the stores.
        /// </summary>
        public void LoadAccountOrders(string trdId)
        {
            this.ClearStores();
            if (string.IsNullOrEmpty(trdId))
            {
                return;
            }
            ReqBroker.SendGetOrderRecovery(trdId, OnOrderRecovery);
            ReqBroker.SendGetTradeRecovery(trdId, OnTradeRecovery);
        }

        /// <summary>
        /// Empties the type-level order and trade collections and their lookup dictionaries. Each
        /// collection is cleared only when it holds items.
        /// </summary>
        public void ClearStores()
        {
            if (CNTOrdersStore.OtherOrderList.Count > 0)
            {
                CNTOrdersStore.OtherOrderList.Clear();
            }
            if (CNTOrdersStore.OpenOrderList.Count > 0)
            {
                CNTOrdersStore.OpenOrderList.Clear();
            }
            if (CNTOrdersStore.dictOrders.Count > 0)
            {
                CNTOrdersStore.dictOrders.Clear();
            }
            if (CNTTradesStore.TradesList.Count > 0)
            {
                CNTTradesStore.TradesList.Clear();
            }
            if (CNTTradesStore.dictTrades.Count > 0)
            {
                CNTTradesStore.dictTrades.Clear();
            }
        }

        /// <summary>
        /// Called once for each recovered order and once more with isComplete set when recovery
        /// ends. The work is run synchronously on the UI thread through the dispatcher, so the
        /// store collections are changed on the UI thread.
        /// </summary>
        public void OnOrderRecovery(IExtensible response, bool isComplete, byte[] data, byte[] raw)
        {
            SafBroadcastParams broadcast = response as SafBroadcastParams;
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                if (!isComplete)
                {
                    // A response that is not SafBroadcastParams is ignored.
                    if (broadcast == null)
                    {
                        return;
                    }

                    // The IsCloneID test on PriceType decides whether ViewOrder gets the
                    // single-argument call or is passed false as a second argument.
                    if (DataValidator.IsCloneID.Invoke(broadcast.PriceType))
                    {
                        CNTOrdersStore.ViewOrder(broadcast);
                    }
                    else
                    {
                        CNTOrdersStore.ViewOrder(broadcast, false);
                    }
                }
                else
                {
                    // On completion, logs how many orders dictOrders holds after the recovery.
                    UFT_Helper.ShowLogMessage(n.cor(-184389379) + CNTOrdersStore.dictOrders.Count.ToString(), string.Empty, LogMsgType.Normal);
                }
            });
        }

        /// <summary>
        /// Mirrors OnOrderRecovery for trades. Each SafBroadcastParams is recorded on the UI
        /// thread, and the trade count is logged once recovery completes.
        /// </summary>
        public void OnTradeRecovery(IExtensible response, bool isComplete, byte[] data, byte[] raw)
        {
            SafBroadcastParams broadcast = response as SafBroadcastParams;
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                if (!isComplete)
                {
                    if (broadcast != null)
                    {
                        CNTTradesStore.RecordTrade(broadcast);
                    }
                }
                else
                {
                    UFT_Helper.ShowLogMessage(n.cor(-184389487) + CNTTradesStore.dictTrades.Count.ToString(), string.Empty, LogMsgType.Normal);
                }
            });
        }

        /// <summary>
        /// Bound through cmdRefreshOrders; reloads the selected account from the broker.
        /// </summary>
        void RefreshOrdersClick()
        {
            this.RefreshOrders();
        }

        /// <summary>
        /// Bound through cmdClickRefresh; only recomputes totals and restarts the timer, with no
        /// request sent.
        /// </summary>
        void RefreshClick()
        {
            this.RefreshView();
        }

        void AddClientClick()
        {
            this.AddClient();
        }

        void ClearFiltersClick()
        {
            this.ClearFilters();
        }
    }
}
