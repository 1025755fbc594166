using System.Collections.Generic;
using MilaBex;

namespace SyvaDex
{
    /// <summary>
    /// The entity lists that EntityStore keeps in step with the clients db beside the accounts
    /// (brokers, families, regions, dealers, PRO accounts): per entity type, each id once.
    /// </summary>
    public sealed partial class ClientsDb
    {
        private readonly Dictionary<NorenConstants.EntityType, List<string>> entityLists = new Dictionary<NorenConstants.EntityType, List<string>>();

        /// <summary>
        /// Opens the session's db. It lives in memory: the accounts are loaded from the server at
        /// each login. The firm code names the firm whose accounts it holds.
        /// </summary>
        private bool InitDbConnection(string firmCode)
        {
            FirmCode(firmCode);
            return OpenConnection();
        }

        /// <summary>Adds the regions of the logged-in user's broker.</summary>
        public void AddRegions(List<string> regions)
        {
            if (regions == null)
            {
                return;
            }
            foreach (string region in regions)
            {
                AddEntity(NorenConstants.EntityType.Region, region);
            }
        }

        /// <summary>Adds a broker.</summary>
        public void AddBroker(string brokerId) => AddEntity(NorenConstants.EntityType.BROKER, brokerId);

        /// <summary>Removes every account.</summary>
        public void ClearAccounts() => ExecuteCommand("DELETE FROM AccountInfo");

        /// <summary>Removes every broker.</summary>
        public void ClearBrokers() => ClearEntities(NorenConstants.EntityType.BROKER);

        /// <summary>Adds a family (the group id of several accounts).</summary>
        public void AddFamily(string familyId) => AddEntity(NorenConstants.EntityType.FAMILY, familyId);

        /// <summary>Removes every region.</summary>
        public void ClearRegions() => ClearEntities(NorenConstants.EntityType.Region);

        /// <summary>Adds a PRO (unsubscribed) account.</summary>
        public void AddProAccount(string accountId) => AddEntity(NorenConstants.EntityType.UnSubClient, accountId);

        /// <summary>Removes every family.</summary>
        public void ClearFamilies() => ClearEntities(NorenConstants.EntityType.FAMILY);

        /// <summary>Removes every dealer.</summary>
        public void ClearDealers() => ClearEntities(NorenConstants.EntityType.Dealer);

        private void AddEntity(NorenConstants.EntityType entityType, string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }
            if (!entityLists.TryGetValue(entityType, out List<string> ids))
            {
                ids = new List<string>();
                entityLists.Add(entityType, ids);
            }
            if (!ids.Contains(id))
            {
                ids.Add(id);
            }
        }

        private void ClearEntities(NorenConstants.EntityType entityType)
        {
            if (entityLists.TryGetValue(entityType, out List<string> ids))
            {
                ids.Clear();
            }
        }
    }
}
