// Stand-in for the trading servers (stubs/OmsServer): the market screens' requests (market status,
// trend scans) and the implied volatilities of the scrip-info reply, answered from the scrip file and
// the prices of this run. Own code.
using System.Globalization;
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
        /// <summary>The annual rate the implied volatilities are solved at.</summary>
        public const double RiskFreeRate = 0;

        /// <summary>
        /// The implied volatilities of an option (CE/PE) now: of its last, bid and ask prices (the
        /// quote's, a tick either side), against its underlying's price (cash) and against the
        /// future of its symbol and expiry (fut), Black-Scholes at RiskFreeRate, time to the
        /// expiry day's close. Null for anything else, an expired option, or one with neither.
        /// </summary>
        internal Impvol ImpliedVolatility(ScripEntry option)
        {
            if ((option.OptionType != "CE" && option.OptionType != "PE")
                || !DateTime.TryParse(option.Expiry, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry))
                return null;
            double years = (expiry.Date + SessionEnd - DateTime.Now).TotalDays / 365.0;
            var cash = Catalog.FindScrip(option.UndExchange ?? string.Empty, option.UndToken ?? string.Empty);
            var future = Catalog.Scrips.FirstOrDefault(s => s.Exchange == option.Exchange && s.Symbol == option.Symbol
                && s.Expiry == option.Expiry && s.OptionType == "XX" && s.Leg1.Length == 0);
            if (years <= 0 || (cash == null && future == null))
                return null;
            bool call = option.OptionType == "CE";
            double strike = option.Strike / 100.0, ltp = LastPrice(option) / 100.0, tick = option.TickSize / 100.0;
            var iv = new Impvol();
            if (cash != null)
            {
                double spot = LastPrice(cash) / 100.0;
                iv.LtpIvCash = ImpliedVolatility(spot, strike, years, ltp, call);
                iv.BidIvCash = ImpliedVolatility(spot, strike, years, ltp - tick, call);
                iv.AskIvCash = ImpliedVolatility(spot, strike, years, ltp + tick, call);
            }
            if (future != null)
            {
                double spot = LastPrice(future) / 100.0;
                iv.LtpIvFut = ImpliedVolatility(spot, strike, years, ltp, call);
                iv.BidIvFut = ImpliedVolatility(spot, strike, years, ltp - tick, call);
                iv.AskIvFut = ImpliedVolatility(spot, strike, years, ltp + tick, call);
            }
            return iv;
        }

        /// <summary>The volatility (a fraction) at which Black-Scholes gives the price; 0 when none between 0.0001 and 5 does.</summary>
        public static double ImpliedVolatility(double spot, double strike, double years, double price, bool call)
        {
            double low = 0.0001, high = 5;
            if (price <= 0 || price < OptionValue(spot, strike, years, low, call) || price > OptionValue(spot, strike, years, high, call))
                return 0;
            for (int i = 0; i < 100; i++)
            {
                double mid = (low + high) / 2;
                if (OptionValue(spot, strike, years, mid, call) < price)
                    low = mid;
                else
                    high = mid;
            }
            return (low + high) / 2;
        }

        static double OptionValue(double spot, double strike, double years, double vol, bool call)
        {
            double d1 = (Math.Log(spot / strike) + (RiskFreeRate + vol * vol / 2) * years) / (vol * Math.Sqrt(years));
            double d2 = d1 - vol * Math.Sqrt(years);
            double discount = Math.Exp(-RiskFreeRate * years);
            return call ? spot * Normal(d1) - strike * discount * Normal(d2) : strike * discount * Normal(-d2) - spot * Normal(-d1);
        }

        /// <summary>The standard normal distribution function (Abramowitz and Stegun 26.2.17).</summary>
        static double Normal(double x)
        {
            double t = 1 / (1 + 0.2316419 * Math.Abs(x));
            double tail = Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI)
                * t * (0.319381530 + t * (-0.356563782 + t * (1.781477937 + t * (-1.821255978 + t * 1.330274429))));
            return x >= 0 ? 1 - tail : tail;
        }
    }
}
