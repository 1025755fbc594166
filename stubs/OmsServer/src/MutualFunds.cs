// Stand-in for the trading servers (stubs/OmsServer): the mutual-fund desk of the fund plug-in (010).
// The schemes (exchange BSTAR) with their NAV and SIP limits come from data/schemes.txt, the fund
// holdings from data/holdings.txt (their scrips on BSTAR), the accounts' DP account numbers from
// data/dpaccounts.txt. Fund orders are kept with the other orders of this run and pushed to the
// ANC_UPD subscribers. Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    /// <summary>One scheme of schemes.txt; amounts in paise, NAV in paise (with its fraction).</summary>
    public class SchemeEntry
    {
        public ScripEntry Scrip;
        public string Name;
        public string Isin;
        public double NavPaise;
        public long MinAmount;
        /// <summary>The SIP frequencies, and per frequency "min,max,step (paise),min instalments,max instalments", '|' between.</summary>
        public string Frequencies;
        public string SipDetails;
    }

    public partial class TradingServer
    {
        public const string ExchFunds = "BSTAR";
        public const string KeyMfPlaceOrder = "swaPlcOrd";
        public const string KeyMfModifyOrder = "swaModOrd";
        public const string KeyMfCancelOrder = "swaCanOrd";
        public const string KeyMfOrders = "crGtAOrdsAcct";
        public const string KeyMfXsipOrders = "crGtAOrdsXSPAcct";
        public const string KeyMfHoldings = "crGtMHolInf";
        public const string TopicMfOrder = "ANC_UPD";
        /// <summary>The price type of a SIP (XSIP) order.</summary>
        public const string PriceTypeXsip = "XSIP";
        /// <summary>Fund units travel in thousandths (quantity precision 3).</summary>
        const int FundQtyDecimals = 3;

        List<SchemeEntry> _schemes;
        Dictionary<string, List<string>> _dpAccounts;
        /// <summary>What each fund order was placed with (its SIP and DP fields), by order number.</summary>
        readonly System.Collections.Concurrent.ConcurrentDictionary<ulong, PlaceOrderParams> _mfOrders =
            new System.Collections.Concurrent.ConcurrentDictionary<ulong, PlaceOrderParams>();

        void AddMutualFundHandlers()
        {
            var scrips = _handlers[KeyScrips];
            _handlers[KeyScrips] = req => { if (Read<KeyFields>(req).Keys.FirstOrDefault() == ExchFunds) SchemeMaster(req); else scrips(req); };
            var scripInfo = _handlers[KeyScripInfo];
            _handlers[KeyScripInfo] = req => { if (Read<GetScripInfo>(req).ExchSeg == ExchFunds) SchemeInfo(req); else scripInfo(req); };
            _handlers[KeyMfPlaceOrder] = PlaceFundOrder;
            _handlers[KeyMfModifyOrder] = req => ChangeFundOrder(req, Read<ModifyOrderParams>(req).NorenOrdNum, ModifyOrder);
            _handlers[KeyMfCancelOrder] = req => ChangeFundOrder(req, Read<CancelOrderParams>(req).NorenOrdNum, CancelOrder);
            _handlers[KeyMfOrders] = req => FundOrders(req, Read<KeyFields>(req).Keys.FirstOrDefault(), false);
            _handlers[KeyMfXsipOrders] = req => FundOrders(req, (Read<GetOrderParams>(req).EntityId ?? string.Empty).Replace("C-", string.Empty), true);
            _handlers[KeyMfHoldings] = FundHoldings;
            _handlers[KeyMfMandateRegistration] = RegisterMandate;
        }

        /// <summary>
        /// data/schemes.txt: Token|SchemeCode|Name|ISIN|NAV|MinAmount|Frequencies|SipDetails (rupees; frequencies and
        /// their "min,max,step,min instalments,max instalments" separated by ';'). Read once, then kept.
        /// </summary>
        List<SchemeEntry> Schemes()
        {
            lock (_mfOrders)
            {
                if (_schemes != null)
                    return _schemes;
                _schemes = new List<SchemeEntry>();
                string path = Path.Combine(DataDir, "schemes.txt");
                foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : Array.Empty<string>())
                {
                    string[] f = line.Trim().Split('|');
                    if (f.Length < 8 || f[0].StartsWith("#"))
                        continue;
                    _schemes.Add(new SchemeEntry
                    {
                        Scrip = new ScripEntry { Exchange = ExchFunds, Token = f[0], TradingSymbol = f[1], Symbol = f[1], Instrument = "MF", LotSize = 1, TickSize = 1, OptionType = string.Empty },
                        Name = f[2],
                        Isin = f[3],
                        NavPaise = (double)decimal.Parse(f[4], CultureInfo.InvariantCulture) * 100,
                        MinAmount = Catalog.Paise(f[5]),
                        Frequencies = f[6].Replace(';', '|'),
                        SipDetails = string.Join("|", f[7].Split(';').Select(d => d.Split(','))
                            .Select(d => string.Join(",", d.Take(3).Select(Catalog.Paise).Select(p => p.ToString(CultureInfo.InvariantCulture)).Concat(d.Skip(3))))),
                    });
                }
                return _schemes;
            }
        }

        SchemeEntry FindScheme(string tokenOrCode)
        {
            return Schemes().FirstOrDefault(s => s.Scrip.Token == tokenOrCode || s.Scrip.TradingSymbol == tokenOrCode);
        }

        /// <summary>A scheme as the scrip master and the scheme details carry it: name, ISIN, minimum amount, SIP limits and NAV.</summary>
        Scripdetails SchemeDetails(SchemeEntry s)
        {
            var update = ScripUpdate(s.Scrip, _scripTime);
            update.CompanyName = s.Name;
            update.Isin = s.Isin;
            update.MinLotSize = s.MinAmount;
            update.QtyPrecision = FundQtyDecimals;
            update.PriceMultiplier = 1;
            update.MktInd = 1;
            update.SpreadTradingSymbolLeg1 = s.Frequencies;
            update.SipValDet = s.SipDetails;
            return new Scripdetails { ExchSeg = ExchFunds, Token = s.Scrip.Token, Scripupdate = update, Marketfeed = new Marketfeed { Nav = s.NavPaise } };
        }

        /// <summary>smGtScrps for BSTAR (KeyFields exchange, snapshot time): the schemes, when changed after the snapshot.</summary>
        void SchemeMaster(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                ulong.TryParse(Read<KeyFields>(req).Keys.Skip(1).FirstOrDefault(), out ulong snapshot);
                if (!user.Exchanges.Contains(ExchFunds))
                {
                    Refuse(req, "exchange " + ExchFunds + " is not enabled for " + user.UserId);
                    return;
                }
                Answer(req, snapshot < _scripTime ? Schemes().Select(SchemeDetails).ToList() : new List<Scripdetails>());
            });
        }

        /// <summary>smGtInf for BSTAR (GetScripInfo exchange, token): the scheme with its NAV.</summary>
        void SchemeInfo(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var scheme = FindScheme(Read<GetScripInfo>(req).Token);
                if (scheme == null)
                    Refuse(req, "scheme " + Read<GetScripInfo>(req).Token + " not found");
                else
                    Answer(req, new[] { SchemeDetails(scheme) });
            });
        }

        /// <summary>
        /// PlaceOrderParams on BSTAR: a purchase (B) of an amount, a redemption (S) of units, of an amount
        /// or of all units (AllRedeem), or a SIP (price type XSIP, on a mandate registered for its account,
        /// MutualFundMandates.cs). Taken as OPEN: OrderAck, then the
        /// update to the OSW_UPD and ANC_UPD subscribers.
        /// </summary>
        void PlaceFundOrder(CozyServerRequest req)
        {
            var p = Read<PlaceOrderParams>(req);
            var user = LoggedInUser(p.UserId);
            var scheme = p.ExchSeg == ExchFunds ? FindScheme(p.TradingSymbol) : null;
            string error = user == null ? "user " + p.UserId + " is not logged in"
                : !user.Accounts.Contains(p.AcctId) ? "account " + p.AcctId + " is not assigned to " + user.UserId
                : scheme == null ? "scheme " + p.ExchSeg + " " + p.TradingSymbol + " not found"
                : p.TransType != "B" && p.TransType != "S" ? "transaction type " + p.TransType + " is neither B nor S"
                : p.TransType == "B" && p.PriceToFill <= 0 ? "no amount to purchase"
                : p.PriceType == PriceTypeXsip && !HasMandate(p.AcctId, p.XsipMandateId) ? "mandate " + p.XsipMandateId + " is not registered for " + p.AcctId
                : p.TransType == "S" && !p.AllRedeem && p.QtyToFill <= 0 && p.PriceToFill <= 0 ? "no units or amount to redeem"
                : null;
            if (error != null)
            {
                Ack(req, 0, error);
                return;
            }
            var order = AddOrder(user, p, scheme.Scrip, OrdState.OPEN);
            _mfOrders[order.OrderNumber] = p;
            Write("fund order " + order.OrderNumber + " " + p.TransType + " " + p.PriceType + " " + scheme.Scrip.TradingSymbol + " for " + p.AcctId);
            Ack(req, order.OrderNumber, StatusOk);
            PushOrder(order);
            PushFundOrder(order);
        }

        /// <summary>Modify or cancel as swMdfyOrd / swCnclOrd do, for a fund order only; a change is also pushed to ANC_UPD.</summary>
        void ChangeFundOrder(CozyServerRequest req, ulong number, Action<CozyServerRequest> change)
        {
            var order = _mfOrders.ContainsKey(number) ? Orders.Find(number) : null;
            if (order == null)
            {
                Ack(req, number, "fund order " + number + " not found");
                return;
            }
            int pushed;
            lock (order)
                pushed = order.History.Count;
            change(req);
            lock (order)
                pushed = order.History.Count - pushed;
            if (pushed > 0)
                PushFundOrder(order);
        }

        /// <summary>A fund order as the fund books read it: the order update with the fields it was placed with.</summary>
        SafBroadcastParams FundOrderUpdate(OrderEntry order)
        {
            var update = OrderUpdate(order);
            var p = _mfOrders[order.OrderNumber];
            update.CustFirm = p.CustFirm ?? string.Empty;
            update.DpTrans = p.DpTrans ?? string.Empty;
            update.PurchseType = p.PurchseType ?? string.Empty;
            update.KycStatus = p.KycStatus;
            if (p.PriceType == PriceTypeXsip)
            {
                update.SipStartDate = p.SipStartDate ?? string.Empty;
                update.SipFrequencyType = p.SipFrequencyType ?? string.Empty;
                update.NoOfInstalments = p.NoOfInstalments;
                update.Brokerage = p.Brokerage;
                update.XsipMandateId = p.XsipMandateId ?? string.Empty;
                update.Firstorderflag = p.Firstorderflag;
                if (DateTime.TryParseExact(p.SipStartDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start) && p.NoOfInstalments > 0)
                {
                    int n = (int)p.NoOfInstalments - 1;
                    DateTime last = p.SipFrequencyType == "DAILY" ? start.AddDays(n) : p.SipFrequencyType == "WEEKLY" ? start.AddDays(7 * n)
                        : p.SipFrequencyType == "QUARTERLY" ? start.AddMonths(3 * n) : start.AddMonths(n);
                    update.SipEndDate = last.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                }
            }
            return update;
        }

        /// <summary>
        /// To each client subscribed to the fund order updates under [ANC_UPD, *, *, *, account],
        /// [ANC_UPD, broker, *, user], [ANC_UPD, broker, region] or a beginning of them (a dealer's
        /// [ANC_UPD] gets all), once per client.
        /// </summary>
        void PushFundOrder(OrderEntry order)
        {
            var server = _server;
            if (server == null || !Catalog.Users.TryGetValue(order.UserId, out var owner))
                return;
            byte[] payload = Bytes(FundOrderUpdate(order));
            var keys = new[]
            {
                new[] { TopicMfOrder, "*", "*", "*", order.AcctId },
                new[] { TopicMfOrder, owner.BrokerId, "*", owner.UserId },
                new[] { TopicMfOrder, owner.BrokerId, owner.Region },
            };
            foreach (var client in server.Clients)
            {
                var key = keys.FirstOrDefault(client.IsSubscribed);
                if (key != null)
                    client.Publish(key, payload);
            }
        }

        /// <summary>The fund orders of one of the user's accounts: the SIP (XSIP) ones, or the others.</summary>
        void FundOrders(CozyServerRequest req, string acct, bool xsip)
        {
            WithUser(req, user =>
            {
                if (!user.Accounts.Contains(acct ?? string.Empty))
                {
                    Refuse(req, "account " + acct + " is not assigned to " + user.UserId);
                    return;
                }
                Answer(req, Orders.Orders(user).Where(o => o.AcctId == acct && _mfOrders.ContainsKey(o.OrderNumber) && (o.PriceType == PriceTypeXsip) == xsip)
                    .Select(FundOrderUpdate).ToList());
            });
        }

        /// <summary>
        /// GetHoldingInfo (account): the account's fund holdings of holdings.txt (units), each with
        /// UsedQty the units its working redemptions take (all of them for a redeem-all).
        /// </summary>
        void FundHoldings(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var ask = Read<GetHoldingInfo>(req);
                if (!user.Accounts.Contains(ask.AcctId ?? string.Empty))
                {
                    Refuse(req, "account " + ask.AcctId + " is not assigned to " + user.UserId);
                    return;
                }
                var redeems = Orders.Orders(user).Where(o => o.AcctId == ask.AcctId && o.TransType == "S" && _mfOrders.ContainsKey(o.OrderNumber) && IsWorking(o)).ToList();
                var rows = new List<HoldingInfoParam>();
                foreach (var h in Catalog.Holdings.Where(h => h.Account == ask.AcctId && h.Scrips.Any(s => s.Exchange == ExchFunds)))
                {
                    var data = new Holdings { AcctId = h.Account, Product = h.Product, Isin = h.Isin, HoldingQty = h.Quantity, UploadPrice = h.Price };
                    data.ExchSegs.AddRange(h.Scrips.Select(s => s.Exchange));
                    data.Tokens.AddRange(h.Scrips.Select(s => s.Token));
                    double used = redeems.Where(o => h.Holds(o.Scrip)).Sum(o => _mfOrders[o.OrderNumber].AllRedeem ? h.Quantity : o.Quantity / Math.Pow(10, FundQtyDecimals));
                    rows.Add(new HoldingInfoParam { Holdingdata = data, UsedQty = Math.Min(used, h.Quantity) });
                }
                Answer(req, rows);
            });
        }

        /// <summary>data/dpaccounts.txt: Account|DP account numbers (comma-separated). Read once, then kept.</summary>
        List<string> DpAccounts(string acct)
        {
            lock (_mfOrders)
            {
                if (_dpAccounts == null)
                {
                    _dpAccounts = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    string path = Path.Combine(DataDir, "dpaccounts.txt");
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : Array.Empty<string>())
                    {
                        string[] f = line.Trim().Split('|');
                        if (f.Length >= 2 && !f[0].StartsWith("#"))
                            _dpAccounts[f[0]] = f[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
                    }
                }
                return _dpAccounts.TryGetValue(acct, out var list) ? list : new List<string>();
            }
        }
    }
}
