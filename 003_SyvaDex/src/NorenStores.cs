/*
 * Acts as one process-wide registry of static references to API clients, data stores, helpers and
 * window view models, so any part of the app can reach a shared instance. Fields with initializers
 * are built when the class is first used, and the rest stay null until InitStores or other code
 * assigns them. InitUFTDb works out a working folder for each UID and client under the roaming
 * application-data path and creates its subfolders. The dispatcher wrappers run market-watch and
 * reconcile work on the UI thread. _reconcilePending holds a reconcile that was requested before
 * the request broker was ready, until the next market-watch load runs it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    internal static partial class NorenStores
    {
        #region NORENAPI
        public static MilaBex.NorenApiMain Noren_ApiMain;
        public static MilaBex.OrderBroker norenBroker;
        /// <summary>
        /// Built during type initialization, so it exists before InitStores runs.
        /// </summary>
        public static MilaBex.ReqBroker reqBroker = new MilaBex.ReqBroker();
        /// <summary>
        /// InitStores calls InitProBatch on this handler without creating it. It therefore has to
        /// be assigned before InitStores runs, or that call throws a NullReferenceException.
        /// </summary>
        public static NorenUFTHandler NorenUFT_Handler;
        public static UFTActions uftActions;
        public static UFTDb uftDbOps;
        /// <summary>
        /// Like every field here with an initializer, it is created once when the class is first
        /// touched and is shared by all users of this class.
        /// </summary>
        public static NewsHandlerData newsHandlerData = new NewsHandlerData();
        public static NorenUFTBluHandler NorenBlu_Handler;
        public static UFT_GCommands uft_GCommands;
        public static NorenBluApi.NorenBluApiMain bluApiMain;
        public static NewsApi.NewsApiMain newsApiMain;

        #endregion
        #region SYVADEX

        public static LoginHelper loginHelper;
        public static SettingsStore settingsStore = new SettingsStore();

        /// <summary>
        /// Has no initializer and is not created by InitStores, so it stays null until assigned.
        /// </summary>
        public static ObservableCollection<string> ErrorList { get; set; }
        public static ImageSource ErrorImage { get; set; }

        public static ReconcileHelper reconHelper;
        /// <summary>
        /// Built eagerly, so LoadMarketWatchOnThread can call LoadOpenPosition on it even before
        /// InitStores has run.
        /// </summary>
        public static UserData userData = new UserData();
        public static MarketWatchViewModel mktWatchViewModel;
        public static NorenWindowObjects NorenWindows = new NorenWindowObjects();

        /// <summary>
        /// The dispatcher wrappers below call MarketWatchStore.UpdateLTP on the type, not through
        /// this instance.
        /// </summary>
        public static MarketWatchStore marketWatchStore = new MarketWatchStore();
        public static RED_ProfilesStore redProfilesStore = new RED_ProfilesStore();
        public static RED_RulesStore redRulesStore = new RED_RulesStore();
        public static UFT_WorkSpace uftWorkSpace;

        /// <summary>
        /// InitStores builds clientsDb and orderClientsDb as two separate instances, each with an
        /// empty string argument, so changes to one do not show in the other.
        /// </summary>
        public static ClientsDb clientsDb;
        public static ClientsDb orderClientsDb;
        /// <summary>
        /// Like the client databases, the general and order-side scrip databases are separate
        /// instances.
        /// </summary>
        public static ScripsDb scripsDb;
        public static ScripsDb orderScripsDb;
        public static EntityStore entityStore;

        public static OrdersStore orderStore;
        public static TradesStore tradeStore;
        public static BluStore bluStore;
        public static BluActions bluActions;
        public static BluAlertStore bluAlertStore;
        public static BluIOIStore bluIOIStore;

        /// <summary>
        /// The CNT and OFS stores are created in InitStores together with the regular order and
        /// trade stores.
        /// </summary>
        public static CNTOrdersStore CNTOrderStore;
        public static CNTTradesStore CNTTradesStore;

        public static OFSOrdersStore OFSOrderStore;

        public static NewsStore newsStore;
        public static ThemeStore themeStore;
        public static NorenLinkStore norenLinkStore;
        public static FavScripStore favScripStore;
        #endregion
        /// <summary>
        /// InitStores does not create these; they stay null until assigned.
        /// </summary>
        public static SnapQInstStore snapQInstStore;
        public static AlgoQuickStore algoQuickStore;
        public static OptionStrategyStore optionStrategyStore;
        public static ObavvaStore obavvaStore;

        public static BluBatchProcessStore bluBatchStore;

        /// <summary>
        /// From here down to the bar controls, no field has an initializer. Each one is null until
        /// a window or other code assigns it, so a reader that runs before that point finds null.
        /// </summary>
        public static MainWindowViewModel mainWindowViewModel;
        #region ORDERBOOK_CENTRAL
        public static OrderBookViewModel orderBookViewModel;
        public static OFSOBViewModel ofsOrderBookViewModel;

        public static PluginsLoader pluginsLoader;
        #endregion
        public static OpenOrdBookViewModel openOrdBookViewModel;
        public static CompOrdBookViewModel compOrdBookViewModel;
        public static OFSOpenOrdBookViewModel ofsOpenOrdBookViewModel;
        public static OFSCompOrdBookViewModel ofsCompOrdBookViewModel;
        public static MLOpenOrdBookViewModel mlOpenOrdBookViewModel;
        public static MLCompOrdBookViewModel mlCompOrdBookViewModel;
        public static MultiLegOrderBookViewModel multiLegOrderBookViewModel;
        public static FillsBookViewModel fillsBookViewModel;
        /// <summary>
        /// Both fields have the type RedViewLimitsViewModel. They are separate slots and can hold
        /// different instances.
        /// </summary>
        public static RedViewLimitsViewModel redLimitsViewModel;
        public static RedViewLimitsViewModel redViewLimitsViewModel;
        public static DayAllocHistoryViewModel dayAllocHistoryViewModel;
        public static ObligationReportVM obligationReportVM;
        public static REDHoldingsViewModel redHoldingsViewModel;
        public static REDViewHoldingsViewModel redViewHoldingsViewModel;
        public static RedProfilesViewModel redProfilesViewModel;
        public static PositionsViewModel positionsViewModel;
        public static MakerWinViewModel makerWinViewModel;
        public static CheckerWinViewModel checkerWinViewModel;
        public static PositionsTreeViewModel positionsTreeViewModel;
        public static ProductConversionBookViewModel productConversionBookViewModel;
        public static OrderEntryWindowViewModel orderEntryWindowViewModel;
        public static BluOrderEntryViewModel bluOrderEntryViewModel;
        public static OrderEntryViewModel orderEntryViewModel;
        public static SorOrdEntryViewModel sorOrdEntryViewModel;
        public static OFSOrdEntryViewModel ofsOrdEntryViewModel;
        public static CoverOrderEntryViewModel coverOrderEntryViewModel;
        public static BracketOrderEntryViewModel bracketOrderEntryViewModel;
        public static BlockOrderEntryViewModel blockOrderEntryViewModel;
        public static OrderHistoryViewModel orderHistoryViewModel;
        public static ScripPropertiesViewModel scripPropertiesViewModel;
        public static ScripPivotsViewModel scripPivotsViewModel;
        public static NSLBReportWindowViewModel nslbReportWindowViewModel;
        public static BasketOrderViewModel basketOrderViewModel;
        public static BlockBasketOrderViewModel blockBasketOrderViewModel;
        public static ImmediateSliceOrdViewModel immediateSliceOrdViewModel;
        public static MultiLegOrderEntryViewModel multiLegOrderEntryViewModel;
        public static ReportGenViewModel reportGenViewModel;
        public static ExclusionListViewModel exclusionListViewModel;
        public static AutoSquareOffViewModel autoSquareOffViewModel;
        public static CreateSLViewModel createSLViewModel;
        public static AssignBasketViewModel assignBasketViewModel;
        public static ScripBasketViewModel scripBasketViewModel;
        public static RedBlockWindowViewModel redBlockWindowViewModel;
        public static PositionAlertsViewModel positionAlertsViewModel;
        public static ReGenerateOrdersViewModel reGenerateOrdersViewModel;
        public static PositionConversionViewModel positionConversionViewModel;
        public static MultiProductViewModel multiProductViewModel;
        public static BluCreateBasketViewModel bluCreateBasketViewModel;
        public static BluCreateLineViewModel bluCreateLineViewModel;
        public static BluCreateSublineViewModel bluCreateSublineViewModel;
        public static AcceptRejectViewModel acceptRejectViewModel;
        public static OpenBluBookViewModel openBluBookViewModel;
        public static CloseBluBookViewModel closeBluBookViewModel;
        public static BluBookViewModel bluBookViewModel;
        public static OpenLineBookViewModel openLineBookViewModel;
        public static CloseLineBookViewModel closeLineBookViewModel;
        public static LineBookViewModel lineBookViewModel;
        public static BluManualFillViewModel bluManualFillViewModel;
        public static BluAnyManualFillViewModel bluAnyManualFillViewModel;
        public static RoleManagerViewModel roleManagerViewModel;
        public static UserProfileViewModel userProfileViewModel;
        public static EntityManagerViewModel entityManagerViewModel;
        public static DealerDetailsViewModel dealerDetailsViewModel;
        public static AccountDetailsViewModel accountDetailsViewModel;
        public static InvestorDetailsViewModel investorDetailsViewModel;
        /// <summary>
        /// This is a second slot of the same type as bluOrderEntryViewModel, so two instances can
        /// be held at once.
        /// </summary>
        public static BluOrderEntryViewModel bluOrderEntryViewModel2;
        public static SpotRatesViewModel spotRatesViewModel;
        public static DlrNetPosViewModel dlrNetPosViewModel;
        public static MasterPosViewModel masterPosViewModel;
        public static AUMarketWatchViewModel auMarketWatchViewModel;
        public static BluCreateIOIViewModel bluCreateIOIViewModel;
        public static IOIBookViewModel ioiBookViewModel;
        public static TopNViewModel topNViewModel;
        public static SpanCalcViewModel spanCalcViewModel;
        public static AssignAccountViewModel assignAccountViewModel;
        public static IndexWatchViewModel indexWatchViewModel;
        public static OnlineUserViewModel onlineUserViewModel;
        public static NorenTargetSubIdViewModel norenTargetSubIdViewModel;
        public static UserOperationViewModel userOperationViewModel;
        public static AccDetailsListVM accDetailsListVM;
        public static WatchGrpWinViewModel watchGrpWinViewModel;
        public static ScripGroupViewModel scripGroupViewModel;
        public static AssignScripGroupViewModel assignScripGroupViewModel;
        public static ScpHoldingsViewModel scpHoldingsViewModel;
        public static BrokerLevelViewModel brokerLevelViewModel;
        public static NotificationWinViewModel notificationWinViewModel;
        public static AddHoldingsViewModel addHoldingsViewModel;
        public static AddNonPOAHoldingsViewModel addNonPOAHoldingsViewModel;
        public static AddT1HoldingsViewModel addT1HoldingsViewModel;
        public static OrderLinkViewModel orderLinkViewModel;
        public static TriggerOrderaEntryViewModel triggerOrderEntryViewModel;
        public static ReassignBluViewModel reassignBluViewModel;
        public static OBModifyPriceViewModel obModifyPriceViewModel;
        public static BluSpreadViewModel bluSpreadViewModel;
        public static BluLineUnderlineViewModel bluLineUnderlineViewModel;
        public static BluAggrFillsViewModel bluAggrFillsViewModel;
        public static AggrFillsAccModifyViewModel aggrFillsAccModifyViewModel;
        public static BluColorCustViewModel bluColorCustViewModel;
        public static BluDiscOrderViewModel bluDiscOrderViewModel;
        public static AlgoIceBergViewModel algoIceBergViewModel;
        public static AlgoOrderBookViewModel algoOrderBookViewModel;
        public static OptionStraddleViewModel optionStraddleViewModel;
        public static BluUnderlinesViewModel bluUnderlinesViewModel;
        public static BluViewOnlyUndOrdViewModel bluViewOnlyUndOrdViewModel;
        public static PositionAnalyticsViewModel positionAnalyticsViewModel;
        public static CNTOrderBookViewModel cntOrderBookViewModel;
        public static CNTOpenOrdBookViewModel cntOpenOrdBookViewModel;
        public static CNTCompOrdBookViewModel cntCompOrdBookViewModel;
        public static CNTTradeBookViewModel cntTradeBookViewModel;
        public static ScripAlertViewModel scripAlertViewModel;
        public static BluScripAlertVM bluScripAlertVM;
        public static ScripAlertReportModel scripAlertReportModel;
        public static BluAlertReportVM bluAlertReportVM;
        public static TriggerOrderBookViewModel triggerOrderBookViewModel;
        public static TriggerOrderReportViewModel triggerOrderReportViewModel;
        public static NewsViewModel newsViewModel;
        public static NewsPopViewModel newsPopViewModel;
        public static CreateMagDefViewModel createMagDefViewModel;
        public static CreateMagBasketViewModel createMagBasketViewModel;
        public static ModifyAcceptRejectViewModel modifyAcceptRejectViewModel;
        public static BluMultiModifyPriceViewModel bluMultiModifyPriceViewModel;
        public static BluMultiApplyPriceViewModel bluMultiApplyPriceViewModel;
        public static UploadPriceViewModel uploadPriceViewModel;
        public static BluApplyClientTransTypeViewModel bluApplyClientTransTypeViewModel;
        public static BluMultiplierFactorViewModel bluMultiplierFactorViewModel;
        public static GreekNeutralizerViewModel greekNeutralizerViewModel;
        public static GreekAddPositionViewModel greekAddPositionViewModel;
        public static GreekPayOffViewModel greekPayOffViewModel;
        public static GreekSumPayOffViewModel greekSumPayOffViewModel;
        public static GreekVolSmileViewModel greekVolSmileViewModel;
        public static BluSummaryViewModel bluSummaryViewModel;
        public static BluUploadViewModel bluUploadViewModel;
        public static PosPayOffGraphViewModel posPayOffGraphViewModel;
        public static FillsModifyAccoutViewModel fillsModifyAccountViewModel;
        public static ModifyFillsReportViewModel modifyFillsReportViewModel;
        public static TPinValidateViewModel tPinValidateViewModel;
        public static _20DepthViewModel depth20ViewModel;
        public static TraderTickerBarViewModel traderTickerBarViewModel;
        public static ScannersViewModel scannersViewModel;
        public static PosAlertInteropViewModel posAlertInteropViewModel;
        public static OptionStraddlePayOffViewModel optionStraddlePayOffViewModel;
        public static CircuitLimitAlertViewModel circuitLimitAlertViewModel;
        public static ThresholdAlertsViewModel thresholdAlertsViewModel;
        public static UFT_StatusBar uftStatusBar;
        public static IndxBarCtrl indxBarCtrl;
        public static TraderTickerBar traderTickerBar;

        /// <summary>
        /// Unlike the view models above, these are created at type initialization, so they are
        /// never null unless reassigned.
        /// </summary>
        public static LogsViewModel logsViewModel = new LogsViewModel();
        public static StatusBarViewModel statusBarViewModel = new StatusBarViewModel();
        public static ActivateClientViewModel activateClientViewModel = new ActivateClientViewModel();
        public static OrderAuthViewModel orderAuthViewModel = new OrderAuthViewModel();

        public static LoginWindowViewModel loginWindowViewModel = new LoginWindowViewModel();
        public static MessageTypeViewModel messageTypeViewModel = new MessageTypeViewModel();

        // Currency symbol
        private static System.Globalization.RegionInfo regionInfo = new System.Globalization.RegionInfo(
            "en-IN");
        /// <summary>
        /// Static initializers run in declaration order, so regionInfo is built before this line
        /// reads it. Moving this line above it would make the type initializer fail on a null
        /// reference. For the en-IN region the symbol is the rupee sign.
        /// </summary>
        public static string currencySymbol = regionInfo.CurrencySymbol;

        /// <summary>
        /// Starts as None until another part of the app updates it.
        /// </summary>
        public static MilaBex.NorenConstants.AppStatus AppStatus = MilaBex.NorenConstants.AppStatus.None;

        public static object frozenHelper = null;
        /// <summary>
        /// Set when a reconcile is requested while the request broker is not ready. It is read and
        /// cleared only inside dispatcher callbacks, so it is touched on the UI thread.
        /// </summary>
        static bool _reconcilePending = false;

        public static Dictionary<string, BarButtonItem> barButtonItems = new Dictionary<string, BarButtonItem>();

        public static int _counter = 0;
        /// <summary>
        /// Resolves the working folder for v and creates it, plus its JSON, transaction-file and
        /// output subfolders, if they are missing. The three subfolder paths are plain
        /// concatenations that depend on uftWrkDir ending in a backslash, which GetClientFolder
        /// supplies. When the working folder is empty, the method returns before touching the disk
        /// or setting the other paths.
        /// </summary>
        internal static void InitUFTDb(string v)
        {
            UFTConstants.uftWrkDir = GetClientFolder(v);
            if (string.IsNullOrEmpty(UFTConstants.uftWrkDir)) { return; }

            UFTConstants.uftJsonDir = UFTConstants.uftWrkDir + UFTConstants.dirMap + "JSON";
            UFTConstants.uftTranDir = UFTConstants.uftWrkDir + UFTConstants.dirOrd + "TRANSFILES";
            UFTConstants.uftOutDir = UFTConstants.uftWrkDir + UFTConstants.dirOut + "OUTPUT";

            // CreateDirectory also builds missing parent folders and does nothing for a folder
            // that already exists; the Exists checks only skip the call.
            if (!System.IO.Directory.Exists(UFTConstants.uftWrkDir))
            {
                System.IO.Directory.CreateDirectory(UFTConstants.uftWrkDir);
            }

            if (!System.IO.Directory.Exists(UFTConstants.uftJsonDir))
            {
                System.IO.Directory.CreateDirectory(UFTConstants.uftJsonDir);
            }

            if (!System.IO.Directory.Exists(UFTConstants.uftTranDir))
            {
                System.IO.Directory.CreateDirectory(UFTConstants.uftTranDir);
            }

            if (!System.IO.Directory.Exists(UFTConstants.uftOutDir))
            {
                System.IO.Directory.CreateDirectory(UFTConstants.uftOutDir);
            }
        }

        public static string GetClientFolder(string v)
        {
            string cFolder = string.Empty;
            string cFolder2 = string.Empty;

            cFolder = UFTConfig.GetConfigValue("UFT_UID");
            cFolder2 = UFTConfig.GetConfigValue("UFT_CLIENT_ID");

            string[] newFolder = cFolder.Split(',');
            if (newFolder == null || newFolder.Length == 0)
                return String.Empty;
            cFolder = newFolder[0];
            cFolder = cFolder.Replace("@URL-", String.Empty);
            cFolder = cFolder.Replace("https://", String.Empty);
            // Every character other than a letter, digit, space or hyphen becomes an underscore,
            // so the pieces are usable in a folder name.
            cFolder = System.Text.RegularExpressions.Regex.Replace(cFolder, "[^a-zA-Z0-9 -]", "_");
            cFolder2 = System.Text.RegularExpressions.Regex.Replace(cFolder2, "[^a-zA-Z0-9 -]", "_");

            var folderPrefix = $@"{System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)}\{UFTConstants.APP_NAME}\{cFolder}";
            // oldPath is the layout without the client ID. It is used only to find an existing
            // folder to carry over.
            string oldPath = string.Format($"{folderPrefix}_{v}");
            string newPath = string.Format($"{folderPrefix}_{cFolder2}_{v}");

            // Renames an old-layout folder to the new name only when the new folder does not exist
            // yet. When both folders exist, the old one is left alone and the new one is used.
            if (!System.IO.Directory.Exists(newPath) && System.IO.Directory.Exists(oldPath))
            {
                System.IO.Directory.Move(oldPath, newPath);
            }

            // The trailing backslash lets callers append subfolder names directly.
            return newPath + @"\";
        }


        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has run the whole block. The order
        /// is: LTP update, pending feed scrips, open positions, then any deferred reconcile.
        /// </summary>
        public static void LoadMarketWatchOnThread()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MarketWatchStore.UpdateLTP();
                FeedScripWatcher.AddPendingFeedScrips();
                userData.LoadOpenPosition();
                if (_reconcilePending)
                {
                    // The flag is cleared before StartReconcile, so an exception from the
                    // reconcile does not leave it set for the next load.
                    _reconcilePending = false;
                    reconHelper.StartReconcile();
                }                
            });
        }

        /// <summary>
        /// Starts a reconcile at once if the request broker reports ready. Otherwise it records the
        /// request in _reconcilePending so the next LoadMarketWatchOnThread runs it. Each call
        /// first clears any older pending request, and reconHelper must already exist, so
        /// InitStores has to have run.
        /// </summary>
        public static void StartDelistedFeedWatcher()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                _reconcilePending = false;
                if (MilaBex.NorenUtils.GetReqBrokerStatus() == false)
                {
                    _reconcilePending = true;
                    return;
                }
                reconHelper.StartReconcile();
            });
        }

        /// <summary>
        /// Runs only the feed-scrip step on the UI thread and waits for it to finish.
        /// </summary>
        public static void StartMktWatchDelistedFeed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                FeedScripWatcher.AddPendingFeedScrips();
            });
        }
        /// <summary>
        /// Runs only the LTP refresh on the UI thread and waits for it to finish.
        /// </summary>
        public static void UpdateLTPInMktWatch()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MarketWatchStore.UpdateLTP();
            });
        }

        /// <summary>
        /// Creates the helpers and stores in one pass and replaces any existing instances if it is
        /// called again. It does not create the API clients, ErrorList, the view models, or some
        /// stores such as snapQInstStore. It ends by calling NorenUFT_Handler.InitProBatch, so that
        /// handler must already be set.
        /// </summary>
        public static void InitStores()
        {
            uftActions = new UFTActions();
            uftDbOps = new UFTDb();
            NorenBlu_Handler = new NorenUFTBluHandler();
            uft_GCommands = new UFT_GCommands();
            loginHelper = new LoginHelper();
            reconHelper = new ReconcileHelper();
            uftWorkSpace = new UFT_WorkSpace();
            // All four databases get an empty string argument and are built as independent
            // objects.
            clientsDb = new ClientsDb(string.Empty);
            orderClientsDb = new ClientsDb(string.Empty);
            scripsDb = new ScripsDb(string.Empty);
            orderScripsDb = new ScripsDb(string.Empty);
            entityStore = new EntityStore();
            orderStore = new OrdersStore();
            // The open and completed order books' rows reach their grids on this timer's ticks.
            orderStore.PageLoaded();
            tradeStore = new TradesStore();
            // The trade book's rows reach its grid on this timer's ticks (TradesList.Update).
            tradeStore.StartRefreshTimer();
            bluStore = new BluStore();
            bluActions = new BluActions();
            bluIOIStore = new BluIOIStore();
            CNTOrderStore = new CNTOrdersStore();
            CNTTradesStore = new CNTTradesStore();
            OFSOrderStore = new OFSOrdersStore();
            themeStore = new ThemeStore();
            newsStore = new NewsStore();
            norenLinkStore = new NorenLinkStore();
            favScripStore = new FavScripStore();
            algoQuickStore = new AlgoQuickStore();
            optionStrategyStore = new OptionStrategyStore();
            obavvaStore = new ObavvaStore();
            bluAlertStore = new BluAlertStore();
            bluBatchStore = new BluBatchProcessStore();
            // Runs last, after every store here exists, and needs NorenUFT_Handler to be non-null.
            NorenUFT_Handler.InitProBatch();
        }
    }
}
