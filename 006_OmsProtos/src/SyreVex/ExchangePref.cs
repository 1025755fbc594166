using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SyreVex
{
    /// <summary>
    /// What the screens know about each exchange segment: its market segment, whether it trades
    /// in lots, its order durations and defaults. Derivative, currency and commodity segments
    /// trade in lots; cash segments in quantity.
    /// </summary>
    public static class ExchangePref
    {
        /// <summary>
        /// The segment filter that means "every exchange".
        /// </summary>
        public const string AllExchs = "ALL";

        private const string LoginLots = "LOTS";
        private const string LoginQty = "QTY";

        private sealed class ExchInfo
        {
            public string Segment;
            public bool InLots;
            public bool EqtInterop;
            public string DefInstrument;
            public double MinDiscQtyPerc;
            public string[] Durations;
        }

        private static readonly Dictionary<string, ExchInfo> Exchanges = new Dictionary<string, ExchInfo>(StringComparer.OrdinalIgnoreCase)
        {
            ["NSE"] = new ExchInfo { Segment = "CM", InLots = false, EqtInterop = true, DefInstrument = "EQ", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["BSE"] = new ExchInfo { Segment = "CM", InLots = false, EqtInterop = true, DefInstrument = "A", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC", "EOS" } },
            ["NFO"] = new ExchInfo { Segment = "FO", InLots = true, DefInstrument = "FUTIDX", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["BFO"] = new ExchInfo { Segment = "FO", InLots = true, DefInstrument = "IF", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["CDS"] = new ExchInfo { Segment = "CD", InLots = true, DefInstrument = "FUTCUR", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["BCD"] = new ExchInfo { Segment = "CD", InLots = true, DefInstrument = "FUTCUR", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["MCX"] = new ExchInfo { Segment = "COM", InLots = true, DefInstrument = "FUTCOM", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["NCX"] = new ExchInfo { Segment = "COM", InLots = true, DefInstrument = "FUTCOM", MinDiscQtyPerc = 10, Durations = new[] { "DAY", "IOC" } },
            ["BSTAR"] = new ExchInfo { Segment = "MF", InLots = false, DefInstrument = "MF", MinDiscQtyPerc = 0, Durations = new[] { "DAY" } },
        };

        /// <summary>
        /// Instruments that orders can be placed in (indices, for example, cannot).
        /// </summary>
        private static readonly HashSet<string> TradableInstruments = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "EQ", "BE", "A", "B", "T", "X", "MF",
            "FUTIDX", "FUTSTK", "OPTIDX", "OPTSTK", "SPDIDX", "IF", "SF", "IO", "SO",
            "FUTCUR", "OPTCUR", "FUTIRC", "FUTCOM", "OPTFUT", "OPTCOM",
        };

        private static ExchInfo Find(string exchange)
        {
            if (string.IsNullOrEmpty(exchange))
                return null;
            Exchanges.TryGetValue(exchange.Trim(), out ExchInfo info);
            return info;
        }

        /// <summary>
        /// True for a segment whose quantities the screens show and take in lots.
        /// </summary>
        public static bool IsExchLoggedInLots(string exchange)
        {
            return Find(exchange)?.InLots ?? false;
        }

        /// <summary>
        /// "LOTS" or "QTY" for a known exchange, empty otherwise. segment is not needed: the
        /// exchange decides.
        /// </summary>
        public static string GetExchLoginType(string exchange, string segment = "")
        {
            ExchInfo info = Find(exchange);
            if (info == null)
                return string.Empty;
            return info.InLots ? LoginLots : LoginQty;
        }

        /// <summary>
        /// The market segment ("CM", "FO", "CD", "COM", "MF"), or empty for an unknown exchange.
        /// </summary>
        public static string GetSegment(string exchange)
        {
            return Find(exchange)?.Segment ?? string.Empty;
        }

        /// <summary>
        /// The cash equity exchanges whose scrips are linked across exchanges (same ISIN).
        /// </summary>
        public static bool IsEqtInteropExch(string exchange)
        {
            return Find(exchange)?.EqtInterop ?? false;
        }

        public static bool IsValidExhName(string exchange)
        {
            return Find(exchange) != null;
        }

        public static bool IsValidSegName(string segment)
        {
            return !string.IsNullOrEmpty(segment)
                && Exchanges.Values.Any(x => string.Equals(x.Segment, segment.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// False for an instrument the terminal does not trade. A missing scrip (null) is not
        /// refused: the order windows open empty for it (UFT_Invoker.InvokeOrderPage1(null, ...)).
        /// </summary>
        public static bool IsTradableInstrument(string instrument)
        {
            return instrument == null || TradableInstruments.Contains(instrument.Trim());
        }

        /// <summary>
        /// The instrument a scrip picker starts with, or empty for an unknown exchange.
        /// </summary>
        public static string GetDefInstrument(string exchange)
        {
            return Find(exchange)?.DefInstrument ?? string.Empty;
        }

        /// <summary>
        /// "CE" for an option instrument when the list offers it; empty otherwise (the caller then
        /// takes the first entry).
        /// </summary>
        public static string GetDefOption(string instrument, IList<string> optionTypes)
        {
            if (string.IsNullOrEmpty(instrument) || optionTypes == null || !instrument.StartsWith("OPT", StringComparison.OrdinalIgnoreCase))
                return string.Empty;
            return optionTypes.Contains("CE") ? "CE" : string.Empty;
        }

        /// <summary>
        /// The order durations of the segment; DAY alone for an unknown one.
        /// </summary>
        public static List<string> GetOrderDuration(string exchange)
        {
            ExchInfo info = Find(exchange);
            return info == null ? new List<string> { "DAY" } : new List<string>(info.Durations);
        }

        /// <summary>
        /// The smallest disclosed quantity allowed, as a percentage of the order quantity; 0 means
        /// no minimum.
        /// </summary>
        public static double GetMinDiscQtyPercentage(string exchange)
        {
            return Find(exchange)?.MinDiscQtyPerc ?? 0;
        }
    }
}
