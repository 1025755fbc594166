/*
 * Shows one scrip's quote from BSE and NSE side by side in a single window, refreshed from the
 * live feed. ItemInitialised must run first: it stores the window, creates the commands that need
 * it, and records the panels the field chooser manages. SetScrip finds the chosen scrip's peers on
 * both exchanges and registers each with FeedScripWatcher under the window's hash code. It then
 * picks CurrentScrip from the configured default exchange and starts a timer whose ticks call
 * UpdateFeed, which copies feed values into the window's controls. The five quote brushes are
 * static and shared by every instance, and OnWindowClosing undoes the feed registrations.
 */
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
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class CombSnapQuoteViewModel : SQFieldChooserBase
    {
        /// <summary>
        /// Null until ItemInitialised runs. Its GetHashCode is the owner key for every
        /// FeedScripWatcher and MarketWatchStore call here, so adds and removes must use this same
        /// window instance to match.
        /// </summary>
        public CombSnapQuoteWindow _combSnapQuoteWindow;

        #region " Private Variables "

        /// <summary>
        /// Stays at this default until CurrentScrip is first set to a non-null scrip.
        /// </summary>
        string _sqtitle = "Snap Quote";

        /// <summary>
        /// Stopped at the start of every SetScrip call and in OnWindowClosing. It is restarted only
        /// when SetScrip succeeds, and each tick runs UpdateFeed.
        /// </summary>
        private FSDispatchTimer feedTimer;

        /// <summary>
        /// Read from and written to the settings store under SQShowScripSearch, so the search box's
        /// visibility carries over to later windows.
        /// </summary>
        private bool _bShowScripsearch;

        /// <summary>
        /// Feed values for the BSE peer, set by SetScrip. UpdateFeed skips the BSE half while this
        /// is null.
        /// </summary>
        public FeedWatchItem _feedBSEItemValues;

        /// <summary>
        /// Feed values for the NSE peer. UpdateFeed skips the NSE controls while this is null.
        /// </summary>
        public FeedWatchItem _feedNSEItemValues;

        /// <summary>
        /// Makes LoadFememberPanels a one-time step unless the caller forces it.
        /// </summary>
        public bool _isPanelLoaded;

        private Visibility _showSearch;

        /// <summary>
        /// Per-window copy of SnapQuoteViewModel.BuyColor, taken in ItemInitialised.
        /// </summary>
        private Brush _sqbuyColor;

        /// <summary>
        /// Per-window copy of SnapQuoteViewModel.SellColor, taken in ItemInitialised.
        /// </summary>
        private Brush _sqsellColor;

        #endregion" Private Variables "

        #region " Constructor "

        /// <summary>
        /// HMap starts empty because LoadFememberPanels, when no field list is saved, adds panel
        /// tags to it. The timer is created here but is not started until a scrip is set.
        /// </summary>
        public CombSnapQuoteViewModel()
        {
            HMap = new HashSet<string>();
            // Passing null makes ToggleSearch flip the current value rather than parse one.
            cmdToggleSearch = new RelayCommand(() => ToggleSearch(null));
            cmdSettingsSq = new RelayCommand(() => OnSettingsClicked());
            cmdInvoke20Depth = new RCommand<object>("Depth", (x) => OnInvoke20Depth(x));
            cmdInvokeScripAlert = new RCommand<object>("ScripAlert", (x) => OnInvokeScripAlert(x));

            // LoadColor is static. Every new window rereads the SQColors setting and replaces the
            // brushes shared by all instances.
            LoadColor();

            TrendBuyColor = MarketWatchViewModel.getTrendUpColor;
            TrendSellColor = MarketWatchViewModel.getTrendDownClr;

            // The timer is built here and subscribed once. SetScrip and OnWindowClosing only start
            // and stop it.
            feedTimer = new FSDispatchTimer(1000, 200, 5000);
            feedTimer.Tick += UpdateWindow;
        }

        #endregion" Constructor "

        #region " Properties "

        /// <summary>
        /// Static defaults shared by all instances. LoadColor replaces them when the SQColors
        /// setting exists and then freezes them.
        /// </summary>
        private static Brush SQBuyDarkDefault = new SolidColorBrush(Color.FromArgb(255, 135, 206, 250)); //LightSkyBlue
        private static Brush SQBuyAlternateDefault = new SolidColorBrush(Color.FromArgb(255, 224, 255, 255)); // LightCyan
        private static Brush SQSellDarkDefault = new SolidColorBrush(Color.FromArgb(255, 240, 119, 127));
        private static Brush SQSellAlternateDefault = new SolidColorBrush(Color.FromArgb(255, 255, 212, 212));
        private static Brush SQTextForegroundDefault = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Fetched from NorenStores on every read; nothing is cached here.
        /// </summary>
        public System.Windows.Media.ImageSource appIcon { get { return NorenStores.GetAppIcon(); } }

        /// <summary>
        /// The ordinal equality check stops a change notification from being raised when the title
        /// is unchanged.
        /// </summary>
        public string sqTitle
        {
            get { return _sqtitle; }
            set
            {
                if (string.Equals(_sqtitle, value, StringComparison.Ordinal))
                    return;
                _sqtitle = value;
                OnPropertyChanged(nameof(sqTitle));
            }
        }

        /// <summary>
        /// Setting the property raises a change notification only when the value actually changes.
        /// ToggleSearch is the path that also moves focus and saves the value.
        /// </summary>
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
        /// <summary>
        /// Bound command that toggles search. It is created once in the constructor, like the
        /// settings, depth and alert commands.
        /// </summary>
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

        /// <summary>
        /// Left null by the constructor and created in ItemInitialised, because its action closes
        /// the stored window.
        /// </summary>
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

        /// <summary>
        /// Created in ItemInitialised for the same reason as cmdCloseSq: its action minimises the
        /// stored window.
        /// </summary>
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

        /// <summary>
        /// Runs OnInvoke20Depth. The command parameter is received but not used by that method.
        /// </summary>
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

        /// <summary>
        /// A public field. Writing it directly bypasses both the change notification and the title
        /// update done by CurrentScrip.
        /// </summary>
        public MarketWatchItem _currentScrip = null;
        /// <summary>
        /// The title is rebuilt only for a non-null scrip. With a UniqueKey of K the title becomes
        /// "Snap Quote K". Setting null raises the notification but keeps the previous title.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (Equals(_currentScrip, value))
                    return;
                _currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
                if (_currentScrip != null)
                {
                    sqTitle = $"Snap Quote {this._currentScrip.ScripInfo.UniqueKey}";
                }
            }
        }

        /// <summary>
        /// Static brushes: their setters raise no notification, and a new value applies to every
        /// snap quote instance. LoadColor freezes whatever is stored here, so a brush assigned here
        /// and later passed through LoadColor can no longer be modified.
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

        /// <summary>
        /// Raises a change notification only on a real change. Nothing in this class assigns it.
        /// </summary>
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

        /// <summary>
        /// Instance brush with change notification, filled from SnapQuoteViewModel.BuyColor in
        /// ItemInitialised.
        /// </summary>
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
        /// Binds the view model to its window. Order in SF_ListBoxGrid_ is every child of gridOHLC in
        /// visual-tree order, then gridExtendedHrs last. The field chooser base relies on this list
        /// together with tableKeyColumn.
        /// </summary>
        public void ItemInitialised(CombSnapQuoteWindow sq)
        {
            // Every other method that touches the window dereferences this field, so this call has
            // to come before them.
            _combSnapQuoteWindow = sq;
            // A fresh list on each call, so calling again does not duplicate entries.
            SF_ListBoxGrid_ = new List<Grid>();

            // Both commands are created only now, because their actions need the window stored
            // just above.
            cmdMinimizeSq = new RelayCommand(() => _combSnapQuoteWindow.WindowState = WindowState.Minimized);
            cmdCloseSq = new RelayCommand(() => _combSnapQuoteWindow.Close());

            // Restores the saved search visibility. It defaults to hidden when the key is absent.
            bShowScripsearch = NorenStores.settingsStore.GetValue(UFTConstants.SQShowScripSearch, false);

            SQBuyColor = SnapQuoteViewModel.BuyColor;
            SQSellColor = SnapQuoteViewModel.SellColor;

            // The same settings key that LoadFememberPanels reads, so the chooser and the panel
            // loader share one saved field list.
            tableKeyColumn = UFTConstants.SQFieldList;

            // The foreach casts each child to Grid. Every child of gridOHLC must therefore be a
            // Grid, or the loop throws InvalidCastException.
            foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
            {
                SF_ListBoxGrid_.Add(ctrl);
            }
            // gridExtendedHrs sits outside gridOHLC, so it is appended separately and always comes
            // last.
            SF_ListBoxGrid_.Add(_combSnapQuoteWindow.gridExtendedHrs);
        }

        /// <summary>
        /// Decides which quote panels are visible, matching each Grid by its string Tag. When a
        /// field list is saved, a panel is visible exactly when its Tag is in the list. With
        /// nothing saved, the currently visible panels are capped at 14, in child order.
        /// </summary>
        public void LoadFememberPanels(bool isForceLoad)
        {
            // The flag is set before any work, so later unforced calls return at once, even if
            // this pass stops early.
            if (_isPanelLoaded && !isForceLoad)
                return;
            _isPanelLoaded = true;
            string data = string.Empty;
            var lstControlNames = new HashSet<string>();
            // An absent key yields the empty string, which routes to the default path below.
            data = NorenStores.settingsStore.GetValue(UFTConstants.SQFieldList, string.Empty);
            if (!string.IsNullOrEmpty(data))
            {
                // The deserialised set replaces HMap entirely. It can come back null,
                // which the following check handles by leaving all visibility untouched.
                UFT_Helper.TryDeserailizeString<HashSet<string>>(data, ref lstControlNames);
                // The saved set replaces HMap outright, so tags gathered by an earlier default
                // pass are dropped.
                HMap = lstControlNames;
                if (HMap != null)
                {
                    foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
                    {
                        // `as string` yields null for a Tag that is not a string, so such a panel
                        // is collapsed unless null is in the set.
                        if (!HMap.Contains(ctrl.Tag as string))
                        {
                            ctrl.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            ctrl.Visibility = Visibility.Visible;
                        }
                    }
                    // gridExtendedHrs is not a child of gridOHLC, so it gets the same membership
                    // test on its own.
                    if (HMap.Contains(_combSnapQuoteWindow.gridExtendedHrs.Tag as string))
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
                // No saved list: HMap keeps what it already holds, which is empty on the first
                // call. gridExtendedHrs is left as it is.
                foreach (Grid ctrl in _combSnapQuoteWindow.gridOHLC.Children)
                {
                    if (ctrl.Visibility != Visibility.Collapsed)
                    {
                        // The cap counts distinct tags in HMap. With 20 visible panels and
                        // distinct tags, the first 14 add their tags and stay visible, and the
                        // last 6 are collapsed. A repeated tag does not raise Count, so it does
                        // not use up a slot.
                        if (HMap.Count < 14)
                            HMap.Add(ctrl.Tag as string);
                        else
                            ctrl.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Points the window at a scrip's BSE and NSE pair. It returns false when the scrip is
        /// null, not on BSE or NSE, has no peers, or lacks a peer on either exchange. It also
        /// returns false when either feed registration returns null. The timer is stopped first so
        /// no tick runs mid-switch, and every false return leaves it stopped.
        /// </summary>
        public bool SetScrip(MarketWatchItem scrip)
        {
            feedTimer.Stop();
            if (scrip == null)
                return false;
            // Only BSE and NSE scrips are accepted. Any other exchange is refused before old
            // registrations are touched.
            if (scrip.Exchange != DataLiteral.STRING_BSE && scrip.Exchange != DataLiteral.STRING_NSE)
                return false;
            //remove old 
            if (CurrentScrip != null && CurrentScrip.ScripInfo.UniqueKey != scrip.ScripInfo.UniqueKey)
            {
                FeedScripWatcher.Remove(_feedBSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
                FeedScripWatcher.Remove(_feedNSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
                MarketWatchStore.UpdateSubscription(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false);
            }
            // Peers are looked up by the incoming scrip's UniqueKey. The list is expected to
            // contain that scrip's own entries on each exchange.
            var scrips = ScripsStore.GetPeers(scrip.ScripInfo.UniqueKey);
            if (scrips == null)
                return false;
            MarketWatchItem tempBSEitem = null;
            MarketWatchItem tempNSEitem = null;
            // If several peers share an exchange, the last one in the list wins.
            foreach (var item in scrips)
            {
                if (item.Exchange == DataLiteral.STRING_BSE)
                {
                    tempBSEitem = item;
                }
                else if (item.Exchange == DataLiteral.STRING_NSE)
                {
                    tempNSEitem = item;
                }
            }
            // Both exchanges are required. A scrip listed on only one of them is refused.
            if (tempBSEitem == null || tempNSEitem == null)
                return false;
            // Both peers are registered under the window's hash code, the same key that
            // OnWindowClosing and a later scrip change pass to Remove.
            _feedBSEItemValues = FeedScripWatcher.Add(tempBSEitem, _combSnapQuoteWindow.GetHashCode(), true);
            _feedNSEItemValues = FeedScripWatcher.Add(tempNSEitem, _combSnapQuoteWindow.GetHashCode(), true);
            if (_feedBSEItemValues == null || _feedNSEItemValues == null)
                return false;
            // The configured default exchange picks which peer becomes CurrentScrip. The value NSE
            // selects the NSE peer, any other value selects BSE, and a missing key also selects
            // BSE.
            if (NorenStores.userData.ConfigStringValues.ContainsKey(UFTConstants.SQDefaultExchange))
            {
                string exchange = NorenStores.userData.ConfigStringValues[UFTConstants.SQDefaultExchange];
                CurrentScrip = exchange == DataLiteral.STRING_NSE ? tempNSEitem : tempBSEitem;
            }
            else
            {
                CurrentScrip = tempBSEitem;
            }

            // Shows the chosen scrip in the search control, so the search box matches the
            // displayed quote.
            _combSnapQuoteWindow.scripNameSearch.SetScrip(CurrentScrip, true);
            feedTimer.Start();
            // Subscribes CurrentScrip under the window's hash code. The removal paths call
            // UpdateSubscription with four arguments rather than five.
            MarketWatchStore.UpdateSubscription(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false, false);
            // Fills the controls at once instead of waiting for the first timer tick.
            UpdateFeed();
            return true;
        }

        /// <summary>
        /// Reads SQColors as five brush IDs separated by '|'. In order they are buy dark, buy
        /// alternate, sell dark, sell alternate and text foreground. The brushes are replaced in
        /// that order, and any exception is swallowed. With only "a|b|c", the first three are
        /// replaced and reading col[3] throws. SellAlternate and TextForeground then keep their
        /// previous brushes.
        /// </summary>
        public static void LoadColor()
        {

            // With no SQColors setting, the static defaults or the brushes from an earlier call
            // stay in place.
            var item = UFT_SettingStore.GetSetting(UFTConstants.SQColors, false);
            if (item != null)
            {
                try
                {
                    var col = item.Value.Split('|');
                    BuyDark = UFT_Helper.GetBrushFromID(col[0]);
                    BuyAlternate = UFT_Helper.GetBrushFromID(col[1]);
                    SellDark = UFT_Helper.GetBrushFromID(col[2]);
                    SellAlternate = UFT_Helper.GetBrushFromID(col[3]);
                    TextForeground = UFT_Helper.GetBrushFromID(col[4]);
                }
                catch (Exception)
                {

                }
            }

            // Runs whether or not the setting loaded, freezing whatever brush each property holds.
            // A frozen brush cannot be modified but can be shared across threads. Freezing a brush
            // that is already frozen is a no-op.
            BuyDark.Freeze();
            BuyAlternate.Freeze();
            SellDark.Freeze();
            SellAlternate.Freeze();
            TextForeground.Freeze();
        }

        #endregion" Functions "

        #region " Event Handlers "

        /// <summary>
        /// A non-null argument is parsed with bool.Parse on its text, which accepts "True" or
        /// "False" in any case and throws FormatException otherwise. A null argument flips the
        /// current value. Focus goes to the search text when shown, or to ccControl when hidden,
        /// and the new value is saved to settings.
        /// </summary>
        public void ToggleSearch(object obj)
        {
            if (obj != null)
                bShowScripsearch = bool.Parse(obj.ToString());
            else
                bShowScripsearch = !bShowScripsearch;
            if (bShowScripsearch)
            {
                _combSnapQuoteWindow.scripNameSearch.FocusSearchText(true);
            }
            else
            {
                _combSnapQuoteWindow.ccControl.Focus();
            }
            NorenStores.settingsStore.SetValue(UFTConstants.SQShowScripSearch, bShowScripsearch, false);
        }

        /// <summary>
        /// Loads the search control's current selection and ignores a null selection. The bool that
        /// SetScrip returns is discarded, so a refused scrip leaves the timer stopped and no
        /// message is shown.
        /// </summary>
        public void ItemKeyUp()
        {
            MarketWatchItem selScrip = _combSnapQuoteWindow.scripNameSearch.GetSelectedItem();
            if (selScrip == null)
                return;
            SetScrip(selScrip);
        }

        /// <summary>
        /// Timer tick handler; it forwards to UpdateFeed.
        /// </summary>
        private void UpdateWindow(object obj, EventArgs args)
        {
            UpdateFeed();
        }

        private void OnSettingsClicked()
        {
            // Passes this view model so the chooser can change HMap and the grids
            // directly.
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_SQ_SETTINGS, new object[] { this });
        }
        /// <summary>
        /// The argument is ignored, and CurrentScrip is passed as it stands, which is null if
        /// SetScrip has never succeeded.
        /// </summary>
        public void OnInvoke20Depth(object obj)
        {
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_INVOKE_20DEPTH, new object[] { CurrentScrip });
        }
        /// <summary>
        /// Like OnInvoke20Depth, it ignores its argument and passes CurrentScrip.
        /// </summary>
        public void OnInvokeScripAlert(object obj)
        {
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_SCRIP_ALERT, new object[] { CurrentScrip });
        }

        /// <summary>
        /// Copies the feed values into the window, writing a control only when its text differs,
        /// which avoids redundant UI updates on each tick. The BSE block then the NSE block run,
        /// each skipped while its feed is null. Feed fields map to controls out of numeric order,
        /// for example Text37 to text13 and DayRange to text5. A field added in one block must also
        /// be added to the other.
        /// </summary>
        internal void UpdateFeed()
        {
            // The window is read with no null check, so this must run only after ItemInitialised.
            CombSnapQuoteWindow w = _combSnapQuoteWindow;
            if (_feedBSEItemValues != null)
            {
                if (w.lblSym.Text != _feedBSEItemValues.Scrip.TradingSymbol)
                    w.lblSym.Text = _feedBSEItemValues.Scrip.TradingSymbol;
                if (w.text.Text != _feedBSEItemValues.Text01)
                    w.text.Text = _feedBSEItemValues.Text01;
                if (w.text1.Text != _feedBSEItemValues.Text02)
                    w.text1.Text = _feedBSEItemValues.Text02;
                if (w.text2.Text != _feedBSEItemValues.Text03)
                    w.text2.Text = _feedBSEItemValues.Text03;
                if (w.text3.Text != _feedBSEItemValues.Text04)
                    w.text3.Text = _feedBSEItemValues.Text04;
                if (w.text4.Text != _feedBSEItemValues.Text05)
                    w.text4.Text = _feedBSEItemValues.Text05;
                if (w.text5.Text != _feedBSEItemValues.DayRange)
                    w.text5.Text = _feedBSEItemValues.DayRange;
                if (w.text6.Text != _feedBSEItemValues.Text06)
                    w.text6.Text = _feedBSEItemValues.Text06;
                if (w.text7.Text != _feedBSEItemValues.Text07)
                    w.text7.Text = _feedBSEItemValues.Text07;
                if (w.text8.Text != _feedBSEItemValues.Text08)
                    w.text8.Text = _feedBSEItemValues.Text08;
                if (w.text9.Text != _feedBSEItemValues.Text09)
                    w.text9.Text = _feedBSEItemValues.Text09;
                if (w.text10.Text != _feedBSEItemValues.Text10)
                    w.text10.Text = _feedBSEItemValues.Text10;
                if (w.text11.Text != _feedBSEItemValues.Text11)
                    w.text11.Text = _feedBSEItemValues.Text11;
                if (w.text13.Text != _feedBSEItemValues.Text37)
                    w.text13.Text = _feedBSEItemValues.Text37;
                if (w.text14.Text != _feedBSEItemValues.Text36)
                    w.text14.Text = _feedBSEItemValues.Text36;
                if (w.text15.Text != _feedBSEItemValues.Text12)
                    w.text15.Text = _feedBSEItemValues.Text12;
                if (w.text16.Text != _feedBSEItemValues.Text13)
                    w.text16.Text = _feedBSEItemValues.Text13;
                if (w.text17.Text != _feedBSEItemValues.Text14)
                    w.text17.Text = _feedBSEItemValues.Text14;
                if (w.TxtC15.Text != _feedBSEItemValues.Text15)
                    w.TxtC15.Text = _feedBSEItemValues.Text15;
                if (w.text19.Text != _feedBSEItemValues.Text16)
                    w.text19.Text = _feedBSEItemValues.Text16;
                if (w.text22.Text != _feedBSEItemValues.Text41)
                    w.text22.Text = _feedBSEItemValues.Text41;
                if (w.text23.Text != _feedBSEItemValues.Text17)
                    w.text23.Text = _feedBSEItemValues.Text17;
                if (w.text24.Text != _feedBSEItemValues.Text18)
                    w.text24.Text = _feedBSEItemValues.Text18;
                if (w.text26.Text != _feedBSEItemValues.Text19)
                    w.text26.Text = _feedBSEItemValues.Text19;
                if (w.text29.Text != _feedBSEItemValues.Text21)
                    w.text29.Text = _feedBSEItemValues.Text21;
                if (w.text37.Text != _feedBSEItemValues.Text47)
                    w.text37.Text = _feedBSEItemValues.Text47;
                if (w.text36.Text != _feedBSEItemValues.Text48)
                    w.text36.Text = _feedBSEItemValues.Text48;
                if (w.text38.Text != _feedBSEItemValues.Text26)
                    w.text38.Text = _feedBSEItemValues.Text26;
                if (w.txtC5Small.Text != _feedBSEItemValues.Text22)
                    w.txtC5Small.Text = _feedBSEItemValues.Text22;
                if (w.txtC34.Text != _feedBSEItemValues.Text25)
                    w.txtC34.Text = _feedBSEItemValues.Text25;
                if (w.text12.Text != _feedBSEItemValues.Text27)
                    w.text12.Text = _feedBSEItemValues.Text27;
                if (w.text18.Text != _feedBSEItemValues.Text28)
                    w.text18.Text = _feedBSEItemValues.Text28;
                if (w.text20.Text != _feedBSEItemValues.Text29)
                    w.text20.Text = _feedBSEItemValues.Text29;
                // The gate is ccControl, and text21 is written with it. If text21 is ever set
                // elsewhere it is only corrected on the next change of this value. Text44 is
                // also copied to text35 further down.
                if (w.ccControl.Text != _feedBSEItemValues.Text44)
                {
                    w.text21.Text = _feedBSEItemValues.Text44;
                    w.ccControl.Text = _feedBSEItemValues.Text44;
                }
                if (w.text25.Text != _feedBSEItemValues.Text30)
                    w.text25.Text = _feedBSEItemValues.Text30;
                if (w.text28.Text != _feedBSEItemValues.Text31)
                    w.text28.Text = _feedBSEItemValues.Text31;
                if (w.text30.Text != _feedBSEItemValues.Text32)
                    w.text30.Text = _feedBSEItemValues.Text32;
                if (w.text31.Text != _feedBSEItemValues.Text34)
                    w.text31.Text = _feedBSEItemValues.Text34;
                if (w.text32.Text != _feedBSEItemValues.Text35)
                    w.text32.Text = _feedBSEItemValues.Text35;
                if (w.text33.Text != _feedBSEItemValues.Text38)
                    w.text33.Text = _feedBSEItemValues.Text38;
                if (w.text34.Text != _feedBSEItemValues.Text39)
                    w.text34.Text = _feedBSEItemValues.Text39;
                if (w.text35.Text != _feedBSEItemValues.Text44)
                    w.text35.Text = _feedBSEItemValues.Text44;
                if (w.text39.Text != _feedBSEItemValues.Text40)
                    w.text39.Text = _feedBSEItemValues.Text40;
                if (_feedBSEItemValues.ExtendedHrAfterMktVisibility != w.gridExtendedHrAfterMktBSE.Visibility)
                    w.gridExtendedHrAfterMktBSE.Visibility = _feedBSEItemValues.ExtendedHrAfterMktVisibility;
                if (_feedBSEItemValues.ExtendedHrBeforeMktVisibility != w.gridExtendedHrBeforeMktBSE.Visibility)
                    w.gridExtendedHrBeforeMktBSE.Visibility = _feedBSEItemValues.ExtendedHrBeforeMktVisibility;
                if (w.textB.Text != _feedBSEItemValues.Text20)
                    w.textB.Text = _feedBSEItemValues.Text20;
                if (w.textE.Text != _feedBSEItemValues.Text23)
                    w.textE.Text = _feedBSEItemValues.Text23;
                if (w.textG.Text != _feedBSEItemValues.Text24)
                    w.textG.Text = _feedBSEItemValues.Text24;
                // Gated on txtItemName alone. A change in Icon or RowBrush appears only once
                // Text33 next changes, and txtLTP gets the same value.
                if (w.txtItemName.Text != _feedBSEItemValues.Text33)
                {
                    w.txtLTP.Text = _feedBSEItemValues.Text33;
                    w.txtItemName.Text = _feedBSEItemValues.Text33;
                    w.imgOI_Rel.Source = _feedBSEItemValues.Icon;
                    w.wrpnlItemName.SetValue(TextElement.ForegroundProperty, _feedBSEItemValues.RowBrush);
                }
                // Gated on lblItemPrc. lblC20Big gets the value wrapped, so a Text45 of 1.25 shows
                // as "(1.25%)".
                if (w.lblItemPrc.Text != _feedBSEItemValues.Text45)
                {
                    w.lblC20Big.Text = $"({_feedBSEItemValues.Text45}%)";
                    w.lblItemPrc.Text = _feedBSEItemValues.Text45;
                }
                if (w.text27.Text != _feedBSEItemValues.Text49)
                    w.text27.Text = _feedBSEItemValues.Text49;
                if (w.lblOIChange.Text != _feedBSEItemValues.Text46)
                    w.lblOIChange.Text = _feedBSEItemValues.Text46;
                if (w.lblOIChangePerc.Text != _feedBSEItemValues.Text53)
                    w.lblOIChangePerc.Text = _feedBSEItemValues.Text53;
                if (w.lblOIChangePercSmall.Text != _feedBSEItemValues.Text54)
                    w.lblOIChangePercSmall.Text = _feedBSEItemValues.Text54;
                if (w.lblVolChange.Text != _feedBSEItemValues.Text42)
                    w.lblVolChange.Text = _feedBSEItemValues.Text42;
                if (w.lblVolChangePerc.Text != _feedBSEItemValues.Text43)
                    w.lblVolChangePerc.Text = _feedBSEItemValues.Text43;
                if (w.lblC15.Text != _feedBSEItemValues.Text50)
                    w.lblC15.Text = _feedBSEItemValues.Text50;
                if (w.lblLow.Text != _feedBSEItemValues.Text52)
                    w.lblLow.Text = _feedBSEItemValues.Text52;
                if (w.lblHigh.Text != _feedBSEItemValues.Text51)
                    w.lblHigh.Text = _feedBSEItemValues.Text51;
                if (w.lbl20Big.Text != _feedBSEItemValues.Text55)
                    w.lbl20Big.Text = _feedBSEItemValues.Text55;
                if (w.text40.Text != _feedBSEItemValues.Text56)
                    w.text40.Text = _feedBSEItemValues.Text56;
                if (w.text41.Text != _feedBSEItemValues.Text57)
                    w.text41.Text = _feedBSEItemValues.Text57;
                if (w.text42.Text != _feedBSEItemValues.Text58)
                    w.text42.Text = _feedBSEItemValues.Text58;
                if (w.text43.Text != _feedBSEItemValues.Text59)
                    w.text43.Text = _feedBSEItemValues.Text59;
                if (w.text44.Text != _feedBSEItemValues.Text60)
                    w.text44.Text = _feedBSEItemValues.Text60;
                if (w.text45.Text != _feedBSEItemValues.Text61)
                    w.text45.Text = _feedBSEItemValues.Text61;
                if (w.text46.Text != _feedBSEItemValues.Text62)
                    w.text46.Text = _feedBSEItemValues.Text62;
                if (w.text47.Text != _feedBSEItemValues.Text63)
                    w.text47.Text = _feedBSEItemValues.Text63;
                if (w.text48.Text != _feedBSEItemValues.Text64)
                    w.text48.Text = _feedBSEItemValues.Text64;
                if (w.text49.Text != _feedBSEItemValues.Text65)
                    w.text49.Text = _feedBSEItemValues.Text65;

                // Written on every tick, without a change check. With prefix P and suffix S the
                // label reads "P-S", and a null or empty suffix clears it and hides
                // wrpnlItemName1. Only the BSE feed drives this label.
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

            // Mirrors the BSE block onto the NSE controls and has no instrument-label step.
            if (_feedNSEItemValues != null)
            {
                if (w.lblSymBig.Text != _feedNSEItemValues.Scrip.TradingSymbol)
                    w.lblSymBig.Text = _feedNSEItemValues.Scrip.TradingSymbol;
                if (w.NSEtxtC7Big.Text != _feedNSEItemValues.Text01)
                    w.NSEtxtC7Big.Text = _feedNSEItemValues.Text01;
                if (w.NSEtxtC1Small.Text != _feedNSEItemValues.Text02)
                    w.NSEtxtC1Small.Text = _feedNSEItemValues.Text02;
                if (w.NSEtxtC2Small.Text != _feedNSEItemValues.Text03)
                    w.NSEtxtC2Small.Text = _feedNSEItemValues.Text03;
                if (w.NSEtxtC3Small.Text != _feedNSEItemValues.Text04)
                    w.NSEtxtC3Small.Text = _feedNSEItemValues.Text04;
                if (w.NSEtxtC4Small.Text != _feedNSEItemValues.Text05)
                    w.NSEtxtC4Small.Text = _feedNSEItemValues.Text05;
                if (w.NSEtxtC5Small.Text != _feedNSEItemValues.DayRange)
                    w.NSEtxtC5Small.Text = _feedNSEItemValues.DayRange;
                if (w.NSEtxtc6Small.Text != _feedNSEItemValues.Text06)
                    w.NSEtxtc6Small.Text = _feedNSEItemValues.Text06;
                if (w.NSEtxtC7Small.Text != _feedNSEItemValues.Text07)
                    w.NSEtxtC7Small.Text = _feedNSEItemValues.Text07;
                if (w.NSEtxtC8Small.Text != _feedNSEItemValues.Text08)
                    w.NSEtxtC8Small.Text = _feedNSEItemValues.Text08;
                if (w.NSEtxtC9Small.Text != _feedNSEItemValues.Text09)
                    w.NSEtxtC9Small.Text = _feedNSEItemValues.Text09;
                if (w.NSEtxtC10Small.Text != _feedNSEItemValues.Text10)
                    w.NSEtxtC10Small.Text = _feedNSEItemValues.Text10;
                if (w.NSEtxtC11Small.Text != _feedNSEItemValues.Text11)
                    w.NSEtxtC11Small.Text = _feedNSEItemValues.Text11;
                if (w.txtC5Small1.Text != _feedNSEItemValues.Text37)
                    w.txtC5Small1.Text = _feedNSEItemValues.Text37;
                if (w.txtC6Small.Text != _feedNSEItemValues.Text36)
                    w.txtC6Small.Text = _feedNSEItemValues.Text36;
                if (w.txtC20Small.Text != _feedNSEItemValues.Text12)
                    w.txtC20Small.Text = _feedNSEItemValues.Text12;
                if (w.TxtC2_1Small.Text != _feedNSEItemValues.Text13)
                    w.TxtC2_1Small.Text = _feedNSEItemValues.Text13;
                if (w.txtC3_1Small.Text != _feedNSEItemValues.Text14)
                    w.txtC3_1Small.Text = _feedNSEItemValues.Text14;
                if (w.txtC4_1Small.Text != _feedNSEItemValues.Text15)
                    w.txtC4_1Small.Text = _feedNSEItemValues.Text15;
                if (w.TxtC5_1Small.Text != _feedNSEItemValues.Text16)
                    w.TxtC5_1Small.Text = _feedNSEItemValues.Text16;
                if (w.txtC8_1Small.Text != _feedNSEItemValues.Text41)
                    w.txtC8_1Small.Text = _feedNSEItemValues.Text41;
                if (w.txtC3_2Med.Text != _feedNSEItemValues.Text17)
                    w.txtC3_2Med.Text = _feedNSEItemValues.Text17;
                if (w.txtC4_2Med.Text != _feedNSEItemValues.Text18)
                    w.txtC4_2Med.Text = _feedNSEItemValues.Text18;
                if (w.txtC4_2Med2.Text != _feedNSEItemValues.Text19)
                    w.txtC4_2Med2.Text = _feedNSEItemValues.Text19;
                if (w.txtC22.Text != _feedNSEItemValues.Text21)
                    w.txtC22.Text = _feedNSEItemValues.Text21;
                if (w.NSEtxtHigh.Text != _feedNSEItemValues.Text47)
                    w.NSEtxtHigh.Text = _feedNSEItemValues.Text47;
                if (w.NSEtxtLow.Text != _feedNSEItemValues.Text48)
                    w.NSEtxtLow.Text = _feedNSEItemValues.Text48;
                if (w.TxtBig26.Text != _feedNSEItemValues.Text26)
                    w.TxtBig26.Text = _feedNSEItemValues.Text26;
                if (w.txtC6Small1.Text != _feedNSEItemValues.Text22)
                    w.txtC6Small1.Text = _feedNSEItemValues.Text22;
                if (w.txtC9_7Small2.Text != _feedNSEItemValues.Text25)
                    w.txtC9_7Small2.Text = _feedNSEItemValues.Text25;
                if (w.NSEtxt12.Text != _feedNSEItemValues.Text27)
                    w.NSEtxt12.Text = _feedNSEItemValues.Text27;
                if (w.NSEtxt18.Text != _feedNSEItemValues.Text28)
                    w.NSEtxt18.Text = _feedNSEItemValues.Text28;
                if (w.NSEtxt20.Text != _feedNSEItemValues.Text29)
                    w.NSEtxt20.Text = _feedNSEItemValues.Text29;
                // Same gating as the BSE ccControl: NSEtxt21 follows NSEtxtCC, and NSEtxt35 gets
                // Text44 again below.
                if (w.NSEtxtCC.Text != _feedNSEItemValues.Text44)
                {
                    w.NSEtxt21.Text = _feedNSEItemValues.Text44;
                    w.NSEtxtCC.Text = _feedNSEItemValues.Text44;
                }
                if (w.NSEtxt25.Text != _feedNSEItemValues.Text30)
                    w.NSEtxt25.Text = _feedNSEItemValues.Text30;
                if (w.NSEtxt28.Text != _feedNSEItemValues.Text31)
                    w.NSEtxt28.Text = _feedNSEItemValues.Text31;
                if (w.NSEtxt30.Text != _feedNSEItemValues.Text32)
                    w.NSEtxt30.Text = _feedNSEItemValues.Text32;
                if (w.NSEtxt31.Text != _feedNSEItemValues.Text34)
                    w.NSEtxt31.Text = _feedNSEItemValues.Text34;
                if (w.NSEtxt32.Text != _feedNSEItemValues.Text35)
                    w.NSEtxt32.Text = _feedNSEItemValues.Text35;
                if (w.NSEtxt33.Text != _feedNSEItemValues.Text38)
                    w.NSEtxt33.Text = _feedNSEItemValues.Text38;
                if (w.NSEtxt34.Text != _feedNSEItemValues.Text39)
                    w.NSEtxt34.Text = _feedNSEItemValues.Text39;
                if (w.NSEtxt35.Text != _feedNSEItemValues.Text44)
                    w.NSEtxt35.Text = _feedNSEItemValues.Text44;
                if (w.NSEtxt39.Text != _feedNSEItemValues.Text40)
                    w.NSEtxt39.Text = _feedNSEItemValues.Text40;
                if (_feedNSEItemValues.ExtendedHrAfterMktVisibility != w.gridExtendedHrAfterMktNSE.Visibility)
                    w.gridExtendedHrAfterMktNSE.Visibility = _feedNSEItemValues.ExtendedHrAfterMktVisibility;
                if (_feedNSEItemValues.ExtendedHrBeforeMktVisibility != w.gridExtendedHrBeforeMktNSE.Visibility)
                    w.gridExtendedHrBeforeMktNSE.Visibility = _feedNSEItemValues.ExtendedHrBeforeMktVisibility;
                if (w.txtA.Text != _feedNSEItemValues.Text20)
                    w.txtA.Text = _feedNSEItemValues.Text20;
                if (w.textD.Text != _feedNSEItemValues.Text23)
                    w.textD.Text = _feedNSEItemValues.Text23;
                if (w.textF.Text != _feedNSEItemValues.Text24)
                    w.textF.Text = _feedNSEItemValues.Text24;
                // Gated on lblNSELTP: the big price, the icon and the foreground brush refresh
                // only when Text33 changes.
                if (w.lblNSELTP.Text != _feedNSEItemValues.Text33)
                {
                    w.lblNSELTPBig.Text = _feedNSEItemValues.Text33;
                    w.lblNSELTP.Text = _feedNSEItemValues.Text33;
                    w.NSEimgOI_Rel.Source = _feedNSEItemValues.Icon;
                    w.wrpnlNSEItemName.SetValue(TextElement.ForegroundProperty, _feedNSEItemValues.RowBrush);
                }
                // Gated on NSEtxtClose. NSEtxtCCBig gets the value as "(value%)", matching the BSE
                // lblC20Big.
                if (w.NSEtxtClose.Text != _feedNSEItemValues.Text45)
                {
                    w.NSEtxtCCBig.Text = $"({_feedNSEItemValues.Text45}%)";
                    w.NSEtxtClose.Text = _feedNSEItemValues.Text45;
                }
                if (w.txtC19.Text != _feedNSEItemValues.Text49)
                    w.txtC19.Text = _feedNSEItemValues.Text49;
                if (w.txtC4_4.Text != _feedNSEItemValues.Text46)
                    w.txtC4_4.Text = _feedNSEItemValues.Text46;
                if (w.txtC5_4Med.Text != _feedNSEItemValues.Text53)
                    w.txtC5_4Med.Text = _feedNSEItemValues.Text53;
                if (w.txtC6_4Med2.Text != _feedNSEItemValues.Text54)
                    w.txtC6_4Med2.Text = _feedNSEItemValues.Text54;
                if (w.txtC5_3Med.Text != _feedNSEItemValues.Text42)
                    w.txtC5_3Med.Text = _feedNSEItemValues.Text42;
                if (w.txtC6_3Med2.Text != _feedNSEItemValues.Text43)
                    w.txtC6_3Med2.Text = _feedNSEItemValues.Text43;
                if (w.txtC2_2Small2.Text != _feedNSEItemValues.Text50)
                    w.txtC2_2Small2.Text = _feedNSEItemValues.Text50;
                if (w.NSEtxtC28.Text != _feedNSEItemValues.Text52)
                    w.NSEtxtC28.Text = _feedNSEItemValues.Text52;
                if (w.NSEtxtC29.Text != _feedNSEItemValues.Text51)
                    w.NSEtxtC29.Text = _feedNSEItemValues.Text51;
                if (w.TxtBig29.Text != _feedNSEItemValues.Text55)
                    w.TxtBig29.Text = _feedNSEItemValues.Text55;
                if (w.NSEtxt40.Text != _feedNSEItemValues.Text56)
                    w.NSEtxt40.Text = _feedNSEItemValues.Text56;
                if (w.NSEtxt41.Text != _feedNSEItemValues.Text57)
                    w.NSEtxt41.Text = _feedNSEItemValues.Text57;
                if (w.NSEtxt42.Text != _feedNSEItemValues.Text58)
                    w.NSEtxt42.Text = _feedNSEItemValues.Text58;
                if (w.NSEtxt43.Text != _feedNSEItemValues.Text59)
                    w.NSEtxt43.Text = _feedNSEItemValues.Text59;
                if (w.NSEtxt44.Text != _feedNSEItemValues.Text60)
                    w.NSEtxt44.Text = _feedNSEItemValues.Text60;
                if (w.NSEtxt45.Text != _feedNSEItemValues.Text61)
                    w.NSEtxt45.Text = _feedNSEItemValues.Text61;
                if (w.NSEtxt46.Text != _feedNSEItemValues.Text62)
                    w.NSEtxt46.Text = _feedNSEItemValues.Text62;
                if (w.NSEtxt47.Text != _feedNSEItemValues.Text63)
                    w.NSEtxt47.Text = _feedNSEItemValues.Text63;
                if (w.NSEtxt48.Text != _feedNSEItemValues.Text64)
                    w.NSEtxt48.Text = _feedNSEItemValues.Text64;
                if (w.NSEtxt49.Text != _feedNSEItemValues.Text65)
                    w.NSEtxt49.Text = _feedNSEItemValues.Text65;
            }
        }

        /// <summary>
        /// Stops the timer before removing the registrations, so no tick runs against removed
        /// feeds. The removals use the window hash code that SetScrip added under. If SetScrip
        /// never succeeded, the feed fields and CurrentScrip are passed as they stand.
        /// </summary>
        internal void OnWindowClosing()
        {
            feedTimer.Stop();
            FeedScripWatcher.Remove(_feedBSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
            FeedScripWatcher.Remove(_feedNSEItemValues, _combSnapQuoteWindow.GetHashCode(), true);
            MarketWatchStore.UpdateSubscription(CurrentScrip, _combSnapQuoteWindow.GetHashCode(), false, false);
        }

        #endregion" Event Handlers "
    }
}
