using SyvaDex.UFT_Stores;

namespace SyvaDex.UFT_Windows
{
    internal sealed partial class NotificationPopup
    {
        /// <summary>
        /// Counts a live update of the user's own order under the order status category of the
        /// notification window; orders replayed from a snapshot (recovery) are not counted.
        /// </summary>
        public void AddOrderNotification(OrderBookItem item, bool isSnapshot)
        {
            if (item == null || isSnapshot)
            {
                return;
            }
            NorenStores.notificationWinViewModel?.AddNorifyMessageHold(MS.constOrderStatusForNot,
                $"{item.UIStatus}: {item.OrderNum}, {item.TradingSymbol}, {item.TransactionType}, {item.Quantity}@{item.Price}");
        }
    }
}
