using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Thin wrapper that hands out the one shared VWapControl held in SolriLiatores.
    /// </summary>
    public sealed class VWap
    {
        private VWapControl ChartControl = SolriLiatores.vwapControl;

        public VWap()
        {
        }
        /// <summary>
        /// Refreshes the shared control for the given segment and token, then returns that same
        /// control instance each call.
        /// </summary>
        public object ChartView(string exchSeg_Token)
        {
            ChartControl.OnRefreshView(exchSeg_Token);
            return ChartControl;
        }
    }
}
