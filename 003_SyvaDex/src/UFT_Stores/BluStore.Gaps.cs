using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Lines of algo (PID) orders by "Pid-legId", so every leg of a PID can be found by its
        /// "Pid" prefix; the latest line of a key replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, LineBookItem> PidLegLines = new Dictionary<string, LineBookItem>();

        /// <summary>
        /// Keys ("basket", "basket-line" or "basket-line-subline") of the lines already reported
        /// as algo identified, so that event is raised once per line.
        /// </summary>
        private readonly HashSet<string> AlgoIdentifiedKeys = new HashSet<string>();

        /// <summary>
        /// Tokens of scrips that PRO orders were placed in.
        /// </summary>
        private readonly HashSet<string> ProOrderTokens = new HashSet<string>();

        /// <summary>
        /// Parent order id by the id of a sub-line created for a modification.
        /// </summary>
        private readonly Dictionary<string, string> CreatedSublineParents = new Dictionary<string, string>();

        /// <summary>
        /// Basket id by order id, for orders linked to a basket's lines.
        /// </summary>
        private readonly Dictionary<string, string> lineToBasketMap = new Dictionary<string, string>();

        private Dictionary<string, string> getLineToBasketMap()
        {
            return lineToBasketMap;
        }

        /// <summary>
        /// Lines by "symbol_exchange_account" group, from which the custom trade book offers the
        /// allocatable ones.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<LineBookItem>> g_AvailBluLineAccGrp = new Dictionary<string, ObservableCollection<LineBookItem>>();

        private ObservableCollection<LineBookItem> customTradeBook = new ObservableCollection<LineBookItem>();

        /// <summary>
        /// Makes the given group of lines the custom trade book.
        /// </summary>
        private void AddLineToCustomizableTradeBook(ObservableCollection<LineBookItem> book)
        {
            customTradeBook = book;
        }

        private ObservableCollection<LineBookItem> GetCustomTradeBook()
        {
            return customTradeBook;
        }

        /// <summary>
        /// The row of a sub-line's parent line in the line table ("basket#line" key); null for a
        /// line itself or while the parent has not arrived.
        /// </summary>
        private LineBookItem GetParProxyOfSubOrder(LineBookItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.SubLineOrdId) || item.SubLineOrdId == "0")
            {
                return null;
            }
            MultiLU_SubLineNodes.TryGetValue(item.BasketOrdId + "#" + item.LineOrdId, out LineBookItem parent);
            return parent;
        }

        /// <summary>
        /// Whether a status text is the description of one of the given order statuses.
        /// </summary>
        private static bool IsOneOf(string status, params MilaBex.NorenConstants.OrderStatus[] statuses)
        {
            return !string.IsNullOrEmpty(status) && statuses.Any(s => MilaBex.NorenConstants.GetDescription(s) == status);
        }

        /// <summary>
        /// Announces the result of a basket or line order action (create, modify, manual fill,
        /// reassign) through the user's notification settings: basket actions as order status
        /// notifications, line actions through the dedicated line notifications, each as success
        /// or failure.
        /// </summary>
        public void SetQtyPriceForNextOrder(string text, bool isBasket, bool isError = false)
        {
            if (isBasket)
            {
                Order_Status_Notification(text, !isError);
            }
            else
            {
                Dedicated_Order_Status_Notification(text, !isError, !isError);
            }
        }

        /// <summary>
        /// The account's lines in the line book; the caller keeps those that may be reassigned
        /// and pass validation. Null while the line book is not created.
        /// </summary>
        internal List<LineBookItem> GetReassignableLines(string clientId)
        {
            return LineItems?.Where(line => line != null && line.AccId == clientId).ToList();
        }

        /// <summary>
        /// The user each accepted basket belongs to, by basket id: the accept/reject window
        /// registers a basket-only order when it is accepted and then names its owner (the user
        /// chosen in the window, else the logged-in user).
        /// </summary>
        private readonly Dictionary<string, string> basketUsers = new Dictionary<string, string>();

        public void RegisterBasketOrder(string basketOrdId)
        {
            if (!string.IsNullOrEmpty(basketOrdId))
                basketUsers.TryAdd(basketOrdId, string.Empty);
        }

        public void SetBasketUser(string basketOrdId, string userId)
        {
            if (!string.IsNullOrEmpty(basketOrdId))
                basketUsers[basketOrdId] = userId ?? string.Empty;
        }

        /// <summary>
        /// The market type of a fixed algo as the accept window shows it: the server's code,
        /// trimmed (this build keeps no table of market type names).
        /// </summary>
        public string GetMarketTypeName(string mktType)
        {
            return (mktType ?? string.Empty).Trim();
        }

        /// <summary>
        /// An algo start or end time as the books show it: epoch seconds are shown as the
        /// exchange's local "dd-MM-yy HH:mm:ss" (as the basket book shows algo times); any other
        /// text is shown as it came.
        /// </summary>
        public string FormatTime(string time)
        {
            if (string.IsNullOrWhiteSpace(time))
                return string.Empty;
            if (!long.TryParse(time.Trim(), out long epoch) || epoch <= 0)
                return time;
            DateTime localDate = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime(epoch), MilaBex.UFT_Convertor.INDIAN_ZONE);
            return localDate.ToString("dd-MM-yy HH:mm:ss");
        }

        /// <summary>
        /// The sender comp ids that have target sub ids (the keys of the NorenTargetSubId lists),
        /// as the algo plug-ins offer them.
        /// </summary>
        public List<string> aivy()
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return lists == null ? new List<string>() : lists.Keys.ToList();
        }

        /// <summary>
        /// The sender comp id has target sub id lists.
        /// </summary>
        public bool adhn(string senderCompId)
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return lists != null && !string.IsNullOrEmpty(senderCompId) && lists.ContainsKey(senderCompId);
        }

        /// <summary>
        /// The target sub id is one of the sender comp id's target sub ids.
        /// </summary>
        public bool aiwp(string senderCompId, string targetSubId)
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return adhn(senderCompId) && lists[senderCompId] != null && lists[senderCompId].Contains(targetSubId);
        }
    }
}
