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

namespace SyreVex
{
    /// <summary>
    /// The user levels as IUFTActions.GetUserPrivilege numbers them (the host's user privilege),
    /// under the names the report requests use, and the report's time format.
    /// </summary>
    public static class Constants
    {
        public const int SAFPriv_Admin = 1;
        public const int SAFPriv_Account = 2;
        public const int SAFPriv_Branch = 3;
        public const int SAFPriv_Cli = 5;
        public const int SAFPriv_Dealer = 6;

        /// <summary>
        /// How the exchange's time of an order (a reject's, too) is shown.
        /// </summary>
        public const string kRejTextTimeStampFormat = "dd-MMM-yyyy HH:mm:ss";
    }
}
