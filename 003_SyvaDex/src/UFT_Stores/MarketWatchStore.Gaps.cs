using MilaBex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class MarketWatchStore
    {
        /// <summary>
        /// After a workspace load rebuilt the docked windows: each open market watch grid takes
        /// back its saved customisation.
        /// </summary>
        public static void RestoreGridColumns()
        {
            foreach (MarketWatchViewModel vm in groupViewModels.Values)
            {
                vm?.thisWin?._MrktWatchGridBx?.LoadColorSettings();
            }
        }

        /// <summary>
        /// Drops a user market watch group (its window was removed): its view model, its name in
        /// the group list and its saved scrips.
        /// </summary>
        public static void aetx(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
                return;
            groupViewModels.Remove(groupName);
            GetGroupNames().Remove(groupName);
            NorenStores.settingsStore.SetValue(GroupKeyPrefix + groupName, string.Empty, string.Empty);
            SaveMarketWatchGroup();
        }

        private static MarketWatchItem depthScrip;

        /// <summary>
        /// The depth of the scrip an order entry form shows: the form's scrip is watched with
        /// its touchline and depth, the scrip it showed before is released. bUnsubscribe only
        /// releases the current one (form closed).
        /// </summary>
        public static void UpdateOnDepthSubscription(MarketWatchItem item, bool bUnsubscribe)
        {
            int owner = typeof(MarketWatchStore).GetHashCode();
            if (depthScrip != null && (bUnsubscribe || !ReferenceEquals(depthScrip, item)))
            {
                FeedBroker.UnSubscribeFor_DEPTH_Update(depthScrip.Exchange, depthScrip.Token, false);
                UpdateSubscription(depthScrip, owner, true, false);
                depthScrip = null;
            }
            if (bUnsubscribe || item == null || item.IsBlankRow || string.IsNullOrEmpty(item.Token) || ReferenceEquals(depthScrip, item))
                return;
            depthScrip = UpdateSubscription(item, owner, true, false, false);
            FeedBroker.SubscribeFor_DEPTH_Update(item.Exchange, item.Token, false);
        }
    

        /// <summary>
        /// The scrip a search box of the exchange starts from: the first watched scrip of that
        /// exchange. Null when none is watched.
        /// </summary>
        public static MarketWatchItem GetDefaultScrip(string exchange)
        {
            foreach (MarketWatchItem item in ListOfAllItemAdded)
            {
                if (item != null && !item.IsBlankRow && item.Exchange == exchange)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// The derivatives chain of a scrip: the loaded contracts with an expiry on its symbol, on
        /// each of the user's exchange segments, by expiry, instrument, strike and option type.
        /// </summary>
        public static List<MarketWatchItem> FetchDChain(MarketWatchItem item)
        {
            var chain = new List<MarketWatchItem>();
            string symbol = item?.ScripInfo?.SymbolName;
            if (string.IsNullOrEmpty(symbol))
                return chain;
            foreach (string exchange in (NorenStores.userData.UserExchSegs ?? new List<string>()).Distinct())
            {
                chain.AddRange((ScripsStore.GetBySymbol(exchange, symbol) ?? new List<MarketWatchItem>())
                    .Where(s => s?.ScripInfo != null && !string.IsNullOrEmpty(s.ScripInfo.ExpiryDate)));
            }
            return chain.OrderBy(s => DateTime.TryParse(s.ScripInfo.ExpiryDate, out DateTime expiry) ? expiry : DateTime.MaxValue)
                .ThenBy(s => s.ScripInfo.InstrumentName).ThenBy(s => s.ScripInfo.StrikePrice).ThenBy(s => s.ScripInfo.OptionType).ToList();
        }

        /// <summary>
        /// A window's interest in a scrip (ID: the window): isAdd registers it and subscribes the
        /// touchline, with SEND_TL_DEPTH the depth too (isNenu as the depth watcher takes it);
        /// otherwise the window's interest is released.
        /// </summary>
        public static void ProcessandLive_Subscribe_Unsubscribe_MarketWatch(MarketWatchItem item, int ID, bool isAdd, bool isNenu, bool SEND_TL_DEPTH = false)
        {
            if (item == null)
                return;
            if (!isAdd)
            {
                UpdateSubscription(item, ID, true, false);
                return;
            }
            UpdateSubscription(item, ID, true, false, false);
            if (SEND_TL_DEPTH)
                DepthScripWatcher.Calc_DepthEntry(item, ID, isNenu);
        }

        /// <summary>
        /// Watches a scrip for the store itself (CSBParser's spread scrip): its touchline is
        /// subscribed, bForce sends the subscription again.
        /// </summary>
        public static void AddMwItemToQueue(MarketWatchItem item, bool bForce)
        {
            UpdateSubscription(item, typeof(MarketWatchStore).GetHashCode(), true, bForce, false);
        }
    }
}
