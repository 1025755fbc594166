/*
 * Shows a live quote for one scrip at a time in a SnapQuoteWindow. OnCloseWindow binds the view
 * model to its window, OnActivate changes the watched scrip, and every Timer_3 tick runs
 * UpdateUI_bh to copy the latest values into the window's named controls. Feed scrips are read
 * from FeedWatchItem text fields, with subscriptions keyed by the window's hash code; scrips
 * flagged bIsAuScrip are formatted straight from the MarketWatchItem. Under the Recent_Positions
 * role, Timer_1 sends position requests tagged with a rising term, SetPositionBlock keeps only the
 * reply with the latest term, and Timer_2 redraws the status bar from that reply. A recent list of
 * up to five scrips feeds the previous/next commands and the selector, and an NSE/BSE toggle
 * re-activates the peer listing.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;
using NorenRTD;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

namespace SyvaDex
{
    public sealed partial class SnapQuoteViewModel : SQFieldChooserBase
    {
        #region variables

        /// <summary>
        /// Backs sqTitle; it stays at DataLiteral.BLANK_STRING until the CurrentScrip setter
        /// receives a non-null scrip.
        /// </summary>
        private string _windowtitle = DataLiteral.BLANK_STRING;

        /// <summary>
        /// Exists only when the Recent_Positions role is enabled; it runs FetchAccountPositions and
        /// is nudged by OnActivate through StackUpdate. Every use sits behind IsStatusBarVisible or
        /// inside Timer_2_Tick, and both are set up by the same role branch.
        /// </summary>
        public StackedTimerTask Timer_1;
        /// <summary>
        /// Redraws the status bar every 500 ms from the last accepted position reply. It stays null
        /// without the role, and it is started and stopped only through IC_Timer, which checks for
        /// null.
        /// </summary>
        System.Windows.Threading.DispatcherTimer Timer_2;
        /// <summary>
        /// Created for every instance, with its Tick wired to UpdateUI_bh; OnActivate calls
        /// FastStart and OnClosing calls Stop.
        /// </summary>
        public FSDispatchTimer Timer_3;

        /// <summary>
        /// Assigned in OnCloseWindow; GoToScrip, OnActivate, UpdateUI_bh, RefreshLayout and the
        /// command handlers dereference it without a null check, so they need OnCloseWindow to have
        /// run first.
        /// </summary>
        public SnapQuoteWindow CurrentInstance;//CIR263_28642-4075 changed this from PRIVATE to PUBLIC so that this can be accessed from the window.

        /// <summary>
        /// Pin state; OnOpenSnapQ does nothing unless it is true, and OnClosing resets it to false.
        /// </summary>
        private bool _ispinned = false;
        /// <summary>
        /// Raw compact flag, wrapped twice: p_CompactMode only notifies, while CompactMode also
        /// persists the value per window.
        /// </summary>
        private bool _CompactMode = false;
        private bool _ShowScripSearch = false;

        private RelayCommand _cmd_toggle_search;
        private RelayCommand _cmd_toggle_switch;
        private RelayCommand _cmd_prev_scrip;
        private RelayCommand _cmd_next_scrip;
        private RelayCommand _cmd_settings_sq;
        /// <summary>
        /// Left null by the constructor, as is _cmd_minimize_sq; OnCloseWindow creates both because
        /// their actions need the window object.
        /// </summary>
        private RelayCommand _cmd_close_sq;
        private RelayCommand _cmd_minimize_sq;
        private RelayCommand _cmd_compact_mode;
        private RCommand<object> _cmd_invoke_20depth;
        private RCommand<object> _cmd_invoke_scrip_alert;
        private RelayCommand _cmd_switch_scrip_type;
        private RelayCommand _cmd_open_snapq;
        private RelayCommand _cmd_pin_SQ;

        /// <summary>
        /// Public field behind CurrentScrip; writing it directly skips the title update and the
        /// change notification that the property setter performs.
        /// </summary>
        public MarketWatchItem _currScrip;
        /// <summary>
        /// Feed watch entry for the scrip on screen. It is set to null for bIsAuScrip scrips, and
        /// that null is what sends UpdateUI_bh into its direct-formatting branch.
        /// </summary>
        private FeedWatchItem fwItem_current;
        /// <summary>
        /// LinkedItem of fwItem_current when one exists, otherwise fwItem_current itself;
        /// UpdateUI_bh reads totOI, currPosLTP and, when bIndSetlFrmUnd is set, indClose from it.
        /// </summary>
        private FeedWatchItem fwItem_Primary;
        /// <summary>
        /// Last position reply that passed SetPositionBlock's checks. FetchAccountPositions clears
        /// it before each request, so Timer_2 draws nothing until a matching reply arrives.
        /// </summary>
        private PositionsItem posItem_curr = null;
        private MarketWatchItem _undScrip = null;
        /// <summary>
        /// Request counter: OnActivate resets it to 0 and each FetchAccountPositions call
        /// increments it, so terms for a scrip run "1", "2", "3" and so on.
        /// </summary>
        private long MessagesCount_POS = 0;
        /// <summary>
        /// String form of MessagesCount_POS sent with the latest request; replies carrying any
        /// other term are dropped.
        /// </summary>
        private string CurrentTerm_POS;

        private bool _ShowStatusBar = false;
        /// <summary>
        /// Makes RefreshLayout run once per instance unless it is called with isForceRefresh true.
        /// </summary>
        public bool _IsLayoutListFetched;

        /// <summary>
        /// Status bar texts start as dashes and return to dashes through ClearPositionBlock
        /// whenever a new scrip is activated.
        /// </summary>
        private string _StatusBarNetQty = DataLiteral.STRING_DASH;
        private string _StatusBarBAtp = DataLiteral.STRING_DASH;
        private string _StatusBarSAtp = DataLiteral.STRING_DASH;
        private string _StatusBarNetVal = DataLiteral.STRING_DASH;
        private string _StatusBarBookedPNL = DataLiteral.STRING_DASH;
        private string _StatusBarUnrealizedMToM = DataLiteral.STRING_DASH;

        /// <summary>
        /// Default brushes, which ClearPositionBlock also restores; ShowPositionBlock replaces them
        /// with green, red or the neutral foreground.
        /// </summary>
        private Brush _StatusBarNetQty_color = UFTConstants.Brush_Green;
        private Brush _StatusBarBAtp_color = UFTConstants.Brush_Green;
        private Brush _StatusBarSAtp_color = UFTConstants.Brush_Green;
        private Brush _StatusBarNetVal_color = UFTConstants.Brush_Green;
        private Brush _StatusBarBookedPNL_color = UFTConstants.Brush_Green;
        private Brush _StatusBarUnrealizedMToM_color = UFTConstants.Brush_Green;

        //new for snapQuote v 1.2.6.0
        public bool _isNse = true;
        /// <summary>
        /// Toggle starts collapsed and becomes visible only when OnActivate finds the instrument on
        /// the other exchange. While it is collapsed, assigning isNSE does not re-activate
        /// anything.
        /// </summary>
        Visibility _showNseBseTogl = Visibility.Collapsed;
        /// <summary>
        /// The two listings the toggle switches between. OnActivate clears both on every non-reload
        /// call, and the isNSE setter needs both to be non-null.
        /// </summary>
        MarketWatchItem _nseItem_ = null;
        MarketWatchItem _bseItem_ = null;

        private Visibility _ShowSearch;

        private Brush _BuyColor;
        private Brush _SellColor;

        /// <summary>
        /// Key in DictRecentScrips of the scrip on screen. OnMWRowClick, GoToScrip, NextScrip and
        /// PrevScrip update it.
        /// </summary>
        public int IndexPositionCurrIndex;

        /// <summary>
        /// Recent scrips keyed 0 to Count-1 with no gaps and at most five entries; key 0 holds the
        /// oldest and is the one evicted first.
        /// </summary>
        private Dictionary<int, MarketWatchItem> DictRecentScrips;

        /// <summary>
        /// Display keys built as Exchange + DataLiteral.COLON + Trading_Symbol, kept in the same
        /// order as DictRecentScrips. GoToScrip and OnMWRowClick match scrips through these
        /// strings.
        /// </summary>
        private ObservableCollection<string> _RecentScripsToken;
        /// <summary>
        /// Backs bIndSetlFrmUnd, which decides whether UpdateUI_bh takes indClose from
        /// fwItem_Primary or from fwItem_current.
        /// </summary>
        private bool _bIsAssetClassVisible = true;
        private string _selectedRecentScrip;
        #endregion variables

        /// <summary>
        /// Builds the commands and timers. The window-bound commands and all settings reads wait
        /// for OnCloseWindow, once a window is available.
        /// </summary>
        public SnapQuoteViewModel()
        {
            //added 16-08-2020
            HMap = new HashSet<string>();

            // Both recent-list stores start empty; OnMWRowClick is the only method here that adds
            // to or removes from them, and it updates both together.
            RecentScripsToken = new ObservableCollection<string>();
            DictRecentScrips = new Dictionary<int, MarketWatchItem>();

            // Passes null so OnClickSQSearch flips the current state instead of parsing a value.
            cmdToggleSearch = new RelayCommand(() => OnClickSQSearch(null));
            cmdToggleSwitch = new RelayCommand(() => OnClickSQSwitch());
            cmdPrevScrip = new RelayCommand(() => OnPrevScripClicked());
            cmdNextScrip = new RelayCommand(() => OnNextScripClicked());
            cmdSettingsSq = new RelayCommand(() => OnOpenSQSettings());
            cmdCompactMode = new RelayCommand(() => OnCompactModeClicked());
            // These two commands are created with a name string and receive the command parameter;
            // the handlers ignore it and use CurrentScrip.
            cmdInvoke20Depth = new RCommand<object>("ExecuteInvoke", this.ExecuteInvokeInvoke);
            cmdInvokeScripAlert = new RCommand<object>("ExecuteInvokeScripAlert", this.ExecuteInvokeScripAlert);

            //added for quote in trade
            cmdSwitchScripType = new RelayCommand(() => OnSwitchScripTypeClicked());
            cmdOpenSnapQ = new RelayCommand(() => OnOpenSnapQ());
            cmdPinSq = new RelayCommand(() => OnPinSqClicked());
            // Only under this role do the status bar and both position timers exist. Without it,
            // Timer_1 and Timer_2 stay null and IsStatusBarVisible stays false, which is what
            // keeps OnActivate from touching them.
            if (UFT_Helper.IsRoleEnabled("Recent_Positions"))
            {
                IsStatusBarVisible = true;
                Timer_1 = new StackedTimerTask(100, FetchAccountPositions);//100 ms
                Timer_2 = new System.Windows.Threading.DispatcherTimer();
                Timer_2.Interval = TimeSpan.FromMilliseconds(500);
                Timer_2.Tick += Timer_2_Tick;
            }
            // Refreshes the quote display on every instance, whether or not the position role is
            // enabled.
            Timer_3 = new FSDispatchTimer(1000, 200, 5000);
            Timer_3.Tick += Timer_3_Tick;

            // A static call, so every new view model re-reads the shared brushes from settings and
            // freezes them again.
            UFTConstants_Colorpicker_1();
            TrendBuyColor = MarketWatchViewModel.getTrendUpColor;
            TrendSellColor = MarketWatchViewModel.getTrendDownClr;
        }
        #region code for window level functions

        /// <summary>
        /// The icon is fetched from NorenStores on every read; nothing is cached here.
        /// </summary>
        public ImageSource appIcon => NorenStores.GetAppIcon();

        public string sqTitle
        {
            get { return _windowtitle; }
            set
            {
                // Ordinal comparison, so a title that differs only in case still counts as a
                // change and raises a notification.
                if (string.Equals(_windowtitle, value, StringComparison.Ordinal))
                    return;
                _windowtitle = value;
                OnPropertyChanged(nameof(sqTitle));
            }
        }

        public bool bIsPinned
        {
            get { return _ispinned; }
            set
            {
                if (_ispinned == value)
                    return;
                _ispinned = value;
                OnPropertyChanged(nameof(bIsPinned));
            }
        }
        /// <summary>
        /// Raises notifications for both CompactMode and p_CompactMode so bindings to either name
        /// refresh; unlike CompactMode, it persists nothing.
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
                OnPropertyChanged(nameof(p_CompactMode));
            }
        }
        /// <summary>
        /// Persists the flag under SNAPQUOTE_COMPACTMODE plus the window's strUniqId, so each
        /// window keeps its own compact setting.
        /// </summary>
        public bool CompactMode
        {
            get { return p_CompactMode; }
            set
            {
                if (CompactMode == value)
                    return;
                p_CompactMode = value;
                // Before OnCloseWindow assigns CurrentInstance there is no window id, so the value
                // is only held in memory.
                if (CurrentInstance != null)
                    NorenStores.settingsStore.SetValue(DataLiteral.SNAPQUOTE_COMPACTMODE + CurrentInstance.strUniqId, p_CompactMode, false);
                OnPropertyChanged(nameof(CompactMode));
            }
        }

        public bool bShowScripsearch
        {
            get { return _ShowScripSearch; }
            set
            {
                if (_ShowScripSearch == value)
                {
                    return;
                }
                _ShowScripSearch = value;
                OnPropertyChanged(nameof(bShowScripsearch));
            }
        }

        /// <summary>
        /// Each command property below follows the same pattern: assigning the instance it already
        /// holds raises no notification.
        /// </summary>
        public RelayCommand cmdToggleSearch
        {
            get { return _cmd_toggle_search; }
            set
            {
                if (object.Equals(_cmd_toggle_search, value))
                    return;
                _cmd_toggle_search = value;
                OnPropertyChanged(nameof(cmdToggleSearch));
            }
        }

        public RelayCommand cmdToggleSwitch
        {
            get { return _cmd_toggle_switch; }
            set
            {
                if (object.Equals(_cmd_toggle_switch, value))
                    return;
                _cmd_toggle_switch = value;
                OnPropertyChanged(nameof(cmdToggleSwitch));
            }
        }

        public RelayCommand cmdPrevScrip
        {
            get { return _cmd_prev_scrip; }
            set
            {
                if (object.Equals(_cmd_prev_scrip, value))
                    return;
                _cmd_prev_scrip = value;
                OnPropertyChanged(nameof(cmdPrevScrip));
            }
        }

        public RelayCommand cmdNextScrip
        {
            get { return _cmd_next_scrip; }
            set
            {
                if (object.Equals(_cmd_next_scrip, value))
                    return;
                _cmd_next_scrip = value;
                OnPropertyChanged(nameof(cmdNextScrip));
            }
        }

        public RelayCommand cmdSwitchScripType
        {
            get { return _cmd_switch_scrip_type; }
            set
            {
                if (object.Equals(_cmd_switch_scrip_type, value))
                    return;
                _cmd_switch_scrip_type = value;
                OnPropertyChanged(nameof(cmdSwitchScripType));
            }
        }

        public RelayCommand cmdSettingsSq
        {
            get { return _cmd_settings_sq; }
            set
            {
                if (object.Equals(_cmd_settings_sq, value))
                    return;
                _cmd_settings_sq = value;
                OnPropertyChanged(nameof(cmdSettingsSq));
            }
        }

        public RelayCommand cmdCloseSq
        {
            get { return _cmd_close_sq; }
            set
            {
                if (object.Equals(_cmd_close_sq, value))
                    return;
                _cmd_close_sq = value;
                OnPropertyChanged(nameof(cmdCloseSq));
            }
        }

        public RelayCommand cmdMinimizeSq
        {
            get { return _cmd_minimize_sq; }
            set
            {
                if (object.Equals(_cmd_minimize_sq, value))
                    return;
                _cmd_minimize_sq = value;
                OnPropertyChanged(nameof(cmdMinimizeSq));
            }
        }

        public RelayCommand cmdCompactMode
        {
            get { return _cmd_compact_mode; }
            set
            {
                if (object.Equals(_cmd_compact_mode, value))
                    return;
                _cmd_compact_mode = value;
                OnPropertyChanged(nameof(cmdCompactMode));
            }
        }

        public RCommand<object> cmdInvoke20Depth
        {
            get { return _cmd_invoke_20depth; }
            set
            {
                if (object.Equals(_cmd_invoke_20depth, value))
                    return;
                _cmd_invoke_20depth = value;
                OnPropertyChanged(nameof(cmdInvoke20Depth));
            }
        }

        public RCommand<object> cmdInvokeScripAlert
        {
            get { return _cmd_invoke_scrip_alert; }
            set
            {
                if (object.Equals(_cmd_invoke_scrip_alert, value))
                    return;
                _cmd_invoke_scrip_alert = value;
                OnPropertyChanged(nameof(cmdInvokeScripAlert));
            }
        }

        //added for quote in trade
        public RelayCommand cmdOpenSnapQ
        {
            get { return _cmd_open_snapq; }
            set
            {
                if (object.Equals(_cmd_open_snapq, value))
                    return;
                _cmd_open_snapq = value;
                OnPropertyChanged(nameof(cmdOpenSnapQ));
            }
        }

        public RelayCommand cmdPinSq
        {
            get { return _cmd_pin_SQ; }
            set
            {
                if (object.Equals(_cmd_pin_SQ, value))
                    return;
                _cmd_pin_SQ = value;
                OnPropertyChanged(nameof(cmdPinSq));
            }
        }

        #endregion code for window level functions

        #region UI Properties - bind to UI element

        /// <summary>
        /// Equals on the MarketWatchItem decides whether anything changes; if it reports equal, the
        /// title and notification are both skipped.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _currScrip; }
            set
            {
                if (Equals(_currScrip, value))
                    return;
                _currScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
                // Title is "SnapQuote " + TradingSymbol + " | " + Isin; assigning null leaves the
                // previous title in place.
                if (_currScrip != null)
                    sqTitle = "SnapQuote " + _currScrip.ScripInfo.TradingSymbol + " | " + _currScrip.ScripInfo.Isin;
            }
        }

        public MarketWatchItem undScrip
        {
            get { return _undScrip; }
            set
            {
                if (Equals(_undScrip, value))
                    return;
                _undScrip = value;
                OnPropertyChanged(nameof(undScrip));
            }
        }

        public string StatusBarNetQty
        {
            get { return _StatusBarNetQty; }
            set
            {
                if (string.Equals(_StatusBarNetQty, value, StringComparison.Ordinal))
                    return;
                _StatusBarNetQty = value;
                OnPropertyChanged(nameof(StatusBarNetQty));
            }
        }

        public string StatusBarBAtp
        {
            get { return _StatusBarBAtp; }
            set
            {
                if (string.Equals(_StatusBarBAtp, value, StringComparison.Ordinal))
                    return;
                _StatusBarBAtp = value;
                OnPropertyChanged(nameof(StatusBarBAtp));
            }
        }

        public string StatusBarSAtp
        {
            get { return _StatusBarSAtp; }
            set
            {
                if (string.Equals(_StatusBarSAtp, value, StringComparison.Ordinal))
                    return;
                _StatusBarSAtp = value;
                OnPropertyChanged(nameof(StatusBarSAtp));
            }
        }

        public string StatusBarNetVal
        {
            get { return _StatusBarNetVal; }
            set
            {
                if (string.Equals(_StatusBarNetVal, value, StringComparison.Ordinal))
                    return;
                _StatusBarNetVal = value;
                OnPropertyChanged(nameof(StatusBarNetVal));
            }
        }

        public string StatusBarBookedPNL
        {
            get { return _StatusBarBookedPNL; }
            set
            {
                if (string.Equals(_StatusBarBookedPNL, value, StringComparison.Ordinal))
                    return;
                _StatusBarBookedPNL = value;
                OnPropertyChanged(nameof(StatusBarBookedPNL));
            }
        }

        public string StatusBarUnrealizedMToM
        {
            get { return _StatusBarUnrealizedMToM; }
            set
            {
                if (string.Equals(_StatusBarUnrealizedMToM, value, StringComparison.Ordinal))
                    return;
                _StatusBarUnrealizedMToM = value;
                OnPropertyChanged(nameof(StatusBarUnrealizedMToM));
            }
        }

        public bool IsStatusBarVisible
        {
            get { return _ShowStatusBar; }
            set
            {
                if (_ShowStatusBar == value)
                    return;
                _ShowStatusBar = value;
                OnPropertyChanged(nameof(IsStatusBarVisible));
            }
        }

        public Brush StatusBarNetQty_color
        {
            get { return _StatusBarNetQty_color; }
            set
            {
                if (Equals(_StatusBarNetQty_color, value))
                    return;
                _StatusBarNetQty_color = value;
                OnPropertyChanged(nameof(StatusBarNetQty_color));
            }
        }

        public Brush StatusBarBAtp_color
        {
            get { return _StatusBarBAtp_color; }
            set
            {
                if (Equals(_StatusBarBAtp_color, value))
                    return;
                _StatusBarBAtp_color = value;
                OnPropertyChanged(nameof(StatusBarBAtp_color));
            }
        }

        public Brush StatusBarSAtp_color
        {
            get { return _StatusBarSAtp_color; }
            set
            {
                if (Equals(_StatusBarSAtp_color, value))
                    return;
                _StatusBarSAtp_color = value;
                OnPropertyChanged(nameof(StatusBarSAtp_color));
            }
        }

        public Brush StatusBarNetVal_color
        {
            get { return _StatusBarNetVal_color; }
            set
            {
                if (Equals(_StatusBarNetVal_color, value))
                    return;
                _StatusBarNetVal_color = value;
                OnPropertyChanged(nameof(StatusBarNetVal_color));
            }
        }

        public Brush StatusBarBookedPNL_color
        {
            get { return _StatusBarBookedPNL_color; }
            set
            {
                if (Equals(_StatusBarBookedPNL_color, value))
                    return;
                _StatusBarBookedPNL_color = value;
                OnPropertyChanged(nameof(StatusBarBookedPNL_color));
            }
        }

        public Brush StatusBarUnrealizedMToM_color
        {
            get { return _StatusBarUnrealizedMToM_color; }
            set
            {
                if (Equals(_StatusBarUnrealizedMToM_color, value))
                    return;
                _StatusBarUnrealizedMToM_color = value;
                OnPropertyChanged(nameof(StatusBarUnrealizedMToM_color));
            }
        }
        /// <summary>
        /// Static brushes shared by every SnapQuote instance; UFTConstants_Colorpicker_1 may
        /// replace the first five from settings and then freezes them.
        /// </summary>
        static Brush BuyDrk = new SolidColorBrush(Color.FromArgb(255, 135, 206, 250));//light sky blue
        static Brush BuyAlrnt = new SolidColorBrush(Color.FromArgb(255, 224, 255, 255)); //light cyan
        static Brush SellDrk = new SolidColorBrush(Color.FromArgb(255, 240, 119, 127));
        static Brush SellAlrnt = new SolidColorBrush(Color.FromArgb(255, 255, 212, 212));
        static Brush TextFore = Brushes.Black;
        static Brush BuyClr = Brushes.Blue;
        static Brush SellClr = Brushes.Red;

        /// <summary>
        /// Static setters such as this one raise no change notification, so a binding sees a new
        /// brush only when it re-reads the value.
        /// </summary>
        public static Brush BuyDark
        {
            get { return BuyDrk; }
            set { BuyDrk = value; }
        }

        public static Brush BuyAlternate
        {
            get { return BuyAlrnt; }
            set { BuyAlrnt = value; }
        }

        public static Brush SellDark
        {
            get { return SellDrk; }
            set { SellDrk = value; }
        }

        public static Brush SellAlternate
        {
            get { return SellAlrnt; }
            set { SellAlrnt = value; }
        }

        public static Brush TextForeground
        {
            get { return TextFore; }
            set { TextFore = value; }
        }

        /// <summary>
        /// Raw access to the buy brush that does not persist; BuyColor wraps it and saves on every
        /// assignment.
        /// </summary>
        private static Brush BuyColorValue
        {
            get { return BuyClr; }
            set { BuyClr = value; }
        }

        /// <summary>
        /// Every assignment saves both colours through SaveSQColors, including the assignments made
        /// by LoadSQColors.
        /// </summary>
        public static Brush BuyColor
        {
            get { return BuyColorValue; }
            set
            {
                BuyColorValue = value;
                SaveSQColors();
            }
        }

        private static Brush SellColorValue
        {
            get { return SellClr; }
            set { SellClr = value; }
        }

        public static Brush SellColor
        {
            get { return SellColorValue; }
            set
            {
                SellColorValue = value;
                SaveSQColors();
            }
        }

        //new for snapQuote v 1.2.6.0
        public bool isNSE
        {
            get { return _isNse; }
            // After the flag changes, the setter re-activates the matching listing with isReload
            // true only if the toggle is visible and both listings are known. That reload keeps
            // both items and the toggle intact.
            set
            {
                if (_isNse == value)
                    return;
                _isNse = value;
                OnPropertyChanged(nameof(isNSE));
                // OnActivate assigns isNSE while the toggle is still collapsed, so those
                // assignments stop here and never re-enter OnActivate.
                if (showNseBseTogl == Visibility.Collapsed)
                {
                    return;
                }
                if (_nseItem_ == null || _bseItem_ == null)
                {
                    return;
                }
                if (_isNse)
                {
                    OnActivate(_nseItem_, true, true);
                }
                else
                {
                    OnActivate(_bseItem_, true, true);
                }
            }
        }

        /// <summary>
        /// Bound visibility of the NSE/BSE toggle; besides the UI, it is the gate the isNSE setter
        /// checks.
        /// </summary>
        public Visibility showNseBseTogl
        {
            get
            {
                return _showNseBseTogl;
            }

            set
            {
                if (_showNseBseTogl == value)
                    return;
                _showNseBseTogl = value;
                OnPropertyChanged(nameof(showNseBseTogl));
            }
        }

        public Visibility showSearch
        {
            get { return _ShowSearch; }
            set
            {
                if (_ShowSearch == value)
                    return;
                _ShowSearch = value;
                OnPropertyChanged(nameof(showSearch));
            }
        }

        /// <summary>
        /// Per-instance copy of the static BuyColor, filled in OnCloseWindow, because the static
        /// property raises no notifications for bindings.
        /// </summary>
        public Brush SQBuyColor
        {
            get { return _BuyColor; }
            set
            {
                if (object.Equals(_BuyColor, value))
                    return;
                _BuyColor = value;
                OnPropertyChanged(nameof(SQBuyColor));
            }
        }

        public Brush SQSellColor
        {
            get { return _SellColor; }
            set
            {
                if (object.Equals(_SellColor, value))
                    return;
                _SellColor = value;
                OnPropertyChanged(nameof(SQSellColor));
            }
        }

        /// <summary>
        /// The setter is private, so callers change the contents of the collection rather than
        /// swapping it out.
        /// </summary>
        public ObservableCollection<string> RecentScripsToken
        {
            get { return _RecentScripsToken; }
            private set
            {
                if (object.Equals(_RecentScripsToken, value))
                    return;
                _RecentScripsToken = value;
                OnPropertyChanged(nameof(RecentScripsToken));
            }
        }

        /// <summary>
        /// Read from SQ_INDSETL_FROM_UND in OnCloseWindow with a default of true; the setter itself
        /// does not persist.
        /// </summary>
        public bool bIndSetlFrmUnd
        {
            get { return _bIsAssetClassVisible; }
            set
            {
                if (_bIsAssetClassVisible == value)
                    return;
                _bIsAssetClassVisible = value;
                OnPropertyChanged(nameof(bIndSetlFrmUnd));
            }
        }

        /// <summary>
        /// A new non-null value navigates through GoToScrip. Null or an unchanged value is still
        /// stored and notified but causes no navigation, so the selector can be cleared safely.
        /// </summary>
        public string SelectedRecentScrip
        {
            get { return _selectedRecentScrip; }
            set
            {
                // GoToScrip reads _selectedRecentScrip, so the field has to be assigned before the
                // call.
                if (_selectedRecentScrip != value && value != null)
                {
                    _selectedRecentScrip = value;
                    OnPropertyChanged(nameof(SelectedRecentScrip));
                    GoToScrip();
                }
                _selectedRecentScrip = value;
                OnPropertyChanged(nameof(SelectedRecentScrip));
            }
        }
        #endregion UI Properties - bind to UI element

        #region Method to initialize SnapQ window

        /// <summary>
        /// Finds the recent entry whose display key equals the selected string and activates it as
        /// a local change, which leaves the recent order unchanged.
        /// </summary>
        private void GoToScrip()
        {
            try
            {
                if (string.IsNullOrEmpty(_selectedRecentScrip))
                {
                    return;
                }
                foreach (var obj in DictRecentScrips)
                {
                    // Keys run 0 to Count-1 in insertion order, so the scan stops at the first
                    // null entry.
                    if (obj.Value == null)
                        break;
                    if (obj.Value.Exchange + DataLiteral.COLON + obj.Value.Trading_Symbol == _selectedRecentScrip)
                    {
                        // isFromLocal is true here, so OnActivate neither pushes to the search
                        // control nor reorders the recent list; the next two lines do the index
                        // and search updates instead.
                        OnActivate(obj.Value, true, false);
                        IndexPositionCurrIndex = obj.Key;
                        CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                        break;
                    }
                }
                // The selector popup closes even when no entry matched. Any exception in the
                // method is swallowed, so a bad selection does nothing.
                CurrentInstance.cmbSelector.ClosePopup();
            }
            catch { }
        }

        /// <summary>
        /// Binds this view model to its window. It must run before OnActivate or RefreshLayout,
        /// because both use CurrentInstance and the grid list built here.
        /// </summary>
        public void OnCloseWindow(SnapQuoteWindow window)
        {
            // A fresh list on each call, so calling this again does not duplicate grids.
            SF_ListBoxGrid_ = new List<Grid>();
            cmdMinimizeSq = new RelayCommand(() => window.WindowState = System.Windows.WindowState.Minimized);
            cmdCloseSq = new RelayCommand(() => window.Close());

            // Assigned before CompactMode so that the CompactMode setter has a window id to
            // persist under.
            CurrentInstance = window;
            // Compact mode is read per window id, while the search-bar flag on the next line uses
            // a single key shared by all windows.
            CompactMode = NorenStores.settingsStore.GetValue(DataLiteral.SNAPQUOTE_COMPACTMODE + window.strUniqId, false);
            bShowScripsearch = NorenStores.settingsStore.GetValue(DataLiteral.SNAPQUOTE_COMPACTMODE_SCRIPSEARCH, false);
            bIndSetlFrmUnd = NorenStores.settingsStore.GetValue(DataLiteral.SQ_INDSETL_FROM_UND, true);

            // Copies the static colours into the bindable instance properties once; a later change
            // to the static values does not reach this window.
            SQBuyColor = BuyColor;
            SQSellColor = SellColor;

            // Base-class field-chooser settings: UpdatePart, and tableKeyColumn set to the same
            // key RefreshLayout reads from settings.
            UpdatePart = true;
            tableKeyColumn = DataLiteral.QTControl_SnapQuoteCnt_1_;

            // Lists every grid in spGridCnt and then spIndexValues, which lives outside that panel
            // but is chosen the same way.
            foreach (Grid aGrid in CurrentInstance.spGridCnt.Children)
            {
                SF_ListBoxGrid_.Add(aGrid);
            }
            SF_ListBoxGrid_.Add(CurrentInstance.spIndexValues);
        }

        /// <summary>
        /// Applies the saved set of visible field tags to the window's grids, or, when nothing is
        /// saved, builds that set from the grids currently shown.
        /// </summary>
        public void RefreshLayout(bool isForceRefresh)
        {
            // isForceRefresh true bypasses the one-time guard, for example after the field chooser
            // saves a new set.
            if (_IsLayoutListFetched && !isForceRefresh)
                return;
            _IsLayoutListFetched = true;
            string _js_settings;
            HashSet<string> hs = new HashSet<string>();

            // An empty string means nothing has been saved yet, which sends the code to the else
            // branch.
            _js_settings = NorenStores.settingsStore.GetValue(DataLiteral.QTControl_SnapQuoteCnt_1_, string.Empty);

            if (!string.IsNullOrEmpty(_js_settings))
            {
                // HMap takes the deserialized set; if it ends up null, the visibilities are
                // left as they are.
                UFT_Helper.TryDeserailizeString<HashSet<string>>(_js_settings, ref hs);
                HMap = hs;
                if (HMap != null)
                {
                    // A grid is shown only if its Tag string is in the saved set, so a grid whose
                    // tag was never saved is hidden.
                    foreach (Grid aGrid in CurrentInstance.spGridCnt.Children)
                    {
                        if (!HMap.Contains(aGrid.Tag as string))
                        {
                            aGrid.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            aGrid.Visibility = Visibility.Visible;
                        }
                    }
                    // spIndexValues follows the same rule by its own Tag, since it is not a child
                    // of spGridCnt.
                    if (HMap.Contains(CurrentInstance.spIndexValues.Tag as string))
                    {
                        CurrentInstance.spIndexValues.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CurrentInstance.spIndexValues.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                // No saved layout: HMap is filled from the grids that are currently not collapsed,
                // in child order.
                foreach (Grid aGrid in CurrentInstance.spGridCnt.Children)
                {

                    if (aGrid.Visibility != Visibility.Collapsed)
                    {
                        // Example: with 20 visible grids and an empty HMap, the first 14 distinct
                        // tags are added and the other 6 grids are collapsed. A repeated tag does
                        // not raise Count, so it does not use up a slot.
                        if (HMap.Count < 14)//14 is the count before new fields are added in v1.2.6.0 release
                        {
                            HMap.Add(aGrid.Tag as string);
                        }
                        else
                        {
                            aGrid.Visibility = Visibility.Collapsed;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Switches the window to anItem. isFromLocal true skips the search-control push and the
        /// recent-list update; isReload true keeps the NSE/BSE pair and toggle and is used only
        /// when switching between those two listings.
        /// </summary>
        public void OnActivate(MarketWatchItem anItem, bool isFromLocal, bool isReload)
        {
            // A fresh activation forgets the previous pair before anything else, so even a null
            // item hides the toggle.
            if (!isReload)
            {
                //new for snapQuote v 1.2.6.0
                showNseBseTogl = Visibility.Collapsed;
                _nseItem_ = null;
                _bseItem_ = null;
            }
            if (anItem == null)
                return;

            // The search control's feed mode is set to the opposite of bIsAuScrip.
            CurrentInstance.ctlSearch.SetFeedMode(!anItem.bIsAuScrip);
            // A bIsAuScrip scrip gets no feed watch; UpdateUI_bh then formats its values directly
            // from CurrentScrip.
            if (anItem.bIsAuScrip)
            {
                fwItem_current = null;
                fwItem_Primary = null;
            }
            else
            {
                // The comparison uses CurrentScrip before it is replaced further down, so the old
                // subscription is released only when exchange or token actually differ.
                if ((CurrentScrip != null))
                {
                    if (CurrentScrip.ScripInfo.Exchange != anItem.ScripInfo.Exchange ||
                        CurrentScrip.ScripInfo.Token != anItem.ScripInfo.Token)
                    {
                        // Subscriptions are keyed by the window's hash code, so releasing here
                        // affects only this window's interest in the old scrip.
                        FeedScripWatcher.Remove(fwItem_current, CurrentInstance.GetHashCode(), true);
                        MarketWatchStore.UpdateSubscription(CurrentScrip, CurrentInstance.GetHashCode(), false, false);
                    }
                }
                // changes made @UFT-1.44-L2_Depth_Request
                MarketWatchStore.UpdateSubscription(anItem, CurrentInstance.GetHashCode(), true, false, false);
                fwItem_current = FeedScripWatcher.Add(anItem, CurrentInstance.GetHashCode(), true);//Forcefully request
                // When the feed entry has a LinkedItem, that item becomes the primary source for
                // the fields UpdateUI_bh reads from fwItem_Primary.
                fwItem_Primary = (fwItem_current.LinkedItem == null) ? fwItem_current : fwItem_current.LinkedItem;
                // Schedules an immediate redraw instead of waiting for the next Timer_3 tick.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, UpdateUI_bh);
            }
            // The CurrentScrip setter also refreshes sqTitle.
            CurrentScrip = anItem;
            // Restarts the position terms for the new scrip; SetPositionBlock's scrip comparison
            // rejects late replies for the old one.
            MessagesCount_POS = 0;
            // Dashes out the previous scrip's position, asks Timer_1 for a new request, and makes
            // sure Timer_2 is running.
            if (IsStatusBarVisible)
            {
                ClearPositionBlock();
                Timer_1.StackUpdate();
                IC_Timer(true);
            }
            Timer_3.FastStart();
            // Only activations from outside this window (search, switch-type or external
            // selection) are pushed to the search control and recorded in the recent list;
            // failures are logged and activation continues.
            if (!isFromLocal)
            {
                try
                {
                    CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                    OnMWRowClick(CurrentScrip);//updation of recent scrips
                }
                catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            }

            // Exchanges other than NSE and BSE stop here, leaving the toggle as reset at the top
            // (or untouched on reload).
            if (!(CurrentScrip.Exchange == DataLiteral.STRING_NSE || CurrentScrip.Exchange == DataLiteral.STRING_BSE))
            {
                return;
            }

            // On a fresh activation of a feed scrip, records which side it is on and looks up the
            // same instrument on the other exchange.
            if (!isReload && !CurrentScrip.bIsAuScrip)
            {
                if (CurrentScrip.Exchange == DataLiteral.STRING_NSE)
                {
                    _nseItem_ = CurrentScrip;
                    // The toggle is still collapsed at this point, so the isNSE setter only
                    // updates the flag and does not call OnActivate again.
                    isNSE = true;
                }
                else
                {
                    _bseItem_ = CurrentScrip;
                    isNSE = false;
                }
                var otherExch = (CurrentScrip.Exchange == DataLiteral.STRING_NSE) ? DataLiteral.STRING_BSE : DataLiteral.STRING_NSE;

                // Looks up the peer by the scrip's UniqueKey; a null result means the instrument
                // is not listed on the other exchange.
                var availableOtherExchangeScripItem = ScripsStore.GetPeerOnExch(CurrentScrip.ScripInfo.UniqueKey,
                    otherExch);

                // Without a peer only one of the pair is set and the toggle stays hidden.
                if (availableOtherExchangeScripItem == null)
                {
                    return;
                }
                if (availableOtherExchangeScripItem.Exchange == DataLiteral.STRING_NSE)
                {
                    _nseItem_ = availableOtherExchangeScripItem;
                }
                else
                {
                    _bseItem_ = availableOtherExchangeScripItem;
                }
                // Both listings are now known, so showing the toggle lets isNSE switch between
                // them.
                showNseBseTogl = Visibility.Visible;
            }

            // A reload comes from the isNSE setter, which passes isFromLocal true, so the search
            // control is updated here instead.
            if (isReload)
            {
                CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
            }
        }

        /// <summary>
        /// Copies the current quote into the window's controls; it runs on every Timer_3 tick and
        /// once after each feed activation.
        /// </summary>
        internal void UpdateUI_bh()
        {
            SnapQuoteWindow IC_ = CurrentInstance;
            // Feed branch: each control is written only when its text differs, so frequent ticks
            // touch only controls whose value moved. Note that the TextNN fields are not mapped in
            // numeric order.
            if (fwItem_current != null)
            {
                if (IC_.bh_10.Text != fwItem_current.Text21)
                    IC_.bh_10.Text = fwItem_current.Text21;
                if (IC_.bh_11.Text != fwItem_current.Text22)
                    IC_.bh_11.Text = fwItem_current.Text22;
                if (IC_.bh_12.Text != fwItem_current.Text23)
                    IC_.bh_12.Text = fwItem_current.Text23;
                if (IC_.bh_13.Text != fwItem_current.Text24)
                    IC_.bh_13.Text = fwItem_current.Text24;
                if (IC_.bh_14.Text != fwItem_current.Text25)
                    IC_.bh_14.Text = fwItem_current.Text25;

                if (IC_.bh_0.Text != fwItem_current.Text16)
                    IC_.bh_0.Text = fwItem_current.Text16;
                if (IC_.bh_1.Text != fwItem_current.Text17)
                    IC_.bh_1.Text = fwItem_current.Text17;
                if (IC_.bh_2.Text != fwItem_current.Text18)
                    IC_.bh_2.Text = fwItem_current.Text18;
                if (IC_.bh_3.Text != fwItem_current.Text19)
                    IC_.bh_3.Text = fwItem_current.Text19;
                if (IC_.bh_4.Text != fwItem_current.Text20)
                    IC_.bh_4.Text = fwItem_current.Text20;

                if (IC_.bh_5.Text != fwItem_current.Text26)
                    IC_.bh_5.Text = fwItem_current.Text26;
                if (IC_.bh_6.Text != fwItem_current.Text27)
                    IC_.bh_6.Text = fwItem_current.Text27;
                if (IC_.bh_7.Text != fwItem_current.Text28)
                    IC_.bh_7.Text = fwItem_current.Text28;
                if (IC_.bh_8.Text != fwItem_current.Text29)
                    IC_.bh_8.Text = fwItem_current.Text29;
                if (IC_.bh_9.Text != fwItem_current.Text30)
                    IC_.bh_9.Text = fwItem_current.Text30;

                if (IC_.sh_10.Text != fwItem_current.Text06)
                    IC_.sh_10.Text = fwItem_current.Text06;
                if (IC_.sh_11.Text != fwItem_current.Text07)
                    IC_.sh_11.Text = fwItem_current.Text07;
                if (IC_.sh_12.Text != fwItem_current.Text08)
                    IC_.sh_12.Text = fwItem_current.Text08;
                if (IC_.sh_13.Text != fwItem_current.Text09)
                    IC_.sh_13.Text = fwItem_current.Text09;
                if (IC_.sh_14.Text != fwItem_current.Text10)
                    IC_.sh_14.Text = fwItem_current.Text10;

                if (IC_.sh_0.Text != fwItem_current.Text01)
                    IC_.sh_0.Text = fwItem_current.Text01;
                if (IC_.sh_1.Text != fwItem_current.Text02)
                    IC_.sh_1.Text = fwItem_current.Text02;
                if (IC_.sh_2.Text != fwItem_current.Text03)
                    IC_.sh_2.Text = fwItem_current.Text03;
                if (IC_.sh_3.Text != fwItem_current.Text04)
                    IC_.sh_3.Text = fwItem_current.Text04;
                if (IC_.sh_4.Text != fwItem_current.Text05)
                    IC_.sh_4.Text = fwItem_current.Text05;

                if (IC_.sh_5.Text != fwItem_current.Text11)
                    IC_.sh_5.Text = fwItem_current.Text11;
                if (IC_.sh_6.Text != fwItem_current.Text12)
                    IC_.sh_6.Text = fwItem_current.Text12;
                if (IC_.sh_7.Text != fwItem_current.Text13)
                    IC_.sh_7.Text = fwItem_current.Text13;
                if (IC_.sh_8.Text != fwItem_current.Text14)
                    IC_.sh_8.Text = fwItem_current.Text14;
                if (IC_.sh_9.Text != fwItem_current.Text15)
                    IC_.sh_9.Text = fwItem_current.Text15;

                if (IC_.TBQty.Text != fwItem_current.Text31)
                    IC_.TBQty.Text = fwItem_current.Text31;
                if (IC_.TSQty.Text != fwItem_current.Text32)
                    IC_.TSQty.Text = fwItem_current.Text32;

                // cLtp and cLtp_1 both show Text33, but only cLtp_1 is compared, so the two are
                // written together.
                if (IC_.cLtp_1.Text != fwItem_current.Text33)
                {
                    IC_.cLtp.Text = fwItem_current.Text33;
                    IC_.cLtp_1.Text = fwItem_current.Text33;
                }
                if (IC_.cLtq.Text != fwItem_current.Text34)
                    IC_.cLtq.Text = fwItem_current.Text34;

                if (IC_.cOpen.Text != fwItem_current.Text35)
                    IC_.cOpen.Text = fwItem_current.Text35;
                if (IC_.cHigh.Text != fwItem_current.Text36)
                    IC_.cHigh.Text = fwItem_current.Text36;
                if (IC_.cLow.Text != fwItem_current.Text37)
                    IC_.cLow.Text = fwItem_current.Text37;
                if (IC_.cClose.Text != fwItem_current.Text39)
                    IC_.cClose.Text = fwItem_current.Text39;
                if (IC_.cPrevClose.Text != fwItem_current.Text38)
                    IC_.cPrevClose.Text = fwItem_current.Text38;

                // Visibility1 and Visibility2 come ready-made from the feed item and are copied
                // only when they differ.
                if (fwItem_current.Visibility1 != IC_.gHighLabel.Visibility)
                    IC_.gHighLabel.Visibility = fwItem_current.Visibility1;

                if (fwItem_current.Visibility2 != IC_.gLowLabel.Visibility)
                    IC_.gLowLabel.Visibility = fwItem_current.Visibility2;

                // With bIndSetlFrmUnd set, indClose comes from the primary (linked) feed item;
                // otherwise it comes from the scrip's own entry.
                if (bIndSetlFrmUnd)
                {
                    if (fwItem_Primary == null && IC_.indClose.Text != DataLiteral.STRING_DASH)
                    {
                        IC_.indClose.Text = DataLiteral.STRING_DASH;
                    }
                    else if (!Equals(fwItem_Primary.Text40, IC_.indClose.Text))
                    {
                        IC_.indClose.Text = fwItem_Primary.Text40;
                    }
                }
                else
                {
                    if (!Equals(fwItem_current.Text40, IC_.indClose.Text))
                    {
                        IC_.indClose.Text = fwItem_current.Text40;
                    }
                }
                if (IC_.atp.Text != fwItem_current.Text41)
                    IC_.atp.Text = fwItem_current.Text41;
                if (IC_.volume.Text != fwItem_current.Text42)
                    IC_.volume.Text = fwItem_current.Text42;
                if (IC_.value.Text != fwItem_current.Text43)
                    IC_.value.Text = fwItem_current.Text43;

                // A change in NetCHG_ltb also updates the arrow icon and the foreground colour, so
                // those two follow the net-change text.
                if (IC_.NetCHG_ltb.Text != fwItem_current.Text44)
                {
                    IC_.NetCHG_lt.Text = fwItem_current.Text44;
                    IC_.NetCHG_ltb.Text = IC_.NetCHG_lt.Text;
                    IC_.colordNetChange_sym.Source = fwItem_current.Icon;
                    IC_.colordNetChange_txt.SetValue(TextElement.ForegroundProperty,
                        fwItem_current.Number);
                }
                // NetCHG_perc shows Text45 wrapped in DataLiteral.STRING_OPEN and STRING_CLOSE,
                // while NetCHG_percnt shows it bare and is the one compared.
                if (IC_.NetCHG_percnt.Text != fwItem_current.Text45)
                {
                    IC_.NetCHG_perc.Text = DataLiteral.STRING_OPEN +
                                              fwItem_current.Text45 + DataLiteral.STRING_CLOSE;
                    IC_.NetCHG_percnt.Text = fwItem_current.Text45;
                }
                if (IC_.OI.Text != fwItem_current.Text46)
                    IC_.OI.Text = fwItem_current.Text46;
                if (IC_.uprCirc.Text != fwItem_current.Text47)
                    IC_.uprCirc.Text = fwItem_current.Text47;
                if (IC_.lwrCirc.Text != fwItem_current.Text48)
                    IC_.lwrCirc.Text = fwItem_current.Text48;
                if (IC_.excHigh.Text != fwItem_current.Text49)
                    IC_.excHigh.Text = fwItem_current.Text49;
                if (IC_.excLow.Text != fwItem_current.Text50)
                    IC_.excLow.Text = fwItem_current.Text50;
                if (IC_.wkHigh52.Text != fwItem_current.Text51)
                    IC_.wkHigh52.Text = fwItem_current.Text51;
                if (IC_.wkLow52.Text != fwItem_current.Text52)
                    IC_.wkLow52.Text = fwItem_current.Text52;
                if (IC_.pchOI.Text != fwItem_current.Text53)
                    IC_.pchOI.Text = fwItem_current.Text53;

                // Open interest total and the position-line LTP come from the primary item;
                // nothing is written here when it is null.
                if (fwItem_Primary != null)
                {
                    if (fwItem_Primary.Text54 != IC_.totOI.Text)
                        IC_.totOI.Text = fwItem_Primary.Text54;
                    if (fwItem_Primary.Text33 != IC_.currPosLTP.Text)
                        IC_.currPosLTP.Text = fwItem_Primary.Text33;
                }

                if (IC_.ordQuota.Text != fwItem_current.Text55)
                    IC_.ordQuota.Text = fwItem_current.Text55;
                if (IC_.fiftyHigh.Text != fwItem_current.Text56)
                    IC_.fiftyHigh.Text = fwItem_current.Text56;
                if (IC_.fiftyLow.Text != fwItem_current.Text57)
                    IC_.fiftyLow.Text = fwItem_current.Text57;
                if (IC_.setlml.Text != fwItem_current.Text58)
                    IC_.setlml.Text = fwItem_current.Text58;
                if (IC_.baseRef.Text != fwItem_current.Text59)
                    IC_.baseRef.Text = fwItem_current.Text59;
                if (IC_.fVal.Text != fwItem_current.Text60)
                    IC_.fVal.Text = fwItem_current.Text60;
                if (IC_.lstUpdTime.Text != fwItem_current.Text62)
                    IC_.lstUpdTime.Text = fwItem_current.Text62;
                if (IC_.ltt.Text != fwItem_current.Text61)
                    IC_.ltt.Text = fwItem_current.Text61;
                if (IC_.imblQty.Text != fwItem_current.Text63)
                    IC_.imblQty.Text = fwItem_current.Text63;
                if (IC_.imblQtyMkt.Text != fwItem_current.Text64)
                    IC_.imblQtyMkt.Text = fwItem_current.Text64;
                if (IC_.closeRefPrice.Text != fwItem_current.Text65)
                    IC_.closeRefPrice.Text = fwItem_current.Text65;
                if (IC_.header.Text != fwItem_current.Title)
                    IC_.header.Text = fwItem_current.Title;

                // The tick-size border appears only when the feed supplies TickSizeText. Both
                // paths return, so a scrip with a feed entry never reaches the direct branch
                // below.
                if (!string.IsNullOrEmpty(fwItem_current.TickSizeText))
                {
                    IC_.TickSizeValue.Text = fwItem_current.TickSizeLabel + DataLiteral.SPACE_CONCAT_HYPHEN_CONCAT_SPACE + fwItem_current.TickSizeText;
                    IC_.TickSizeValueBorder.Visibility = Visibility.Visible;
                    return;
                }
                IC_.TickSizeValue.Text = string.Empty;
                IC_.TickSizeValueBorder.Visibility = Visibility.Collapsed;
                return;
            }
            // Direct branch, reached only when there is no feed entry and the scrip is bIsAuScrip.
            // Every control is rewritten on each tick, without comparison.
            if (CurrentScrip?.bIsAuScrip ?? false)
            {
                var cs = CurrentScrip;
                // Prices use the format string that UFTConstants.DecimalFormats holds for the
                // scrip's PreciPoints; order counts and quantities use plain ToString.
                var DecimalPoint = UFTConstants.DecimalFormats[cs.ScripInfo.PreciPoints];
                // Order counts, quantities and prices for five levels on each side go into the bh_
                // and sh_ controls, in the same control positions the feed branch uses for Text01
                // to Text30.
                IC_.bh_10.Text = cs.BidOrders1.ToString();
                IC_.bh_11.Text = cs.BidOrders2.ToString();
                IC_.bh_12.Text = cs.BidOrders3.ToString();
                IC_.bh_13.Text = cs.BidOrders4.ToString();
                IC_.bh_14.Text = cs.BidOrders5.ToString();

                IC_.bh_0.Text = cs.BidQty1.ToString();
                IC_.bh_1.Text = cs.BidQty2.ToString();
                IC_.bh_2.Text = cs.BidQty3.ToString();
                IC_.bh_3.Text = cs.BidQty4.ToString();
                IC_.bh_4.Text = cs.BidQty5.ToString();

                IC_.bh_5.Text = cs.BidPrice1.ToString(DecimalPoint);
                IC_.bh_6.Text = cs.BidPrice2.ToString(DecimalPoint);
                IC_.bh_7.Text = cs.BidPrice3.ToString(DecimalPoint);
                IC_.bh_8.Text = cs.BidPrice4.ToString(DecimalPoint);
                IC_.bh_9.Text = cs.BidPrice5.ToString(DecimalPoint);

                IC_.sh_10.Text = cs.AskOrders1.ToString();
                IC_.sh_11.Text = cs.AskOrders2.ToString();
                IC_.sh_12.Text = cs.AskOrders3.ToString();
                IC_.sh_13.Text = cs.AskOrders4.ToString();
                IC_.sh_14.Text = cs.AskOrders5.ToString();

                IC_.sh_0.Text = cs.AskQty1.ToString();
                IC_.sh_1.Text = cs.AskQty2.ToString();
                IC_.sh_2.Text = cs.AskQty3.ToString();
                IC_.sh_3.Text = cs.AskQty4.ToString();
                IC_.sh_4.Text = cs.AskQty5.ToString();

                IC_.sh_5.Text = cs.AskPrice1.ToString(DecimalPoint);
                IC_.sh_6.Text = cs.AskPrice2.ToString(DecimalPoint);
                IC_.sh_7.Text = cs.AskPrice3.ToString(DecimalPoint);
                IC_.sh_8.Text = cs.AskPrice4.ToString(DecimalPoint);
                IC_.sh_9.Text = cs.AskPrice5.ToString(DecimalPoint);

                // Totals, volume and value use the shared FormatString_1 and FormatString_2
                // formats instead of the scrip's precision.
                IC_.TBQty.Text = cs.TBQty.ToString(UFTConstants.FormatString_1);
                IC_.TSQty.Text = cs.TSQty.ToString(UFTConstants.FormatString_1);
                IC_.cLtp.Text = cs.LTP.ToString(DecimalPoint);
                IC_.cLtp_1.Text = IC_.cLtp.Text;
                // Here currPosLTP mirrors the scrip's own LTP, since there is no linked primary
                // item.
                IC_.currPosLTP.Text = IC_.cLtp.Text;
                IC_.cLtq.Text = cs.LTQ.ToString();
                IC_.cOpen.Text = cs.Open.ToString(DecimalPoint);
                IC_.cHigh.Text = cs.High.ToString(DecimalPoint);
                IC_.cLow.Text = cs.Low.ToString(DecimalPoint);
                IC_.cClose.Text = cs.ClosePrice.ToString(DecimalPoint);
                IC_.cPrevClose.Text = cs.Previous_Close.ToString(DecimalPoint);

                IC_.gHighLabel.Visibility = cs.Is52wkHigh ? Visibility.Visible : Visibility.Collapsed;
                IC_.gLowLabel.Visibility = cs.Is52wkLow ? Visibility.Visible : Visibility.Collapsed;
                IC_.indClose.Text = cs.IndClosePrice.ToString(DecimalPoint);
                IC_.atp.Text = cs.ATP.ToString(DecimalPoint);
                IC_.volume.Text = cs.Volume.ToString(UFTConstants.FormatString_1);
                IC_.value.Text = cs.Value.ToString(UFTConstants.FormatString_2);

                IC_.NetCHG_lt.Text = cs.NetChange.ToString(DecimalPoint);
                IC_.NetCHG_ltb.Text = IC_.NetCHG_lt.Text;

                // NetChange_color 0 gives no arrow and the row colour, 1 gives the up arrow and up
                // colour, and any other value gives the down arrow and down colour.
                if (cs.NetChange_color == 0)
                {
                    IC_.colordNetChange_sym.Source = null;
                    IC_.colordNetChange_txt.SetValue(TextElement.ForegroundProperty, MarketWatchViewModel.getMarketWatchRowColor);
                }
                else if (cs.NetChange_color == 1)
                {
                    IC_.colordNetChange_sym.Source = UFTConstants.UpArrowIcon;
                    IC_.colordNetChange_txt.SetValue(TextElement.ForegroundProperty, MarketWatchViewModel.getPercentUpClr);
                }
                else
                {
                    IC_.colordNetChange_sym.Source = UFTConstants.DownArrowIcon;
                    IC_.colordNetChange_txt.SetValue(TextElement.ForegroundProperty, MarketWatchViewModel.getPercentDownClr);

                }

                IC_.NetCHG_perc.Text = DataLiteral.STRING_OPEN +
                                             cs.PercChange +
                                             DataLiteral.STRING_CLOSE;
                IC_.NetCHG_percnt.Text = cs.PercChange.ToString(UFTConstants.FormatString_2);


                IC_.OI.Text = cs.OI.ToString();
                IC_.uprCirc.Text = cs.Upper_Circuit.ToString(DecimalPoint);
                IC_.lwrCirc.Text = cs.Lower_Circuit.ToString(DecimalPoint);
                IC_.excHigh.Text = cs.ExcHighRange.ToString(DecimalPoint);
                IC_.excLow.Text = cs.ExcLowRange.ToString(DecimalPoint);
                IC_.wkHigh52.Text = cs.WkHigh52.ToString(DecimalPoint);
                IC_.wkLow52.Text = cs.WkLow52.ToString(DecimalPoint);
                IC_.pchOI.Text = cs.PercChangeOI.ToString(UFTConstants.FormatString_2);
                IC_.totOI.Text = cs.TotalOI.ToString(UFTConstants.FormatString_1);

                // Without feedInfo these fields show DataLiteral placeholders instead of numbers,
                // including closeRefPrice, which does not itself come from feedInfo.
                if (cs.feedInfo != null)
                {
                    IC_.ordQuota.Text = cs.feedInfo.IssueCap.ToString(UFTConstants.FormatString_1);
                    IC_.fiftyHigh.Text = cs.feedInfo.WkHigh52Date;
                    IC_.fiftyLow.Text = cs.feedInfo.WkLow52Date;
                    IC_.baseRef.Text = cs.feedInfo.BRef_Price.ToString(DecimalPoint);
                    IC_.imblQty.Text = cs.feedInfo.ImbalQtyEqb.ToString(UFTConstants.FormatString_1);
                    IC_.imblQtyMkt.Text = cs.feedInfo.ImbalQtyMktEqb.ToString(UFTConstants.FormatString_1);
                    IC_.closeRefPrice.Text = cs.CloseRefPrice.ToString(DecimalPoint);
                }
                else
                {
                    IC_.ordQuota.Text = DataLiteral.STRING_DASH;
                    IC_.fiftyHigh.Text = DataLiteral.UNDEFINED_TEXT_5;
                    IC_.fiftyLow.Text = DataLiteral.UNDEFINED_TEXT_5;
                    IC_.baseRef.Text = DataLiteral.ZERO_TEXT_1;
                    IC_.imblQty.Text = DataLiteral.STRING_DASH;
                    IC_.imblQtyMkt.Text = DataLiteral.STRING_DASH;
                    IC_.closeRefPrice.Text = DataLiteral.STRING_DASH;
                }

                IC_.setlml.Text = cs.SetmntPrice.ToString(DecimalPoint);
                IC_.fVal.Text = cs.FaceValue.ToString(DecimalPoint);
                IC_.lstUpdTime.Text = cs.LUT;
                IC_.ltt.Text = cs.LTT;

                // The header is built from token and company name between SQ_HEADER_OPEN and
                // SQ_HEADER_CLOSE, whereas the feed branch uses the feed item's Title.
                IC_.header.Text = DataLiteral.SQ_HEADER_OPEN + cs.Token + DataLiteral.SPACE_CONCAT_HYPHEN_CONCAT_SPACE + cs.CompanyName + DataLiteral.SQ_HEADER_CLOSE;

                // This branch never shows tick size.
                IC_.TickSizeValue.Text = string.Empty;
                IC_.TickSizeValueBorder.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Starts or stops Timer_2 without a second Start or Stop, and does nothing when the
        /// position role left Timer_2 null.
        /// </summary>
        public void IC_Timer(bool bStart)
        {
            if (Timer_2 == null)
                return;
            if (bStart)
            {
                if (!Timer_2.IsEnabled)
                {
                    Timer_2.Start();
                }
            }
            else
            {
                if (Timer_2.IsEnabled)
                {
                    Timer_2.Stop();
                }
            }

        }

        /// <summary>
        /// Loads the five shared brushes from the K_COLOR setting, then freezes all five whether or
        /// not the setting existed.
        /// </summary>
        public static void UFTConstants_Colorpicker_1()
        {
            SettingsItem _bdprs = UFT_SettingStore.GetSetting(DataLiteral.K_COLOR, false);
            if (_bdprs != null)
            {
                try
                {
                    // The setting holds at least five '|'-separated ids in a fixed order. A short
                    // or unreadable value throws into the empty catch, which keeps every brush
                    // assigned before the failure.
                    string[] _cbclrprs = _bdprs.Value.Split('|');
                    BuyDark = UFT_Helper.GetBrushFromID(_cbclrprs[0]);
                    BuyAlternate = UFT_Helper.GetBrushFromID(_cbclrprs[1]);
                    SellDark = UFT_Helper.GetBrushFromID(_cbclrprs[2]);
                    SellAlternate = UFT_Helper.GetBrushFromID(_cbclrprs[3]);
                    TextForeground = UFT_Helper.GetBrushFromID(_cbclrprs[4]);
                }
                catch { }
            }
            // Freezing makes the shared brushes read-only in WPF, so windows can share them and
            // they can be used from other threads.
            BuyDark.Freeze();
            BuyAlternate.Freeze();
            SellDark.Freeze();
            SellAlternate.Freeze();
            TextForeground.Freeze();
        }

        /// <summary>
        /// Records a scrip in the recent list and points IndexPositionCurrIndex at it; a scrip
        /// already present only moves the index and keeps its place.
        /// </summary>
        private void OnMWRowClick(MarketWatchItem aSelectedItem)
        {
            // Presence is tested by display key (exchange and trading symbol), while the index
            // search below matches by token and exchange.
            if (RecentScripsToken.Contains(aSelectedItem.Exchange + DataLiteral.COLON + aSelectedItem.Trading_Symbol))
            {
                foreach (var dictSym in DictRecentScrips)
                {
                    if (dictSym.Value == null)
                        break;

                    if ((dictSym.Value.Token == aSelectedItem.Token) && (dictSym.Value.Exchange == aSelectedItem.Exchange))
                    {
                        IndexPositionCurrIndex = dictSym.Key;
                        break;
                    }
                }

                // Returns before the insertion code, so revisiting a recent scrip never changes
                // the order.
                return;
            }

            //updating the updated and added value
            int DictCount = DictRecentScrips.Count;
            // The empty-list case and the following case both append at key Count and point the
            // index at it.
            if (DictCount == 0)
            {
                IndexPositionCurrIndex = DictCount;
                DictRecentScrips.Add(0, aSelectedItem);
                RecentScripsToken.Add(aSelectedItem.Exchange + DataLiteral.COLON + aSelectedItem.Trading_Symbol);
            }
            else if (DictCount < 5)
            {
                IndexPositionCurrIndex = DictCount;
                DictRecentScrips.Add(DictCount, aSelectedItem);
                RecentScripsToken.Add(aSelectedItem.Exchange + DataLiteral.COLON + aSelectedItem.Trading_Symbol);
            }
            else
            {
                // Full list: the oldest entry at key 0 is dropped and keys 1 to 4 are shifted down
                // to 0 to 3. The new scrip goes in at key 4, and the index becomes 4.
                MarketWatchItem mwItem_1 = DictRecentScrips[0];
                DictRecentScrips.Remove(0);
                RecentScripsToken.Remove(mwItem_1.Exchange + DataLiteral.COLON + mwItem_1.Trading_Symbol);

                var clone = new Dictionary<int, MarketWatchItem>(DictRecentScrips);
                DictRecentScrips.Clear();
                foreach (var obj in clone)
                {
                    DictRecentScrips.Add(obj.Key - 1, obj.Value);
                }
                DictRecentScrips.Add(DictRecentScrips.Count, aSelectedItem);
                RecentScripsToken.Add(aSelectedItem.Exchange + DataLiteral.COLON + aSelectedItem.Trading_Symbol);
                IndexPositionCurrIndex = DictRecentScrips.Count - 1;
                clone.Clear();
            }
        }

        /// <summary>
        /// With a parameter, its text is parsed as a bool; bool.Parse accepts "true" or "false" in
        /// any case and throws on other text. With null, the visibility is flipped.
        /// </summary>
        public void OnClickSQSearch(object aParam)
        {
            if (aParam != null)
            {
                bShowScripsearch = bool.Parse(aParam.ToString());
            }
            else
            {
                bShowScripsearch = !bShowScripsearch;
            }
            // Focus goes to the search box when it opens and back to cLtp_1 when it closes.
            if (bShowScripsearch)
            {
                CurrentInstance.ctlSearch.FocusScripSearch();
            }
            else
            {
                CurrentInstance.cLtp_1.Focus();
            }
            // Stored under a single key without a window id, so every SnapQuote window shares this
            // preference.
            NorenStores.settingsStore.SetValue(DataLiteral.SNAPQUOTE_COMPACTMODE_SCRIPSEARCH, bShowScripsearch, false);
        }

        public void OnClickSQSwitch()
        {
            // IsChecked is a nullable bool; negating null gives null, so an indeterminate toggle
            // stays indeterminate.
            CurrentInstance.tglMode.IsChecked = !CurrentInstance.tglMode.IsChecked;
        }

        /// <summary>
        /// Both navigation commands defer the actual move through RunOnStaThreadWhenReady rather
        /// than running it inside the click.
        /// </summary>
        private void OnNextScripClicked()
        {
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, NextScrip);
        }

        private void OnPrevScripClicked()
        {
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, PrevScrip);
        }

        /// <summary>
        /// Steps forward through the recent list, wrapping to the start. With one entry or none
        /// there is nowhere to go.
        /// </summary>
        private void NextScrip()
        {
            if (DictRecentScrips.Count <= 1)
                return;
            int nextIndex = IndexPositionCurrIndex + 1;
            // Wrap example: with 3 entries and the index at 2, nextIndex is 3, which is not less
            // than Count, so key 0 is shown.
            if (nextIndex >= DictRecentScrips.Count)
            {
                IndexPositionCurrIndex = 0;
                OnActivate(DictRecentScrips[0], true, false);
                CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                return;
            }
            // The index is set only after OnActivate; as a local activation, it does not call
            // OnMWRowClick, which would also move the index.
            if (nextIndex < DictRecentScrips.Count && DictRecentScrips.ContainsKey(nextIndex))
            {
                OnActivate(DictRecentScrips[nextIndex], true, false);
                CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                IndexPositionCurrIndex = nextIndex;
            }
        }

        /// <summary>
        /// Mirror of NextScrip: stepping back from index 0 wraps to the last entry, key Count-1.
        /// </summary>
        private void PrevScrip()
        {
            if (DictRecentScrips.Count <= 1)
                return;
            int prevIndex = IndexPositionCurrIndex - 1;
            if (prevIndex < 0)
            {
                IndexPositionCurrIndex = DictRecentScrips.Count - 1;
                OnActivate(DictRecentScrips[DictRecentScrips.Count - 1], true, false);
                CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                return;
            }
            if (prevIndex < DictRecentScrips.Count && DictRecentScrips.ContainsKey(prevIndex))
            {
                OnActivate(DictRecentScrips[prevIndex], true, false);
                CurrentInstance.ctlSearch.ProcessGlobalScripStore(CurrentScrip);
                IndexPositionCurrIndex = prevIndex;
            }
        }

        public MarketWatchItem GetCurrentScrip()
        {
            return CurrentScrip;
        }

        /// <summary>
        /// Looks up the same Exchange + STRING_PIPE + Token key in the source that does not match
        /// the current scrip's bIsAuScrip flag, and activates the result as an external selection.
        /// </summary>
        private void OnSwitchScripTypeClicked()
        {
            if (CurrentScrip == null)
                return;
            string scripKey = CurrentScrip.Exchange + DataLiteral.STRING_PIPE + CurrentScrip.Token;
            MarketWatchItem reloadedItem;
            if (!CurrentScrip.bIsAuScrip)
            {
                reloadedItem = FeedScripWatcher.GetMarketWatchItem(scripKey);
            }
            else
            {
                reloadedItem = ScripsStore.GetByTokenKeyOrDynamic(scripKey);
            }
            // When the key is not found in that source, focus moves to the search box and the
            // current scrip stays.
            if (reloadedItem == null)
            {
                CurrentInstance.ctlSearch.FocusScripSearch();
                return;
            }
            // isFromLocal false, so the switched item is also pushed to the search control and
            // recorded in the recent list.
            OnActivate(reloadedItem, false, false);
        }

        public void OnScripSelected()
        {
            MarketWatchItem selectedItem = CurrentInstance.ctlSearch.GetSelectedScrip();
            if (selectedItem == null)
                return;
            OnActivate(selectedItem, false, false);
            // Called after activation so that the replayed keystroke reaches the window with the
            // new scrip in place.
            CurrentInstance.ReplaySuppressedKey();
        }

        /// <summary>
        /// Formats one position reply into the status bar texts and colours.
        /// </summary>
        private void ShowPositionBlock(PositionsItem posItem)
        {
            if (CurrentInstance == null || posItem == null)
                return;

            long NetQty = 0;
            double BuyAvgPrice = 0, BuyTrds = 0, SellAvgPrice = 0, SellTrds = 0, NetVal = 0, bookedProfitNLoss = 0, unRealisedPorR = 0;
            long BuyQty = 0, SellQty = 0, actual_BuyQty = 0, actual_SellQty = 0;
            // Falls back to 2 decimals when there is no current scrip information.
            int DecimalPoint = 2;

            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                DecimalPoint = CurrentScrip.ScripInfo.PreciPoints;
            }

            NetQty = posItem.NetQty;

            //UFT 1.46 - ref: IST3631 [| DIFFERENCE IN THE AVERAGE PRICE SHOWN BETWEEN SNAP QUOTE AND ORDER BOOK]
            actual_BuyQty = MilaBex.UFT_Convertor.GetActualQty(posItem.NetBuyQty, posItem.mwItem.ScripInfo);
            // The average is multiplied by the converted quantity and divided back by it further
            // down. Example: average 100 with quantity 50 gives 5000, then 5000 / 50 = 100; a
            // quantity of 0 makes the product 0, the division is skipped, and 0 is shown.
            BuyAvgPrice = posItem.BuyAvgPrice * actual_BuyQty;
            BuyTrds = actual_BuyQty;

            actual_SellQty = MilaBex.UFT_Convertor.GetActualQty(posItem.NetSellQty, posItem.mwItem.ScripInfo);
            SellAvgPrice = posItem.SellAvgPrice * actual_SellQty;
            SellTrds = actual_SellQty;

            NetVal = posItem.NetVal;
            bookedProfitNLoss = posItem.BookedPNL;
            unRealisedPorR = posItem.UnrealizedMtoM;

            if (BuyTrds != 0)
            {
                BuyAvgPrice /= BuyTrds;
            }

            if (SellTrds != 0)
            {
                SellAvgPrice /= SellTrds;
            }


            // ShowDefaultDecimal true uses the scrip's PreciPoints; false uses the global
            // DefaultDecimalPoint.
            int decimalPointUse = NorenStores.settingsStore.ShowDefaultDecimal ? DecimalPoint : NorenStores.settingsStore.DefaultDecimalPoint;
            var formatString = GetFormatString(decimalPointUse);

            StatusBarNetQty = NetQty.ToString();
            StatusBarBAtp = string.Format(formatString, BuyAvgPrice);
            StatusBarSAtp = string.Format(formatString, SellAvgPrice);
            StatusBarNetVal = string.Format(formatString, NetVal);
            StatusBarBookedPNL = string.Format(formatString, bookedProfitNLoss);
            StatusBarUnrealizedMToM = string.Format(formatString, unRealisedPorR);

            // Net quantity, net value and the two PNL figures are coloured by sign. The two
            // average prices pass 0 and so always get the neutral colour.
            StatusBarNetQty_color = GF_GetPositive_NegativeColor_2(NetQty);
            StatusBarBAtp_color = GF_GetPositive_NegativeColor_2(0);
            StatusBarSAtp_color = GF_GetPositive_NegativeColor_2(0);
            StatusBarNetVal_color = GF_GetPositive_NegativeColor_2(NetVal);
            StatusBarBookedPNL_color = GF_GetPositive_NegativeColor_2(bookedProfitNLoss);
            StatusBarUnrealizedMToM_color = GF_GetPositive_NegativeColor_2(unRealisedPorR);
        }


        /// <summary>
        /// Builds a composite format string between FMT_DECIMAL_PREFIX and FMT_DECIMAL_SUFFIX for
        /// the given number of decimals.
        /// </summary>
        public string GetFormatString(int decimalPointParam)
        {
            try
            {
                int decimalPointUse = 2;
                // A value of 0 is replaced by 2, and a negative value loses its sign: -3 gives "3"
                // in the middle of the string. If building the string throws, the fixed
                // two-decimal format below is returned.
                if (decimalPointParam != 0)
                {
                    decimalPointUse = decimalPointParam;
                }
                return DataLiteral.FMT_DECIMAL_PREFIX + Math.Abs(decimalPointUse).ToString() + DataLiteral.FMT_DECIMAL_SUFFIX;
            }
            catch
            {
                return "{0:0.00}";
            }
        }

        /// <summary>
        /// Positive values map to green and negative to red. Zero and NaN (both comparisons fail)
        /// map to the tbStatus foreground, or to null when no window is bound.
        /// </summary>
        public Brush GF_GetPositive_NegativeColor_2(double aValue)
        {
            if (aValue > 0)
            {
                return UFTConstants.Brush_Green;
            }
            else if (aValue < 0)
            {
                return UFTConstants.Brush_Red;
            }
            return CurrentInstance?.tbStatus.Foreground;
        }

        /// <summary>
        /// Timer_1 callback: sends one position request for the current scrip's exchange and token,
        /// tagged with a new term.
        /// </summary>
        private void FetchAccountPositions()
        {
            if (CurrentInstance == null)
                return;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                MessagesCount_POS++;
                CurrentTerm_POS = MessagesCount_POS.ToString();
                // Clearing the held reply makes Timer_2 stop redrawing until the reply to this
                // request is accepted.
                posItem_curr = null;
                ReqBroker.SendGetDSPositions(NorenStores.snapQInstStore.SyreVexHandler, CurrentScrip.ScripInfo.Exchange,
                    CurrentScrip.ScripInfo.Token, CurrentTerm_POS);
            }
        }

        /// <summary>
        /// Resets every status bar text to a dash and every colour to green, ready for a newly
        /// activated scrip.
        /// </summary>
        private void ClearPositionBlock()
        {
            StatusBarNetQty = DataLiteral.STRING_DASH;
            StatusBarBAtp = DataLiteral.STRING_DASH;
            StatusBarSAtp = DataLiteral.STRING_DASH;
            StatusBarNetVal = DataLiteral.STRING_DASH;
            StatusBarBookedPNL = DataLiteral.STRING_DASH;
            StatusBarUnrealizedMToM = DataLiteral.STRING_DASH;
            StatusBarNetQty_color = UFTConstants.Brush_Green;
            StatusBarBAtp_color = UFTConstants.Brush_Green;
            StatusBarSAtp_color = UFTConstants.Brush_Green;
            StatusBarNetVal_color = UFTConstants.Brush_Green;
            StatusBarBookedPNL_color = UFTConstants.Brush_Green;
            StatusBarUnrealizedMToM_color = UFTConstants.Brush_Green;
        }

        /// <summary>
        /// Receives a position reply. Example: after terms "3" and "4" are sent, a late reply
        /// tagged "3" is ignored. Any exception is swallowed, so a malformed reply only leaves the
        /// previous display in place.
        /// </summary>
        public void SetPositionBlock(PositionsItem aitem, string aTerm, bool IsLiveData)
        {
            try
            {
                //assumes data for SNAPQUOTE is received in the correct order
                //hence for new positionitem, old answer is discarded
                if (aTerm != CurrentTerm_POS)
                    return;

                // A reply whose term matches but is for another scrip is also dropped; this can
                // happen after OnActivate resets the counter and terms start again at "1".
                if (aitem == null || CurrentScrip == null || CurrentScrip.ScripInfo != aitem.mwItem.ScripInfo)
                    return;

                posItem_curr = aitem;
                ShowPositionBlock(aitem);
            }
            catch { }
        }

        /// <summary>
        /// Periodically re-renders the held reply. It skips while Timer_1.IsWindowActive() reports
        /// true, and skips when the held reply is for a different scrip.
        /// </summary>
        private void Timer_2_Tick(object sender, EventArgs e)
        {
            if (Timer_1.IsWindowActive())
                return;
            if (posItem_curr == null || CurrentScrip == null)
                return;
            if (CurrentScrip.ScripInfo != posItem_curr.mwItem.ScripInfo)
                return;
            ShowPositionBlock(posItem_curr);
        }

        /// <summary>
        /// Timer_3 drives the periodic quote refresh for both the feed and direct branches.
        /// </summary>
        private void Timer_3_Tick(object sender, EventArgs e)
        {
            UpdateUI_bh();
        }

        /// <summary>
        /// Passes this view model to the settings window opened by command name.
        /// </summary>
        private void OnOpenSQSettings()
        {
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_SQ_SETTINGS, this);
        }

        private void OnCompactModeClicked()
        {
            CompactMode = !CompactMode;
        }

        /// <summary>
        /// Opens the window by command name with CurrentScrip, not the command parameter; a null
        /// CurrentScrip is passed as is.
        /// </summary>
        public void ExecuteInvokeInvoke(object parameter)
        {
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_INVOKE_20DEPTH, CurrentScrip);
        }

        public void ExecuteInvokeScripAlert(object parameter)
        {
            NorenStores.uft_GCommands.OpenWindow(DataLiteral.CMD_SCRIP_ALERT, CurrentScrip);
        }

        /// <summary>
        /// The new pin state is passed to UFTFocusAssist so the window is added to or removed from
        /// its list.
        /// </summary>
        public void OnPinSqClicked()
        {
            bIsPinned = !(bIsPinned);

            //changes made for sharing the removed snapquotes from the pop-up
            UFTFocusAssist.AddRemoveFromList(bIsPinned, CurrentInstance, false);
        }

        //added for quote in trade
        private void OnOpenSnapQ()
        {
            // Only a pinned window hands its scrip to the instance store as a new selection.
            if (!bIsPinned)
                return;
            NorenStores.snapQInstStore.Handle_NewScripSelected(new object[] { CurrentScrip });
        }

        /// <summary>
        /// Stores both colours as one '|'-joined string under K_SQ_COLOR, using each brush's
        /// ToString (for a SolidColorBrush, its colour text).
        /// </summary>
        private static void SaveSQColors()
        {
            string colorValue = BuyColor.ToString() + DataLiteral.STRING_PIPE + SellColor.ToString();
            UFT_SettingStore.SaveSetting(DataLiteral.K_SQ_COLOR, colorValue, string.Empty);
        }

        /// <summary>
        /// Reads K_SQ_COLOR back into the two static colours. Assigning through BuyColor and then
        /// SellColor saves the setting twice, and failures are logged rather than thrown.
        /// </summary>
        public static void LoadSQColors()
        {
            SettingsItem _sqclrs = UFT_SettingStore.GetSetting(DataLiteral.K_SQ_COLOR, false);
            if (_sqclrs != null)
            {
                try
                {
                    string[] _clrprs = _sqclrs.Value.Split('|');
                    BuyColor = UFT_Helper.GetBrushFromID(_clrprs[0]);
                    SellColor = UFT_Helper.GetBrushFromID(_clrprs[1]);
                }
                catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            }
        }

        #endregion Method to initialize SnapQ window
        /// <summary>
        /// Tears down this window's live activity: it unpins, stops both refresh timers, and
        /// releases the feed watch and subscription keyed by the window's hash code.
        /// </summary>
        internal void OnClosing()
        {
            bIsPinned = false;
            IC_Timer(false);
            Timer_3.Stop();
            FeedScripWatcher.Remove(CurrentScrip?.FeedWatch, CurrentInstance.GetHashCode(), true);
            MarketWatchStore.UpdateSubscription(CurrentScrip, CurrentInstance.GetHashCode(), false, false);
        }
    }
}
