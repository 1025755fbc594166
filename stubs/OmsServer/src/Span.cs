// Stand-in for the trading servers (stubs/OmsServer): the SPAN calculator's margin (crGtSpnClc) and the SPAN
// report (crGtSpnRpt), worked out by one plain rule from the stand-in's scrips, not from exchange risk arrays: a
// leg's value is its quantity times its scrip's last price, or an option's strike; a future (or any scrip that is
// not an option) and a short option take SpanRate of that value as SPAN margin and ExposureRate as exposure margin;
// a long option takes none (its premium is paid). Legs are not offset against each other. The trade level is
// worked out from the net quantity, the order level from the net quantity with the open buy or with the open sell
// quantity, whichever takes more. Rupees; request names as MilaBex's ReqKeys names them. Own code.
using System.Globalization;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeySpanCalc = "crGtSpnClc";
        public const string KeySpanReport = "crGtSpnRpt";

        public const double SpanRate = 0.10;
        public const double ExposureRate = 0.03;

        void AddSpanHandlers()
        {
            // PositionsSpanCalc: one SpanAndExposureMargin for all its legs; a leg naming no scrip is refused.
            _handlers[KeySpanCalc] = req => WithUser(req, user =>
            {
                var legs = Read<PositionsSpanCalc>(req).Positions;
                if (legs.Count == 0)
                {
                    Refuse(req, "no positions to work out");
                    return;
                }
                var margin = new SpanAndExposureMargin { Additional = 0, AdditionalTrade = 0, Tender = 0, TenderTrade = 0, Delivery = 0, DeliveryTrade = 0, Special = 0, SpecialTrade = 0 };
                foreach (var leg in legs)
                {
                    var scrip = SpanScrip(leg);
                    if (scrip == null)
                    {
                        Refuse(req, "no scrip " + leg.ExchSeg + " " + leg.SymbolName + " " + leg.InstrumentName + " " + leg.ExpiryDate + " " + leg.StrikePrice + " " + leg.OptionType);
                        return;
                    }
                    double trade = MarginValue(scrip, leg.NetQty);
                    double order = Math.Max(MarginValue(scrip, leg.NetQty + leg.OpenBuyQty), MarginValue(scrip, leg.NetQty - leg.OpenSellQty));
                    margin.SpanTrade += SpanRate * trade;
                    margin.ExposureTrade += ExposureRate * trade;
                    margin.Span += SpanRate * order;
                    margin.Exposure += ExposureRate * order;
                }
                Answer(req, new[] { margin });
            });
            // KeyFields (exchange): one SpanReport per future and option of the exchange (not a spread), the margins of one short lot.
            _handlers[KeySpanReport] = req => WithUser(req, user =>
            {
                string exchange = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                if (!user.Exchanges.Contains(exchange))
                {
                    Refuse(req, "exchange " + exchange + " is not enabled for " + user.UserId);
                    return;
                }
                string now = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                Answer(req, Catalog.Scrips.Where(s => s.Exchange == exchange && s.Leg1.Length == 0 && (IsFuture(s) || IsOption(s)))
                    .Select(s => (Scrip: s, Value: MarginValue(s, -s.LotSize)))
                    .Select(x => new SpanReport
                    {
                        TradingSymbol = x.Scrip.TradingSymbol,
                        ExpiryDate = x.Scrip.Expiry,
                        Span = SpanRate * x.Value,
                        Exposure = ExposureRate * x.Value,
                        LastUpdateTime = now,
                    }).ToList());
            });
        }

        /// <summary>The value (rupees) a quantity of the scrip takes margin on: none for a long option.</summary>
        double MarginValue(ScripEntry scrip, long quantity)
        {
            if (IsOption(scrip))
                return quantity < 0 ? -quantity * scrip.Strike / 100.0 : 0;
            return Math.Abs(quantity) * LastPrice(scrip) / 100.0;
        }

        static bool IsOption(ScripEntry scrip)
        {
            return scrip.Instrument.StartsWith("OP", StringComparison.Ordinal);
        }

        static bool IsFuture(ScripEntry scrip)
        {
            return scrip.Instrument.StartsWith("FUT", StringComparison.Ordinal);
        }

        /// <summary>The scrip of a leg: its exchange, symbol, instrument and expiry, and an option's strike (paise) and type; not a spread.</summary>
        ScripEntry SpanScrip(PositionDataSpan leg)
        {
            long.TryParse(leg.StrikePrice, NumberStyles.Integer, CultureInfo.InvariantCulture, out long strike);
            return Catalog.Scrips.FirstOrDefault(s => s.Exchange == leg.ExchSeg && s.Symbol == leg.SymbolName && s.Instrument == leg.InstrumentName && s.Leg1.Length == 0
                && SameDate(s.Expiry, leg.ExpiryDate) && (!IsOption(s) || (s.Strike == strike && s.OptionType == leg.OptionType)));
        }

        /// <summary>Two expiry texts name one day (compared as text when either is not a date).</summary>
        static bool SameDate(string a, string b)
        {
            string[] formats = { "dd-MMM-yyyy", "dd-MM-yyyy", "ddMMMyyyy", "yyyy-MM-dd", "dd/MM/yyyy" };
            if (DateTime.TryParseExact(a, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime x)
                && DateTime.TryParseExact(b, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime y))
                return x == y;
            return string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }
}
