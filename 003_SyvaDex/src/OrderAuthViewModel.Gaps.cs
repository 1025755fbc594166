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

        private OrderAuthWindow _win;

        /// <summary>
        /// The console's timer: the window stops it when it closes, since it outlives the window
        /// (nothing in this build starts it).
        /// </summary>
        public readonly System.Windows.Threading.DispatcherTimer ueq = new System.Windows.Threading.DispatcherTimer();

        /// <summary>Shows the listed orders in the console window it is given.</summary>
        public void SetWindow(OrderAuthWindow win)
        {
            _win = win;
            win.AuthGrid.ItemsSource = AuthOrders;
        }

        /// <summary>
        /// Lists an update of one of the user's own orders; remove takes it off the list.
        /// </summary>
        public void UpdateAuthOrder(OrderBookItem item, bool remove)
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
