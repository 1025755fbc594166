using System.Collections.ObjectModel;
using System.Windows;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the order history window (OrderHistoryWindow); created with the other view models at login.
    /// The books clear it, then ask ReqBroker.SendGetOrdHistory with OnOrderHistory as the callback:
    /// each update of the order comes back as a SafBroadcastParams and becomes one row; at the end
    /// of the reply the window is shown.
    /// </summary>
    public sealed class OrderHistoryViewModel : BaseWinViewModel
    {
        public ObservableCollection<OrderBookItem> OrderHistoryList { get; } = new ObservableCollection<OrderBookItem>();

        private OrderBookItem _SelectedItem;
        /// <summary>The row selected in the history grid.</summary>
        public OrderBookItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (object.Equals(_SelectedItem, value)) return;
                _SelectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private OrderBookItem _OrdInfo;
        /// <summary>The update shown in the detail boxes under the grid (set by a double-click on a row).</summary>
        public OrderBookItem OrdInfo
        {
            get { return _OrdInfo; }
            set
            {
                if (object.Equals(_OrdInfo, value)) return;
                _OrdInfo = value;
                OnPropertyChanged(nameof(OrdInfo));
            }
        }

        /// <summary>Empties the list before a new order's history is asked for.</summary>
        public void ClearHistory()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                OrderHistoryList.Clear();
                SelectedItem = null;
                OrdInfo = null;
            });
        }

        /// <summary>Reply of ReqBroker.SendGetOrdHistory: one row per update; the window opens at the end.</summary>
        public void OnOrderHistory(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (response is SafBroadcastParams update)
                {
                    OrderBookItem item = UFTClassParser.Convert(update);
                    if (item != null)
                    {
                        OrderHistoryList.Add(item);
                    }
                }
                if (isEndOfResp)
                {
                    OrdInfo = OrderHistoryList.Count > 0 ? OrderHistoryList[OrderHistoryList.Count - 1] : null;
                    UFT_Invoker.InvokeWindow_OrderHistory();
                }
            });
        }
    }
}
