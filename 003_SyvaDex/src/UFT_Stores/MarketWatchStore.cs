using System.Collections.Generic;
using System.Collections.ObjectModel;
using MilaBex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Who watches which scrip. Each window or view model that shows a scrip registers under its
    /// hash code; the scrip's touchline is subscribed when the first owner asks for it and
    /// unsubscribed when the last owner that asked for it leaves. After a reconnection
    /// UpdateLTP subscribes every watched scrip again. It also holds the auction market watch
    /// view models by name and the scrips they have shown.
    /// </summary>
    public sealed partial class MarketWatchStore
    {
        /// <summary>
        /// Auction market watch view models by watch name.
        /// </summary>
        public static Dictionary<string, AUMarketWatchViewModel> dictionary = new Dictionary<string, AUMarketWatchViewModel>();

        /// <summary>
        /// Every scrip an owner has registered since login, in order of first registration.
        /// </summary>
        public static ObservableCollection<MarketWatchItem> ListOfAllItemAdded { get; } = new ObservableCollection<MarketWatchItem>();

        /// <summary>
        /// 52-week high/low marking setting (read from the settings store at login).
        /// </summary>
        public static bool Is52WkBased = true;

        private static readonly Dictionary<string, WatchEntry> watches = new Dictionary<string, WatchEntry>();

        private sealed class WatchEntry
        {
            public MarketWatchItem Item;
            public readonly HashSet<int> Owners = new HashSet<int>();
            public bool FeedSubscribed;
        }

        public MarketWatchStore()
        {
        }

        /// <summary>
        /// Creates the auction market watch view model of a watch and registers it under the
        /// watch name.
        /// </summary>
        public MarketWatchStore(string watchName, bool bPreDef)
        {
            dictionary[watchName] = new AUMarketWatchViewModel();
        }

        public static ObservableCollection<MarketWatchItem> GetAllItems()
        {
            return new ObservableCollection<MarketWatchItem>(ListOfAllItemAdded);
        }

        /// <summary>
        /// A separator row for a market watch list (no scrip, never subscribed).
        /// </summary>
        public static MarketWatchItem GetBlankMarketWatchScrip()
        {
            return new MarketWatchItem(null) { IsBlankRow = true };
        }

        private static string KeyOf(MarketWatchItem item) => item.Exchange + "|" + item.Token;

        /// <summary>
        /// Registers an owner for a scrip and returns the scrip. With bSubscribe the touchline is
        /// subscribed if it is not yet (bForce sends the subscription again, so the server sends
        /// the current quote once more).
        /// </summary>
        public static MarketWatchItem UpdateSubscription(MarketWatchItem item, int ownerHash, bool bSubscribe, bool bForce, bool bSnapshot)
        {
            if (item == null || item.IsBlankRow || string.IsNullOrEmpty(item.Token))
                return item;
            string key = KeyOf(item);
            if (!watches.TryGetValue(key, out WatchEntry watch))
            {
                watch = new WatchEntry { Item = item };
                watches.Add(key, watch);
            }
            watch.Owners.Add(ownerHash);
            if (!ListOfAllItemAdded.Contains(item))
                ListOfAllItemAdded.Add(item);
            if (bSubscribe && (!watch.FeedSubscribed || bForce))
                watch.FeedSubscribed = FeedBroker.SubscribeFor_MW_Update(item.Exchange, item.Token, bForce) || watch.FeedSubscribed;
            return watch.Item;
        }

        /// <summary>
        /// Removes an owner of a scrip; false when it was not registered for it. When no owner is
        /// left the scrip is forgotten and, with bUnsubscribe, its touchline subscription is ended.
        /// </summary>
        public static bool UpdateSubscription(MarketWatchItem item, int ownerHash, bool bUnsubscribe, bool bForce)
        {
            if (item == null || string.IsNullOrEmpty(item.Token))
                return false;
            return RemoveOwner(KeyOf(item), ownerHash, bUnsubscribe, bForce);
        }

        /// <summary>
        /// UpdateSubscription by exchange and token; the scrip is looked up (or made known) in
        /// the scrip store.
        /// </summary>
        public static MarketWatchItem SubscribeScrip(string exchange, string token, int ownerHash, bool bSubscribe, bool bForce, bool bSnapshot)
        {
            if (string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return null;
            MarketWatchItem item = ScripsStore.GetByToken(exchange, token) ?? ScripsStore.GetOrAddDynamic(exchange, token);
            return UpdateSubscription(item, ownerHash, bSubscribe, bForce, bSnapshot);
        }

        public static void UnSubscribeScrip(string exchange, string token, int ownerHash, bool bUnsubscribe, bool bForce)
        {
            RemoveOwner(exchange + "|" + token, ownerHash, bUnsubscribe, bForce);
        }

        /// <summary>
        /// Subscribes the quote of a scrip given as "exchange|token" for an owner.
        /// </summary>
        public static MarketWatchItem SubscribeQuote(string exchToken, int ownerHash)
        {
            return UpdateSubscription(ScripsStore.GetByTokenKeyOrDynamic(exchToken), ownerHash, true, false, false);
        }

        public static void UnSubscribeQuote(string exchToken, int ownerHash, bool bForce)
        {
            RemoveOwner(exchToken, ownerHash, true, bForce);
        }

        private static bool RemoveOwner(string key, int ownerHash, bool bUnsubscribe, bool bForce)
        {
            if (string.IsNullOrEmpty(key) || !watches.TryGetValue(key, out WatchEntry watch))
                return false;
            bool removed = watch.Owners.Remove(ownerHash);
            if (watch.Owners.Count > 0)
                return removed;
            watches.Remove(key);
            // The touchline is shared with the windows FeedScripWatcher watches it for (snap quotes,
            // ladder): it ends only when none of them is left.
            if (watch.FeedSubscribed && bUnsubscribe && !(FeedScripWatcher.dicTokenSubscribeRefTable.TryGetValue(
                    watch.Item.Exchange + MilaBex.Constants.AtTheRateSymPrepare + watch.Item.Token, out List<int> windows) && windows.Count > 0))
                FeedBroker.UnSubscribeFor_MW_Update(watch.Item.Exchange, watch.Item.Token, bForce);
            return removed;
        }

        /// <summary>
        /// Whether an owner other than ownerHash watches the scrip (FeedScripWatcher ends the
        /// touchline it shares with them only when none does).
        /// </summary>
        public static bool IsWatchedByOthers(string exchange, string token, int ownerHash)
        {
            return watches.TryGetValue(exchange + "|" + token, out WatchEntry watch) && (watch.Owners.Count > 1 || !watch.Owners.Contains(ownerHash));
        }

        /// <summary>
        /// After the feed connection is made again: subscribes every watched scrip once more, so
        /// the server sends their current quotes.
        /// </summary>
        public static void UpdateLTP()
        {
            foreach (WatchEntry watch in watches.Values)
            {
                if (watch.FeedSubscribed)
                    FeedBroker.SubscribeFor_MW_Update(watch.Item.Exchange, watch.Item.Token, true);
            }
        }
    }
}
