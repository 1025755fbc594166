// Stand-in for the trading servers (stubs/OmsServer): the algo assignment of users. The algo names are the
// ALGO_NAMES entry of the ALGO group of config.txt; the algos assigned to a user are kept for this run, as
// they were last sent. Request names as MilaBex's ReqKeys names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyAlgoNames = "aqGtAlgoNms";
        public const string KeyAlgoOfUser = "aqGtUsrAlgos";
        public const string KeyAlgoAssign = "aqSetUsrAlgos";

        readonly Dictionary<string, string> _userAlgos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        void AddAlgoHandlers()
        {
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
    }
}
