// Another build's message/key table that NotificationWinViewModel still names (only the members its
// callers use). Its texts are not in the code: each member is an opaque placeholder made from its key,
// as in StringTables.cs.
namespace SyvaDex.UFT_Windows
{
    // Named by NotificationWinViewModel.cs (notification categories, their window keywords and log texts).
    internal static class MS
    {
        public const string constOrderStatusForNot = "#MS.constOrderStatusForNot";
        public const string constOrderBook = "#MS.constOrderBook";
        public const string constOrderbookShowing = "#MS.constOrderbookShowing";
        public const string constOrderHistory = "#MS.constOrderHistory";
        public const string constApiHis = "#MS.constApiHis";
        public const string constLogs = "#MS.constLogs";
        public const string constNotifications = "#MS.constNotifications";
        public const string constErrors = "#MS.constErrors";
    }
}
