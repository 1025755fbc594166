using FontAwesome.Sharp;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using SyvaDex.DevExpressCustom;
using SyvaDex.UFT_Stores;
using SyvaDex.UtilityClasses;
using SyvaDex.UtilityClasses.Controls;

namespace SyvaDex
{
    /// <summary>
    /// View model for the combined snap quote, which shows one instrument's BSE and NSE quotes side
    /// by side. ItemInitialised must run before any other member that touches the window, because
    /// they all dereference _combSnapQuoteWindow.
    /// </summary>
    public sealed class CombSnapQuoteViewModel : SQFieldChooserBase
    {
        public CombSnapQuoteWindow _combSnapQuoteWindow;

        #region " Private Variables "

        string _sqtitle = "Snap Quote";

        /// <summary>
        /// Drives UpdateWindow, which repaints both exchange panels. SetScrip stops it and starts
        /// it again only after both feeds are watched.
        /// </summary>
        private FSDispatchTimer feedTimer;

        private bool _bShowScripsearch;

        /// <summary>
        /// Live feed for the BSE leg, returned by FeedScripWatcher.AddWatch. UpdateFeed skips the
        /// BSE panel while this is null.
        /// </summary>
        public FeedWatchItem _feedBSEItemValues;

        /// <summary>
        /// Live feed for the NSE leg. It is set and released together with the BSE feed.
        /// </summary>
        public FeedWatchItem _feedNSEItemValues;

        /// <summary>
        /// Makes LoadFememberPanels run once unless the caller forces a reload.
        /// </summary>
        public bool _isPanelLoaded;

        private Visibility _showSearch;

        private Brush _sqbuyColor;

        private Brush _sqsellColor;

        #endregion" Private Variables "

        #region " Constructor "

        /// <summary>
        /// The window-dependent commands (minimise, close) are not created here, because the window
        /// is not known yet. ItemInitialised creates them.
        /// </summary>
        public CombSnapQuoteViewModel()
        {
            selectedFields = new HashSet<string>();
            // Passing null makes ToggleSearch flip the current state instead of parsing an
            // explicit value.
            cmdToggleSearch = new RelayCommand(() => ToggleSearch(null));
            cmdSettingsSq = new RelayCommand(() => OnSettingsClicked());
            cmdInvoke20Depth = new RCommand<object>("Depth", (x) => OnInvoke20Depth(x));
            cmdInvokeScripAlert = new RCommand<object>("ScripAlert", (x) => OnInvokeScripAlert(x));

            // Brings the shared static brushes up to date from settings and freezes them before
            // this instance reads colours.
            LoadColor();

            TrendBuyColor = MarketWatchViewModel.GetTrendBuyColor();
            TrendSellColor = MarketWatchViewModel.GetTrendSellColor();

            feedTimer = new FSDispatchTimer(1000, 200, 5000);
            // Each tick repaints the whole window from the two feeds.
            feedTimer.Tick += UpdateWindow;
        }

        #endregion" Constructor "

        #region " Properties "

        /// <summary>
        /// Defaults used when no SQColors setting exists or it cannot be parsed. They are static,
        /// so every snap quote window shares them.
        /// </summary>
        private static Brush SQBuyDarkDefault = new SolidColorBrush(Color.FromArgb(255, 135, 206, 250)); //LightSkyBlue
        private static Brush SQBuyAlternateDefault = new SolidColorBrush(Color.FromArgb(255, 224, 255, 255)); // LightCyan
        private static Brush SQSellDarkDefault = new SolidColorBrush(Color.FromArgb(255, 240, 119, 127));
        private static Brush SQSellAlternateDefault = new SolidColorBrush(Color.FromArgb(255, 255, 212, 212));
        private static Brush SQTextForegroundDefault = new SolidColorBrush(Colors.Black);

        public System.Windows.Media.ImageSource appIcon { get { return NorenStores.GetAppIcon(); } }

        public string sqTitle
        {
            get { return _sqtitle; }
            set
            {
                // Ordinal comparison, so a title that differs only in case still raises a change.
                if (string.Equals(_sqtitle, value, StringComparison.Ordinal))
                    return;
                _sqtitle = value;
                OnPropertyChanged(nameof(sqTitle));
            }
        }

        public bool bShowScripsearch
        {
            get { return _bShowScripsearch; }
            set
            {
                if (_bShowScripsearch == value)
                    return;
                _bShowScripsearch = value;
                OnPropertyChanged(nameof(bShowScripsearch));
            }
        }

        private RelayCommand _cmdToggleSearch = null;
        public RelayCommand cmdToggleSearch
        {
            get { return _cmdToggleSearch; }
            set
            {
                if (Equals(_cmdToggleSearch, value))
                    return;
                _cmdToggleSearch = value;
                OnPropertyChanged(nameof(cmdToggleSearch));
            }
        }

        private RelayCommand _cmdSettingsSq = null;
        public RelayCommand cmdSettingsSq
        {
            get { return _cmdSettingsSq; }
            set
            {
                if (Equals(_cmdSettingsSq, value))
                    return;
                _cmdSettingsSq = value;
                OnPropertyChanged(nameof(cmdSettingsSq));
            }
        }

        private RelayCommand _cmdCloseSq = null;
        public RelayCommand cmdCloseSq
        {
            get { return _cmdCloseSq; }
            set
            {
                if (Equals(_cmdCloseSq, value))
                    return;
                _cmdCloseSq = value;
                OnPropertyChanged(nameof(cmdCloseSq));
            }
        }

