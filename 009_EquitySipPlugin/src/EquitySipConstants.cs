namespace EquitySipPlugin
{


    /// <summary>
    /// Contains constants for Equity SIP
    /// </summary>
    public static class EquitySipConstants
    {
        #region Plugin Info

        /// <summary>
        /// Plugin schema version
        /// </summary>
        public const int PLUGIN_SCHEMA = 103;

        /// <summary>
        /// Plugin version
        /// </summary>
        public const string PLUGIN_VERSION = "1.2.0";

        /// <summary>
        /// Name of this plugin
        /// </summary>
        public const string PLUGIN_NAME = "EquitySIP";

        /// <summary>
        /// Role of this plugin
        /// </summary>
        public const string PLUGIN_ROLE = "AR_PLUG_EQTSIP";

        /// <summary>
        /// Build number
        /// </summary>
        public const string PLUGIN_BUILD_NUM = "20221125";

        #endregion

        #region API endpoints

        /// <summary>
        /// Noren UI API
        /// </summary>
        public const string NORENUI_PLACE_EQUITY_SIP = "esreg";

        /// <summary>
        /// Noren UI API to modify SIP
        /// </summary>
        public const string NORENUI_PLACE_MODIFY_SIP = "esmod";

        /// <summary>
        /// Noren UI API to get SIP historical data
        /// </summary>
        public const string NORENUI_GET_SIP_DETAILS = "esdets";

        /// <summary>
        /// Noren UI API to cancel SIP
        /// </summary>
        public const string NORENUI_CANCEL_SIP = "escn";

        /// <summary>
        /// Noren UI API to get SIP List
        /// </summary>
        public const string NORENUI_GET_SIP_LIST = "eslst";

        /// <summary>
        /// Noren UI API to get SIP List Details
        /// </summary>
        public const string NORENUI_GET_SIP_LIST_DETAILS = "eslstDt";
        #endregion

        #region Constants
        /// <summary>
        /// To Return Active
        /// </summary>
        public const string ACTIVE = "Active";
        /// <summary>
        /// To Return InActive
        /// </summary>
        public const string INACTIVE = "InActive";
        /// <summary>
        /// To Return Amount
        /// </summary>
        public const string AMOUNT = "Amount";
        /// <summary>
        /// To Return Quantity
        /// </summary>
        public const string QUANTITY = "Quantity";
        /// <summary>
        /// To Return Product with 'C'
        /// </summary>
        public const string PRODUCT_C = "C";
        #endregion

    }
}
