// Stand-in for the trading servers (stubs/OmsServer): the market screens' requests (market status,
// trend scans), answered from the scrip file and the prices of this run. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyMarketStatus = "slExchSt";
        public const string KeyTrend = "smGtTrnd";
        public const string KeyTrendHighLow = "smGtTrndHL";

        /// <summary>Normal market, the only market type of the stand-in.</summary>
        public const string MarketTypeNormal = "NL";
        public const string MarketOpen = "OPEN";
        public const string MarketClosed = "CLOSED";
        /// <summary>The session of every exchange of the stand-in (local time, weekdays).</summary>
        public static readonly TimeSpan SessionStart = new TimeSpan(9, 15, 0), SessionEnd = new TimeSpan(15, 30, 0);

        public const string TrendUp = "UpTrend";
        public const string TrendDown = "DownTrend";
        public const string PatternHighBreakout = "HighBreakout";
        public const string PatternLowBreakout = "LowBreakout";

        void AddMarketHandlers()
        {
            _handlers[KeyMarketStatus] = GetMarketStatus;
            _handlers[KeyTrend] = GetTrend;
            _handlers[KeyTrendHighLow] = GetTrendHighLow;
        }

        /// <summary>The status of a session at that time: open on weekdays between its start and end.</summary>
        public static string MarketStatusAt(DateTime time)
        {
            bool weekday = time.DayOfWeek != DayOfWeek.Saturday && time.DayOfWeek != DayOfWeek.Sunday;
            return weekday && time.TimeOfDay >= SessionStart && time.TimeOfDay < SessionEnd ? MarketOpen : MarketClosed;
        }

        /// <summary>One MarketStatusMsg per exchange of the scrip file, open or closed by the clock.</summary>
        void GetMarketStatus(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                string status = MarketStatusAt(DateTime.Now);
                Answer(req, Catalog.Scrips.Select(s => s.Exchange).Distinct()
                    .Select(e => new MarketStatusMsg { ExchSeg = e, MktTypeS = MarketTypeNormal, MktStatus = status }));
            });
        }

        /// <summary>
        /// KeyFields (exchange): each scrip of the exchange whose price moved from its close, with
        /// the condition UpTrend or DownTrend.
        /// </summary>
        void GetTrend(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                string exchange = keys.Count > 0 ? keys[0] : string.Empty;
                Answer(req, Catalog.Scrips.Where(s => s.Exchange == exchange).Select(Analysis)
                    .Where(a => a.Ltp != a.PrevClose)
                    .Select(a => { a.Condition = a.Ltp > a.PrevClose ? TrendUp : TrendDown; return a; }).ToList());
            });
        }

        /// <summary>
        /// KeyFields (exchange, pattern): the scrips of the exchange trading above their close
        /// (HighBreakout) or below it (LowBreakout).
        /// </summary>
        void GetTrendHighLow(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var keys = Read<KeyFields>(req).Keys;
                if (keys.Count < 2 || (keys[1] != PatternHighBreakout && keys[1] != PatternLowBreakout))
                {
                    Refuse(req, "a trend breakout request names the exchange and HighBreakout or LowBreakout");
                    return;
                }
                bool high = keys[1] == PatternHighBreakout;
                Answer(req, Catalog.Scrips.Where(s => s.Exchange == keys[0]).Select(Analysis)
                    .Where(a => high ? a.Ltp > a.PrevClose : a.Ltp < a.PrevClose)
                    .Select(a => { a.Condition = keys[1]; return a; }).ToList());
            });
        }

        /// <summary>The scrip's figures now: prices in paise, the day's range from its close and last price.</summary>
        ContentAnalysisItem Analysis(ScripEntry scrip)
        {
            long ltp = LastPrice(scrip);
            long now = (long)OrderStore.Now();
            return new ContentAnalysisItem
            {
                Token = scrip.Token,
                TradingSymbol = scrip.TradingSymbol,
                Ltp = ltp,
                PrevClose = scrip.ClosePrice,
                Atp = (ltp + scrip.ClosePrice) / 2,
                DayHighPrice = Math.Max(ltp, scrip.ClosePrice),
                DayLowPrice = Math.Min(ltp, scrip.ClosePrice),
                LtpChangePerc = scrip.ClosePrice == 0 ? 0 : (ltp - scrip.ClosePrice) * 100.0 / scrip.ClosePrice,
                Ltt = now,
                Breachtime = now,
            };
        }
    }
}
