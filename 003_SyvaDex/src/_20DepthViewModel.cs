/*
 * Backs a twenty-level market depth window. It subscribes one scrip at a time through
 * DepthScripWatcher and copies the twenty bid/ask levels of the returned DepthWatchItem into
 * DepthList rows, which depthmap also indexes by key. A DispatcherTimer then refreshes those same
 * rows every 500 ms. Depth_Initilizer must run before a scrip is subscribed, because the watcher
 * entry is keyed by the hash code of wndCurrent. Depth_ScripSubscribe rebuilds the rows, each
 * timer tick overwrites them in place, and ClearDepthData stops the timer and releases the watcher
 * entry. Commands open a buy or sell order at the selected row's price, open a chart, toggle a
 * saved compact layout, and minimize or close the window.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using DevExpress.Xpf.Grid;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace SyvaDex
{
    /// <summary>
    /// Twenty Depth. ViewModel
    /// </summary>
    sealed public class _20DepthViewModel : BaseWinViewModel
    {

        /// <summary>
        /// Started when a scrip's depth is subscribed (Depth_ScripSubscribe); it ticks on the UI
        /// thread every 500 ms.
        /// </summary>
        DispatcherTimer updateDepthTimer = new DispatcherTimer();
        /// <summary>
        /// Only the collections, the timer and the order, chart and compact commands are built
        /// here. The minimize and close commands need the window, so Depth_Initilizer creates them.
        /// The timer is configured but not started, so nothing refreshes until a scrip is
        /// subscribed.
        /// </summary>
        public _20DepthViewModel()
        {
            //Depth ...............
            DepthList = new ObservableCollection<DepthItem>();
            depthmap = new Dictionary<string, DepthItem>();
            updateDepthTimer.Interval = TimeSpan.FromMilliseconds(500);
            updateDepthTimer.Tick += OnReceivedDepthTick;
            cmdOpenBuyOE = new RelayCommand(op_cmdOpenBuyOE);
            cmdOpenSellOE = new RelayCommand(op_cmdOpenSellOE);
            cmdOpenSnapQuote = new RelayCommand(op_cmdOpenSnapQuote);
            cmdCompactMode = new RelayCommand(op_cmdCompactMode);
            // The static brushes are reloaded from saved settings on every construction,
            // overwriting values set by an earlier instance.
            _InitiliazeColors();
        }

        /// <summary>
        /// These buy colours are held apart from BuyDark and BuyAlternate; _InitiliazeColors
        /// overwrites those two and leaves these alone.
        /// </summary>
        public static Brush BuyDarkDefault = UFT_Helper.GetBrushFromID("#FF87CEFA");
        public static Brush BuyAlternateDefault = UFT_Helper.GetBrushFromID("#FFE0FFFF");
        /// <summary>
        /// Static, so every depth window shares one set of row colours. _InitiliazeColors replaces
        /// them from a five-part setting, and the values written here stay in effect when no
        /// setting exists.
        /// </summary>
        public static Brush BuyDark { get; set; } = new SolidColorBrush(Color.FromArgb(255, 135, 206, 250));
        public static Brush BuyAlternate { get; set; } = new SolidColorBrush(Color.FromArgb(255, 224, 255, 255));
        public static Brush SellDark { get; set; } = new SolidColorBrush(Color.FromArgb(255, 240, 119, 127));
        public static Brush SellAlternate { get; set; } = new SolidColorBrush(Color.FromArgb(255, 255, 212, 212));
        public static Brush TextForeground { get; set; } = new SolidColorBrush(Colors.Black);

        private RelayCommand _cmdOpenBuyOE;
        private RelayCommand _cmdOpenSellOE;
        private RelayCommand _cmdOpenSnapQuote;
        private RelayCommand _cmdCompactMode;
        private SyvaDex.UFT_Stores.MarketWatchItem _CurrentScrip;
        private SyvaDex.UFT_Stores.DepthWatchItem _Depth;
        /// <summary>
        /// Set by Depth_Initilizer. Its hash code is the key this view model registers with
        /// DepthScripWatcher, and the minimize and close commands act on it.
        /// </summary>
        public _20DepthWindow wndCurrent;

        public RelayCommand cmdOpenBuyOE
        {
            get { return _cmdOpenBuyOE; }
            set
            {
                if (object.Equals(_cmdOpenBuyOE, value)) return;
                _cmdOpenBuyOE = value;
                OnPropertyChanged(nameof(cmdOpenBuyOE));
            }
        }
        public RelayCommand cmdOpenSellOE
        {
            get { return _cmdOpenSellOE; }
            set
            {
                if (object.Equals(_cmdOpenSellOE, value)) return;
                _cmdOpenSellOE = value;
                OnPropertyChanged(nameof(cmdOpenSellOE));
            }
        }
        public RelayCommand cmdOpenSnapQuote
        {
            get { return _cmdOpenSnapQuote; }
            set
            {
                if (object.Equals(_cmdOpenSnapQuote, value)) return;
                _cmdOpenSnapQuote = value;
                OnPropertyChanged(nameof(cmdOpenSnapQuote));
            }
        }
        public RelayCommand cmdCompactMode
        {
            get { return _cmdCompactMode; }
            set
            {
                if (object.Equals(_cmdCompactMode, value)) return;
                _cmdCompactMode = value;
                OnPropertyChanged(nameof(cmdCompactMode));
            }
        }

        /// <summary>
        /// The scrip passed to Depth_ScripSubscribe. The order and chart commands use it, and
        /// ClearDepthData resets it to null.
        /// </summary>
        public SyvaDex.UFT_Stores.MarketWatchItem CurrentScrip
        { get => _CurrentScrip; set { if (object.Equals(_CurrentScrip, value)) return; _CurrentScrip = value; OnPropertyChanged(nameof(CurrentScrip)); } }

        /// <summary>
        /// The DepthWatchItem returned by DepthScripWatcher.Calc_DepthEntry. Each timer tick reads
        /// the twenty levels from it, and Depth_InsertToGridControl reads its price precision.
        /// </summary>
        public SyvaDex.UFT_Stores.DepthWatchItem Currentdepth
        { get => _Depth; set { if (object.Equals(_Depth, value)) return; _Depth = value; OnPropertyChanged(nameof(Currentdepth)); } }

        /// <summary>
        /// Grid rows in insertion order, Bid1 to Bid20. depthmap holds the same DepthItem objects,
        /// so updates through the map change these rows.
        /// </summary>
        public ObservableCollection<DepthItem> DepthList
        {
            get => _depthlist;
            set
            {
                if (object.Equals(_depthlist, value))
                    return;
                _depthlist = value;
                OnPropertyChanged(nameof(DepthList));
            }
        }
        /// <summary>
        /// Keys Bid1 to Bid20 pointing at the rows of DepthList. An empty map makes the timer stop
        /// itself.
        /// </summary>
        public Dictionary<string, DepthItem> depthmap
        {
            get => _depthmap;
            set
            {
                if (object.Equals(_depthmap, value))
                    return;
                _depthmap = value;
                OnPropertyChanged(nameof(depthmap));
            }
        }

        private ObservableCollection<DepthItem> _depthlist;
        private Dictionary<string, DepthItem> _depthmap;
        /// <summary>
        /// The row chosen in the grid; its ask or bid price seeds the order entry.
        /// </summary>
        private DepthItem _SelectedDepth;
        public DepthItem SelectedDepth { get => _SelectedDepth; set { if (object.Equals(_SelectedDepth, value)) return; _SelectedDepth = value; OnPropertyChanged(nameof(SelectedDepth)); } }
        private string _WindowTitle;

        public string WindowTitle
        {
            get => _WindowTitle;
            set
            {
                // The comparison is ordinal, so a title that differs only in letter case still
                // counts as a change.
                if (string.Equals(_WindowTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _WindowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        /// <summary>
        /// MinimizeScripBar
        /// </summary>
        private RelayCommand _cmdMinimizeDepth;
        public RelayCommand cmdMinimizeDepth
        {
            get { return _cmdMinimizeDepth; }
            set
            {
                if (object.Equals(_cmdMinimizeDepth, value))
                    return;
                _cmdMinimizeDepth = value;
                OnPropertyChanged(nameof(cmdMinimizeDepth));
            }
        }

        /// <summary>
        /// CloseScripBar
        /// </summary>
        private RelayCommand _cmdCloseDepth;
        public RelayCommand cmdCloseDepth
        {
            get { return _cmdCloseDepth; }
            set
            {
                if (object.Equals(_cmdCloseDepth, value))
                    return;
                _cmdCloseDepth = value;
                OnPropertyChanged(nameof(cmdCloseDepth));
            }
        }


        private bool _CompactMode;

        /// <summary>
        /// Raises change notifications for CompactMode and DepthHeaderHeight without saving
        /// anything. CompactMode goes through this setter and adds the save.
        /// </summary>
        public bool p_CompactMode
        {
            get { return _CompactMode; }
            set
            {
                if (_CompactMode == value)
                    return;
                _CompactMode = value;
                OnPropertyChanged(nameof(CompactMode));
                OnPropertyChanged("DepthHeaderHeight");
            }
        }

        /// <summary>
        /// Setting a new value saves it under ConfigKey_20Dep_CompactMode; an unchanged value
        /// neither saves nor notifies.
        /// </summary>
        public bool CompactMode
        {
            get { return p_CompactMode; }
            set
            {
                if (CompactMode == value)
                    return;
                p_CompactMode = value;
                NorenStores.settingsStore.SetValue(UFTConstants.ConfigKey_20Dep_CompactMode, p_CompactMode, false);
                OnPropertyChanged(nameof(CompactMode));
            }
        }


        /// <summary>
        /// Flips compact mode through the saving setter, so a toggle from the command is
        /// remembered.
        /// </summary>
        void OnCompactModeTimerTick()
        {
            CompactMode = !(CompactMode);
        }

        /// <summary>
        /// Refreshes the Colors..
        /// </summary>
        public static void _InitiliazeColors()
        {
            // Expects the setting value to be five brush IDs joined by '|', in this order: buy
            // dark, buy alternate, sell dark, sell alternate, text. With no setting, the current
            // brushes stay.
            SettingsItem setColor = UFT_SettingStore.GetSetting(UFTConstants.UserConfig_20DepthColors_Set, false);
            if (setColor != null)
            {
                // If the value has fewer than five parts, or GetBrushFromID throws, the exception
                // is swallowed. Brushes assigned before the failing part keep their new values and
                // the rest keep their old ones. Example: 'a|b|c' sets BuyDark, BuyAlternate and
                // SellDark, then c_list[3] throws.
                try
                {
                    string[] c_list = setColor.Value.Split('|');
                    BuyDark = UFT_Helper.GetBrushFromID(c_list[0]);
                    BuyAlternate = UFT_Helper.GetBrushFromID(c_list[1]);
                    SellDark = UFT_Helper.GetBrushFromID(c_list[2]);
                    SellAlternate = UFT_Helper.GetBrushFromID(c_list[3]);
                    TextForeground = UFT_Helper.GetBrushFromID(c_list[4]);
                }
                catch { }

            }
        }


        /// <summary>
        /// Initial call of the Depth.
        /// </summary>
        public void Depth_Initilizer(_20DepthWindow wndCurrent)
        {
            // Must run before Depth_ScripSubscribe or ClearDepthData uses wndCurrent.
            this.wndCurrent = wndCurrent;
            this.cmdMinimizeDepth = new RelayCommand(op_cmdMin);
            this.cmdCloseDepth = new RelayCommand(op_cmdCloseDepth);
            // Reads the saved flag. A saved true differs from the default false, so the setter
            // writes the same value back and notifies the view; a saved false returns early.
            CompactMode = NorenStores.settingsStore.GetValue(UFTConstants.ConfigKey_20Dep_CompactMode, false);
        }

        /// <summary>
        /// Buy opens the order page at the selected row's ask price and sell at its bid price. For
        /// a row with bid 100.05 and ask 100.10, buy passes 100.10 and sell passes 100.05. Nothing
        /// opens without both a selected row and a subscribed scrip.
        /// </summary>
        private void op_cmdOpenOE(bool buySell)
        {
            if (SelectedDepth == null || CurrentScrip == null)
            {
                return;
            }
            if (buySell)
            {
                UFT_Invoker.InvokeOrderPage1(CurrentScrip, buySell, false, SelectedDepth.AskPrice, null);
            }
            else
            {
                UFT_Invoker.InvokeOrderPage1(CurrentScrip, buySell, false, SelectedDepth.BidPrice, null);
            }
        }

        //Depth Subscribe 
        public void Depth_ScripSubscribe(SyvaDex.UFT_Stores.MarketWatchItem SelScrip, bool redrawSubscribe, bool force_data_cleanup)
        {
            // A null scrip leaves the current subscription, title and grid untouched.
            if (SelScrip == null)
            {
                return;
            }
            CurrentScrip = SelScrip;
            WindowTitle = CurrentScrip.Exchange + " " + CurrentScrip.Trading_Symbol;

            // The old watcher entry is released only when the exchange or token changes.
            // Resubscribing the same scrip skips the removal and goes straight to Calc_DepthEntry.
            if (Currentdepth != null)
            {
                if ((Currentdepth.ScripInfo.Exchange != SelScrip.ScripInfo.Exchange) || (Currentdepth.ScripInfo.Token != SelScrip.ScripInfo.Token))
                {
                    DepthScripWatcher.Remove_DepthEntry(Currentdepth, wndCurrent.GetHashCode(), true);
                }
            }

            // Registered under the window's hash code, the same key passed by the removal above
            // and by ClearDepthData. A null result returns before Currentdepth, the grid or the
            // timer are touched, although CurrentScrip and WindowTitle already show the new scrip.
            UFT_Stores.DepthWatchItem current = DepthScripWatcher.Calc_DepthEntry(SelScrip, wndCurrent.GetHashCode(), true);
            if (current == null)
            {
                return;
            }
           
            // Currentdepth must be assigned before the rows are built, because
            // Depth_InsertToGridControl reads its PreciPoints.
            Currentdepth = current;
            Depth_SetCurrentScrip(current);
            // Starts the 500 ms refresh; the tick stops the timer again if the rows or
            // Currentdepth are gone.
            updateDepthTimer.Start();
        }

        /// <summary>
        /// Rebuilds all twenty rows from the snapshot. Both collections are cleared first because
        /// depthmap.Add throws on an existing key, and DepthList would otherwise grow by twenty
        /// rows per subscription.
        /// </summary>
        private void Depth_SetCurrentScrip(UFT_Stores.DepthWatchItem current)
        {
            if (current != null)
            {
                depthmap.Clear();
                DepthList.Clear();
                if (current != null)
                {
                    // Each row pairs the bid and ask values of the same level, so row n of
                    // DepthList is level n on both sides, starting with Bid1.
                    Depth_InsertToGridControl("Bid1", current.BidOrders1, current.BidQty1, current.BidPrice1, current.AskOrders1, current.AskQty1, current.AskPrice1);
                    Depth_InsertToGridControl("Bid2", current.BidOrders2, current.BidQty2, current.BidPrice2, current.AskOrders2, current.AskQty2, current.AskPrice2);
                    Depth_InsertToGridControl("Bid3", current.BidOrders3, current.BidQty3, current.BidPrice3, current.AskOrders3, current.AskQty3, current.AskPrice3);
                    Depth_InsertToGridControl("Bid4", current.BidOrders4, current.BidQty4, current.BidPrice4, current.AskOrders4, current.AskQty4, current.AskPrice4);
                    Depth_InsertToGridControl("Bid5", current.BidOrders5, current.BidQty5, current.BidPrice5, current.AskOrders5, current.AskQty5, current.AskPrice5);
                    Depth_InsertToGridControl("Bid6", current.BidOrders6, current.BidQty6, current.BidPrice6, current.AskOrders6, current.AskQty6, current.AskPrice6);
                    Depth_InsertToGridControl("Bid7", current.BidOrders7, current.BidQty7, current.BidPrice7, current.AskOrders7, current.AskQty7, current.AskPrice7);
                    Depth_InsertToGridControl("Bid8", current.BidOrders8, current.BidQty8, current.BidPrice8, current.AskOrders8, current.AskQty8, current.AskPrice8);
                    Depth_InsertToGridControl("Bid9", current.BidOrders9, current.BidQty9, current.BidPrice9, current.AskOrders9, current.AskQty9, current.AskPrice9);
                    Depth_InsertToGridControl("Bid10", current.BidOrders10, current.BidQty10, current.BidPrice10, current.AskOrders10, current.AskQty10, current.AskPrice10);
                    Depth_InsertToGridControl("Bid11", current.BidOrders11, current.BidQty11, current.BidPrice11, current.AskOrders11, current.AskQty11, current.AskPrice11);
                    Depth_InsertToGridControl("Bid12", current.BidOrders12, current.BidQty12, current.BidPrice12, current.AskOrders12, current.AskQty12, current.AskPrice12);
                    Depth_InsertToGridControl("Bid13", current.BidOrders13, current.BidQty13, current.BidPrice13, current.AskOrders13, current.AskQty13, current.AskPrice13);
                    Depth_InsertToGridControl("Bid14", current.BidOrders14, current.BidQty14, current.BidPrice14, current.AskOrders14, current.AskQty14, current.AskPrice14);
                    Depth_InsertToGridControl("Bid15", current.BidOrders15, current.BidQty15, current.BidPrice15, current.AskOrders15, current.AskQty15, current.AskPrice15);
                    Depth_InsertToGridControl("Bid16", current.BidOrders16, current.BidQty16, current.BidPrice16, current.AskOrders16, current.AskQty16, current.AskPrice16);
                    Depth_InsertToGridControl("Bid17", current.BidOrders17, current.BidQty17, current.BidPrice17, current.AskOrders17, current.AskQty17, current.AskPrice17);
                    Depth_InsertToGridControl("Bid18", current.BidOrders18, current.BidQty18, current.BidPrice18, current.AskOrders18, current.AskQty18, current.AskPrice18);
                    Depth_InsertToGridControl("Bid19", current.BidOrders19, current.BidQty19, current.BidPrice19, current.AskOrders19, current.AskQty19, current.AskPrice19);
                    Depth_InsertToGridControl("Bid20", current.BidOrders20, current.BidQty20, current.BidPrice20, current.AskOrders20, current.AskQty20, current.AskPrice20);
                }
            }
        }
        /// <summary>
        /// Creates one row, appends it to DepthList and registers it in depthmap under Key. A
        /// repeated Key throws ArgumentException after the row has already been added to DepthList.
        /// </summary>
        public void Depth_InsertToGridControl(string Key, long bidOrders, long bidQty, double bidPrice, long askOrders, long askQty, double askPrice)
        {
             
            DepthItem item = new DepthItem();
            item.BidOrder = bidOrders;
            item.BidQty = bidQty;
            item.BidPrice = bidPrice;
            item.AskOrder = askOrders;
            item.AskPrice = askPrice;
            item.AskQty = askQty;
            // Precision is set only when a row is created and updates leave it alone, so a new
            // scrip's precision arrives only through a rebuild.
            item.PreciPoints = Currentdepth.ScripInfo.PreciPoints; ;
            DepthList.Add(item);
             
            depthmap.Add(Key, item);
        }
        /// <summary>
        /// Overwrites an existing row in place, keeping its position and PreciPoints. A key missing
        /// from depthmap throws KeyNotFoundException, so this only works after
        /// Depth_SetCurrentScrip has filled the map.
        /// </summary>
        public void Depth_UpdatetogridControl(string Key, long bidOrders, long bidQty, double bidPrice, long askOrders, long askQty, double askPrice)
        {
            DepthItem item = depthmap[Key];
            item.BidOrder = bidOrders;
            item.BidQty = bidQty;
            item.BidPrice = bidPrice;
            item.AskOrder = askOrders;
            item.AskPrice = askPrice;
            item.AskQty = askQty;
        }

        /// <summary>
        /// Runs on the dispatcher thread, so writing to the bound rows needs no marshalling. Each
        /// tick copies the current values of all twenty levels from Currentdepth into the existing
        /// rows. The call order makes no difference to the result, because each call touches only
        /// its own key.
        /// </summary>
        private void OnReceivedDepthTick(object sender, EventArgs e)
        {

            // Stops itself once ClearDepthData has emptied the map or dropped Currentdepth, so a
            // leftover timer does no further work.
            if (depthmap.Count == 0 || Currentdepth == null)
            {
                updateDepthTimer.Stop();
                return;
            }
            SyvaDex.UFT_Stores.DepthWatchItem current = Currentdepth;
            Depth_UpdatetogridControl("Bid5", current.BidOrders5, current.BidQty5, current.BidPrice5, current.AskOrders5, current.AskQty5, current.AskPrice5);
            Depth_UpdatetogridControl("Bid4", current.BidOrders4, current.BidQty4, current.BidPrice4, current.AskOrders4, current.AskQty4, current.AskPrice4);
            Depth_UpdatetogridControl("Bid3", current.BidOrders3, current.BidQty3, current.BidPrice3, current.AskOrders3, current.AskQty3, current.AskPrice3);
            Depth_UpdatetogridControl("Bid2", current.BidOrders2, current.BidQty2, current.BidPrice2, current.AskOrders2, current.AskQty2, current.AskPrice2);
            Depth_UpdatetogridControl("Bid1", current.BidOrders1, current.BidQty1, current.BidPrice1, current.AskOrders1, current.AskQty1, current.AskPrice1);
            Depth_UpdatetogridControl("Bid10", current.BidOrders10, current.BidQty10, current.BidPrice10, current.AskOrders10, current.AskQty10, current.AskPrice10);
            Depth_UpdatetogridControl("Bid9", current.BidOrders9, current.BidQty9, current.BidPrice9, current.AskOrders9, current.AskQty9, current.AskPrice9);
            Depth_UpdatetogridControl("Bid8", current.BidOrders8, current.BidQty8, current.BidPrice8, current.AskOrders8, current.AskQty8, current.AskPrice8);
            Depth_UpdatetogridControl("Bid7", current.BidOrders7, current.BidQty7, current.BidPrice7, current.AskOrders7, current.AskQty7, current.AskPrice7);
            Depth_UpdatetogridControl("Bid6", current.BidOrders6, current.BidQty6, current.BidPrice6, current.AskOrders6, current.AskQty6, current.AskPrice6);
            Depth_UpdatetogridControl("Bid15", current.BidOrders15, current.BidQty15, current.BidPrice15, current.AskOrders15, current.AskQty15, current.AskPrice15);
            Depth_UpdatetogridControl("Bid14", current.BidOrders14, current.BidQty14, current.BidPrice14, current.AskOrders14, current.AskQty14, current.AskPrice14);
            Depth_UpdatetogridControl("Bid13", current.BidOrders13, current.BidQty13, current.BidPrice13, current.AskOrders13, current.AskQty13, current.AskPrice13);
            Depth_UpdatetogridControl("Bid12", current.BidOrders12, current.BidQty12, current.BidPrice12, current.AskOrders12, current.AskQty12, current.AskPrice12);
            Depth_UpdatetogridControl("Bid11", current.BidOrders11, current.BidQty11, current.BidPrice11, current.AskOrders11, current.AskQty11, current.AskPrice11);
            Depth_UpdatetogridControl("Bid20", current.BidOrders20, current.BidQty20, current.BidPrice20, current.AskOrders20, current.AskQty20, current.AskPrice20);
            Depth_UpdatetogridControl("Bid19", current.BidOrders19, current.BidQty19, current.BidPrice19, current.AskOrders19, current.AskQty19, current.AskPrice19);
            Depth_UpdatetogridControl("Bid18", current.BidOrders18, current.BidQty18, current.BidPrice18, current.AskOrders18, current.AskQty18, current.AskPrice18);
            Depth_UpdatetogridControl("Bid17", current.BidOrders17, current.BidQty17, current.BidPrice17, current.AskOrders17, current.AskQty17, current.AskPrice17);
            Depth_UpdatetogridControl("Bid16", current.BidOrders16, current.BidQty16, current.BidPrice16, current.AskOrders16, current.AskQty16, current.AskPrice16);
        }

        /// <summary>
        /// Stops the refresh, empties both collections and releases the watcher entry under the
        /// window's hash code. Without a subscription the collections are still cleared and the
        /// watcher is not called.
        /// </summary>
        internal void ClearDepthData()
        {
            if (updateDepthTimer.IsEnabled)
            {
                updateDepthTimer.Stop();
            }
            depthmap.Clear();
            DepthList.Clear();
            if (Currentdepth != null)
            {
                // Uses the same window hash code as Calc_DepthEntry in Depth_ScripSubscribe, so
                // wndCurrent must be set.
                DepthScripWatcher.Remove_DepthEntry(Currentdepth, wndCurrent.GetHashCode(), true);
                CurrentScrip = null;
                Currentdepth = null;
            }
        }
        /// <summary>
        /// Opens the chart window for the current scrip.
        /// </summary>
        public void OpenChart()
        {
            // Passes CurrentScrip, which is null before a subscription and after ClearDepthData.
            UFT_Invoker.InvokeChart(this.CurrentScrip);
        }
         

        private void op_cmdOpenBuyOE()
        {
            op_cmdOpenOE(true);
        }
        private void op_cmdOpenSellOE()
        {
            op_cmdOpenOE(false);
        }
        /// <summary>
        /// The snap quote command opens the chart, not a separate quote view.
        /// </summary>
        private void op_cmdOpenSnapQuote()
        {
            OpenChart();
        }
        private void op_cmdCompactMode()
        {
            OnCompactModeTimerTick();
        }

        /// <summary>
        /// Both window commands act on wndCurrent, so they exist only after Depth_Initilizer.
        /// </summary>
        private void op_cmdMin()
        {
            wndCurrent.WindowState = 
                WindowState.Minimized;
        }

        private void op_cmdCloseDepth()
        {
            wndCurrent.Close();
        }
    }
}
