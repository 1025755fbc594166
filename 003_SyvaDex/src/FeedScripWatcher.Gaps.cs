using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public static partial class FeedScripWatcher
    {
        /// <summary>
        /// Watches a scrip for a window (the hash it gives): the scrip store's row of the scrip is
        /// registered for the window and its quotes and five-level depth subscribed. Returns that
        /// row, which the feed updates (the argument when the store holds none).
        /// </summary>
        public static MarketWatchItem StartWatchingScrip(MarketWatchItem mwItem, int iWinID, bool bForceSubscribe)
        {
            if (mwItem == null)
                return null;
            return MarketWatchStore.UpdateSubscription(ScripsStore.GetByToken(mwItem.Exchange, mwItem.Token) ?? mwItem, iWinID, true, bForceSubscribe, false);
        }

        /// <summary>Ends a window's watch of the scrip; its feed stops when no other owner is left.</summary>
        public static bool EndWatchingScrip(MarketWatchItem mwItem, int iWinID, bool bForceUnsubscribe)
        {
            return MarketWatchStore.UpdateSubscription(mwItem, iWinID, true, bForceUnsubscribe);
        }
    }
}
