namespace SyvaDex
{
    public static partial class UFTConstants
    {
        /// <summary>Joins the parts of the order-to-trade report's keys (split on '|' again).</summary>
        public const string RKC = "|";

        // The bulk order book's names of values the built books hold under other names.
        /// <summary>Settings keys: show only my orders, filter the book on the scrip it is opened for, confirm a cancel.</summary>
        public const string PREF_SHOWMYORD = nameof(PREF_SHOWMYORD);
        public const string PREF_OBAUTO_FILTER = isAutoFilter;
        public const string PREF_CANCLORD_CONFRM = ConfirmCancelOrder;
        /// <summary>The smart-order legs addressed by their parent's number (as the CNT book tells them).</summary>
        public const string STR_SNO_PROFIT_ORDERTYPE = abfb;
        public const string STR_SNO_STOPLOSS_ORDERTYPE = abfc;
        public const string ORD_OPEN = OrderStateOpen;
        /// <summary>Tag of the limits request sent from an order book (the reply handler's "set limits" tag).</summary>
        public const string STR_FROM_OB = SetLimits;

        // The slice order window's names (SliceOrderWindow, SliceOrderViewModel) of values this build
        // holds under other names, and the values it alone uses.
        /// <summary>The window's role key (its keyword in NorenWindowObjects.windowTypes).</summary>
        public const string ROLE_SLICE_ORDER = nameof(ROLE_SLICE_ORDER);
        /// <summary>Settings keys: the default pcode choice and the last basket folder (the basket window's keys).</summary>
        public const string APPSETTING_DEFTPCODE = aazj;
        public const string APPSETTING_DEFBSKTPATH = abag;
        public const string INFORMATION = MsgBoxTitleInformation;
        public const string UAT_BUTTON_CAPTION = nameof(UAT_BUTTON_CAPTION);
        /// <summary>What a price, quantity or protection box holds when reset.</summary>
        public const string DEFAUT_PREMIUM = MilaBex.NorenConstants.DefaultPrice;
        public const string MKT_PROT_PERC_DEF = DataConstants.StrZero;
        public const string PRICETYPE_MARKET = OrderType.MKT;
        /// <summary>The option type of a scrip that is no option (compared as the books do).</summary>
        public const string OPTION_TYPE_XX = "XX";
        /// <summary>The exchange whose price boxes take numbers only, and the one whose side goes through UFT_Convertor.GetLibTransType.</summary>
        public const string EXCH_BAG = nameof(EXCH_BAG);
        public const string LIB_TRANSTYPE_EXCH = nameof(LIB_TRANSTYPE_EXCH);
        /// <summary>Cust/firm of a basket row: a client, a firm, or a client order of the pro or broker pcode (as the pcode list shows them).</summary>
        public const string CUSTFIRM_CLI = DataConstants.Cli;
        public const string CUSTFIRM_FIRM = CustFirm_Str.ExchangeFirm;
        public const string CUSTFIRM_PRO = ParticType._PRO_;
        public const string CUSTFIRM_BROKER = ParticType._BROKER_;
        /// <summary>OrdSrc of the orders the window sends, and the echo tag of its order requests.</summary>
        public const string ORDSRC_USER = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
        public const string SLICE_ORDER_TAG = nameof(SLICE_ORDER_TAG);
        /// <summary>The automatic remarks of a basket row: the time the form was reset (sent as OrdRemarks).</summary>
        public const string ORD_REMARKS_FORMAT = "ddMMyyyyHHmmss";

        // The spread basket window's names (SpreadBasketOrderViewModel).
        /// <summary>The list kinds of UserData.GetExchangeList: the segments that trade spreads.</summary>
        public enum ListType { SPX }
        /// <summary>Settings keys: the default pcode choice (the basket window's key) and the window's last basket folder.</summary>
        public const string CliPcodeDefault = aazj;
        public const string LastBsktFile = nameof(LastBsktFile);
        /// <summary>The echo tag of the window's order requests.</summary>
        public const string SpreadBasketSrc = nameof(SpreadBasketSrc);
    }
}
