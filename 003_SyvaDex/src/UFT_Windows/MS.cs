// Another build's message/key table that NotificationWinViewModel still names (only the members its
// callers use). Its texts are not in the code: each member shown to the user (a category, its caption, a
// log line) is an opaque placeholder made from its key, as in StringTables.cs; the keywords of the windows
// a category opens (UFT_GCommands.ShowWindow) are their names.
namespace SyvaDex.UFT_Windows
{
    // Named by NotificationWinViewModel.cs (notification categories, their window keywords and log texts).
    internal static class MS
    {
        public const string constOrderStatusForNot = "#MS.constOrderStatusForNot";
        public const string constOrderBook = "OrderBook";
        public const string constOrderbookShowing = "#MS.constOrderbookShowing";
        public const string constOrderHistory = "OrderHistory";
        public const string constApiHis = "#MS.constApiHis";
        public const string constLogs = "#MS.constLogs";
        public const string constNotifications = "Notifications";
        public const string constErrors = "#MS.constErrors";
    }
}
