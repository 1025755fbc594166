// Other builds' key and pattern tables that the order-book, basket and report files of this build
// name (each class only with the members its callers use), in the manner of StringTables.cs: a
// member the code compares, splits on, matches or raises as a property name holds its working value.
namespace SyvaDex
{
    // Named by CustBsktGrpItem.cs: the names of the properties whose setters raise them.
    internal static class vl
    {
        public const string lineItem = nameof(lineItem);
        public const string bluId = nameof(bluId);
        public const string lQtyToPlace = nameof(lQtyToPlace);
    }

    // Named by MarketWatchValidators.cs: every match is masked with '*'.
    internal static class RegexPatterns
    {
        /// <summary>The name of an e-mail id after its first character (the domain stays).</summary>
        public const string strMaskEmailNam = @"(?<=^[^@]+)[^@](?=[^@]*@)";
        /// <summary>Every digit of a mobile number but the last four.</summary>
        public const string strMskMval = @"\d(?=\d{4})";
        /// <summary>A PAN between its first two and last two characters.</summary>
        public const string strMskPan = @"(?<=^.{2,}).(?=.{2,}$)";
    }

    // Named by OrderReportWindow.cs: which step of the order-to-trade report a reply belongs to
    // (compared with each other only).
    internal static class UFT_Keys
    {
        public const string TK_SYMBOL_NAME = nameof(TK_SYMBOL_NAME);
        public const string TK_USER_ID = nameof(TK_USER_ID);
        public const string TK_ALGO_ID = nameof(TK_ALGO_ID);
        public const string TK_ORDER_ALGO_ID = nameof(TK_ORDER_ALGO_ID);
    }

    // Named by CNTLegOrdBookViewModel.cs: its messages (not in the code) and the screen text of a buy.
    internal static class UFT_Display
    {
        public const string BUY = "BUY";
        public const string msg_251001 = "#UFT_Display.msg_251001";
        public const string msg_251002 = "#UFT_Display.msg_251002";
        public const string msg_251003 = "#UFT_Display.msg_251003";
        public const string msg_251004 = "#UFT_Display.msg_251004";
        public const string msg_251005 = "#UFT_Display.msg_251005";
    }

    // Named by ImmediateSliceOrder.xaml.cs: the market policies of its list (compared with the
    // list's items, which ImmediateSliceOrdViewModel.LoadDefaults fills from these).
    internal static class WindowText
    {
        public const string New_OPEN = "Open";
        public const string New_MP_No_Protect = "MP - No Protection";
        public const string New_MP_Protect = "MP - Protection";
    }
}
