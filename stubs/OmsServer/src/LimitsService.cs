// Stand-in for the trading servers (stubs/OmsServer): risk limits. The cash of an account comes
// from data/limits.txt; the funds blocked on it (slBlkFnd) are kept in memory; its margin used is
// worked out from its open positions. Answered as RedParam (the limits requests) and as the
// available cash (slGtAvlCsh). Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        // The limits requests of the view, update and single-view limit windows.
        public static readonly string[] KeysLimits = { "crGtPrmsLvl", "crGtPrmsLvlMA", "slGtLmts", "slGtLmtsSt", "slGtLmts:A", "slGtLmts:N", "slGtLmts:L", "slGtUpdLmts", "slGtUpdLmts:A", "slGtUpdLmts:N" };
        public const string KeyAvailableCash = "slGtAvlCsh";
        public const string KeyBlockFunds = "slBlkFnd";
        public const string KeyRedProfile = "crGtProf";
        public const string KeyRiskViolations = "crGtRskVltn";

        /// <summary>The status the block-funds window reads as a success.</summary>
        public const string StatusSuccessful = "Successful";

        /// <summary>The prefix of the bank account entity the block-funds window names.</summary>
        public const string BankPrefix = "BANK:";

        readonly Dictionary<string, long> _blockedPaise = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        void AddLimitsHandlers()
        {
            foreach (string key in KeysLimits)
                _handlers[key] = Limits;
            _handlers[KeyAvailableCash] = req => WithUser(req, user =>
            {
                string acct = Account(user, Read<Limits>(req).EntityId);
                if (acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                Answer(req, new[] { new Limits { EntityId = BankPrefix + acct, BlockAmt = AvailablePaise(user, acct) } });
            });
            _handlers[KeyBlockFunds] = BlockFunds;
            // KeyFields (order number): the stand-in checks no risk rule on orders, so no order has a
            // recorded violation; an order the user cannot see is refused.
            _handlers[KeyRiskViolations] = req => WithUser(req, user =>
            {
                string number = Read<KeyFields>(req).Keys.FirstOrDefault();
                if (!string.IsNullOrEmpty(number) && !Orders.Orders(user).Any(o => o.OrderNumber.ToString() == number))
                {
                    Refuse(req, "order " + number + " not found");
                    return;
                }
                Answer(req, Array.Empty<ByteFields>());
            });
            // No risk profile is kept here (the profile list is empty): each one asked for is unknown.
            _handlers[KeyRedProfile] = req => WithUser(req, user => Refuse(req, "no risk profile " + Read<KeyFields>(req).Keys.FirstOrDefault()));
        }

        /// <summary>RedGetParamInput: the limits of its entity (and of each of EntityIdLists), one RedParam each.</summary>
        void Limits(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<RedGetParamInput>(req);
                var entities = new[] { p.EntityId }.Concat(p.EntityIdLists).Where(e => !string.IsNullOrEmpty(e)).ToList();
                var replies = new List<RedParam>();
                foreach (string entity in entities)
                {
                    string acct = Account(user, entity);
                    if (acct == null)
                        continue;
                    var param = new RedParam { Limits = new Limits { EntityId = entity, Cash = CashPaise(acct) / 100.0, BlockAmt = Blocked(acct) }, Margins = new RedMarginParam() };
                    param.Margins.MarginUsed = MarginUsedPaise(user, acct) / 100.0;
                    replies.Add(param);
                }
                if (replies.Count == 0)
                {
                    Refuse(req, "no limits for " + string.Join(",", entities));
                    return;
                }
                Answer(req, replies);
            });
        }

        /// <summary>
        /// Limits of "BANK:account": a negative BlockAmt blocks that many paise of the available
        /// cash, a positive one releases blocked funds. More than is available (or blocked) is
        /// rejected: the Ack carries the reason.
        /// </summary>
        void BlockFunds(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var p = Read<Limits>(req);
                string acct = Account(user, p.EntityId);
                string why = acct == null ? "no such account of " + user.UserId
                    : p.BlockAmt == 0 ? "no amount"
                    : p.BlockAmt < 0 && -p.BlockAmt > AvailablePaise(user, acct) ? "amount exceeds the available cash"
                    : p.BlockAmt > 0 && p.BlockAmt > Blocked(acct) ? "amount exceeds the blocked funds"
                    : null;
                if (why != null)
                {
                    req.Respond(Bytes(new Ack { ReqStatus = "Rejected", RejReason = why }));
                    req.End(Trailer(CodeError, why));
                    return;
                }
                lock (_blockedPaise)
                    _blockedPaise[acct] = Blocked(acct) - p.BlockAmt;
                Write("funds of " + acct + (p.BlockAmt < 0 ? " blocked " : " released ") + Math.Abs(p.BlockAmt) + " paise");
                Answer(req, new[] { new Ack { ReqStatus = StatusSuccessful } });
            });
        }

        /// <summary>The account an entity id names ("BANK:ACC1", "ACC1"), when the user has it; else null.</summary>
        static string Account(UserEntry user, string entity)
        {
            string acct = entity ?? string.Empty;
            if (acct.StartsWith(BankPrefix, StringComparison.OrdinalIgnoreCase))
                acct = acct.Substring(BankPrefix.Length);
            return user.Accounts.FirstOrDefault(a => a.Equals(acct, StringComparison.OrdinalIgnoreCase));
        }

        long Blocked(string acct)
        {
            lock (_blockedPaise)
                return _blockedPaise.TryGetValue(acct, out long paise) ? paise : 0;
        }

        long CashPaise(string acct)
        {
            string path = Path.Combine(DataDir, "limits.txt");
            if (!File.Exists(path))
                return 0;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Trim().Split('|');
                if (f.Length >= 2 && !f[0].StartsWith("#") && f[0].Trim().Equals(acct, StringComparison.OrdinalIgnoreCase))
                    return Catalog.Paise(f[1].Trim());
            }
            return 0;
        }

        /// <summary>The value of the account's open positions at their last price (paise).</summary>
        long MarginUsedPaise(UserEntry user, string acct)
        {
            return Orders.Positions(user, acct).Sum(p => Math.Abs(p.DayBuyQty - p.DaySellQty) * p.Ltp);
        }

        /// <summary>Cash less the blocked funds, the pay-outs (ReportsService.cs) and the margin used (paise).</summary>
        public long AvailablePaise(UserEntry user, string acct)
        {
            return CashPaise(acct) - Blocked(acct) - PaidOut(acct) - MarginUsedPaise(user, acct);
        }
    }
}
