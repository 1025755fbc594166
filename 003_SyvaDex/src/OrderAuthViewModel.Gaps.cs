using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class OrderAuthViewModel
    {
        /// <summary>
        /// The user's own orders the console lists (each once, latest state in place).
        /// </summary>
        public ObservableCollection<OrderBookItem> AuthOrders { get; } = new ObservableCollection<OrderBookItem>();

        /// <summary>
        /// Lists an update of one of the user's own orders; remove takes it off the list.
        /// </summary>
        public void ues(OrderBookItem item, bool remove)
        {
            if (item == null)
                return;
            if (remove)
            {
                AuthOrders.Remove(item);
                return;
            }
            if (!AuthOrders.Contains(item))
                AuthOrders.Add(item);
        }
    }
}
