namespace MilaBex
{
    /// <summary>
    /// Constants that the terminal's screens name on NorenConstants (older builds kept them
    /// here): order field codes as the order messages and the books carry them, texts of the
    /// manual-fill and scanner screens, and property names the VWAP rows raise. Codes whose text
    /// nothing else fixes are their own name, as UFTConstants does.
    /// </summary>
    public static partial class NorenConstants
    {
        #region Sides, price types, order fields

        // Side as the books show it (UFT_Convertor.GetUITransType) and as the messages carry it.
        public const string ON_BUY = "BUY";
        public const string ON_SELL = "SELL";
        public const string TransactionTypeBuy = "BUY";
        public const string TransactionTypeSell = "SELL";
        public const string BuyText = "BUY";
        public const string OrderActionTypeBuy = "B";
        public const string OrderActionTypeSell = "S";
        public const string ReqParm_TransType_B = "B";
        public const string ReqParm_TransType_S = "S";
        public const string OMS_MSG_TRANSACTION_TYPE_BUY = "B";
        public const string OMS_MSG_TRANSACTION_TYPE_SELL = "S";

        // Price types as the order messages carry them.
        public const string ON_LIMITORDER = "LMT";
        public const string ON_MktOrder = "MKT";
        public const string PriceTypeLimit = "LMT";
        public const string PriceTypeMarket = "MKT";
        public const string PriceTypeStoploss = "SL-LMT";
        public const string PriceTypeMITMarket = "SL-MKT";
        public const string LimitPrice = "LMT";
        // Price types of BLU lines that follow the market (last traded price, the opposite side's
        // price, a watched price) and of a spread fill.
        public const string ON_LTP = "LTP";
        public const string ON_LTPonOpposit = nameof(ON_LTPonOpposit);
        public const string ON_PriceWatch = nameof(ON_PriceWatch);
        public const string Spread = "SPREAD";

        public static class OmsPriceTypes
        {
            public const string SL_LMT = "SL-LMT";
            public const string SL_MKT = "SL-MKT";
        }

        /// <summary>Order types of the order-entry lists (the names are the list items).</summary>
        public enum PriceType
        {
            LIMIT, MKT, SL_LIMIT, SLM
        }

        /// <summary>
        /// Order types of the cover-order list (UFT_EntryOrderType): the user's order types as the
        /// server sends them (UserOrdTypes), which the list is checked against and the order carries.
        /// </summary>
        public static class OrderType
        {
            public const string LIMIT = PriceTypeLimit;
            public const string MARKET = PriceTypeMarket;
            public const string SL_LIMIT = OmsPriceTypes.SL_LMT;
            public const string SL_MARKET = OmsPriceTypes.SL_MKT;
        }

        public const string OrderDurationDAY = "DAY";
        public const string OrderDurationIOC = "IOC";
        public const string ON_Client = "CLIENT";
        public const string Equity = "EQ";
        public const string OMS_MSG_SEGMENT_SYMBOL = "EQ";
        public const string ON_0 = "0";
        public const string DefaultPrice = "0";
        public const string DefaultQty = "0";
        public const string DecimalSeparator = ".";
        /// <summary>What a number box holds when no valid number is entered (cleared).</summary>
        public const string _NUMBER_INVALID_STR = "";
        /// <summary>Separator of the parts of a key built from API fields ("acct|symbol|product").</summary>
        public const string NORENAPI_TOKEN_DELIMITER = "|";
        public const string UnknownExchCD = "";

        /// <summary>OrdSrc of the orders the terminal sends itself.</summary>
        public static class UsrOrdSourceTypes
        {
            public const string UFT_Trader = "UFT";
        }

        public static class OrderSources
        {
            public static class Enum
            {
                public const string NorenTrader = "UFT";
            }
        }

