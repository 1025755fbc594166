/*
 * Keeps the account, family, broker, dealer and region lists that views bind to, and mirrors them
 * into NorenStores.clientsDb. Accounts arrive in bulk through HandleClients(EntityList, bool) or
 * one at a time through the account-details reply handled by MessageUtility. Both paths key each
 * account by id in dicClientInfoForClientProp, so an id is added only once until ResetEntities
 * clears the dictionary and asks the server for fresh lists. Broker, dealer and region getters
 * create an empty collection, send a request with a handler callback and return that collection at
 * once. Default client id lookups combine defaultClientId, selectedBrkAcId, the two assign flags
 * and user preferences.
 */
using CozyMQSpace.Core.Utils;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using SyvaDex;
using static SyvaDex.UFTConstants;

namespace SyvaDex;

internal sealed partial class EntityStore
{
    /// <summary>
    /// Account ids in arrival order, one per id accepted by either HandleClients overload; the bulk
    /// path wraps its adds in BeginUpdate/EndUpdate.
    /// </summary>
    private ObservableCollectionCore<string> _Accounts;

    /// <summary>
    /// Holds family ids, not account ids: both HandleClients overloads add each non-blank FamilyId
    /// here, and ResetEntities clears it together with the families in clientsDb.
    /// </summary>
    private ObservableCollectionCore<string> _ActiveAccounts;

    /// <summary>
    /// Ids collected by HandleUnsubscribedClients; the same ids are registered with
    /// clientsDb.AddProAccount and passed to SetPRO_AcIds.
    /// </summary>
    private ObservableCollection<string> _UnsubscribedClients;

    /// <summary>
    /// Null until the first GetBrokers call, which creates it and sends the broker request only
    /// that once.
    /// </summary>
    private ObservableCollection<string> _Brokers;

    private ObservableCollectionCore<string> _Dealers;

    /// <summary>
    /// The collection most recently created by GetRegions for a new broker key; the same instance
    /// is also the value stored in dicRegion.
    /// </summary>
    private ObservableCollection<string> _Regions;

    private ObservableCollection<DefCliIdPref> _DefCliIdPrefs;

    /// <summary>
    /// Every known account keyed by account id; its keys decide duplicate skipping, ClientIdExist,
    /// GetClientInfo and GetClientName.
    /// </summary>
    private Dictionary<string, AccountInfo> dicClientInfoForClientProp;

    /// <summary>
    /// Broker id to region list; GetRegions registers an empty list and StoreRegions refills that
    /// same instance, so views holding it see the update.
    /// </summary>
    private Dictionary<string, ObservableCollection<string>> dicRegion;

    /// <summary>
    /// Exchange segment to the ids of unsubscribed clients that have details on that segment,
    /// newest first because ids are inserted at index 0.
    /// </summary>
    private Dictionary<string, ObservableCollection<string>> dicDealer;

    /// <summary>
    /// Empty list that GetDealers(string) returns for an empty or unknown segment; the same
    /// instance is returned for every such miss.
    /// </summary>
    private ObservableCollection<string> _defDealer;

    public string defaultClientId;

    /// <summary>
    /// Once true, SetDefaultClientId no longer overwrites defaultClientId; only
    /// ApplyDefaultClientId with an empty id sets it back to false.
    /// </summary>
    public bool defaultClientIdExists;

    /// <summary>
    /// When false, GetDefCliIdPref skips the preference lookups and returns defaultClientId, and
    /// StoreDefCliId stores nothing.
    /// </summary>
    public bool bAssignExchanges;

    /// <summary>
    /// When true, GetSelectedClientId and GetDefCliIdPref return selectedBrkAcId (or empty) and
    /// QueryClientInfo sends no request.
    /// </summary>
    public bool bAssignExchWithPcodes;

    public string selectedBrkAcId = string.Empty;

    public AccountInfo selectedClientAccountInfo;

