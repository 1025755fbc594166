// Stand-in for the trading servers (stubs/OmsServer): risk limits. The cash of an account comes
// from data/limits.txt, or from its limits as last updated (slUpdLmts, kept in memory as sent); the
// funds blocked on it (slBlkFnd) are kept in memory; its margin used is worked out from its open
// positions. Answered as RedParam (the limits requests) and as the available cash (slGtAvlCsh).
// Own code.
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
        public const string KeyUnderlyingMargin = "crGtUndMgn";
        public const string KeyScripGroupMargin = "crGtScpGrpMgn";
        public const string KeyUpdateLimits = "slUpdLmts";
        public const string KeyResendAllocation = "slRsndAlcLmts";

        /// <summary>The money fields of Limits, which the set-limits window sends in paise and the limits replies carry in rupees.</summary>
        static readonly string[] LimitsMoneyFields =
        {
            "Cash", "DaylongCash", "UnclearedCash", "BrokerCollateral", "EqtCollateral", "DerCollateral", "ComCollateral", "FxCollateral",
            "CacDaylongCash", "MtfDaylongCash", "AuxDaylongCash", "AuxUnclearedCash", "AuxBrokerCollateral", "MtomAlertCash", "SlbmLimit",
            "RemarksAmt", "MtfBuyExposureLimit", "GrossExposureLimit", "GrossExposureEqtLimit", "GrossExposureEqtSellLimit",
            "ExposureFutBuyLimit", "ExposureFutSellLimit", "ExposureOptBuyLimit", "ExposureOptSellLimit", "MtmLossLimit", "TurnoverLimit",
            "PendingOrderLimit", "MtfExposureLimit", "PremiumBuyLimit", "SellCreditCap", "SingleOrderValue",
        };

        /// <summary>The status the block-funds window reads as a success.</summary>
        public const string StatusSuccessful = "Successful";

        /// <summary>The prefix of the bank account entity the block-funds window names.</summary>
        public const string BankPrefix = "BANK:";

        readonly Dictionary<string, long> _blockedPaise = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        // Account -> its limits as last updated (money in paise).
        readonly Dictionary<string, Limits> _updatedLimits = new Dictionary<string, Limits>(StringComparer.OrdinalIgnoreCase);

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
            _handlers[KeyRedProfile] = RiskProfile;
            _handlers[KeyUnderlyingMargin] = UnderlyingMargin;
            _handlers[KeyScripGroupMargin] = ScripGroupMargin;
            // Limits of an account of the user: kept as sent; the status trailer is the answer.
            _handlers[KeyUpdateLimits] = req => WithUser(req, user =>
            {
                var limits = Read<Limits>(req);
                string acct = Account(user, limits.EntityId);
                if (acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                lock (_updatedLimits)
                    _updatedLimits[acct] = limits;
                Write("limits of " + acct + " updated by " + user.UserId);
                req.End(Trailer(CodeOk, StatusOk));
            });
            // KeyFields (accounts): their limits as kept are allocated again, which changes nothing here; an account
            // the user does not have is refused.
            _handlers[KeyResendAllocation] = req => WithUser(req, user =>
            {
                var unknown = Read<KeyFields>(req).Keys.Where(e => Account(user, e) == null).ToList();
                if (unknown.Count > 0)
                {
                    Refuse(req, "no such account of " + user.UserId + ": " + string.Join(",", unknown));
                    return;
                }
                req.End(Trailer(CodeOk, StatusOk));
            });
        }

        /// <summary>The account's limits as last updated, money in rupees; null when never updated.</summary>
        Limits UpdatedLimits(string acct)
        {
            Limits limits;
            lock (_updatedLimits)
                limits = _updatedLimits.TryGetValue(acct, out var kept) ? ProtoBuf.Serializer.DeepClone(kept) : null;
            if (limits != null)
                foreach (string name in LimitsMoneyFields.Where(name => (bool)typeof(Limits).GetMethod("ShouldSerialize" + name).Invoke(limits, null)))
                    typeof(Limits).GetProperty(name).SetValue(limits, (double)typeof(Limits).GetProperty(name).GetValue(limits) / 100.0);
            return limits;
        }

        /// <summary>
        /// crGtUndMgn (KeyFields: an account of the user): one RedUnderlyingMargin, a row per exchange,
        /// symbol and product of its open positions: the long and short net quantities (LongDelta,
        /// ShortDelta) and their value at the last price (Exposure, rupees).
        /// </summary>
        void UnderlyingMargin(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string acct = Account(user, Read<KeyFields>(req).Keys.FirstOrDefault());
                if (acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                var margin = new RedUnderlyingMargin();
                foreach (var g in Orders.Positions(user, acct).Where(p => p.DayBuyQty != p.DaySellQty)
                    .GroupBy(p => (p.ExchSeg, Symbol: Catalog.FindScrip(p.ExchSeg, p.Token)?.Symbol ?? p.TradingSymbol, p.Product)))
                {
                    var nets = g.Select(p => (Net: p.DayBuyQty - p.DaySellQty, p.Ltp)).ToList();
                    margin.Underlyings.Add(new RedUnderlyingScripMargin
                    {
                        ExchSeg = g.Key.ExchSeg,
                        Symbol = g.Key.Symbol,
                        Product = g.Key.Product,
                        LongDelta = nets.Where(n => n.Net > 0).Sum(n => n.Net),
                        ShortDelta = nets.Where(n => n.Net < 0).Sum(n => n.Net),
                        Exposure = nets.Sum(n => Math.Abs(n.Net) * n.Ltp) / 100.0,
                    });
                }
                Answer(req, new[] { margin });
            });
        }

        /// <summary>
        /// crGtScpGrpMgn (KeyFields: an account of the user): one RedScripGroupMargin, the value of its
        /// open positions at the last price (Exposure) and of its long ones (BuyExposure), in paise.
        /// </summary>
        void ScripGroupMargin(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string acct = Account(user, Read<KeyFields>(req).Keys.FirstOrDefault());
                if (acct == null)
                {
                    Refuse(req, "no such account of " + user.UserId);
                    return;
                }
                var open = Orders.Positions(user, acct).Select(p => (Net: p.DayBuyQty - p.DaySellQty, p.Ltp)).Where(n => n.Net != 0).ToList();
                Answer(req, new[] { new RedScripGroupMargin
                {
                    Exposure = open.Sum(n => Math.Abs(n.Net) * n.Ltp),
                    BuyExposure = open.Where(n => n.Net > 0).Sum(n => n.Net * n.Ltp),
                } });
            });
        }

        /// <summary>The risk profiles of data/profiles.txt by name: the Profile parameters each line sets (the rest 0).</summary>
        Dictionary<string, Profile> RiskProfiles()
        {
            var profiles = new Dictionary<string, Profile>(StringComparer.OrdinalIgnoreCase);
            string path = Path.Combine(DataDir, "profiles.txt");
            if (!File.Exists(path))
                return profiles;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Trim().Split('|');
                if (f[0].Length == 0 || f[0].StartsWith("#"))
                    continue;
                var profile = new Profile();
                foreach (string[] pair in f.Skip(1).Select(x => x.Split('=')).Where(x => x.Length == 2))
                    typeof(Profile).GetProperty(pair[0].Trim())?.SetValue(profile, double.Parse(pair[1], CultureInfo.InvariantCulture));
                profiles[f[0]] = profile;
            }
            return profiles;
        }

        /// <summary>crGtProflst: one RedProfileList with the names of the risk profiles.</summary>
        void RiskProfileNames(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var list = new RedProfileList();
                list.ProfileNames.AddRange(RiskProfiles().Keys);
                Answer(req, new[] { list });
            });
        }

        /// <summary>crGtProf (KeyFields: the profile's name): its Profile; an unknown name is refused.</summary>
        void RiskProfile(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string name = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                if (!RiskProfiles().TryGetValue(name, out Profile profile))
                {
                    Refuse(req, "no risk profile " + name);
                    return;
                }
                Answer(req, new[] { profile });
            });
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
                    var param = new RedParam { Limits = UpdatedLimits(acct) ?? new Limits(), Margins = new RedMarginParam() };
                    param.Limits.EntityId = entity;
                    param.Limits.Cash = CashPaise(acct) / 100.0;
                    param.Limits.BlockAmt = Blocked(acct);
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
            lock (_updatedLimits)
                if (_updatedLimits.TryGetValue(acct, out var updated))
                    return (long)Math.Round(updated.Cash);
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