        // OrdSrc / BasketLogic codes of the BLU baskets the accept/reject screen tells apart.
        public const string OrderSource1 = nameof(OrderSource1);
        public const string OrderSource2 = nameof(OrderSource2);
        public const string OrderSource5 = nameof(OrderSource5);
        public const string OrderSource6 = nameof(OrderSource6);
        public const string OrderSource7 = nameof(OrderSource7);
        public const string BasketLogic1 = nameof(BasketLogic1);
        public const string BundleLogic1 = nameof(BundleLogic1);
        public const string BundleLogic2 = nameof(BundleLogic2);
        /// <summary>ReqStatus of the acknowledgement the accept/reject screen sends for a basket.</summary>
        public const string BasketOrderConfirmationAccepted = "ACCEPTED";
        public const string BasketOrderConfirmationRejected = "REJECTED";
        /// <summary>BasketOrderState of a basket still open.</summary>
        public const string OpenOrder = "OPEN";
        /// <summary>ExecutionMode of a manual fill: the line's priority.</summary>
        public const string BluLinePriority = nameof(BluLinePriority);
        // OrdSrc prefixes of basket and multi-leg orders.
        public const string PRODTYPE_BASK = "BASK";
        public const string PRODTYPE_MCF = "MCF";
        // SNO order types and their screen names.
        public const string SnoBracketName = "BO";
        public const string SnoBracketNameUI = "Bracket Order";
        public const string SnoSentinelName = "CO";
        public const string SnoSentinelNameUI = "Cover Order";

        #endregion

        #region Exchanges, products, instruments

        public const string ON_NSE = "NSE";
        public const string ON_BSE = "BSE";
        public const string EnabledExchangesAll = "ALL";
        public const string ALLSEGMENTS = "ALL";
        public const string UFT_EXCHANGE_NSE = "NSE";
        public const string UFT_EXCHANGE_BSE = "BSE";
        public const string UFT_EXCHANGE_MCX = "MCX";
        public const string STR_NSE_FULLFORM = "NSE";
        public const string EXCH_STR_NSE = "NSE";
        public const string EXCH_STR_BSE = "BSE";
        public static readonly string[] StrAllExchanges = { "NSE", "BSE", "NFO", "BFO", "CDS", "BCD", "MCX" };
        // NSE's derivative segments as the line books' exchange segments name them (futures and options,
        // currency, commodity), and the separator of the BLU store's basket#line#sub-line keys.
        public const string NSEFO = "NFO";
        public const string NSECD = "CDS";
        public const string NSECO = "NCO";
        public const string BluKeySeparator = "#";
        public static readonly string[] StrAllOrderTypes = { "LMT", "MKT", "SL-LMT", "SL-MKT" };
        // The privilege names of the dealer details, by privilege code - 1 (UserPrev: 1 Admin ... 5 Client, 6 Dealer),
        // as the window maps them both ways.
        public static readonly string[] StrUserPrivilege = { "Admin", "Region", "Branch", "Group", "Client", "Dealer" };

        public enum ExchSeg
        {
            BFO, MCX
        }

        public enum Exchange
        {
            NFO, CDS
        }

        public enum rmsexchanges
        {
            BCD
        }

        public enum ExchProd_Types
        {
            FUTURES, OPTIONCONTRACT
        }

        /// <summary>Products of the positions (All: every product).</summary>
        public enum OrdParam_Product
        {
            All, B, H, M
        }

        public enum OptionType
        {
            CE, PE
        }

        public enum Moneyness
        {
            ITM, ATM, OTM
        }

        // Strike choices of the option strategies.
        public const string STGStrike_Ness = "NEAREST";
        public const string STGStrike_ATM = "ATM";
        public const string STGStrike_ITM1 = "ITM1";
        public const string STGStrike_ITM2 = "ITM2";
        public const string STGStrike_OTM = "OTM";

        /// <summary>Entity type of the risk limits of a client (UC).</summary>
        public static class RedEntityType
        {
            public const string UC = nameof(UC);
        }

        public static class UserGroupRoles
        {
            public const string RMS = nameof(RMS);
        }

        public static class GlobalConstants
        {
            /// <summary>Separator of exchange and token in a quote's key ("NSE|22").</summary>
            public const string QuotesFromXTSSeparator = "|";
        }

