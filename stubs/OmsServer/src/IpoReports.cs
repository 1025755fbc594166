// Stand-in for the trading servers (stubs/OmsServer): the IPO desk of the report plug-in (011). The
// issues, their categories' application-number ranges and the accounts' bids come from data/ipo.txt;
// application numbers set by UPDATEAPPNUMBERIPO_ are kept for this run. Own code.
using System.Globalization;
using System.Text.Json;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>The IPO report, one topic per privilege (payload: GetOrderParams as JSON, or none for a client).</summary>
        public static readonly string[] KeysIpoReport = { "UFTCLI", "UFTBRANCH", "UFTACCOUNT", "UFTDEALER" };
        /// <summary>Followed by the exchange (or list name), "_FROM_" and the broker.</summary>
        public const string KeyIpoIssueList = "GETIPOISSUELIST_";
        public const string KeyIpoAppNumber = "UPDATEAPPNUMBERIPO_";
        /// <summary>Followed by the broker.</summary>
        public const string KeyIpoWatchList = "GETIPOWATCHLIST_FROM_";

        /// <summary>Requests served by the start of their name (the rest names the exchange and broker).</summary>
        readonly Dictionary<string, Action<CozyServerRequest>> _prefixHandlers = new Dictionary<string, Action<CozyServerRequest>>();

        List<ScripupdateIpo> _ipoIssues;
        List<string[]> _ipoBids;

        void AddIpoHandlers()
        {
            foreach (string key in KeysIpoReport)
                _handlers[key] = IpoReport;
            _prefixHandlers[KeyIpoIssueList] = req => IpoIssues(req, (exch, issue) => exch == issue.ExchSeg || !IpoIssueList().Any(i => i.ExchSeg == exch));
            _prefixHandlers[KeyIpoWatchList] = req => IpoIssues(req, (exch, issue) => true);
            _prefixHandlers[KeyIpoAppNumber] = IpoAppNumber;
        }

        /// <summary>
        /// data/ipo.txt: ISSUE|Exchange|Symbol|Company|BoardType|ISIN|LotSize|MinLots|FaceValue|TickSize|LowPrice|HighPrice|StartDate|EndDate|StartTime|EndTime,
        /// CATEGORY|Exchange|Symbol|Category|StartAppNo|EndAppNo|CurrentAppNo|Cutoff(Y/N), BID|OrderNo|Account|Exchange|Symbol|Category|Quantity|Price|Status;
        /// prices in rupees. Read once, then kept.
        /// </summary>
        List<ScripupdateIpo> IpoIssueList()
        {
            lock (_prefixHandlers)
            {
                if (_ipoIssues != null)
                    return _ipoIssues;
                _ipoIssues = new List<ScripupdateIpo>();
                _ipoBids = new List<string[]>();
                string path = Path.Combine(DataDir, "ipo.txt");
                foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : Array.Empty<string>())
                {
                    string[] f = line.Trim().Split('|');
                    if (f[0] == "ISSUE" && f.Length >= 16)
                        _ipoIssues.Add(new ScripupdateIpo
                        {
                            ExchSeg = f[1], SymbolName = f[2], CompanyName = f[3], BoardType = f[4], Isin = f[5],
                            LotSize = long.Parse(f[6], CultureInfo.InvariantCulture), MinLotSize = long.Parse(f[7], CultureInfo.InvariantCulture),
                            FaceValue = long.Parse(f[8], CultureInfo.InvariantCulture), TickSize = Catalog.Paise(f[9]),
                            LowerCkt = Catalog.Paise(f[10]), UpperCkt = Catalog.Paise(f[11]),
                            StartDate = f[12], EndDate = f[13], StartTime = f[14], EndTime = f[15],
                        });
                    else if (f[0] == "CATEGORY" && f.Length >= 8)
                        _ipoIssues.FirstOrDefault(i => i.ExchSeg == f[1] && i.SymbolName == f[2])?.IpoCategoryLists.Add(new IpoCategoryList
                        {
                            CategoryName = f[3], StartApplicationNumber = f[4], EndApplicationNumber = f[5], CurrentApplicationNumber = f[6], CutoffAllowed = f[7] == "Y",
                        });
                    else if (f[0] == "BID" && f.Length >= 9)
                        _ipoBids.Add(f);
                }
                return _ipoIssues;
            }
        }

        /// <summary>The broker the request's name ends with ("..._FROM_broker") must be the asker's.</summary>
        void WithIpoBroker(CozyServerRequest req, Action<UserEntry, string> action)
        {
            WithUser(req, user =>
            {
                int from = req.Name.LastIndexOf("_FROM_", StringComparison.Ordinal);
                if (from < 0 || req.Name.Substring(from + 6) != user.BrokerId)
                {
                    Refuse(req, "request " + req.Name + " does not name the broker " + user.BrokerId);
                    return;
                }
                string prefix = _prefixHandlers.Keys.First(k => req.Name.StartsWith(k, StringComparison.Ordinal));
                action(user, from > prefix.Length ? req.Name.Substring(prefix.Length, from - prefix.Length) : string.Empty);
            });
        }

        /// <summary>The issue list (only the exchange named, when it is an exchange of the issues) and the watch list: each issue with its categories.</summary>
        void IpoIssues(CozyServerRequest req, Func<string, ScripupdateIpo, bool> wanted)
        {
            WithIpoBroker(req, (user, exch) =>
            {
                lock (_prefixHandlers)
                    Answer(req, IpoIssueList().Where(i => wanted(exch, i)).Select(i => ProtoBuf.Serializer.DeepClone(i)).ToList());
            });
        }

        /// <summary>
        /// KeyFields as JSON (symbol, start, end, category, Y/N default, optional SME): the category's
        /// application numbers of the exchange's issue are set, the next one to use being the start;
        /// the answer is the issue with that category.
        /// </summary>
        void IpoAppNumber(CozyServerRequest req)
        {
            WithIpoBroker(req, (user, exch) =>
            {
                var keys = JsonDocument.Parse(req.Payload).RootElement.GetProperty("Keys").EnumerateArray().Select(k => k.GetString()).ToList();
                lock (_prefixHandlers)
                {
                    var issue = keys.Count >= 4 ? IpoIssueList().FirstOrDefault(i => i.ExchSeg == exch && i.SymbolName == keys[0]) : null;
                    var category = issue?.IpoCategoryLists.FirstOrDefault(c => c.CategoryName == keys[3]);
                    bool range = keys.Count >= 4 && ulong.TryParse(keys[1], out ulong start) && ulong.TryParse(keys[2], out ulong end) && start > 0 && start <= end;
                    if (category == null || !range)
                    {
                        Refuse(req, category == null ? "no IPO category " + string.Join(" ", keys.Take(4)) + " on " + exch : "application numbers " + keys[1] + "-" + keys[2] + " are not a range");
                        return;
                    }
                    category.StartApplicationNumber = keys[1];
                    category.EndApplicationNumber = keys[2];
                    category.CurrentApplicationNumber = keys[1];
                    var reply = ProtoBuf.Serializer.DeepClone(issue);
                    reply.IpoCategoryLists.RemoveAll(c => c.CategoryName != keys[3]);
                    Write("IPO " + exch + " " + keys[0] + " " + keys[3] + " application numbers " + keys[1] + "-" + keys[2]);
                    Answer(req, new[] { reply });
                }
            });
        }

        /// <summary>
        /// The bids of ipo.txt of the entity the GetOrderParams names (BRANCHID|broker, REGIONID|region,
        /// DEALERID|user, CLIENTID|account; none: the user's accounts), among the user's accounts.
        /// </summary>
        void IpoReport(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string entity = req.Payload == null || req.Payload.Length == 0 ? string.Empty
                    : JsonDocument.Parse(req.Payload).RootElement.TryGetProperty("EntityId", out var e) ? e.GetString() ?? string.Empty : string.Empty;
                string[] by = entity.Split('|');
                var accounts = by.Length < 2 ? user.Accounts
                    : AccountsOf(user, by[0] == "BRANCHID" ? 'B' : by[0] == "REGIONID" ? 'R' : by[0] == "DEALERID" ? 'D' : 'A', by[1]);
                IpoIssueList();
                Answer(req, _ipoBids.Where(b => accounts.Contains(b[2])).Select(b => new SafBroadcastParams
                {
                    NorenOrdNum = ulong.Parse(b[1], CultureInfo.InvariantCulture),
                    AcctId = b[2], UserId = user.UserId, BrokerId = user.BrokerId,
                    ExchSeg = b[3], TradingSymbol = b[4], OrdRemarks = b[5],
                    TransType = "B", PriceType = "LMT",
                    QtyToFill = long.Parse(b[6], CultureInfo.InvariantCulture), PriceToFill = Catalog.Paise(b[7]),
                    OrdStatus = (int)Enum.Parse<OrdState>(b[8]), GuiStatus = (int)Enum.Parse<OrdState>(b[8]), ReportType = (int)Enum.Parse<OrdState>(b[8]),
                }).ToList());
            });
        }
    }
}
