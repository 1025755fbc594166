using OmsProtos;
using SyreVex;

namespace SolriLia
{
    /// <summary>
    /// The VWAP grid's requests: the time-price history, the same request as the chart's
    /// (TimePriceApi), whose replies reach the grid one TimepriceParams per row, then the end of
    /// the response (a null message).
    /// </summary>
    public static class RequestHelper
    {
        /// <summary>
        /// The rows of symbol ("EXCH|TOKEN|NAME") at interval minutes; tag is the Unix seconds they
        /// start from.
        /// </summary>
        public static bool GetTimeprice(string symbol, OnResponse callback, int interval, bool bIntraday, bool bIncremental, string tag)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return false;
            return TimePriceApi.SendTimePriceHistory(AppState.NorenApi, symbol, new NorenApiResponse<TimepriceParams>(callback), interval,
                AppState.SettingsWindow?.Settings?.DateSelected, bIntraday, bIncremental, tag);
        }
    }
}
