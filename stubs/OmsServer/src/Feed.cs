// Stand-in for the trading servers (stubs/OmsServer): the market feed. A subscription to a feed
// topic for (exchange, token) gets the scrip's quote at once and then a quote whenever its price
// moves (a small random walk from the scrip file's last price, one tick at a time), with that file
// price as the previous close and the day's open, and the run's highest and lowest price. Own code.
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>Topics whose pushes carry a Scripdetails quote: market feed, touchline, depth.</summary>
        static readonly HashSet<string> QuoteTopics = new HashSet<string> { "B", "MARKETFEED", "T", "D" };

        /// <summary>Milliseconds between price moves (0: prices stay).</summary>
        public int TickIntervalMs = 1000;

        readonly object _feedLock = new object();
        readonly Random _random = new Random();
        Timer _ticker;

        void OnSubscribe(CozyServerClient client, string[] key)
        {
            Write("client " + client.Id + " subscribed " + string.Join("|", key));
            if (key.Length == 0 || !QuoteTopics.Contains(key[0]))
                return;
            var scrip = ScripOfKey(key);
            if (scrip != null)
                client.Publish(key, Bytes(Quote(scrip, key[0] == "D")));
        }

        /// <summary>
        /// The scrip a feed key names: [topic, exchange, token] or [topic, "exchange|token"]
        /// (':' also separates); null when it names none.
        /// </summary>
        ScripEntry ScripOfKey(string[] key)
        {
            var parts = key.Skip(1).SelectMany(k => k.Split('|', ':')).Where(k => k.Length > 0).ToList();
            for (int i = 0; i + 1 < parts.Count; i++)
            {
                var scrip = Catalog.FindScrip(parts[i], parts[i + 1]);
                if (scrip != null)
                    return scrip;
            }
            return null;
        }

        internal Scripdetails Quote(ScripEntry scrip, bool withDepth)
        {
            long ltp;
            lock (_feedLock)
                ltp = scrip.LastPrice;
            long high = Math.Max(scrip.ClosePrice, ltp), low = Math.Min(scrip.ClosePrice, ltp);
            if (_ticks.TryGetValue(scrip, out var ticks))
            {
                lock (ticks)
                {
                    foreach (var tick in ticks)
                    {
                        high = Math.Max(high, tick.Price);
                        low = Math.Min(low, tick.Price);
                    }
                }
            }
            var feed = new Marketfeed
            {
                Ltp = ltp,
                PrevClose = scrip.ClosePrice,
                OpenPrice = scrip.ClosePrice,
                DayHighPrice = high,
                DayLowPrice = low,
                Ltq = scrip.LotSize,
                Ltt = (long)OrderStore.Now(),
                FeedTime = (long)OrderStore.Now(),
                Volume = Traded(scrip).Volume,
            };
            // The best level in every quote, twenty with depth: levels 1-5 in the feed, 6-20 in Depth20.
            var depth = withDepth ? new Depth20() : null;
            var working = Orders.WorkingLimitOrdersOf(scrip.Exchange, scrip.Token);
            for (int level = 1; level <= (withDepth ? 20 : 1); level++)
            {
                object row = level <= 5 ? feed : depth;
                DepthLevel(row, "Bid", level, ltp - level * scrip.TickSize, working.Where(o => o.TransType == "B"), scrip.LotSize);
                DepthLevel(row, "Ask", level, ltp + level * scrip.TickSize, working.Where(o => o.TransType == "S"), scrip.LotSize);
            }
            return new Scripdetails
            {
                ExchSeg = scrip.Exchange,
                Token = scrip.Token,
                Marketfeed = feed,
                Scripupdate = ScripUpdate(scrip),
                Depth20 = depth,
            };
        }

        /// <summary>
        /// One level of one side of the book, a tick further from the last price each level: the
        /// synthetic book's orders there (as many as the level's number, 10 lots each) and the working
        /// limit orders at that price (their unfilled quantity). None below a price of one tick.
        /// </summary>
        static void DepthLevel(object row, string side, int level, long price, IEnumerable<OrderEntry> working, long lotSize)
        {
            if (price <= 0)
                return;
            var atPrice = working.Where(o => o.Price == price).ToList();
            row.GetType().GetProperty(side + "Price" + level).SetValue(row, price);
            row.GetType().GetProperty(side + "Qty" + level).SetValue(row, level * 10 * lotSize + atPrice.Sum(o => o.Quantity - o.FilledQty));
            row.GetType().GetProperty(side + "Orders" + level).SetValue(row, (long)(level + atPrice.Count));
        }

        internal Scripupdate ScripUpdate(ScripEntry scrip)
        {
            return ScripUpdate(scrip, OrderStore.Now());
        }

        internal static Scripupdate ScripUpdate(ScripEntry scrip, ulong updateTime)
        {
            var update = new Scripupdate
            {
                TradingSymbol = scrip.TradingSymbol,
                SymbolName = scrip.Symbol,
                InstrumentName = scrip.Instrument,
                MinLotSize = scrip.LotSize,
                TickSize = scrip.TickSize,
                ExpiryDate = scrip.Expiry ?? string.Empty,
                Leg1ExpDate = scrip.Expiry ?? string.Empty,
                StrikePrice = scrip.Strike,
                OptionType = scrip.OptionType ?? string.Empty,
                SpreadTradingSymbolLeg1 = scrip.Leg1 ?? string.Empty,
                SpreadTradingSymbolLeg2 = scrip.Leg2 ?? string.Empty,
                PricePrecision = 2,
                Multiplier = 1,
                UpdateTime = updateTime,
            };
            update.UniqueKey = UniqueKeyOf(scrip);
            if (scrip.UndToken != null)
            {
                update.UndExchSeg = scrip.UndExchange;
                update.UndToken = scrip.UndToken;
            }
            return update;
        }

        /// <summary>Last price of the scrip now (paise).</summary>
        internal long LastPrice(ScripEntry scrip)
        {
            lock (_feedLock)
                return scrip.LastPrice;
        }

        void StartFeed()
        {
            if (TickIntervalMs > 0)
                _ticker = new Timer(_ => Tick(), null, TickIntervalMs, TickIntervalMs);
        }

        void StopFeed()
        {
            _ticker?.Dispose();
            _ticker = null;
        }

        /// <summary>Pushes the exchange messages and news that came due (MarketData.cs, NewsPush.cs), then moves each subscribed scrip's price by a tick up or down and pushes it to its subscribers.</summary>
        void Tick()
        {
            var server = _server;
            if (server == null)
                return;
            PushExchMessages(server);
            PushNews(server);
            var keys = server.Clients.SelectMany(c => c.SubscriptionKeys).Where(k => k.Length > 0 && QuoteTopics.Contains(k[0]))
                .GroupBy(k => string.Join("\n", k)).Select(g => g.First()).ToList();
            var moved = new HashSet<ScripEntry>();
            foreach (var key in keys)
            {
                var scrip = ScripOfKey(key);
                if (scrip == null)
                    continue;
                if (moved.Add(scrip))
                {
                    lock (_feedLock)
                        scrip.LastPrice = Math.Max(scrip.TickSize, scrip.LastPrice + scrip.TickSize * _random.Next(-1, 2));
                    RecordTick(scrip);
                    CheckBluAlerts(scrip);
                }
                server.Publish(key, Bytes(Quote(scrip, key[0] == "D")));
            }
        }
    }
}
