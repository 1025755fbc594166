namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Fixed names used by the stores: the equity exchanges whose news the news window lists, and
    /// the log panel's sources.
    /// </summary>
    public static class StringConstants
    {
        public const string BSE = "BSE";

        public const string NSE = "NSE";

        // The log sources the log panel's source filter offers (UFT_Logger), and for each the
        // clause its grid filter holds while that source is selected (the form
        // UFT_Logger.BuildFilterString writes). Information, debug and warning are the items the
        // log-type checkboxes tick (LogsViewModel.OnSetLogFilter).
        public const string UserLog = nameof(UserLog);
        public const string UserLogFilter = "[Source] = '" + UserLog + "'";
        public const string OTSLog = nameof(OTSLog);
        public const string OTSLogFilter = "[Source] = '" + OTSLog + "'";
        public const string InformationLog = "Information";
        public const string InfoLogFilter = "[Source] = '" + InformationLog + "'";
        public const string DebugLog = "Debug";
        public const string DebugLogFilter = "[Source] = '" + DebugLog + "'";
        public const string SocketLog = nameof(SocketLog);
        public const string SocketLogFilter = "[Source] = '" + SocketLog + "'";
        public const string WarnLog = "Warning";
        public const string WarnLogFilter = "[Source] = '" + WarnLog + "'";
        public const string SystemtradeLog = nameof(SystemtradeLog);
        public const string SystemTradeLogFilter = "[Source] = '" + SystemtradeLog + "'";
        public const string TechnicalLog = nameof(TechnicalLog);
        public const string TLLogFilter = "[Source] = '" + TechnicalLog + "'";
        public const string FiidiiLog = nameof(FiidiiLog);
        public const string FEDLogFilter = "[Source] = '" + FiidiiLog + "'";
        public const string NseLog = nameof(NseLog);
        public const string NSELogFilter = "[Source] = '" + NseLog + "'";
        public const string MwseLog = nameof(MwseLog);
        public const string MWSELogFilter = "[Source] = '" + MwseLog + "'";
        public const string IcexLog = nameof(IcexLog);
        public const string ICEXLogFilter = "[Source] = '" + IcexLog + "'";
        public const string PauseLog = nameof(PauseLog);
        public const string PauseLogFilter = "[Source] = '" + PauseLog + "'";
        public const string NymxLog = nameof(NymxLog);
        public const string NYMXLogFilter = "[Source] = '" + NymxLog + "'";
    }
}
