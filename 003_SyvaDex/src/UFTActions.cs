/*
 * Host-side implementation of IUFTActions that plug-ins call into. Most members forward to a
 * NorenStores store, ScripsStore, UFT_Helper, UFT_Invoker or a settings store and hand the result
 * back. RequestNavigate reads a target string and a PluginParameters bag and opens an order,
 * history, fill-modify or positions view. Scrip lookups turn the host's MarketWatchItem into
 * ScripData and return null when nothing is found. The watch add and remove methods keep each
 * item's list of plug-in callbacks and its depth-view handler in step with the subscription.
 * Contract enums are mapped onto NorenConstants by name through ToNoren.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using NorenRTD;
using OmsProtos;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using n = SyvaDex.i;
namespace SyvaDex
{
    public sealed class UFTActions : IUFTActions
    {
        public MarketWatchViewModel MarketWatchVM;
        /// <summary>
        /// Each of these three fields is refilled from the entity store by its Get...Ids call. The
        /// same collection instance is returned, so the caller and the field share it.
        /// </summary>
        public ObservableCollection<string> AccountIds;
        public ObservableCollection<string> DealerIds;
        public ObservableCollection<string> FamilyIds;
        /// <summary>
        /// RequestNavigate's positions target writes this field directly through the out argument,
        /// so it holds whatever the most recent such call read.
        /// </summary>
        public string SelectedEntityId = string.Empty;
        /// <summary>
        /// Holds a single callback; each successful RegisterStgBluStsUpdatesCb call replaces the
        /// previous one.
        /// </summary>
        internal Action<AlgoExecutorStatus> StgBluStatusCallback;
        public void RequestNavigate(string source, string target, PluginParameters parameters)
        {
            MarketWatchItem item = null;
            string scripKey;
            // All four common parameters are read before the target is known, whether or not the
            // target uses them.
            parameters.TryGetValue(n.cor(-184324558), out scripKey);
            bool isBuy;
            parameters.TryGetValue(n.cor(-184309214), out isBuy);
            double price;
            parameters.TryGetValue(n.cor(-184330229), out price);
            bool useOrderObject = false;
            parameters.TryGetValue(n.cor(-184313633), out useOrderObject);
            if (target == n.cor(-184506986))
            {
                if (!useOrderObject)
                {
                    try
                    {
                        // scripKey is expected in the form exchange|token, so "X|22" splits into
                        // ["X","22"] and becomes GetByToken("X","22"). A null key, or a key
                        // without '|', throws inside the try and is swallowed, which leaves item
                        // null so that no window opens.
                        string[] parts = scripKey.Split('|');
                        item = ScripsStore.GetByToken(parts[0], parts[1]);
                    }
                    catch
                    {
                    }
                    if (item != null)
                    {
                        UFT_Invoker.InvokeAmoOrderPage(item, isBuy, false, price);
                    }
                }
                else
                {
                    // When the order-object flag is set, the scrip key, side and price are ignored
                    // and the stored order object goes straight to the modify window.
                    object orderObject;
                    parameters.TryGetValue(n.cor(-184488020), out orderObject);
                    if (orderObject != null)
                    {
                        NorenStores.orderBookViewModel.ModifyOrderWindow(orderObject);
                    }
                }
            }
            else if (target == n.cor(-184487946))
            {
                string text;
                parameters.TryGetValue(n.cor(-184331681), out text);
                NorenStores.orderBookViewModel.OrderHistoryCmd(text);
            }
            else if (target == n.cor(-184488037))
            {
                object data;
                parameters.TryGetValue(n.cor(-184476483), out data);
                if (data != null)
                {
                    NorenStores.fillsBookViewModel.CmdClickModifyFillAccount(data);
                }
            }
            else if (target == n.cor(-184289106))
            {
                // The entity id is read straight into the field. Only when the id is non-empty are
                // positions fetched for entity type 4 and the window opened with the id as its
                // only argument.
                parameters.TryGetValue(n.cor(-184352659), out SelectedEntityId);
                if (!string.IsNullOrEmpty(SelectedEntityId))
                {
                    NorenStores.positionsViewModel.GetPositions((NorenConstants.EntityType)4, SelectedEntityId);
                    NorenStores.uft_GCommands.OpenWindow(n.cor(-184477823), new object[] { SelectedEntityId });
                }
            }
            // This log line is written on every call, including calls whose target matches no
            // branch.
            UFT_Helper.ShowLogMessage(n.cor(-184488016), string.Empty, default(NorenConstants.LogMsgType));
        }

        public void RegisterAction(string source, string target, PluginParameters parameters)
        {
        }

        public string GetDefaultClientId()
        {
            return NorenStores.entityStore.GetSelectedClientId();
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above rather than to this
        /// one with its defaults, because C# overload resolution prefers the candidate that needs
        /// no default values filled in.
        /// </summary>
        public string GetDefaultClientId(string exchange = "ALL", string product = "ALL")
        {
            return NorenStores.entityStore.GetDefCliIdPref(exchange, product);
        }

        public string GetClientSearchPrefix()
        {
            return NorenStores.entityStore.GetClientSearchPrefix();
        }

        public void UpdateLastSelectedCliId(string clientId)
        {
            NorenStores.entityStore.SetDefaultClientId(clientId);
        }

        public void FindAndActivateAccount(string accountId)
        {
            NorenStores.entityStore.QueryClientInfo(accountId);
        }

        public AccountInfo GetAccountInfo(string accountId)
        {
            return NorenStores.entityStore.GetClientInfo(accountId);
        }

        public string GetAccountName(string accountId)
        {
            return NorenStores.entityStore.GetClientName(accountId);
        }

        public string GetPCodeForAcId(string accountId, string exchange)
        {
            return NorenStores.entityStore.GetDealer(accountId, exchange);
        }

        public ObservableCollection<string> GetAccountIds()
        {
            AccountIds = NorenStores.entityStore.GetAccounts();
            return AccountIds;
        }

        public ObservableCollection<string> GetDealerIds()
        {
            DealerIds = NorenStores.entityStore.GetDealers();
            return DealerIds;
        }

        public ObservableCollection<string> GetFamilyIds()
        {
            FamilyIds = NorenStores.entityStore.GetActiveAccounts();
            return FamilyIds;
        }

        public ObservableCollection<string> GetPcodesForExch(string exchange)
        {
            // Returns null, not an empty collection, when the user's prop-order flag is off.
            if (NorenStores.userData.get_PropOrdFlag())
            {
                return NorenStores.entityStore.GetDealers(exchange);
            }
            return null;
        }

        public void ShowMessageBox(Window owner, string title, string message, ApiConstants.IconType icon)
        {
            // Only a title equal to one fixed string keeps the caller's icon; every other title is
            // shown with icon 5.
            if (title == n.cor(-184319985))
            {
                // The fallback is the same number cast straight across, so an icon whose name
                // NorenConstants lacks keeps its numeric value.
                UFT_Helper.ShowMessageBox(owner, title, message, ToNoren(icon, (NorenConstants.IconType)icon));
                return;
            }
            UFT_Helper.ShowMessageBox(owner, title, message, (NorenConstants.IconType)5);
        }

        public int ShowMessageBoxDlg(Window owner, string title, string message, ApiConstants.MsgBoxButtons buttons = (ApiConstants.MsgBoxButtons)6, ApiConstants.IconType icon = (ApiConstants.IconType)4, bool flag = true, string extra = "")
        {
            // Both the buttons and the icon fall back to a plain numeric cast of the caller's
            // value when their names do not map.
            return UFT_Helper.ShowMessageBox(owner, title, message, ToNoren(buttons, (NorenConstants.MsgBoxButtons)buttons), ToNoren(icon, (NorenConstants.IconType)icon), flag, extra);
        }

        public int ShowMessageBoxDailog(Window owner, string title, string message, ApiConstants.MsgBoxButtons buttons = (ApiConstants.MsgBoxButtons)6)
        {
            // The icon is fixed at 4, the flag at true and the extra text at empty.
            return UFT_Helper.ShowMessageBox(owner, title, message, ToNoren(buttons, (NorenConstants.MsgBoxButtons)buttons), (NorenConstants.IconType)4, true, string.Empty);
        }

        public void AddLog(string title, string message, ApiConstants.LogMsgType msgType = default)
        {
            // A log type that does not map falls back to the default NorenConstants log type.
            UFT_Helper.ShowLogMessage(title, message, ToNoren(msgType, default(NorenConstants.LogMsgType)));
        }

        /// <summary>
        /// The plug-in contract's enums (ApiConstants) are numbered apart from NorenConstants, so a
        /// value is carried over by its name; a name NorenConstants lacks (or a number the contract
        /// does not name) gets the fallback.
        /// </summary>
        private static TTo ToNoren<TFrom, TTo>(TFrom value, TTo fallback)
            where TFrom : struct, Enum
            where TTo : struct, Enum
        {
            // IsDefined is checked first because Enum.TryParse also accepts digit strings. An
            // undefined value such as 42 prints as "42" and would otherwise parse into TTo as 42
            // instead of taking the fallback. Name matching is case-sensitive.
            return Enum.IsDefined(typeof(TFrom), value) && Enum.TryParse(value.ToString(), false, out TTo result)
                ? result
                : fallback;
        }

        public void NPlug_SaveSettings(string key, object value, object defaultValue)
        {
            NorenStores.settingsStore.SetValue(key, value, defaultValue);
        }

        public int NPlug_GetSettings(string key, int defaultValue)
        {
            return NorenStores.settingsStore.GetValue(key, defaultValue);
        }

        public bool NPlug_GetSettings(string key, bool defaultValue)
        {
            return NorenStores.settingsStore.GetValue(key, defaultValue);
        }

        public string NPlug_GetSettings(string key, string defaultValue)
        {
            return NorenStores.settingsStore.GetValue(key, defaultValue);
        }

        public void InvokeCustomColumnWindow(object source)
        {
            UFT_Invoker.InvokeWindow_CustomColumn(source);
        }

        public void InvokeCustomizeColorsWindow(object source)
        {
            UFT_Invoker.InvokeWindow_CustomizeColors(source);
        }

        public void InvokePropertyColumnChooserWindow(object source)
        {
            UFT_Invoker.InvokeWindow_PropertyColumnChooser(source);
        }

        public List<string> GetEnabledExchange()
        {
            List<string> exchanges = new List<string>();
            // User exchange segments come first and interop exchanges follow; a name present in
            // both lists appears twice.
            exchanges.AddRange(NorenStores.userData.UserExchSegs);
            exchanges.AddRange(NorenStores.userData.InteropExchs);
            return exchanges;
        }

        public string GetTokenFromSymbol(string symbol, string exchange)
        {
            // Returns an empty string, not null, when the symbol is not found on that exchange.
            MarketWatchItem item = ScripsStore.GetByTradingSymbol(exchange, symbol);
            if (item != null)
            {
                return item.Token;
            }
            return string.Empty;
        }

        public void NPlugShow_DebugMessage(Exception ex)
        {
            UFT_Helper.LogException(ex);
        }

        public ObservableCollection<PropertyItem> LoadFromPropertyGridStore(string key)
        {
            return UFT_SettingStore.GetPropertyGridItems(key);
        }

        public void AddToPropertyGridStore(string key, ObservableCollection<PropertyItem> items)
        {
            UFT_SettingStore.SetPropertyGridItems(key, items);
        }

        public List<string> Load_Prop_Template_File(string fileName)
        {
            return UFT_SettingStore.ReadTemplateLines(fileName);
        }

        public int GetUserPrivilege()
        {
            return (int)NorenStores.userData.UserPrivilege;
        }

        public List<string> NPlug_GetColumnProfilesList(string key)
        {
            return UFT_SettingStore.GetColumnProfileNames(key);
        }

        public List<string> GetProductsForExch(string exchange)
        {
            return NorenStores.userData.GetProductTypes(exchange, default(UFTConstants.OrderMode), false, false, false, string.Empty);
        }

        public List<string> GetOrderTypes()
        {
            return NorenStores.userData.GetOrderTypes((UFTConstants.OrderMode)4, string.Empty, string.Empty);
        }

        public string GetProdLibName(string product)
        {
            return ExchProd_Data.ConvertProduct(product, (NorenConstants.UFTDataForm)1);
        }

        public void ShowToastMessage(string message, int duration, bool flag)
        {
            NotifyManager.NotifyLog(message, duration, flag);
        }

        public string[] FormEntityName(string name)
        {
            return UFT_Convertor.FormEntityTypeName(name);
        }

        public string GetLoggedInUser()
        {
            return NorenStores.userData.LoggedInUser;
        }

        /// <summary>
        /// This lookup and the three below return the item's ScripInfo, or null when ScripsStore
        /// finds nothing.
        /// </summary>
        public ScripData GetScripData(string exchange, string symbol, string expiry, string strike, string optionType)
        {
            MarketWatchItem item = ScripsStore.FindContract(exchange, symbol, expiry, strike, optionType);
            if (item != null)
            {
                return item.ScripInfo;
            }
            return null;
        }

        public ScripData GetScripInfoFrmTrdSym(string exchange, string tradingSymbol)
        {
            MarketWatchItem item = ScripsStore.GetByTradingSymbol(exchange, tradingSymbol);
            if (item != null)
            {
                return item.ScripInfo;
            }
            return null;
        }

        public ScripData GetScripInfoFrmToken(string exchange, string token)
        {
            MarketWatchItem item = ScripsStore.GetByToken(exchange, token);
            if (item != null)
            {
                return item.ScripInfo;
            }
            return null;
        }

        public ScripData GetScripInfoFrmToken(string key)
        {
            MarketWatchItem item = ScripsStore.GetByTokenKey(key);
            if (item != null)
            {
                return item.ScripInfo;
            }
            return null;
        }

        public bool SetScripAlerts(List<Pairs> pairs)
        {
            // A null or empty list places no alert and returns false.
            if (pairs == null || pairs.Count == 0)
            {
                return false;
            }
            string token, exchange, remarks, condition;
            double alertValue = 0d;
            string empty = string.Empty;
            condition = empty;
            remarks = empty;
            exchange = empty;
            token = empty;
            // Keys are matched against five fixed names, and unknown keys are skipped. A repeated
            // key overwrites the earlier value. Any field left unset reaches PlaceScripAlert as an
            // empty string, or as 0 for the alert value.
            foreach (Pairs pair in pairs)
            {
                if (pair.Key == n.cor(-184339488))
                {
                    exchange = pair.Value;
                }
                else if (pair.Key == n.cor(-184323629))
                {
                    token = pair.Value;
                }
                else if (pair.Key == n.cor(-184488126))
                {
                    alertValue = GeneralConvertor.GetDoubleValue(pair.Value);
                }
                else if (pair.Key == n.cor(-184488110))
                {
                    condition = pair.Value;
                }
                else if (pair.Key == n.cor(-184327550))
                {
                    remarks = pair.Value;
                }
            }
            return ScripAlertUtil.PlaceScripAlert(exchange, token, alertValue, condition, remarks);
        }

        public List<ScripData> GetScripInfoFrmUniqueKey(string key)
        {
            // Returns null rather than an empty list when no peers are found; otherwise it returns
            // one ScripData per peer, in the same order.
            List<MarketWatchItem> items = ScripsStore.GetPeers(key);
            if (items == null || items.Count == 0)
            {
                return null;
            }
            List<ScripData> result = new List<ScripData>();
            foreach (MarketWatchItem item in items)
            {
                result.Add(item.ScripInfo);
            }
            return result;
        }

        public void AddToDocumentGroup(UFT_DockWindow window, string groupName)
        {
            UFT_Invoker.InvokeDockWindow(window, groupName, null);
        }

        public string GetProdUiAliasName(string product)
        {
            return ExchProd_Data.ConvertProduct(product, default(NorenConstants.UFTDataForm));
        }

        public bool IsRoleEnabled(string roleKey)
        {
            return UFT_Helper.IsRoleEnabled(roleKey);
        }

        public string GetApplicationAppDataPath()
        {
            return UFTConstants.USER_FOLDERPATH;
        }

        public DateTime GetDatetimeFromEpoch(long epochSeconds)
        {
            // Negative epochs are clamped to 0 first, because casting -1 straight to ulong would
            // wrap to 18446744073709551615.
            return MilaBex.UFT_Convertor.GetDateTimeFromUnixTime(epochSeconds < 0 ? 0UL : (ulong)epochSeconds);
        }

        public string GetUserSettingsPath()
        {
            return UFTConstants.aavg;
        }

        public string GetWorkSpacePath()
        {
            return UFTConstants.aavf;
        }

        public ObservableCollection<string> GetEnabledUsers()
        {
            return NorenStores.userData.get_UserList();
        }

        public ObservableCollection<string> GetOnlineUsers()
        {
            return NorenStores.userData.get_LoginUserList();
        }

        public bool ORD_ValidatePrice(string price, ScripData scrip, UIElement element, Window owner, string caption)
        {
            return DataValidator.ValidatePrice(price, scrip, element, owner, caption);
        }

        public bool RemoveWatchFromPlugin(string exchange, string token, int watchId, bool flag = true, bool force = false)
        {
            // Returns true whatever the unsubscribe does.
            MarketWatchStore.UnSubscribeScrip(exchange, token, watchId, flag, force);
            return true;
        }

        public bool RemoveWatchFromPlugin(Action<MwItem> callback, string exchange, string token, int watchId, bool flag = true, bool force = false)
        {
            // If the scrip is unknown or the callback is null, nothing is changed and true is
            // returned.
            MarketWatchItem item = ScripsStore.GetByToken(exchange, token);
            if (item != null && callback != null)
            {
                if (item.SelMarketWatchItemClbk != null)
                {
                    item.SelMarketWatchItemClbk.Remove(callback);
                    // UpdateDepthView is unhooked from the item only after its last plug-in
                    // callback has been removed.
                    if (item.SelMarketWatchItemClbk.Count == 0)
                    {
                        item.PropertyChanged -= UFT_Helper.UpdateDepthView;
                    }
                }
                return MarketWatchStore.UpdateSubscription(item, watchId, flag, force);
            }
            return true;
        }

        public bool AddWatchFromPlugin(Action<MwItem> callback, string exchange, string token, int watchId, bool flag = true, bool force = false)
        {
            // The scrip is subscribed even when callback is null, since only the callback
            // bookkeeping needs a non-null callback. The method returns true in every case.
            MarketWatchItem item = MarketWatchStore.SubscribeScrip(exchange, token, watchId, flag, force, false);
            if (item != null && callback != null)
            {
                if (item.SelMarketWatchItemClbk == null)
                {
                    // The callback list is created on the first callback registered for this item.
                    item.SelMarketWatchItemClbk = new List<Action<MwItem>>();
                }
                item.SelMarketWatchItemClbk.Add(callback);
                // UpdateDepthView is hooked on every add, while RemoveWatchFromPlugin unhooks it
                // only once the list is empty.
                item.PropertyChanged += UFT_Helper.UpdateDepthView;
                UFT_Helper.ShowSelectedBookItem(item, callback);
            }
            return true;
        }

        public object GetWatchProperty(string key, string propertyName, ApiConstants.DataType dataType = default)
        {
            return GetWatchPropertyValue(key, propertyName, dataType, false);
        }

        public bool RemoveWatchFromPlugin_Feed(string exchange, string token, int watchId, bool flag = true, bool force = false)
        {
            // An unknown scrip is skipped, and true is still returned.
            MarketWatchItem item = ScripsStore.GetByToken(exchange, token);
            if (item != null)
            {
                FeedScripWatcher.Remove(item.FeedWatch, watchId, flag);
            }
            return true;
        }

        public bool AddWatchFromPlugin_Feed(string exchange, string token, int watchId, bool flag = true, bool force = false)
        {
            FeedScripWatcher.Add(ScripsStore.GetByToken(exchange, token), watchId, flag);
            return true;
        }

        public object GetWatchProperty_Feed(string key, string propertyName, ApiConstants.DataType dataType = default)
        {
            return GetWatchPropertyValue(key, propertyName, dataType, true);
        }

        private object GetWatchPropertyValue(string key, string propertyName, ApiConstants.DataType dataType, bool fromFeed)
        {
            // An unknown key and any exception both yield null, so a caller cannot tell a missing
            // scrip from a failed property read.
            try
            {
                MarketWatchItem item = ScripsStore.GetByTokenKey(key);
                if (item == null)
                {
                    return null;
                }
                // The feed variant reads from the item's FeedWatch when there is one and otherwise
                // falls back to the item itself.
                if (fromFeed && item.FeedWatch != null)
                {
                    return PropertyAccessorService.GetValue(item.FeedWatch, propertyName, true);
                }
                return PropertyAccessorService.GetValue(item, propertyName, false);
            }
            catch
            {
                return null;
            }
        }

        public void RefreshScripInfo(string exchange, string token)
        {
            // No request is sent unless both exchange and token are non-empty; the reply is routed
            // to the OnGetScripUpdates handler.
            if (string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
            {
                return;
            }
            ReqBroker.Send_GetScripsInfoRequest(new OnResponse(NorenStores.NorenUFT_Handler.OnGetScripUpdates), exchange, token, true);
        }

        public void algoPlugin_SubmitCallBack(AlgoExecutor executor, object state)
        {
            NorenStores.bluStore.bluModifyNonBluSubline(executor, state);
        }

        public void algoPlugin_Accept_FIXWO(string orderId)
        {
            // The call does nothing when there is no order id or the accept/reject view model does
            // not exist.
            if (string.IsNullOrEmpty(orderId) || NorenStores.acceptRejectViewModel == null)
            {
                return;
            }
            NorenStores.acceptRejectViewModel.AssignBook(orderId);
        }

        public void InvokeWindow(WindowBase window, bool isModal = false, object[] args = null)
        {
            UFT_Invoker.InvokeWindow(window, isModal, args);
        }

        public void InvokeWindow(string windowKey, object[] args = null)
        {
            if (string.IsNullOrEmpty(windowKey))
            {
                return;
            }
            // A lone ScripData argument is replaced in the caller's own array by the host's
            // MarketWatchItem, found by exchange and trading symbol. If no match exists, that slot
            // becomes null. Args of any other shape pass through unchanged.
            if (args != null && args.Length == 1)
            {
                ScripData scrip = args[0] as ScripData;
                if (scrip != null)
                {
                    args[0] = ScripsStore.GetByTradingSymbol(scrip.Exchange, scrip.TradingSymbol);
                }
            }
            NorenStores.uft_GCommands.OpenWindow(windowKey, args);
        }

        public object GetRibbonMenuBarItem(string key)
        {
            // Returns null for a blank key or for a key missing from barButtonItems.
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }
            if (!NorenStores.barButtonItems.ContainsKey(key))
            {
                return null;
            }
            return NorenStores.barButtonItems[key];
        }

        public double getNav(string key)
        {
            MarketWatchItem item = ScripsStore.GetByTokenKey(key);
            // Returns 0 when the key is unknown or the item has no feed info.
            if (item != null && item.feedInfo != null)
            {
                return UFT_Convertor.GetDoubleValue(item.feedInfo.Nav);
            }
            return 0d;
        }

        public string ReadConfigSetting(string key)
        {
            return UFTConfig.GetConfigValue(key);
        }

        public List<string> GetAllSenderCompoIds()
        {
            return NorenStores.bluStore.GetSenderCompIds();
        }

        public bool IsSenderCompoIdIsValid(string senderCompId)
        {
            return NorenStores.bluStore.HasTargetSubIds(senderCompId);
        }

        public List<string> GetTargetSubIds(string senderCompId)
        {
            return NorenStores.userData.GetTargetSubIds(senderCompId);
        }

        public bool IsTargetSubIsValid(string senderCompId, string targetSubId)
        {
            return NorenStores.bluStore.IsTargetSubIdOf(senderCompId, targetSubId);
        }

        public List<string> GetAccountGroups()
        {
            List<string> groups = new List<string>();
            // Returns an empty list, not null, when there are no client group names.
            if (NorenStores.userData.get_ClientGroupNames() != null)
            {
                groups.AddRange(NorenStores.userData.get_ClientGroupNames());
            }
            return groups;
        }

        public List<string> GetAccountIdsUnderGroup(string group)
        {
            List<string> accounts = new List<string>();
            // A blank or unknown group gives an empty list. A found group is copied into a new
            // list, so changing the result leaves ClientGroups as it was.
            if (string.IsNullOrWhiteSpace(group))
            {
                return accounts;
            }
            if (!NorenStores.userData.ClientGroups.ContainsKey(group))
            {
                return accounts;
            }
            accounts.AddRange(NorenStores.userData.ClientGroups[group]);
            return accounts;
        }

        public INorenApi SetupNewConnection(string name, List<string> hosts)
        {
            return NorenStores.Noren_ApiMain.SetupNewConnection(name, hosts);
        }

        public bool IsConnectionActive(string name, string host)
        {
            return NorenStores.Noren_ApiMain.IsConnectionActive(name, host);
        }

        public bool RegisterStgBluStsUpdatesCb(Action<AlgoExecutorStatus> callback)
        {
            // A null callback is rejected, and any earlier registration stays in place.
            if (callback == null)
            {
                return false;
            }
            StgBluStatusCallback = callback;
            return true;
        }

        public AlgoBasketOrderInfo GetBluInfo(string senderCompId, string targetSubId, string bluId)
        {
            return NorenStores.bluStore.GetAlgoBasketOrderInfo(senderCompId, targetSubId, bluId);
        }

        public bool IsBluUnderHold(string senderCompId, string targetSubId, string bluId)
        {
            return NorenStores.bluStore.IsHoldOnCall(senderCompId, targetSubId, bluId);
        }

        public string BluQtyPriceValidation(string senderCompId, string targetSubId, string bluId, string exchange, string quantity, string price)
        {
            return NorenStores.bluStore.ValidateAlgoRequest(senderCompId, targetSubId, bluId, exchange, quantity, price);
        }

        public void ShowAlgoNotifications(string message, int level)
        {
            // Levels above 1 are shown as errors; 0 and 1 as plain notices.
            NorenStores.bluStore.Order_Status_Notification(message, level <= 1);
        }

        public string MaskPANData(string pan)
        {
            return DataValidator.MaskSensitiveText(pan);
        }

        public bool IsAlertsDefSettingsEnabled()
        {
            return NorenStores.bluAlertStore.BluAlertChconditionCheck();
        }

        public string decodeErrMsg(byte[] data)
        {
            return NorenUtils.GetErrorMsg(data, '"', '"');
        }
    }
}
