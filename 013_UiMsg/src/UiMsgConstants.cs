namespace UiMsg
{
    /// <summary>
    /// Contains constants for UI messages
    /// </summary>
    public static class UiMsgConstants
    {
        #region Plugin Info

        /// <summary>
        /// Plugin schema version
        /// </summary>
        public const int PLUGIN_SCHEMA = 103;

        /// <summary>
        /// Plugin version
        /// </summary>
        public const string PLUGIN_VERSION = "1.0.0";

        /// <summary>
        /// Name of this plugin
        /// </summary>
        public const string PLUGIN_NAME = "UiMsg";

        /// <summary>
        /// Role of this plugin
        /// </summary>
        public const string PLUGIN_ROLE = "AR_PLUG_UIMSG";

        /// <summary>
        /// Build number
        /// </summary>
        public const string PLUGIN_BUILD_NUM = "1";

        #endregion

        #region API endpoints

        /// <summary>
        /// Noren UI API to publish a UI message to the UI_MSG subscribers its keys name
        /// </summary>
        public const string NORENUI_PUBLISH_UI_MSG = "crPubUiMsg";

        #endregion

        /// <summary>
        /// Privilege names of the privilege combo. The index plus one is the privilege code (1
        /// Master ... 5 Investor), as UiMsgViewModel.GetPrevForUserId maps the codes back.
        /// </summary>
        public static readonly string[] StrUserPrivilege = { "Master", "Admin", "Region", "Dealer", "Investor" };
    }
}
