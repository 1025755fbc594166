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
        /// The windows and stores are created when this class is first used, so they are single
        /// instances shared across the plug-in.
        /// </summary>
        public static MutualFundSearchWin mfsearchwin = new MutualFundSearchWin();
        public static MFHoldingsWIn mfHoldings = new MFHoldingsWIn();
        public static MFPurchaseOE MforderEntrywin = new MFPurchaseOE();
        public static MFOrderBook MfOrderBookMain = new MFOrderBook();
        public static OrderStore orderstore = new OrderStore();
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
        public static MFwatchGroupWin mfgroupwin = new MFwatchGroupWin();
        public static bool bGroupWinInitializeSuccess = false;

        public static AddMandateIdWindow _winAddMandate;
        public static AddMandateIdViewModel _viewMandateId;

    }
}
