namespace MutualFundPlugin
{
    /// <summary>
    /// Process-wide shared state. The API references are null until assigned, and every handler
    /// reads them from here.
    /// </summary>
    public static class MutualFundStores
    {
        public static bool bOrderBookInitialized { get; set; } = false;

        public static SyreVex.IOrderApi OrderApi;
        public static SyreVex.INorenApi NorenApi;
        public static SyreVex.IReqApi ReqApi;
        public static SyreVex.IUFTActions uftactions;
        public static SyreVex.IUFTDb uftdb;

        /// <summary>
        /// The windows and the order store are made together on first use (see Ui), so they are
        /// single instances shared across the plug-in.
        /// </summary>
        public static MutualFundSearchWin mfsearchwin => Ui.mfsearchwin;
        public static MFHoldingsWIn mfHoldings => Ui.mfHoldings;
        public static MFPurchaseOE MforderEntrywin { get => Ui.MforderEntrywin; set => Ui.MforderEntrywin = value; }
        public static MFOrderBook MfOrderBookMain => Ui.MfOrderBookMain;
        public static OrderStore orderstore => Ui.orderstore;
        /// <summary>
        /// Set elsewhere to record whether the order-update subscription succeeded.
        /// </summary>
        public static bool bOrderSubSuccess = false;
        public static ScripStore scripstore = new ScripStore();
        public static EntityStore entitystore = new EntityStore();

        public static MarketWatchStore _groups = new MarketWatchStore();

        public static MFOrderEntryViewModel _viewMForderentry;
        public static ViewMFSipOrderEntry _viewSiporderentry;
        public static ViewMFOrderBookMain viewmforderbook;
        public static MFHoldingsViewModel viewMfHoldings;
        public static ViewMFOrderNormalBook _viewNormalOb;
        public static ViewMFOrderSipBook _viewSipOb;

        public static MFSipOrderEntryWin _winSipOE;
        public static MFSearchWinViewModel _viewMFSearchWin;

        public static MFRedeemOEViewModel _viewMFRedeementry;
        public static MFRedeemOEWin _winRedeemOE;

        public static MFGroupWinViewModel _viewmfGroup;
        public static MFwatchGroupWin mfgroupwin => Ui.mfgroupwin;
        public static bool bGroupWinInitializeSuccess = false;

        public static AddMandateIdWindow _winAddMandate;
        public static AddMandateIdViewModel _viewMandateId;

        /// <summary>
        /// The windows and the order store (its timer) are WPF objects: they are all made together
        /// when the first of them is used (an entry's field, on the host's UI thread), not when the
        /// API references above are first set or read.
        /// </summary>
        static class Ui
        {
            internal static MutualFundSearchWin mfsearchwin = new MutualFundSearchWin();
            internal static MFHoldingsWIn mfHoldings = new MFHoldingsWIn();
            internal static MFPurchaseOE MforderEntrywin = new MFPurchaseOE();
            internal static MFOrderBook MfOrderBookMain = new MFOrderBook();
            internal static OrderStore orderstore = new OrderStore();
            internal static MFwatchGroupWin mfgroupwin = new MFwatchGroupWin();
        }

    }
}
