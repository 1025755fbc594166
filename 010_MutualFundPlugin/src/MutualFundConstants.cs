/*
 * Holds the plug-in's fixed values: identity and role strings, window names, the codes that go
 * into order fields, the request message types, and two colour brushes. OrderHandler and
 * ReqHandler use each message type twice per request: once to register the response callback and
 * once to send the request. The public constants are compile-time values, so any assembly that
 * references them embeds them when it is built.
 */
using System.Windows.Media;

namespace MutualFundPlugin
{
    public static class MutualFundConstants
    {
        public const int PLUGIN_SCHEMA = 103; //PluginSchema
        public const string PLUGIN_VERSION = "1.3.0"; //PluginVersion
        public const string PLUGIN_BUILD_NUM = "20221125"; //Build Number

        public const string PLUGIN_NAME_SEARCH = "Watch";
        public const string PLUGIN_NAME_BOOK = "OrderBook";
        public const string PLUGIN_NAME_OE = "Purchase";
        public const string PLUGIN_NAME_HOLDING = "Holdings";
        public const string PLUGIN_NAME_MFGROUP = "Groups";
        public const string PLUGIN_NAME_PURCHASE = "Purchase";
        public const string PLUGIN_ROLE = "AR_PLUG_MUTUALFUND"; //RoleRequired

        public const string BUY_SELL_PURCHASE = "PURCHASE";
        public const string BUY_SELL_REDEMPTION = "REDEEM";

        public const string CONST_YES = "Y"; 
        public const string CONST_NO = "N";

        public const string TXN_TYPE_FRESH = "FRESH";
        public const string TXN_TYPE_ADDITIONAL = "ADDITIONAL";

        public const string TXN_MODE_CDSL = "CDSL";
        public const string TXN_MODE_NSDL = "NSDL";
        public const string TXN_MODE_PHYSICAL = "PHYSICAL";


        /// <summary>
        /// Single-letter forms of the three holding modes above, in the same order. CONST_NO and
        /// TXN_MODE_NSDL_N have the same value, "N", so a field's meaning depends on where it is
        /// read.
        /// </summary>
        public const string TXN_MODE_CDSL_C = "C";
        public const string TXN_MODE_NSDL_N = "N";
        public const string TXN_MODE_PHYSICAL_P = "P";

        public const string PURCHASE_TYPE = "A";
        public const string REDEMPTION_TYPE = "R";

        public const string REDEEM_QTY_PURCHASETYPE = "QTY";
        public const string REDEEM_PRICE_PURCHASETYPE = "PRICE";
        public const string REDEEM_ALL_PURCHASETYPE = "ALL";

        #region Noren Request
        /// <summary>
        /// Message type strings. Each send method registers its callback under one of these and
        /// then sends with the same string, so the two uses must stay equal.
        /// </summary>
        public const string PLACE_MF_ORDER = "swaPlcOrd";
        public const string MODIFY_MF_ORDER = "swaModOrd";
        public const string CANCEL_MF_ORDER = "swaCanOrd";


        public const string GET_MF_ORDERS = "crGtAOrds";
        public const string GET_MF_ORDERS_ACCT = "crGtAOrdsAcct";
        public const string GET_MF_XSIP_ORDERS = "crGtAOrdsXSPAcct";

        public const string GET_MF_HOLDINGS = "crGtMHolInf";

        public const string NOREN_MF_ORD_SUB = "ANC_UPD";

        public const string NOREN_GETSCRIP_INFO = "smGtInf";
        
        /// <summary>
        /// The internal constants here and below are visible only inside this assembly.
        /// </summary>
        internal const string NOREN_GET_CONFIG_DATA = "cfgGetGroup";

        internal const string NOREN_CFG_GET_MFWATCHGROUP = "MFMktWatch";

        /// <summary>
        /// After the colon, this message type carries the same text as EXCH_BSTAR.
        /// </summary>
        internal const string NOREN_MANDATE_REG_REQUEST = "crMndteRg:BSTAR";
        #endregion

        internal const string PAYMENT_PENDING = "Payment Pending";

        public const string PRICETYPE_XSIP = "XSIP";
        public const string STR_ATO = "ATO";

        public const string EXCH_BSTAR = "BSTAR";

        public const string STR_DAILY = "DAILY";
        public const string STR_MONTHLY = "MONTHLY";
        public const string STR_QUARTERLY  = "QUARTERLY";


        /// <summary>
        /// The brushes are built once, when the class is first initialised, through WPF's
        /// BrushConverter. The buy colour string gives an explicit alpha byte; the six-digit sell
        /// string is read as an opaque RGB colour.
        /// </summary>
        public static Brush CLR_BUY = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF48B9FF");
        public static Brush CLR_SELL = (SolidColorBrush)new BrushConverter().ConvertFrom("#F0777F");
    }
}
