using SyreVex;

namespace UiMsg
{
    /// <summary>
    /// Process-wide statics shared by the plug-in's window, view model and ReqHandler; set from
    /// UiMsgMain.GetPlugger.
    /// </summary>
    public static class UiMsgPlugnStores
    {
        public static IOrderApi OrderApi;
        public static INorenApi NorenApi;
        public static IReqApi ReqApi;

        public static IUFTActions uftactions;
        public static IUFTDb uftdb;

        /// <summary>
        /// The sender window is made on first use (on the host's UI thread); its constructor
        /// creates PluginVM below when none exists yet.
        /// </summary>
        public static UiMsgWindow UiMsgWin => _uiMsgWin ??= new UiMsgWindow();
        private static UiMsgWindow _uiMsgWin;

        public static UiMsgViewModel PluginVM;
    }
}
