/*
 * Maintains the multi-leg order book. Streamed order updates come in through OnOrderUpdate or
 * UpdateOrder and become OrderBookItem rows, indexed by order number in ordersByNumber. Each row,
 * with its leg rows, goes into either the open or the completed collection, which back the two
 * docked grid panels. OnOrderUpdate opens an update batch on each collection and a DispatcherTimer
 * closes it on its next tick, so a burst of updates reaches the grids together. A base timer
 * drives OnTimerTick, which totals the visible unfilled limit orders in the open grid into status
 * bar strings. SetView must come before CreatePanels for the panels to dock; the bound commands
 * cancel, modify, accept or reject selected orders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace SyvaDex.UFT_Stores
{
    public sealed class MultiLegOrderBookViewModel : BaseTimerViewModel
    {
        /// <summary>
        /// Running counter passed by reference to UFTClassParser.Convert for every new order in
        /// OnOrderUpdate, so the parser can advance it; UpdateOrder does not use it.
        /// </summary>
        public int orderIndex;
        private MultiLegOrderBook view;
        private DispatcherTimer updateTimer;
        /// <summary>
        /// Built by CreatePanels and null until then; OnTimerTick, ExpandAll, CollapseAll and
        /// RedockPanels skip a panel that is still null.
        /// </summary>
        public MLOpenOrdBook openOrdersPanel;
        public MLCompOrdBook completedOrdersPanel;
        /// <summary>
        /// Maps the order number's string form to its row. OnOrderUpdate and UpdateOrder fill it,
        /// while GetOrder and ModifyOrder (to find a leg's parent) read it. Nothing in this class
        /// removes entries, so completed orders stay reachable.
        /// </summary>
        private Dictionary<string, OrderBookItem> ordersByNumber;
        private ObservableCollection<OrderBookItem> orderBookList;
        /// <summary>
        /// Both collections hold parent rows and, when filled by OnOrderUpdate, their leg rows as
        /// separate entries. BeginUpdate is called in OnOrderUpdate and the matching EndUpdate in
        /// OnUpdateTimerTick.
        /// </summary>
        private ObservableCollectionCore<OrderBookItem> mlOpenOrders;
        private ObservableCollectionCore<OrderBookItem> mlCompOrders;
        /// <summary>
        /// SelectedItems feeds CancelOrder, which can act on many rows; SelectedItem feeds the
        /// single-row modify, accept and reject commands.
        /// </summary>
        private ObservableCollection<OrderBookItem> selectedItems;
        private OrderBookItem selectedItem;
        private RCommand<object> modifyOrderCommand;
        private RCommand<object> cancelOrderCommand;
        private RelayCommand expandAllCommand;
        private RelayCommand collapseAllCommand;
        private RCommand<object> acceptOrderCommand;
        private RCommand<object> rejectOrderCommand;
        /// <summary>
        /// Backing field of iCompOrd; since it is public, writing it directly skips the change
        /// notification the property raises.
        /// </summary>
        public int compOrdCount;
        private string statusBarBuyQty;
        private string statusBarSellQty;
        private string statusBarBuyVal;
        private string statusBarSellVal;
        private string statusBarNetVal;
        private string statusBarNetQty;
        private bool isVisibleExitOrder = true;
        private RelayCommand clickRefreshCommand;

        /// <summary>
        /// Creates the collections and the lookup before anything else, wires each command to its
        /// handler, then starts the batching timer. The collections must exist before OnOrderUpdate
        /// runs, because it calls BeginUpdate on them.
        /// </summary>
        public MultiLegOrderBookViewModel() : base(1000UL, true, null)
        {
            orderIndex = 0;
            OrderBookList = new ObservableCollection<OrderBookItem>();
            SelectedItems = new ObservableCollection<OrderBookItem>();
            MLOpenOrders = new ObservableCollectionCore<OrderBookItem>();
            MLCompOrders = new ObservableCollectionCore<OrderBookItem>();
            ordersByNumber = new Dictionary<string, OrderBookItem>();
            cmdModifyOrder = new RCommand<object>("Modify Order", new Action<object>(ModifyOrder));
            cmdCancelOrder = new RCommand<object>("Cancel Order", new Action<object>(CancelOrder));
            cmdExpandAll = new RelayCommand(OnExpandAll);
            cmdCollapseAll = new RelayCommand(OnCollapseAll);
            cmdClickRefresh = new RelayCommand(OnRefresh);
            cmdAcceptOrder = new RCommand<object>("Accept Order", new Action<object>(AcceptOrder));
            cmdRejectOrder = new RCommand<object>("Reject Order", new Action<object>(RejectOrder));
            // The interval decides how long streamed order changes wait before the grids redraw:
            // 1000 ms when UFTConfig.SlowRefresh is set, otherwise 300 ms. The timer is created on the
            // constructing thread, so its ticks run on that thread's dispatcher.
            updateTimer = new DispatcherTimer();
            if (UFTConfig.SlowRefresh)
            {
                updateTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
            }
            else
            {
                updateTimer.Interval = TimeSpan.FromMilliseconds(300.0);
            }

            updateTimer.Tick += new EventHandler(OnUpdateTimerTick);
            updateTimer.Start();
        }

        public ObservableCollection<OrderBookItem> OrderBookList
        {
            get { return orderBookList; }
            set
            {
                // Every setter in this class returns early on an unchanged value, so bindings are
                // notified only on a real change.
                if (Equals(orderBookList, value))
                {
                    return;
                }

                orderBookList = value;
                OnPropertyChanged("OrderBookList");
            }
        }

        public ObservableCollectionCore<OrderBookItem> MLOpenOrders
        {
            get { return mlOpenOrders; }
            set
            {
                if (Equals(mlOpenOrders, value))
                {
                    return;
                }

                mlOpenOrders = value;
                OnPropertyChanged("MLOpenOrders");
            }
        }

        public ObservableCollectionCore<OrderBookItem> MLCompOrders
        {
            get { return mlCompOrders; }
            set
            {
                if (Equals(mlCompOrders, value))
                {
                    return;
                }

                mlCompOrders = value;
                OnPropertyChanged("MLCompOrders");
            }
        }

        public ObservableCollection<OrderBookItem> SelectedItems
        {
            get { return selectedItems; }
            set
            {
                if (Equals(selectedItems, value))
                {
                    return;
                }

                selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        public OrderBookItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public RCommand<object> cmdModifyOrder
        {
            get { return modifyOrderCommand; }
            set
            {
                if (Equals(modifyOrderCommand, value))
                {
                    return;
                }

                modifyOrderCommand = value;
                OnPropertyChanged("cmdModifyOrder");
            }
        }

        public RCommand<object> cmdCancelOrder
        {
            get { return cancelOrderCommand; }
            set
            {
                if (Equals(cancelOrderCommand, value))
                {
                    return;
                }

                cancelOrderCommand = value;
                OnPropertyChanged("cmdCancelOrder");
            }
        }

        public RelayCommand cmdExpandAll
        {
            get { return expandAllCommand; }
            set
            {
                if (Equals(expandAllCommand, value))
                {
                    return;
                }

                expandAllCommand = value;
                OnPropertyChanged("cmdExpandAll");
            }
        }

        public RelayCommand cmdCollapseAll
        {
            get { return collapseAllCommand; }
            set
            {
                if (Equals(collapseAllCommand, value))
                {
                    return;
                }

                collapseAllCommand = value;
                OnPropertyChanged("cmdCollapseAll");
            }
        }

        public RCommand<object> cmdAcceptOrder
        {
            get { return acceptOrderCommand; }
            set
            {
                if (Equals(acceptOrderCommand, value))
                {
                    return;
                }

                acceptOrderCommand = value;
                OnPropertyChanged("cmdAcceptOrder");
            }
        }

        public RCommand<object> cmdRejectOrder
        {
            get { return rejectOrderCommand; }
            set
            {
                if (Equals(rejectOrderCommand, value))
                {
                    return;
                }

                rejectOrderCommand = value;
                OnPropertyChanged("cmdRejectOrder");
            }
        }

        public int iCompOrd
        {
            get { return compOrdCount; }
            set
            {
                if (compOrdCount == value)
                {
                    return;
                }

                compOrdCount = value;
                OnPropertyChanged("iCompOrd");
            }
        }

        public string StatusBarBuyQty
        {
            get { return statusBarBuyQty; }
            set
            {
                // Ordinal comparison treats null to null as equal, so repeated ClearStatusBar
                // calls raise no further notifications.
                if (string.Equals(statusBarBuyQty, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarBuyQty = value;
                OnPropertyChanged("StatusBarBuyQty");
            }
        }

        public string StatusBarSellQty
        {
            get { return statusBarSellQty; }
            set
            {
                if (string.Equals(statusBarSellQty, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarSellQty = value;
                OnPropertyChanged("StatusBarSellQty");
            }
        }

        public string StatusBarBuyVal
        {
            get { return statusBarBuyVal; }
            set
            {
                if (string.Equals(statusBarBuyVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarBuyVal = value;
                OnPropertyChanged("StatusBarBuyVal");
            }
        }

        public string StatusBarSellVal
        {
            get { return statusBarSellVal; }
            set
            {
                if (string.Equals(statusBarSellVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarSellVal = value;
                OnPropertyChanged("StatusBarSellVal");
            }
        }

        public string StatusBarNetVal
        {
            get { return statusBarNetVal; }
            set
            {
                if (string.Equals(statusBarNetVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarNetVal = value;
                OnPropertyChanged("StatusBarNetVal");
            }
        }

        public string StatusBarNetQty
        {
            get { return statusBarNetQty; }
            set
            {
                if (string.Equals(statusBarNetQty, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusBarNetQty = value;
                OnPropertyChanged("StatusBarNetQty");
            }
        }

        public bool IsVisibleExitOrder
        {
            get { return isVisibleExitOrder; }
            set
            {
                if (isVisibleExitOrder == value)
                {
                    return;
                }

                isVisibleExitOrder = value;
                OnPropertyChanged("IsVisibleExitOrder");
            }
        }

        public RelayCommand cmdClickRefresh
        {
            get { return clickRefreshCommand; }
            set
            {
                if (Equals(clickRefreshCommand, value))
                {
                    return;
                }

                clickRefreshCommand = value;
                OnPropertyChanged("cmdClickRefresh");
            }
        }

        /// <summary>
        /// CreatePanels and RedockPanels dock only when a view has been set here; without one the
        /// panels are created but left undocked.
        /// </summary>
        public void SetView(MultiLegOrderBook multiLegOrderBook)
        {
            view = multiLegOrderBook;
        }

        /// <summary>
        /// Setting null blanks all six status values; each setter notifies only if its value was
        /// not already null.
        /// </summary>
        public void ClearStatusBar()
        {
            StatusBarBuyQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarSellQty = null;
            StatusBarNetVal = null;
            StatusBarNetQty = null;
        }

        /// <summary>
        /// Blanks the totals before the base reset runs, so the status bar shows nothing until the
        /// next tick recomputes it.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            ClearStatusBar();
            base.OnTimerReset(sender, e);
        }

        /// <summary>
        /// Recomputes the totals at once by calling the tick handler with null arguments, which
        /// OnTimerTick only forwards to the base handler, then resets the base timer.
        /// </summary>
        private void RefreshStatusBar()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }

        /// <summary>
        /// Counts only rows the open grid currently shows whose PriceType is exactly "LMT", so
        /// filters applied in that grid change the totals. With no open panel it just calls the
        /// base handler.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (openOrdersPanel != null)
            {
                ScripData t;
                double v;
                double a;
                long buyQty = 0L;
                long sellQty = 0L;
                v = 0.0;
                a = 0.0;

                int iSageDesimal;
                double netVal = 0;
                foreach (OrderBookItem d in openOrdersPanel.OrderBookTreeGrid.VisibleItems)
                {
                    // The scrip stays null when the row has no first-leg market watch item, and
                    // the converters below then receive a null scrip.
                    t = null;
                    if (!(d == null || d.PriceType != "LMT"))
                    {
                        var mwItem = d.Leg1Info?.mwItem;
                        if (mwItem != null && mwItem.ScripInfo != null)
                        {
                            t = mwItem.ScripInfo;
                        }

                        // Price and quantity are converted into the scrip's units before
                        // multiplying, and the product is converted back as a rupee amount. The
                        // quantity totals, however, add the raw UnfilledSize, not num6.
                        var num5 = PriceConvertor.ConvertRupeesToPaisa(d.Price, t);
                        long num6 = UFT_Convertor.GetActualQty(d.UnfilledSize, t);

                        // The side is matched on these exact spellings, so any other
                        // TransactionType adds to neither total. Example: visible LMT buys with
                        // unfilled sizes 100 and 50 plus one sell of 200 give buy quantity "150"
                        // and sell quantity "200".
                        if (d.TransactionType == "B" || d.TransactionType == "BUY" || d.TransactionType == "Buy")
                        {
                            var num4 = buyQty;
                            var unfilledSize = d.UnfilledSize;
                            buyQty = num4 + unfilledSize;
                            v += PriceConvertor.ConvertPaisaToRupeesForAmount(num6 * num5, t);
                        }
                        else if (d.TransactionType == "SELL" || d.TransactionType == "Sell" || d.TransactionType == "S")
                        {
                            var num4 = sellQty;
                            var unfilledSize = d.UnfilledSize;
                            sellQty = num4 + unfilledSize;
                            a += PriceConvertor.ConvertPaisaToRupeesForAmount(num6 * num5, t);
                        }
                    }
                }

                {
                    // Values use the user's display precision, while quantities use the "0" format
                    // and show as whole numbers.
                    iSageDesimal = NorenStores.userData.get_DisplayPrecision();
                    StatusBarBuyQty = buyQty.ToString("0");
                    StatusBarBuyVal = UFT_Convertor.GetDecimalPreci_Str(v, iSageDesimal);
                    StatusBarSellVal = UFT_Convertor.GetDecimalPreci_Str(a, iSageDesimal);
                    StatusBarSellQty = sellQty.ToString("0");
                    // Only the net value is scaled by UFTConfig.DefaultPosMultiplier; the net quantity is not. For
                    // example, a buy quantity of 150 and a sell quantity of 200 show a net
                    // quantity of "-50".
                    netVal = (v - a) * UFTConfig.DefaultPosMultiplier;
                    StatusBarNetVal = UFT_Convertor.GetDecimalPreci_Str(netVal, iSageDesimal);
                    var num7 = buyQty - sellQty;
                    StatusBarNetQty = num7.ToString("0");
                }
            }

            base.OnTimerTick(sender, e);
        }

        /// <summary>
        /// Closes any batch OnOrderUpdate opened since the last tick, completed collection first,
        /// so the grids take in all changes together. If no update arrived, neither collection is
        /// locked and the tick does nothing.
        /// </summary>
        private void OnUpdateTimerTick(object sender, EventArgs e)
        {
            if (MLCompOrders.IsLockUpdate)
            {
                MLCompOrders.EndUpdate();
            }

            if (MLOpenOrders.IsLockUpdate)
            {
                MLOpenOrders.EndUpdate();
            }
        }

        /// <summary>
        /// Acts on whichever panels exist; the open and completed panels expose their tree views
        /// through different members.
        /// </summary>
        private void ExpandAll()
        {
            if (openOrdersPanel != null)
                openOrdersPanel?.treeListView?.ExpandAllNodes();
            if (completedOrdersPanel != null)
                completedOrdersPanel?.ordBookView?.ExpandAllNodes();
        }

        private void CollapseAll()
        {
            if (openOrdersPanel != null)
                openOrdersPanel?.treeListView?.CollapseAllNodes();
            if (completedOrdersPanel != null)
                completedOrdersPanel?.ordBookView?.CollapseAllNodes();
        }

        /// <summary>
        /// Each call replaces both panel fields with new instances. The open panel fills the view's
        /// document group and the completed panel docks on top. Both grids get an empty-string
        /// auto-filter value on the RejectReason column before docking.
        /// </summary>
        public void CreatePanels()
        {
            openOrdersPanel = new MLOpenOrdBook();
            ((TreeListColumn)openOrdersPanel.OrderBookTreeGrid.Columns["RejectReason"]).AutoFilterValue = string.Empty;
            if (view != null)
            {
                view.DockLayout.DockController.Dock(openOrdersPanel, view.DocGroup, DockType.Fill);
            }

            completedOrdersPanel = new MLCompOrdBook();
            ((TreeListColumn)completedOrdersPanel.ordBookGrid.Columns["RejectReason"]).AutoFilterValue = string.Empty;
            if (view != null)
            {
                view.DockLayout.DockController.Dock(completedOrdersPanel, view.DocGroup, DockType.Top);
            }

            // Runs last because it touches both panels.
            EnableLiveDataShaping();
        }

        /// <summary>
        /// Only the administrator privilege turns on live data shaping, which lets the grids
        /// re-sort and re-filter as row values change. It writes to the completed panel whenever
        /// the open panel exists, so it expects CreatePanels to have built both.
        /// </summary>
        public void EnableLiveDataShaping()
        {
            if (openOrdersPanel != null && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Administrator)
            {
                openOrdersPanel.OrderBookTreeGrid.AllowLiveDataShaping = true;
                completedOrdersPanel.ordBookGrid.AllowLiveDataShaping = true;
            }
        }

        /// <summary>
        /// Puts panels that are docked, floating or hidden back where CreatePanels placed them; any
        /// other state is left alone. Without a view, the open panel is skipped and the method
        /// returns before the completed one.
        /// </summary>
        public void RedockPanels()
        {
            if (openOrdersPanel != null)
            {
                if (openOrdersPanel.DockItemState == DockItemState.Docked || openOrdersPanel.DockItemState == DockItemState.Floating ||
                    openOrdersPanel.DockItemState == DockItemState.Hidden)
                {
                    if (view != null)
                    {
                        view.DockLayout.DockController.Dock(openOrdersPanel, view.DocGroup, DockType.Fill);
                    }
                }
            }

            if (completedOrdersPanel != null)
            {
                if (completedOrdersPanel.DockItemState == DockItemState.Docked || completedOrdersPanel.DockItemState == DockItemState.Floating ||
                    completedOrdersPanel.DockItemState == DockItemState.Hidden)
                {
                    if (view == null)
                    {
                        return;
                    }

                    view.DockLayout.DockController.Dock(completedOrdersPanel, view.DocGroup, DockType.Top);
                }
            }
        }

        /// <summary>
        /// A lighter update path. A known order is refreshed in place by UFTClassParser.Convert,
        /// and when that returns true only the parent row moves from open to completed, not its
        /// legs. An unknown order is converted, filed by OrderState and recorded in ordersByNumber.
        /// It opens no update batch of its own.
        /// </summary>
        public void UpdateOrder(SafBroadcastParams native, bool isNew)
        {
            var key = native.NorenOrdNum.ToString();
            if (ordersByNumber.TryGetValue(key, out OrderBookItem orderBookItem))
            {
                // A null entry stored under the key makes the update a no-op.
                if (orderBookItem == null)
                {
                    return;
                }

                if (UFTClassParser.Convert(ref orderBookItem, native))
                {
                    MLOpenOrders.Remove(orderBookItem);
                    MLCompOrders.Add(orderBookItem);
                }
            }
            else
            {
                orderBookItem = UFTClassParser.Convert(native);
                // Only the UFTConstants.abfm state counts as open; every other state goes straight
                // to the completed collection.
                if (orderBookItem.OrderState == UFTConstants.abfm)
                {
                    MLOpenOrders.Add(orderBookItem);
                }
                else
                {
                    MLCompOrders.Add(orderBookItem);
                }

                ordersByNumber.Add(key, orderBookItem);
            }
        }

        /// <summary>
        /// Main streaming entry. It drops updates for exchange segments the user has not enabled or
        /// with an empty order number. It then either moves a known order to completed or inserts a
        /// new one with its legs. Exceptions inside the try are logged and shown as an error
        /// message, not rethrown.
        /// </summary>
        public void OnOrderUpdate(SafBroadcastParams native)
        {
            bool isNew = false;
            var key = native.NorenOrdNum.ToString();
            var ordType = OrdType.MKT;
            OrderBookItem orderBookItem = null;
            if (!NorenStores.userData.IsExchSegEnabled(native.ExchSeg))
            {
                return;
            }

            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // Begins a batch only if none is open, so one EndUpdate in OnUpdateTimerTick closes it
            // however many events arrive between ticks. Every exit below this point leaves the
            // lock for the timer to release, including the catch path.
            if (!MLOpenOrders.IsLockUpdate)
            {
                MLOpenOrders.BeginUpdate();
            }

            if (!MLCompOrders.IsLockUpdate)
            {
                MLCompOrders.BeginUpdate();
            }

            // ordType is read only by the log call at the end; any price type other than "LMT" is
            // logged as market.
            ordType = native.PriceType != "LMT" ? OrdType.MKT : OrdType.LMT;
            try
            {
                if (ordersByNumber.TryGetValue(key, out orderBookItem))
                {
                    // When Convert1 reports the update as final, the parent and each of its up to
                    // four legs leave the open collection and join the completed one. Legs are
                    // taken out of open only if the parent was still there.
                    if (UFTClassParser.Convert1(ref orderBookItem, native) && orderBookItem != null)
                    {
                        if (MLOpenOrders.Contains(orderBookItem))
                        {
                            if (orderBookItem.Leg1Info != null && MLOpenOrders.Contains(orderBookItem.Leg1Info))
                            {
                                MLOpenOrders.Remove(orderBookItem.Leg1Info);
                            }

                            if (orderBookItem.Leg2Info != null && MLOpenOrders.Contains(orderBookItem.Leg2Info))
                            {
                                MLOpenOrders.Remove(orderBookItem.Leg2Info);
                            }

                            if (orderBookItem.Leg3Info != null && MLOpenOrders.Contains(orderBookItem.Leg3Info))
                            {
                                MLOpenOrders.Remove(orderBookItem.Leg3Info);
                            }

                            if (orderBookItem.Leg4Info != null && MLOpenOrders.Contains(orderBookItem.Leg4Info))
                            {
                                MLOpenOrders.Remove(orderBookItem.Leg4Info);
                            }

                            MLOpenOrders.Remove(orderBookItem);
                        }

                        // Stops a repeated final update from adding the parent and its legs to the
                        // completed collection a second time.
                        if (!MLCompOrders.Contains(orderBookItem))
                        {
                            MLCompOrders.Add(orderBookItem);
                            if (orderBookItem.Leg1Info != null)
                            {
                                MLCompOrders.Add(orderBookItem.Leg1Info);
                            }

                            if (orderBookItem.Leg2Info != null)
                            {
                                MLCompOrders.Add(orderBookItem.Leg2Info);
                            }

                            if (orderBookItem.Leg3Info != null)
                            {
                                MLCompOrders.Add(orderBookItem.Leg3Info);
                            }

                            if (orderBookItem.Leg4Info != null)
                            {
                                MLCompOrders.Add(orderBookItem.Leg4Info);
                            }

                        }
                    }
                }
                else
                {
                    isNew = true;
                    // The key is stored right after conversion, so a later update for the same
                    // number takes the known-order branch instead of adding again.
                    orderBookItem = UFTClassParser.Convert(native, ref orderIndex);
                    ordersByNumber.Add(native.NorenOrdNum.ToString(), orderBookItem);
                    orderBookItem.index = OrderBookList.Count;
                    // A new order's legs follow it into the same collection as separate rows,
                    // after the parent and in leg order.
                    if (orderBookItem.OrderState == UFTConstants.abfm)
                    {
                        MLOpenOrders.Add(orderBookItem);
                        if (orderBookItem.Leg1Info != null)
                        {
                            MLOpenOrders.Add(orderBookItem.Leg1Info);
                        }

                        if (orderBookItem.Leg2Info != null)
                        {
                            MLOpenOrders.Add(orderBookItem.Leg2Info);
                        }

                        if (orderBookItem.Leg3Info != null)
                        {
                            MLOpenOrders.Add(orderBookItem.Leg3Info);
                        }

                        if (orderBookItem.Leg4Info != null)
                        {
                            MLOpenOrders.Add(orderBookItem.Leg4Info);
                        }
                    }
                    else
                    {
                        MLCompOrders.Add(orderBookItem);
                        if (orderBookItem.Leg1Info != null)
                        {
                            MLCompOrders.Add(orderBookItem.Leg1Info);
                        }

                        if (orderBookItem.Leg2Info != null)
                        {
                            MLCompOrders.Add(orderBookItem.Leg2Info);
                        }

                        if (orderBookItem.Leg3Info != null)
                        {
                            MLCompOrders.Add(orderBookItem.Leg3Info);
                        }

                        if (orderBookItem.Leg4Info != null)
                        {
                            MLCompOrders.Add(orderBookItem.Leg4Info);
                        }

                    }

                    // The row is also registered in the shared OrdersStore under the numeric order
                    // number.
                    OrdersStore.OrderItems.Add(native.NorenOrdNum, orderBookItem);
                }

                UFT_Helper.LogSpreadOrderUpdate(orderBookItem, isNew, ordType);
                // Only orders placed by the logged-in user go to the order authorization view
                // model, and only if that view model exists.
                if (orderBookItem.User == NorenStores.userData.LoggedInUser)
                {
                    NorenStores.orderAuthViewModel?.UpdateAuthOrder(orderBookItem, false);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage("Multi Leg Order Book update failed", string.Empty, NorenConstants.LogMsgType.Error);
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Collects order numbers of the selected rows that pass the modify check, asks for
        /// confirmation if the setting requires it, then sends one cancel request per order and
        /// plays a sound.
        /// </summary>
        public void CancelOrder(object parameter)
        {
            List<string> list;
            CancelOrderParams cancelOrderParam;
            string message = string.Empty;
            string str = string.Empty;
            list = new List<string>();
            if (SelectedItems.Count == 0)
            {
                return;
            }

            foreach (var selectedItem in SelectedItems)
            {
                // str takes the validator's message. It is shown only when exactly one row was
                // selected and it was rejected; with more selected rows a generic message appears.
                if (selectedItem == null || string.IsNullOrEmpty(selectedItem.OrderNum) ||
                    !DataValidator.CanModifyOrder(selectedItem, ref str, false, true))
                {
                    continue;
                }

                list.Add(selectedItem.OrderNum);
            }

            if (list.Count == 0)
            {
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Cancel Order Failed", str, NorenConstants.IconType.Warning);
                    return;
                }

                UFT_Helper.ShowMessageBox(App.MainWindow, "Cancel Order Failed", "Failed to Cancel the Orders", NorenConstants.IconType.Warning);
                return;
            }

            // The UFTConstants.aaxt setting is read with true as its fallback. Any answer other
            // than 1 from the message box aborts every cancel.
            if (NorenStores.settingsStore.GetValue(UFTConstants.aaxt, true))
            {
                if (list.Count == 1)
                {
                    message = "Order Number : " + list[0] + " ?";
                }
                else
                {
                    message = $"Do you want to cancel the selected {list.Count} orders ?";
                }

                if (UFT_Helper.ShowMessageBox(App.MainWindow, "Cancel Order(s) ?", message, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Ask, true, string.Empty) != 1)
                {
                    return;
                }
            }

            // Each request says whether it belongs to a batch of more than one. Example: three
            // selected rows, one fails the check, so after the prompt "Do you want to cancel the
            // selected 2 orders ?" two requests go out with the flag true.
            var count = list.Count > 1;
            foreach (var str1 in list)
            {
                cancelOrderParam = new CancelOrderParams()
                {
                    NorenOrdNum = UFT_Convertor.GetULongValue(str1),
                    OrdSrc = "SyvaDex",
                    SrcUserId = NorenStores.userData.LoggedInUser
                };
                NorenStores.norenBroker.CancelOrder(cancelOrderParam, count, string.Empty);
            }

            UFT_Helper.PlaySound();
        }

        /// <summary>
        /// Opens the order entry window filled from the selected order, provided it passes the
        /// modify check and is a limit order by PriceType or OpType.
        /// </summary>
        public void ModifyOrder(object parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if(!DataValidator.CanModifyOrder(SelectedItem, true))
            {
                return;
            }

            if (SelectedItem.PriceType != "LMT" && SelectedItem.OpType != "LMT")
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Order Type", "Only LMT/LIMIT type Order can be Modified.", NorenConstants.IconType.Warning);
                return;
            }

            var winaowExt = NorenStores.NorenWindows.orderEntryWindow;
            var flag = false;
            OrderBookItem orderBookItem = null;
            // A row with ParentID 0 is its own parent; a leg row is resolved to its parent through
            // ordersByNumber, and an unknown parent ends the command.
            if (SelectedItem.ParentID == 0L)
            {
                orderBookItem = SelectedItem;
            }
            else
            {
                ordersByNumber.TryGetValue(SelectedItem.ParentID.ToString(), out orderBookItem);
            }

            if (orderBookItem == null)
            {
                return;
            }

            // Orders with no second leg can't be modified here. The buy flag for FillOrderEntry
            // comes from the second leg, and only "B" counts as buy.
            if (orderBookItem.Leg2Info == null)
            {
                return;
            }

            flag = orderBookItem.Leg2Info.TransactionType == "B" ? true : false;
            // The view model is reset and filled before the control loads, so the price or
            // quantity box is focused with the order's values already in place.
            NorenStores.orderEntryViewModel.ResetOrderEntry(false);
            NorenStores.orderEntryViewModel.FillOrderEntry(orderBookItem, flag);
            NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
            winaowExt.LoadControl((UserControl)NorenStores.NorenWindows.orderEntry);
            DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, winaowExt);
            UFT_Invoker.InvokeWindow(winaowExt, false, null);
        }

        /// <summary>
        /// A blank basket id returns an empty list. Otherwise the basket id must match exactly,
        /// while an empty lineOrdId or subLineOrdId matches any value at that level. Example:
        /// ("B1", "", "") returns every open row of basket B1, and ("B1", "L2", "") returns only
        /// those with LineOrdId L2. Leg rows in MLOpenOrders are scanned too.
        /// </summary>
        public List<OrderBookItem> GetBasketOpenOrders(string basketOrdId, string lineOrdId, string subLineOrdId)
        {
            List<OrderBookItem> orderBookItems;
            orderBookItems = new List<OrderBookItem>();
            if (string.IsNullOrWhiteSpace(basketOrdId))
            {
                return orderBookItems;
            }

            foreach (var openOrder in MLOpenOrders)
            {
                if (openOrder.BasketOrdId != basketOrdId)
                {
                    continue;
                }


                if (string.IsNullOrEmpty(lineOrdId) || !(openOrder.LineOrdId != lineOrdId))
                {
                    if (string.IsNullOrEmpty(subLineOrdId) || !(openOrder.SubLineOrdId != subLineOrdId))
                    {
                        orderBookItems.Add(openOrder);
                    }
                }
            }

            return orderBookItems;
        }

        /// <summary>
        /// Sends an accept for SelectedItem with no confirmation once CanReleaseOrder allows it;
        /// the success box appears as soon as the request call returns.
        /// </summary>
        public void AcceptOrder(object parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (!DataValidator.CanReleaseOrder(SelectedItem))
            {
                return;
            }

            OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, true);
            UFT_Helper.ShowMessageBox(App.MainWindow, "Accept Order", $"Success. Order Number : {SelectedItem.OrderNum}", NorenConstants.IconType.Success);
        }

        /// <summary>
        /// Works like AcceptOrder but asks for confirmation first and sends false as the accept
        /// flag.
        /// </summary>
        public void RejectOrder(object parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (!DataValidator.CanReleaseOrder(SelectedItem))
            {
                return;
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, "Reject Order ?", $"Order Number : {SelectedItem.OrderNum} ?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Ask, true, string.Empty) != 1)
            {
                return;
            }

            OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, false);
            UFT_Helper.ShowMessageBox(App.MainWindow, "Reject Order", $"Success. Order Number : {SelectedItem.OrderNum}", NorenConstants.IconType.Success);
        }

        /// <summary>
        /// Looks the number up by its decimal string, which matches the keys built from
        /// NorenOrdNum.ToString(); an unknown number yields null.
        /// </summary>
        public OrderBookItem GetOrder(long orderNumber)
        {
            ordersByNumber.TryGetValue(orderNumber.ToString(), out OrderBookItem value);
            return (value);
        }

        /// <summary>
        /// The expand, collapse and refresh handlers below back the relay commands wired in the
        /// constructor.
        /// </summary>
        private void OnExpandAll()
        {
            ExpandAll();
        }

        private void OnCollapseAll()
        {
            CollapseAll();
        }

        private void OnRefresh()
        {
            RefreshStatusBar();
        }
    }
}
