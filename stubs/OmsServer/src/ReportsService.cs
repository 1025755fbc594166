// Stand-in for the trading servers (stubs/OmsServer): the account reports of the terminal's risk
// desk: the ban/delta report (the derivative positions of an entity), the corporate actions (from
// data/corpactions.txt), the bulk pay-out (against the available cash of LimitsService.cs) and the
// eDIS report (the sell fills of holdings). Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        // The ban/delta report of all the user's accounts, and per account, broker, dealer, family and region.
        public const string KeyBanDelta = "slGtBanDlt";
        public const string KeyPrevBanDelta = "slGtPrvBanDlt";
        public const string KeyBanSymPrefix = "slGtBanSym:";
        public const string KeyCorpActions = "smGtCorpAct";
        public const string KeyBulkPayout = "crBlkPyOut";
        public static readonly string[] KeysEdisReport = { "crGtEdisRpt", "crGtEdisRpt:N", "crGtEdisRpt:MF" };

        readonly Dictionary<string, long> _paidOutPaise = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        void AddReportsHandlers()
        {
            _handlers[KeyBanDelta] = req => WithUser(req, user => Answer(req, DerivativePositions(user, user.Accounts)));
            _handlers[KeyPrevBanDelta] = _handlers[KeyBanDelta];
            foreach (char level in "ABDFR")
            {
                char by = level;
                _handlers[KeyBanSymPrefix + by] = req => WithUser(req, user =>
                {
                    string search = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                    Answer(req, DerivativePositions(user, AccountsOf(user, by, search)));
                });
            }
            _handlers[KeyCorpActions] = req => WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string symbol = keys.Count > 2 ? keys[2] : string.Empty;
                Answer(req, CorporateActions().Where(c => string.IsNullOrEmpty(symbol) || c.Symbol == symbol));
            });
            _handlers[KeyBulkPayout] = BulkPayout;
            foreach (string key in KeysEdisReport)
                _handlers[key] = req => WithUser(req, user => Answer(req, EdisRows(user)));
        }

        /// <summary>
        /// The accounts of the user a ban/delta search names: A the account, F the account (no
        /// families are kept), B / R / D the accounts of the users of that broker, region or dealer id.
        /// </summary>
        List<string> AccountsOf(UserEntry user, char by, string search)
        {
            if (by == 'A' || by == 'F')
                return user.Accounts.Where(a => a.Equals(search, StringComparison.OrdinalIgnoreCase)).ToList();
            var owners = Catalog.Users.Values.Where(u =>
                (by == 'B' && u.BrokerId == search) || (by == 'R' && u.Region == search) || (by == 'D' && u.UserId.Equals(search, StringComparison.OrdinalIgnoreCase)));
            return owners.SelectMany(u => u.Accounts).Where(user.Accounts.Contains).Distinct().ToList();
        }

        /// <summary>The open positions of these accounts in derivatives (scrips with an expiry), one GetPositionsDelta each.</summary>
        List<GetPositionsDelta> DerivativePositions(UserEntry user, IEnumerable<string> accounts)
        {
            var wanted = new HashSet<string>(accounts, StringComparer.OrdinalIgnoreCase);
            return Orders.Positions(user, null)
                .Where(p => wanted.Contains(p.AcctId) && !string.IsNullOrEmpty(Catalog.FindScrip(p.ExchSeg, p.Token)?.Expiry))
                .Select(p => new GetPositionsDelta { Positions = p }).ToList();
        }

        /// <summary>data/corpactions.txt: Symbol|Type|ExDate|RecordDate|Dividend|RatioX|RatioY|Remark.</summary>
        List<CorpActionData> CorporateActions()
        {
            var list = new List<CorpActionData>();
            string path = Path.Combine(DataDir, "corpactions.txt");
            if (!File.Exists(path))
                return list;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Trim().Split('|');
                if (f.Length < 8 || f[0].StartsWith("#"))
                    continue;
                list.Add(new CorpActionData
                {
                    Symbol = f[0], Type = f[1], ExDate = f[2], RecordDate = f[3],
                    Dividend = double.Parse(f[4], CultureInfo.InvariantCulture),
                    dX = double.Parse(f[5], CultureInfo.InvariantCulture),
                    dY = double.Parse(f[6], CultureInfo.InvariantCulture),
                    AdditionalRemark = f[7],
                });
            }
            return list;
        }

        /// <summary>
        /// CashTranData (Amt in paise): paid out of the account's available cash, which it may not
        /// exceed; the reply carries the account and the server's remark.
        /// </summary>
        void BulkPayout(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<CashTranData>(req);
                string acct = Account(user, p.AcctId);
                long paise = (long)Math.Round(p.Amt);
                string why = acct == null ? "no such account of " + user.UserId
                    : paise <= 0 ? "no amount"
                    : paise > AvailablePaise(user, acct) ? "amount exceeds the available cash"
                    : null;
                if (why != null)
                {
                    req.Respond(Bytes(new CashTranData { AcctId = p.AcctId, Amt = p.Amt, AdminRemarks = why }));
                    req.End(Trailer(CodeError, why));
                    return;
                }
                lock (_paidOutPaise)
                    _paidOutPaise[acct] = PaidOut(acct) + paise;
                Write("pay-out of " + paise + " paise from " + acct);
                Answer(req, new[] { new CashTranData { AcctId = acct, Amt = p.Amt, CashTranType = p.CashTranType } });
            });
        }

        long PaidOut(string acct)
        {
            lock (_paidOutPaise)
                return _paidOutPaise.TryGetValue(acct, out long paise) ? paise : 0;
        }

        /// <summary>
        /// One row per sell fill of a scrip an account holds (its delivery needs an eDIS
        /// authorisation): the account, the holding's ISIN, the quantity and the fill's date.
        /// </summary>
        List<EdisReportMsg> EdisRows(UserEntry user)
        {
            List<HoldingEntry> held;
            lock (Catalog.Holdings)
                held = Catalog.Holdings.ToList();
            return Orders.Fills(user).Where(f => f.Order.TransType == "S").Select(f => (fill: f, holding: held.FirstOrDefault(h =>
                    h.Account == f.Order.AcctId && h.Holds(f.Order.Scrip))))
                .Where(x => x.holding != null)
                .Select(x => new EdisReportMsg
                {
                    AcctId = x.fill.Order.AcctId,
                    Isin = x.holding.Isin ?? string.Empty,
                    Qty = x.fill.Quantity,
                    Date = DateTimeOffset.FromUnixTimeSeconds((long)x.fill.Time).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    NorenTimeStamp = x.fill.Time,
                    EdisTranId = "EDIS" + x.fill.Order.OrderNumber,
                    DpAcctNum = string.Empty,
                }).ToList();
        }
    }
}
