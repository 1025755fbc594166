namespace SyvaDex
{
    /// <summary>
    /// Named by ShortcutsMgrWinVModel: the shortcut groups (one shortcut file each, its name) of
    /// the windows whose shortcut keys the resource set prefixes with the window's class name.
    /// </summary>
    internal static class NoenConstantsField
    {
        internal static class UFTShortcutsFiles
        {
            public const string HomePageShortcuts = nameof(HomePageShortcuts);
            public const string ExitOrdersMgmtWin = nameof(ExitOrdersMgmtWin);
            public const string SkewPayoffTraderWin = nameof(SkewPayoffTraderWin);
            public const string SpreadTraderWin = nameof(SpreadTraderWin);
            public const string DashBoardWin = nameof(DashBoardWin);
            public const string OptionGreekdWin = nameof(OptionGreekdWin);
            public const string NetPositionWin = nameof(NetPositionWin);
            public const string AdminReportWin = nameof(AdminReportWin);
            public const string PosCalcHelpWin = nameof(PosCalcHelpWin);
            public const string CompoundTradingWin = nameof(CompoundTradingWin);
            public const string UFT_Alert = nameof(UFT_Alert);
            public const string AlgoPositions = nameof(AlgoPositions);
            public const string PositionMgrWin = nameof(PositionMgrWin);
        }
    }
}
