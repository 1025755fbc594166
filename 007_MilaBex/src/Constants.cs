namespace MilaBex
{
    /// <summary>
    /// Terminal constants the screens name on MilaBex.Constants: key separators, the exchanges
    /// a derivative segment pairs with, BLU basket/line codes, plug-in commands and message
    /// texts. Codes whose text nothing else fixes are their own name. (SyreVex has a Constants
    /// of its own for the plug-ins: a file that imports both names this one by alias.)
    /// </summary>
    public static class Constants
    {
        #region Separators and keys

        /// <summary>exchange + EXCHANGE_DELIMITER + token: a scrip's key ("NSE|22").</summary>
        public const string EXCHANGE_DELIMITER = "|";
        /// <summary>exchange + AtTheRateSymPrepare + token: the feed watcher's key ("NSE@22").</summary>
        public const string AtTheRateSymPrepare = "@";
        public const string DELIMIT_UNDSCORE = "_";
        public const string DELIMITER_Vertical = "|";
        public const string DELIMITER_Hashstar = "#*";
        public const string TIME_FORMAT = "HH:mm:ss";

        // Echo tags / sources of requests, so their replies can be told apart.
        public const string TERMINAL_MOD_MODULE_ID = nameof(TERMINAL_MOD_MODULE_ID);
        public const string MktWatch = nameof(MktWatch);
        public const string CompleteHashKey = nameof(CompleteHashKey);
        public const string FREESLOT_TIMER_ID_STR = nameof(FREESLOT_TIMER_ID_STR);

        #endregion

        #region Exchanges: the cash exchange of each derivative segment

        public const string NFO_CashExch = "NSE";
        public const string NFO_DerExch_GRP1 = "NFO";
        public const string NFO_DerExch_GRP2 = "NFO";
        public const string CDS_Cash_Exch = "NSE";
        public const string CDS_DerExch = "CDS";
        public const string BSX_Cash = "BSE";
        public const string BSX_FNO = "BFO";
        public const string MCX_Cash_Exch = "MCX";
        public const string MCX_DerExch = "MCX";
        public const string CASH_STR = "NSE";

        // Product codes.
        public const string sRG = "RG";
        public const string sBK = "BK";

        #endregion

        #region BLU baskets and lines

        // BasketLogic / OrdSrc / PriceType / status codes of the BLU books.
        public const string ALGOBSKT_STR = "ALGOBSKT";
        public const string ALGOLINE_STR = "ALGOLINE";
        public const string ALGOSUBLINE_STR = "ALGOSUBLINE";
        public const string MANUALBSKT_STR = "MANUALBSKT";
        public const string UI_STR = "UI";
        public const string NEW_STR = "NEW";
        public const string OLD_STR = "OLD";
        public const string BASKET_ASSIGN_STR = nameof(BASKET_ASSIGN_STR);
        public const string suPVWAP = "VWAP";
        public const string suPTWAP = "TWAP";
        public const string PENDING_ASSIGN_ST = "PENDING_ASSIGN";
        public const string LINE_MANUAL_STR = "MANUAL";
        public const string LINE_ALGO_STR = "ALGO";
        public const string BLU_ALERT_STR = "BLU_ALERT";
        /// <summary>Column the line book filters on to show lines only, and the value it shows.</summary>
        public const string LINE_FILTER_COLUMN = "BasketLogic";
        public const string LINE_ONLY_FILTER_STR = "LINE";
        /// <summary>PriceType of the algo lines under a line (hidden by the line book's filter).</summary>
        public const string ALGO_UNDERLINE_STR = nameof(ALGO_UNDERLINE_STR);

        // Commands the line book sends to the plug-ins.
        public const string BOOKREASSIGNALGOCOMMAND = nameof(BOOKREASSIGNALGOCOMMAND);
        public const string BOOKCUSTBASKETGROUPCOMMAND = nameof(BOOKCUSTBASKETGROUPCOMMAND);
        public const string BOOKREASSIGNLINESCOMMAND = nameof(BOOKREASSIGNLINESCOMMAND);
        public const string BOOKVWAPSTATISTICSCOMMAND = nameof(BOOKVWAPSTATISTICSCOMMAND);

        #endregion

        #region Texts

        public const string INFORMATION = "Information";
        public const string _STATUS = "Status";
        public const string BASKET_STR = "Basket ";
        public const string Message_Buy = "Buy";
        public const string ORDER_BUY_TITILE = "Buy Order";
        public const string ORDER_SELL_TITILE = "Sell Order";
        public const string NOQTY_TO_SQUARE_TITILE = "Square Off";
        public const string NOQTY_TO_SQUARE_MSG = "No quantity to square off.";
        public const string SQUARE_OFF_ERROR_MSG = "The position could not be squared off.";
        public const string NOPOSITION_SQROF_MSG = "No position to square off.";
        public const string ClosedPos = "The position is closed.";
        public const string SELECT_ORDER_ERROR_MSG = "Select an order.";
        /// <summary>{0}: the product.</summary>
        public const string INTRADAE_BO_CO_SQROF_MSG_FORMAT = "{0} positions (bracket and cover orders) are squared off by their own orders.";

        #endregion
    }

    /// <summary>Column names (field names) of the order books' grids.</summary>
    public static class CN
    {
        public const string FieldName_StatusMessage = "StatusMessage";
    }
}