        #endregion

        #region Message boxes and screen texts

        /// <summary>What UFT_Helper.ShowMessageBox returns for Yes/OK (1).</summary>
        public enum MsgboxResult
        {
            Yes_Ok = 1
        }

        public enum ResMessageBox
        {
            Yes = 1
        }

        public enum MessageBox_Btnclicked
        {
            Btn_Yes = 1
        }

        public enum MessageType
        {
            Error
        }

        public const string Error = "Error";
        /// <summary>Caption of the message shown for a reply the server refused (NorenUtils.CheckForErrCode).</summary>
        public const string SERVER_ERROR_MSG = "Server Error";
        public const string _OK = "OK";
        public const string NoData = "NO_DATA";
        public const string UFT_APP_DISPLAYNAME = "UFT";
        public const string ManualFillTitle = "Manual Fill";
        public const string QtyLabel = "Quantity";
        public const string SelectedItem = "Order Type";
        public const string QtyToFillOrderID = "Quantity to fill - Basket Order ID: ";
        public const string QtyToFillLineOrderID = "Quantity to fill - Line Order ID: ";
        public const string BasketOrderIDColon = "Basket Order ID: ";
        public const string LineOrderIDColon = " Line Order ID: ";
        public const string MsgAsBasketNumber = "Basket Number: ";
        public const string PriceNotMultipleOfTickSize = "Price is not a multiple of the tick size: ";
        public const string TickSizeEquals = ", tick size = ";
        public const string QtyToBeFilledCanNotBeGreaterThan = "Quantity to be filled cannot be greater than ";
        public const string EntPriceLessThanBlu = "Entered price cannot be greater than the basket price ";
        public const string EntPriceGreaterThanBlu = "Entered price cannot be less than the basket price ";
        public const string OEWin_LimitPriceNullOrZeroError = "Limit price cannot be empty or zero.";
        public const string OEWin_UserIdEmptyError = "User id cannot be empty.";
        public const string OEWin_OrderTypeEmptyError = "Order type cannot be empty.";
        public const string PROAccountIdCanNotBeEmpty = "PRO account id cannot be empty.";
        public const string ProductExchangeCanNotBeEmtpyError = "Product and exchange cannot be empty.";
        /// <summary>Error code of a news reply that found no news.</summary>
        public const string STR_NEWSNOTFOUND_ERRORCODE = nameof(STR_NEWSNOTFOUND_ERRORCODE);

        #endregion

        #region Roles, keys, config names

        public const string CreateManlFill = nameof(CreateManlFill);
        public const string ChartKey = "VWAP";
        public const string CONFIG = "Config";
        public const string UFT_ColumnKey_TIME = "Time";
        public const string UFT_ROLEKEY_NSCANNER = "Scanners";
        // Algo plug-in controls of a line: the form's controls and the separator of a line's own.
        public const string NC_FORMCONTROLS = "FORMCONTROLS";
        public const string NC_SIMPLESEP = "_";

        /// <summary>Config name and group under which the watch groups (their colours) are kept.</summary>
        public static class API_NAMES
        {
            public const string SaveGroupDetails = nameof(SaveGroupDetails);
        }

        public static class REQTYPE
        {
            public const string User = nameof(User);
        }

        #endregion

        #region Scanners (options of each scanner window, its caption and the request it sends)

