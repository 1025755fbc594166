namespace SyvaDex
{
    public static partial class UFTConstants
    {
        /// <summary>Settings key: the dealer may square off from the dealer net positions window (off by default).</summary>
        public const string MENU_ENABLE_SQROFF = nameof(MENU_ENABLE_SQROFF);

        /// <summary>The echo of the single view limit window's all-level limits request (its replies are matched on it).</summary>
        public const string abfk = nameof(abfk);

        /// <summary>The role key of the position-limit monitor (PosLimitMonitor.RoleKey).</summary>
        public const string xkxe = nameof(PosLimitMonitor);

        /// <summary>The ban/delta report: the rule of its square-off command (the positions' square-off rule), its view key and its layout key.</summary>
        public const string CMD_SQUARE_OFF = "ClickSquareOff";
        public const string BAN_DELTA_REPORT = nameof(BAN_DELTA_REPORT);
        public const string BanDeltaReportLayouts = nameof(BanDeltaReportLayouts);

        /// <summary>The summary grid's delta-increase column (BanSymCombItem.DeltaInc).</summary>
        public const string COL_DINCA = "DeltaInc";

        // The position exit by limit (PosHandler) names the exit helper's constants (PosActUtill's
        // NorenConstants) under these names, in the same places of the same steps.
        public const string azcq = MilaBex.NorenConstants.NullStr;
        public const string azcp = MilaBex.NorenConstants.NetPositions;
        public const string cnhv = MilaBex.NorenConstants.ResInfo.WarningText;
        public const string cygk = MilaBex.NorenConstants.ResInfo.InfoText;
        public const string cnqf = MilaBex.NorenConstants.ResInfo.ConfirmOrdersMsg;
        public const string tnnw = MilaBex.NorenConstants.ResInfo.QtyIs;
        public const string wyol = MilaBex.NorenConstants.ResInfo.CloseBracket;
        public const string eqfg = MilaBex.NorenConstants.SelectSingleAccountMsg;
        public const string fdzn = MilaBex.NorenConstants.NoPositionsToExitMsg;
        public const string ytwf = MilaBex.NorenConstants.InvalidPercentageMsg;
        public const string wwib = MilaBex.NorenConstants.NoQtyToExitMsg;
        public const string bbtn = MilaBex.NorenConstants.IgnoreOpenOrdersText;
        public const string qkbj = MilaBex.NorenConstants.ExitCountPrefix;
        public const string fcfo = MilaBex.NorenConstants.ExitCountSuffix;
        public const string msjj = MilaBex.NorenConstants.ProductExitNotAllowedFmt;
        public const string qvmd = MilaBex.NorenConstants.ExitBuyMsg;
        public const string tqdu = MilaBex.NorenConstants.ExitSellMsg;
        public const string snkq = MilaBex.NorenConstants.AccountSuffix;
        public const string yfif = MilaBex.NorenConstants.NoBuyQtyToExitMsg;
        public const string msnu = MilaBex.NorenConstants.NoSellQtyToExitMsg;
        public const string dzqg = MilaBex.NorenConstants.CustQtyZeroMsg;
    }
}
