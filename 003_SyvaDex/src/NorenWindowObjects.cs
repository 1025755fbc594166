/*
 * Holds one reference per application window and page, and builds the shared view models and the
 * windows that must exist at start-up. InitViewModels first fills the static NorenStores
 * view-model slots, then creates the main window and registers it as App.MainWindow. It then
 * pre-builds the order entry windows and last creates the optional view models and windows whose
 * segment is in NorenStores.userData.EnabledSegSet. Most fields here are not set by
 * InitViewModels; defaultPopup is the one field created together with the object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using MilaBex;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Windows;
using System.Windows;
using SyvaDex.Windows;

namespace SyvaDex
{
    public sealed partial class NorenWindowObjects
    {
        /// <summary>
        /// Set by InitViewModels, which also hands this same instance to App.MainWindow.
        /// </summary>
        public MainWindow mainWindow;
        public LoginWindow loginWindow;
        public LoginExtAuth loginExtAuth;
        public LoginPage loginPage;
        public LoginChkList loginChkList;
        public DisclaimerWebpage disclaimerWebpage;
        public LoginPrefPage loginPrefPage;
        public PassWordResetPage passWordResetPage;

        /// <summary>
        /// The default-symbols page while it is open (null otherwise); the default symbols are not
        /// asked for again while it shows them (NorenUFTHandler.OnUpdateSettings).
        /// </summary>
        public SyreVex.UFT_Page DefaultPopupPage;
        public ForgotPasswordPage forgotPasswordPage;
        /// <summary>
        /// Of the order entry fields, InitViewModels builds orderEntryWindow, orderEntry,
        /// sorOrderEntry, coverOrderEntry, bracketOrderEntry, triggerOrderEntryWin,
        /// blockOrderEntry, bluOrderEntry, bluDiscOrderEntry and algoIceBergOrderEntry once at
        /// start-up; the rest are not set there.
        /// </summary>
        public OrderEntryWindow orderEntryWindow;
        public OrderEntry orderEntry;
        public SorOrderEntry sorOrderEntry;
        public OFSOrderEntry ofsOrderEntry;
        public CoverOrderEntry coverOrderEntry;
        public BracketOrderEntry bracketOrderEntry;
        public BluOrderEntry bluOrderEntry;
        public TriggerOrderEntryWin triggerOrderEntryWin;
        public BlockOrderEntry blockOrderEntry;
        public RedSetLimitsWindow redSetLimitsWindow;
        public OrderHistoryWindow orderHistoryWindow;
        public PositionsTree positionsTree;
        public ScripProperties scripProperties;
        public ScripPivotsWin scripPivotsWin;
        public UI_Settings uiSettings;
        /// <summary>
        /// Unlike uftPopup below, this is created together with the object, so it can be used
        /// before InitViewModels runs.
        /// </summary>
        public SyvaDex.Windows.UFT_Popup defaultPopup = new SyvaDex.Windows.UFT_Popup();
        public PopupAlerts popupAlerts;
        /// <summary>
        /// Static, so one logger is shared by every instance; NotificationWinViewModel reaches it
        /// with ?., so it may still be null when used.
        /// </summary>
        public static UFT_Logger logger;
        public FloatLogWindow floatLogWindow;
        public WebLinksWin webLinksWin;
        public UnlockUFT unlockUFT;
        public SyvaDex.Windows.UFT_Popup uftPopup;
        public BasketOrderWindow basketOrderWindow;
        public BlockBasketOrderWin blockBasketOrderWin;
        public MultiLegOrderEntry multiLegOrderEntry;
        public ReportGeneratorWindow reportGeneratorWindow;
        public ExclusionList exclusionList;
        public PayOffGraph payOffGraph;
        public AutoSquareOff autoSquareOff;
        public CreateSLOrderEntry createSLOrderEntry;
        public AssignBasket assignBasket;
        public ScripBasketWindow scripBasketWindow;
        public PositionAlerts positionAlerts;
        public PositionAlertInterop positionAlertInterop;
        public ReGenerateOrders reGenerateOrders;
        public PositionConversion positionConversion;
        public MultiProductConversion multiProductConversion;
        public AboutUFT aboutUFT;
        public DebugConsole debugConsole;
        public UserProfileWin userProfileWin;
        public ChangePasswordWin changePasswordWin;
        public Diagnostics diagnostics;
        /// <summary>
        /// Set, together with bluCreateLine, bluCreateSubLineWindow, bluCreateIOIWindow and
        /// acceptRejectWindow, only by the second segment check in InitViewModels; without that
        /// segment InitViewModels leaves them unset.
        /// </summary>
        public BluCreateBaksetWindow bluCreateBasketWindow;
        public AcceptRejectWindow acceptRejectWindow;
        public BluCreateLine bluCreateLine;
        public BluCreateSubLineWindow bluCreateSubLineWindow;
        public BluLineUnderlineWin bluLineUnderlineWin;
        public CustomColumn customColumn;
        public SecureUrlLancher secureUrlLauncher;
        public CustomizeColors customizeColors;
        public PropertyColumnChooser propertyColumnChooser;
        public RoleManagerWindow roleManagerWindow;
        public DealerDetails dealerDetails;
        public AccountDetails accountDetails;
        public InvestorDetailsWindow investorDetailsWindow;
        public AssignAccount assignAccount;
        public AssignScripGroupWin assignScripGroupWin;
        /// <summary>
        /// Created only when its own segment check in InitViewModels passes.
        /// </summary>
        public SpotRates spotRates;
        public BluCreateIOIWindow bluCreateIOIWindow;
        public ModifyAcceptRejectWin modifyAcceptRejectWin;
        public PosPayOffGraph posPayOffGraph;
        public TPinValidationwin tPinValidationWin;
        public CircuitLimitAlertWin circuitLimitAlertWin;
        public UploadPricePercWin uploadPricePercWin;
        public OptStraddlePayOff optStraddlePayOff;
        public UFT_MultiPopupWIn multiPopupWin;
        public CreateMagDefWin createMagDefWin;
        public ScannersWin scannersWin;
        public AlgoIceBergOrderEntry algoIceBergOrderEntry;
        public NewsWin newsWin;
        public NewsPopup newsPopup;
        public BluMultiModifyPrice bluMultiModifyPrice;
        public BluMultiApplyPriceWin bluMultiApplyPriceWin;
        public BluDiscOrderEntry bluDiscOrderEntry;
        

        public Dictionary<string, object> windowObjects = new Dictionary<string, object>();

        /// <summary>
        /// Must run after NorenStores.userData is loaded, because the segment checks read its
        /// EnabledSegSet; a null userData throws there after the main and order entry windows have
        /// already been built. Each call replaces every view model and window it sets with a new
        /// instance.
        /// </summary>
        public void InitViewModels()
        {
            // View models come first so that window constructors reading NorenStores find them
            // set; NotificationWin, for one, creates its own NotificationWinViewModel if this slot
            // is still null.
            NorenStores.mainWindowViewModel = new MainWindowViewModel();
            NorenStores.orderBookViewModel = new SyvaDex.UFT_Stores.OrderBookViewModel();
            NorenStores.cntOrderBookViewModel = new CNTOrderBookViewModel();
            NorenStores.cntTradeBookViewModel = new CNTTradeBookViewModel();
            NorenStores.multiLegOrderBookViewModel = new SyvaDex.UFT_Stores.MultiLegOrderBookViewModel();
            NorenStores.ofsOrderBookViewModel = new OFSOBViewModel();
            NorenStores.fillsBookViewModel = new SyvaDex.UFT_Stores.FillsBookViewModel();
            NorenStores.redProfilesViewModel = new RedProfilesViewModel();
            NorenStores.positionsViewModel = new SyvaDex.UFT_Stores.PositionsViewModel();
            NorenStores.redViewHoldingsViewModel = new REDViewHoldingsViewModel();
            NorenStores.orderEntryWindowViewModel = new OrderEntryWindowViewModel();
            NorenStores.orderEntryViewModel = new OrderEntryViewModel();
            NorenStores.sorOrdEntryViewModel = new SorOrdEntryViewModel();
            NorenStores.ofsOrdEntryViewModel = new OFSOrdEntryViewModel();
            NorenStores.coverOrderEntryViewModel = new CoverOrderEntryViewModel();
            NorenStores.bracketOrderEntryViewModel = new BracketOrderEntryViewModel();
            NorenStores.positionAlertsViewModel = new PositionAlertsViewModel();
            NorenStores.circuitLimitAlertViewModel = new CircuitLimitAlertViewModel();
            NorenStores.orderHistoryViewModel = new OrderHistoryViewModel();
            NorenStores.roleManagerViewModel = new RoleManagerViewModel();
            NorenStores.dlrNetPosViewModel = new SyvaDex.UFT_Stores.DlrNetPosViewModel();
            NorenStores.bluBookViewModel = new BluBookViewModel();
            NorenStores.lineBookViewModel = new LineBookViewModel();
            NorenStores.notificationWinViewModel = new NotificationWinViewModel();
            NorenStores.blockOrderEntryViewModel = new BlockOrderEntryViewModel();
            NorenStores.posAlertInteropViewModel = new PosAlertInteropViewModel();
            NorenStores.bluDiscOrderViewModel = new BluDiscOrderViewModel();

            NorenStores.triggerOrderBookViewModel = new TriggerOrderBookViewModel();
            NorenStores.triggerOrderReportViewModel = new TriggerOrderReportViewModel();
            NorenStores.algoIceBergViewModel = new AlgoIceBergViewModel();
            NorenStores.positionAnalyticsViewModel = new PositionAnalyticsViewModel();
            // The status bar, index bar and ticker bar controls are also kept in NorenStores, so
            // they exist before the main window is built.
            NorenStores.uftStatusBar = new SyvaDex.UFT_Windows.UFT_StatusBar();
            NorenStores.indxBarCtrl = new SyvaDex.UFT_Windows.IndxBarCtrl();
            NorenStores.traderTickerBar = new TraderTickerBar();
            NorenStores.snapQInstStore = new SnapQInstStore();

            mainWindow = new MainWindow();

            // The main window is created and registered before any order entry window below is
            // built.
            App.MainWindow = mainWindow;

            // These take Buy as their starting side; sorOrderEntry and bluOrderEntry take no side
            // argument.
            orderEntryWindow = new OrderEntryWindow(NorenConstants.TransType.Buy);
            orderEntry = new OrderEntry(NorenConstants.TransType.Buy);
            sorOrderEntry = new SorOrderEntry();
            coverOrderEntry = new CoverOrderEntry(NorenConstants.TransType.Buy);
            bracketOrderEntry = new BracketOrderEntry(NorenConstants.TransType.Buy);
            triggerOrderEntryWin = new TriggerOrderEntryWin(NorenConstants.TransType.Buy);
            blockOrderEntry = new BlockOrderEntry(NorenConstants.TransType.Buy);
            bluOrderEntry = new BluOrderEntry();
            bluDiscOrderEntry = new BluDiscOrderEntry(NorenConstants.TransType.Buy);
            algoIceBergOrderEntry = new AlgoIceBergOrderEntry(NorenConstants.TransType.Buy);
            // This view model is assigned after the order entry windows, so their constructors run
            // before this call sets it.
            NorenStores.mktWatchViewModel = new SyvaDex.UFT_Stores.MarketWatchViewModel(UFTConstants.abfd);

            // Each optional block below runs only when EnabledSegSet contains the value returned
            // for its code; a missing segment leaves that block's view model or windows unset by
            // this method.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184455858)))
            {
                NorenStores.thresholdAlertsViewModel = new ThresholdAlertsViewModel();
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456887)))
            {
                // The bluStore timers are initialised before the basket, line, sub-line, IOI and
                // accept/reject windows are built.
                NorenStores.bluStore.InitTimers();
                bluCreateBasketWindow = new BluCreateBaksetWindow();
                bluCreateLine = new BluCreateLine();
                bluCreateSubLineWindow = new BluCreateSubLineWindow();
                bluCreateIOIWindow = new BluCreateIOIWindow();
                acceptRejectWindow = new AcceptRejectWindow();
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451274)))
            {
                spotRates = new SpotRates();
            }

        }
    }
}
