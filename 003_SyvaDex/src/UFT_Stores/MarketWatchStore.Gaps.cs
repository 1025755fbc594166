using System;
using System.Collections.Generic;
using System.Linq;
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
        public static void DropGroup(string groupName)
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
        /// otherwise the window's interest is released, its depth interest with it (the depth
        /// watcher keeps windows by exchange and token and passes over one it does not hold).
        /// </summary>
        public static void ProcessandLive_Subscribe_Unsubscribe_MarketWatch(MarketWatchItem item, int ID, bool isAdd, bool isNenu, bool SEND_TL_DEPTH = false)
        {
            if (item == null)
                return;
            if (!isAdd)
            {
                UpdateSubscription(item, ID, true, false);
                DepthScripWatcher.Remove_DepthEntry(new DepthWatchItem { Exchange = item.Exchange, Token = item.Token }, ID, isNenu);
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

        private const string ContractsKey = "MarketWatchContracts";

        /// <summary>
        /// The contracts (scrips with an expiry) the saved groups hold, by "exchange|token", as
        /// SaveContracts saved them: once a contract has expired the scrip master no longer has
        /// it, and this is what is known of it.
        /// </summary>
        private static Dictionary<string, SyreVex.ScripData> savedContracts;

        private static Dictionary<string, SyreVex.ScripData> SavedContracts
        {
            get
            {
                if (savedContracts == null)
                {
                    UFT_Helper.TryDeserailizeString(NorenStores.settingsStore.GetValue(ContractsKey, string.Empty), ref savedContracts);
                    savedContracts ??= new Dictionary<string, SyreVex.ScripData>();
                }
                return savedContracts;
            }
        }

        /// <summary>
        /// The expired contracts found in the groups loaded so far, by "exchange|trading symbol":
        /// the names of the groups that hold each. The scrip rollover lists them.
        /// </summary>
        public static Dictionary<string, List<string>> SubScriptPrevTrdSymDict = new Dictionary<string, List<string>>();

        /// <summary>
        /// The expired contract of each SubScriptPrevTrdSymDict key: its next series is the
        /// loaded contract with the same symbol, instrument, option type and strike
        /// (ScripsStore.GetContractItem).
        /// </summary>
        public static Dictionary<string, SyreVex.ScripData> PrevToNewScrip_Dict = new Dictionary<string, SyreVex.ScripData>();

        /// <summary>Rows of expired contracts in the groups, by "exchange|token" (one row item per contract).</summary>
        private static readonly Dictionary<string, MarketWatchItem> expiredRows = new Dictionary<string, MarketWatchItem>();

        /// <summary>
        /// The scrip of a saved key of a group being loaded. A contract that the scrip master no
        /// longer has and whose expiry is past is noted for the rollover (SubScriptPrevTrdSymDict,
        /// PrevToNewScrip_Dict) and stays in the group as a row of its saved details until it is
        /// rolled over or deleted; any other key is found as FindScrip finds it.
        /// </summary>
        private static MarketWatchItem FindSavedScrip(string groupName, string key)
        {
            if (string.IsNullOrEmpty(key) || ScripsStore.GetByTokenKey(key) != null || !SavedContracts.TryGetValue(key, out SyreVex.ScripData contract)
                || !DateTime.TryParse(contract?.ExpiryDate, out DateTime expiry) || expiry.Date >= DateTime.Today)
                return FindScrip(key);
            string prevKey = contract.Exchange + "|" + contract.TradingSymbol;
            PrevToNewScrip_Dict[prevKey] = contract;
            if (!SubScriptPrevTrdSymDict.TryGetValue(prevKey, out List<string> groups))
                SubScriptPrevTrdSymDict[prevKey] = groups = new List<string>();
            if (!groups.Contains(groupName))
                groups.Add(groupName);
            if (!expiredRows.TryGetValue(key, out MarketWatchItem row))
                expiredRows[key] = row = new MarketWatchItem(contract);
            return row;
        }

        /// <summary>
        /// Keeps the contracts of the saved groups (every group's saved keys: a loaded scrip's
        /// details, else those kept before), so an expired one can be rolled over at a later login.
        /// </summary>
        private static void SaveContracts()
        {
            var contracts = new Dictionary<string, SyreVex.ScripData>();
            foreach (string name in GetGroupNames())
            {
                List<string> keys = null;
                UFT_Helper.TryDeserailizeString(NorenStores.settingsStore.GetValue(GroupKeyPrefix + name, string.Empty), ref keys);
                foreach (string key in keys ?? new List<string>())
                {
                    SyreVex.ScripData contract = ScripsStore.GetByTokenKey(key)?.ScripInfo;
                    if (contract == null)
                        SavedContracts.TryGetValue(key, out contract);
                    if (!string.IsNullOrEmpty(contract?.ExpiryDate))
                        contracts[key] = contract;
                }
            }
            savedContracts = contracts;
            string strContracts = string.Empty;
            UFT_Helper.TrySerializeString(contracts, ref strContracts);
            NorenStores.settingsStore.SetValue(ContractsKey, strContracts, string.Empty);
        }

        /// <summary>
        /// The loaded user groups as they are saved, each as one {group name: its rows as
        /// "exchange|trading symbol"} (the rollover reads a row's place in its group from them).
        /// </summary>
        public static List<string> SavedWatchLists
        {
            get
            {
                var lists = new List<string>();
                foreach (KeyValuePair<string, MarketWatchViewModel> group in groupViewModels)
                {
                    if (StringTbls.Contains(group.Key) || group.Value?.MrktWatchList == null)
                        continue;
                    var rows = new Dictionary<string, List<string>>
                    {
                        [group.Key] = group.Value.MrktWatchList.Select(item => item.IsBlankRow ? CALVERIXConstants.BlankSymbol : item.Exchange + "|" + item.Trading_Symbol).ToList()
                    };
                    string strRows = string.Empty;
                    UFT_Helper.TrySerializeString(rows, ref strRows);
                    lists.Add(strRows);
                }
                return lists;
            }
        }

        /// <summary>
        /// Rolls a group's expired contracts over to a scrip given as "exchange|trading symbol":
        /// each expired row of the group whose next series it is leaves the group (and the
        /// rollover's lists), and the scrip takes its place; without such a row it goes to the
        /// row asked for (-1: the focused row). False when the scrip is not loaded or the group
        /// already has it.
        /// </summary>
        public static bool TryRemoveSubScript(string groupName, string scripKey, bool isAtBottom, bool showErrorMsg, bool bForce, int rowIndex)
        {
            MarketWatchItem newItem = ScripsStore.GetByExchTrdSymKey(scripKey);
            MarketWatchViewModel vm = GetWatchListViewModel(groupName);
            if (newItem == null || vm?.MrktWatchList == null)
                return false;
            foreach (KeyValuePair<string, List<string>> prev in SubScriptPrevTrdSymDict.Where(entry => entry.Value.Contains(groupName)).ToList())
            {
                SyreVex.ScripData contract = PrevToNewScrip_Dict[prev.Key];
                if (ScripsStore.GetContractItem(contract.Exchange, contract.SymbolName, contract.InstrumentName, contract.OptionType, contract.StrikePrice.ToString()) != newItem)
                    continue;
                MarketWatchItem row = vm.MrktWatchList.FirstOrDefault(item => !item.IsBlankRow && item.Exchange == contract.Exchange && item.Token == contract.Token);
                if (row != null)
                {
                    rowIndex = vm.MrktWatchList.IndexOf(row);
                    vm.MrktWatchList.Remove(row);
                    vm.MrktWatchCardList.Remove(row);
                    UnSubscribeQuote(row.Exchange + "|" + row.Token, vm.GetHashCode(row), false);
                }
                // A new list: the rollover may be going through the old one.
                List<string> groups = prev.Value.Where(name => name != groupName).ToList();
                SubScriptPrevTrdSymDict[prev.Key] = groups;
                if (groups.Count == 0)
                {
                    SubScriptPrevTrdSymDict.Remove(prev.Key);
                    PrevToNewScrip_Dict.Remove(prev.Key);
                }
            }
            return AddToGroup(vm, newItem, isAtBottom, showErrorMsg, bForce, rowIndex);
        }

        /// <summary>
        /// After a rollover: the groups and the contracts they hold are saved.
        /// </summary>
        public static void SaveFeedAndSubscriptionDicts()
        {
            SaveMarketWatchGroup();
        }
    }
}