        // Menu commands that open a scanner window (the window's action type).
        public const string UFT_COMMAND_SCANNER_NSE = nameof(UFT_COMMAND_SCANNER_NSE);
        public const string UFT_COMMAND_SCANNER_BSE = nameof(UFT_COMMAND_SCANNER_BSE);
        public const string UFT_COMMAND_SCANNER_MCX = nameof(UFT_COMMAND_SCANNER_MCX);
        public const string UFT_COMMAND_SCANNER_INDEX = nameof(UFT_COMMAND_SCANNER_INDEX);
        public const string UFT_COMMAND_SCANNER_CIRCUIT = nameof(UFT_COMMAND_SCANNER_CIRCUIT);
        public const string UFT_COMMAND_SCANNER_HOME = nameof(UFT_COMMAND_SCANNER_HOME);
        public const string UFT_COMMAND_SCANNER_PIVOT = nameof(UFT_COMMAND_SCANNER_PIVOT);
        public const string UFT_MENU_SCANNERSNSE = "Scanners - NSE";
        public const string UFT_MENU_SCANNERSBSE = "Scanners - BSE";
        public const string UFT_MENU_SCANNERSMCX = "Scanners - MCX";
        public const string UFT_MENU_INDEXSCANNERS = "Index Scanners";
        public const string UFT_MENU_CIRCUITSCANNERS = "Circuit Scanners";
        public const string UFT_MENU_HOMESCANNERS = "Real-time Scanners";
        public const string UFT_MENU_PIVOTSCANNERS = "Pivot Scanners";
        public const string UFT_OPTION_CONTENT_ANALYSIS = "Analysis";
        public const string UFT_OPTION_CONTENT_TOP_20 = "Top 20";
        public const string UFT_OPTION_CONTENT_MCXOI = "MCX OI";
        public const string UFT_OPTION_CONTENT_MCXVOL = "MCX Volume";
        public const string UFT_OPTION_CONTENT_BSEOI = "BSE OI";
        public const string UFT_OPTION_CONTENT_BSEVOL = "BSE Volume";
        public const string UFT_OPTION_CONTENT_INDEX_ANALYSIS = "Index Analysis";
        public const string UFT_OPTION_CONTENT_INDEX_TOP_20 = "Index Top 20";
        public const string UFT_OPTION_CONTENT_UPPER_CIRCUIT = "Upper Circuit";
        public const string UFT_OPTION_CONTENT_LOWER_CIRCUIT = "Lower Circuit";
        public const string UFT_OPTION_REALTIME_DATA = "Real-time Data";
        public const string UFT_OPTION_REALTIME_ADV_SR = "Advance S/R";
        public const string UFT_OPTION_REALTIME_ADV_SR_COEF = "Advance S/R Coefficient";
        public const string UFT_OPTION_REALTIME_ADV_SR_COEF_MORE = "Advance S/R Coefficient (more)";
        public const string UFT_OPTION_REALTIME_REL_MOMENTUM = "Relative Momentum";
        public const string UFT_OPTION_REALTIME_REL_MOMENTUM_NEG = "Relative Momentum (negative)";
        public const string UFT_OPTION_PIVOT_R3 = "R3";
        public const string UFT_OPTION_PIVOT_R2 = "R2";
        public const string UFT_OPTION_PIVOT_R1 = "R1";
        public const string UFT_OPTION_PIVOT_PP = "PP";
        public const string UFT_OPTION_PIVOT_S1 = "S1";
        public const string UFT_OPTION_PIVOT_S2 = "S2";
        public const string UFT_OPTION_PIVOT_S3 = "S3";
        public const string UFT_CMDSTR_GETANALYSIS = nameof(UFT_CMDSTR_GETANALYSIS);
        public const string UFT_CMDSTR_GETTOP20 = nameof(UFT_CMDSTR_GETTOP20);
        public const string UFT_CMDSTR_GETMCXOI = nameof(UFT_CMDSTR_GETMCXOI);
        public const string UFT_CMDSTR_GETMCXVOL = nameof(UFT_CMDSTR_GETMCXVOL);
        public const string UFT_CMDSTR_GETBSEOI = nameof(UFT_CMDSTR_GETBSEOI);
        public const string UFT_CMDSTR_GETBSEVOL = nameof(UFT_CMDSTR_GETBSEVOL);
        public const string UFT_CMDSTR_GETINDEXANALYSIS = nameof(UFT_CMDSTR_GETINDEXANALYSIS);
        public const string UFT_CMDSTR_GETINDEXTOP20 = nameof(UFT_CMDSTR_GETINDEXTOP20);
        public const string UFT_CMDSTR_GETUPPERCIRCUIT = nameof(UFT_CMDSTR_GETUPPERCIRCUIT);
        public const string UFT_CMDSTR_GETLOWERCIRCUIT = nameof(UFT_CMDSTR_GETLOWERCIRCUIT);
        public const string UFT_CMDSTR_GETREALTIMEDATA = nameof(UFT_CMDSTR_GETREALTIMEDATA);
        public const string UFT_CMDSTR_GETADVSR = nameof(UFT_CMDSTR_GETADVSR);
        public const string UFT_CMDSTR_GETADVSR_COEF = nameof(UFT_CMDSTR_GETADVSR_COEF);
        public const string UFT_CMDSTR_GETADVSR_COEF_MORE = nameof(UFT_CMDSTR_GETADVSR_COEF_MORE);
        public const string UFT_CMDSTR_GETREL_MOMENTUM = nameof(UFT_CMDSTR_GETREL_MOMENTUM);
        public const string UFT_CMDSTR_GETREL_MOMENTUM_NEG = nameof(UFT_CMDSTR_GETREL_MOMENTUM_NEG);
        public const string UFT_CMDSTR_GETPIVOT_R3 = nameof(UFT_CMDSTR_GETPIVOT_R3);
        public const string UFT_CMDSTR_GETPIVOT_R2 = nameof(UFT_CMDSTR_GETPIVOT_R2);
        public const string UFT_CMDSTR_GETPIVOT_R1 = nameof(UFT_CMDSTR_GETPIVOT_R1);
        public const string UFT_CMDSTR_GETPIVOT_PP = nameof(UFT_CMDSTR_GETPIVOT_PP);
        public const string UFT_CMDSTR_GETPIVOT_S1 = nameof(UFT_CMDSTR_GETPIVOT_S1);
        public const string UFT_CMDSTR_GETPIVOT_S2 = nameof(UFT_CMDSTR_GETPIVOT_S2);
        public const string UFT_CMDSTR_GETPIVOT_S3 = nameof(UFT_CMDSTR_GETPIVOT_S3);