    /// <summary>
    /// Brokers, dealers and _Regions stay null here; the lazy getters and GetRegions create them on
    /// first use.
    /// </summary>
    public EntityStore()
    {
        SetAccounts(new ObservableCollectionCore<string>());
        SetActiveAccounts(new ObservableCollectionCore<string>());
        dicClientInfoForClientProp = new Dictionary<string, AccountInfo>();
        dicRegion = new Dictionary<string, ObservableCollection<string>>();
        dicDealer = new Dictionary<string, ObservableCollection<string>>();
        SetDefCliIdPrefs(new ObservableCollection<DefCliIdPref>());
        _defDealer = new ObservableCollection<string>();
        defaultClientId = string.Empty;
        SetUnsubscribedClients(new ObservableCollection<string>());
    }

    public ObservableCollectionCore<string> GetAccounts()
    {
        return _Accounts;
    }

    public void SetAccounts(ObservableCollectionCore<string> h)
    {
        _Accounts = h;
    }

    public ObservableCollectionCore<string> GetActiveAccounts()
    {
        return _ActiveAccounts;
    }

    public void SetActiveAccounts(ObservableCollectionCore<string> h)
    {
        _ActiveAccounts = h;
    }

    public ObservableCollection<string> GetUnsubscribedClients()
    {
        return _UnsubscribedClients;
    }

    public void SetUnsubscribedClients(ObservableCollection<string> h)
    {
        _UnsubscribedClients = h;
    }

    public ObservableCollection<string> GetBrokers()
    {
        // The null check makes the request go out only on the first call; later calls return the
        // same collection even while it is still empty.
        if (_Brokers == null)
        {
            _Brokers = new ObservableCollection<string>();
            // A branch admin with this role gets only the logged-in broker, added to clientsDb and
            // the list locally with no server request.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BRANCH_ADMIN && UFT_Helper.IsRoleEnabled(n.cor(-184479896)))
            {
                NorenStores.clientsDb.AddBroker(NorenStores.userData.get_LoggedInBroker());
                _Brokers.Add(NorenStores.userData.get_LoggedInBroker());
                return _Brokers;
            }
            ReqBroker.SendGetBrokers(NorenStores.NorenUFT_Handler.OnBrokerList);
        }
        return _Brokers;
    }

    public void SetBrokers(ObservableCollection<string> h)
    {
        _Brokers = h;
    }

    public ObservableCollectionCore<string> GetDealers()
    {
        // Same lazy pattern as GetBrokers: the dealer request is sent only when the list is first
        // created.
        if (_Dealers == null)
        {
            _Dealers = new ObservableCollectionCore<string>();
            ReqBroker.SendGetDealers(NorenStores.NorenUFT_Handler.OnDealerList);
        }
        return _Dealers;
    }

    public void SetDealers(ObservableCollectionCore<string> h)
    {
        _Dealers = h;
    }

    public ObservableCollection<string> GetRegions(string h)
    {
        // An empty broker id yields null, not an empty list, so callers must check the result.
        if (string.IsNullOrEmpty(h))
        {
            return null;
        }
        // A cached entry is returned even while still empty, so at most one request per broker is
        // sent until ResetEntities asks again.
        if (dicRegion.ContainsKey(h))
        {
            return dicRegion[h];
        }
        // The empty list is registered before the request so that StoreRegions later fills this
        // same instance instead of replacing it.
        _Regions = new ObservableCollection<string>();
        dicRegion.Add(h, _Regions);
        ReqBroker.SendGetRegions(NorenStores.NorenUFT_Handler.OnBrokerRegions, h);
        return _Regions;
    }

    public ObservableCollection<DefCliIdPref> GetDefCliIdPrefs()
    {
        return _DefCliIdPrefs;
    }

    public void SetDefCliIdPrefs(ObservableCollection<DefCliIdPref> h)
    {
        _DefCliIdPrefs = h;
    }

