using SyreVex;

namespace NorenReportPlugin
{
    /// <summary>
    /// Process-wide statics shared by the plug-in's two entries, windows and view models; the host
    /// services are set from NorenReportPluginEntry.GetPlugger and IpoPluginEntry.GetPlugger.
    /// </summary>
    public static class NorenReportPluginStore
    {
        public static IOrderApi OrderApi;
        public static INorenApi NorenApi;
        public static IReqApi ReqApi;

        public static IUFTActions uftactions;
        public static IUFTDb uftdb;

        /// <summary>
        /// The report window is made on first use (when the host creates the report entry, on its
        /// UI thread); its constructor sets PluginVM.
        /// </summary>
        public static NorenReportWin norenReport => _norenReport ??= new NorenReportWin();
        private static NorenReportWin _norenReport;
        public static NorenReportViewModel PluginVM;

        /// <summary>
        /// The IPO watch window, made on first use like the report window; its constructor sets
        /// _IPOWatchVM.
        /// </summary>
        public static IPOWatch ipowatch => _ipowatch ??= new IPOWatch();
        private static IPOWatch _ipowatch;
        public static IPOWatchViewModel _IPOWatchVM;

        /// <summary>
        /// The IPO issue list, requested once per process (IsIPOInitialized) and read by the
        /// application-number window.
        /// </summary>
        public static IPOCreationStore _IpoStore = new IPOCreationStore();
        public static bool IsIPOInitialized = false;

        public static AddIPOIssueWin _winCreateIPO;
        public static AddIPOIssueViewModel viewCreateIPO;
    }
}
