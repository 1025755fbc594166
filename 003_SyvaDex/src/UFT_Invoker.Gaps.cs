using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public static partial class UFT_Invoker
    {
        /// <summary>
        /// Sell (or buy) a holding on the exchange the user picked from the holdings menu
        /// ("Sell on NSE" / "Sell on BSE"): the order window opens on that exchange's scrip of the
        /// holding. Nothing opens when the holding is not listed there.
        /// </summary>
        public static void ConvertOrderToSellBSEorNSE(HoldingsItem hItem, bool IsBid, string exchange)
        {
            if (hItem == null) return;

            MarketWatchItem scrip = exchange == "BSE" ? hItem.BSEmwItem : hItem.NSEmwItem;
            if (scrip == null) return;

            InvokeOrderPage1(scrip, IsBid, false, 0, null);
        }

        /// <summary>
        /// Opens the accept/reject window on the kind of pending order given (basket, line,
        /// sub-line, cancel); the window is created on first use and keeps its view model.
        /// </summary>
        public static void LaunchAcceptRejectWindow(OrderInfo mode, object[] param)
        {
            if (NorenStores.NorenWindows.acceptRejectWindow == null)
            {
                NorenStores.NorenWindows.acceptRejectWindow = new AcceptRejectWindow();
            }
            NorenStores.acceptRejectViewModel.oMode = mode;
            InvokeWindow(NorenStores.NorenWindows.acceptRejectWindow, false, param);
        }
    }
}