        private RelayCommand _cmdMinimizeSq = null;
        public RelayCommand cmdMinimizeSq
        {
            get { return _cmdMinimizeSq; }
            set
            {
                if (Equals(_cmdMinimizeSq, value))
                    return;
                _cmdMinimizeSq = value;
                OnPropertyChanged(nameof(cmdMinimizeSq));
            }
        }

        private RCommand<object> _cmdInvoke20Depth = null;
        public RCommand<object> cmdInvoke20Depth
        {
            get { return _cmdInvoke20Depth; }
            set
            {
                if (Equals(_cmdInvoke20Depth, value))
                    return;
                _cmdInvoke20Depth = value;
                OnPropertyChanged(nameof(cmdInvoke20Depth));
            }
        }

        private RCommand<object> _cmdInvokeScripAlert = null;
        public RCommand<object> cmdInvokeScripAlert
        {
            get { return _cmdInvokeScripAlert; }
            set
            {
                if (Equals(_cmdInvokeScripAlert, value))
                    return;
                _cmdInvokeScripAlert = value;
                OnPropertyChanged(nameof(cmdInvokeScripAlert));
            }
        }

        public MarketWatchItem _currentScrip = null;
        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                // Setting the same item again raises no change and leaves the title as it is.
                if (Equals(_currentScrip, value))
                    return;
                _currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
                // A null scrip keeps the previous title rather than clearing it.
                if (_currentScrip != null)
                {
                    sqTitle = $"Snap Quote {this._currentScrip.ScripInfo.UniqueKey}";
                }
            }
        }

        /// <summary>
        /// The static setters replace the brush for all windows. LoadColor freezes whatever is
        /// assigned, so a brush set here must not be one that is still meant to be modified.
        /// </summary>
        public static Brush BuyDark
        {
            get { return SQBuyDarkDefault; }
            set { SQBuyDarkDefault = value; }
        }

        public static Brush BuyAlternate
        {
            get { return SQBuyAlternateDefault; }
            set { SQBuyAlternateDefault = value; }
        }

        public static Brush SellDark
        {
            get { return SQSellDarkDefault; }
            set { SQSellDarkDefault = value; }
        }

        public static Brush SellAlternate
        {
            get { return SQSellAlternateDefault; }
            set { SQSellAlternateDefault = value; }
        }

        public static Brush TextForeground
        {
            get { return SQTextForegroundDefault; }
            set { SQTextForegroundDefault = value; }
        }

        public Visibility showSearch
        {
            get { return _showSearch; }
            set
            {
                if (_showSearch == value)
                    return;
                _showSearch = value;
                OnPropertyChanged(nameof(showSearch));
            }
        }

        public Brush SQBuyColor
        {
            get { return _sqbuyColor; }
            set
            {
                if (Equals(_sqbuyColor, value))
                    return;
                _sqbuyColor = value;
                OnPropertyChanged(nameof(SQBuyColor));
            }
        }

        public Brush SQSellColor
        {
            get { return _sqsellColor; }
            set
            {
                if (Equals(_sqsellColor, value))
                    return;
                _sqsellColor = value;
                OnPropertyChanged(nameof(SQSellColor));
            }
        }

        #endregion" Properties "

        #region " Functions "

        /// <summary>
        /// Binds the view model to its window. Order in fieldList is every child of gridOHLC in
        /// visual-tree order, then gridExtendedHrs last. The field chooser base relies on this list
        /// together with fieldSettingKey.
        /// </summary>
        public void ItemInitialised(CombSnapQuoteWindow sq)
        {
            _combSnapQuoteWindow = sq;
            fieldList = new List<Grid>();

            // These lambdas capture the window, so they are created only after it is stored.
            cmdMinimizeSq = new RelayCommand(() => _combSnapQuoteWindow.WindowState = WindowState.Minimized);
            cmdCloseSq = new RelayCommand(() => _combSnapQuoteWindow.Close());

            // Restores whether the scrip search box was left open. It defaults to hidden.
            bShowScripsearch = NorenStores.settingsStore.GetValue(UFTConstants.SQShowScripSearch, false);

            SQBuyColor = SnapQuoteViewModel.GetBuyColor();
            SQSellColor = SnapQuoteViewModel.GetSellColor();

            fieldSettingKey = UFTConstants.SQFieldList;

            // The cast assumes every child of gridOHLC is a Grid. Any other element type throws
            // InvalidCastException here.
            foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
            {
                fieldList.Add(ctrl);
            }
            fieldList.Add(_combSnapQuoteWindow.gridExtendedHrs);
        }

        /// <summary>
        /// Applies the saved field selection to the OHLC grids. With a saved list, each grid is
        /// shown only if its Tag is in the list. Without one, the selection is seeded from the
        /// grids that are currently visible.
        /// </summary>
        public void LoadFememberPanels(bool isForceLoad)
        {
            if (_isPanelLoaded && !isForceLoad)
                return;
            // Set before the work is done, so a later call without force does not repeat it even
            // if this pass fails part way.
            _isPanelLoaded = true;
            string data = string.Empty;
            var lstControlNames = new HashSet<string>();
            data = NorenStores.settingsStore.GetValue(UFTConstants.SQFieldList, string.Empty);
            if (!string.IsNullOrEmpty(data))
            {
                // The deserialised set replaces selectedFields entirely. It can come back null,
                // which the following check handles by leaving all visibility untouched.
                UFT_Helper.YAMLdeserialize<HashSet<string>>(data, ref lstControlNames);
                selectedFields = lstControlNames;
                if (selectedFields != null)
                {
                    foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
                    {
                        // A grid whose Tag is not a string gives null here and is collapsed,
                        // unless the set holds null.
                        if (!selectedFields.Contains(ctrl.Tag as string))
                        {
                            ctrl.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            ctrl.Visibility = Visibility.Visible;
                        }
                    }
                    // The extended-hours grid lives outside gridOHLC, so it is matched separately
                    // against the same saved list.
                    if (selectedFields.Contains(_combSnapQuoteWindow.gridExtendedHrs.Tag as string))
                    {
                        _combSnapQuoteWindow.gridExtendedHrs.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _combSnapQuoteWindow.gridExtendedHrs.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                // First-run path with no saved list. Visible grids are added to the selection up
                // to 14 entries, and any visible grid beyond that is collapsed. For example, with
                // 16 visible grids the first 14 in child order stay shown and the last 2 are
                // hidden. Grids that are already collapsed are neither counted nor added.
                foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
                {
                    if (ctrl.Visibility != Visibility.Collapsed)
                    {
                        if (selectedFields.Count < 14)
                            selectedFields.Add(ctrl.Tag as string);
                        else
                            ctrl.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the window to the instrument with the same UniqueKey on both BSE and NSE.
        /// Returns false when the scrip is null, not on BSE or NSE, not listed on both, or a feed
        /// cannot be watched. In every false case the timer stays stopped, so the panels freeze on
        /// their last values.
        /// </summary>
        public bool SetScrip(MarketWatchItem scrip)
        {
            // Stopping first keeps a tick from repainting from feeds that are about to be
            // replaced.
            feedTimer.Stop();
            if (scrip == null)
                return false;
            // Only BSE and NSE scrips can be paired. Any other exchange is refused before the
            // current watches are touched.
            if (scrip.Exchange != NorenStores.ExchangeBSE && scrip.Exchange != NorenStores.ExchangeNSE)
                return false;
            //remove old 
            if (CurrentScrip != null && CurrentScrip.ScripInfo.UniqueKey != scrip.ScripInfo.UniqueKey)
            {
                // Old watches are released only when the key really changes. Re-selecting the same
                // instrument keeps the existing registrations. All registrations are keyed by the
                // window's hash code, and OnWindowClosing uses the same key to release them.
                FeedScripWatcher.RemoveWatch(_feedBSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
                FeedScripWatcher.RemoveWatch(_feedNSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
                MarketWatchStore.UnsubscribeScrip(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false);
            }
            var scrips = ScripsStore.GetScripsByKey(scrip.ScripInfo.UniqueKey);
            // A null result means the key is unknown. At this point the old watches may already
            // have been released while CurrentScrip still names the old item.
            if (scrips == null)
                return false;
            MarketWatchItem tempBSEitem = null;
            MarketWatchItem tempNSEitem = null;
            // If several entries share an exchange, the last one wins.
            foreach (var item in scrips)
            {
                if (item.Exchange == NorenStores.ExchangeBSE)
                {
                    tempBSEitem = item;
                }
                else if (item.Exchange == NorenStores.ExchangeNSE)
                {
                    tempNSEitem = item;
                }
            }
            // Both legs are required. A scrip listed on only one exchange cannot be shown here.
            if (tempBSEitem == null || tempNSEitem == null)
                return false;
            _feedBSEItemValues = FeedScripWatcher.AddWatch(tempBSEitem, _combSnapQuoteWindow.GetHashCode(), true);
            _feedNSEItemValues = FeedScripWatcher.AddWatch(tempNSEitem, _combSnapQuoteWindow.GetHashCode(), true);
            if (_feedBSEItemValues == null || _feedNSEItemValues == null)
                return false;
            // The session parameter chooses which leg becomes CurrentScrip. Only an exact match
            // with the NSE exchange name picks NSE. Any other value, or no parameter at all, picks
            // BSE.
            if (NorenStores.userData.AppParams.ContainsKey(UFTConstants.SQDefaultExchange))
            {
                string exchange = NorenStores.userData.AppParams[UFTConstants.SQDefaultExchange];
                CurrentScrip = exchange == NorenStores.ExchangeNSE ? tempNSEitem : tempBSEitem;
            }
            else
            {
                CurrentScrip = tempBSEitem;
            }

            // CurrentScrip is the item used by search, subscription, depth and alerts, while both
            // feeds keep updating the panels.
            _combSnapQuoteWindow.scripsearch.SelectScrip(CurrentScrip, true);
            feedTimer.Start();
            MarketWatchStore.SubscribeScrip(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false, false);
            // Paints immediately instead of waiting for the first tick.
            UpdateFeed();
            return true;
        }

        /// <summary>
        /// Reads SQColors as five '|'-separated colours in the order buy dark, buy alternate, sell
        /// dark, sell alternate, text foreground.
        /// </summary>
        public static void LoadColor()
        {

            var item = UFT_SettingStore.GetSetting(UFTConstants.SQColors, false);
            if (item != null)
            {
                try
                {
                    // A list with fewer than five parts throws part way through. Colours already
                    // assigned by then are kept and the rest keep their previous values, because
                    // the catch swallows the error.
                    var col = item.Value.Split('|');
                    BuyDark = UFT_Helper.ToBrush(col[0]);
                    BuyAlternate = UFT_Helper.ToBrush(col[1]);
                    SellDark = UFT_Helper.ToBrush(col[2]);
                    SellAlternate = UFT_Helper.ToBrush(col[3]);
                    TextForeground = UFT_Helper.ToBrush(col[4]);
                }
                catch (Exception)
                {

                }
            }

            // Freezing makes the shared brushes read-only and usable from any thread. After this,
            // changing a colour means assigning a new brush, not editing this one.
            BuyDark.Freeze();
            BuyAlternate.Freeze();
            SellDark.Freeze();
            SellAlternate.Freeze();
            TextForeground.Freeze();
        }

        #endregion" Functions "

        #region " Event Handlers "

        /// <summary>
        /// obj, when given, must read "True" or "False" in any case, otherwise bool.Parse throws.
        /// With null the state is toggled.
        /// </summary>
        public void ToggleSearch(object obj)
        {
            if (obj != null)
                bShowScripsearch = bool.Parse(obj.ToString());
            else
                bShowScripsearch = !bShowScripsearch;
            // Focus follows visibility: the search box when it is shown, otherwise the price text
            // so keyboard input does not stay in a hidden box.
            if (bShowScripsearch)
            {
                _combSnapQuoteWindow.scripsearch.FocusSearchBox();
            }
            else
            {
                _combSnapQuoteWindow.ccControl.Focus();
            }
            // Persisted at once, so the next window opens with the same search state.
            NorenStores.settingsStore.SetValue(UFTConstants.SQShowScripSearch, bShowScripsearch, false);
        }

        /// <summary>
        /// Loads whatever the search box has selected. A failed SetScrip leaves the window on its
        /// previous data with the timer stopped.
        /// </summary>
        public void ItemKeyUp()
        {
            MarketWatchItem selScrip = _combSnapQuoteWindow.scripsearch.GetSelectedScrip();
            if (selScrip == null)
                return;
            SetScrip(selScrip);
        }

        private void UpdateWindow(object obj, EventArgs args)
        {
            UpdateFeed();
        }

        private void OnSettingsClicked()
        {
            // Passes this view model so the chooser can change selectedFields and the grids
            // directly.
            NorenStores.PluginHost.Invoke(UFTConstants.SQFieldChooserPlugin, new object[] { this });
        }
        public void OnInvoke20Depth(object obj)
        {
            // Passes CurrentScrip, which is null until a SetScrip call succeeds.
            NorenStores.PluginHost.Invoke(UFTConstants.MarketDepthPlugin, new object[] { CurrentScrip });
        }
        public void OnInvokeScripAlert(object obj)
        {
            NorenStores.PluginHost.Invoke(UFTConstants.ScripAlertPlugin, new object[] { CurrentScrip });
        }

        /// <summary>
        /// Copies the feed strings into the window's controls. Each control is written only when
        /// its text differs, to avoid needless layout and rendering work on every tick. The BSE and
        /// NSE blocks map the same feed members to their own controls and must be kept in step.
        /// </summary>
        internal void UpdateFeed()
        {
            CombSnapQuoteWindow w = _combSnapQuoteWindow;
            if (_feedBSEItemValues != null)
            {
                if (w.lblSym.Text != _feedBSEItemValues.MarketWatchItemLive.TradingSymbol)
                    w.lblSym.Text = _feedBSEItemValues.MarketWatchItemLive.TradingSymbol;
                if (w.text.Text != _feedBSEItemValues.Charges)
                    w.text.Text = _feedBSEItemValues.Charges;
                if (w.text1.Text != _feedBSEItemValues.Charges2)
                    w.text1.Text = _feedBSEItemValues.Charges2;
                if (w.text2.Text != _feedBSEItemValues.Charges3)
                    w.text2.Text = _feedBSEItemValues.Charges3;
                if (w.text3.Text != _feedBSEItemValues.Charges4)
                    w.text3.Text = _feedBSEItemValues.Charges4;
                if (w.text4.Text != _feedBSEItemValues.Charges5)
                    w.text4.Text = _feedBSEItemValues.Charges5;
                if (w.text5.Text != _feedBSEItemValues.DayRange)
                    w.text5.Text = _feedBSEItemValues.DayRange;
                if (w.text6.Text != _feedBSEItemValues.Charges6)
                    w.text6.Text = _feedBSEItemValues.Charges6;
                if (w.text7.Text != _feedBSEItemValues.Charges7)
                    w.text7.Text = _feedBSEItemValues.Charges7;
                if (w.text8.Text != _feedBSEItemValues.Charges8)
                    w.text8.Text = _feedBSEItemValues.Charges8;
                if (w.text9.Text != _feedBSEItemValues.Charges9)
                    w.text9.Text = _feedBSEItemValues.Charges9;
                if (w.text10.Text != _feedBSEItemValues.Charges10)
                    w.text10.Text = _feedBSEItemValues.Charges10;
                if (w.text11.Text != _feedBSEItemValues.Charges11)
                    w.text11.Text = _feedBSEItemValues.Charges11;
                if (w.text13.Text != _feedBSEItemValues.DayLow)
                    w.text13.Text = _feedBSEItemValues.DayLow;
                if (w.text14.Text != _feedBSEItemValues.DayHigh)
                    w.text14.Text = _feedBSEItemValues.DayHigh;
                if (w.text15.Text != _feedBSEItemValues.Charges12)
                    w.text15.Text = _feedBSEItemValues.Charges12;
                if (w.text16.Text != _feedBSEItemValues.Charges13)
                    w.text16.Text = _feedBSEItemValues.Charges13;
                if (w.text17.Text != _feedBSEItemValues.Charges14)
                    w.text17.Text = _feedBSEItemValues.Charges14;
                if (w.TxtC15.Text != _feedBSEItemValues.Charges15)
                    w.TxtC15.Text = _feedBSEItemValues.Charges15;
                if (w.text19.Text != _feedBSEItemValues.Charges16)
                    w.text19.Text = _feedBSEItemValues.Charges16;
                if (w.text22.Text != _feedBSEItemValues.DayVwap)
                    w.text22.Text = _feedBSEItemValues.DayVwap;
                if (w.text23.Text != _feedBSEItemValues.Charges17)
                    w.text23.Text = _feedBSEItemValues.Charges17;
                if (w.text24.Text != _feedBSEItemValues.Charges18)
                    w.text24.Text = _feedBSEItemValues.Charges18;
                if (w.text26.Text != _feedBSEItemValues.Charges20)
                    w.text26.Text = _feedBSEItemValues.Charges20;
                if (w.text29.Text != _feedBSEItemValues.Charges23)
                    w.text29.Text = _feedBSEItemValues.Charges23;
                if (w.text37.Text != _feedBSEItemValues.Charges29)
                    w.text37.Text = _feedBSEItemValues.Charges29;
                if (w.text36.Text != _feedBSEItemValues.Charges28)
                    w.text36.Text = _feedBSEItemValues.Charges28;
                if (w.text38.Text != _feedBSEItemValues.Charges30)
                    w.text38.Text = _feedBSEItemValues.Charges30;
                if (w.txtC5Small.Text != _feedBSEItemValues.Charges24)
                    w.txtC5Small.Text = _feedBSEItemValues.Charges24;
                if (w.txtC34.Text != _feedBSEItemValues.Charges27)
                    w.txtC34.Text = _feedBSEItemValues.Charges27;
                if (w.text12.Text != _feedBSEItemValues.Charges31)
                    w.text12.Text = _feedBSEItemValues.Charges31;
                if (w.text18.Text != _feedBSEItemValues.Charges32)
                    w.text18.Text = _feedBSEItemValues.Charges32;
                if (w.text20.Text != _feedBSEItemValues.Charges33)
                    w.text20.Text = _feedBSEItemValues.Charges33;
                // The gate is ccControl, and text21 is written with it. If text21 is ever set
                // elsewhere it is only corrected on the next change of this value. Charges34 is
                // also copied to text35 further down.
                if (w.ccControl.Text != _feedBSEItemValues.Charges34)
                {
                    w.text21.Text = _feedBSEItemValues.Charges34;
                    w.ccControl.Text = _feedBSEItemValues.Charges34;
                }
                if (w.text25.Text != _feedBSEItemValues.Charges35)
                    w.text25.Text = _feedBSEItemValues.Charges35;
                if (w.text28.Text != _feedBSEItemValues.Charges36)
                    w.text28.Text = _feedBSEItemValues.Charges36;
                if (w.text30.Text != _feedBSEItemValues.Charges37)
                    w.text30.Text = _feedBSEItemValues.Charges37;
                if (w.text31.Text != _feedBSEItemValues.Charges38)
                    w.text31.Text = _feedBSEItemValues.Charges38;
                if (w.text32.Text != _feedBSEItemValues.Charges39)
                    w.text32.Text = _feedBSEItemValues.Charges39;
                if (w.text33.Text != _feedBSEItemValues.Charges40)
                    w.text33.Text = _feedBSEItemValues.Charges40;
                if (w.text34.Text != _feedBSEItemValues.Charges41)
                    w.text34.Text = _feedBSEItemValues.Charges41;
                if (w.text35.Text != _feedBSEItemValues.Charges34)
                    w.text35.Text = _feedBSEItemValues.Charges34;
                if (w.text39.Text != _feedBSEItemValues.Charges42)
                    w.text39.Text = _feedBSEItemValues.Charges42;
                if (_feedBSEItemValues.ExtendedHrAfterMktVisibility != w.gridExtendedHrAfterMktBSE.Visibility)
                    w.gridExtendedHrAfterMktBSE.Visibility = _feedBSEItemValues.ExtendedHrAfterMktVisibility;
                if (_feedBSEItemValues.ExtendedHrBeforeMktVisibility != w.gridExtendedHrBeforeMktBSE.Visibility)
                    w.gridExtendedHrBeforeMktBSE.Visibility = _feedBSEItemValues.ExtendedHrBeforeMktVisibility;
                if (w.textB.Text != _feedBSEItemValues.Charges22)
                    w.textB.Text = _feedBSEItemValues.Charges22;
                if (w.textE.Text != _feedBSEItemValues.Charges25)
                    w.textE.Text = _feedBSEItemValues.Charges25;
                if (w.textG.Text != _feedBSEItemValues.Charges26)
                    w.textG.Text = _feedBSEItemValues.Charges26;
                // The image and foreground change only when this text changes. An up or down
                // change with the same text does not recolour.
                if (w.txtItemName.Text != _feedBSEItemValues.Charges21)
                {
                    w.txtLTP.Text = _feedBSEItemValues.Charges21;
                    w.txtItemName.Text = _feedBSEItemValues.Charges21;
                    w.imgOI_Rel.Source = _feedBSEItemValues.ChangeImage;
                    w.wrpnlItemName.SetValue(TextElement.ForegroundProperty, _feedBSEItemValues.ChangeForeground);
                }
                // The value is also shown in brackets with a percent sign. For example, "1.25"
                // becomes "(1.25%)".
                if (w.lblItemPrc.Text != _feedBSEItemValues.Charges19)
                {
                    w.lblC20Big.Text = $"({_feedBSEItemValues.Charges19}%)";
                    w.lblItemPrc.Text = _feedBSEItemValues.Charges19;
                }
                if (w.text27.Text != _feedBSEItemValues.Charges43)
                    w.text27.Text = _feedBSEItemValues.Charges43;
                if (w.lblOIChange.Text != _feedBSEItemValues.Charges44)
                    w.lblOIChange.Text = _feedBSEItemValues.Charges44;
                if (w.lblOIChangePerc.Text != _feedBSEItemValues.Charges45)
                    w.lblOIChangePerc.Text = _feedBSEItemValues.Charges45;
                if (w.lblOIChangePercSmall.Text != _feedBSEItemValues.Charges46)
                    w.lblOIChangePercSmall.Text = _feedBSEItemValues.Charges46;
                if (w.lblVolChange.Text != _feedBSEItemValues.Charges47)
                    w.lblVolChange.Text = _feedBSEItemValues.Charges47;
                if (w.lblVolChangePerc.Text != _feedBSEItemValues.Charges48)
                    w.lblVolChangePerc.Text = _feedBSEItemValues.Charges48;
                if (w.lblC15.Text != _feedBSEItemValues.Charges49)
                    w.lblC15.Text = _feedBSEItemValues.Charges49;
                if (w.lblLow.Text != _feedBSEItemValues.Charges50)
                    w.lblLow.Text = _feedBSEItemValues.Charges50;
                if (w.lblHigh.Text != _feedBSEItemValues.Charges51)
                    w.lblHigh.Text = _feedBSEItemValues.Charges51;
                if (w.lbl20Big.Text != _feedBSEItemValues.Charges52)
                    w.lbl20Big.Text = _feedBSEItemValues.Charges52;
                if (w.text40.Text != _feedBSEItemValues.Charges53)
                    w.text40.Text = _feedBSEItemValues.Charges53;
                if (w.text41.Text != _feedBSEItemValues.Charges54)
                    w.text41.Text = _feedBSEItemValues.Charges54;
                if (w.text42.Text != _feedBSEItemValues.Charges55)
                    w.text42.Text = _feedBSEItemValues.Charges55;
                if (w.text43.Text != _feedBSEItemValues.Charges56)
                    w.text43.Text = _feedBSEItemValues.Charges56;
                if (w.text44.Text != _feedBSEItemValues.Charges57)
                    w.text44.Text = _feedBSEItemValues.Charges57;
                if (w.text45.Text != _feedBSEItemValues.Charges58)
                    w.text45.Text = _feedBSEItemValues.Charges58;
                if (w.text46.Text != _feedBSEItemValues.Charges59)
                    w.text46.Text = _feedBSEItemValues.Charges59;
                if (w.text47.Text != _feedBSEItemValues.Charges60)
                    w.text47.Text = _feedBSEItemValues.Charges60;
                if (w.text48.Text != _feedBSEItemValues.Charges61)
                    w.text48.Text = _feedBSEItemValues.Charges61;
                if (w.text49.Text != _feedBSEItemValues.Charges62)
                    w.text49.Text = _feedBSEItemValues.Charges62;

                // The instrument row is rewritten on every tick, not only on change. It is shown
                // only when a suffix exists and reads "prefix-suffix".
                if (!string.IsNullOrEmpty(_feedBSEItemValues.InstrumentSuffix))
                {
                    w.lblInstrument.Text = $"{_feedBSEItemValues.InstrumentPrefix}-{_feedBSEItemValues.InstrumentSuffix}";
                    w.wrpnlItemName1.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    w.lblInstrument.Text = string.Empty;
                    w.wrpnlItemName1.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (_feedNSEItemValues != null)
            {
                if (w.lblSymBig.Text != _feedNSEItemValues.MarketWatchItemLive.TradingSymbol)
                    w.lblSymBig.Text = _feedNSEItemValues.MarketWatchItemLive.TradingSymbol;
                if (w.NSEtxtC7Big.Text != _feedNSEItemValues.Charges)
                    w.NSEtxtC7Big.Text = _feedNSEItemValues.Charges;
                if (w.NSEtxtC1Small.Text != _feedNSEItemValues.Charges2)
                    w.NSEtxtC1Small.Text = _feedNSEItemValues.Charges2;
                if (w.NSEtxtC2Small.Text != _feedNSEItemValues.Charges3)
                    w.NSEtxtC2Small.Text = _feedNSEItemValues.Charges3;
                if (w.NSEtxtC3Small.Text != _feedNSEItemValues.Charges4)
                    w.NSEtxtC3Small.Text = _feedNSEItemValues.Charges4;
                if (w.NSEtxtC4Small.Text != _feedNSEItemValues.Charges5)
                    w.NSEtxtC4Small.Text = _feedNSEItemValues.Charges5;
                if (w.NSEtxtC5Small.Text != _feedNSEItemValues.DayRange)
                    w.NSEtxtC5Small.Text = _feedNSEItemValues.DayRange;
                if (w.NSEtxtc6Small.Text != _feedNSEItemValues.Charges6)
                    w.NSEtxtc6Small.Text = _feedNSEItemValues.Charges6;
                if (w.NSEtxtC7Small.Text != _feedNSEItemValues.Charges7)
                    w.NSEtxtC7Small.Text = _feedNSEItemValues.Charges7;
                if (w.NSEtxtC8Small.Text != _feedNSEItemValues.Charges8)
                    w.NSEtxtC8Small.Text = _feedNSEItemValues.Charges8;
                if (w.NSEtxtC9Small.Text != _feedNSEItemValues.Charges9)
                    w.NSEtxtC9Small.Text = _feedNSEItemValues.Charges9;
                if (w.NSEtxtC10Small.Text != _feedNSEItemValues.Charges10)
                    w.NSEtxtC10Small.Text = _feedNSEItemValues.Charges10;
                if (w.NSEtxtC11Small.Text != _feedNSEItemValues.Charges11)
                    w.NSEtxtC11Small.Text = _feedNSEItemValues.Charges11;
                if (w.txtC5Small1.Text != _feedNSEItemValues.DayLow)
                    w.txtC5Small1.Text = _feedNSEItemValues.DayLow;
                if (w.txtC6Small.Text != _feedNSEItemValues.DayHigh)
                    w.txtC6Small.Text = _feedNSEItemValues.DayHigh;
                if (w.txtC20Small.Text != _feedNSEItemValues.Charges12)
                    w.txtC20Small.Text = _feedNSEItemValues.Charges12;
                if (w.TxtC2_1Small.Text != _feedNSEItemValues.Charges13)
                    w.TxtC2_1Small.Text = _feedNSEItemValues.Charges13;
                if (w.txtC3_1Small.Text != _feedNSEItemValues.Charges14)
                    w.txtC3_1Small.Text = _feedNSEItemValues.Charges14;
                if (w.txtC4_1Small.Text != _feedNSEItemValues.Charges15)
                    w.txtC4_1Small.Text = _feedNSEItemValues.Charges15;
                if (w.TxtC5_1Small.Text != _feedNSEItemValues.Charges16)
                    w.TxtC5_1Small.Text = _feedNSEItemValues.Charges16;
                if (w.txtC8_1Small.Text != _feedNSEItemValues.DayVwap)
                    w.txtC8_1Small.Text = _feedNSEItemValues.DayVwap;
                if (w.txtC3_2Med.Text != _feedNSEItemValues.Charges17)
                    w.txtC3_2Med.Text = _feedNSEItemValues.Charges17;
                if (w.txtC4_2Med.Text != _feedNSEItemValues.Charges18)
                    w.txtC4_2Med.Text = _feedNSEItemValues.Charges18;
                if (w.txtC4_2Med2.Text != _feedNSEItemValues.Charges20)
                    w.txtC4_2Med2.Text = _feedNSEItemValues.Charges20;
                if (w.txtC22.Text != _feedNSEItemValues.Charges23)
                    w.txtC22.Text = _feedNSEItemValues.Charges23;
                if (w.NSEtxtHigh.Text != _feedNSEItemValues.Charges29)
                    w.NSEtxtHigh.Text = _feedNSEItemValues.Charges29;
                if (w.NSEtxtLow.Text != _feedNSEItemValues.Charges28)
                    w.NSEtxtLow.Text = _feedNSEItemValues.Charges28;
                if (w.TxtBig26.Text != _feedNSEItemValues.Charges30)
                    w.TxtBig26.Text = _feedNSEItemValues.Charges30;
                if (w.txtC6Small1.Text != _feedNSEItemValues.Charges24)
                    w.txtC6Small1.Text = _feedNSEItemValues.Charges24;
                if (w.txtC9_7Small2.Text != _feedNSEItemValues.Charges27)
                    w.txtC9_7Small2.Text = _feedNSEItemValues.Charges27;
                if (w.NSEtxt12.Text != _feedNSEItemValues.Charges31)
                    w.NSEtxt12.Text = _feedNSEItemValues.Charges31;
                if (w.NSEtxt18.Text != _feedNSEItemValues.Charges32)
                    w.NSEtxt18.Text = _feedNSEItemValues.Charges32;
                if (w.NSEtxt20.Text != _feedNSEItemValues.Charges33)
                    w.NSEtxt20.Text = _feedNSEItemValues.Charges33;
                // Same paired update as the BSE ccControl block, gated on NSEtxtCC.
                if (w.NSEtxtCC.Text != _feedNSEItemValues.Charges34)
                {
                    w.NSEtxt21.Text = _feedNSEItemValues.Charges34;
                    w.NSEtxtCC.Text = _feedNSEItemValues.Charges34;
                }
                if (w.NSEtxt25.Text != _feedNSEItemValues.Charges35)
                    w.NSEtxt25.Text = _feedNSEItemValues.Charges35;
                if (w.NSEtxt28.Text != _feedNSEItemValues.Charges36)
                    w.NSEtxt28.Text = _feedNSEItemValues.Charges36;
                if (w.NSEtxt30.Text != _feedNSEItemValues.Charges37)
                    w.NSEtxt30.Text = _feedNSEItemValues.Charges37;
                if (w.NSEtxt31.Text != _feedNSEItemValues.Charges38)
                    w.NSEtxt31.Text = _feedNSEItemValues.Charges38;
                if (w.NSEtxt32.Text != _feedNSEItemValues.Charges39)
                    w.NSEtxt32.Text = _feedNSEItemValues.Charges39;
                if (w.NSEtxt33.Text != _feedNSEItemValues.Charges40)
                    w.NSEtxt33.Text = _feedNSEItemValues.Charges40;
                if (w.NSEtxt34.Text != _feedNSEItemValues.Charges41)
                    w.NSEtxt34.Text = _feedNSEItemValues.Charges41;
                if (w.NSEtxt35.Text != _feedNSEItemValues.Charges34)
                    w.NSEtxt35.Text = _feedNSEItemValues.Charges34;
                if (w.NSEtxt39.Text != _feedNSEItemValues.Charges42)
                    w.NSEtxt39.Text = _feedNSEItemValues.Charges42;
                if (_feedNSEItemValues.ExtendedHrAfterMktVisibility != w.gridExtendedHrAfterMktNSE.Visibility)
                    w.gridExtendedHrAfterMktNSE.Visibility = _feedNSEItemValues.ExtendedHrAfterMktVisibility;
                if (_feedNSEItemValues.ExtendedHrBeforeMktVisibility != w.gridExtendedHrBeforeMktNSE.Visibility)
                    w.gridExtendedHrBeforeMktNSE.Visibility = _feedNSEItemValues.ExtendedHrBeforeMktVisibility;
                if (w.txtA.Text != _feedNSEItemValues.Charges22)
                    w.txtA.Text = _feedNSEItemValues.Charges22;
                if (w.textD.Text != _feedNSEItemValues.Charges25)
                    w.textD.Text = _feedNSEItemValues.Charges25;
                if (w.textF.Text != _feedNSEItemValues.Charges26)
                    w.textF.Text = _feedNSEItemValues.Charges26;
                // As on the BSE side, the image and colour follow only changes to the LTP text.
                if (w.lblNSELTP.Text != _feedNSEItemValues.Charges21)
                {
                    w.lblNSELTPBig.Text = _feedNSEItemValues.Charges21;
                    w.lblNSELTP.Text = _feedNSEItemValues.Charges21;
                    w.NSEimgOI_Rel.Source = _feedNSEItemValues.ChangeImage;
                    w.wrpnlNSEItemName.SetValue(TextElement.ForegroundProperty, _feedNSEItemValues.ChangeForeground);
                }
                if (w.NSEtxtClose.Text != _feedNSEItemValues.Charges19)
                {
                    w.NSEtxtCCBig.Text = $"({_feedNSEItemValues.Charges19}%)";
                    w.NSEtxtClose.Text = _feedNSEItemValues.Charges19;
                }
                if (w.txtC19.Text != _feedNSEItemValues.Charges43)
                    w.txtC19.Text = _feedNSEItemValues.Charges43;
                if (w.txtC4_4.Text != _feedNSEItemValues.Charges44)
                    w.txtC4_4.Text = _feedNSEItemValues.Charges44;
                if (w.txtC5_4Med.Text != _feedNSEItemValues.Charges45)
                    w.txtC5_4Med.Text = _feedNSEItemValues.Charges45;
                if (w.txtC6_4Med2.Text != _feedNSEItemValues.Charges46)
                    w.txtC6_4Med2.Text = _feedNSEItemValues.Charges46;
                if (w.txtC5_3Med.Text != _feedNSEItemValues.Charges47)
                    w.txtC5_3Med.Text = _feedNSEItemValues.Charges47;
                if (w.txtC6_3Med2.Text != _feedNSEItemValues.Charges48)
                    w.txtC6_3Med2.Text = _feedNSEItemValues.Charges48;
                if (w.txtC2_2Small2.Text != _feedNSEItemValues.Charges49)
                    w.txtC2_2Small2.Text = _feedNSEItemValues.Charges49;
                if (w.NSEtxtC28.Text != _feedNSEItemValues.Charges50)
                    w.NSEtxtC28.Text = _feedNSEItemValues.Charges50;
                if (w.NSEtxtC29.Text != _feedNSEItemValues.Charges51)
                    w.NSEtxtC29.Text = _feedNSEItemValues.Charges51;
                if (w.TxtBig29.Text != _feedNSEItemValues.Charges52)
                    w.TxtBig29.Text = _feedNSEItemValues.Charges52;
                if (w.NSEtxt40.Text != _feedNSEItemValues.Charges53)
                    w.NSEtxt40.Text = _feedNSEItemValues.Charges53;
                if (w.NSEtxt41.Text != _feedNSEItemValues.Charges54)
                    w.NSEtxt41.Text = _feedNSEItemValues.Charges54;
                if (w.NSEtxt42.Text != _feedNSEItemValues.Charges55)
                    w.NSEtxt42.Text = _feedNSEItemValues.Charges55;
                if (w.NSEtxt43.Text != _feedNSEItemValues.Charges56)
                    w.NSEtxt43.Text = _feedNSEItemValues.Charges56;
                if (w.NSEtxt44.Text != _feedNSEItemValues.Charges57)
                    w.NSEtxt44.Text = _feedNSEItemValues.Charges57;
                if (w.NSEtxt45.Text != _feedNSEItemValues.Charges58)
                    w.NSEtxt45.Text = _feedNSEItemValues.Charges58;
                if (w.NSEtxt46.Text != _feedNSEItemValues.Charges59)
                    w.NSEtxt46.Text = _feedNSEItemValues.Charges59;
                if (w.NSEtxt47.Text != _feedNSEItemValues.Charges60)
                    w.NSEtxt47.Text = _feedNSEItemValues.Charges60;
                if (w.NSEtxt48.Text != _feedNSEItemValues.Charges61)
                    w.NSEtxt48.Text = _feedNSEItemValues.Charges61;
                if (w.NSEtxt49.Text != _feedNSEItemValues.Charges62)
                    w.NSEtxt49.Text = _feedNSEItemValues.Charges62;
            }
        }

        /// <summary>
        /// Stops repainting first, then releases both feeds and the subscription under the same
        /// window hash code used when they were registered.
        /// </summary>
        internal void OnWindowClosing()
        {
            feedTimer.Stop();
            FeedScripWatcher.RemoveWatch(_feedBSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
            FeedScripWatcher.RemoveWatch(_feedNSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
            MarketWatchStore.UnsubscribeScrip(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false);
        }

        #endregion" Event Handlers "
    }
}
