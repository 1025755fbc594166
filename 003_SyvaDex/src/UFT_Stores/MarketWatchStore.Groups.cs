using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MilaBex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The market watch groups. Each group (table) has one view model whose list holds the
    /// group's scrips; a scrip put into a group is subscribed for that view model. The user's
    /// groups are kept in the settings store: the group names as one list, and per group its
    /// scrips as "exchange|token" keys (a separator row as the blank-symbol marker).
    /// SaveMarketWatchGroup writes them; GetWatchListViewModel reads a group back the first time
    /// a window asks for it.
    /// </summary>
    public sealed partial class MarketWatchStore
    {
        private const string GroupListKey = "MarketWatchGroups";
        private const string GroupKeyPrefix = "MarketWatchGroup_";

        /// <summary>
        /// Names of the special (read-only) tables. They get no add-scrip control and are not
        /// saved.
        /// </summary>
        public static List<string> StringTbls = new List<string>();

        /// <summary>
        /// Most market watch groups the user may have (USER_MWS of the login reply); -1 when the
        /// reply sets no limit.
        /// </summary>
        public static int MaxUserMws = -1;

        private static readonly Dictionary<string, MarketWatchViewModel> groupViewModels = new Dictionary<string, MarketWatchViewModel>(StringComparer.OrdinalIgnoreCase);
        private static ObservableCollection<string> groupNames;

        /// <summary>
        /// Takes the user's market watch limit from the login reply; text that is not a number
        /// means no limit.
        /// </summary>
        public static void SetUserMws(string userMws)
        {
            MaxUserMws = int.TryParse(userMws?.Trim(), out int count) ? count : -1;
        }

        /// <summary>
        /// The user's groups: the saved ones first, then any opened since.
        /// </summary>
        public static ObservableCollection<string> GetGroupNames()
        {
            if (groupNames == null)
            {
                groupNames = new ObservableCollection<string>();
                List<string> saved = null;
                UFT_Helper.TryDeserailizeString(NorenStores.settingsStore.GetValue(GroupListKey, string.Empty), ref saved);
                foreach (string name in saved ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(name) && !groupNames.Contains(name))
                        groupNames.Add(name);
                }
            }
            return groupNames;
        }

        /// <summary>
        /// Registers a market watch window's view model under its table name; a user table also
        /// joins the group names.
        /// </summary>
        public static void AddMarketWatch(SyvaDex.MarketWatch win)
        {
            if (win == null || win._mvm == null)
                return;
            string name = string.IsNullOrEmpty(win._tblName) ? win._mvm.GroupName : win._tblName;
            if (string.IsNullOrEmpty(name))
                return;
            groupViewModels[name] = win._mvm;
            if (!win._SpecialTbl && !StringTbls.Contains(name) && !GetGroupNames().Contains(name))
                GetGroupNames().Add(name);
        }

        /// <summary>
        /// The view model of a group. The first call for a group creates it (the default group
        /// uses the one made at start-up) and fills it with the group's saved scrips.
        /// </summary>
        public static MarketWatchViewModel GetWatchListViewModel(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
                return null;
            if (groupViewModels.TryGetValue(groupName, out MarketWatchViewModel vm))
                return vm;
            vm = NorenStores.mktWatchViewModel != null && string.Equals(NorenStores.mktWatchViewModel.GroupName, groupName, StringComparison.OrdinalIgnoreCase)
                ? NorenStores.mktWatchViewModel
                : new MarketWatchViewModel(groupName);
            groupViewModels[groupName] = vm;

            List<string> keys = null;
            UFT_Helper.TryDeserailizeString(NorenStores.settingsStore.GetValue(GroupKeyPrefix + groupName, string.Empty), ref keys);
            foreach (string key in keys ?? new List<string>())
                AddToGroup(vm, FindSavedScrip(groupName, key), true, false, false, -1);
            return vm;
        }

        /// <summary>
        /// Adds the scrips picked in a window (market watch items) to a group, each at the end.
        /// </summary>
        public static void AddScrips(string groupName, List<object> scrips)
        {
            MarketWatchViewModel vm = GetWatchListViewModel(groupName);
            if (vm == null || scrips == null)
                return;
            foreach (object scrip in scrips)
                AddToGroup(vm, scrip as MarketWatchItem, true, true, false, -1);
        }

        /// <summary>
        /// Adds one scrip, given as "exchange|token" or the blank-symbol marker, to a group at the
        /// row asked for (-1: at the focused row). bForce subscribes it again even when it is
        /// already subscribed.
        /// </summary>
        public static bool UpdateMarketWatchScrip(string groupName, string scripKey, bool isAtBottom, bool showErrorMsg, bool bForce, int rowIndex)
        {
            return AddToGroup(GetWatchListViewModel(groupName), FindScrip(scripKey), isAtBottom, showErrorMsg, bForce, rowIndex);
        }

        /// <summary>
        /// Adds one scrip, given by exchange and token, to a group at the focused row.
        /// </summary>
        public static bool UpdateMarketWatchScrip(string groupName, string exchange, string token, bool showErrorMsg)
        {
            return UpdateMarketWatchScrip(groupName, exchange + "|" + token, false, showErrorMsg, false, -1);
        }

        /// <summary>
        /// Puts the deleted scrips kept in the recycle map back into a group (at the end) and
        /// takes them out of the map.
        /// </summary>
        public static void RestoreScrip(string groupName)
        {
            MarketWatchViewModel vm = GetWatchListViewModel(groupName);
            if (vm == null)
                return;
            foreach (MarketWatchItem item in MarketWatchViewModel.getMrktWatchRecycleMap.Values.ToList())
            {
                if (AddToGroup(vm, item, true, false, false, -1))
                    vm.RemoveFromRecycle(item);
            }
        }

        /// <summary>
        /// Saves the group names and the scrips of every user group (special tables are not
        /// saved), then the contracts the saved groups hold (SaveContracts).
        /// </summary>
        public static void SaveMarketWatchGroup()
        {
            foreach (KeyValuePair<string, MarketWatchViewModel> group in groupViewModels)
            {
                if (StringTbls.Contains(group.Key) || group.Value?.MrktWatchList == null)
                    continue;
                List<string> keys = group.Value.MrktWatchList
                    .Select(item => item.IsBlankRow ? CALVERIXConstants.BlankSymbol : item.Exchange + "|" + item.Token)
                    .ToList();
                string strKeys = string.Empty;
                UFT_Helper.TrySerializeString(keys, ref strKeys);
                NorenStores.settingsStore.SetValue(GroupKeyPrefix + group.Key, strKeys, string.Empty);
            }

            string strNames = string.Empty;
            UFT_Helper.TrySerializeString(GetGroupNames().ToList(), ref strNames);
            NorenStores.settingsStore.SetValue(GroupListKey, strNames, string.Empty);
            SaveContracts();
        }

        /// <summary>
        /// Opens (or brings back) the market watch panel of the default group and of every saved
        /// user group, so a restored dock layout finds them.
        /// </summary>
        public static void OpenMarketWatchGroups()
        {
            UFT_Invoker.InvokeMarketWatch(UFTConstants.abfd, false);
            foreach (string name in GetGroupNames().ToList())
            {
                if (!string.Equals(name, UFTConstants.abfd, StringComparison.OrdinalIgnoreCase))
                    UFT_Invoker.InvokeMarketWatch(name, false);
            }
        }

        /// <summary>
        /// Adds the scrip of an index watch row to the current market watch (at the end).
        /// </summary>
        public static bool AddItemToTheList(SyvaDex.IndexItems indexItem)
        {
            return AddToCurrentMarketWatch(indexItem?.mwItem);
        }

        /// <summary>
        /// Adds the scrip of a spot rate row to the current market watch (at the end).
        /// </summary>
        public static bool Watch(SyvaDex.SpotRateItem spotRate)
        {
            return AddToCurrentMarketWatch(spotRate?.mwItem);
        }

        private static bool AddToCurrentMarketWatch(MarketWatchItem item)
        {
            return AddToGroup(UFT_Helper.GetCurMktWatchVM(), item, true, true, false, -1);
        }

        /// <summary>
        /// UpdateSubscription for a scrip given as "exchange|token".
        /// </summary>
        public static MarketWatchItem UpdateSubscription(string exchToken, int ownerHash, bool bSubscribe, bool bForce, bool bSnapshot)
        {
            return UpdateSubscription(FindScrip(exchToken), ownerHash, bSubscribe, bForce, bSnapshot);
        }

        /// <summary>
        /// Subscribes a scrip given as "exchange|token" for an owner (bForce: again, even when it
        /// is subscribed already).
        /// </summary>
        public static MarketWatchItem UpdateScripSubscription(string exchToken, int ownerHash, bool bSubscribe, bool bForce)
        {
            return UpdateSubscription(FindScrip(exchToken), ownerHash, bSubscribe, bForce, false);
        }

        /// <summary>
        /// The scrip of an "exchange|token" key (made known to the scrip store when it is not
        /// loaded), or a separator row for the blank-symbol marker.
        /// </summary>
        private static MarketWatchItem FindScrip(string scripKey)
        {
            if (string.IsNullOrEmpty(scripKey))
                return null;
            if (scripKey == CALVERIXConstants.BlankSymbol)
                return GetBlankMarketWatchScrip();
            MarketWatchItem item = ScripsStore.GetByTokenKeyOrDynamic(scripKey);
            if (item != null)
                return item;
            string[] parts = scripKey.Split('|');
            return parts.Length == 2 ? ScripsStore.GetOrAddDynamic(parts[0], parts[1]) : null;
        }

        private static bool AddToGroup(MarketWatchViewModel vm, MarketWatchItem item, bool isAtBottom, bool showErrorMsg, bool bForce, int rowIndex)
        {
            if (vm == null || item == null)
                return false;
            if (!vm.AddScripMW(item, isAtBottom, showErrorMsg, rowIndex))
                return false;
            if (!item.IsBlankRow)
                UpdateSubscription(item, vm.GetHashCode(item), true, bForce, false);
            return true;
        }

        /// <summary>
        /// Scrip keys ("exchange|token") of the default market watch whose scrips the loaded scrip
        /// master does not have (filled by LoadDefaultWatch).
        /// </summary>
        public static List<string> MissingScripKeys = new List<string>();

        /// <summary>
        /// After the main window is up: loads the default market watch from its saved scrips. Keys
        /// of scrips that are not loaded go to MissingScripKeys; with rfq their details are asked for from the
        /// server (they join when the reply comes). True when every saved scrip was found.
        /// </summary>
        public static bool LoadDefaultWatch(bool rfq)
        {
            MissingScripKeys.Clear();
            List<string> keys = null;
            UFT_Helper.TryDeserailizeString(NorenStores.settingsStore.GetValue(GroupKeyPrefix + UFTConstants.abfd, string.Empty), ref keys);
            foreach (string key in keys ?? new List<string>())
            {
                if (string.IsNullOrEmpty(key) || key == CALVERIXConstants.BlankSymbol || ScripsStore.GetByTokenKey(key) != null)
                    continue;
                MissingScripKeys.Add(key);
                string[] parts = key.Split('|');
                if (rfq && parts.Length == 2)
                    ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, parts[0], parts[1]);
            }
            GetWatchListViewModel(UFTConstants.abfd);
            return MissingScripKeys.Count == 0;
        }

        /// <summary>
        /// After the scrip master download at login: the saved group names are read (the groups'
        /// scrips can be found now).
        /// </summary>
        public static void LoadGroupNames()
        {
            GetGroupNames();
        }

        /// <summary>
        /// The app is ready: every watched scrip's touchline is subscribed (again).
        /// </summary>
        public static void ResubscribeAll()
        {
            UpdateLTP();
        }

        /// <summary>
        /// The token list an index publishes (the watch-group window's index mode): its scrips as
        /// "exchange:token" specifiers.
        /// </summary>
        public sealed class IndexTokens
        {
            public List<string> tokenSpecifiers { get; set; } = new List<string>();
        }

        /// <summary>
        /// Token lists by the index's publish name.
        /// </summary>
        public static Dictionary<string, IndexTokens> TokenDict = new Dictionary<string, IndexTokens>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Scrips held for a roll-over into the default market watch.
        /// </summary>
        public static List<MarketWatchItem> RollOverList = new List<MarketWatchItem>();

        /// <summary>
        /// The group colours of the config reply (one entry per '|'-separated value); empty until
        /// the reply came.
        /// </summary>
        public static List<string> MWS_Colors = new List<string>();

        /// <summary>
        /// How many scrips have their touchline subscribed now.
        /// </summary>
        public static int iCounter => watches.Values.Count(w => w.FeedSubscribed);

        /// <summary>
        /// Config reply with the group colours: fills MWS_Colors.
        /// </summary>
        public static void OnGroupColorsResponse(ProtoBuf.IExtensible response, bool isResFailed, byte[] reqID, byte[] payload)
        {
            if (isResFailed || response is not OmsProtos.ConfigData confData || string.IsNullOrEmpty(confData.Data))
                return;
            MWS_Colors.Clear();
            MWS_Colors.AddRange(confData.Data.Split('|', StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// The predefined groups: the special (read-only) tables, each under its own name.
        /// </summary>
        public static ObservableCollection<PreDefGrpItem> GetPreDefGroups()
        {
            return new ObservableCollection<PreDefGrpItem>(StringTbls.Select(name => new PreDefGrpItem { actualName = name, publishName = name }));
        }

        /// <summary>
        /// Opens (or brings forward) the market watch of a predefined group.
        /// </summary>
        public static void ActivatePreDefGroup(PreDefGrpItem group)
        {
            if (group == null || string.IsNullOrEmpty(group.actualName))
                return;
            if (!UFT_Invoker.ActivateWindow(group.actualName))
                UFT_Invoker.InvokeMarketWatch(group.actualName, true);
        }

        /// <summary>
        /// Deletes user groups: their names, view models and saved scrips; an open market watch
        /// panel of the group is closed.
        /// </summary>
        public static void RemoveGroup(List<string> names)
        {
            foreach (string name in names ?? new List<string>())
                RemoveGroup(name);
        }

        public static void RemoveGroup(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            GetGroupNames().Remove(name);
            groupViewModels.Remove(name);
            NorenStores.settingsStore.SetValue(GroupKeyPrefix + name, string.Empty, string.Empty);
            if (NorenStores.HashdocWindow.TryGetValue(name.ToUpper(), out SyreVex.UFT_DockWindow panel) && panel != null)
            {
                NorenStores.NorenWindows.mainWindow.pvs.DockController.RemovePanel(panel);
                NorenStores.HashdocWindow.Remove(name.ToUpper());
            }
            SaveMarketWatchGroup();
        }

        /// <summary>
        /// Adds a scrip given as "exchange:token" (or the blank-row spec) to a group.
        /// </summary>
        public static bool AddUnsubMWSNToUFTGroup(string groupName, string scripSpec, bool isAtBottom, bool showErrorMsg, bool bForce)
        {
            if (string.IsNullOrEmpty(scripSpec))
                return false;
            string key = scripSpec == UFTConstants.BlankRowSpec ? CALVERIXConstants.BlankSymbol : scripSpec.Replace(':', '|');
            if (!GetGroupNames().Contains(groupName))
                GetGroupNames().Add(groupName);
            return UpdateMarketWatchScrip(groupName, key, isAtBottom, showErrorMsg, bForce, -1);
        }

        /// <summary>
        /// A user group was made or renamed: the groups are saved so it is there at the next login.
        /// </summary>
        public static void SetUMWActivated()
        {
            SaveMarketWatchGroup();
        }

        /// <summary>
        /// Saves every group (names and scrips).
        /// </summary>
        public static void SaveAllItemsToJason()
        {
            SaveMarketWatchGroup();
        }

        /// <summary>
        /// Exports the user groups to a file: group name -> its "exchange|token" keys, as JSON.
        /// </summary>
        public static bool SaveMWToPath(string path)
        {
            try
            {
                Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>();
                foreach (string name in GetGroupNames())
                {
                    MarketWatchViewModel vm = GetWatchListViewModel(name);
                    groups[name] = vm?.MrktWatchList == null ? new List<string>() : vm.MrktWatchList
                        .Select(item => item.IsBlankRow ? CALVERIXConstants.BlankSymbol : item.Exchange + "|" + item.Token).ToList();
                }
                System.IO.File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(groups));
                return true;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Imports groups exported by SaveMWToPath; the scrips are added to groups of the same name.
        /// </summary>
        public static bool LoadMWFromPath(string path)
        {
            try
            {
                var groups = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, List<string>>>(System.IO.File.ReadAllText(path));
                if (groups == null)
                    return false;
                foreach (KeyValuePair<string, List<string>> group in groups)
                {
                    if (!GetGroupNames().Contains(group.Key))
                        GetGroupNames().Add(group.Key);
                    foreach (string key in group.Value ?? new List<string>())
                        UpdateMarketWatchScrip(group.Key, key, true, false, false, -1);
                }
                SaveMarketWatchGroup();
                return true;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Imports a file of the old format: one scrip per line as "exchange:token" (or
        /// "exchange|token"), into a group named after the file.
        /// </summary>
        public static bool LoadMWFromPathOld(string path)
        {
            try
            {
                string groupName = System.IO.Path.GetFileNameWithoutExtension(path);
                bool added = false;
                foreach (string line in System.IO.File.ReadAllLines(path))
                {
                    if (!string.IsNullOrWhiteSpace(line))
                        added |= AddUnsubMWSNToUFTGroup(groupName, line.Trim(), true, false, false);
                }
                if (added)
                    SaveMarketWatchGroup();
                return added;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes the selected scrips from the group's market watch; false when nothing is
        /// selected there.
        /// </summary>
        public static bool DeletSelectedScripfromWatchList(string groupName, bool bSelectNext)
        {
            MarketWatchViewModel vm = GetWatchListViewModel(groupName);
            if (vm?.SelectedItem == null)
                return false;
            vm.DeleteScrip();
            return true;
        }
    }
}
