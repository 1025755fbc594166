// Stand-in for the trading servers (stubs/OmsServer): the requests of the terminal's plug-ins. The chart's and
// VWAP grid's time-price history (002: smGtTpHsty, candles from this run's ticks and fills of the scrip), the
// equity SIPs (009: esreg, esmod, escn, esdets, eslstDt, kept by id), the risk dashboard (012: rSurGtAl and the
// "RS" pushes after fills) and the user search of the UI messages (013: crEtSrch:D:I). Request names as the
// plug-ins send them. Own code.
using System.Collections.Concurrent;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyTimePriceHistory = "smGtTpHsty";
        public const string KeyPlaceSip = "esreg";
        public const string KeyModifySip = "esmod";
        public const string KeyCancelSip = "escn";
        public const string KeySipDetails = "esdets";
        public const string KeySipList = "eslstDt";
        public const string KeyRiskSurveillance = "rSurGtAl";
        public const string KeyUserSearch = "crEtSrch:D:I";

        /// <summary>[RS, entity]: an account's risk figures, pushed after each fill in it.</summary>
        public const string TopicRiskSurveillance = "RS";

        /// <summary>The status of a SIP request that was served (the plug-in compares it as is).</summary>
        public const string SipStatusOk = "OK";

        /// <summary>The code of an esdets refusal of a SIP not kept: the SIP book reads the end's first byte as 2 and drops the SIP.</summary>
        public const byte CodeSipNotFound = 2;

        /// <summary>Each scrip's price moves of the feed (Feed.cs): time (Unix seconds), price (paise), quantity.</summary>
        readonly ConcurrentDictionary<ScripEntry, List<(ulong Time, long Price, long Qty)>> _ticks = new ConcurrentDictionary<ScripEntry, List<(ulong, long, long)>>();

        readonly Dictionary<ulong, SIPDetails> _sips = new Dictionary<ulong, SIPDetails>();
        ulong _nextSip = 1;

        void AddPluginHandlers()
        {
            _handlers[KeyTimePriceHistory] = req => WithUser(req, user => TimePriceHistory(req));
            _handlers[KeyPlaceSip] = req => WithUser(req, user => PlaceSip(req, user, Read<SIPDetails>(req), 0));
            _handlers[KeyModifySip] = req => WithUser(req, user =>
            {
                var sip = Read<SIPDetails>(req);
                PlaceSip(req, user, sip, sip._Internal?.Sipid ?? 0);
            });
            _handlers[KeyCancelSip] = req => WithUser(req, user => CancelSip(req, Read<SIPAck>(req)));
            _handlers[KeySipDetails] = req => WithUser(req, user => SipDetails(req, Read<SIPAck>(req)));
            _handlers[KeySipList] = req => WithUser(req, user => SipList(req, Read<SIPAck>(req)));
            _handlers[KeyRiskSurveillance] = req => WithUser(req, user => Answer(req, user.Accounts.Select(acct => RiskLimits(user, acct))));
            _handlers[KeyUserSearch] = req => WithUser(req, user => Answer(req, new[] { UserSearch(user, Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty) }));
        }

        /// <summary>Keeps a price move of the feed as a tick of its scrip, of the quote's last traded quantity (a lot).</summary>
        void RecordTick(ScripEntry scrip)
        {
            var ticks = _ticks.GetOrAdd(scrip, _ => new List<(ulong, long, long)>());
            lock (ticks)
                ticks.Add((OrderStore.Now(), LastPrice(scrip), scrip.LotSize));
        }

        /// <summary>
        /// KeyFields symbol ("exchange|token|..."), interval (minutes; 0, the VWAP grid's "1 min", is one minute and
        /// answered as 0, the interval asked for), date, intraday, incremental, tag (Unix
        /// seconds): one TimepriceParams per interval of this run's ticks and fills of the scrip, oldest first,
        /// those that start at or after the tag: open, high, low and close (paise), the interval's volume, the
        /// volume and VWAP so far.
        /// </summary>
        void TimePriceHistory(CozyServerRequest req)
        {
            var keys = Read<KeyFields>(req).Keys;
            var scrip = keys.Count > 0 ? ScripOfKey(new[] { KeyTimePriceHistory, keys[0] }) : null;
            if (scrip == null)
            {
                Refuse(req, "no scrip " + keys.FirstOrDefault());
                return;
            }
            string interval = keys.Count > 1 ? keys[1] : "1";
            int minutes = int.TryParse(interval, out int m) && m > 0 ? m : 1;
            ulong from = keys.Count > 5 && ulong.TryParse(keys[5], out ulong t) ? t : 0;
            var ticks = _ticks.TryGetValue(scrip, out var moves) ? moves : new List<(ulong Time, long Price, long Qty)>();
            List<(ulong Time, long Price, long Qty)> all;
            lock (ticks)
                all = ticks.Concat(Orders.FillsOf(scrip.Exchange, scrip.Token).Select(f => (f.Time, f.Price, f.Quantity))).OrderBy(x => x.Item1).ToList();
            ulong span = (ulong)minutes * 60;
            long volume = 0;
            double value = 0;
            var rows = new List<TimepriceParams>();
            foreach (var g in all.GroupBy(x => x.Time / span * span))
            {
                volume += g.Sum(x => x.Qty);
                value += g.Sum(x => (double)x.Price * x.Qty);
                if (g.Key < from)
                    continue;
                rows.Add(new TimepriceParams
                {
                    ExchSeg = scrip.Exchange,
                    Token = scrip.Token,
                    IntervalMinute = interval,
                    NorenTimeStamp = g.Key,
                    OpenRate = g.First().Price,
                    HighRate = g.Max(x => x.Price),
                    LowRate = g.Min(x => x.Price),
                    CloseRate = g.Last().Price,
                    Count = g.Count(),
                    DifferentialVolume = g.Sum(x => x.Qty),
                    CumulativeVolume = volume,
                    VwapValue = volume == 0 ? g.Last().Price : value / volume,
                });
            }
            Answer(req, rows);
        }

        /// <summary>
        /// Places (id 0) or modifies a SIP of one of the user's accounts, kept as sent under its id with the user,
        /// broker and registration time; answers a SIPAck with the id and "OK", or the reason and the trailer 1.
        /// </summary>
        void PlaceSip(CozyServerRequest req, UserEntry user, SIPDetails sip, ulong id)
        {
            string error = !user.Accounts.Contains(sip.AcctId ?? string.Empty) ? "account " + sip.AcctId + " is not assigned to " + user.UserId
                : sip.Scrips.Count == 0 ? "the SIP has no scrips"
                : null;
            lock (_sips)
            {
                if (error == null && id != 0 && !_sips.ContainsKey(id))
                    error = "SIP " + id + " not found";
                if (error == null)
                {
                    var kept = id != 0 ? _sips[id] : null;
                    id = id != 0 ? id : _nextSip++;
                    sip.UserId = user.UserId;
                    sip.BrokerId = user.BrokerId;
                    sip.RegDate = kept?.RegDate ?? OrderStore.Now();
                    sip._Internal = kept?._Internal ?? new SIPInternal { Sipid = id, Period = 0 };
                    _sips[id] = sip;
                }
            }
            SipAck(req, error == null ? new[] { id } : Array.Empty<ulong>(), error);
        }

        /// <summary>SIPAck Sipids [id]: the SIP is cancelled (no longer kept); an unknown id is refused.</summary>
        void CancelSip(CozyServerRequest req, SIPAck ask)
        {
            ulong id = ask.Sipids?.FirstOrDefault() ?? 0;
            bool removed;
            lock (_sips)
                removed = _sips.Remove(id);
            SipAck(req, new[] { id }, removed ? null : "SIP " + id + " not found");
        }

        /// <summary>
        /// SIPAck Sipids [id]: the SIPDetails kept under the id; an unknown one is refused with the code byte 2
        /// (CodeSipNotFound) and the text in double quotes.
        /// </summary>
        void SipDetails(CozyServerRequest req, SIPAck ask)
        {
            ulong id = ask.Sipids?.FirstOrDefault() ?? 0;
            SIPDetails sip;
            lock (_sips)
                _sips.TryGetValue(id, out sip);
            if (sip == null)
            {
                Write("refused " + req.Name + ": SIP " + id + " not found");
                req.End(new[] { CodeSipNotFound }.Concat(System.Text.Encoding.ASCII.GetBytes(" \"SIP " + id + " not found\"")).ToArray());
            }
            else
                Answer(req, new[] { sip });
        }

        /// <summary>SIPAck with a BrokerId, UserId or AcctId (or none): one ByteFields, a SIPDetails per kept SIP that matches.</summary>
        void SipList(CozyServerRequest req, SIPAck ask)
        {
            var list = new ByteFields();
            lock (_sips)
                list.Keys.AddRange(_sips.Values.Where(s => (!ask.ShouldSerializeBrokerId() || s.BrokerId == ask.BrokerId)
                    && (!ask.ShouldSerializeUserId() || s.UserId == ask.UserId)
                    && (!ask.ShouldSerializeAcctId() || s.AcctId == ask.AcctId)).Select(s => Bytes(s)));
            Answer(req, new[] { list });
        }

        void SipAck(CozyServerRequest req, ulong[] ids, string error)
        {
            req.Respond(Bytes(new SIPAck { ReqStatus = error ?? SipStatusOk, Sipids = ids, NorenTimeStamp = OrderStore.Now() }));
            req.End(error == null ? Trailer(CodeOk, StatusOk) : Trailer(CodeError, error));
        }

        /// <summary>
        /// After a fill: the risk figures of its account (as slGtRskLmts computes them), pushed under
        /// [RS, UC|account] to each RS subscriber whose user has the account.
        /// </summary>
        void PushRiskSurveillance(OrderEntry order)
        {
            foreach (var client in _server?.Clients ?? Array.Empty<CozyMQFramework.CozyServerClient>())
            {
                var key = new[] { TopicRiskSurveillance, EntityTypeAccount + "|" + order.AcctId };
                if (client.Tag is UserEntry user && user.Accounts.Contains(order.AcctId) && client.IsSubscribed(key))
                    client.Publish(key, Bytes(RiskLimits(user, order.AcctId)));
            }
        }

        /// <summary>The users of the asker's broker whose id starts with text, with their privilege, as one EntityList.</summary>
        EntityList UserSearch(UserEntry asker, string text)
        {
            return UserSearch(asker, u => u.UserId.StartsWith(text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The users of the asker's broker that match, with their privilege, as one EntityList.</summary>
        EntityList UserSearch(UserEntry asker, Func<UserEntry, bool> match)
        {
            var list = new EntityList();
            list.Entities.AddRange(Catalog.Users.Values
                .Where(u => u.BrokerId == asker.BrokerId && match(u))
                .OrderBy(u => u.UserId)
                .Select(u => new EntityListItem { Id = u.UserId, Name = u.UserName, UserPrivilege = u.Privilege, BrokerId = u.BrokerId, Region = u.Region }));
            return list;
        }
    }
}
