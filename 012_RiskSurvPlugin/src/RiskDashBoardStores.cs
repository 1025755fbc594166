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
        /// Created once when this class is first touched, so every GetPlugger call hands back the
        /// same window instance.
        /// </summary>
        public static RiskViewWindow riskdashBoardwin = new RiskViewWindow();
        /// <summary>
        /// Set once the live subscription has been asked for, so later GetPlugger calls do not
        /// subscribe again.
        /// </summary>
        public static bool bSubSuccess = false;
        public static string directory = string.Empty;
        public static string path = string.Empty;
    }
}
