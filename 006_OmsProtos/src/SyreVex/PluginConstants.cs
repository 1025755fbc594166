namespace SyreVex
{
    /// <summary>
    /// Values the quick order windows (favourite scrips) use.
    /// </summary>
    public static class PluginConstants
    {
        /// <summary>
        /// Prefix of the settings key a quick order window's position is saved under (the
        /// scrip's key follows).
        /// </summary>
        public const string SavedWindowLocations_WindowName = "FavScripWindow_";

        /// <summary>
        /// The order source the quick order window's orders carry.
        /// </summary>
        public const string Src = "FAVSCRIP";

        /// <summary>
        /// The text a market order shows for its price (the price sent is 0).
        /// </summary>
        public const string MarketPrice = "MKT";
    }

    /// <summary>
    /// The derivative segments' exchange names.
    /// </summary>
    public static class ExchIds
    {
        public const string NSE_FuOp = "NFO";
        public const string CDS_FuOp = "CDS";
        public const string MCX_FuOp = "MCX";
        public const string NCDEX_FuOp = "NCX";
    }

    /// <summary>
    /// Instrument names that the order windows treat specially.
    /// </summary>
    public static class InstrumentName
    {
        /// <summary>
        /// Commodity futures: no option strategy is placed on them.
        /// </summary>
        public const string Com = "FUTCOM";
    }
}
