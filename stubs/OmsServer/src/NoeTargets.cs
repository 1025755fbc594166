// Stand-in for the trading servers (stubs/OmsServer): the NOE target sub-ids of an account, a config item
// of the group the terminal's NOE target sub-id window names. A set (cfgStNoeTgt) keeps the ConfigData's
// data (the sub-ids joined by ',') under the asker's broker, the group and the account (its Name); a get
// (cfgGtNoeTgt) answers what is kept for that account, or nothing. Own code.
using System.Collections.Concurrent;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyNoeTargetSubIdGet = "cfgGtNoeTgt";
        public const string KeyNoeTargetSubIdSet = "cfgStNoeTgt";

        // broker|group|account -> sub-ids joined by ','.
        readonly ConcurrentDictionary<string, string> _noeTargetSubIds = new ConcurrentDictionary<string, string>();

        void AddNoeTargetHandlers()
        {
            _handlers[KeyNoeTargetSubIdSet] = req => WithUser(req, user =>
            {
                var config = Read<ConfigData>(req);
                if (string.IsNullOrEmpty(config.Name))
                {
                    Refuse(req, "no account named for the NOE target sub-ids");
                    return;
                }
                _noeTargetSubIds[user.BrokerId + "|" + config.Group + "|" + config.Name] = config.Data ?? string.Empty;
                req.End(Trailer(CodeOk, StatusOk));
            });
            _handlers[KeyNoeTargetSubIdGet] = req => WithUser(req, user =>
            {
                var config = Read<ConfigData>(req);
                var kept = _noeTargetSubIds.TryGetValue(user.BrokerId + "|" + config.Group + "|" + config.Name, out string data)
                    ? new[] { new ConfigData { BrokerId = user.BrokerId, Group = config.Group, Name = config.Name, Data = data } }
                    : Array.Empty<ConfigData>();
                Answer(req, kept);
            });
        }
    }
}
