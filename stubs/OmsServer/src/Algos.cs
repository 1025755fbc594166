// Stand-in for the trading servers (stubs/OmsServer): the algo assignment of users and the algo positions (from
// the fills). The algo names are the ALGO_NAMES entry of the ALGO group of config.txt; the algos assigned to a
// user are kept for this run, as they were last sent. Request names as MilaBex's ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyAlgoNames = "aqGtAlgoNms";
        public const string KeyAlgoOfUser = "aqGtUsrAlgos";
        public const string KeyAlgoAssign = "aqSetUsrAlgos";
        public const string KeyAlgoPositions = "aqGtPos";

        readonly Dictionary<string, string> _userAlgos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        void AddAlgoHandlers()
        {
            _handlers[KeyAlgoPositions] = AlgoPositions;
            _handlers[KeyAlgoNames] = req => WithUser(req, user =>
            {
                var names = new KeyFields();
                foreach (var entry in Catalog.Config.Where(c => c.Group == "ALGO" && c.Name == "ALGO_NAMES"))
                    names.Keys.AddRange(entry.Data.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                Answer(req, new[] { names });
            });
            _handlers[KeyAlgoOfUser] = req => WithUser(req, user =>
            {
                var asked = Read<UserDataStore>(req);
                string data;
                lock (_userAlgos)
                    _userAlgos.TryGetValue(asked.Name ?? string.Empty, out data);
                Answer(req, new[] { new UserDataStore { Name = asked.Name, Data = data ?? string.Empty } });
            });
            _handlers[KeyAlgoAssign] = req => WithUser(req, user =>
            {
                var sent = Read<UserDataStore>(req);
                if (string.IsNullOrEmpty(sent.Name))
                {
                    Refuse(req, "no user named");
                    return;
                }
                lock (_userAlgos)
                    _userAlgos[sent.Name] = sent.Data ?? string.Empty;
                Write("algos of " + sent.Name + ": " + sent.Data);
                Answer(req, new[] { sent });
            });
        }

        /// <summary>
        /// GetAllPositions: the net positions of the user's accounts in which an algo traded (a fill
        /// of an order placed with an AlgoName), changed at or after UpdateTime (0: all), in the
        /// exchange and product asked (if any); ALERT_MODE names the algos, comma-separated. Every
        /// fill of such a position counts, so a square-off of it leaves it flat.
        /// </summary>
        void AlgoPositions(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var asked = Read<GetAllPositions>(req);
                var algos = Orders.Fills(user).Where(f => !string.IsNullOrEmpty(f.Order.AlgoName))
                    .GroupBy(f => (f.Order.AcctId, f.Order.Scrip.Exchange, f.Order.Scrip.Token, f.Order.Product))
                    .ToDictionary(g => g.Key, g => string.Join(",", g.Select(f => f.Order.AlgoName).Distinct()));
                var answer = new List<GetPositions>();
                foreach (var p in Orders.Positions(user, null))
                {
                    if (p.UpdateTime < asked.UpdateTime || !algos.TryGetValue((p.AcctId, p.ExchSeg, p.Token, p.Product), out string names)
                        || (!string.IsNullOrEmpty(asked.ExchSeg) && p.ExchSeg != asked.ExchSeg)
                        || (!string.IsNullOrEmpty(asked.Product) && p.Product != asked.Product))
                        continue;
                    p.AlertMode = names;
                    answer.Add(p);
                }
                Answer(req, answer);
            });
        }
    }
}
