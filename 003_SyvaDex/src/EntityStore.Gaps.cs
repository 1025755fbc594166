using MilaBex;

namespace SyvaDex;

internal sealed partial class EntityStore
{
    /// <summary>
    /// Writes a progress step of the client list handling to the log.
    /// </summary>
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
}
