/*
 * Keeps an order book in shared static state and fills it from batches of SafBroadcastParams. Each
 * broadcast is routed by price type: algo orders go to AlgoOrderBookList through algoOrderItems,
 * and the others go through UpdateOrder into OrderItems and then into either the book collection
 * (open orders) or the trade collection. A DispatcherTimer started by PageLoaded calls
 * Update(false) on both collections, and startComplete re-sorts all three lists once a batch
 * response arrives. The constructor must run before any update, since it creates the dictionary
 * and the collections that the static accessors return. The class also cancels every cancellable
 * book order, selects basket orders, links orders to baskets and opens the order and OTP windows.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class OrdersStore
    {
        /// <summary>
        /// Created by PageLoaded and never replaced elsewhere here, so its ticks keep running for
        /// as long as the timer exists.
        /// </summary>
        private DispatcherTimer _refreshTimer;

        /// <summary>
        /// Every non-algo order seen so far, keyed by NorenOrdNum, whether its row sits in the book
        /// or the trade collection. It is static, so every instance shares it, and each new
        /// OrdersStore replaces it with an empty dictionary.
        /// </summary>
        public static Dictionary<ulong, OrderBookItem> OrderItems;

        /// <summary>
        /// Rows of orders whose state was open when they were first seen. UpdateOrder moves a row
        /// from here to _tradeCollection when the conversion returns true.
        /// </summary>
        private static NorenCollection<OrderBookItem> _bookCollection;
        /// <summary>
        /// Rows of orders that were not open when first seen, plus the rows moved out of the book.
        /// </summary>
        private static NorenCollection<OrderBookItem> _tradeCollection;

        public OrdersStore()
        {
            // Constructing an instance resets all shared order state. Any rows already held by an
            // earlier instance are dropped from these collections.
            OrderItems = new Dictionary<ulong, OrderBookItem>();

            BookNorenCollection(new NorenCollection<OrderBookItem>());
            TradeNorenCollection(new NorenCollection<OrderBookItem>());
        }


        public static bool CheckUserPrevValue = true;
        /// <summary>Order, trade and alert toasts are shown (user setting, on by default).</summary>
        public static bool ShowToasts = true;
        /// <summary>The "alert created" toast is left out even when toasts are shown.</summary>
        public static bool MuteAlertCreation;
        /// <summary>User settings read at load (keys aaxv, abbp, abbq); KeepLastRemarks keeps the remarks of
        /// the last sent order in the algo entry windows.</summary>
        public static bool aftg, KeepLastRemarks, afti;
        /// <summary>The order book shows the price-T column (set at login from the user's role and
        /// enabled order types).</summary>
        public static bool AddPriceTField;
        /// <summary>A limit order priced 0 is sent as a market order; off by default, so orders go as
        /// entered.</summary>
        public static bool ZeroPriceAsMarket;
        /// <summary>Number of the latest order recovery request; each request takes the next one
        /// and hands it to the order batch processor.</summary>
        public static int OrderRecoveryReqNo;
        public static bool IsTgetMsgTriggered;
        /// <summary>Orders received through the recent-orders batches (algo ones included).</summary>
        public int RecentOrderCount;
        /// <summary>
        /// Orders of an algo price type (DataValidator.IsAlgoPriceType), kept apart from the order
        /// book: one row per order number, newest first after a snapshot.
        /// </summary>
        public static ObservableCollection<OrderBookItem> AlgoOrderBookList { get; } = new ObservableCollection<OrderBookItem>();
        /// <summary>
        /// Index over AlgoOrderBookList by order number. A repeat broadcast finds the existing row
        /// here and updates it instead of adding a second one.
        /// </summary>
        private static readonly Dictionary<ulong, OrderBookItem> algoOrderItems = new Dictionary<ulong, OrderBookItem>();
        /// <summary>Filled quantity of the partly filled orders (report type 49), by order number.</summary>
        public Dictionary<ulong, long> PartFilledQty { get; } = new Dictionary<ulong, long>();

        /// <summary>
        /// Adds an algo order to AlgoOrderBookList or updates its row in place.
        /// </summary>
        public void UpdateAlgoOrder(SafBroadcastParams safBroadcastParams)
        {
            if (!algoOrderItems.TryGetValue(safBroadcastParams.NorenOrdNum, out var orderBookItem))
            {
                orderBookItem = UFTClassParser.Convert(safBroadcastParams);
                algoOrderItems.Add(safBroadcastParams.NorenOrdNum, orderBookItem);
                AlgoOrderBookList.Add(orderBookItem);
                return;
            }
            UFTClassParser.Convert(ref orderBookItem, safBroadcastParams);
        }

        /// <summary>
        /// Records the filled quantity of a partly filled order; a completed fill drops it.
        /// </summary>
        public void NRenewDynamicValues(SafBroadcastParams safBroadcastParams, bool isPartFill)
        {
            if (isPartFill)
            {
                PartFilledQty[safBroadcastParams.NorenOrdNum] = safBroadcastParams.FillQty;
            }
            else
            {
                PartFilledQty.Remove(safBroadcastParams.NorenOrdNum);
            }
        }
        public static bool IsComplete, IsSnapshotStarted, IsFirstSnapshot;

        public static int TgetMsgCount;


        /// <summary>
        /// Getter and setter are a pair of methods over the static field, so every instance reads
        /// the same collection.
        /// </summary>
        public static NorenCollection<OrderBookItem> BookNorenCollection()
        {
            return _bookCollection;
        }

        public static void BookNorenCollection(NorenCollection<OrderBookItem> value)
        {
            _bookCollection = value;
        }

        public static NorenCollection<OrderBookItem> TradeNorenCollection()
        {
            return _tradeCollection;
        }

        public static void TradeNorenCollection(NorenCollection<OrderBookItem> value)
        {
            _tradeCollection = value;
        }


        internal void PageLoaded()
        {
            // Each call builds a new timer and starts it.
            _refreshTimer = new DispatcherTimer();
            _refreshTimer.Tick += OnRefreshTimerTick;
            if (UFTConfig.SlowRefresh)
            {
                // With SlowRefresh the grids are refreshed every 1.5 s; otherwise they are
                // refreshed every 0.3 s.
                _refreshTimer.Interval = TimeSpan.FromMilliseconds(1500);
            }
            else if (!UFTConfig.SlowRefresh)
            {
                _refreshTimer.Interval = TimeSpan.FromMilliseconds(300);
            }
            _refreshTimer.Start();
        }

        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            // Both collections are refreshed on every tick, in this order.
            BookNorenCollection().Update(false);
            TradeNorenCollection().Update(false);
        }


        public void UpdateOrder(SafBroadcastParams safBroadcastParams, bool IsSnapshot)
        {
            // Orders of a disabled exchange segment are dropped before any store or notification
            // is touched.
            if (!NorenStores.userData.IsExchSegEnabled(safBroadcastParams.ExchSeg))
            {
                return;
            }
            if (OrderItems.TryGetValue(safBroadcastParams.NorenOrdNum, out var orderBookItem))
            {
                // A key mapped to null stops here, so that order gets no update, log entry or
                // notification.
                if (orderBookItem == null)
                {
                    return;
                }
                // The existing row is updated in place through ref. When Convert returns true, the
                // row moves from the book to the trade collection. OrderItems keeps the same entry
                // either way.
                if (UFTClassParser.Convert(ref orderBookItem, safBroadcastParams))
                {
                    BookNorenCollection().RemoveSafely(orderBookItem);
                    TradeNorenCollection().AddNext(orderBookItem);
                }
                UFT_Helper.LogOrderUpdate(orderBookItem, false);
            }
            else
            {
                orderBookItem = UFTClassParser.Convert(safBroadcastParams);
                // A new order lands in the book only if its state is open; every other state goes
                // straight to the trade collection.
                if (orderBookItem.OrderState == UFTConstants.OrderStateOpen)
                {
                    BookNorenCollection().AddNext(orderBookItem);
                }
                else
                {
                    TradeNorenCollection().AddNext(orderBookItem);
                }
                OrderItems.Add(safBroadcastParams.NorenOrdNum, orderBookItem);
                UFT_Helper.LogOrderUpdate(orderBookItem, true);
            }
            // Only the logged-in user's own orders raise a popup. IsSnapshot is passed on
            // unchanged.
            if (orderBookItem.User == NorenStores.userData.LoggedInUser)
            {
                NorenStores.NotificationPopup.AddOrderNotification(orderBookItem, IsSnapshot);
            }
        }

        /// <summary>
        /// Only the first i entries are processed, so i must not exceed the list's count.
        /// </summary>
        public void UpdateAnOrderList(IReadOnlyList<SafBroadcastParams> orderBookItems, int i)
        {
            if (orderBookItems == null)
            {
                return;
            }
            for (int j = 0; j < i; j++)
            {
                SafBroadcastParams safBroadcastParams = orderBookItems[j];
                // Orders of the account returned by GetClientId are always passed to ViewOrder.
                // They are stored only if one of the privilege rules below matches. For example, a
                // Broker user whose broker differs from the order's BrokerId sees the order in the
                // CNT view, but it never reaches this store.
                if (safBroadcastParams.AcctId == CNTOrdersStore.GetClientId())
                {
                    CNTOrdersStore.ViewOrder(safBroadcastParams);
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SuperAdmin)
                    {
                        UpdatesanitizeUsedOrders(safBroadcastParams);
                        continue;
                    }
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Broker && safBroadcastParams.BrokerId == NorenStores.userData.get_LoggedInBroker())
                    {
                        UpdatesanitizeUsedOrders(safBroadcastParams);
                        continue;
                    }
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Region && safBroadcastParams.Region == NorenStores.userData.Region)
                    {
                        UpdatesanitizeUsedOrders(safBroadcastParams);
                        continue;
                    }
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.User && safBroadcastParams.UserId == NorenStores.userData.LoggedInUser)
                    {
                        UpdatesanitizeUsedOrders(safBroadcastParams);
                        continue;
                    }
                }
                else
                {
                    // Orders of any other account skip the privilege checks and are always stored.
                    UpdatesanitizeUsedOrders(safBroadcastParams);
                }
            }
        }

        private void UpdatesanitizeUsedOrders(SafBroadcastParams safBroadcastParams)
        {
            // Report type 49 records the fill quantity in PartFilledQty before routing. This path
            // never removes entries.
            if (safBroadcastParams.ReportType == 49)
            {
                NRenewDynamicValues(safBroadcastParams, true);
            }
            // Algo orders return early, so UpdateOrder and its notification are skipped for them.
            if (DataValidator.IsAlgoPriceType.Invoke(safBroadcastParams.PriceType))
            {
                UpdateAlgoOrder(safBroadcastParams);
                return;
            }
            // Batches arriving through this path are treated as snapshot data for the notification
            // popup.
            UpdateOrder(safBroadcastParams, IsSnapshot: true);
        }

        internal void RepaintOrderBook()
        {
            List<string> list = new List<string>();
            string errorText = string.Empty;
            // Every book row that CanCancelOrder accepts is collected first, and cancels are sent
            // only afterwards, so the loop never iterates the collection while cancels are in
            // flight. errorText is reused across all checks.
            foreach (OrderBookItem item in BookNorenCollection())
            {
                if (DataValidator.CanCancelOrder(item, ref errorText, false, false))
                {
                    list.Add(item.OrderNum);
                }
            }
            // With nothing cancellable, no request, log message or sound is produced.
            if (list.Count == 0)
            {
                return;
            }
            // Tells CancelOrder whether this is part of a batch; a single cancellable order is
            // sent with false.
            bool isMulipleOrders = list.Count > 1;
            foreach (string item2 in list)
            {
                CancelOrderParams cancelOrderParams = new CancelOrderParams();
                // OrderNum is held as a string and converted back to the numeric order number the
                // cancel request needs.
                cancelOrderParams.NorenOrdNum = UFT_Convertor.GetULongValue(item2);
                cancelOrderParams.OrdSrc = string.Empty;
                cancelOrderParams.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(cancelOrderParams, isMulipleOrders, string.Empty);
            }
            UFT_Helper.ShowLogMessage("You cancelled all orders from : " + NorenStores.userData.LoggedInUser, string.Empty, NorenConstants.LogMsgType.Info);
            UFT_Helper.PlaySound();
        }

        public static List<OrderBookItem> UFTHelper(string basket_ordid, string line_ordid, string sunline_ordid)
        {
            List<OrderBookItem> list = new List<OrderBookItem>();
            // A null, empty or whitespace basket id returns an empty list without scanning the
            // book.
            if (string.IsNullOrWhiteSpace(basket_ordid))
            {
                return list;
            }
            foreach (OrderBookItem item in BookNorenCollection())
            {
                if (item.BasketOrdId == basket_ordid)
                {
                    // The line and sub-line ids only narrow the match when they are non-empty; the
                    // double negation is plain equality. For example, basket "7" with empty line
                    // and sub-line ids returns every book row of basket 7.
                    if (string.IsNullOrEmpty(line_ordid) || !(item.LineOrdId != line_ordid))
                    {
                        if (string.IsNullOrEmpty(sunline_ordid) || !(item.SubLineOrdId != sunline_ordid))
                        {
                            list.Add(item);
                        }
                    }
                }
            }
            return list;
        }



        public void UpdateAnOrderList_RecentOrders(IReadOnlyList<SafBroadcastParams> orderBookItems, int i)
        {
            if (orderBookItems == null)
            {
                return;
            }
            // The counter grows by the batch size before processing, and it includes algo orders.
            RecentOrderCount += i;
            for (int j = 0; j < i; j++)
            {
                SafBroadcastParams value = orderBookItems[j];
                // Unlike UpdateAnOrderList, this path applies no account or privilege filter and
                // records no part fills. Its orders are not flagged as snapshot data.
                if (DataValidator.IsAlgoPriceType.Invoke(value.PriceType))
                {
                    UpdateAlgoOrder(value);
                }
                else
                {
                    UpdateOrder(value, IsSnapshot: false);
                }
            }
        }

        public void Updateorderresponse(byte[] obj)
        {
            // The log reports the size of OrderItems as it stands before the re-sort.
            UFT_Helper.ShowLogMessage("Book OrderCount :" + OrderItems.Count, string.Empty, NorenConstants.LogMsgType.Debug);
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Loading)
            {
                UFT_Helper.ShowLogMessage("We are fetching your Orders.Please wait...", string.Empty, NorenConstants.LogMsgType.Info);
            }
            else if (NorenStores.AppStatus == NorenConstants.AppStatus.Ready)
            {
                UFT_Helper.ShowLogMessage("We are fetching your Orders.Please wait...", string.Empty, NorenConstants.LogMsgType.Info);
            }
            // The sort runs detached, so this method returns before the lists are reordered.
            startComplete();
        }


        public static async void startComplete()
        {
            List<OrderBookItem> staticVariable1 = null;
            List<OrderBookItem> staticVariable2 = null;

            // The sorting runs on a worker thread so that the UI stays responsive. If it throws,
            // the book and trade lists are left as they are.
            await Task.Run(() =>
            {
                try
                {
                    // OrderNum is a string, so the sort is by text, not by number: "10" comes
                    // before "9".
                    staticVariable1 = BookNorenCollection().OrderBy(x => x.OrderNum).ToList();

                    staticVariable2 = TradeNorenCollection().OrderBy(x => x.OrderNum).ToList();

                }
                catch (Exception)
                {
                    UFT_Helper.ShowLogMessage("Startcomplete error in thread : ", string.Empty, NorenConstants.LogMsgType.Info);
                }
            });

            await Task.Run(() =>
            {
                // If either sort failed, neither list is replaced.
                if (staticVariable1 == null || staticVariable2 == null)
                    return;
                ((DispatcherObject)Application.Current).Dispatcher.Invoke(() =>
                {
                    BookNorenCollection().Clear();
                    BookNorenCollection().AddRange(staticVariable1.AsEnumerable());

                    TradeNorenCollection().Clear();
                    TradeNorenCollection().AddRange(staticVariable2.AsEnumerable());
                });
            });

            ObservableCollection<OrderBookItem> orderBookList = AlgoOrderBookList;
            if (orderBookList != null)
            {
                // The algo list is rebuilt newest first by NorenTimeStamp. The earlier local is
                // reused only as a temporary copy here.
                staticVariable1 = orderBookList.OrderByDescending(x => x.NorenTimeStamp).ToList();
                orderBookList.Clear();
                foreach (OrderBookItem item in staticVariable1)
                {
                    orderBookList.Add(item);
                }
            }
        }

        public void Updatebookitem(BluLinkOrdnum bluLinkOrdnum, bool isRemoving)
        {
            // Unknown order numbers and null entries are ignored.
            if (OrderItems.TryGetValue(bluLinkOrdnum.NorenOrdNum, out var orderBookItem) && orderBookItem != null)
            {
                if (!isRemoving)
                {
                    orderBookItem.BasketOrdId = bluLinkOrdnum.BasketOrderId.ToString();
                    orderBookItem.LineOrdId = bluLinkOrdnum.LineOrderId.ToString();
                    // A zero sub-line id leaves any existing SubLineOrdId unchanged.
                    if (bluLinkOrdnum.SubLineOrderId != 0L)
                    {
                        orderBookItem.SubLineOrdId = bluLinkOrdnum.SubLineOrderId.ToString();
                    }
                    orderBookItem.IsBasketOrder = true;
                    return;
                }
                orderBookItem.BasketOrdId = string.Empty;
                orderBookItem.LineOrdId = string.Empty;
                // Unlinking clears the sub-line id only when the original sub-line id was
                // non-zero. Otherwise it stays as it was, while the basket and line ids are always
                // cleared.
                if (bluLinkOrdnum.OrgSubLineOrderId != 0L)
                {
                    orderBookItem.SubLineOrdId = string.Empty;
                }
                orderBookItem.IsBasketOrder = false;
            }
        }

        public void PlaceOrder(PlaceOrderParams placeOrderParams, ScripData scripData)
        {
            // No order is sent from here. The parameters go to the TPIN validation window, which
            // is opened through RunOnStaThreadWhenReady with the value 300.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, delegate
            {
                UFT_Invoker.InvokeWindow_TPinValidation(placeOrderParams, scripData);
            });
        }

        public void AModifyorder(ModifyOrderParams modifyOrderParams, ScripData scripData, OrderBookItem yyOrderBookItem)
        {
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, delegate
            {
                UFT_Invoker.InvokeWindow_TPinValidation(modifyOrderParams, scripData, yyOrderBookItem);
            });
        }

        public void UFT_Otpvalidation(object type, OrderBookItem orderBookItem)
        {
            try
            {
                // The dialog is owned by the main window, so it stays above it while it is open.
                OTPValidationwin window = new OTPValidationwin
                {
                    Owner = App.MainWindow
                };
                // With no order item, LoadOrderParams gets only the type. ShowDialog blocks until
                // the window closes.
                if (orderBookItem != null)
                {
                    window.LoadOrderParams(new object[] { type, orderBookItem });
                }
                else
                {
                    window.LoadOrderParams(new object[] { type });
                }
                // Any exception while building or showing the window is caught and dropped, so the
                // caller gets no signal that validation did not run.
                window.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
