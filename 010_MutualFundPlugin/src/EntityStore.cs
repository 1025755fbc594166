using OmsProtos;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace MutualFundPlugin
{
    /// <summary>
    /// Client details keyed by account id. The map is static yet recreated by every constructor
    /// call, so making a new EntityStore clears it.
    /// </summary>
    public class EntityStore
    {
        public static Dictionary<string, ClientDetails> ClientDetailsMap;
        public EntityStore()
        {
            ClientDetailsMap = new Dictionary<string, ClientDetails>();
        }
        /// <summary>
        /// A repeated account id replaces the stored details instead of throwing.
        /// </summary>
        public void AddtoClientDetailsMap(ClientDetails clientdet)
        {
            if (!ClientDetailsMap.ContainsKey(clientdet.AcctId))
            {
                ClientDetailsMap.Add(clientdet.AcctId, clientdet);

            }
            else
            {
                ClientDetailsMap[clientdet.AcctId] = clientdet;
            }
        }

        public ClientDetails GetClientDetails(string accountid)
        {
            if(ClientDetailsMap.ContainsKey(accountid))
            {
                return ClientDetailsMap[accountid];
            }
            return null;
        }
    }
}
