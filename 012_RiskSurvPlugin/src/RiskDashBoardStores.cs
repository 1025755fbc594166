using SyreVex;

namespace RiskSurvPlugin
{
    /// <summary>
    /// Process-wide state shared by the plug-in entry point, the view model and the request
    /// helpers; the API fields stay null until GetPlugger has run.
    /// </summary>
    public static class RiskDashBoardStores
    {
        public static IOrderApi OrderApi;
        public static INorenApi NorenApi;
        public static IReqApi ReqApi;
        public static RiskDashBoardModel PluginVM;
        public static IUFTActions uftactions;
        public static IUFTDb uftdb;
        /// <summary>
        /// Created once, when first used (the plug-in entry's field, on the host's UI thread; see
        /// Ui), so every GetPlugger call hands back the same window instance.
        /// </summary>
        public static RiskViewWindow riskdashBoardwin => Ui.riskdashBoardwin;
        /// <summary>
        /// Set once the live subscription has been asked for, so later GetPlugger calls do not
        /// subscribe again.
        /// </summary>
        public static bool bSubSuccess = false;
        public static string directory = string.Empty;
        public static string path = string.Empty;

        /// <summary>
        /// The window is a WPF object: it is made when it is first used, not when the API
        /// references above are first set or read.
        /// </summary>
        static class Ui
        {
            internal static RiskViewWindow riskdashBoardwin = new RiskViewWindow();
        }
    }
}
