/*
 * View model behind the main window: it holds the bound flags, text and commands for the title
 * bar, ribbon and status bar, and keeps them current. A one-second DispatcherTimer tracks network
 * and broker health and refreshes the clock text. Launch buttons are built from ConfigData entries
 * and filed into ribbon groups; a click requests a handshake token, and HandShakeTokenReceived
 * opens the page on the UI thread. Several methods reach shared state through NorenStores and need
 * the mainWindow field set before they run.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using MilaBex;
using ProtoBuf;
using SyreVex;
using System.Threading;
using NorenRTD;
using DevExpress.Xpf.Ribbon;
using OmsProtos;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Layout.Core;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class MainWindowViewModel : BaseWinViewModel
    {
        #region PrivateVariables
        /// <summary>
        /// Assigned from outside this class. DockAllWindows, AddLaunchButton and the clock tick
        /// read its pvs, pvu, pvn and pvc members through it.
        /// </summary>
        public MainWindow mainWindow;
        DispatcherTimer _clockTimer;
        /// <summary>
        /// Starts at -1, becomes 1 on every tick with a network and 0 on every tick without one.
        /// Only a 0 (offline) reading followed by an online tick triggers a session check, so the
        /// first online tick after startup (-1) does not.
        /// </summary>
        private int _networkState = -1;
        private bool _showScripBasket = true;
        private bool _showOBMain = true;
        private string _selectedWorkSpace;
        private ObservableCollection<UFT_DockWindow> _documentList;
        private List<string> _themeList;
        /// <summary>
        /// Maps each launch button's Title to the data string stored in its Tag. LaunchWebPage
        /// looks entries up here by that Title.
        /// </summary>
        internal Dictionary<string, string> launchButtonData;
        private string _appTitle;
        private string _appName;
        private bool _newNotify;
        private bool _isRibbonMin = true;
        private string _isHidden;
        private bool _isRibbonSimplified;
        private bool _allowLock = true;
        private bool _isOffline;
        private bool _isBrokerDown;
        private int _norenLinkServerDown;
        private bool _isCktLimitVisible;
        private RelayCommand _cmdMin;
        private RelayCommand _cmdMax;
        private RelayCommand _cmdClose;
        private RelayCommand _cmdLoadWorkSpace;
        private RelayCommand _cmdDockAllWin;
        private RelayCommand _cmdQuickAToolbar;
        private bool _enableNotification = true;
        private string _systemTime;
        private bool _showUserId = true;
        private bool _showAppName = true;
        private bool _showTime = true;
        private bool _showWSpace = true;
        private bool _showAlert = true;
        private bool _showDiagno = true;
        private bool _showLock = true;
        private bool _showOpView = true;
        private bool _showPref = true;
        private bool _showNorenLink = true;
        private bool _showStsBar = true;
        private bool _showTradeTickerBar;
        private bool _showPaymentGateWay;
        private bool _showBackOffice;
        private bool _showMasterPos;
        public bool _mainWindowLoaded;
        #endregion

        #region PublicConstructor
        // Constructor
        public MainWindowViewModel()
        {
            // The timer ticks on the dispatcher of the thread that builds this object. That
            // dispatcher cannot run a tick until the constructor returns, so starting it before
            // the fields below are set is harmless.
            _clockTimer = new DispatcherTimer();
            _clockTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _clockTimer.Tick += OnClockTimerTick;
            _clockTimer.Start();

            // The theme names are copied once from the keys of the settings store's ThemeNames.
            // Themes added later do not appear unless ThemeList is assigned again.
            ThemeList = new List<string>(NorenStores.settingsStore.ThemeNames.Keys);

            DocumentList = new ObservableCollection<UFT_DockWindow> { };
            launchButtonData = new Dictionary<string, string>();
            // Both flags are read from stored settings and fall back to true when no value is
            // stored.
            bEnableNotification = NorenStores.settingsStore.GetValue(UFTConstants.aazq, true);
            bShowStsBar = NorenStores.settingsStore.GetValue(UFTConstants.aayv, true);

            // This can turn individual status bar items off. With no stored list the defaults of
            // true remain.
            LoadStatusBarSettings();
            // Locking is allowed only when no unlock key is configured (null, empty or
            // whitespace).
            bAllowLock = string.IsNullOrWhiteSpace(UFTConfig.UnlockKey) ? true : false;

            // The circuit-limit display is switched on when either segment is enabled. Nothing in
            // this class switches it back off.
            if (NorenStores.userData.EnabledSegSet.Contains("ValCA") || NorenStores.userData.EnabledSegSet.Contains("ValJK"))
            {
                bIsCktLimitVisible = true;
            }
        }
        #endregion

        #region PublicProperities
        // Properties
        public bool bShowScripBasket
        {
            // Each setter in this class returns early when the value is unchanged, so
            // PropertyChanged fires only on a real change. Strings are compared ordinally and
            // collections and commands with Equals.
            get => _showScripBasket;
            set
            {
                if (_showScripBasket == value)
                    return;
                _showScripBasket = value;
                OnPropertyChanged(nameof(bShowScripBasket));
            }
        }
        public bool bShowOBMain
        {
            get => _showOBMain;
            set
            {
                if (_showOBMain == value)
                    return;
                _showOBMain = value;
                OnPropertyChanged(nameof(bShowOBMain));
            }
        }
        /// <summary>
        /// This property and the other get-only pass-throughs below are computed on each read and
        /// raise no PropertyChanged. A binding picks up a new value only when it reads again.
        /// </summary>
        public bool bTchLineEnable { get => !string.IsNullOrEmpty(NorenStores.Noren_ApiMain._touchline_endpoint); }
        // Application Icon
        public ImageSource appIcon { get => NorenStores.GetAppIcon(); }
        /// <summary>
        /// The collection instance comes from the shared workspace store, so items added there show
        /// up through its own collection notifications.
        /// </summary>
        public ObservableCollection<string> WorkspaceNames { get => NorenStores.uftWorkSpace.WorkspaceNames; }
        public string SelectedWorkSpace
        {
            get => _selectedWorkSpace;
            set
            {
                if (string.Equals(_selectedWorkSpace, value, StringComparison.Ordinal))
                    return;
                _selectedWorkSpace = value;
                OnPropertyChanged(nameof(SelectedWorkSpace));
            }
        }
        public ObservableCollection<UFT_DockWindow> DocumentList
        {
            get => _documentList;
            set
            {
                if (Equals(_documentList, value))
                    return;
                _documentList = value;
                OnPropertyChanged(nameof(DocumentList));
            }
        }
        public List<string> ThemeList
        {
            get => _themeList;
            set
            {
                if (Equals(_themeList, value))
                    return;
                _themeList = value;
                OnPropertyChanged(nameof(ThemeList));
            }
        }
        public string AppTitle
        {
            get => _appTitle;
            set
            {
                if (string.Equals(_appTitle, value, StringComparison.Ordinal))
                    return;
                _appTitle = value;
                OnPropertyChanged(nameof(AppTitle));
            }
        }
        public string AppName
        {
            get => _appName;
            set
            {
                if (string.Equals(_appName, value, StringComparison.Ordinal))
                    return;
                _appName = value;
                OnPropertyChanged(nameof(AppName));
            }
        }
        public string LoggedInUser { get => NorenStores.userData.LoggedInUser; }
        public bool bNewNotify
        {
            get => _newNotify;
            set
            {
                if (_newNotify == value)
                    return;
                _newNotify = value;
                OnPropertyChanged(nameof(bNewNotify));
            }
        }
        public bool IsRibonMin
        {
            get => _isRibbonMin;
            set
            {
                if (_isRibbonMin == value)
                    return;
                _isRibbonMin = value;
                OnPropertyChanged(nameof(IsRibonMin));
            }
        }
        public string IsHidden
        {
            get => _isHidden;
            set
            {
                if (string.Equals(_isHidden, value, StringComparison.Ordinal))
                    return;
                _isHidden = value;
                OnPropertyChanged(nameof(IsHidden));
            }
        }
        public bool IsRibonSimplified
        {
            get => _isRibbonSimplified;
            set
            {
                if (_isRibbonSimplified == value)
                    return;
                _isRibbonSimplified = value;
                OnPropertyChanged(nameof(IsRibonSimplified));
            }
        }

        public bool bAllowLock
        {
            get => _allowLock;
            set
            {
                if (_allowLock == value)
                    return;
                _allowLock = value;
                OnPropertyChanged(nameof(bAllowLock));
            }
        }
        public bool bIsOffline
        {
            get => _isOffline;
            set
            {
                if (_isOffline == value)
                    return;
                _isOffline = value;
                OnPropertyChanged(nameof(bIsOffline));
            }
        }
        public bool bIsBrokerDown
        {
            get => _isBrokerDown;
            set
            {
                if (_isBrokerDown == value)
                    return;
                _isBrokerDown = value;
                OnPropertyChanged(nameof(bIsBrokerDown));
            }
        }
        /// <summary>
        /// Despite the b prefix this holds an int, and it is compared and stored as an int.
        /// </summary>
        public int bIsNorenLinkServerDown
        {
            get => _norenLinkServerDown;
            set
            {
                if (_norenLinkServerDown == value)
                    return;
                _norenLinkServerDown = value;
                OnPropertyChanged(nameof(bIsNorenLinkServerDown));
            }
        }
        public bool bIsCktLimitVisible
        {
            get => _isCktLimitVisible;
            set
            {
                if (_isCktLimitVisible == value)
                    return;
                _isCktLimitVisible = value;
                OnPropertyChanged(nameof(bIsCktLimitVisible));
            }
        }
        public RelayCommand cmdMin
        {
            get => _cmdMin;
            set
            {
                if (Equals(_cmdMin, value))
                    return;
                _cmdMin = value;
                OnPropertyChanged(nameof(cmdMin));
            }
        }
        public RelayCommand cmdMax
        {
            get => _cmdMax;
            set
            {
                if (Equals(_cmdMax, value))
                    return;
                _cmdMax = value;
                OnPropertyChanged(nameof(cmdMax));
            }
        }
        public RelayCommand cmdClose
        {
            get => _cmdClose;
            set
            {
                if (Equals(_cmdClose, value))
                    return;
                _cmdClose = value;
                OnPropertyChanged(nameof(cmdClose));
            }
        }
        public RelayCommand cmdLoadWorkSpace
        {
            get => _cmdLoadWorkSpace;
            set
            {
                if (Equals(_cmdLoadWorkSpace, value))
                    return;
                _cmdLoadWorkSpace = value;
                OnPropertyChanged(nameof(cmdLoadWorkSpace));
            }
        }
        public RelayCommand cmdDockAllWin
        {
            get => _cmdDockAllWin;
            set
            {
                if (Equals(_cmdDockAllWin, value))
                    return;
                _cmdDockAllWin = value;
                OnPropertyChanged(nameof(cmdDockAllWin));
            }
        }
        public RelayCommand cmdQuickAToolbar
        {
            get => _cmdQuickAToolbar;
            set
            {
                if (Equals(_cmdQuickAToolbar, value))
                    return;
                _cmdQuickAToolbar = value;
                OnPropertyChanged(nameof(cmdQuickAToolbar));
            }
        }
        public bool bEnableNotification
        {
            get => _enableNotification;
            set
            {
                if (_enableNotification == value)
                    return;
                _enableNotification = value;
                OnPropertyChanged(nameof(bEnableNotification));
            }
        }
        public string SystemTime
        {
            get => _systemTime;
            set
            {
                if (string.Equals(_systemTime, value, StringComparison.Ordinal))
                    return;
                _systemTime = value;
                OnPropertyChanged(nameof(SystemTime));
            }
        }
        public bool bShowUserId
        {
            get => _showUserId;
            set
            {
                if (_showUserId == value)
                    return;
                _showUserId = value;
                OnPropertyChanged(nameof(bShowUserId));
            }
        }
        public bool bShowAppName
        {
            get => _showAppName;
            set
            {
                if (_showAppName == value)
                    return;
                _showAppName = value;
                OnPropertyChanged(nameof(bShowAppName));
            }
        }
        public bool bShowTime
        {
            get => _showTime;
            set
            {
                if (_showTime == value)
                    return;
                _showTime = value;
                OnPropertyChanged(nameof(bShowTime));
            }
        }
        public bool bShowWSpace
        {
            get => _showWSpace;
            set
            {
                if (_showWSpace == value)
                    return;
                _showWSpace = value;
                OnPropertyChanged(nameof(bShowWSpace));
            }
        }
        public bool bShowAlert
        {
            get => _showAlert;
            set
            {
                if (_showAlert == value)
                    return;
                _showAlert = value;
                OnPropertyChanged(nameof(bShowAlert));
            }
        }
        public bool bShowDiagno
        {
            get => _showDiagno;
            set
            {
                if (_showDiagno == value)
                    return;
                _showDiagno = value;
                OnPropertyChanged(nameof(bShowDiagno));
            }
        }
        public bool bShowLock
        {
            get => _showLock;
            set
            {
                if (_showLock == value)
                    return;
                _showLock = value;
                OnPropertyChanged(nameof(bShowLock));
            }
        }
        public bool bShowOpView
        {
            get => _showOpView;
            set
            {
                if (_showOpView == value)
                    return;
                _showOpView = value;
                OnPropertyChanged(nameof(bShowOpView));
            }
        }
        public bool bShowPref
        {
            get => _showPref;
            set
            {
                if (_showPref == value)
                    return;
                _showPref = value;
                OnPropertyChanged(nameof(bShowPref));
            }
        }
        public bool bShowNorenLink
        {
            get => _showNorenLink;
            set
            {
                if (_showNorenLink == value)
                    return;
                _showNorenLink = value;
                OnPropertyChanged(nameof(bShowNorenLink));
            }
        }
        public bool bShowStsBar
        {
            get => _showStsBar;
            set
            {
                if (_showStsBar == value)
                    return;
                _showStsBar = value;
                OnPropertyChanged(nameof(bShowStsBar));
            }
        }
        public bool ShowTradeTickerBar
        {
            get => _showTradeTickerBar;
            set
            {
                if (_showTradeTickerBar == value)
                    return;
                _showTradeTickerBar = value;
                OnPropertyChanged(nameof(ShowTradeTickerBar));
            }
        }

        public bool ShowPaymentGateWay
        {
            get => _showPaymentGateWay;
            set
            {
                if (_showPaymentGateWay == value)
                    return;
                _showPaymentGateWay = value;
                OnPropertyChanged(nameof(ShowPaymentGateWay));
            }
        }

        public bool ShowBackOffice
        {
            get => _showBackOffice;
            set
            {
                if (_showBackOffice == value)
                    return;
                _showBackOffice = value;
                OnPropertyChanged(nameof(ShowBackOffice));
            }
        }

        public bool bShowMasterPos
        {
            get => _showMasterPos;
            set
            {
                if (_showMasterPos == value)
                    return;
                _showMasterPos = value;
                OnPropertyChanged(nameof(bShowMasterPos));
            }
        }

        /// <summary>
        /// Once the window is loaded, NorenHandlerData.priority is lowered to Background priority.
        /// Clearing the flag afterwards does not restore the earlier priority.
        /// </summary>
        public bool bMainWindowLoaded
        {
            get => _mainWindowLoaded;
            set
            {
                if (_mainWindowLoaded == value)
                    return;
                _mainWindowLoaded = value;
                OnPropertyChanged(nameof(bMainWindowLoaded));
                // The getter reads the field just assigned, so the priority is changed only when
                // the value becomes true.
                if (bMainWindowLoaded)
                    NorenHandlerData.priority = DispatcherPriority.Background;
            }
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Static and shared by all instances. OnLaunchItemClick writes it, and
        /// HandShakeTokenReceived reads it later to label log messages and the window it opens.
        /// </summary>
        private static string _lastLaunchedItem = string.Empty;
        #endregion

        #region PublicMethods
        /// <summary>
        /// An empty stored list hides all ten items, because each flag becomes true only when its
        /// key is present. The app name item uses the literal "AppName" from nameof(AppName) as its
        /// key.
        /// </summary>
        public void LoadStatusBarSettings()
        {
            var storedList = NorenStores.settingsStore.LoadStoredList();
            if (storedList == null) { return; }
            bShowUserId = storedList.Contains("BtnU")
                ? true
                : false;
            bShowAppName = storedList.Contains(nameof(AppName))
                ? true
                : false;
            bShowTime = storedList.Contains("BtnT")
                ? true
                : false;
            bShowWSpace = storedList.Contains("BtnW")
                ? true
                : false;
            bShowAlert = storedList.Contains("ALIU")
                ? true
                : false;
            bShowDiagno = storedList.Contains("BtnD")
                ? true
                : false;
            bShowLock = storedList.Contains("Lock")
                ? true
                : false;
            bShowOpView = storedList.Contains("BtOp")
                ? true
                : false;
            bShowPref = storedList.Contains("BtnP")
                ? true
                : false;
            bShowNorenLink = storedList.Contains("BtnN")
                ? true
                : false;
        }
        /// <summary>
        /// The commands close over the window passed in. With a null window no commands are created
        /// and the role checks are skipped, so both panel flags keep their default of true.
        /// </summary>
        public void BindWindowCommands(Window window)
        {
            if (window == null) { return; }
            cmdMin = new RelayCommand(() => window.WindowState = WindowState.Minimized);
            cmdMax
                 = new RelayCommand
                 (() => window.WindowState ^= WindowState.Maximized);
            cmdClose = new RelayCommand(() => window.Close());
            cmdLoadWorkSpace = new RelayCommand(() => LoadSelectedWorkSpace());
            cmdDockAllWin = new RelayCommand(() => DockAllWindows());
            cmdQuickAToolbar = new RelayCommand(() => ToggleQuickAccessToolbar());
            {
                // The scrip basket is hidden only when the user has none of these three roles; any
                // one of them keeps it visible.
                if (!UFT_Helper.IsRoleEnabled("Watch_Name")
                    && !UFT_Helper.IsRoleEnabled("BaskName")
                    && !UFT_Helper.IsRoleEnabled("NameData_Virtual_Trader"))
                    bShowScripBasket = false;
            }
            {
                // In the same way, the OB main panel stays visible if any one of these four roles
                // is enabled.
                if (!UFT_Helper.IsRoleEnabled("OBMaimDes")
                    && !UFT_Helper.IsRoleEnabled("OBMainDes")
                    && !UFT_Helper.IsRoleEnabled("ValIU")
                    && !UFT_Helper.IsRoleEnabled("UT"))
                    bShowOBMain = false;
            }
        }
        private void ToggleQuickAccessToolbar()
        {

            // IsHidden starts as null, so the first call sets "HID" and later calls alternate:
            // null → "HID" → "FUL" → "HID". Any other value also leads to "HID".
            if (IsHidden == "VIS"
                || IsHidden == "HID")
                IsHidden = "FUL";
            else
                IsHidden = "HID";
        }
        /// <summary>
        /// Only floating panels are docked, and each one fills the target group. It needs mainWindow to be
        /// assigned with its dock manager and target before the command runs.
        /// </summary>
        private void DockAllWindows()
        {
            // Items already docked or in another state are left alone. All floating items are
            // docked into the same mainWindow.pvu target.
            foreach (var item in DocumentList)
            {
                if (item.DockItemState == DockItemState.Floating)
                {
                    mainWindow.pvs.DockController.Dock(item, mainWindow.pvu, DockType.Fill);
                }
            }
        }
        /// <summary>
        /// Only WebCharts panels are touched. A chart reloads its URL only when its LoadedTheme
        /// differs from the selected theme key, so a second call with no theme change does nothing.
        /// </summary>
        public void UpdateChartThemes()
        {
            foreach (var item in DocumentList)
            {
                if (item is WebCharts entry)
                {
                    var showTheme = NorenStores.settingsStore.GetSelectedThemeKey();
                    if (showTheme != entry.LoadedTheme)
                    {
                        entry.LoadedTheme = showTheme;
                        entry.UpdateMW_ChartURL();
                    }
                }
            }
        }
        private void OnClockTimerTick(object sender, EventArgs e)
        {
            // The tick does nothing until App.MainWindow is set, so no status is reported while startup
            // is still in progress.
            if (App.MainWindow == null) { return; }
            // The network and broker status is updated on every tick. The clock text further down
            // is refreshed on every tick as well, whether or not the network is up.
            if (AppNetWork.IsNetWorkAvailable)
            {
                bIsOffline = false;
                if (_networkState == 0)
                    UFT_Helper.RunOnStaThreadWhenReady.Invoke(5000, () => NorenStores.userData.CheckSessionDetails());
                // Brokers count as down if the feed, order or request broker reports false. The
                // touchline broker counts only when a touchline endpoint is configured, so an
                // empty endpoint keeps its status out of the result.
                if (!NorenUtils.GetFeedBrokerStatus() ||
                    !NorenUtils.GetOrdBrokerStatus() ||
                    !NorenUtils.GetReqBrokerStatus() ||
                    (!NorenUtils.GetTchLineBrokerStatus()
                    && !string.IsNullOrEmpty(NorenStores.Noren_ApiMain._touchline_endpoint)))
                {
                    bIsBrokerDown = true;
                }
                else
                    bIsBrokerDown = false;

                _networkState = 1;
            }
            else
            {
                // Offline also forces the broker flag on, so the status bar shows both conditions
                // together.
                _networkState = 0;
                bIsBrokerDown = true;
                bIsOffline = true;
            }
            try
            {
                // When SelectedKey is "DAT", pvc.Tag is used as a DateTime format string;
                // otherwise the store's ClockText is shown. A null mainWindow or a bad format
                // string throws, and the empty catch skips the clock update for that tick.
                if (mainWindow.pvc.Tag != null)
                    SystemTime = ScripsStore.SelectedKey == "DAT"
                    ? DateTime.Now.ToString(mainWindow.pvc.Tag.ToString())
                    : ScripsStore.ClockText;
            }
            catch { }
        }
        private void LoadSelectedWorkSpace()
        {
            // The name is read from the shared view model in NorenStores, not from this instance.
            // Market watch groups are reopened after the workspace has loaded.
            NorenStores.uftWorkSpace.LoadWorkSpace(NorenStores.mainWindowViewModel.SelectedWorkSpace);
            SyvaDex.UFT_Stores.MarketWatchStore.OpenMarketWatchGroups();
        }
        /// <summary>
        /// Entries with a null, empty or whitespace Name or Data are ignored. Name is split on '|':
        /// "Reports|Ledger" gives Category "Reports" and Title "Ledger", while "Ledger" alone gives
        /// Category "ORG" and Title "Ledger".
        /// </summary>
        public void AddLaunchButton(ConfigData entry)
        {
            if (entry == null) { return; }
            if (string.IsNullOrWhiteSpace(entry.Name) ||
                string.IsNullOrWhiteSpace(entry.Data)) { return; }
            string[] names = entry.Name.Split('|');
            string? Category = null, Title = null, RowId = null;
            if (names.Length >= 2)
            {
                Category = names[0];
                Title = names[1];
                // RowId is set only when the third segment is exactly "HR". That choice changes
                // both the tooltip and the Tag below.
                if (names.Length >= 3 && !string.IsNullOrEmpty(names[2]) &&
                    names[2].Equals("HR"))
                {
                    RowId = names[2];
                }
            }
            else if (names.Length == 1)
            {
                Category = "ORG";
                Title = names[0];
            }
            else
                return;
            var btnItem = new BarButtonItem
            {
                Content = Title,
                ToolTip = RowId != null ? entry.Name.Replace("HR"
                , string.Empty)
                : entry.Name,
                Tag = RowId != null ? entry.Data + "HR" : entry.Data
            };
            btnItem.ItemClick += OnLaunchItemClick;
            // The image path is plain concatenation with no separators added. When no file exists
            // at that path the button keeps no glyph.
            var Img_URI = UFTConstants.USER_FOLDERPATH + "FS"
            + Title
            + "PNG";
            if (File.Exists(Img_URI))
            {
                btnItem.LargeGlyph = new BitmapImage(new Uri(Img_URI));
                btnItem.MediumGlyph = new BitmapImage(new Uri(Img_URI));
            }
            try
            {
                // The first button registered for a Title keeps its data, and later duplicates are
                // still added to the ribbon. Clicks look data up by Title, so those duplicates
                // launch the first entry's data.
                if (!launchButtonData.ContainsKey(Title))
                    launchButtonData.Add(Title, btnItem.Tag.ToString());
            }
            catch { }
            bool found = false;
            // A button joins the first group whose Tag text equals Category. Each group in
            // pvn.Groups must be a UFT_RibbonPageGroup, because a failed cast here is not caught.
            for (int i = 0; i < mainWindow.pvn.Groups.Count; i++)
            {
                UFT_RibbonPageGroup grp = (UFT_RibbonPageGroup)mainWindow.pvn.Groups[i];
                if (grp.Tag?.ToString() == Category)
                {
                    grp.Items.Add(btnItem);
                    found = true;
                    break;
                }
            }
            // A group is created on demand the first time a Category is seen. Later buttons with
            // that Category are added to it.
            if (!found)
            {
                var group = new UFT_RibbonPageGroup { Tag = Category };
                group.Items.Add(btnItem);
                mainWindow.pvn.Groups.Add(group);
            }
        }
        /// <summary>
        /// Static because it is attached to every launch button. It routes through the shared view
        /// model in NorenStores and records the clicked Content in _lastLaunchedItem before the
        /// token request.
        /// </summary>
        private static void OnLaunchItemClick(object sender, ItemClickEventArgs e)
        {
            if (sender is BarButtonItem item)
            {
                _lastLaunchedItem = item.Content.ToString();
                NorenStores.mainWindowViewModel.LaunchWebPage(_lastLaunchedItem);
            }
        }

        /// <summary>
        /// Returns true as soon as the token request is sent for a known Title; the page opens
        /// later in HandShakeTokenReceived. Unknown or blank names return false and send nothing.
        /// </summary>
        public bool LaunchWebPage(string Name)
        {
            if (string.IsNullOrWhiteSpace(Name))
                return false;
            if (launchButtonData.ContainsKey(Name))
            {
                ReqBroker.GetHandShakeToken(HandShakeTokenReceived, launchButtonData[Name], string.Empty);
                return true;
            }
            return false;
        }
        #endregion

        #region PublicStaticMethods
        public static void HandShakeTokenReceived(IExtensible proto_type, bool isEncrypted, byte[] data, byte[] identifier)
        {
            // Dispatcher.Invoke runs the body synchronously on the UI thread, so the calling
            // thread waits until the window or process launch is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (data == null) { return; }
                // The payload is read as ASCII text, and the unencrypted branch treats it as
                // "Url|Parameters|Node".
                var dataType = System.Text.Encoding.ASCII.GetString(data);
                if (!isEncrypted)
                {
                    // The identifier bytes are deserialized as UserDetails, and its UserSessOtp
                    // goes into every launch URL. If the identifier cannot be read as UserDetails,
                    // nothing opens.
                    var ent = MilaBex.UFT_Convertor.ProtoDeSerializer<UserDetails>(identifier, true);
                    if (ent == null)
                    {
                        return;
                    }
                    string? Url = null, Parameters = null;
                    string? Node = null;
                    // "u|p" gives Url "u", Parameters "p" and Node null; with only "u", Parameters
                    // and Node also stay null.
                    var res = dataType.Split('|');
                    try
                    {
                        Url = res[0];
                        if (res.Length > 1)
                            Parameters = res[1];
                        if (res.Length > 2)
                            Node = res[2];
                    }
                    catch { }
                    if (string.IsNullOrEmpty(Node) ||
                        Node == "HR"
                        )
                    {
                        bool isReadOnly = false;
                        // Read-only is decided by "HR" appearing anywhere in the payload. That
                        // covers the "HR" suffix AddLaunchButton adds to the Tag data.
                        if (dataType.Contains("HR"))
                        {
                            isReadOnly = true;
                        }
                        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
                        {
                            // Parameters follow directly after the broker value and the "HR" text
                            // with no separator. The whole string is Base64-encoded and appended
                            // to Url followed by "AS".
                            var paramwithtoken = "uid=" + NorenStores.userData.LoggedInUser + "&uname="
                                    + NorenStores.userData.LoggedInUser
                                    + "&actid="
                                    + ent.UserSessOtp
                                    + "&susertoken="
                                    + NorenStores.userData.get_LoggedInBroker() + "HR" + Parameters;
                            var CompleteUrl = Url + "AS" + NorenUtils.GetBase64Encode(paramwithtoken);
                            UFT_Helper.ShowLogMessage("Used LaunchWeb " + _lastLaunchedItem + " as Administrator "
                                + NorenStores.userData.LoggedInUser, string.Empty, NorenConstants.LogMsgType.Info);
                            // A read-only launch opens inside the app, titled with the last
                            // clicked item; otherwise the URL is started as an external process.
                            if (isReadOnly)
                            {
                                UFT_Invoker.InvokeChart_WinDowsWeb(_lastLaunchedItem, CompleteUrl);
                            }
                            else
                                ApiUtils.Safe_StartProcess(CompleteUrl);
                        }
                        else
                        {
                            // Users who are not Admin receive the raw Url, Parameters and OTP. URL
                            // assembly then happens inside the secure URL launcher rather than
                            // here.
                            UFT_Invoker.InvokeWindow_SecureUrlLauncher(Url, Parameters, ent.UserSessOtp, 0, _lastLaunchedItem, isReadOnly);
                        }
                    }
                    else
                    {
                        // Same construction as the Admin branch, except uname carries Node instead
                        // of the logged-in user.
                        var paramwithtoken = "uid=" + NorenStores.userData.LoggedInUser + "&uname="
                                + Node
                                + "&actid="
                                + ent.UserSessOtp
                                + "&susertoken="
                                + NorenStores.userData.get_LoggedInBroker() + "HR" + Parameters;
                        var CompleteUrl = Url + "AS" + NorenUtils.GetBase64Encode(paramwithtoken);
                        UFT_Helper.ShowLogMessage("Used LaunchWeb As RowBranch " + Node, string.Empty, NorenConstants.LogMsgType.Info);
                        // Here the choice of in-app window versus external process depends on
                        // IsEdisSymbolInHandshake, not on the read-only marker.
                        if (NorenStores.userData.IsEdisSymbolInHandshake())
                            UFT_Invoker.InvokeChart_WinDowsWeb("HRURL", CompleteUrl);
                        else
                            ApiUtils.Safe_StartProcess(CompleteUrl);
                    }
                }
                else if (string.IsNullOrEmpty(dataType) || !dataType.Contains("LDEC"))
                {
                    UFT_Helper.ShowLogMessage("DecMD",
                    "DMD", NorenConstants.LogMsgType.Info);
                }
            });
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// No alert is shown when notifications are off, when the message is null or empty, or
        /// while AppStatus is Trading.
        /// </summary>
        public void ShowPopupAlert(string message)
        {
            if (!bEnableNotification)
                return;
            if (string.IsNullOrEmpty(message)) { return; }
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Trading) { return; }
            // The popup window is created on first use and reused for later alerts.
            if (NorenStores.NorenWindows.popupAlerts == null)
                NorenStores.NorenWindows.popupAlerts = new PopupAlerts();
            NorenStores.NorenWindows.popupAlerts.ShowCaptionAlert(message);
        }
        #endregion

        /// <summary>
        /// Returns false only for a null panel. Otherwise it returns true, and any exception from
        /// the three removals is logged rather than thrown.
        /// </summary>
        public bool ClosePanel(UFT_DockWindow dockWindow)
        {
            try
            {
                if (dockWindow == null)  // Safety check
                    return false;

                // The panel is taken out of the dock controller, the bound DocumentList and the
                // workspace's DockWindows, looked up by WinCaption. This uses the window held in
                // NorenStores.NorenWindows, not the mainWindow field.
                NorenStores.NorenWindows.mainWindow.pvs.DockController.RemovePanel(dockWindow);
                DocumentList.Remove(dockWindow);
                NorenStores.uftWorkSpace.DockWindows.Remove(dockWindow.WinCaption);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return true;
        }

        /// <summary>
        /// The bound flag changes at once, and the choice is written to the settings store under
        /// UFTConstants.abce.
        /// </summary>
        public void SetTradeTickerBarVisible(bool showNoshTickerBar)
        {
            ShowTradeTickerBar = showNoshTickerBar;
            NorenStores.settingsStore.SetValue(UFTConstants.abce
                , showNoshTickerBar, false);
        }
    }
}