        #endregion

        #region VWAP rows: the properties they raise and the price format

        public const string _Interval = "IntervalMinute";
        public const string _coi = "CumulativeOi";
        public const string _oi = "DifferentialOi";
        public const string _cv = "CumulativeVolume";
        public const string _v = "DifferentialVolume";
        public const string _VwapDate = "VwapDate";
        public const string _VWapTime = "VwapTime";
        public const string _l = "LowRate";
        public const string _h = "HighRate";
        public const string _c = "CloseRate";
        public const string _o = "OpenRate";
        public const string _VwapValue = "VwapValue";
        public const string _LowRateStr = "LowRateStr";
        public const string _HighRateStr = "HighRateStr";
        public const string _CloseRateStr = "CloseRateStr";
        public const string _OpenRateStr = "OpenRateStr";
        public const string _VwapValueStr = "VwapValueStr";
        public const string _VolumeStr = "VolumeStr";
        public const string _Token = "Token";
        public const string _ExchSeg = "ExchSeg";
        public const string _NorenNsecs = "NorenNsecs";
        // The BLU VWAP summary rows (SyvaDex.VWAPSummarItem): the properties they raise.
        public const string _DayStartToDayEnd = "DayStartToDayEnd";
        public const string _OrderEntryToDayEnd = "OrderEntryToDayEnd";
        public const string _ExecStartToDayEnd = "ExecStartToDayEnd";
        public const string _DayStartToExecEnd = "DayStartToExecEnd";
        public const string _OrderEntryToExecEnd = "OrderEntryToExecEnd";
        public const string _ExecStartToExecEnd = "ExecStartToExecEnd";
        public const string _VWAPPrice = "VWAPPrice";
        public const string _Requestid = "RequestId";
        public const string _scripinfo = "scripinfo";
        public const string _Timestamp = "Timestamp";
        /// <summary>_NumericPoints + decimals + _FixedPoint: a format with that many decimals ("{0:F2}").</summary>
        public const string _NumericPoints = "{0:F";
        public const string _FixedPoint = "}";

        #endregion
    }
}
