using OmsProtos;
using SyreVex;

namespace MilaBex
{
    /// <summary>
    /// Requests of the market screens whose keys the code names nowhere; defined here in the style
    /// of ReqKeys ("sm" scrips). The server stand-in speaks the same keys.
    /// </summary>
    public partial class ReqBroker
    {
        /// <summary>The trend scan of an exchange.</summary>
        public const string TrendMonitorKey = "smGtTrnd";
        /// <summary>The high or low breakouts of an exchange (the pattern names which).</summary>
        public const string TrendHighLowKey = "smGtTrndHL";

        /// <summary>
        /// The trend scan of an exchange: one ContentAnalysisItem a scrip, with its trend
        /// condition; the echo is "exchange|tag", as the trend monitor reads it.
        /// </summary>
        public static bool GetTrendMonitor(OnResponse callback, object exchange, object tag)
        {
            return Request<ContentAnalysisItem>("Trend monitor " + exchange, TrendMonitorKey, KeysOf(exchange), callback, Text(exchange) + "|" + Text(tag));
        }

        /// <summary>The scrips of an exchange that broke out as the pattern says; echo "exchange|tag".</summary>
        public static bool GetTrendMonitorHighLow(OnResponse callback, object exchange, object pattern, object tag)
        {
            return Request<ContentAnalysisItem>("Trend high/low " + exchange, TrendHighLowKey, KeysOf(exchange, pattern), callback, Text(exchange) + "|" + Text(tag));
        }
    }
}