    /// <summary>
    /// Bulk account load: entries with a null item, blank id, blank name or an id already in the
    /// dictionary are skipped, and a repeat within the same list is skipped as well because the
    /// dictionary is updated inside the loop. Family ids are gathered in a set and added after all
    /// accounts. When l is true the default client id is also resolved.
    /// </summary>
    public void HandleClients(EntityList h, bool l)
    {
        if (h == null)
        {
            return;
        }
        AccountInfo accountInfo;
        string item;
        HashSet<string> hashSet = new HashSet<string>();
        // The timer is stopped at the end with the same key; the only early return happens before
        // it starts.
        PerfMonitor.PerfStart(n.cor(-184478062));
        // All account and family inserts into clientsDb in this method happen between this
        // ExecuteCommand call and the one after the family loop.
        NorenStores.clientsDb.ExecuteCommand(n.cor(-184478019));
        // Notifications are batched only when no update is already open; EndUpdate below runs
        // whenever the list is locked at that point.
        if (!GetAccounts().IsLockUpdate)
        {
            GetAccounts().BeginUpdate();
        }
        foreach (EntityListItem entity in h.Entities)
        {
            if (entity != null && !string.IsNullOrWhiteSpace(entity.Id) && !string.IsNullOrWhiteSpace(entity.Name) && !dicClientInfoForClientProp.ContainsKey(entity.Id))
            {
                GetAccounts().Add(entity.Id);
                accountInfo = new AccountInfo();
                accountInfo.AcId = entity.Id;
                accountInfo.AcName = entity.Name;
                accountInfo.AcFamily = entity.FamilyId;
                accountInfo.BrokerId = entity.BrokerId;
                accountInfo.RegionId = entity.Region;
                // The same id, name and surrounding text composition is used by the single-client
                // overload and by the warning in MessageUtility.
                accountInfo.AcIdAcName = entity.Id + n.cor(-184368329) + entity.Name + n.cor(-184395972);
                if (entity.ActExchDetails != null)
                {
                    accountInfo.PcodeInfo.AddRange(entity.ActExchDetails);
                }
                if (!string.IsNullOrWhiteSpace(entity.FamilyId))
                {
                    hashSet.Add(entity.FamilyId);
                }
                dicClientInfoForClientProp.Add(entity.Id, accountInfo);
                NorenStores.clientsDb.Add_Account_Info(accountInfo);
            }
        }
        if (GetAccounts().IsLockUpdate)
        {
            GetAccounts().EndUpdate();
        }
        if (!GetActiveAccounts().IsLockUpdate)
        {
            GetActiveAccounts().BeginUpdate();
        }
        foreach (string item2 in hashSet)
        {
            GetActiveAccounts().Add(item2);
            NorenStores.clientsDb.AddFamily(item2);
        }
        if (GetActiveAccounts().IsLockUpdate)
        {
            GetActiveAccounts().EndUpdate();
        }
        NorenStores.clientsDb.ExecuteCommand(n.cor(-184478140));
        // Actions fire once per entity type after all inserts, not once per account.
        NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.Client);
        NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.FAMILY);
        if (l)
        {
            // With exactly one entity in the list, its id becomes the default directly; with any
            // other count, a saved setting is used only if it names a loaded account.
            if (h.Entities?.Count == 1)
            {
                NorenStores.entityStore.defaultClientId = h.Entities[0].Id;
                defaultClientIdExists = true;
            }
            else
            {
                item = NorenStores.settingsStore.GetValue(UFTConstants.aazf, string.Empty);
                if (!string.IsNullOrEmpty(item) && ClientIdExist(item))
                {
                    defaultClientId = item;
                    defaultClientIdExists = true;
                }
            }
        }
        // The full account list is handed over after every load, not just the new ids.
        NorenStores.Noren_ApiMain.SetAssignedAcIds(GetAccounts());
        // The order and trade subscription refresh runs only when the app is not logging out and
        // at least one of the three roles is enabled.
        if (NorenStores.AppStatus != NorenConstants.AppStatus.logout)
        {
            if (UFT_Helper.IsRoleEnabled(n.cor(-184478126)) || UFT_Helper.IsRoleEnabled(n.cor(-184478098)) || UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
            {
                OrderBroker.Refresh_OrdTrdSub_On_RefreshEntity(NorenStores.userData.LoggedInUser);
            }
        }
        PerfMonitor.PerfStop(n.cor(-184478062));
    }

    /// <summary>
    /// Adds one account from a ClientDetails reply with the same skip rules as the bulk overload.
    /// Unlike it, this overload stores a masked PanNum, adds the family only if not already listed,
    /// fires actions right after the single insert and uses no update batching.
    /// </summary>
    private void HandleClients(ClientDetails h)
    {
        if (h == null)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(h.AcctId) || string.IsNullOrWhiteSpace(h.AcctName))
        {
            return;
        }
        if (dicClientInfoForClientProp.ContainsKey(h.AcctId))
        {
            return;
        }
        GetAccounts().Add(h.AcctId);
        AccountInfo accountInfo = new AccountInfo();
        accountInfo.AcId = h.AcctId;
        accountInfo.AcName = h.AcctName;
        accountInfo.AcFamily = h.FamilyId;
        accountInfo.BrokerId = h.BrokerId;
        accountInfo.RegionId = h.Region;
        accountInfo.AcIdAcName = h.AcctId + n.cor(-184368329) + h.AcctName + n.cor(-184395972);
        // ShouldSerializePanNum is the protobuf-net presence check, so PanNum is copied only when
        // the message carries it, and only after masking.
        if (h.ShouldSerializePanNum())
        {
            accountInfo.PanNum = DataValidator.MaskSensitiveText(h.PanNum);
        }
        if (h.ActExchDetails != null)
        {
            accountInfo.PcodeInfo.AddRange(h.ActExchDetails);
        }
        if (!string.IsNullOrWhiteSpace(h.FamilyId) && !GetActiveAccounts().Contains(h.FamilyId))
        {
            GetActiveAccounts().Add(h.FamilyId);
            NorenStores.clientsDb.AddFamily(h.FamilyId);
        }
        dicClientInfoForClientProp.Add(h.AcctId, accountInfo);
        NorenStores.clientsDb.Add_Account_Info(accountInfo);
        NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.Client);
        NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.FAMILY);
        NorenStores.Noren_ApiMain.SetAssignedAcIds(GetAccounts());
        if (NorenStores.AppStatus != NorenConstants.AppStatus.logout)
        {
            if (UFT_Helper.IsRoleEnabled(n.cor(-184478126)) || UFT_Helper.IsRoleEnabled(n.cor(-184478098)) || UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
            {
                OrderBroker.Refresh_OrdTrdSub_On_RefreshEntity(NorenStores.userData.LoggedInUser);
            }
        }
    }

    public AccountInfo GetClientInfo(string h)
    {
        if (string.IsNullOrEmpty(h))
        {
            return null;
        }
        if (!dicClientInfoForClientProp.TryGetValue(h, out var value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Three outcomes: null for an empty id, empty string for an unknown id, otherwise the stored
    /// AcName.
    /// </summary>
    public string GetClientName(string h)
    {
        if (string.IsNullOrEmpty(h))
        {
            return null;
        }
        if (!dicClientInfoForClientProp.TryGetValue(h, out var value))
        {
            return string.Empty;
        }
        return value?.AcName;
    }

    internal string GetDefaultClientNodeName()
    {
        // The saved node name is returned only in reset-account-on-order-entry mode; otherwise
        // empty.
        if (UFT_Helper.IsResetAccountOnOE())
        {
            return NorenStores.settingsStore.GetValue(UFTConstants.aban, string.Empty);
        }
        return string.Empty;
    }

    public bool ClientIdExist(string h)
    {
        if (string.IsNullOrWhiteSpace(h))
        {
            return false;
        }
        if (dicClientInfoForClientProp.ContainsKey(h))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// h is an exchange segment and l an account id; the check looks in dicDealer via
    /// GetDealers(h), so it is true only when l is listed as an unsubscribed client on that
    /// segment.
    /// </summary>
    internal bool IsDealerExistForClient(string h, string l)
    {
        if (string.IsNullOrWhiteSpace(h) || string.IsNullOrWhiteSpace(l))
        {
            return false;
        }
        ObservableCollection<string> observableCollection = GetDealers(h);
        if (observableCollection == null || observableCollection.Count == 0)
        {
            return false;
        }
        return observableCollection.Contains(l);
    }

    internal string GetSelectedClientId()
    {
        if (bAssignExchWithPcodes)
        {
            if (!string.IsNullOrEmpty(selectedBrkAcId))
            {
                return selectedBrkAcId;
            }
            return string.Empty;
        }
        return defaultClientId;
    }

    /// <summary>
    /// Checks, in order: reset mode gives empty; pcode mode gives selectedBrkAcId or empty; no
    /// exchange assignment, a client user, or a missing h or l gives defaultClientId. Then four
    /// preference keys are tried: a fixed key, one built from l, one built from h, and the h plus
    /// separator plus l key that StoreDefCliId writes. Example: after StoreDefCliId("A", "B", "X")
    /// and no other matching key, the first three lookups miss and "X" is returned.
    /// </summary>
    internal string GetDefCliIdPref(string h, string l)
    {
        if (UFT_Helper.IsResetAccountOnOE())
        {
            return string.Empty;
        }
        if (bAssignExchWithPcodes)
        {
            if (!string.IsNullOrEmpty(selectedBrkAcId))
            {
                return selectedBrkAcId;
            }
            return string.Empty;
        }
        if (!bAssignExchanges)
        {
            return defaultClientId;
        }
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.CLIENT_USER || string.IsNullOrEmpty(h) || string.IsNullOrEmpty(l))
        {
            return defaultClientId;
        }
        if (NorenStores.userData.UserPreference.ContainsKey(n.cor(-184478200)))
        {
            return NorenStores.userData.UserPreference[n.cor(-184478200)];
        }
        if (NorenStores.userData.UserPreference.ContainsKey(n.cor(-184478202) + l))
        {
            return NorenStores.userData.UserPreference[n.cor(-184478202) + l];
        }
        if (NorenStores.userData.UserPreference.ContainsKey(h + n.cor(-184478189)))
        {
            return NorenStores.userData.UserPreference[h + n.cor(-184478189)];
        }
        if (NorenStores.userData.UserPreference.ContainsKey(h + n.cor(-184318481) + l))
        {
            return NorenStores.userData.UserPreference[h + n.cor(-184318481) + l];
        }
        return defaultClientId;
    }

    /// <summary>
    /// Remove runs before Add so that Add never meets an existing key. The same key then updates
    /// the matching DefCliIdPref record, or a new record is appended to _DefCliIdPrefs.
    /// </summary>
    internal void StoreDefCliId(string h, string l, string o)
    {
        if (!bAssignExchanges)
        {
            return;
        }
        NorenStores.userData.UserPreference.Remove(h + n.cor(-184318481) + l);
        NorenStores.userData.UserPreference.Add(h + n.cor(-184318481) + l, o);
        DefCliIdPref defCliIdPref = DefCliIdPref.GetWithKey(h + n.cor(-184318481) + l);
        if (defCliIdPref != null)
        {
            defCliIdPref.strValue = o;
        }
        else
        {
            GetDefCliIdPrefs().Add(new DefCliIdPref(h + n.cor(-184318481) + l, o));
        }
    }

    /// <summary>
    /// Does not set defaultClientIdExists, so repeated calls keep overwriting: MessageUtility calls
    /// it for each newly fetched account, and the last one wins until a default is fixed.
    /// </summary>
    internal void SetDefaultClientId(string h)
    {
        if (!defaultClientIdExists)
        {
            defaultClientId = h;
        }
    }

    internal void ApplyDefaultClientId(string h)
    {
        // An empty id only clears the flag; the previous defaultClientId value stays and
        // GetSelectedClientId still returns it.
        if (string.IsNullOrEmpty(h))
        {
            defaultClientIdExists = false;
            return;
        }
        defaultClientId = h;
        defaultClientIdExists = true;
    }

    /// <summary>
    /// h is a broker id; a null list is ignored. A known broker's list is cleared and refilled in
    /// place so bound views keep their instance; a new broker gets a fresh collection copied from
    /// l.
    /// </summary>
    internal void StoreRegions(string h, List<string> l)
    {
        if (string.IsNullOrEmpty(h))
        {
            return;
        }
        if (l == null)
        {
            return;
        }
        if (dicRegion.ContainsKey(h))
        {
            ObservableCollection<string> observableCollection = dicRegion[h];
            observableCollection.Clear();
            foreach (string item in l)
            {
                observableCollection.Add(item);
            }
        }
        else
        {
            dicRegion.Add(h, new ObservableCollection<string>(l));
        }
        // Only the logged-in broker's regions are copied into clientsDb; the detail view models
        // are notified in every case.
        if (NorenStores.userData.get_LoggedInBroker() == h)
        {
            NorenStores.clientsDb.ClearRegions();
            NorenStores.clientsDb.AddRegions(l);
            NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.Region);
        }
        if (NorenStores.dealerDetailsViewModel != null)
        {
            NorenStores.dealerDetailsViewModel.OnRegionsStored();
        }
        if (NorenStores.accountDetailsViewModel != null)
        {
            NorenStores.accountDetailsViewModel.OnRegionsStored();
        }
        if (NorenStores.investorDetailsViewModel != null)
        {
            NorenStores.investorDetailsViewModel.OnRegionsStored();
        }
    }

    /// <summary>
    /// Clears accounts and families here and in clientsDb, then requests them again, choosing the
    /// request by enabled segments and privilege. Brokers, dealers and cached regions are cleared
    /// and re-requested only for the privileges checked below.
    /// </summary>
    internal void ResetEntities()
    {
        dicClientInfoForClientProp.Clear();
        GetAccounts().Clear();
        GetActiveAccounts().Clear();
        NorenStores.clientsDb.ClearAccounts();
        NorenStores.clientsDb.ClearFamilies();
        // The active-clients request needs the first segment enabled, the second one absent and a
        // non-client user; the second segment alone selects the request with broker and region
        // info; anything else sends the plain client request.
        if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184368192)) && !NorenStores.userData.EnabledSegSet.Contains(n.cor(-184478164)) && NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.CLIENT_USER && NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.CLIENT_NE_USER)
        {
            ReqBroker.SendReqToGetActiveClients(NorenStores.NorenUFT_Handler.OnGetClientsIdList);
        }
        else if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184478164)))
        {
            ReqBroker.SendReqToGetClientsWithBrkRegInfo(NorenStores.NorenUFT_Handler.OnGetClientsIdList);
        }
        else
        {
            ReqBroker.SendReqToGetClients(NorenStores.NorenUFT_Handler.OnGetClientsIdList);
        }
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BROKER)
        {
            NorenStores.clientsDb.ClearBrokers();
            GetBrokers().Clear();
            ReqBroker.SendGetBrokers(NorenStores.NorenUFT_Handler.OnBrokerList);
        }
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BROKER || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BRANCH_ADMIN || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.REGION_ADMIN)
        {
            NorenStores.clientsDb.ClearDealers();
            GetDealers().Clear();
            ReqBroker.SendGetDealers(NorenStores.NorenUFT_Handler.OnDealerList);
        }
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BROKER || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.BRANCH_ADMIN)
        {
            // Each cached broker's list is cleared in place and re-requested, so StoreRegions
            // refills the instances views already hold.
            foreach (KeyValuePair<string, ObservableCollection<string>> item in dicRegion)
            {
                if (item.Value != null)
                {
                    item.Value.Clear();
                }
                ReqBroker.SendGetRegions(NorenStores.NorenUFT_Handler.OnBrokerRegions, item.Key);
            }
        }
    }

    /// <summary>
    /// Entities without ActExchDetails are skipped entirely. For each segment, the id goes to the
    /// front of that segment's dicDealer list, once per segment: ids P1 then P2 on segment S give
    /// [P2, P1].
    /// </summary>
    internal void HandleUnsubscribedClients(EntityList h)
    {
        if (h == null)
        {
            return;
        }
        ObservableCollection<string> observableCollection;
        foreach (EntityListItem entity in h.Entities)
        {
            if (entity != null && !string.IsNullOrWhiteSpace(entity.Id) && entity.ActExchDetails != null)
            {
                GetUnsubscribedClients().Add(entity.Id);
                NorenStores.clientsDb.AddProAccount(entity.Id);
                foreach (ActExchDetails exchangeDetails in entity.ActExchDetails)
                {
                    if (exchangeDetails == null)
                    {
                        continue;
                    }
                    if (!dicDealer.ContainsKey(exchangeDetails.ExchSeg))
                    {
                        observableCollection = new ObservableCollection<string>();
                        observableCollection.Insert(0, entity.Id);
                        dicDealer.Add(exchangeDetails.ExchSeg, observableCollection);
                    }
                    else
                    {
                        observableCollection = dicDealer[exchangeDetails.ExchSeg];
                        if (!observableCollection.Contains(entity.Id))
                        {
                            observableCollection.Insert(0, entity.Id);
                        }
                    }
                }
            }
        }
        NorenStores.clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.UnSubClient);
        NorenStores.Noren_ApiMain.SetPRO_AcIds(GetUnsubscribedClients());
    }

    /// <summary>
    /// Segment-keyed lookup into dicDealer; unlike the parameterless GetDealers, it sends no
    /// request.
    /// </summary>
    internal ObservableCollection<string> GetDealers(string h)
    {
        if (string.IsNullOrEmpty(h))
        {
            return _defDealer;
        }
        if (dicDealer.ContainsKey(h))
        {
            return dicDealer[h];
        }
        return _defDealer;
    }

    internal string GetDealer(string h, string l)
    {
        if (string.IsNullOrEmpty(h))
        {
            return string.Empty;
        }
        if (string.IsNullOrEmpty(l))
        {
            return string.Empty;
        }
        // An unknown account id gives a null AccountInfo, which the overload turns into an empty
        // string.
        AccountInfo clientInfo = GetClientInfo(l);
        return GetDealer(h, clientInfo);
    }

    /// <summary>
    /// Starts from a copy of the user list. A found dealer goes to index 0 and the first empty
    /// entry is removed; with no dealer, an empty entry is put at index 0 unless the list already
    /// has one somewhere.
    /// </summary>
    internal ObservableCollection<string> GetClientDealerList(string exch, string clientId)
    {
        ObservableCollection<string> observableCollection = new ObservableCollection<string>(NorenStores.userData.get_UserList());
        string dealer = GetDealer(exch, clientId);
        if (!string.IsNullOrWhiteSpace(dealer))
        {
            observableCollection.Remove(string.Empty);
            observableCollection.Insert(0, dealer);
        }
        else if (!observableCollection.Contains(string.Empty))
        {
            observableCollection.Insert(0, string.Empty);
        }
        return observableCollection;
    }

    internal string GetDealer(string h, AccountInfo l)
    {
        if (string.IsNullOrEmpty(h))
        {
            return string.Empty;
        }
        if (l == null)
        {
            return string.Empty;
        }
        // The first PcodeInfo entry whose segment matches wins; later matches are ignored.
        foreach (ActExchDetails pcode in l.PcodeInfo)
        {
            if (pcode != null && pcode.ExchSeg == h)
            {
                return pcode.ParticId;
            }
        }
        return string.Empty;
    }

    internal void QueryClientInfo(string h)
    {
        if (string.IsNullOrEmpty(h))
        {
            return;
        }
        // In pcode mode no account details are fetched, so MessageUtility never adds accounts from
        // this path.
        if (bAssignExchWithPcodes)
        {
            return;
        }
        if (UFT_Helper.IsRoleEnabled(n.cor(-184368192)) && UFT_Helper.IsRoleEnabled(n.cor(-184368149)))
        {
            NorenStores.reqBroker.SendGetAccountDetails(MessageUtility, h, h);
        }
    }

    /// <summary>
    /// Runs synchronously on the WPF dispatcher because it changes collections that views bind to.
    /// When l is false and t has bytes, t is decoded as ClientDetails; otherwise t is checked for
    /// an error text and o, decoded as ASCII, is added to the error.
    /// </summary>
    public void MessageUtility(IExtensible h, bool l, byte[] o, byte[] t)
    {
        Application.Current.Dispatcher.Invoke(delegate
        {
            if (!l && t != null)
            {
                ClientDetails clientDetails = UFT_Convertor.ProtoDeSerializer<ClientDetails>(t, true);
                if (clientDetails == null)
                {
                    return;
                }
                // This CustFirm value marks a rejection, and no account is added.
                if (clientDetails.CustFirm == n.cor(-184319602))
                {
                    string text = string.Empty;
                    if (o != null)
                    {
                        text = ASCIIEncoding.ASCII.GetString(o);
                    }
                    NotifyManager.NotifyError(n.cor(-184479455) + text, true);
                }
                else
                {
                    // The account is stored first, then reported, then offered as default through
                    // SetDefaultClientId.
                    HandleClients(clientDetails);
                    NotifyManager.NotifyWarning(n.cor(-184478015) + clientDetails.AcctId + n.cor(-184368329) + clientDetails.AcctName + n.cor(-184395972), true);
                    NorenStores.entityStore.SetDefaultClientId(clientDetails.AcctId);
                }
            }
            else if (NorenUtils.GetErrorMsg(t, '"', '"') == n.cor(-184477983))
            {
                string text2 = string.Empty;
                if (o != null)
                {
                    text2 = ASCIIEncoding.ASCII.GetString(o);
                }
                NotifyManager.NotifyError(n.cor(-184479455) + text2, true);
            }
        });
    }

    /// <summary>
    /// Acknowledges a subscribe request: success only when the first key names a known account. o
    /// must be a List&lt;Msg&gt; or null because SendResponse casts it.
    /// </summary>
    public void MessageUtilityForSubscribeClient(IExtensible h, byte[] l, object o)
    {
        Application.Current.Dispatcher.Invoke(delegate
        {
            string notifyId = n.cor(-184477953) + NorenStores.userData.LoggedInUser;
            if (h == null)
            {
                SendResponse(notifyId, false, o);
                return;
            }
            // Only Keys[0] is checked and passed on; any further keys are ignored.
            KeyFields keyFields = h as KeyFields;
            if (keyFields == null || keyFields.Keys == null || keyFields.Keys.Count == 0 || !ClientIdExist(keyFields.Keys[0]))
            {
                SendResponse(notifyId, false, o);
            }
            else
            {
                SendResponse(notifyId, true, o);
                SetClientSubscription(keyFields.Keys[0], true);
            }
        });
    }

    /// <summary>
    /// Mirror of the subscribe handler with its own notify id prefix and false passed to
    /// SetClientSubscription.
    /// </summary>
    public void MessageUtilityForUnsubscribeClient(IExtensible h, byte[] l, object o)
    {
        Application.Current.Dispatcher.Invoke(delegate
        {
            string notifyId = n.cor(-184478080) + NorenStores.userData.LoggedInUser;
            if (h == null)
            {
                SendResponse(notifyId, false, o);
                return;
            }
            KeyFields keyFields = h as KeyFields;
            if (keyFields == null || keyFields.Keys == null || keyFields.Keys.Count == 0 || !ClientIdExist(keyFields.Keys[0]))
            {
                SendResponse(notifyId, false, o);
            }
            else
            {
                SendResponse(notifyId, true, o);
                SetClientSubscription(keyFields.Keys[0], false);
            }
        });
    }

    public static void SendResponse(string reqmsgId, bool success, object reply)
    {
        Ack ack = new Ack();
        // A rejection reason is set only on failure; the Ack is serialized and sent to the request
        // endpoint under reqmsgId.
        ack.ReqStatus = (success ? n.cor(-184318975) : n.cor(-184317295));
        if (!success)
        {
            ack.RejReason = n.cor(-184478153);
        }
        byte[] msg = ApiUtils.ProtoSerialize(ack);
        NorenStores.Noren_ApiMain.NorenApi_SendResponse(string.Empty, NorenStores.Noren_ApiMain._req_endpoint, reqmsgId, msg, (List<Msg>)reply);
    }
}
