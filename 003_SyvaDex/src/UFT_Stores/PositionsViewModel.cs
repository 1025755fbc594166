/*
 * Backs a positions grid: it requests positions from ReqBroker for an account, exchange and
 * product, and fills an observable list as responses come back on the UI thread. It sums the
 * visible rows into status-bar totals on every timer tick. Each request carries an incremented
 * RequestNumer, and the Unpack methods drop any response whose map key carries another number, so
 * only the latest request fills the grid. AddPosition opens a batched update on the list, and the
 * one-second ttmr_Tick, or OnTimerTick called with a null sender, closes it. Square-off,
 * stop-loss, conversion, basket, greek and CSV export commands act on the selected or visible
 * rows. Brush colors are static, shared by all instances, and saved through UFT_SettingStore.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Themes;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using static MilaBex.NorenConstants;
using SyvaDex.Windows;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class PositionsViewModel : BaseTimerViewModel
    {
        /// <summary>
        /// Starts true. The constructor clears it only for a Viewer whose Accounts count is at most
        /// one. A null Accounts makes `null &lt;= 1` false, so the flag stays true.
        /// </summary>
        private bool _InvestorViewDisabled = true;
        /// <summary>
        /// Bound width that the constructor sets to 0, together with sliderWidth, in the same
        /// single-account Viewer case.
        /// </summary>
        private int _minWidth = 30;
        private int _sliderWidth = 160;

        private bool _SquareOffEnabled = true;
        private bool _SquareOffMenuEnabled = true;
        private bool _DisableDaywise = false;
        private bool _IsFilterDisabled = false;

        /// <summary>
        /// Bound to the refresh-all switch. ApplyEntityFilter turns it off for a Dealer entity
        /// without the DealerRefreshAll role and back on for any other entity.
        /// </summary>
        private bool _RefreshAllEnabled = true;
        #region "Private Members"
        /// <summary>
        /// Role flag read once in the constructor. It decides whether a Dealer entity keeps
        /// refresh-all, and whether ClickRefresh sends the dealer DCS request instead of
        /// RefreshAll.
        /// </summary>
        private bool _DealerRefreshAll;
        /// <summary>
        /// When true, OnTimerTick also sums lot counts and appends them to the buy, sell and net
        /// quantity texts.
        /// </summary>
        public bool bToggleSwitch = false;
        /// <summary>
        /// Set by AssignPositionsWindow. Most request, response, square-off and export paths
        /// dereference it without a check, so the window must be assigned before any of them run.
        /// </summary>
        public PositionsWindow _PosWindow;
        /// <summary>
        /// A one-second timer whose only job is to end a pending batched update on PositionsList
        /// (see ttmr_Tick).
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Static, so every instance shares one set of colors. UpdateColorSettings replaces these
        /// defaults from saved settings.
        /// </summary>
        private static Brush _RateColor = Brushes.Blue;
        private static Brush _RedColor = Brushes.Red;

        /// <summary>
        /// Filled from the theme resource in the static constructor. While it is null,
        /// SaveColorSettings writes nothing.
        /// </summary>
        private static Brush _ThemeBackground;
        static PositionsViewModel()
        {
            // Builds the theme key for the grid's new-item-row indicator under the current
            // application theme. TryFindResource gives null when no resource matches, and the `as
            // Brush` cast also gives null for a non-brush value.
            TableViewThemeKeyExtension themeKey = new TableViewThemeKeyExtension();
            themeKey.ResourceKey = TableViewThemeKeys.NewItemRowIndicator;
            themeKey.ThemeName = ApplicationThemeHelper.ApplicationThemeName;
            _ThemeBackground = Application.Current.TryFindResource(themeKey) as Brush;
            // These flags are static and shared by all instances. They start false here, once per
            // type load, not per instance.
            IsAllPosRequest = false;
            IsTradeInv = false;
            IsTradeExists = false;
        }
        private RelayCommand _cmdToggleSwitch;
        private RCommand<object> _cmdClickSquareOff;
        private RCommand<object> _cmdClickPositionConversion;
        private RCommand<object> _cmdMultiProductConv;
        private RCommand<object> _cmdGreekNeutralizer;
        private RCommand<object> _cmdClickCreateSL;
        private RCommand<object> _cmdExportNeatBolt;
        private RelayCommand _cmdClickGetPositions;
        private RCommand<object> _cmdClickCreateBasket;
        private RelayCommand _cmdClearFilter;
        private RelayCommand _cmdClickRefresh;
        private RelayCommand _cmdPayOffLineGraphAll;
        private RelayCommand _cmdResetWindow;
        private RelayCommand _cmdCopyScrips;
        private RelayCommand _cmdRefrshScrips;
        /// <summary>
        /// Backs ComboIndexSelected. Every read of EnabledSegExchanges resets it to 0.
        /// </summary>
        private int _ComboIndexSelectedPrd;

        /// <summary>
        /// Public backing collections that the EnabledSegExchanges and EnabledProducts getters
        /// clear and refill on every read. The same collection object is always returned, so
        /// bindings keep one reference.
        /// </summary>
        public ObservableCollection<string> _EnabledSegExchanges = new ObservableCollection<string>();
        public ObservableCollection<string> _EnabledProducts = new ObservableCollection<string>();

        /// <summary>
        /// Keyed by "ExchSeg|Token|AcctId|Product". It is filled only for incremental updates
        /// (isUpdate in AddPosition), so a later message for the same key replaces the earlier row
        /// instead of adding a second one.
        /// </summary>
        private Dictionary<string, PositionsItem> ItemDict = new Dictionary<string, PositionsItem>();

        /// <summary>
        /// Market protection percentage kept as text. Square-off and stop-loss parse it as a double
        /// and reject values outside 0 to 100.
        /// </summary>
        private string _mktProtPerc = "0";
        private bool _bDisRefreshAll;
        /// <summary>
        /// Optional limit price. Empty or "0" means no price is passed to SendRMSSquareOff, and a
        /// value containing "-" is refused by SquareOffSelectedItems.
        /// </summary>
        private string _PriceTxt = string.Empty;

        private string _SelectedExchange;
        private string _SelectedProduct;

        private ObservableCollectionCore<PositionsItem> _PositionsList;

        private ObservableCollection<PositionsItem> _SelectedPositionItems;

        private List<string> _srcPosType;
        private string _SelectedPosType;

        /// <summary>
        /// Highest UpdateTime seen in incremental responses. RefreshAll sends it back in
        /// GetAllPositions.UpdateTime, and ClearPositions resets it to 0.
        /// </summary>
        private ulong _LastUpdateTime;
        /// <summary>
        /// Exchange, product, position type and day/net mode joined together. When the next
        /// RefreshAll builds the same key with position type All, the rows already shown are kept.
        /// </summary>
        private string _LastRequestKey = string.Empty;

        private PositionsItem _SelectedPositionItem;

        /// <summary>
        /// IsAllPosRequest is passed into every new PositionsItem. IsTradeInv marks a Trader-type
        /// user and switches RefreshAll to the single all-positions request.
        /// </summary>
        private static bool IsAllPosRequest;
        private static bool IsTradeInv;
        /// <summary>
        /// Public and static. When true, ValidateBasketRequest blocks conversion; ClearPositions
        /// and ClickRefresh set it back to false.
        /// </summary>
        public static bool IsTradeExists;

        private bool _bEnblGetPosBtn = true;
        /// <summary>
        /// Incremented before each request and sent as its number. Responses carrying any other
        /// number are ignored.
        /// </summary>
        private long _RequestNumer;
        /// <summary>
        /// Counts completion or error responses handled by RespositionRefresh; it is never reset in
        /// this class.
        /// </summary>
        private long _ResponseCount;

        private string _SqrQty;
        private bool _IsVisibleSqrQty = true;

        private string _SqrPercQty;
        private bool _IsVisibleSqrPercQty;

        /// <summary>
        /// The label switches between "Sqr Qty.:" and "Enter Sqr %" when IsSqrPercQty flips.
        /// </summary>
        private string _SqrQtyText = "Sqr Qty.:";
        private bool _IsSqrPercQty;

        private bool _IsPositionConvEnabled = true;

        /// <summary>
        /// True while any selected row reports IsWrongData (see
        /// SelectedPositionItems_CollectionChanged).
        /// </summary>
        private bool _IsWrongDataSelected;

        private bool _IsInteropSelected = true;

        private PositionsItem _sqrOffPosItem;

        private string _CurrentAccountId;
        /// <summary>
        /// Product code of the last RefreshAll. The paired flag records whether the last request
        /// was refresh-all, so that flipping IsDaywisePos repeats the same kind of request.
        /// </summary>
        public string LastRequestedProduct;
        public bool bLastRequestRefreshAll;

        private bool _bRefreshAll;
        private EntityType _CurrentEntityType;

        private bool _IsDaywisePos;

        /// <summary>
        /// Arguments stored by SetMultiProductConversion just before a square-off call.
        /// MultiAddToBlotter replays that call with them when the popup's check option changes.
        /// </summary>
        private MarketWatchItem _grpScrip;
        private PositionsItem _pstnItm;
        private UFT_Popup _ufTPopup;
        private long _longsqrlot;
        private long _shortsqrlot;
        private long _freezeqty;
        private bool _isConfrmSettng;
        private bool _isSplitOrdr;
        private bool _isTrade;
        private bool _isBuyStatus;
        private bool _isQuickSqrForMulti;

        /// <summary>
        /// Reused for every copy and handed to NorenStores.CopiedItems by reference. A later
        /// CopyScrips clears and refills the very collection the store holds.
        /// </summary>
        private ObservableCollection<PositionsItem> _CopiedItems = new ObservableCollection<PositionsItem>();
        /// <summary>
        /// Trading symbols already requested during the current RefreshScrips run, used to send one
        /// scrip request per symbol.
        /// </summary>
        public List<string> scripsRequested;

        /// <summary>
        /// Suffix for greek neutralizer window names. It starts at 1 and advances only when the
        /// named view model is found.
        /// </summary>
        public int glblBasketCountTracker = 1;
        #endregion

        #region "Exchange Segments"

        private static string AllStr => ExchProd_Data.ALL;

        /// <summary>
        /// Each segment group's composite entry and its member segments are picked by fixed array
        /// index. For group 1, index 3 is the composite and indexes 1, 0 and 2 are members; groups
        /// 2 and 4 use different positions, and group 3 takes its composite from index 0.
        /// </summary>
        private static string SegGroup1 => ExchProd_Data.SegmentGroup1[3];
        private static string SegGroup1A => ExchProd_Data.SegmentGroup1[1];
        private static string SegGroup1B => ExchProd_Data.SegmentGroup1[0];
        private static string SegGroup1C => ExchProd_Data.SegmentGroup1[2];

        private static string SegGroup2 => ExchProd_Data.SegmentGroup2[2];
        private static string SegGroup2A => ExchProd_Data.SegmentGroup2[1];
        private static string SegGroup2B => ExchProd_Data.SegmentGroup2[0];

        private static string SegGroup3 => ExchProd_Data.SegmentGroup3[0];
        private static string SegGroup3A => ExchProd_Data.SegmentGroup3[1];
        private static string SegGroup3B => ExchProd_Data.SegmentGroup3[2];

        private static string SegGroup4 => ExchProd_Data.SegmentGroup4[1];
        private static string SegGroup4A => ExchProd_Data.SegmentGroup4[2];
        private static string SegGroup4B => ExchProd_Data.SegmentGroup4[0];

        private static string ProductGroup1 => ExchProd_Data.ProductGroup1[0];
        private static string ProductGroup2 => ExchProd_Data.ProductGroup2[0];

        /// <summary>
        /// Passed to every ReqBroker position request as its source name.
        /// </summary>
        private const string ReqSource = "Positions";
        private const string LogCategory = "Positions";

        // Message texts another build keeps elsewhere (opaque placeholders, as in UFTConstants).
        private const string Square_Off_Already_Message = nameof(Square_Off_Already_Message);
        private const string Msg_SelectOneContract_Str = nameof(Msg_SelectOneContract_Str);

        /// <summary>
        /// Shared by the CSV exporters. "N" and "Y" fill flag columns, "RL" fills the order-type
        /// column, and "FUT" at the start of an instrument name marks a future in
        /// ExportExchangeFile.
        /// </summary>
        private const string CsvSeparator = ",";
        private const string CsvNo = "N";
        private const string CsvYes = "Y";
        private const string CsvOrderType = "RL";
        private const string CsvFutPrefix = "FUT";
        /// <summary>
        /// All fifteen format strings are "{0}", so every column is written as its plain value;
        /// each Append call still names the format for its own column.
        /// </summary>
        private const string CsvFmt1 = "{0}";
        private const string CsvFmt2 = "{0}";
        private const string CsvFmt3 = "{0}";
        private const string CsvFmt4 = "{0}";
        private const string CsvFmt5 = "{0}";
        private const string CsvFmt6 = "{0}";
        private const string CsvFmt7 = "{0}";
        private const string CsvFmt8 = "{0}";
        private const string CsvFmt9 = "{0}";
        private const string CsvFmt10 = "{0}";
        private const string CsvFmt11 = "{0}";
        private const string CsvFmt12 = "{0}";
        private const string CsvFmt13 = "{0}";
        private const string CsvFmt14 = "{0}";
        private const string CsvFmt15 = "{0}";

        #endregion

        /// <summary>
        /// This method initializes the class.
        /// </summary>
        public PositionsViewModel() : base(5000ul, true, null)
        {
            // Field initializers already created ItemDict; the constructor replaces it with an
            // empty dictionary before anything is added.
            ItemDict = new Dictionary<string, PositionsItem>();
            PositionsList = new ObservableCollectionCore<PositionsItem>();
            SelectedPositionItems = new ObservableCollection<PositionsItem>();
            scripsRequested = new List<string>();
            // Position type choices. "NFPos" is selected below, and RefreshAll sets
            // GetAllPositions.NetQty true for every type except All.
            srcPosType = new List<string>() { "NFPos", AllStr };


            #region "INITIALIZE Commands"

            // The command names passed to RCommand match the handler names, except
            // cmdMultiProductConv, which reuses "ClickPositionConversion" while running
            // MultiProductConversion.
            cmdToggleSwitch = new RelayCommand(Toggleswitch);

            cmdClickPositionConversion = new RCommand<object>("ClickPositionConversion", ClickPositionConversion);

            cmdClickCreateSL = new RCommand<object>("ClickCreateSL", ClickCreateSL);
            cmdClickSquareOff = new RCommand<object>("ClickSquareOff", ClickSquareOff);

            // The Get Positions button runs ClickRefresh, which sends a server request.
            // cmdClickRefresh below only recomputes totals and restarts the timer.
            cmdClickGetPositions = new RelayCommand(ClickRefresh);

            cmdClearFilter = new RelayCommand(ClearFilterBtnClick);

            cmdClickRefresh = new RelayCommand(RefreshView);

            cmdClickCreateBasket = new RCommand<object>("ClickCreateBasket", BasketOrderStart);
            cmdMultiProductConv = new RCommand<object>("ClickPositionConversion", MultiProductConversion);
            cmdGreekNeutralizer = new RCommand<object>("ClickGreekNeutralizer", ClickGreekNeutralizer);
            cmdExportNeatBolt = new RCommand<object>("ClickExportNeatBolt", ClickExportNeatBolt);


            // The payoff line graph command runs ExportLtwithToken, which gathers matching future
            // rows rather than writing a file.
            cmdPayOffLineGraphAll = new RelayCommand(ExportLtwithToken);
            cmdCopyScrips = new RelayCommand(CopyScrips);
            cmdResetWindow = new RelayCommand(ResetWindowLayout);
            cmdRefrshScrips = new RelayCommand(RefreshScrips);
            #endregion
            // Subscribed before any row is selected, so IsWrongDataSelected follows every change
            // to the selection.
            SelectedPositionItems.CollectionChanged += SelectedPositionItems_CollectionChanged;

            // Refresh-all is disabled unless the user has the cPAM role.
            bDisRefreshAll = !UFT_Helper.IsRoleEnabled(UFTConstants.cPAM);

            // Sets the static IsTradeInv for Trader and TraderCtcl users. Shown code never resets
            // it to false, so it holds for every later instance in the process.
            if (NorenStores.userData.UserPrivilege == UserPrev.Trader || NorenStores.userData.UserPrivilege == UserPrev.TraderCtcl)
            {
                IsTradeInv = true;
            }

            DisableDaywise = UFT_Helper.IsRoleEnabled(ModuleID_Operations.DaywisePositions);

            _DealerRefreshAll = UFT_Helper.IsRoleEnabled(ModuleID_Operations.DealerRefreshAll);


            // Reading EnabledSegExchanges rebuilds it and always puts AllStr first, so the count
            // is at least 1 and the default exchange is All. The same holds for EnabledProducts
            // below.
            if (EnabledSegExchanges.Count > 0)
            {
                SelectedExchange = EnabledSegExchanges[0];
            }

            if (EnabledProducts.Count > 0)
            {
                SelectedProduct = EnabledProducts[0];
            }

            SelectedPosType = "NFPos";

            // Loads saved colors. Each assignment inside goes through a setter that saves the
            // colors straight back.
            UpdateColorSettings();

            // Separate from the base class timer (5000 ms from the base constructor). This one
            // only flushes the batched grid updates once a second.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            timer.Tick += ttmr_Tick;
            timer.Start();

            if (NorenStores.userData.UserPrivilege == UserPrev.Viewer)
            {
                // Applies only to Viewers. With zero or one account, the account picker is hidden
                // and refresh-all is switched on. At this point _PosWindow is still null, so the
                // bRefreshAll setter skips its window calls.
                if (Accounts?.Count <= 1)
                {
                    InvestorViewDisabled = false;

                    bRefreshAll = true;

                    minWidth = 0;
                    sliderWidth = 0;
                }
            }
        }

        #region "Colors"

        /// <summary>
        /// Private static accessors hold the raw value; the public RateColor and RedColor setters
        /// add a save on top of them.
        /// </summary>
        private static Brush RateColorValue
        {
            get { return _RateColor; }
            set { _RateColor = value; }
        }

        /// <summary>
        /// Setting this saves all three colors at once, and only when BackgroundColor is non-null.
        /// </summary>
        public static Brush RateColor
        {
            get { return RateColorValue; }
            set
            {
                RateColorValue = value;
                SaveColorSettings();
            }
        }

        private static Brush RedColorValue
        {
            get { return _RedColor; }
            set { _RedColor = value; }
        }

        public static Brush RedColor
        {
            get { return RedColorValue; }
            set
            {
                RedColorValue = value;
                SaveColorSettings();
            }
        }

        /// <summary>
        /// Raw access to the theme brush: unlike BackgroundColor, setting it neither saves nor
        /// refreshes the grid.
        /// </summary>
        public static Brush ThemeBackground
        {
            get { return _ThemeBackground; }
            set { _ThemeBackground = value; }
        }

        /// <summary>
        /// A null value is stored but neither saved nor applied. A non-null value is saved, and the
        /// list is rebound through whichever instance NorenStores.positionsViewModel holds.
        /// </summary>
        public static Brush BackgroundColor
        {
            get { return ThemeBackground; }
            set
            {
                ThemeBackground = value;
                if (ThemeBackground != null)
                {
                    SaveColorSettings();
                    NorenStores.positionsViewModel?.RefreshPositionsList();
                }
            }
        }

        /// <summary>
        /// Stores the three brushes as one setting, "rate|red|background", using each brush's
        /// ToString text. Nothing is written while the background is null, so a theme without the
        /// resource never saves colors.
        /// </summary>
        public static void SaveColorSettings()
        {
            if (BackgroundColor == null)
                return;

            string colors = RateColor.ToString() + "|" + RedColor.ToString() + "|" + BackgroundColor.ToString();
            UFT_SettingStore.SaveSetting(UFTConstants.PositionColorSettings, colors, string.Empty);
        }

        public static void UpdateColorSettings()
        {
            // The stored text is split on "|" in the same order SaveColorSettings writes it. With
            // fewer than three parts the indexing throws and the empty catch ends the load,
            // leaving colors assigned before the failure in place.
            SettingsItem resToken = UFT_SettingStore.GetSetting(UFTConstants.PositionColorSettings, false);

            if (resToken != null)
            {
                try
                {
                    string[] colorValues = resToken.Value.Split('|', StringSplitOptions.None);
                    // Each assignment triggers SaveColorSettings, and the BackgroundColor one also
                    // rebinds the grid through NorenStores.positionsViewModel.
                    RateColor = UFT_Helper.GetBrushFromID(colorValues[0]);
                    RedColor = UFT_Helper.GetBrushFromID(colorValues[1]);
                    BackgroundColor = UFT_Helper.GetBrushFromID(colorValues[2]);
                }
                catch
                {
                }
            }
        }

        #endregion

        #region "BOUND COMMANDS"
        /// <summary>
        /// Every command property follows the same pattern: an equal value is ignored, so
        /// PropertyChanged fires only on a real change.
        /// </summary>
        public RelayCommand cmdToggleSwitch
        {
            get { return _cmdToggleSwitch; }
            set
            {
                if (Equals(_cmdToggleSwitch, value))
                    return;
                _cmdToggleSwitch = value;
                OnPropertyChanged(nameof(cmdToggleSwitch));
            }
        }
        public RCommand<object> cmdClickSquareOff
        {
            get { return _cmdClickSquareOff; }
            set
            {
                if (Equals(_cmdClickSquareOff, value))
                    return;
                _cmdClickSquareOff = value;
                OnPropertyChanged(nameof(cmdClickSquareOff));
            }
        }
        public RCommand<object> cmdClickPositionConversion
        {
            get { return _cmdClickPositionConversion; }
            set
            {
                if (Equals(_cmdClickPositionConversion, value))
                    return;
                _cmdClickPositionConversion = value;
                OnPropertyChanged(nameof(cmdClickPositionConversion));
            }
        }
        public RCommand<object> cmdMultiProductConv
        {
            get { return _cmdMultiProductConv; }
            set
            {
                if (Equals(_cmdMultiProductConv, value))
                    return;
                _cmdMultiProductConv = value;
                OnPropertyChanged(nameof(cmdMultiProductConv));
            }
        }
        public RCommand<object> cmdGreekNeutralizer
        {
            get { return _cmdGreekNeutralizer; }
            set
            {
                if (Equals(_cmdGreekNeutralizer, value))
                    return;
                _cmdGreekNeutralizer = value;
                OnPropertyChanged(nameof(cmdGreekNeutralizer));
            }
        }
        public RCommand<object> cmdClickCreateSL
        {
            get { return _cmdClickCreateSL; }
            set
            {
                if (Equals(_cmdClickCreateSL, value))
                    return;
                _cmdClickCreateSL = value;
                OnPropertyChanged(nameof(cmdClickCreateSL));
            }
        }
        private bool _SLSquarOffinProgress = true;
        /// <summary>
        /// True enables the stop-loss and square-off actions. Square-off sends and Dealer entities
        /// set it false; RespositionRefresh and ApplyEntityFilter set it back to true.
        /// </summary>
        public bool SLSquareOffEnabled
        {
            get { return _SLSquarOffinProgress; }
            set
            {
                if (_SLSquarOffinProgress == value)
                    return;
                _SLSquarOffinProgress = value;
                OnPropertyChanged(nameof(SLSquareOffEnabled));
            }
        }
        public RCommand<object> cmdExportNeatBolt
        {
            get { return _cmdExportNeatBolt; }
            set
            {
                if (Equals(_cmdExportNeatBolt, value))
                    return;
                _cmdExportNeatBolt = value;
                OnPropertyChanged(nameof(cmdExportNeatBolt));
            }
        }

        public RelayCommand cmdClickGetPositions
        {
            get { return _cmdClickGetPositions; }
            set
            {
                if (Equals(_cmdClickGetPositions, value))
                    return;
                _cmdClickGetPositions = value;
                OnPropertyChanged(nameof(cmdClickGetPositions));
            }
        }
        public RCommand<object> cmdClickCreateBasket
        {
            get { return _cmdClickCreateBasket; }
            set
            {
                if (Equals(_cmdClickCreateBasket, value))
                    return;
                _cmdClickCreateBasket = value;
                OnPropertyChanged(nameof(cmdClickCreateBasket));
            }
        }

        public RelayCommand cmdClearFilter
        {
            get { return _cmdClearFilter; }
            set
            {
                if (Equals(_cmdClearFilter, value))
                    return;
                _cmdClearFilter = value;
                OnPropertyChanged(nameof(cmdClearFilter));
            }
        }

        public RelayCommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                if (Equals(_cmdClickRefresh, value))
                    return;
                _cmdClickRefresh = value;
                OnPropertyChanged(nameof(cmdClickRefresh));
            }
        }

        public RelayCommand cmdPayOffLineGraphAll
        {
            get { return _cmdPayOffLineGraphAll; }
            set
            {
                if (Equals(_cmdPayOffLineGraphAll, value))
                    return;
                _cmdPayOffLineGraphAll = value;
                OnPropertyChanged(nameof(cmdPayOffLineGraphAll));
            }
        }
        public RelayCommand cmdResetWindow
        {
            get { return _cmdResetWindow; }
            set
            {
                if (Equals(_cmdResetWindow, value))
                    return;
                _cmdResetWindow = value;
                OnPropertyChanged(nameof(cmdResetWindow));
            }
        }
        public RelayCommand cmdCopyScrips
        {
            get { return _cmdCopyScrips; }
            set
            {
                if (Equals(_cmdCopyScrips, value))
                    return;
                _cmdCopyScrips = value;
                OnPropertyChanged(nameof(cmdCopyScrips));
            }
        }

        public RelayCommand cmdRefrshScrips
        {
            get { return _cmdRefrshScrips; }
            set
            {
                if (Equals(_cmdRefrshScrips, value))
                    return;
                _cmdRefrshScrips = value;
                OnPropertyChanged(nameof(cmdRefrshScrips));
            }
        }


        public int ComboIndexSelected
        {
            get { return _ComboIndexSelectedPrd; }
            set
            {
                if (_ComboIndexSelectedPrd == value)
                    return;

                _ComboIndexSelectedPrd = value;

                OnPropertyChanged(nameof(ComboIndexSelected));
            }
        }

        public string mktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                if (string.Equals(_mktProtPerc, value, StringComparison.Ordinal))
                    return;
                _mktProtPerc = value;
                OnPropertyChanged(nameof(mktProtPerc));
            }
        }

        public bool bDisRefreshAll
        {
            get { return _bDisRefreshAll; }
            set
            {
                if (_bDisRefreshAll == value)
                    return;
                _bDisRefreshAll = value;
                OnPropertyChanged(nameof(bDisRefreshAll));
            }
        }

        public string PriceTxt
        {
            get { return _PriceTxt; }
            set
            {
                if (string.Equals(_PriceTxt, value, StringComparison.Ordinal))
                    return;
                _PriceTxt = value;
                OnPropertyChanged(nameof(PriceTxt));
            }
        }

        #endregion

        #region "BOUND PROPERTIES"

        /// <summary>
        /// Rebuilt on every read. The list starts with AllStr, then member segments of a group
        /// collapse into one composite entry. For example, user exchanges [SegGroup1B, SegGroup1A,
        /// X] give [All, SegGroup1, X]. Only the A and B members are mapped here, so SegGroup1C, if
        /// present, falls to the last branch and is listed on its own.
        /// </summary>
        public ObservableCollection<string> EnabledSegExchanges
        {
            get
            {
                _EnabledSegExchanges.Clear();
                _EnabledSegExchanges.Add(AllStr);
                foreach (string itm in NorenStores.userData.UserExchs)
                {
                    if (itm == SegGroup1A || itm == SegGroup1B)
                    {
                        if (!_EnabledSegExchanges.Contains(SegGroup1))
                        {
                            _EnabledSegExchanges.Add(SegGroup1);
                        }
                    }
                    else if (itm == SegGroup2A || itm == SegGroup2B)
                    {
                        if (!_EnabledSegExchanges.Contains(SegGroup2))
                        {
                            _EnabledSegExchanges.Add(SegGroup2);
                        }
                    }
                    else if (itm == SegGroup3A || itm == SegGroup3B)
                    {
                        if (!_EnabledSegExchanges.Contains(SegGroup3))
                        {
                            _EnabledSegExchanges.Add(SegGroup3);
                        }
                    }
                    else if (itm == SegGroup4A || itm == SegGroup4B)
                    {
                        if (!_EnabledSegExchanges.Contains(SegGroup4))
                        {
                            _EnabledSegExchanges.Add(SegGroup4);
                        }
                    }
                    else
                    {
                        // Non-group exchanges are added without a duplicate check, so a repeated
                        // entry in UserExchs appears twice.
                        _EnabledSegExchanges.Add(itm);
                    }
                }

                // Reading the list also resets the combo index to 0, a side effect of any binding
                // or code that reads it.
                ComboIndexSelected = 0;
                return _EnabledSegExchanges;
            }
        }

        /// <summary>
        /// Rebuilt from EnabledProdTypes on every read, with AllStr first. This drops ProductGroup1
        /// and ProductGroup2 if the bRefreshAll setter had added them.
        /// </summary>
        public ObservableCollection<string> EnabledProducts
        {
            get
            {
                _EnabledProducts.Clear();
                _EnabledProducts.Add(AllStr);
                foreach (string itm in NorenStores.userData.EnabledProdTypes)
                {
                    _EnabledProducts.Add(itm);
                }
                return _EnabledProducts;
            }
        }


        public string SelectedExchange
        {
            get { return _SelectedExchange; }
            set
            {
                if (string.Equals(_SelectedExchange, value, StringComparison.Ordinal))
                    return;
                _SelectedExchange = value;
                OnPropertyChanged(nameof(SelectedExchange));
            }
        }

        public string SelectedProduct
        {
            get { return _SelectedProduct; }
            set
            {
                if (string.Equals(_SelectedProduct, value, StringComparison.Ordinal))
                    return;
                _SelectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }

        }

        /// <summary>
        /// Fetched from the entity store on every read; no copy is kept.
        /// </summary>
        public ObservableCollection<string> Accounts
        {
            get
            {
                return NorenStores.entityStore.GetAccounts();
            }
        }

        /// <summary>
        /// The setter ignores the same instance. RefreshPositionsList therefore goes through null
        /// to force the bound grid to rebind.
        /// </summary>
        public ObservableCollectionCore<PositionsItem> PositionsList
        {
            get { return _PositionsList; }
            set
            {
                if (Equals(_PositionsList, value))
                    return;
                _PositionsList = value;
                OnPropertyChanged(nameof(PositionsList));
            }
        }

        public ObservableCollection<PositionsItem> SelectedPositionItems
        {
            get { return _SelectedPositionItems; }
            set
            {
                if (Equals(_SelectedPositionItems, value))
                    return;
                _SelectedPositionItems = value;
                OnPropertyChanged(nameof(SelectedPositionItems));
            }
        }

        public List<string> srcPosType
        {
            get { return _srcPosType; }
            set
            {
                if (Equals(_srcPosType, value))
                    return;
                _srcPosType = value;
                OnPropertyChanged(nameof(srcPosType));
            }
        }

        public string SelectedPosType
        {
            get { return _SelectedPosType; }
            set
            {
                if (string.Equals(_SelectedPosType, value, StringComparison.Ordinal))
                    return;
                _SelectedPosType = value;
                OnPropertyChanged(nameof(SelectedPosType));
            }
        }

        public PositionsItem SelectedPositionItem
        {
            get { return _SelectedPositionItem; }
            set
            {
                if (Equals(_SelectedPositionItem, value))
                    return;
                _SelectedPositionItem = value;
                OnPropertyChanged(nameof(SelectedPositionItem));
            }
        }

        public bool bEnblGetPosBtn
        {
            get { return _bEnblGetPosBtn; }
            set
            {
                if (_bEnblGetPosBtn == value)
                    return;
                _bEnblGetPosBtn = value;
                OnPropertyChanged(nameof(bEnblGetPosBtn));
            }
        }

        public long RequestNumer
        {
            get { return _RequestNumer; }
            set
            {
                if (_RequestNumer == value)
                    return;
                _RequestNumer = value;
                OnPropertyChanged(nameof(RequestNumer));
            }
        }

        public long ResponseCount
        {
            get { return _ResponseCount; }
            set
            {
                if (_ResponseCount == value)
                    return;
                _ResponseCount = value;
                OnPropertyChanged(nameof(ResponseCount));
            }
        }

        public string SqrQty
        {
            get { return _SqrQty; }
            set
            {
                if (string.Equals(_SqrQty, value, StringComparison.Ordinal))
                    return;
                _SqrQty = value;
                OnPropertyChanged(nameof(SqrQty));
            }
        }

        public bool IsVisibleSqrQty
        {
            get { return _IsVisibleSqrQty; }
            set
            {
                if (_IsVisibleSqrQty == value)
                    return;
                _IsVisibleSqrQty = value;
                OnPropertyChanged(nameof(IsVisibleSqrQty));
            }
        }

        public string SqrPercQty
        {
            get { return _SqrPercQty; }
            set
            {
                if (string.Equals(_SqrPercQty, value, StringComparison.Ordinal))
                    return;
                _SqrPercQty = value;
                OnPropertyChanged(nameof(SqrPercQty));
            }
        }

        public bool IsVisibleSqrPercQty
        {
            get { return _IsVisibleSqrPercQty; }
            set
            {
                if (_IsVisibleSqrPercQty == value)
                    return;
                _IsVisibleSqrPercQty = value;
                OnPropertyChanged(nameof(IsVisibleSqrPercQty));
            }
        }

        public string SqrQtyText
        {
            get { return _SqrQtyText; }
            set
            {
                if (string.Equals(_SqrQtyText, value, StringComparison.Ordinal))
                    return;
                _SqrQtyText = value;
                OnPropertyChanged(nameof(SqrQtyText));
            }
        }

        private void SetSqrPercQty(bool value)
        {
            if (_IsSqrPercQty == value)
                return;
            _IsSqrPercQty = value;
            OnPropertyChanged(nameof(IsSqrPercQty));
            OnPropertyChanged(nameof(SqrQtyText));
        }

        /// <summary>
        /// Switches square-off input between a fixed quantity and a percentage. Each mode clears
        /// the other field and swaps which text box is visible, and AdjustSqrPerCentQty reads this
        /// flag to pick its rule.
        /// </summary>
        public bool IsSqrPercQty
        {
            get { return _IsSqrPercQty; }
            set
            {
                if (IsSqrPercQty == value)
                    return;
                // SetSqrPercQty already raised PropertyChanged for IsSqrPercQty, so listeners get
                // that notification twice per change.
                SetSqrPercQty(value);

                if (_IsSqrPercQty)
                {
                    SqrQtyText = "Enter Sqr %";
                    SqrQty = null;
                    IsVisibleSqrQty = false;
                    IsVisibleSqrPercQty = true;
                }
                else
                {
                    SqrQtyText = "Sqr Qty.:";
                    SqrPercQty = null;
                    IsVisibleSqrPercQty = false;
                    IsVisibleSqrQty = true;
                }
                OnPropertyChanged(nameof(IsSqrPercQty));
            }
        }

        public bool IsPositionConvEnabled
        {
            get
            {
                return _IsPositionConvEnabled;
            }
            set
            {
                if (_IsPositionConvEnabled == value)
                    return;
                _IsPositionConvEnabled = value;
                OnPropertyChanged(nameof(IsPositionConvEnabled));
            }
        }

        public bool IsWrongDataSelected
        {
            get
            {
                return _IsWrongDataSelected;
            }
            set
            {
                if (_IsWrongDataSelected == value)
                    return;
                _IsWrongDataSelected = value;
                OnPropertyChanged(nameof(IsWrongDataSelected));
            }
        }



        public bool IsInteropSelected
        {
            get { return _IsInteropSelected; }
            set
            {
                if (_IsInteropSelected == value)
                    return;
                _IsInteropSelected = value;
                OnPropertyChanged(nameof(IsInteropSelected));
            }
        }

        public PositionsItem sqrOffPosItem
        {
            get { return _sqrOffPosItem; }
            set
            {
                if (Equals(_sqrOffPosItem, value))
                    return;
                _sqrOffPosItem = value;
                OnPropertyChanged(nameof(sqrOffPosItem));
            }
        }
        public bool InvestorViewDisabled
        {
            get { return _InvestorViewDisabled; }
            set
            {
                if (_InvestorViewDisabled == value)
                    return;
                _InvestorViewDisabled = value;
                OnPropertyChanged(nameof(InvestorViewDisabled));
            }
        }


        public int minWidth
        {
            get { return _minWidth; }
            set
            {
                if (_minWidth == value)
                    return;
                _minWidth = value;
                OnPropertyChanged(nameof(minWidth));
            }
        }

        public int sliderWidth
        {
            get { return _sliderWidth; }
            set
            {
                if (_sliderWidth == value)
                    return;
                _sliderWidth = value;
                OnPropertyChanged(nameof(sliderWidth));
            }
        }


        public string CurrentAccountId
        {
            get { return _CurrentAccountId; }
            set
            {
                if (string.Equals(_CurrentAccountId, value, StringComparison.Ordinal))
                    return;
                _CurrentAccountId = value;
                OnPropertyChanged(nameof(CurrentAccountId));
            }
        }
        /// <summary>
        /// Turning refresh-all on disables the entity list in the window, since positions are then
        /// requested without an account.
        /// </summary>
        public bool bRefreshAll
        {
            get { return _bRefreshAll; }
            set
            {
                if (_bRefreshAll == value)
                    return;

                _bRefreshAll = value;

                OnPropertyChanged(nameof(bRefreshAll));

                _PosWindow?.typesViewer.EnableEntityListing(!_bRefreshAll);

                // For Trader-type users, refresh-all shows the product picker and adds the two
                // product groups to the product choices. Turning it off hides the picker, removes
                // the groups, and falls back to the first product, which is AllStr, if the removal
                // left SelectedProduct empty. This branch uses _PosWindow directly.
                if (IsTradeInv)
                {
                    if (_bRefreshAll)
                    {
                        _PosWindow.AvailableProducts.Visibility = Visibility.Visible;

                        if (!_EnabledProducts.Contains(ProductGroup1))
                        {
                            _EnabledProducts.Add(ProductGroup1);
                            _EnabledProducts.Add(ProductGroup2);
                        }
                    }
                    else
                    {
                        _PosWindow.AvailableProducts.Visibility = Visibility.Hidden;

                        _EnabledProducts.Remove(ProductGroup1);
                        _EnabledProducts.Remove(ProductGroup2);

                        if (string.IsNullOrEmpty(SelectedProduct))
                        {
                            SelectedProduct = _EnabledProducts[0];
                        }
                    }
                }
            }
        }

        public EntityType CurrentEntityType
        {
            get { return _CurrentEntityType; }
            set
            {
                if (_CurrentEntityType == value)
                    return;
                _CurrentEntityType = value;
                OnPropertyChanged(nameof(CurrentEntityType));
            }
        }

        public bool RefreshAllEnabled
        {
            get { return _RefreshAllEnabled; }
            set
            {
                if (_RefreshAllEnabled == value)
                    return;
                _RefreshAllEnabled = value;
                OnPropertyChanged(nameof(RefreshAllEnabled));
            }
        }

        public bool SquareOffEnabled
        {
            get { return _SquareOffEnabled; }
            set
            {
                if (_SquareOffEnabled == value)
                    return;
                _SquareOffEnabled = value;
                OnPropertyChanged(nameof(SquareOffEnabled));
            }
        }


        public bool SquareOffMenuEnabled
        {
            get { return _SquareOffMenuEnabled; }
            set
            {
                if (_SquareOffMenuEnabled == value)
                    return;
                _SquareOffMenuEnabled = value;
                OnPropertyChanged(nameof(SquareOffMenuEnabled));
            }
        }

        public bool DisableDaywise
        {
            get { return _DisableDaywise; }
            set
            {
                if (_DisableDaywise == value)
                    return;
                _DisableDaywise = value;
                OnPropertyChanged(nameof(DisableDaywise));
            }
        }

        public bool IsFilterDisabled
        {
            get { return _IsFilterDisabled; }
            set
            {
                if (_IsFilterDisabled == value)
                    return;
                _IsFilterDisabled = value;
                OnPropertyChanged(nameof(IsFilterDisabled));
            }
        }

        private void SetDaywisePos(bool value)
        {
            if (_IsDaywisePos == value)
                return;
            _IsDaywisePos = value;
            OnPropertyChanged(nameof(IsDaywisePos));
        }

        /// <summary>
        /// Switching between day-wise and net positions re-runs the last kind of request:
        /// RefreshAll if the last one was refresh-all, otherwise GetPositions for CurrentAccountId
        /// if one is set. In day-wise mode, AddPosition zeroes the carry-forward quantities.
        /// </summary>
        public bool IsDaywisePos
        {
            get { return _IsDaywisePos; }
            set
            {
                if (IsDaywisePos == value)
                    return;
                try
                {
                    SetDaywisePos(value);
                    if (bLastRequestRefreshAll)
                    {
                        RefreshAll();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(CurrentAccountId))
                        {
                            GetPositions(CurrentEntityType, CurrentAccountId);
                        }
                    }
                }

                catch (Exception ex)
                {
                    // Failures are logged under the "ClickRefresh" label and the new value is
                    // kept, so the property changes even if the request failed.
                    UFT_Helper.ShowLogMessage("ClickRefresh: ", string.Empty, LogMsgType.Error);
                    UFT_Helper.LogException(ex);
                }
                OnPropertyChanged(nameof(IsDaywisePos));
            }
        }

        /// <summary>
        /// The status-bar texts are filled by OnTimerTick from the visible rows and set to null by
        /// ClearSummary.
        /// </summary>
        private string _statusBarBuyQty;
        public string StatusBarBuyQty
        {
            get { return _statusBarBuyQty; }
            set
            {
                if (_statusBarBuyQty == value)
                    return;
                _statusBarBuyQty = value;
                OnPropertyChanged(nameof(StatusBarBuyQty));
            }
        }
        private string _statusBarSellQty;
        public string StatusBarSellQty
        {
            get { return _statusBarSellQty; }
            set
            {
                if (_statusBarSellQty == value)
                    return;
                _statusBarSellQty = value;
                OnPropertyChanged(nameof(StatusBarSellQty));
            }
        }
        private string _statusBarBuyVal;
        public string StatusBarBuyVal
        {
            get { return _statusBarBuyVal; }
            set
            {
                if (_statusBarBuyVal == value)
                    return;
                _statusBarBuyVal = value;
                OnPropertyChanged(nameof(StatusBarBuyVal));
            }
        }
        private string _statusBarSellVal;
        public string StatusBarSellVal
        {
            get { return _statusBarSellVal; }
            set
            {
                if (_statusBarSellVal == value)
                    return;
                _statusBarSellVal = value;
                OnPropertyChanged(nameof(StatusBarSellVal));
            }
        }
        private string _statusBarNetVal;
        public string StatusBarNetVal
        {
            get { return _statusBarNetVal; }
            set { if (_statusBarNetVal == value) return; _statusBarNetVal = value; OnPropertyChanged(nameof(StatusBarNetVal)); }

        }
        private string _statusBarMToM;
        public string StatusBarMTM
        {
            get { return _statusBarMToM; }
            set
            {
                if (_statusBarMToM == value)
                    return;
                _statusBarMToM = value;
                OnPropertyChanged(nameof(StatusBarMTM));
            }
        }
        private string _statusBarPNL;
        public string StatusBarPNL
        {
            get { return _statusBarPNL; }
            set
            {
                if (_statusBarPNL == value)
                    return;
                _statusBarPNL = value;
                OnPropertyChanged(nameof(StatusBarPNL));
            }
        }
        private string _statusBarNetQty;
        public string StatusBarNetQty
        {
            get { return _statusBarNetQty; }
            set
            {
                if (_statusBarNetQty == value)
                    return;
                _statusBarNetQty = value;
                OnPropertyChanged(nameof(StatusBarNetQty));
            }
        }

        /// <summary>
        /// Row count text set by RespositionRefresh with the thousand-separator format and cleared
        /// by ClearPositions.
        /// </summary>
        private string _strPosCount = string.Empty;
        public string strPosCount
        {
            get { return _strPosCount; }
            set
            {
                if (string.Equals(_strPosCount, value, StringComparison.Ordinal))
                    return;
                _strPosCount = value;
                OnPropertyChanged(nameof(strPosCount));
            }
        }

        #endregion


        #region "COMMAND EVENTS"

        /// <summary>
        /// Gathers open futures (FUTIDX or FUTSTK) that share the selected row's expiry and
        /// underlying, and opens the payoff graph with them. Rows with no market item, zero net
        /// quantity or another expiry are skipped. The selected row must have mwItem and ScripInfo,
        /// because the expiry is read from them directly.
        /// </summary>
        public void ExportLtwithToken()
        {
            ObservableCollection<PositionsItem> lstItems = new ObservableCollection<PositionsItem>();

            if (SelectedPositionItem == null)
                return;

            MarketWatchItem undScrip = SelectedPositionItem?.mwItem?.UndScrip;
            string expiryDate = SelectedPositionItem.mwItem.ScripInfo.ExpiryDate;


            foreach (var item in PositionsList)
            {
                if (item.mwItem == null) continue;

                if (item.NetQty == 0)
                {
                    continue;
                }
                else if (item.mwItem.ScripInfo.ExpiryDate != expiryDate)
                {
                    continue;
                }

                if (item.mwItem?.UndScrip != null && (item.mwItem.OptionType == "FUTIDX" || item.mwItem.OptionType == "FUTSTK"))
                {

                    // Underlyings are compared with ==, against the selected row's UndScrip. If
                    // the selected row has no UndScrip, this is null and no row passes, since rows
                    // need a non-null UndScrip.
                    if (item.mwItem.UndScrip == undScrip)
                    {
                        lstItems.Add(item);
                    }
                }
            }

            if (lstItems.Count > 0)
                UFT_Invoker.InvokeWindow_PayOffPosGraph(lstItems, true, "PayOff", false, "Positions", "PayOffLineGraph");
        }

        /// <summary>
        /// Must run before any request. It hooks PosGridScriptErrors to the grid's script event,
        /// makes entity changes in the types viewer call ApplyEntityFilter, and loads the market
        /// watch item properties.
        /// </summary>
        public void AssignPositionsWindow(PositionsWindow pwin)
        {
            this._PosWindow = pwin;
            _PosWindow.GridControl_Init.OnScriptEvent(PosGridScriptErrors);
            _PosWindow.typesViewer.SetEntityChangedCallBack(ApplyEntityFilter);
            UFT_Helper.LoadMWItemProperties();
        }

        /// <summary>
        /// Turns one server position message into a grid row, or removes a row. The message is
        /// checked against exchange access, rows with no quantity are dropped, and an incremental
        /// update replaces the row with the same key. Adds go into a batched update that ttmr_Tick
        /// or OnTimerTick ends later.
        /// </summary>
        public void AddPosition(GetPositions position, bool isFromDealer)
        {
            if (position == null)
                return;

            bool isUpdate = false;
            // A message counts as an incremental update only when it is not from the dealer path,
            // refresh-all is on, the user is Trader-type, and the message has a non-zero
            // UpdateTime. Only then is ItemDict used and _LastUpdateTime raised. For example,
            // times 40 then 35 leave it at 40.
            if (!isFromDealer && bRefreshAll && IsTradeInv && position.UpdateTime != 0)
            {
                isUpdate = true;
                if (_LastUpdateTime < position.UpdateTime)
                {
                    _LastUpdateTime = position.UpdateTime;
                }
            }

            // For a segment group, the account must have group access, and every non-null child
            // order's segment must be enabled; otherwise the whole message is dropped. Other
            // messages need their own segment enabled.
            if (NorenStores.userData.IsExchGroup(position.ExchSeg))
            {
                if (!NorenStores.userData.ExchGroupAccess.ContainsKey(position.ExchSeg))
                    return;

                if (position.ChildOrders != null)
                {
                    foreach (ChildOrders child in position.ChildOrders)
                    {
                        if (child != null && !NorenStores.userData.IsExchSegEnabled(child.ExchSeg))
                            return;
                    }
                }
            }
            else if (!NorenStores.userData.IsExchSegEnabled(position.ExchSeg))
            {
                return;
            }

            // Opens the batch once. Later adds join it until the timer calls EndUpdate, so a burst
            // of responses reaches the grid in one refresh rather than row by row.
            if (!PositionsList.IsLockUpdate)
            {
                PositionsList.BeginUpdate();
            }

            // All four quantities zero means there is no position to show. An incremental update
            // then removes the cached row; a full load simply adds nothing. The batch opened above
            // stays open until the next tick.
            if (position.DayBuyQty == 0 && position.DaySellQty == 0 && position.CfBuyQty == 0 && position.CfSellQty == 0)
            {
                RemoveCachedPosition(isUpdate, position);
                return;
            }

            // Day-wise mode zeroes the carry-forward fields on the incoming message itself before
            // the row is built, so the row reflects only today's trades. A position left with no
            // day quantity is removed like an empty one.
            if (IsDaywisePos)
            {
                position.CfBuyQty = 0;
                position.CfSellQty = 0;
                position.CfBuyAmt = 0;
                position.CfSellAmt = 0;

                if (position.DayBuyQty == 0 && position.DaySellQty == 0)
                {
                    RemoveCachedPosition(isUpdate, position);
                    return;
                }
            }

            PositionsItem posItem = new PositionsItem(position, IsTradeInv, IsAllPosRequest, false, false, false);

            // Replaces the earlier row for the same key and unsubscribes it so it stops receiving
            // updates. For example, two updates for "S|101|A1|P" leave one row, the newer one.
            // Messages that are not incremental are appended without any duplicate check.
            if (isUpdate)
            {
                string key = $"{position.ExchSeg}|{position.Token}|{position.AcctId}|{position.Product}";
                PositionsItem oldItem;
                if (ItemDict.TryGetValue(key, out oldItem))
                {
                    PositionsList.Remove(oldItem);
                    oldItem.UnsubscribeItem();
                    ItemDict[key] = posItem;
                }
                else
                {
                    ItemDict.Add(key, posItem);
                }
            }

            PositionsList.Add(posItem);
        }

        /// <summary>
        /// Used only for incremental updates. It removes the row and its dictionary entry and
        /// unsubscribes the row; a key that was never cached is ignored.
        /// </summary>
        private void RemoveCachedPosition(bool isUpdate, GetPositions position)
        {
            if (!isUpdate)
                return;

            string key = $"{position.ExchSeg}|{position.Token}|{position.AcctId}|{position.Product}";
            PositionsItem oldItem;
            if (ItemDict.TryGetValue(key, out oldItem))
            {
                PositionsList.Remove(oldItem);
                oldItem.UnsubscribeItem();
                ItemDict.Remove(key);
            }
        }

        /// <summary>
        /// Focuses the first row in the grid's current filter and sort order, falling back to
        /// PositionsList[0] when the grid shows none. The list index is converted to a grid row
        /// handle for focus, and the selection is reduced to that one row. Exceptions are only
        /// logged.
        /// </summary>
        public void SelectFirstRow()
        {
            try
            {
                PositionsItem firstItem = null;
                IList rows = _PosWindow.positionsGrid.DataController.GetAllFilteredAndSortedRows();
                if (rows != null && rows.Count > 0)
                {
                    firstItem = rows[0] as PositionsItem;
                }
                else if (PositionsList.Count > 0)
                {
                    firstItem = PositionsList[0];
                }

                if (firstItem == null)
                    return;

                _PosWindow.positionsGrid.CurrentItem = firstItem;
                int listIndex = PositionsList.IndexOf(firstItem);
                int rowHandle = _PosWindow.positionsGrid.GetRowHandleByListIndex(listIndex);
                _PosWindow.positionsTableView.FocusedRowHandle = rowHandle;

                if (SelectedPositionItems != null)
                {
                    SelectedPositionItems.Clear();
                    SelectedPositionItems.Add(firstItem);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Runs when a request ends with an error or completion response. It counts and logs the
        /// response and re-enables conversion and square-off for entities other than Dealer. It
        /// then retunes the refresh interval, recomputes totals at once unless in speed mode,
        /// updates the row count, re-enables the Get Positions button, brings the window forward
        /// and selects the first row.
        /// </summary>
        public void RespositionRefresh(string responseMsg)
        {
            ResponseCount++;
            string posType = IsDaywisePos ? "DayPos" : "NetPos";
            UFT_Helper.ShowLogMessage(string.Format("{0} Positions Response: {1}, Count: {2}, Entity: {3}", posType, responseMsg, PositionsList.Count.ToString(), NorenConstants.GetDescription(CurrentEntityType)), string.Empty, LogMsgType.Info);

            if (CurrentEntityType != EntityType.Dealer)
            {
                IsPositionConvEnabled = true;
                if (NorenStores.positionsViewModel != null)
                {
                    // NorenStores.positionsViewModel may be this same instance; setting it again
                    // changes nothing.
                    NorenStores.positionsViewModel.IsPositionConvEnabled = true;
                }
                SquareOffEnabled = true;
            }

            UpdateRefreshInterval();

            if (!IsSpeedMode)
            {
                OnTimerTick(null, null);
            }

            strPosCount = PositionsList.Count.ToString(UFTConstants.ThousandSeparator);
            bEnblGetPosBtn = true;
            SLSquareOffEnabled = true;

            if (!_PosWindow.IsFocused)
            {
                LayoutItemsHelper.GetDockLayoutManager(_PosWindow).DockController.Activate(_PosWindow, true);
            }

            SelectFirstRow();
        }

        /// <summary>
        /// Picks the base timer's period: 1000 ms for ten rows or fewer, or for any Viewer, and
        /// 5000 ms otherwise. For example, 11 rows for a Trader give 5000 ms. In speed mode the
        /// interval is left unchanged.
        /// </summary>
        public void UpdateRefreshInterval()
        {
            if (!IsSpeedMode)
            {
                if (PositionsList.Count <= 10 || NorenStores.userData.UserPrivilege == UserPrev.Viewer)
                {
                    ResetTimer(1000ul);
                    return;
                }
                ResetTimer(5000ul);
            }
        }

        /// <summary>
        /// Unsubscribes every row before clearing, so old rows stop receiving updates. It also
        /// resets the incremental state (ItemDict, _LastRequestKey, _LastUpdateTime), so the next
        /// RefreshAll starts a full load. The square-off inputs, IsTradeExists and IsAllPosRequest
        /// are reset, and the button is re-enabled.
        /// </summary>
        public void ClearPositions()
        {
            foreach (PositionsItem item in PositionsList)
            {
                item.UnsubscribeItem();
            }

            PriceTxt = string.Empty;
            SqrPercQty = null;
            SqrQty = null;
            IsTradeExists = false;
            PositionsList.Clear();
            ItemDict.Clear();
            _LastRequestKey = string.Empty;
            _LastUpdateTime = 0;
            strPosCount = string.Empty;
            IsAllPosRequest = false;
            bEnblGetPosBtn = true;
        }

        private void ResetWindowLayout()
        {
            // Proceeds only when the box returns 1, the value this class treats as OK throughout.
            if (UFT_Helper.ShowMessageBox(null, "Confirm", "Do you want to reset the positions window?", MsgBoxButtons.OKCancel, IconType.Warning, false, string.Empty) != 1)
                return;

            ClearPositions();
            ResetMktProt();
        }

        public void ResetMktProt()
        {
            mktProtPerc = "0";
        }

        /// <summary>
        /// Called by the types viewer whenever the entity changes. It clears the rows and sets the
        /// command states for the new entity without sending a request. A Dealer entity loses
        /// conversion, square-off, stop-loss and filtering, and also refresh-all unless it has the
        /// DealerRefreshAll role.
        /// </summary>
        public void ApplyEntityFilter()
        {
            ClearPositions();

            string accountId = string.Empty;
            EntityType entityType = EntityType.Client;
            _PosWindow.typesViewer.SelectedEntity(ref entityType, ref accountId);
            CurrentEntityType = entityType;

            if (entityType == EntityType.Dealer)
            {
                if (!_DealerRefreshAll)
                {
                    bRefreshAll = false;
                    RefreshAllEnabled = false;
                }
                IsPositionConvEnabled = false;
                if (NorenStores.positionsViewModel != null)
                {
                    NorenStores.positionsViewModel.IsPositionConvEnabled = false;
                }
                SquareOffEnabled = false;
                SLSquareOffEnabled = false;
                IsFilterDisabled = true;
                return;
            }

            IsFilterDisabled = false;
            RefreshAllEnabled = true;
            IsPositionConvEnabled = true;
            if (NorenStores.positionsViewModel != null)
            {
                NorenStores.positionsViewModel.IsPositionConvEnabled = true;
            }
            SquareOffEnabled = true;
            SLSquareOffEnabled = true;
        }

        #region "EXE Methods - EXEC METHODS"

        /// <summary>
        /// Works out the quantity to square off. In percentage mode, lotQty is the percentage: qty
        /// * lotQty / 100, passed through GetActualQty and rounded down to whole lots. Otherwise a
        /// non-zero totalQty that is not above qty is used, also rounded to whole lots; failing
        /// both, the full qty is used. For example, qty 750 at 40% gives 300; if GetActualQty
        /// leaves 300 and LotSize is 200, 300 / 200 * 200 = 200.
        /// </summary>
        public long AdjustSqrPerCentQty(PositionsItem item, MarketWatchItem mwItem, long qty, long lotQty, long totalQty, bool isTrade)
        {
            if (mwItem == null)
            {
                mwItem = item.mwItem;
            }

            if (IsSqrPercQty)
            {
                if (lotQty != 0)
                {
                    long calcQty = qty * lotQty / 100;
                    calcQty = UFT_Convertor.GetActualQty(calcQty, mwItem.ScripInfo);
                    if (mwItem != null && mwItem.ScripInfo != null)
                    {
                        calcQty /= mwItem.ScripInfo.LotSize;
                        calcQty *= mwItem.ScripInfo.LotSize;
                    }

                    // Rounding below one lot gives 0. When isTrade is set, the input box is
                    // focused and the user is told; 0 is still returned, and the callers stop on
                    // it.
                    if (calcQty == 0)
                    {
                        if (isTrade)
                        {
                            _PosWindow.txtSqrPercQty.Focus();
                            UFT_Helper.ShowMessageBox(null, "Information", "Square-off quantity is less than the lot size.", IconType.Exclamation);
                        }
                    }
                    qty = calcQty;
                }
                else
                {
                    qty = UFT_Convertor.GetActualQty(qty, mwItem.ScripInfo);
                }
            }
            else if (totalQty != 0 && totalQty <= qty)
            {
                long calcQty = UFT_Convertor.GetActualQty(totalQty, mwItem.ScripInfo);
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    calcQty /= mwItem.ScripInfo.LotSize;
                    calcQty *= mwItem.ScripInfo.LotSize;
                }

                if (calcQty == 0)
                {
                    if (isTrade)
                    {
                        _PosWindow.txtSqrQty.Focus();
                        UFT_Helper.ShowMessageBox(null, "Information", "Square-off quantity is less than the lot size.", IconType.Exclamation);
                    }
                }
                qty = calcQty;
            }
            else
            {
                qty = UFT_Convertor.GetActualQty(qty, mwItem.ScripInfo);
            }
            return qty;
        }

        /// <summary>
        /// Squares off a long position by selling. The open quantity is net buy minus net sell, and
        /// without isAutoHint it also subtracts pending sell orders. For example, NetBuy 500,
        /// NetSell 100 and OpenSell 150 give 400 with the hint and 250 without. The result is
        /// adjusted by AdjustSqrPerCentQty and shown in display units for the confirmation.
        /// </summary>
        public void AddToOptionBlotter(PositionsItem item, MarketWatchItem grpMwItem, UFT_Popup ufTPopup,
            bool isAutoHint, long lotQty, long totQty, long frezQty, bool isConfrmSettng, bool isSplitOrdr0, bool isTrade)
        {

            int msgBoxResult = -1;

            long MarketClose_SharesCount = 0;

            if (isAutoHint)
            {
                MarketClose_SharesCount = item.NetBuyQty - item.NetSellQty;
            }
            else
            {
                MarketClose_SharesCount = item.NetBuyQty - (item.NetSellQty + item.OpenSellQty);
            }

            // A zero open quantity skips the adjustment and goes to the already-squared branch
            // below. A non-zero quantity that rounds to 0 ends the call with nothing sent.
            if (MarketClose_SharesCount != 0)
            {
                MarketClose_SharesCount = AdjustSqrPerCentQty(item, grpMwItem, MarketClose_SharesCount, lotQty, totQty, isConfrmSettng);

                if (MarketClose_SharesCount == 0)
                {
                    return;
                }
            }

            long qtyLots = 0;
            string tradingSymbol = null;
            // With a group or underlying item, its symbol and scrip info are used for the text and
            // display quantity; otherwise the row's own are used.
            if (grpMwItem == null)
            {
                tradingSymbol = item.TradingSymbol;
                qtyLots = UFT_Convertor.GetDisplayQty(MarketClose_SharesCount, item.mwItem.ScripInfo);
            }
            else
            {
                tradingSymbol = grpMwItem.Trading_Symbol;
                qtyLots = UFT_Convertor.GetDisplayQty(MarketClose_SharesCount, grpMwItem.ScripInfo);
            }

            if (MarketClose_SharesCount > 0)
            {
                if (isConfrmSettng)
                {
                    string tmpCnfrm;
                    if (string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0"))
                    {
                        tmpCnfrm = "Sell/Square-Off " + tradingSymbol + " by " + qtyLots.ToString() + "?";
                    }
                    else
                    {
                        tmpCnfrm = "Sell/Square-Off " + tradingSymbol + " by " + qtyLots.ToString() + " at " + PriceTxt + "?";
                    }

                    ufTPopup.ShowMessage(null, "Confirm", tmpCnfrm, ref msgBoxResult, MsgBoxButtons.OKCancel, IconType.Warning, true, string.Empty);

                }

                // With confirmation off, or after OK, the order is sent. The quantity inputs are
                // then cleared and both square-off actions stay disabled until RespositionRefresh
                // or ApplyEntityFilter turns them back on.
                if (!isConfrmSettng || msgBoxResult == 1)
                {
                    string prcTxt = null;
                    if (!(string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0")))
                    {
                        prcTxt = PriceTxt;
                    }

                    UFT_Helper.SendRMSSquareOff(isSplitOrdr0, IsDaywisePos, ufTPopup.GetCheckOption(), !IsSqrPercQty, false, isTrade, item, frezQty, mktProtPerc, grpMwItem, prcTxt);

                    SqrQty = null;
                    SqrPercQty = null;
                    SquareOffEnabled = false;
                    SLSquareOffEnabled = false;
                }
            }
            else
            {
                // When nothing is left to sell and confirmation is on, the alert still offers OK,
                // and OK sends the same square-off call.
                if (isConfrmSettng)
                {
                    ufTPopup.ShowMessage(null, UFTConstants.Title_Alert, Square_Off_Already_Message, ref msgBoxResult, MsgBoxButtons.OK, IconType.Exclamation, true, string.Empty);

                    if (msgBoxResult == 1)
                    {
                        string prcTxt = null;
                        if (!(string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0")))
                        {
                            prcTxt = PriceTxt;
                        }

                        UFT_Helper.SendRMSSquareOff(isSplitOrdr0, IsDaywisePos, ufTPopup.GetCheckOption(), !IsSqrPercQty, false, isTrade, item, frezQty, mktProtPerc, grpMwItem, prcTxt);
                        SqrQty = null;
                        SqrPercQty = null;

                        SquareOffEnabled = false;
                        SLSquareOffEnabled = false;
                    }

                }
            }
        }

        /// <summary>
        /// Mirror of AddToOptionBlotter for short positions: it buys back net sell minus net buy,
        /// and without isAutoHint it also subtracts pending buy orders. For example, NetSell 300,
        /// NetBuy 50 and OpenBuy 100 give 250 with the hint and 150 without. Unlike the sell side,
        /// the display quantity always uses the row's own scrip info.
        /// </summary>
        public void AddToBlotter_CB(PositionsItem item, MarketWatchItem grpMwItem, UFT_Popup ufTPopup, bool isAutoHint, long lotQty, long totQty, long frezQty, bool isConfrmSettng, bool isSplitOrdr0, bool isTrade)
        {


            int msgBoxResult = -1;

            long MarketClose_SharesCount = 0;

            if (isAutoHint)
            {
                MarketClose_SharesCount = item.NetSellQty - item.NetBuyQty;
            }
            else
            {
                MarketClose_SharesCount = item.NetSellQty - (item.NetBuyQty + item.OpenBuyQty);
            }

            if (MarketClose_SharesCount != 0)
            {
                MarketClose_SharesCount = AdjustSqrPerCentQty(item, grpMwItem, MarketClose_SharesCount, lotQty, totQty, isConfrmSettng);

                if (MarketClose_SharesCount == 0)
                {
                    return;
                }
            }

            long qtyLots = UFT_Convertor.GetDisplayQty(MarketClose_SharesCount, item.mwItem.ScripInfo);

            string tradingSymbol = null;

            if (grpMwItem == null)
            {
                tradingSymbol = item.TradingSymbol;
            }
            else
            {
                tradingSymbol = grpMwItem.Trading_Symbol;
            }

            if (MarketClose_SharesCount > 0)
            {
                if (isConfrmSettng)
                {
                    string tmpCnfrm;
                    if (string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0"))
                    {
                        tmpCnfrm = "Buy/Square-Off " + tradingSymbol + " by " + qtyLots.ToString() + "?";
                    }
                    else
                    {
                        tmpCnfrm = "Buy/Square-Off " + tradingSymbol + " by " + qtyLots.ToString() + " at " + PriceTxt + "?";
                    }


                    ufTPopup.ShowMessage(null, "Confirm", tmpCnfrm, ref msgBoxResult, MsgBoxButtons.OKCancel, IconType.Warning, true, string.Empty);

                }


                if (!isConfrmSettng || msgBoxResult == 1)
                {
                    string prcTxt = null;
                    if (!(string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0")))
                    {
                        prcTxt = PriceTxt;
                    }

                    UFT_Helper.SendRMSSquareOff(isSplitOrdr0, IsDaywisePos, ufTPopup.GetCheckOption(), !IsSqrPercQty, false, isTrade, item, frezQty, mktProtPerc, grpMwItem, prcTxt);

                    SqrQty = null;
                    SqrPercQty = null;

                    SquareOffEnabled = false;
                    SLSquareOffEnabled = false;
                }
            }
            else
            {
                if (isConfrmSettng)
                {
                    ufTPopup.ShowMessage(null, UFTConstants.Title_Alert, Square_Off_Already_Message, ref msgBoxResult, MsgBoxButtons.OK, IconType.Exclamation, true, string.Empty);

                    if (msgBoxResult == 1)
                    {
                        string prcTxt = null;
                        if (!(string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("0")))
                        {
                            prcTxt = PriceTxt;
                        }

                        UFT_Helper.SendRMSSquareOff(isSplitOrdr0, IsDaywisePos, ufTPopup.GetCheckOption(), !IsSqrPercQty, false, isTrade, item, frezQty, mktProtPerc, grpMwItem, prcTxt);

                        SqrQty = null;
                        SqrPercQty = null;

                        SquareOffEnabled = false;
                        SLSquareOffEnabled = false;
                    }

                }
            }
        }

        /// <summary>
        /// Queues the work on the dispatcher and returns at once, so square-off runs after the
        /// current UI event finishes.
        /// </summary>
        public void ClickSquareOff(object parameter)
        {
            Application.Current.Dispatcher.InvokeAsync(delegate { SquareOffSelectedItems(parameter); });
        }

        /// <summary>
        /// Squares off every selected row. A string parameter is an option type used to look up the
        /// underlying for each row. Rows are ordered shorts first, then longs, then flat ones; for
        /// example, net quantities [+50, -20, 0] become [-20, +50, 0]. The price and market
        /// protection percentage are checked before anything is sent.
        /// </summary>
        private void SquareOffSelectedItems(object parameter)
        {
            string optnType = null;
            bool isOptionSqr = false;
            MarketWatchItem undScrip = null;

            if (parameter != null && parameter is string)
            {
                optnType = parameter as string;
                isOptionSqr = true;
            }

            // An empty PriceTxt passes this check and means no price; only "0" or text containing
            // "-" is refused.
            if (PriceTxt.Equals("0") || PriceTxt.Contains("-"))
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please enter a valid price.", IconType.Stop);
                return;
            }

            long orderLotQty = 0;
            long orderQty = UFT_Convertor.GetLongValue(SqrQty);

            long sqrPercentValue = 0;
            if (!string.IsNullOrEmpty(SqrPercQty))
            {
                sqrPercentValue = UFT_Convertor.GetLongValue(SqrPercQty);
            }

            List<PositionsItem> sqrItems = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                foreach (PositionsItem item in SelectedPositionItems)
                {
                    if (item.NetQty < 0)
                        sqrItems.Add(item);
                }
                foreach (PositionsItem item in SelectedPositionItems)
                {
                    if (item.NetQty > 0)
                        sqrItems.Add(item);
                }
                foreach (PositionsItem item in SelectedPositionItems)
                {
                    if (item.NetQty == 0)
                        sqrItems.Add(item);
                }
            }

            if (sqrItems == null || sqrItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please select atleast one contracts", IconType.Stop);
                return;
            }

            double dmktProtPercVal = UFT_Convertor.GetDoubleValue(mktProtPerc);
            if (dmktProtPercVal > 100 || dmktProtPercVal < 0)
            {
                _PosWindow.txtSlSqOffMktPct.Focus();
                UFT_Helper.ShowMessageBox(null, "Information", "Market Protection Percentage Should be between 0-100.", IconType.Stop);
                return;
            }

            // With more than one row, one confirmation covers all of them. It counts rows with
            // open quantity, refuses when none are open, and saves the split-order choice from the
            // popup.
            bool isSingleItem = true;
            if (sqrItems.Count > 1)
            {
                isSingleItem = false;

                int openCount = 0;
                foreach (PositionsItem item in sqrItems)
                {
                    if (item.NetQty != 0)
                        openCount++;
                }

                if (openCount == 0)
                {
                    UFT_Helper.ShowMessageBox(null, "Information", "Position Already Squared off", IconType.Stop);
                    return;
                }

                int msgBoxResult = -1;
                bool splitOrder = NorenStores.settingsStore.GetValue(UFTConstants.SqrOffSplitOrder, false);
                UFT_Popup confirmPopup = new UFT_Popup();
                confirmPopup.SetCheckOption("Split Order", splitOrder);

                string tmpCnfrm = string.Concat("Square-Off ", openCount.ToString(), " positions?");
                confirmPopup.ShowMessage(null, "Confirm", tmpCnfrm, ref msgBoxResult, MsgBoxButtons.OKCancel, IconType.Warning, true, string.Empty);
                if (msgBoxResult != 1)
                    return;

                NorenStores.settingsStore.SetValue(UFTConstants.SqrOffSplitOrder, confirmPopup.GetCheckOption(), false);
            }

            bool isTrade = false;
            // Only Investor entities set isTrade, which later selects trade-style handling in the
            // blotter and stop-loss paths.
            if (CurrentEntityType == EntityType.Investor)
            {
                isTrade = true;
            }

            foreach (PositionsItem item in sqrItems)
            {
                // Products matching ProductCodeA or ProductCodeB are skipped. A message appears
                // only when a single row was selected.
                if (item.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeA, UFTDataForm.Display) || item.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeB, UFTDataForm.Display))
                {
                    if (isSingleItem)
                    {
                        string pMsg = string.Format("{0} positions can not be squared off from here.", item.Product);
                        UFT_Helper.ShowMessageBox(null, "Information", pMsg, IconType.Exclamation);
                    }
                    continue;
                }

                if (optnType != null)
                {
                    undScrip = ScripsStore.GetUndScrip(item.UniqueKey, optnType);
                }

                bool splitOrder = NorenStores.settingsStore.GetValue(UFTConstants.SqrOffSplitOrder, false);
                UFT_Popup ufTPopup = new UFT_Popup();
                ufTPopup.SetCheckOption("Split Order", splitOrder);
                // Each row gets its own popup, whose check option replays the call through
                // MultiAddToBlotter while _isQuickSqrForMulti is true.
                ufTPopup.SetCheckedChanged(new Action<bool>(MultiAddToBlotter));

                if (IsSqrPercQty)
                {
                    orderLotQty = sqrPercentValue;
                }
                else
                {
                    orderLotQty = orderQty;
                }

                if (item.NetQty > 0)
                {
                    _isBuyStatus = false;
                    _isQuickSqrForMulti = true;
                    SetMultiProductConversion(item, undScrip, ufTPopup, sqrPercentValue, orderQty, orderLotQty, isSingleItem, isTrade, isOptionSqr);
                    // Arguments bind by position: splitOrder fills isAutoHint, sqrPercentValue
                    // lotQty, orderQty totQty, orderLotQty frezQty, isSingleItem isConfrmSettng,
                    // isTrade isSplitOrdr0, and isOptionSqr isTrade. So a confirmation prompt
                    // appears only when a single row is selected, and SetMultiProductConversion
                    // stores the same values in the same order for the replay.
                    AddToOptionBlotter(item, undScrip, ufTPopup, splitOrder, sqrPercentValue, orderQty, orderLotQty, isSingleItem, isTrade, isOptionSqr);
                    _isQuickSqrForMulti = false;
                }
                else if (item.NetQty < 0)
                {
                    _isBuyStatus = true;
                    _isQuickSqrForMulti = true;
                    SetMultiProductConversion(item, undScrip, ufTPopup, sqrPercentValue, orderQty, orderLotQty, isSingleItem, isTrade, isOptionSqr);
                    AddToBlotter_CB(item, undScrip, ufTPopup, splitOrder, sqrPercentValue, orderQty, orderLotQty, isSingleItem, isTrade, isOptionSqr);
                    _isQuickSqrForMulti = false;
                }
                else
                {
                    if (isSingleItem)
                    {
                        UFT_Helper.ShowMessageBox(null, "Information", "Position Already Squared off", IconType.Stop);
                    }
                    continue;
                }

                // The split-order choice left in this row's popup is saved after the row is
                // handled.
                NorenStores.settingsStore.SetValue(UFTConstants.SqrOffSplitOrder, ufTPopup.GetCheckOption(), false);
            }
        }

        /// <summary>
        /// Opens the stop-loss flow for the single selected row through the shared
        /// NorenStores.createSLViewModel, creating it on first use. A string parameter is an option
        /// type: it selects the underlying and sets isTrade. The checks refuse a bad market
        /// protection percentage, a flat position, and products ProductCodeA and ProductCodeB.
        /// </summary>
        public void ClickCreateSL(object parameter)
        {
            if (SelectedPositionItem == null)
            {
                UFT_Helper.ShowMessageBox(null, "Information", Msg_SelectOneContract_Str, IconType.Stop);
                return;
            }

            MarketWatchItem undScrip = null;
            string optnType = null;
            bool isTrade = false;

            if (NorenStores.createSLViewModel == null)
            {
                NorenStores.createSLViewModel = new CreateSLViewModel();
            }

            if (parameter != null && parameter is string)
            {
                optnType = parameter as string;
                isTrade = true;
            }

            long orderLotQty = 0;
            // Convert.ToInt64 gives 0 for a null SqrQty and throws FormatException for text that
            // is not a whole number.
            long orderQty = Convert.ToInt64(SqrQty);

            long sqrPercentValue = 0;
            if (!string.IsNullOrEmpty(SqrPercQty))
            {
                sqrPercentValue = UFT_Convertor.GetLongValue(SqrPercQty);
            }

            double dmktProtPercVal = UFT_Convertor.GetDoubleValue(mktProtPerc);

            if (dmktProtPercVal > 100 || dmktProtPercVal < 0)
            {
                _PosWindow.txtSlSqOffMktPct.Focus();
                UFT_Helper.ShowMessageBox(null, "Information", "Market Protection Percentage Should be between 0-100.", IconType.Stop);
                return;
            }

            if (SelectedPositionItem.NetQty == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please select proper Segment and Product.", IconType.Stop);
                return;
            }

            // Asks the entity store whether this segment and account is a give-up entity; the
            // answer is passed to the stop-loss view model.
            bool isGiveUpEntity = NorenStores.entityStore.CheckForGiveUp(SelectedPositionItem.ExchSeg, SelectedPositionItem.AcctId);

            if (SelectedPositionItem.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeA, UFTDataForm.Display) || SelectedPositionItem.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeB, UFTDataForm.Display))
            {
                string pMsg = String.Format(UFTConstants.Msg_SLNotAllowedFormat, SelectedPositionItem.Product);
                UFT_Helper.ShowMessageBox(null, "Information", pMsg, IconType.Exclamation);
                return;
            }

            if (optnType != null)
            {
                undScrip = ScripsStore.GetUndScrip(SelectedPositionItem.UniqueKey, optnType);
            }

            NorenStores.settingsStore.GetValue(UFTConstants.SqrOffSplitOrder, false);

            if (IsSqrPercQty)
            {
                orderLotQty = sqrPercentValue;
            }
            else
            {
                orderLotQty = orderQty;
            }

            // Long and short rows take the same path; the direction is left to the stop-loss view
            // model, which gets the row itself.
            if (SelectedPositionItem.NetQty > 0)
            {
                NorenStores.createSLViewModel.InitializeStopLossViewModel(SelectedPositionItem, undScrip, sqrPercentValue, orderQty, orderLotQty, IsSqrPercQty, isGiveUpEntity, isTrade, mktProtPerc, IsDaywisePos);

                NorenStores.createSLViewModel.Refresh_StopLossViewModel(SelectedPositionItem);
            }
            else if (SelectedPositionItem.NetQty < 0)
            {
                NorenStores.createSLViewModel.InitializeStopLossViewModel(SelectedPositionItem, undScrip, sqrPercentValue, orderQty, orderLotQty, IsSqrPercQty, isGiveUpEntity, isTrade, mktProtPerc, IsDaywisePos);

                NorenStores.createSLViewModel.Refresh_StopLossViewModel(SelectedPositionItem);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Position Already Squared off", IconType.Stop);
            }
        }

        /// <summary>
        /// Check-option callback of the square-off popup. It acts only while _isQuickSqrForMulti is
        /// set around a square-off call, and then repeats that call with the new check state as
        /// isAutoHint. A short row (_isBuyStatus true) goes to the buy side, a long row to the sell
        /// side.
        /// </summary>
        public void MultiAddToBlotter(bool isAutoHint)
        {
            if (_isQuickSqrForMulti)
            {
                if (_isBuyStatus)
                {
                    AddToBlotter_CB(_pstnItm, _grpScrip, _ufTPopup, isAutoHint, _longsqrlot, _shortsqrlot, _freezeqty, _isConfrmSettng, _isSplitOrdr, _isTrade);
                    return;
                }
                AddToOptionBlotter(_pstnItm, _grpScrip, _ufTPopup, isAutoHint, _longsqrlot, _shortsqrlot, _freezeqty, _isConfrmSettng, _isSplitOrdr, _isTrade);
            }
        }

        /// <summary>
        /// Stores the current square-off arguments in fields, in the same order the blotter methods
        /// take them, so MultiAddToBlotter can replay the call.
        /// </summary>
        public void SetMultiProductConversion(PositionsItem pi, MarketWatchItem mwi, UFT_Popup ufpu,
            long _lqs, long _sqs, long _fqs, bool _cnf, bool _spl, bool _trd)
        {
            _pstnItm = pi;
            _grpScrip = mwi;
            _ufTPopup = ufpu;
            _longsqrlot = _lqs;
            _shortsqrlot = _sqs;
            _freezeqty = _fqs;
            _isConfrmSettng = _cnf;
            _isSplitOrdr = _spl;
            _isTrade = _trd;
        }

        /// <summary>
        /// Opens the multi-leg payoff window for the selection, unless ValidateBasketRequest
        /// refuses. A row in a segment group is expanded into one item per child order; other rows
        /// pass as they are. The list is always created, so the window opens even when nothing is
        /// selected.
        /// </summary>
        public void MultiProductConversion(object prmtr)
        {
            if (!ValidateBasketRequest(true))
            {
                return;
            }
            List<PositionsItem> psLts = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                foreach (PositionsItem item in SelectedPositionItems)
                {
                    if (NorenStores.userData.IsExchGroup(item.ExchSeg))
                    {
                        PositionsItem spsItm;
                        foreach (ChildOrders cpi in item.ChilldItems)
                        {
                            spsItm = new PositionsItem(cpi, item, false);
                            psLts.Add(spsItm);
                        }
                    }
                    else
                    {
                        psLts.Add(item);
                    }
                }
            }
            if (psLts != null)
            {
                UFT_Invoker.InvokeWindow_PayOffMulti(psLts, false);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please select atleast one contract item", IconType.Stop);
            }
        }

        /// <summary>
        /// Opens conversion for the first selected row only. A segment-group row opens the
        /// positions view, products ProductCodeA and ProductCodeB are refused, and any other row
        /// opens the main payoff window, flagged as trade for Investor entities.
        /// </summary>
        public void ClickPositionConversion(object prmtr)
        {
            if (!ValidateBasketRequest(true))
            {
                return;
            }

            List<PositionsItem> psLts = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                psLts.AddRange(SelectedPositionItems);
            }

            if (psLts != null && psLts.Count > 0)
            {
                PositionsItem stItm = psLts[0];

                if (NorenStores.userData.IsExchGroup(stItm.ExchSeg))
                {
                    UFT_Invoker.InvokeWindow_PositionsView(stItm, false, true, false);
                    return;
                }

                string msg;
                if (stItm.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeA, UFTDataForm.Display) || stItm.Product == ExchProd_Data.ConvertProduct(UFTConstants.ProductCodeB, UFTDataForm.Display))
                {
                    msg = String.Format(UFTConstants.Msg_ConversionNotAllowedFormat, stItm.Product);
                    UFT_Helper.ShowMessageBox(null, "Information", msg, IconType.Exclamation);
                    return;
                }

                bool istrd = false;
                if (CurrentEntityType == EntityType.Investor)
                {
                    istrd = true;
                }

                UFT_Invoker.InvokeWindow_PayOffMain(stItm, istrd);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Information", "Please select atleast one contract item", IconType.Stop);
            }
        }

        /// <summary>
        /// The Get Positions action. Without refresh-all, it reads the entity and account from the
        /// types viewer and requests that account. A Dealer with the DealerRefreshAll role gets the
        /// dealer DCS request, and every other case runs RefreshAll. It also clears IsTradeExists;
        /// errors are logged.
        /// </summary>
        public void ClickRefresh()
        {
            try
            {
                IsTradeExists = false;
                if (!bRefreshAll)
                {
                    string cATalias = String.Empty;
                    EntityType cIEType = EntityType.Client;

                    this._PosWindow.typesViewer.SelectedEntity(ref cIEType, ref cATalias);

                    CurrentEntityType = cIEType;

                    GetPositions(cIEType, cATalias);
                }
                else if (CurrentEntityType == EntityType.Dealer && _DealerRefreshAll)
                {
                    RequestDealerDCSPositions();
                }
                else
                {
                    RefreshAll();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage("ClickRefresh: ", string.Empty, LogMsgType.Error);
                UFT_Helper.LogException(ex);
            }
        }

        #endregion

        #endregion

        #region "Position Requests"

        /// <summary>
        /// Adds a group's composite name when any of its member segments is in the list and the
        /// composite is not. For example, [SegGroup1A, X] becomes [SegGroup1A, X, SegGroup1]. The
        /// passed list is changed in place.
        /// </summary>
        private static void AddCompositeExchanges(List<string> exchList)
        {
            if (exchList == null)
                return;

            if (!exchList.Contains(SegGroup1))
            {
                if (exchList.Contains(SegGroup1A) || exchList.Contains(SegGroup1B) || exchList.Contains(SegGroup1C))
                {
                    exchList.Add(SegGroup1);
                }
            }

            if (!exchList.Contains(SegGroup2))
            {
                if (exchList.Contains(SegGroup2A) || exchList.Contains(SegGroup2B))
                {
                    exchList.Add(SegGroup2);
                }
            }

            if (!exchList.Contains(SegGroup3))
            {
                if (exchList.Contains(SegGroup3A) || exchList.Contains(SegGroup3B))
                {
                    exchList.Add(SegGroup3);
                }
            }

            if (!exchList.Contains(SegGroup4))
            {
                if (exchList.Contains(SegGroup4A) || exchList.Contains(SegGroup4B))
                {
                    exchList.Add(SegGroup4);
                }
            }
        }

        /// <summary>
        /// Returns the member segments of a group that the user has enabled, in fixed order. Any
        /// name that is not one of the four composites gives an empty list.
        /// </summary>
        private static List<string> GetEnabledChildSegments(string exchange)
        {
            List<string> childSegs = new List<string>();

            if (exchange == SegGroup1)
            {
                if (NorenStores.userData.IsExchSegEnabled(SegGroup1A))
                    childSegs.Add(SegGroup1A);
                if (NorenStores.userData.IsExchSegEnabled(SegGroup1B))
                    childSegs.Add(SegGroup1B);
                if (NorenStores.userData.IsExchSegEnabled(SegGroup1C))
                    childSegs.Add(SegGroup1C);
            }
            else if (exchange == SegGroup2)
            {
                if (NorenStores.userData.IsExchSegEnabled(SegGroup2A))
                    childSegs.Add(SegGroup2A);
                if (NorenStores.userData.IsExchSegEnabled(SegGroup2B))
                    childSegs.Add(SegGroup2B);
            }
            else if (exchange == SegGroup3)
            {
                if (NorenStores.userData.IsExchSegEnabled(SegGroup3A))
                    childSegs.Add(SegGroup3A);
                if (NorenStores.userData.IsExchSegEnabled(SegGroup3B))
                    childSegs.Add(SegGroup3B);
            }
            else if (exchange == SegGroup4)
            {
                if (NorenStores.userData.IsExchSegEnabled(SegGroup4A))
                    childSegs.Add(SegGroup4A);
                if (NorenStores.userData.IsExchSegEnabled(SegGroup4B))
                    childSegs.Add(SegGroup4B);
            }

            return childSegs;
        }

        /// <summary>
        /// The DCS response carries only the request number as its map key, which UnpackResponseDCS
        /// compares as text. Rows are cleared after DisableGetPosButton, and ClearPositions sets
        /// the button back to enabled.
        /// </summary>
        private void RequestDealerDCSPositions()
        {
            DisableGetPosButton();
            RequestNumer++;
            string reqNo = RequestNumer.ToString();
            ClearPositions();

            if (!IsSpeedMode)
            {
                OnTimerTick(null, null);
            }

            ReqBroker.SendGetDealerDCSPosition(new OnResponse(FillDealerDCSScript), reqNo);
        }

        /// <summary>
        /// Requests positions for one account. It returns at once on an empty account, and
        /// otherwise clears the rows and sends one or more requests that share the same request
        /// number. The product goes out as its code unless it is AllStr. CurrentAccountId and
        /// bLastRequestRefreshAll are recorded only when a request was sent, so the early returns
        /// leave them unchanged.
        /// </summary>
        public void GetPositions(EntityType entityType, string accountId)
        {
            List<string> exchList = ExchProd_Data.GetExchangeList(SelectedProduct);

            if (string.IsNullOrEmpty(accountId))
                return;

            AddCompositeExchanges(exchList);

            RequestNumer++;
            string reqNo = RequestNumer.ToString();
            ClearPositions();
            CurrentEntityType = entityType;

            if (!IsSpeedMode)
            {
                OnTimerTick(null, null);
            }

            string posType = IsDaywisePos ? "DayPos" : "NetPos";
            string product = SelectedProduct;
            if (SelectedProduct != AllStr)
            {
                product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Code);
            }

            UFT_Helper.ShowLogMessage(string.Format("{0} GetPositions: Account {1}, Exchange {2}, Product {3}, Entity {4}", posType, accountId, SelectedExchange, SelectedProduct, NorenConstants.GetDescription(entityType)), LogCategory, LogMsgType.Error);

            // Dealer requests answer through PosGridScriptErrors; all other routes answer through
            // FillGridScript.
            if (entityType == EntityType.Dealer)
            {
                DisableGetPosButton();
                ReqBroker.SendGetPositionsForDealerInt(new OnResponse(PosGridScriptErrors), accountId, true, ReqSource, reqNo);
            }
            else if (SelectedExchange == AllStr && SelectedProduct != AllStr)
            {
                DisableGetPosButton();
                foreach (string exch in exchList)
                {
                    if (exch != AllStr)
                    {
                        ReqBroker.SendGetPositionsInt(new OnResponse(FillGridScript), accountId, true, ReqSource, reqNo, exch, product);
                    }
                }
            }
            else if (NorenStores.userData.IsExchGroup(SelectedExchange))
            {
                DisableGetPosButton();
                List<string> exchSegs = new List<string>();
                exchSegs.Add(SelectedExchange);
                exchSegs.AddRange(GetEnabledChildSegments(SelectedExchange));

                foreach (string exch in exchSegs)
                {
                    ReqBroker.SendGetPositionsInt(new OnResponse(FillGridScript), accountId, true, ReqSource, reqNo, exch, product);
                }
            }
            else
            {
                // A single exchange that does not support the chosen product is refused with a
                // message. This happens after the rows were cleared and the request number was
                // advanced.
                if (SelectedExchange != AllStr && SelectedProduct != AllStr && !exchList.Contains(SelectedExchange))
                {
                    UFT_Helper.ShowMessageBox(null, "Information", SelectedProduct + " product is not available for " + SelectedExchange, IconType.Exclamation);
                    return;
                }

                DisableGetPosButton();
                ReqBroker.SendGetPositionsInt(new OnResponse(FillGridScript), accountId, true, ReqSource, reqNo, SelectedExchange, product);
            }

            CurrentAccountId = accountId;
            bLastRequestRefreshAll = bRefreshAll;
        }

        /// <summary>
        /// Requests positions without an account. Trader-type users send one GetAllPositions
        /// message listing every exchange and product; other users send one user-positions request
        /// per exchange. Product groups are kept as they are at first and expanded later into their
        /// member products.
        /// </summary>
        public void RefreshAll()
        {
            List<string> exchList = ExchProd_Data.GetExchangeList(SelectedProduct);
            AddCompositeExchanges(exchList);

            RequestNumer++;
            string reqNo = RequestNumer.ToString();

            if (!IsSpeedMode)
            {
                OnTimerTick(null, null);
            }

            string product = SelectedProduct;
            if (SelectedProduct != AllStr && SelectedProduct != ProductGroup1 && SelectedProduct != ProductGroup2)
            {
                product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Code);
            }

            LastRequestedProduct = product;
            bLastRequestRefreshAll = bRefreshAll;

            string posType = IsDaywisePos ? "DayPos" : "NetPos";

            string accountId = string.Empty;
            EntityType entityType = EntityType.Client;
            _PosWindow.typesViewer.SelectedEntity(ref entityType, ref accountId);
            CurrentEntityType = entityType;

            string logMsg = string.Format("{0} GetAllPositions: Exchange {1}, Product {2}, Entity {3}", posType, SelectedExchange, SelectedProduct, NorenConstants.GetDescription(entityType));

            if (IsTradeInv)
            {
                GetAllPositions allPositions = new GetAllPositions();

                // The first exchange goes in ExchSeg and the rest in AuxExchSegs. For example,
                // SelectedExchange All with exchList [A, B, C] gives ExchSeg A and AuxExchSegs [B,
                // C]; a composite group gives the composite plus its enabled members.
                if (SelectedExchange == SegGroup1 || SelectedExchange == SegGroup2 || SelectedExchange == SegGroup3 || SelectedExchange == SegGroup4)
                {
                    allPositions.ExchSeg = SelectedExchange;
                    foreach (string childSeg in GetEnabledChildSegments(SelectedExchange))
                    {
                        allPositions.AuxExchSegs.Add(childSeg);
                    }
                }
                else if (SelectedExchange == AllStr)
                {
                    foreach (string exch in exchList)
                    {
                        if (string.IsNullOrEmpty(allPositions.ExchSeg))
                        {
                            allPositions.ExchSeg = exch;
                        }
                        else
                        {
                            allPositions.AuxExchSegs.Add(exch);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(SelectedExchange))
                {
                    allPositions.ExchSeg = SelectedExchange;
                }

                // A product group expands to the exchange's products for that group. The first
                // becomes Product and the rest AuxProducts, all converted to codes. The same split
                // applies when All products is chosen.
                if (SelectedProduct == ProductGroup1 || SelectedProduct == ProductGroup2)
                {
                    bool isFirstGroup = !(SelectedProduct == ProductGroup2);
                    List<string> groupProducts = NorenStores.userData.GetExchangeProducts(SelectedExchange, isFirstGroup);
                    if (groupProducts != null && groupProducts.Count > 0)
                    {
                        allPositions.Product = ExchProd_Data.ConvertProduct(groupProducts[0], UFTDataForm.Code);
                        groupProducts.RemoveAt(0);
                        foreach (string prd in groupProducts)
                        {
                            allPositions.AuxProducts.Add(ExchProd_Data.ConvertProduct(prd, UFTDataForm.Code));
                        }
                    }
                }
                else if (product == AllStr)
                {
                    List<string> products = NorenStores.userData.EnabledProdTypes;
                    if (SelectedExchange == SegGroup1 || SelectedExchange == SegGroup2 || SelectedExchange == SegGroup3 || SelectedExchange == SegGroup4)
                    {
                        products = NorenStores.userData.GetSegmentGroupProducts(SelectedExchange);
                    }
                    else if (SelectedExchange != AllStr)
                    {
                        products = NorenStores.userData.GetProductTypes(SelectedExchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                    }

                    if (products != null)
                    {
                        foreach (string prd in products)
                        {
                            if (string.IsNullOrEmpty(allPositions.Product))
                            {
                                allPositions.Product = ExchProd_Data.ConvertProduct(prd, UFTDataForm.Code);
                            }
                            else
                            {
                                allPositions.AuxProducts.Add(ExchProd_Data.ConvertProduct(prd, UFTDataForm.Code));
                            }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(product))
                {
                    allPositions.Product = product;
                }

                // Rows are kept only when the exchange, product, position type and day/net mode
                // match the last request and the position type is All. The request then carries
                // _LastUpdateTime, and AddPosition replaces changed rows by key. Any other case
                // clears the rows and starts a full load.
                string requestKey = SelectedExchange + SelectedProduct + SelectedPosType + posType;
                if (string.IsNullOrEmpty(_LastRequestKey) || !_LastRequestKey.Equals(requestKey) || SelectedPosType != AllStr)
                {
                    ClearPositions();
                }
                _LastRequestKey = requestKey;

                allPositions.UpdateTime = _LastUpdateTime;
                allPositions.IsLtp = true;
                // NetQty is false only for the All position type.
                allPositions.NetQty = !(SelectedPosType == AllStr);
                IsAllPosRequest = true;

                DisableGetPosButton();
                ReqBroker.SendGetAllPositionsInt(new OnResponse(FillGridScript), allPositions, ReqSource, reqNo, logMsg);
                return;
            }

            // Non-Trader users always start from empty rows and request positions by exchange.
            ClearPositions();

            if (SelectedExchange == AllStr && product != AllStr)
            {
                DisableGetPosButton();
                foreach (string exch in exchList)
                {
                    if (exch != AllStr)
                    {
                        ReqBroker.SendGetUserPositionsInt(new OnResponse(FillGridScript), exch, product, ReqSource, reqNo);
                    }
                }
            }
            else
            {
                if (SelectedExchange != AllStr && SelectedProduct != AllStr && !exchList.Contains(SelectedExchange))
                {
                    UFT_Helper.ShowMessageBox(null, "Information", SelectedProduct + " product is not available for " + SelectedExchange, IconType.Exclamation);
                    return;
                }

                if (NorenStores.userData.IsExchGroup(SelectedExchange))
                {
                    DisableGetPosButton();
                    List<string> exchSegs = new List<string>();
                    exchSegs.Add(SelectedExchange);
                    exchSegs.AddRange(GetEnabledChildSegments(SelectedExchange));

                    foreach (string exch in exchSegs)
                    {
                        ReqBroker.SendGetUserPositionsInt(new OnResponse(FillGridScript), exch, product, ReqSource, reqNo);
                    }
                }
                else
                {
                    DisableGetPosButton();
                    UFT_Helper.ShowLogMessage("GetUserPositions: " + logMsg, LogCategory, LogMsgType.Error);
                    ReqBroker.SendGetUserPositionsInt(new OnResponse(FillGridScript), SelectedExchange, product, ReqSource, reqNo);
                }
            }
        }

        /// <summary>
        /// Re-enabled by RespositionRefresh and ClearPositions. Toggleswitch ignores clicks while
        /// it is off.
        /// </summary>
        public void DisableGetPosButton()
        {
            bEnblGetPosBtn = false;
        }

        #endregion

        #region "Greek Neutralizer and Export"

        /// <summary>
        /// Creates a greek neutralizer window named from the counter, for example
        /// "GreekNeutralizer1" first, adds the selected row to it, and advances the counter only
        /// when the view model was found.
        /// </summary>
        public void ClickGreekNeutralizer(object parameter)
        {
            if (SelectedPositionItem == null)
                return;

            UFT_Invoker.InvokeGreekNeural("GreekNeutralizer" + glblBasketCountTracker.ToString());
            GreekNeutralizerViewModel greekViewModel = GreekStore.GetViewModel("GreekNeutralizer" + glblBasketCountTracker.ToString());
            if (greekViewModel != null)
            {
                greekViewModel.AddPosition(SelectedPositionItem);
                glblBasketCountTracker++;
            }
        }

        /// <summary>
        /// The parameter must be an object array whose first element names the segment. That
        /// segment picks the exporter; other segments do nothing. Any exception, including one from
        /// a parameter that is not an array, is swallowed.
        /// </summary>
        public void ClickExportNeatBolt(object parameter)
        {
            try
            {
                if (PositionsList == null || PositionsList.Count == 0)
                    return;

                if (parameter != null)
                {
                    string exchSeg = (parameter as object[])[0].ToString();
                    if (exchSeg == SegGroup1A)
                    {
                        ExportNeatFoFile();
                    }
                    else if (exchSeg == SegGroup2A)
                    {
                        ExportExchangeFile(SegGroup2A);
                    }
                    else if (exchSeg == SegGroup3A)
                    {
                        ExportExchangeFile(SegGroup3A);
                    }
                    else if (exchSeg == SegGroup1B)
                    {
                        ExportNeatCmFile();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Absolute quantity as text; for example, -250 gives "250".
        /// </summary>
        private static string AbsQty(long qty)
        {
            if (qty < 0)
            {
                qty *= -1;
            }
            return qty.ToString();
        }

        /// <summary>
        /// Writes the visible grid rows, so the grid's filter applies, for segment SegGroup1A as a
        /// headerless CSV. Rows of the composite SegGroup1 are expanded into their SegGroup1A child
        /// orders, each carrying the parent's net quantity. Column order is fixed by the Append
        /// sequence, and every record ends with AppendLine.
        /// </summary>
        private void ExportNeatFoFile()
        {
            ObservableCollection<PositionsItem> exportItems = new ObservableCollection<PositionsItem>();
            if (_PosWindow.positionsGrid.VisibleItems == null)
                return;

            foreach (PositionsItem item in _PosWindow.positionsGrid.VisibleItems)
            {
                if (item == null)
                    continue;

                if (item.ExchSeg == SegGroup1A && item.NetQty != 0)
                {
                    exportItems.Add(item);
                }
                else if (item.ExchSeg == SegGroup1)
                {
                    foreach (ChildOrders child in item.ChilldItems)
                    {
                        if (child.ExchSeg == SegGroup1A)
                        {
                            PositionsItem childItem = new PositionsItem(child, item, true);
                            if (item.NetQty != 0)
                            {
                                childItem.NetQty = item.NetQty;
                                exportItems.Add(childItem);
                            }
                        }
                    }
                }
            }

            if (exportItems.Count <= 0)
                return;

            CsvExporter csv = new CsvExporter(CsvSeparator);
            foreach (PositionsItem item in exportItems)
            {
                csv.Append(CsvNo, CsvFmt1);
                csv.Append(CsvNo, CsvFmt2);
                csv.Append(item.NetQty > 0 ? CsvYes : CsvNo, CsvFmt2);
                csv.Append(item.mwItem.ScripInfo.SymbolName, CsvFmt3);
                csv.Append(item.mwItem.ScripInfo.InstrumentName, CsvFmt2);
                csv.Append(CsvNo, CsvFmt2);
                csv.Append(string.Empty, CsvFmt4);
                csv.Append(string.Empty, CsvFmt2);
                csv.Append(string.Empty, CsvFmt5);
                csv.Append(CsvOrderType, CsvFmt3);
                csv.Append(string.Empty, CsvFmt5);
                csv.Append(AbsQty(item.NetQty), CsvFmt6);
                csv.Append(string.Empty, CsvFmt7);
                csv.Append(NorenStores.entityStore.GetDealer(item.ExchSeg, item.AcctId), CsvFmt8);
                // The flag column is "N" for Investor entities and "Y" for all others.
                csv.Append(CurrentEntityType == EntityType.Investor ? CsvNo : CsvYes, CsvFmt2);
                csv.Append(item.AcctId, CsvFmt3);
                csv.Append(string.Empty, CsvFmt9);
                csv.Append(string.Empty, CsvFmt9);
                csv.AppendLine();
            }
            csv.AppendLine();
            SaveExportFile(csv);
        }

        /// <summary>
        /// A row qualifies for the SegGroup1B export only with a non-zero net quantity of at most
        /// 999,999,999 in absolute value, a token of at most 11 characters and an account id of at
        /// most 11 characters. A missing ScripInfo makes the token test false.
        /// </summary>
        private static bool IsCmExportable(PositionsItem item, long netQty)
        {
            if (netQty == 0 || Math.Abs(netQty) > 999999999)
                return false;

            MarketWatchItem mwItem = item.mwItem;
            bool validToken = mwItem != null && mwItem.ScripInfo?.Token.Length <= 11;
            return validToken && item.AcctId.Length <= 11;
        }

        /// <summary>
        /// Writes the visible SegGroup1B rows, and SegGroup1B child orders of composite rows, as a
        /// CSV with a header row. Each record has the side, the absolute quantity twice (quantity
        /// and disclosed), the token, price "0", the account, order type, "DAY", "CNC", the dealer
        /// looked up as client id, and empty remarks.
        /// </summary>
        private void ExportNeatCmFile()
        {
            ObservableCollection<PositionsItem> exportItems = new ObservableCollection<PositionsItem>();
            if (_PosWindow.positionsGrid.VisibleItems == null)
                return;

            foreach (PositionsItem item in _PosWindow.positionsGrid.VisibleItems)
            {
                if (item == null)
                    continue;

                if (item.ExchSeg == SegGroup1B && IsCmExportable(item, item.NetQty))
                {
                    exportItems.Add(item);
                    continue;
                }

                if (item.ExchSeg == SegGroup1)
                {
                    foreach (ChildOrders child in item.ChilldItems)
                    {
                        if (child.ExchSeg == SegGroup1B)
                        {
                            PositionsItem childItem = new PositionsItem(child, item, true);
                            if (IsCmExportable(childItem, item.NetQty))
                            {
                                childItem.NetQty = item.NetQty;
                                exportItems.Add(childItem);
                            }
                        }
                    }
                }
            }

            if (exportItems.Count <= 0)
                return;

            CsvExporter csv = new CsvExporter(CsvSeparator);
            csv.Append("Buy/Sell", CsvFmt10);
            csv.Append("Sqr Qty.:", CsvFmt10);
            csv.Append("Disclosed Qty", CsvFmt10);
            csv.Append("Token", CsvFmt10);
            csv.Append("Price", CsvFmt10);
            csv.Append("Account", CsvFmt10);
            csv.Append("Order Type", CsvFmt10);
            csv.Append("Validity", CsvFmt10);
            csv.Append("Product", CsvFmt10);
            csv.Append("Client Id", CsvFmt10);
            csv.Append("Remarks", CsvFmt10);
            csv.AppendLine();

            foreach (PositionsItem item in exportItems)
            {
                // Long rows write the ProductCodeB constant in the side column and short rows
                // write "S".
                csv.Append(item.NetQty > 0 ? UFTConstants.ProductCodeB : "S", CsvFmt10);
                csv.Append(AbsQty(item.NetQty), CsvFmt10);
                csv.Append(AbsQty(item.NetQty), CsvFmt10);
                csv.Append(item.mwItem.ScripInfo.Token, CsvFmt10);
                csv.Append("0", CsvFmt10);
                csv.Append(item.AcctId, CsvFmt10);
                csv.Append(CsvOrderType, CsvFmt10);
                csv.Append("DAY", CsvFmt10);
                csv.Append("CNC", CsvFmt10);

                string clientId = string.Empty;
                if (!string.IsNullOrWhiteSpace(NorenStores.entityStore.GetDealer(SegGroup1B, item.AcctId)))
                {
                    clientId = NorenStores.entityStore.GetDealer(SegGroup1B, item.AcctId);
                }
                csv.Append(clientId, CsvFmt10);
                csv.Append(string.Empty, CsvFmt10);
                csv.AppendLine();
            }
            csv.AppendLine();
            SaveExportFile(csv);
        }

        /// <summary>
        /// Writes the visible rows of one segment, skipping flat ones. Futures are told apart by a
        /// "FUT" prefix on the row's InstrumentName and leave strike and option type blank. Segment
        /// SegGroup2A gets two fixed decimals and its own formats for some columns.
        /// </summary>
        private void ExportExchangeFile(string exchSeg)
        {
            ObservableCollection<PositionsItem> exportItems = new ObservableCollection<PositionsItem>();
            if (_PosWindow.positionsGrid.VisibleItems == null)
                return;

            foreach (PositionsItem item in _PosWindow.positionsGrid.VisibleItems)
            {
                if (item != null && item.ExchSeg == exchSeg)
                {
                    exportItems.Add(item);
                }
            }

            if (exportItems.Count <= 0)
                return;

            CsvExporter csv = new CsvExporter(CsvSeparator);
            foreach (PositionsItem item in exportItems)
            {
                if (item == null || item.NetQty == 0)
                    continue;

                bool isFuture = item.InstrumentName.StartsWith(CsvFutPrefix);

                csv.Append(CsvNo, CsvFmt1);
                csv.Append("1", CsvFmt11);
                csv.Append("1", CsvFmt11);
                csv.Append(CsvNo, CsvFmt2);
                csv.Append("0", CsvFmt11);
                csv.Append(item.NetQty > 0 ? CsvYes : CsvNo, CsvFmt2);
                csv.Append(item.mwItem.ScripInfo.InstrumentName, CsvFmt12);
                csv.Append(item.mwItem.ScripInfo.SymbolName, CsvFmt3);
                // ExchExpiryDate is read as Unix time, converted from UTC to
                // UFT_Convertor.INDIAN_ZONE, and written as day, three-letter month and four-digit
                // year, in upper case.
                csv.Append(TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(item.mwItem.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE).ToString("ddMMMyyyy").ToUpper(), CsvFmt6);

                if (isFuture)
                {
                    csv.Append(string.Empty, CsvFmt6);
                }
                else if (exchSeg == SegGroup2A)
                {
                    // For SegGroup2A the strike always has two decimals: 1500 gives "1500.00".
                    // Other segments use the default text after rounding, so 1500 gives "1500" and
                    // 1500.5 gives "1500.5".
                    csv.Append(Math.Round(item.mwItem.ScripInfo.StrikePrice, 2).ToString("0.00"), CsvFmt6);
                }
                else
                {
                    csv.Append(Math.Round(item.mwItem.ScripInfo.StrikePrice, 2).ToString(), CsvFmt6);
                }

                csv.Append(isFuture ? string.Empty : item.mwItem.ScripInfo.OptionType, CsvFmt2);
                csv.Append(CsvNo, CsvFmt2);
                csv.Append(string.Empty, CsvFmt4);
                csv.Append(string.Empty, CsvFmt2);
                csv.Append(string.Empty, exchSeg == SegGroup2A ? CsvFmt7 : CsvFmt5);
                csv.Append(CsvOrderType, CsvFmt3);
                csv.Append(string.Empty, exchSeg == SegGroup2A ? CsvFmt13 : CsvFmt5);
                csv.Append(AbsQty(item.NetQty), CsvFmt6);
                csv.Append(string.Empty, CsvFmt7);

                string clientId = NorenStores.entityStore.GetDealer(item.ExchSeg, item.AcctId);
                csv.Append(clientId ?? string.Empty, CsvFmt8);

                csv.Append(CurrentEntityType == EntityType.Investor ? CsvNo : CsvYes, CsvFmt2);
                csv.Append(item.AcctId, CsvFmt3);
                csv.Append(string.Empty, CsvFmt14);
                csv.Append("0", CsvFmt2);
                csv.Append(string.Empty, CsvFmt15);
                csv.Append(string.Empty, CsvFmt3);
                csv.AppendLine();
            }
            csv.AppendLine();
            SaveExportFile(csv);
        }

        /// <summary>
        /// Asks for a target file with a timestamped default name (ddMMyyyy_HHmmss), writes the
        /// CSV, and offers to open it. Cancelling writes nothing, and export or open failures are
        /// logged.
        /// </summary>
        private static void SaveExportFile(CsvExporter csv)
        {
            if (csv == null)
                return;

            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
            saveDialog.FileName = "Positions_" + DateTime.Now.ToString("ddMMyyyy_HHmmss");
            saveDialog.DefaultExt = "csv";
            saveDialog.Title = "Export Positions";
            saveDialog.Filter = "CSV files (*.csv)|*.csv";

            if (saveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            try
            {
                csv.Export(saveDialog.FileName);
                if (UFT_Helper.ShowMessageBox(null, "Confirm", "File exported successfully. Do you want to open it?", MsgBoxButtons.OKCancel, IconType.Information, true, string.Empty) == 1)
                {
                    ApiUtils.Safe_StartProcess(saveDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        #endregion

        #region Copy Scrips

        /// <summary>
        /// Shares the selection with other windows through NorenStores.CopiedItems. The same
        /// collection object is reused, so each copy replaces what earlier readers see.
        /// </summary>
        public void CopyScrips()
        {
            _CopiedItems.Clear();

            foreach (var item in SelectedPositionItems)
            {
                _CopiedItems.Add(item);
            }

            NorenStores.CopiedItems = _CopiedItems;
        }

        /// <summary>
        /// Sends one scrip-master request per distinct trading symbol in the list, answered by the
        /// global handler. The list of requested symbols starts empty on each run.
        /// </summary>
        private void RefreshScrips()
        {
            scripsRequested.Clear();
            foreach (PositionsItem item in PositionsList)
            {
                if (!scripsRequested.Contains(item.TradingSymbol))
                {
                    scripsRequested.Add(item.TradingSymbol);
                    ReqBroker.Send_GetScripsInfoRequest(new OnResponse(NorenStores.NorenUFT_Handler.OnGetScripMaster), item.ExchSeg, item.Token, true, string.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Guards basket and conversion actions. It allows them while IsTradeExists is false and
        /// refuses otherwise, with an optional popup. Pressing OK in that popup runs ClickRefresh
        /// on the stored view model, which clears IsTradeExists and reloads.
        /// </summary>
        public static bool ValidateBasketRequest(bool addErrorPopup)
        {
            if (!IsTradeExists)
            {
                return true;
            }

            if (addErrorPopup == false)
            {
                return false;
            }

            if (UFT_Helper.ShowMessageBox(null, "Confirm", "Basket Order operations are not available in TEQ entity", MsgBoxButtons.OKCancel, IconType.Warning, true, string.Empty) == 1)
            {
                NorenStores.positionsViewModel?.ClickRefresh();
            }

            return false;
        }

        #region "Commands"

        /// <summary>
        /// Passes the clear-filter action straight to the table view's handler.
        /// </summary>
        private void ClearFilterBtnClick()
        {
            _PosWindow.positionsTableView.ClearFiltersBtnClick(null, null);
        }

        /// <summary>
        /// Recomputes the totals now, then restarts the base timer; no server request is sent.
        /// </summary>
        public void RefreshView()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }

        /// <summary>
        /// Setting null and then the same list raises two change notifications. The bound grid
        /// rebinds and picks up new colors, since the setter ignores a value equal to the current
        /// one.
        /// </summary>
        public void RefreshPositionsList()
        {
            ObservableCollectionCore<PositionsItem> positions = PositionsList;
            PositionsList = null;
            PositionsList = positions;
        }

        public void RefreshAllItems()
        {
            foreach (PositionsItem item in PositionsList)
            {
                item.RefreshItem();
            }
        }

        /// <summary>
        /// Ignored while a request is running, so the lot display cannot be switched mid-load. It
        /// only flips the window's switch control.
        /// </summary>
        public void Toggleswitch()
        {
            if (!bEnblGetPosBtn)
                return;

            _PosWindow.ToggleSwitch.IsChecked = !_PosWindow.ToggleSwitch.IsChecked;
        }

        /// <summary>
        /// Passes a copy of the selection to the basket window; an empty selection gets a message
        /// instead.
        /// </summary>
        public void BasketOrderStart(object parameter)
        {
            if (SelectedPositionItems == null || SelectedPositionItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Information", UFTConstants.Msg_SelectContractsForBasket, IconType.Stop);
                return;
            }

            List<PositionsItem> selectedSCrips = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                selectedSCrips.AddRange(SelectedPositionItems);
            }
            BasketOrderWindow.RemapPosition(selectedSCrips);

        }

        #endregion

        #region "EVENT METHODS - Window Load"

        public void ClearSummary()
        {
            StatusBarBuyQty = null;
            StatusBarSellQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarNetVal = null;
            StatusBarMTM = null;
            StatusBarPNL = null;
            StatusBarNetQty = null;

        }

        /// <summary>
        /// Clears the status-bar totals before the base class restarts its timer.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            ClearSummary();
            base.OnTimerReset(sender, e);
        }

        /// <summary>
        /// Ends any batch opened by AddPosition, so new rows reach the grid within about one
        /// second.
        /// </summary>
        private void ttmr_Tick(object sender, EventArgs e)
        {
            if (PositionsList.IsLockUpdate)
            {
                PositionsList.EndUpdate();
            }
        }

        /// <summary>
        /// Sets IsWrongDataSelected when any selected row has IsWrongData, stopping at the first
        /// one found. The selection is copied to a list before checking.
        /// </summary>
        private void SelectedPositionItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<PositionsItem> selectedSCrips = new List<PositionsItem>();

            if (SelectedPositionItems != null)
            {
                selectedSCrips.AddRange(SelectedPositionItems);
            }

            IsWrongDataSelected = false;

            foreach (PositionsItem item in selectedSCrips)
            {
                if (item.IsWrongData)
                {
                    IsWrongDataSelected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// A null sender marks a direct call rather than a timer tick. It first ends any pending
        /// batch, so the totals include rows just added, and it skips the base tick. Totals are
        /// summed over the grid's visible rows only, so filtered-out rows are excluded.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (sender == null && PositionsList.IsLockUpdate)
            {
                PositionsList.EndUpdate();
            }

            if (_PosWindow != null)
            {
                long brokrg_t = 0;
                long brokrg_s = 0;
                long brokrg_n = 0;

                double brokrg_d = 0;
                double brokrg_nd = 0;
                double brokrg_nv = 0;
                double brokrg_mm = 0;
                double brokrg_pl = 0;

                long buyqtyLottSum = 0;
                long sellqtyLottSum = 0;
                long netqtyLotSum = 0;

                foreach (PositionsItem item1 in _PosWindow.positionsGrid.VisibleItems)
                {
                    if (item1 != null)
                    {
                        brokrg_t += item1.NetBuyQty;
                        brokrg_s += item1.NetSellQty;
                        brokrg_n += item1.NetQty;

                        brokrg_d += item1.NetBuyVal;
                        brokrg_nd += item1.NetSellVal;
                        brokrg_nv += item1.NetVal;
                        brokrg_mm += item1.MToM;
                        brokrg_pl += item1.PNL;

                        if (bToggleSwitch)
                        {
                            buyqtyLottSum += item1.NetBuyQtyLots;
                            sellqtyLottSum += item1.NetSellQtyLots;
                            netqtyLotSum += item1.NetQtyLots;
                        }

                    }
                }

                int digitPrecision = NorenStores.userData.get_DisplayPrecision();

                StatusBarBuyQty = brokrg_t.ToString(UFTConstants.ThousandSeparator);
                StatusBarBuyVal = UFT_Convertor.GetDecimalPreci_Str(brokrg_d, digitPrecision);
                StatusBarSellVal = UFT_Convertor.GetDecimalPreci_Str(brokrg_nd, digitPrecision);
                StatusBarSellQty = brokrg_s.ToString(UFTConstants.ThousandSeparator);
                StatusBarMTM = UFT_Convertor.GetDecimalPreci_Str(brokrg_mm, digitPrecision);
                StatusBarPNL = UFT_Convertor.GetDecimalPreci_Str(brokrg_pl, digitPrecision);
                StatusBarNetVal = UFT_Convertor.GetDecimalPreci_Str(brokrg_nv, digitPrecision);

                StatusBarNetQty = brokrg_n.ToString(UFTConstants.ThousandSeparator);

                // With the lot switch on, lot totals are appended in brackets, using "Lot" when
                // the absolute value is 0 or 1 and "Lots" above that; for example, 20 lots gives "
                // (20 Lots)".
                if (bToggleSwitch)
                {
                    StatusBarBuyQty = StatusBarBuyQty + $" ({buyqtyLottSum.ToString(UFTConstants.ThousandSeparator)} {Plural(buyqtyLottSum)})";
                    StatusBarSellQty = StatusBarSellQty + $" ({sellqtyLottSum.ToString(UFTConstants.ThousandSeparator)} {Plural(sellqtyLottSum)})";
                    StatusBarNetQty = StatusBarNetQty + $" ({netqtyLotSum.ToString(UFTConstants.ThousandSeparator)} {Plural(netqtyLotSum)})";
                }

            }

            if (sender != null)
            {
                base.OnTimerTick(sender, e);
            }
        }

        private string Plural(long lots)
        {
            if (Math.Abs(lots) > 1)
            {
                return "Lots";
            }
            return "Lot";
        }
        #endregion

        #region "Request response methods"
        /// <summary>
        /// Handles dealer position responses. The ASCII map key is split on "|", and the third
        /// field must equal RequestNumer, otherwise the response belongs to an older request and is
        /// dropped. An error response ends the request, with the key's first field as its message;
        /// any other response adds one position.
        /// </summary>
        public void UnpackResponseNSqrOff(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            string[] responseVals = null;
            if (mapKey != null)
            {
                responseVals = Encoding.ASCII.GetString(mapKey).Split('|', StringSplitOptions.None);
            }
            // A key with fewer than three fields yields 0, which matches only while RequestNumer
            // is still 0.
            long respnValue = (responseVals.Length > 2) ? GeneralConvertor.GetLongValue(responseVals[2]) : 0;
            if (respnValue != RequestNumer)
            {
                return;
            }
            if (isErrorRespons)
            {
                RespositionRefresh(responseVals[0]);
            }
            else
            {
                AddPosition(serverResponseData as GetPositions, false);
            }
        }

        #endregion

        #region Response FillGridScript

        /// <summary>
        /// Same number check and handling as UnpackResponseNSqrOff, for responses to the ordinary
        /// and all-positions requests.
        /// </summary>
        public void UnpackResponseRPR(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            string[] responseVals = null;
            if (mapKey != null)
            {
                responseVals = Encoding.ASCII.GetString(mapKey).Split('|', StringSplitOptions.None);
            }
            long respnValue = (responseVals.Length > 2) ? GeneralConvertor.GetLongValue(responseVals[2]) : 0;
            if (respnValue != RequestNumer)
            {
                return;
            }
            if (isErrorRespons)
            {
                RespositionRefresh(responseVals[0]);
            }
            else
            {
                AddPosition(serverResponseData as GetPositions, false);
            }
        }

        /// <summary>
        /// Dealer DCS responses carry only the request number, so the whole key text must equal
        /// RequestNumer's text. An error ends the request and reports AllStr as the message.
        /// </summary>
        private void UnpackResponseDCS(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            string reqNo = string.Empty;
            if (mapKey != null)
            {
                reqNo = Encoding.ASCII.GetString(mapKey);
            }
            if (RequestNumer.ToString() != reqNo)
            {
                return;
            }
            if (isErrorRespons)
            {
                RespositionRefresh(AllStr);
                return;
            }

            GetPositions position = serverResponseData as GetPositions;
            // Added through the shared NorenStores.positionsViewModel, with isFromDealer true, so
            // it never takes the incremental-update path.
            NorenStores.positionsViewModel.AddPosition(position, true);
        }

        #endregion

        #region "Dispatcher Invocation"
        /// <summary>
        /// Response callbacks can arrive off the UI thread. Dispatcher.Invoke blocks the caller
        /// until the UI thread has run the unpack, so positions are added in arrival order and only
        /// on the UI thread.
        /// </summary>
        public void PosGridScriptErrors(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            Application.Current.Dispatcher.Invoke(delegate { UnpackResponseNSqrOff(serverResponseData, isErrorRespons, mapKey, msgData); });
        }

        private void FillGridScript(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            Application.Current.Dispatcher.Invoke(delegate { UnpackResponseRPR(serverResponseData, isErrorRespons, mapKey, msgData); });
        }

        private void FillDealerDCSScript(ProtoBuf.IExtensible serverResponseData, bool isErrorRespons, byte[] mapKey, byte[] msgData)
        {
            Application.Current.Dispatcher.Invoke(delegate { UnpackResponseDCS(serverResponseData, isErrorRespons, mapKey, msgData); });
        }

        #endregion
    }
}
