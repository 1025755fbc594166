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
    }
}
