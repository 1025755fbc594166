using System.Globalization;

using OmsProtos;
using SyreVex;

namespace MilaBex
{
    /// <summary>
    /// Requests of the order report, order books and basket screens that the code names nowhere
    /// (their keys chosen in the style of ReqKeys; the server stand-in speaks the same ones).
    /// </summary>
    public partial class ReqBroker
    {
        public const string KeyOtrReport = "slGtOtrRep";

        /// <summary>
        /// One step of the order-to-trade report: with only the exchange, the symbols traded on
        /// it; with the symbol too, the users who placed orders in it; with a strategy (user),
        /// the algo ids of its orders; with an algo id, that algo's figures. The replies are
        /// OtrParam; the queue id comes back as the echo (ASCII), so the caller can match them.
        /// </summary>
        public bool GetOtrReport(OnResponse callback, string exchange, string symbol, string strategyId, string algoId, int queueId)
        {
            return Request<OtrParam>("OTR report " + exchange + " " + symbol, KeyOtrReport, Keys(exchange, symbol, strategyId, algoId), callback,
                queueId.ToString(CultureInfo.InvariantCulture));
        }
    }
}
