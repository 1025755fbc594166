/*
 * Keeps the in-memory order book for baskets, their lines and their sub-lines, and feeds the grids
 * that show them. Broadcast updates come in through Add_TradeToTable for baskets,
 * Add_RootTradeToTable for the line tree under a basket, and Add_LineToTable for the flat line
 * grid. Each item is found by a string or numeric key in a dictionary; a new item is created only
 * when the key is unknown. An item sits either in an active collection or in a cancelled
 * collection, and an update can move it between the two. Timers on the WPF dispatcher apply
 * pending grid updates and refresh prices, and the notification methods play sounds, show popups
 * or show toasts according to user settings.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using static MilaBex.NorenConstants;
namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Whether values are rounded off; only stored and returned by IsRoundOff here.
        /// </summary>
        private bool _isroundoff = true;

        /// <summary>
        /// Basket items keyed by basket order id. Add_TradeToTable fills it and RemoveBlUFromTable
        /// removes from it, so it decides whether a broadcast creates a new item or updates one.
        /// </summary>
        public Dictionary<ulong, BluBookItem> BluDict;
        /// <summary>
        /// Baskets shown as active. An item is in this collection or in _cancelledbasketitems, and
        /// updates move it between the two.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> _basketitems;
        private DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> _cancelledbasketitems;

        /// <summary>
        /// Flat line and sub-line rows filled by Add_LineToTable. A sub-line row is placed right
        /// after the row of its parent line.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> _lineitems;
        private DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> _cancelledlineitems;

        private DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> _MultiLUItems;

        /// <summary>
        /// Line items keyed "basket#line". Sub-line items are also added here under
        /// "basket#line#subline", so later broadcasts for a sub-line match this dictionary first.
        /// </summary>
        public Dictionary<string, LineBookItem> NotMultiLU_Line;
        /// <summary>
        /// Sub-line items keyed "basket#line#subline". An entry is added only when the parent
        /// "basket#line" node was found in NotMultiLU_Line.
        /// </summary>
        public Dictionary<string, LineBookItem> MultiLU_Line;
        private Dictionary<string, LineBookItem> MultiLU_Line_OpenSubOrder;
        /// <summary>
        /// Pending algo executor statuses keyed "Pid#iLegId". Add_LineToTable sends and removes an
        /// entry when the first line with that key arrives.
        /// </summary>
        private Dictionary<string, OmsProtos.AlgoExecutorStatus> MultiLU_Line_AlgoStatus;

        /// <summary>
        /// Static, so every BluStore instance shares this table.
        /// </summary>
        private static DevExpress.Xpf.Core.ObservableCollectionCore<BluSubLineItem> _bluSubLineTable;

        /// <summary>
        /// Line and sub-line items for the flat grid, keyed like NotMultiLU_Line. An entry remains
        /// after RemoveLineFromTable takes the row out of MultiLU_SubLineTable.
        /// </summary>
        public Dictionary<string, LineBookItem> MultiLU_SubLineNodes;
        /// <summary>
        /// Static table that the constructor replaces, so each new BluStore resets it for every
        /// instance.
        /// </summary>
        private static DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> _MultiLU_SubLineTable;

        /// <summary>
        /// Keeps the first item seen for each basket id. Later new items with the same id copy its
        /// Warning instead of replacing the entry.
        /// </summary>
        public Dictionary<ulong, BluBookItem> BluDictMultiLU;

        public Dictionary<string, ObservableCollection<LineBookItem>> MultiLU_ChildMergedPortFolioNodes;
        private static ObservableCollection<LineBookItem> _MultiLU_ChildMergedPortFolioTable;

        private ObservableCollection<string> _serviceTarget;
        /// <summary>
        /// Static flag shared by every instance; it is not read or written in this class.
        /// </summary>
        public static bool isOrderModifiedbyPopup = false;

        private bool isLineAccount = false;
        private bool isBluAccount = false;
        /// <summary>
        /// The public property for this field is the lowercase isPortolioAccount, and
        /// Add_RootTradeToTable uses both names. Together with isLineAccount it records which kind
        /// of id the last root-trade broadcast carried.
        /// </summary>
        private bool IsPortolioAccount = false;
        /// <summary>
        /// Set by every call to Add_TradeToTable: true when that call's order category was the
        /// open-order category.
        /// </summary>
        public bool IsOpenOrderMap;

        private Dictionary<string, string> _settingProperties = new Dictionary<string, string>();

        //Refresh Update Timer
        public DispatcherTimer notificationtimer;
        /// <summary>
        /// One-second timer whose tick applies pending grid updates and then refreshes prices (see
        /// tmer).
        /// </summary>
        public DispatcherTimer UpdateFreesedTimer;
        /// <summary>
        /// Fill summaries keyed by string. The constructor creates it empty; it is not filled here.
        /// </summary>
        private Dictionary<string, ObservableCollection<MultiLU_ItemData>> _fillsummarydata;

        //to whome UI need to refresh
        private OrderInfo _whomeNeedToRefresh;
        /// <summary>
        /// Counts calls to ReDriveRejectedLines since the last time results were shown. It is
        /// static, so all instances share the count.
        /// </summary>
        private static int helpfor_reassignLines = 0;
        /// <summary>
        /// Static list of re-drivable top-level lines collected over ReDriveRejectedLines calls and
        /// passed to the re-drive window.
        /// </summary>
        public static List<LineBookItem> _reassignlines = new List<LineBookItem>();
        private string _refreshTargetID = string.Empty;
        public bool ShowBluVar;
        private ObservableCollection<AggFillsInfoItem> _AggFillsInfoItemLinebyOrderId;
        private Dictionary<string, AggFillsInfoItem> _AggFillsInfoItemLinebyUniqueId;
        private List<string> _pendingLines_shownInReDrive = new List<string>();
        /// <summary>
        /// Defaults to true. InitTimers can clear it, and Add_TradeToTable reads it to decide how
        /// to notify about new orders.
        /// </summary>
        public bool IsFreezeNewOrder = true;
        public List<string> open_order_sublines_list = [];
        private Dictionary<string, string> _scrips_id_price = new Dictionary<string, string>();


        public bool IsRoundOff
        {

            get { return _isroundoff; }
            set { _isroundoff = value; }
        }
        public DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> BasketItems
        {
            get { return _basketitems; }
            set { _basketitems = value; }
        }
        public DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> CancelledBasketItems
        {
            get { return _cancelledbasketitems; }
            set { _cancelledbasketitems = value; }
        }
        public DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> LineItems
        {
            get { return _lineitems; }
            set { _lineitems = value; }
        }
        public DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> CancelledLineItems
        {
            get { return _cancelledlineitems; }
            set { _cancelledlineitems = value; }
        }


        public static DevExpress.Xpf.Core.ObservableCollectionCore<BluSubLineItem> BluSubLineTable
        {
            get { return _bluSubLineTable; }
            set { _bluSubLineTable = value; }

        }

        public static DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem> MultiLU_SubLineTable
        {
            get { return _MultiLU_SubLineTable; }
            set { _MultiLU_SubLineTable = value; }

        }

        public static ObservableCollection<LineBookItem> MultiLU_ChildMergedPortFolioTable
        {
            get { return _MultiLU_ChildMergedPortFolioTable; }
            set { _MultiLU_ChildMergedPortFolioTable = value; }
        }
        public ObservableCollection<string> serviceTarget
        {
            get { return _serviceTarget; }
            set { _serviceTarget = value; }
        }

        public bool IsLineAccount
        {
            get { return isLineAccount; }
            set { isLineAccount = value; }
        }
        public bool IsBluAccount
        {
            get { return isBluAccount; }
            set { isBluAccount = value; }
        }
        /// <summary>
        /// The lowercase property wraps the uppercase field IsPortolioAccount, the reverse of the
        /// usual naming; keep both in mind when searching for uses.
        /// </summary>
        public bool isPortolioAccount
        {
            get { return IsPortolioAccount; }
            set { IsPortolioAccount = value; }
        }

        public Dictionary<string, string> SomeProperties
        {
            get { return _settingProperties; }
            set { _settingProperties = value; }
        }
        public Dictionary<string, ObservableCollection<MultiLU_ItemData>> FillsSummaryData
        {
            get { return _fillsummarydata; }
            set { _fillsummarydata = value; }
        }

        public OrderInfo WhomeNeedToRefresh
        {
            get { return _whomeNeedToRefresh; }
            set { _whomeNeedToRefresh = value; }
        }
        public string RefreshTargetID
        {
            get { return _refreshTargetID; }
            set { _refreshTargetID = value; }
        }

        public DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> MultiLU_AggregatedItems
        {
            get { return _MultiLUItems; }
            set { _MultiLUItems = value; }
        }


        /// <summary>
        /// Creates every dictionary and collection empty, so the add methods can call TryGetValue
        /// and Add without null checks. It also assigns the static MultiLU_SubLineTable and
        /// MultiLU_ChildMergedPortFolioTable, which resets them for every instance. BluSubLineTable
        /// is not assigned here.
        /// </summary>
        public BluStore()
        {
            BluDict = new Dictionary<ulong, BluBookItem>();
            this.MultiLU_AggregatedItems = new ObservableCollectionCore<BluBookItem>();

            NotMultiLU_Line = new Dictionary<string, LineBookItem>();
            MultiLU_SubLineNodes = new Dictionary<string, LineBookItem>();
            MultiLU_Line_OpenSubOrder = new Dictionary<string, LineBookItem>();
            MultiLU_Line_AlgoStatus = new Dictionary<string, OmsProtos.AlgoExecutorStatus>();
            MultiLU_SubLineTable = new ObservableCollectionCore<LineBookItem>();
            MultiLU_Line = new Dictionary<string, LineBookItem>();

            BluDictMultiLU = new Dictionary<ulong, BluBookItem>();
            MultiLU_ChildMergedPortFolioNodes = new Dictionary<string, ObservableCollection<LineBookItem>>();
            // The value is created as a DevExpress ObservableCollectionCore and stored through a
            // property typed as the base ObservableCollection.
            MultiLU_ChildMergedPortFolioTable = new ObservableCollectionCore<LineBookItem>();
            serviceTarget = new ObservableCollection<string>();

            this._AggFillsInfoItemLinebyOrderId = new ObservableCollection<AggFillsInfoItem>();
            this._AggFillsInfoItemLinebyUniqueId = new Dictionary<string, AggFillsInfoItem>();
            this.FillsSummaryData = new Dictionary<string, ObservableCollection<MultiLU_ItemData>>();
            BasketItems = new DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem>();
            this.CancelledBasketItems = new DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem>();
            LineItems = new DevExpress.Xpf.Core.ObservableCollectionCore<LineBookItem>();
            this.CancelledLineItems = new ObservableCollectionCore<LineBookItem>();
        }

        /// <summary>
        /// Call after the constructor, because it adds to serviceTarget, which the constructor
        /// creates. Both timers are DispatcherTimers, so their ticks run on the UI dispatcher
        /// thread, where the bound collections can be changed. Only UpdateFreesedTimer is started
        /// here. The role checks and the freeze setting set flags on the shared
        /// NorenStores.bluStore instance, not on this, unless this is that instance.
        /// </summary>
        public void InitTimers()
        {
            notificationtimer = new DispatcherTimer();
            notificationtimer.Interval = TimeSpan.FromMilliseconds(5000);
            notificationtimer.Tick += new EventHandler(notificationtimer_tick);
            UpdateFreesedTimer = new DispatcherTimer();
            UpdateFreesedTimer.Interval = TimeSpan.FromMilliseconds(1000);
            UpdateFreesedTimer.Tick += new EventHandler(this.tmer);
            UpdateFreesedTimer.Start();
            serviceTarget.Add("");
            if (UFT_Helper.IsRoleEnabled(""))
            {
                serviceTarget.Add("");
            }
            // When the settings store returns something other than the fallback passed to
            // GetValue, new-order updates are no longer frozen. Add_TradeToTable then notifies
            // about new orders only for the broadcast indicator checked there.
            if (NorenStores.settingsStore.GetValue(UFTConstants.FREEZENEWORDER, "") != "")
            {
                NorenStores.bluStore.IsFreezeNewOrder = false;
            }
            if (UFT_Helper.IsRoleEnabled(""))
            {
                NorenStores.bluStore.ShowBluVar = true;
            }
        }

        public void SetWhomeNeedToRefresh(OrderInfo target)
        {
            this.WhomeNeedToRefresh = target;
        }

        /// <summary>
        /// Runs each second. For each of the four grid collections that is still locked by a
        /// DevExpress BeginUpdate, it calls EndUpdate, so the grid receives the buffered changes as
        /// one refresh instead of one per row. It then refreshes prices.
        /// </summary>
        private void tmer(object sender, EventArgs e)
        {
            if (this.BasketItems.IsLockUpdate)
                this.BasketItems.EndUpdate();
            if (this.CancelledBasketItems.IsLockUpdate)
                this.CancelledBasketItems.EndUpdate();
            if (this.LineItems.IsLockUpdate)
                this.LineItems.EndUpdate();
            if (this.CancelledLineItems.IsLockUpdate)
                this.CancelledLineItems.EndUpdate();
            ltp_upd();
        }

        /// <summary>
        /// Does nothing unless ShowBluVar is set. Otherwise it copies LTP, IndClosePrice and
        /// CloseRefPrice from each item's ScripInfo into the item, for active and cancelled baskets
        /// and lines. Items with no ScripInfo keep their old values.
        /// </summary>
        public void ltp_upd()
        {
            if (ShowBluVar)
            {
                foreach (BluBookItem i in this.BasketItems)
                {
                    if (i.ScripInfo != null)
                    {
                        i.LTP = i.ScripInfo.LTP;
                        i.IndClosePrice = i.ScripInfo.IndClosePrice;
                        i.CloseRefPrice = i.ScripInfo.CloseRefPrice;
                    }
                }
                foreach (LineBookItem i in this.LineItems)
                {
                    if (i.ScripInfo != null)
                    {
                        i.LTP = i.ScripInfo.LTP;
                        i.IndClosePrice = i.ScripInfo.IndClosePrice;
                        i.CloseRefPrice = i.ScripInfo.CloseRefPrice;
                    }
                }

                foreach (BluBookItem i in CancelledBasketItems)
                {
                    if (i.ScripInfo != null)
                    {
                        i.LTP = i.ScripInfo.LTP;
                        i.IndClosePrice = i.ScripInfo.IndClosePrice;
                        i.CloseRefPrice = i.ScripInfo.CloseRefPrice;
                    }
                }
                foreach (LineBookItem i in this.CancelledLineItems)
                {
                    if (i.ScripInfo != null)
                    {
                        i.LTP = i.ScripInfo.LTP;
                        i.IndClosePrice = i.ScripInfo.IndClosePrice;
                        i.CloseRefPrice = i.ScripInfo.CloseRefPrice;
                    }
                }
            }


        }

        /// <summary>
        /// Plays at most one sound per tick, according to WhomeNeedToRefresh. Blu and CancelBlu
        /// both check the BasketUpdate setting and Line checks LineUpdate. SubLine and any other
        /// value play nothing, and so does a missing or null setting.
        /// </summary>
        private void notificationtimer_tick(object sender, EventArgs e)
        {
            switch (WhomeNeedToRefresh)
            {
                case OrderInfo.Blu:
                    if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.BasketUpdate, out NotifyTabClass instance))
                    {
                        if (instance != null)
                        {
                            if (instance.Sound)
                            {
                                UFT_Helper.PlaySound();
                            }
                        }
                    }
                    break;
                case OrderInfo.Line:
                    if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.LineUpdate, out NotifyTabClass instance1))
                    {
                        if (instance1 != null)
                        {
                            if (instance1.Sound)
                            {
                                UFT_Helper.PlaySound();
                            }
                        }
                    }
                    break;
                case OrderInfo.CancelBlu:
                    if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.BasketUpdate, out NotifyTabClass instance2))
                    {
                        if (instance2 != null)
                        {
                            if (instance2.Sound)
                            {
                                UFT_Helper.PlaySound();
                            }
                        }
                    }
                    break;
                case OrderInfo.SubLine:
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Removes the basket from BasketItems and BluDict only. The item stays in
        /// CancelledBasketItems and BluDictMultiLU if it is there, and a null dictionary entry is
        /// left in place.
        /// </summary>
        public void RemoveBlUFromTable(ulong basketId)
        {
            BluBookItem i = null;
            if (BluDict.TryGetValue(basketId, out i))
            {
                if (i != null)
                {
                    this.BasketItems.Remove(i);
                    this.BluDict.Remove(basketId);
                }
            }
        }
        public void RemoveLineFromTable(OmsProtos.BluBroadcastParams TradeDetails)
        {
            LineBookItem i = null;
            string UniqId = string.Empty;
            if (TradeDetails.SubLineOrderId == 0)
            {
                UniqId = TradeDetails.BasketOrderId + "#" + TradeDetails.LineOrderId;
            }
            else
            {
                UniqId = TradeDetails.BasketOrderId + "#" + TradeDetails.LineOrderId + "#" + TradeDetails.SubLineOrderId;
            }
            if (this.MultiLU_SubLineNodes.TryGetValue(UniqId, out i))
            {
                if (i != null)
                {
                    MultiLU_SubLineTable.Remove(i);
                }
            }
        }

        /// <summary>
        /// Adds a basket or applies an update to it, then calls BluUpdate on the item. An existing
        /// key with a null item returns before BluUpdate.
        /// </summary>
        public void Add_TradeToTable(OmsProtos.BluBroadcastParams TradeDetails, string ordtype)
        {
            BluBookItem item = null;
            if (ordtype == OrderCategoryTypes.OpenOrder)
            {
                IsOpenOrderMap = true;
            }
            else
            {
                IsOpenOrderMap = false;
            }

            if (BluDict.TryGetValue(TradeDetails.BasketOrderId, out item))
            {
                if (item == null) return;
                // The third argument marks this as an update of an existing item. Per the branches
                // below, a return of 1 moves the item from active to cancelled, 2 moves it back,
                // and 0 leaves it where it is. The moved item is inserted at index 0 so it shows
                // at the top.
                var istablechange = SendChangedBLUToMap(item, TradeDetails, true);
                if (istablechange != 0)
                {
                    if (istablechange == 1)
                    {
                        BasketItems.Remove(item);
                        CancelledBasketItems.Insert(0, item);
                    }
                    else if (istablechange == 2)
                    {
                        this.CancelledBasketItems.Remove(item);
                        this.BasketItems.Insert(0, item);
                    }
                }
                //according to user set to freeze the new order updates
                if (ordtype != OrderCategoryTypes.OpenOrder && IsFreezeNewOrder)
                {
                    UFT_Helper.Play_Sound_Noti_UI(item, false);
                }
            }
            else
            {
                item = new BluBookItem();
                // Fills the new item from the broadcast first, because its BasketOrderState
                // chooses the collection it goes into.
                SendChangedBLUToMap(item, TradeDetails);
                if (item.BasketOrderState == NorenConstants.OpenOrder)
                {
                    this.BasketItems.Insert(0, item);
                }
                else
                {
                    this.CancelledBasketItems.Insert(0, item);
                }
                // TryAdd keeps an earlier entry for the same id instead of throwing.
                this.BluDict.TryAdd(TradeDetails.BasketOrderId, item);

                BluBookItem itemexit = null;
                // The first item registered for a basket stays in BluDictMultiLU. A later new item
                // for that id only takes over its Warning; null stays null through the ?.
                // operator.
                if (!BluDictMultiLU.TryGetValue(TradeDetails.BasketOrderId, out itemexit))
                {
                    BluDictMultiLU.Add(TradeDetails.BasketOrderId, item);
                }
                else
                {
                    item.Warning = itemexit?.Warning;
                }
                //according to user set to freeze the new order updates
                if (ordtype != OrderCategoryTypes.OpenOrder)
                {
                    if (IsFreezeNewOrder)
                    {
                        UFT_Helper.Play_Sound_Noti_UI(item, true);
                    }
                    else if (TradeDetails.BcastInd == 84)
                    {
                        UFT_Helper.Play_Sound_Noti_UI(item, false);
                    }
                }

            }
            BluUpdate(item);
        }

        /// <summary>
        /// Places a line or sub-line into the tree under its basket: line items go into the
        /// basket's LineData, and sub-line items go into their parent line's SubLineData. The id
        /// type of the broadcast is stored in IsLineAccount and IsPortolioAccount and then read
        /// back, so these flags describe the last call. A sub-line can be linked only when its
        /// parent "basket#line" node has already been added to NotMultiLU_Line, so the parent's
        /// broadcast must be handled first. rootlineorder reaches UpdateBluItemC only for existing
        /// items; new items get false, false.
        /// </summary>
        public void Add_RootTradeToTable(OmsProtos.BluBroadcastParams TradeDetails, string ordtype, bool rootlineorder)
        {


            LineBookItem item = null;
            LineBookItem LineItem = null;

            string uniqueId = string.Empty;

            // A SubLineOrderId of 0 means a line, keyed "basket#line"; any other value is a
            // sub-line, keyed "basket#line#subline".
            if (TradeDetails.SubLineOrderId == 0)
            {
                uniqueId = TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString();
                this.IsLineAccount = true;
                IsPortolioAccount = false;
            }
            //its portolio
            else
            {
                uniqueId = TradeDetails.BasketOrderId + "#" + TradeDetails.LineOrderId + "#" + TradeDetails.SubLineOrderId;
                this.IsLineAccount = false;
                IsPortolioAccount = true;
            }

            // This branch handles a known basket: its BluBookItem receives new lines in LineData.
            // A null basket entry stops processing.
            if (BluDict.TryGetValue(TradeDetails.BasketOrderId, out BluBookItem bitem))
            {
                if (bitem == null) return;
                if (NotMultiLU_Line.TryGetValue(uniqueId, out item))
                {
                    if (item == null) return;
                    // Re-adds the item to the basket's LineData if it is missing, so the tree
                    // stays whole when the item was registered before its basket was known.
                    if (!bitem.LineData.Contains(item))
                    {
                        bitem.LineData.Add(item);
                    }

                    //deciding wheter order is type of portolio or line
                    if (this.IsLineAccount)
                    {

                        UpdateBluItemC(item, TradeDetails, true, rootlineorder);
                    }
                    else
                    {


                        UpdateBluItemC(item, TradeDetails, true, rootlineorder);
                    }

                }
                else if (MultiLU_Line.TryGetValue(uniqueId, out LineItem))
                {
                    if (LineItem == null) return;
                    if (this.NotMultiLU_Line.TryGetValue(TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString(), out LineBookItem line))
                    {
                        if (line != null && !line.SubLineData.Contains(LineItem))
                        {
                            line.SubLineData.Add(LineItem);
                        }
                    }
                    UpdateBluItemC(LineItem, TradeDetails, true, rootlineorder);

                    return;
                }
                else
                {
                    // This is a new key. The item is registered in the basket's LineData and in
                    // NotMultiLU_Line before linking, so later broadcasts find it in the first
                    // branch.
                    item = new LineBookItem();
                    UpdateBluItemC(item, TradeDetails, false, false);
                    bitem.LineData.Add(item);
                    NotMultiLU_Line.Add(uniqueId, item);
                    // For a sub-line, it links to the parent "basket#line" node and records the
                    // item in MultiLU_Line. If there is no parent node, the sub-line stays only in
                    // NotMultiLU_Line and the basket's LineData.
                    if (this.isPortolioAccount)
                    {
                        if (NotMultiLU_Line.TryGetValue(TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString(), out LineBookItem nodes))
                        {
                            if (nodes != null)
                            {
                                nodes.SubLineData.Add(item);
                            }
                            MultiLU_Line.Add(uniqueId, item);
                            return;
                        }
                    }

                }
            }
            else
            {
                if (NotMultiLU_Line.TryGetValue(uniqueId, out item))
                {
                    if (item == null) return;
                    //deciding wheter order is type of portolio or line
                    if (this.IsLineAccount)
                    {
                        UpdateBluItemC(item, TradeDetails, true, rootlineorder);
                    }
                    else
                    {
                        UpdateBluItemC(item, TradeDetails, true, rootlineorder);
                    }
                }
                else if (MultiLU_Line.TryGetValue(uniqueId, out LineItem))
                {
                    if (LineItem == null) return;
                    if (this.NotMultiLU_Line.TryGetValue(TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString(), out LineBookItem line))
                    {
                        if (line != null && !line.SubLineData.Contains(LineItem))
                        {
                            line.SubLineData.Add(LineItem);
                        }
                    }
                    UpdateBluItemC(LineItem, TradeDetails, true, rootlineorder);

                    return;
                }
                else
                {
                    item = new LineBookItem();
                    UpdateBluItemC(item, TradeDetails, false, false);
                    // TryAdd and the TryAdd into MultiLU_Line below skip duplicates instead of
                    // throwing, unlike the known-basket branch, which uses Add.
                    NotMultiLU_Line.TryAdd(uniqueId, item);
                    if (this.isPortolioAccount)
                    {
                        if (NotMultiLU_Line.TryGetValue(TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString(), out LineBookItem nodes))
                        {
                            if (nodes != null)
                            {
                                nodes.SubLineData.Add(item);
                            }
                            MultiLU_Line.TryAdd(uniqueId, item);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the sub lines of a line.
        /// </summary>
        /// <param name="BasketOrderId"></param>
        /// <param name="LineOrderId"></param>
        /// <returns></returns>
        public ObservableCollection<LineBookItem> GetParticularMergedPortFolioChildNodes(string BasketOrderId, string LineOrderId)
        {
            // Looks up the parent line node by "basket#line" and returns its SubLineData, or null
            // when the node is missing or null.
            string uniqueId = BasketOrderId + "#" + LineOrderId;
            if (NotMultiLU_Line.TryGetValue(uniqueId, out LineBookItem node) && node != null)
            {
                return node.SubLineData;
            }
            return null;
        }

        /// <summary>
        /// Returns a new collection holding only the sub-lines of "bid#bodlineid" whose Status
        /// passes DataValidator.IsOmpanyOrderExecuted. The result is empty when none pass, and null
        /// when the line is unknown.
        /// </summary>
        public ObservableCollection<LineBookItem> GetParticularLineFromSubLine(string bid, string bodlineid)
        {
            LineBookItem sublineitem = null;
            ObservableCollection<LineBookItem> lineitems = new ObservableCollection<LineBookItem>();
            string uniqueId = bid + "#" + bodlineid;
            if (NotMultiLU_Line.TryGetValue(uniqueId, out sublineitem) && sublineitem != null)
            {
                foreach (LineBookItem item in sublineitem.SubLineData)
                {
                    if (DataValidator.IsOmpanyOrderExecuted(item.Status))
                    {
                        lineitems.Add(item);
                    }
                }
                return lineitems;
            }
            return null;

        }

        /// <summary>
        /// Keeps the flat line grid in step with broadcasts. A top-level line goes to index 0 of
        /// its collection, and a sub-line goes directly after the row of its parent
        /// (GetParProxyOfSubOrder). If the parent is not in that collection, IndexOf gives -1, so
        /// the sub-line is inserted at index 0. Budget volume is updated afterwards for new and
        /// existing items alike. A null entry for an existing key returns before that.
        /// </summary>
        public void Add_LineToTable(OmsProtos.BluBroadcastParams TradeDetails, bool IsOpenOrder)
        {
            LineBookItem item = null;
            string uniqueIdPerTansTypePerAcc = string.Empty;
            string uniqueId = string.Empty;

            LineBookItem parentLine = null;
            OmsProtos.AlgoExecutorStatus arrivedAlgoExeutor = null;

            //if its line
            if (TradeDetails.SubLineOrderId == 0)
            {
                uniqueId = TradeDetails.BasketOrderId.ToString() + "#" + TradeDetails.LineOrderId.ToString();
            }
            //its portolio
            else
            {
                uniqueId = TradeDetails.BasketOrderId + "#" + TradeDetails.LineOrderId + "#" + TradeDetails.SubLineOrderId;
            }
            if (MultiLU_SubLineNodes.TryGetValue(uniqueId, out item))
            {
                if (item == null) return;

                // The return value follows the same contract as in Add_TradeToTable: 1 moves the
                // row from LineItems to CancelledLineItems, 2 moves it back, and 0 keeps it in
                // place. The parent is looked up before the move, so the row lands next to its
                // parent in the target collection.
                var istablechange = UpdateBluItemC(item, TradeDetails, false, IsOpenOrder);

                if (parentLine == null)
                {
                    parentLine = GetParProxyOfSubOrder(item);
                }
                if (istablechange != 0)
                {
                    if (istablechange == 1)
                    {
                        this.LineItems.Remove(item);
                        if (!string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            var ind = this.CancelledLineItems.IndexOf(parentLine);
                            this.CancelledLineItems.Insert(ind + 1, item);
                        }
                        else
                        {
                            this.CancelledLineItems.Insert(0, item);
                        }
                    }
                    else if (istablechange == 2)
                    {
                        this.CancelledLineItems.Remove(item);
                        if (!string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            var ind = this.LineItems.IndexOf(parentLine);
                            this.LineItems.Insert(ind + 1, item);
                        }
                        else
                        {
                            this.LineItems.Insert(0, item);
                        }
                    }
                }
            }
            else
            {
                item = new LineBookItem();
                UpdateBluItemC(item, TradeDetails, false, false);
                // Add is safe here because the key was just shown to be absent. The item must be
                // filled first, because Pid, iLegId, SubLineOrdId and BasketOrderState are read
                // from it below.
                MultiLU_SubLineNodes.Add(uniqueId, item);
                {
                    //close pending algo executor status of this line
                    if (!string.IsNullOrEmpty(item.iLegId) && item.iLegId != "0")
                    {
                        if (MultiLU_Line_AlgoStatus.TryGetValue(item.Pid + "#" + item.iLegId.ToString(), out arrivedAlgoExeutor))
                        {
                            NorenBluApi.BluReqBroker.SendGtBluAlgoExeRequest(arrivedAlgoExeutor, null);
                            MultiLU_Line_AlgoStatus.Remove(item.Pid + "#" + item.iLegId.ToString());
                        }
                    }
                }
                if (parentLine == null)
                {
                    parentLine = GetParProxyOfSubOrder(item);
                }

                // A new row goes to LineItems when its BasketOrderState is the open-order state,
                // and to CancelledLineItems otherwise.
                if (item.BasketOrderState == NorenConstants.OpenOrder)
                {
                    if (!string.IsNullOrEmpty(item.SubLineOrdId))
                    {
                        var ind = this.LineItems.IndexOf(parentLine);
                        this.LineItems.Insert(ind + 1, item);
                    }
                    else
                    {
                        this.LineItems.Insert(0, item);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(item.SubLineOrdId))
                    {
                        var ind = this.CancelledLineItems.IndexOf(parentLine);
                        this.CancelledLineItems.Insert(ind + 1, item);
                    }
                    else
                    {
                        this.CancelledLineItems.Insert(0, item);
                    }
                }
            }

            #region Data for Data Driven Apps
            // Budget volume is keyed by "symbol#account#transtype". For NSE items it runs twice
            // when ScripInfo exists: once with TradSym and once with ScripInfo.Trading_Symbol.
            // Other segments use TradSym only.
            if (item.ExchSeg == "NSE")
            {
                uniqueIdPerTansTypePerAcc = item.TradSym + "#" + item.AccId + "#" + item.TransType;
                BudgetVolumeForSymbol(item, uniqueIdPerTansTypePerAcc);

                if (item.ScripInfo != null)
                {
                    uniqueIdPerTansTypePerAcc = item.ScripInfo.Trading_Symbol + "#" + item.AccId + "#" + item.TransType;
                    BudgetVolumeForSymbol(item, uniqueIdPerTansTypePerAcc);
                }
            }
            else
            {
                uniqueIdPerTansTypePerAcc = item.TradSym + "#" + item.AccId + "#" + item.TransType;
                BudgetVolumeForSymbol(item, uniqueIdPerTansTypePerAcc);
            }
            #endregion
        }

        /// <summary>
        /// Despite its name, it only returns the current counter; it does not change it.
        /// </summary>
        public static int helpfor_reassignLines_incrementvalue()
        {
            return helpfor_reassignLines;
        }
        /// <summary>
        /// Despite its name, it stores the given value as the counter; callers pass count+1 to
        /// increment it or 0 to reset it.
        /// </summary>
        public static void helpfor_reassignLines_decrementvalue(int value)
        {
            helpfor_reassignLines = value;
        }

        /// <summary>
        /// Collects re-drivable lines for ClientId on each call, but shows the result only when the
        /// call counter reaches the limit parsed from fetchpendinglinelimit_reassignedorder. For
        /// example, with a limit of "3", the first two calls only collect, and the third call shows
        /// the result and resets the counter to 0. A blank ClientId returns before the counter
        /// moves.
        /// </summary>
        internal void ReDriveRejectedLines(string ClientId, string fetchpendinglinelimit_reassignedorder)
        {
            if (string.IsNullOrWhiteSpace(ClientId))
                return;
            string message = string.Empty;
            var reassignableLines = NorenStores.bluStore.GetReassignableLines(ClientId);
            if (reassignableLines != null)
            {
                foreach (LineBookItem i in reassignableLines)
                {
                    // A line is kept only if reassignment is allowed, CanPlaceOrUpdateLine accepts
                    // it, and it is a top-level line with no sub-line id. message holds the text
                    // from the last check, and it is shown when exactly one line was returned.
                    if (i.bAllowReassignLine && DataValidator.CanPlaceOrUpdateLine(i, false, ref message, false))
                    {
                        if (string.IsNullOrEmpty(i.SubLineOrdId))
                        {
                            _reassignlines.Add(i);
                        }
                    }
                }
            }

            helpfor_reassignLines_decrementvalue(helpfor_reassignLines_incrementvalue() + 1);
            // When the limit is reached, there are three outcomes: with collected lines, the
            // re-drive window opens with the static list; with no collected lines, a message box
            // appears; when GetReassignableLines returned null on this last call, the
            // account-not-current message appears.
            if (helpfor_reassignLines_incrementvalue() == UFT_Convertor.GetIntValue(fetchpendinglinelimit_reassignedorder))
            {
                if (_reassignlines.Count > 0)
                {
                    NorenStores.uft_GCommands.OpenWindow(UFTConstants.OpenReDriveRejectedOrder, new Object[] { true, false, _reassignlines });
                }
                else if (reassignableLines != null)
                {
                    if (reassignableLines.Count == 1)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.REDRIVEHEADER, message, NorenConstants.IconType.Information);
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, UFTConstants.REDRIVEHEADER, UFTConstants.NOREDRIVABLEORDERS, NorenConstants.IconType.Information);
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFTConstants.REDRIVEHEADER, UFTConstants.ACCOUNTIDISNOTCURRENT, NorenConstants.IconType.Information);
                }

                helpfor_reassignLines_decrementvalue(0);
            }

        }

        /// <summary>
        /// A non-empty slid uses the sub-line re-drive setting; otherwise the line setting is used.
        /// Toast, sound and popup are each enabled separately. The log line is written in every
        /// case except when the setting entry exists but is null, which returns before the log line
        /// is reached.
        /// </summary>
        public void Send_Redrive_Notifications(string text, string bid, string lid, string slid)
        {
            NotifyTabClass instance = null;
            if (!string.IsNullOrEmpty(slid))
            {
                if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.SubLineReDriveUpdate, out instance))
                {
                    if (instance == null) return;
                    if (instance.Toast)
                    {
                        NotifyManager.NotifyLog($"ReDrive-LID:{lid},Msg:{text},BID:{bid}", false);
                    }
                    if (instance.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (instance.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.SubLineOrderRedrive, $"ReDrive-LID:{lid},Msg:{text},BID:{bid}", NorenConstants.IconType.Important);
                    }
                }
            }
            else
            {
                if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.ReDriveUpdate, out instance))
                {
                    if (instance == null) return;
                    if (instance.Toast)
                    {
                        NotifyManager.NotifyLog($"ReDrive-LID:{lid},Msg:{text},BID:{bid}", false);
                    }
                    if (instance.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (instance.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.OrderRedrive, $"ReDrive-LID:{lid},Msg:{text},BID:{bid}", NorenConstants.IconType.Important);
                    }
                }
            }
            UFT_Helper.ShowLogMessage($"ReDrive-LID:{lid},Msg:{text},BID:{bid}", "", default(NorenConstants.LogMsgType));
        }

        /// <summary>
        /// Applies the order-status setting: success chooses an info toast or an error toast, and
        /// sound and popup follow their own flags. Nothing happens if the setting is missing or
        /// null.
        /// </summary>
        public void Order_Status_Notification(string text, bool success)
        {
            if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.OrderStatusUpdate, out NotifyTabClass instance))
            {
                if (instance == null) return;
                if (instance.Toast)
                {
                    if (success)
                    {
                        NotifyManager.NotifyLog(text, false);
                    }
                    else
                    {
                        NotifyManager.NotifyError(text, false);
                    }
                }
                if (instance.Sound)
                {
                    UFT_Helper.PlaySound();
                }
                if (instance.Popup)
                {
                    UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.OrderStatus, text, NorenConstants.IconType.Important);
                }
            }
        }

        //Dedicated_Window for Line
        public void Dedicated_Order_Status_Notification(string text, bool status, bool success)
        {
            if (status == true)
            {
                if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.DedicatedSuccessOrderUpdate, out NotifyTabClass instance))
                {
                    if (instance == null) return;
                    if (instance.Toast)
                    {
                        if (success)
                        {
                            NotifyManager.NotifyLog(text, false);
                        }
                        else
                        {
                            NotifyManager.NotifyError(text, false);
                        }
                    }
                    if (instance.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (instance.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.DedicatedSuccessOrderStatus, text, NorenConstants.IconType.Important);
                    }
                }
            }
            else
            {
                if (UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.DedicatedFailedOrderUpdate, out NotifyTabClass instance))
                {
                    if (instance == null) return;
                    if (instance.Toast)
                    {
                        NotifyManager.NotifyError(text, false);
                    }
                    if (instance.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (instance.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.DedicatedFailedOrderStatus, text, NorenConstants.IconType.Important);
                    }
                }
            }
        }
    }
}
