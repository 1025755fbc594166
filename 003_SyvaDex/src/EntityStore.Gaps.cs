using MilaBex;

namespace SyvaDex;

internal sealed partial class EntityStore
{
    /// <summary>
    /// The client search prefix of the user's preferences (the presets' search prefix, aban):
    /// a plug-in's client search starts from it.
    /// </summary>
    public string GetClientSearchPrefix()
    {
        return NorenStores.settingsStore.GetValue(UFTConstants.aban, string.Empty);
    }

    /// <summary>
    /// Set when the user's role has the IVR (call and trade) right; LoginHelper then registers
    /// the handlers of the server's call start and stop requests.
    /// </summary>
    public bool IsIvrEnabled;

    /// <summary>
    /// Admin view of the client search: unless the search is for a logout, it offers only the
    /// account a broadcast picked (BroadcastClientAccount), or nothing while none is picked.
    /// </summary>
    public bool ShowAdmin;

    public AccountInfo BroadcastClientAccount;

    /// <summary>
    /// A call of the client started (true) or ended (false): its orders and trades, as the call
    /// and trade (CNT) book shows them, are subscribed for the call's length.
    /// </summary>
    internal void SetClientSubscription(string clientId, bool subscribe)
    {
        if (subscribe)
        {
            OrderBroker.AddCNTOrderSubscription(clientId);
            return;
        }
        OrderBroker.RemoveCNTOrderSubscription(clientId);
    }

    /// <summary>
    /// The account an entry form preselects when none is chosen: the first PRO account
    /// (HandleUnsubscribedClients keeps them), or empty while there is none.
    /// </summary>
    public string FillBlockedPROs()
    {
        var pros = GetUnsubscribedClients();
        return pros != null && pros.Count > 0 ? pros[0] : string.Empty;
    }

    public void LogStep(string step)
    {
        UFT_Helper.ShowLogMessage(step);
    }

    /// <summary>
    /// Adds a client that the server listed by id only. Known ids are skipped, so a repeated list
    /// adds nothing twice; the name stays empty until QueryClientInfo or a full client list brings it.
    /// </summary>
    public void AddClient(string accountId)
    {
        if (string.IsNullOrWhiteSpace(accountId) || dicClientInfoForClientProp.ContainsKey(accountId))
        {
            return;
        }
        GetAccounts().Add(accountId);
        AccountInfo accountInfo = new AccountInfo();
        accountInfo.AcId = accountId;
        accountInfo.AcIdAcName = accountId;
        dicClientInfoForClientProp.Add(accountId, accountInfo);
    }

    /// <summary>
    /// Adds a user id that the server listed (the users this user acts for) to the session's user
    /// list; a known id is skipped.
    /// </summary>
    public void AddUser(string userId)
    {
        if (string.IsNullOrWhiteSpace(userId))
        {
            return;
        }
        var users = NorenStores.userData.get_UserList();
        if (!users.Contains(userId))
        {
            users.Add(userId);
        }
    }

    /// <summary>
    /// Runs after a list of entities was added: for clients the API gets the new assigned account
    /// ids (as HandleClients does), then the search boxes registered on the clients db refresh.
    /// </summary>
    public void RefreshEntities(NorenConstants.EntityType entityType)
    {
        if (entityType == NorenConstants.EntityType.CLIENT)
        {
            NorenStores.Noren_ApiMain.SetAssignedAcIds(GetAccounts());
        }
        NorenStores.clientsDb?.Fire_Actions(entityType);
    }

    /// <summary>
    /// The accounts logged in under a user: this terminal's client accounts for the logged-in
    /// user; null for any other user (their accounts are not kept here).
    /// </summary>
    public System.Collections.Generic.ICollection<string> CheckAndGetCacheCollectionOfLoggedInAcctsByUserID(string userId)
    {
        if (string.IsNullOrEmpty(userId) || userId != NorenStores.userData.LoggedInUser) return null;
        return GetAccounts();
    }

    /// <summary>
    /// True when the account trades the segment through a custodial participant (a give-up
    /// entity): its exchange details name a participant id for that segment.
    /// </summary>
    public bool CheckForGiveUp(string exchSeg, string acctId)
    {
        return !string.IsNullOrEmpty(GetDealer(exchSeg, GetClientInfo(acctId)));
    }

    /// <summary>
    /// The entity lists of the entity-type viewer that this store has no server list for: the
    /// symbols of the scrips the user watches, the asset classes (market segments) of the user's
    /// exchanges, the user's products, and the empty list of the "all" type.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> GetSymbolEntities()
    {
        return new System.Collections.ObjectModel.ObservableCollection<string>(SyvaDex.UFT_Stores.MarketWatchStore.ListOfAllItemAdded
            .Select(item => item?.ScripInfo?.SymbolName).Where(symbol => !string.IsNullOrEmpty(symbol)).Distinct());
    }

    public System.Collections.ObjectModel.ObservableCollection<string> GetAssetClasses()
    {
        return new System.Collections.ObjectModel.ObservableCollection<string>((NorenStores.userData.UserExchSegs ?? new System.Collections.Generic.List<string>())
            .Select(SyreVex.ExchangePref.GetSegment).Where(segment => !string.IsNullOrEmpty(segment)).Distinct());
    }

    public System.Collections.ObjectModel.ObservableCollection<string> GetProductEntities(string broker)
    {
        return new System.Collections.ObjectModel.ObservableCollection<string>(NorenStores.userData.EnabledProdTypes ?? new System.Collections.Generic.List<string>());
    }

    public System.Collections.ObjectModel.ObservableCollection<string> GetAllEntities()
    {
        return new System.Collections.ObjectModel.ObservableCollection<string>();
    }

    /// <summary>
    /// The client accounts that trade on the exchange segment (an entry of their account details
    /// is for that segment).
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> GetAccountsForExchange(string exchSeg)
    {
        return new System.Collections.ObjectModel.ObservableCollection<string>(GetAccounts()
            .Where(acctId => GetClientInfo(acctId)?.PcodeInfo?.Any(pcode => pcode != null && pcode.ExchSeg == exchSeg) == true));
    }

    /// <summary>
    /// Every participant code (pcode) the exchanges offer, each once, in the order first met.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> cd_exch_unique_pcode()
    {
        var pcodes = new System.Collections.ObjectModel.ObservableCollection<string>();
        foreach (System.Collections.ObjectModel.ObservableCollection<string> dealers in dicDealer.Values)
        {
            foreach (string pcode in dealers)
            {
                if (!string.IsNullOrEmpty(pcode) && !pcodes.Contains(pcode))
                    pcodes.Add(pcode);
            }
        }
        return pcodes;
    }
}
