namespace SyvaDex
{
    public sealed partial class BluUnderlinesWin
    {
        /// <summary>The layout key the underlines grid is kept under (as the VWAP window keeps "uft_blu_vwap_stats").</summary>
        private const string BluUndelinesGridLayout = "uft_blu_underlines";
    }
}
