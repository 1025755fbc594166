using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CozyMQFramework;
using OmsProtos;
using ProtoBuf;
using SyreVex;

namespace SolriLia
{
    /// <summary>
    /// The chart's candle requests. The time-price history goes through the host's INorenApi to its
    /// request end point, as the host's own ReqBroker.SendGetVwapTpHistory sends it: request
    /// "smGtTpHsty", a KeyFields of this user with the keys symbol, interval (minutes), date,
    /// intraday, incremental and tag, the tag also as the echo. Its replies come one
    /// TimepriceParams per candle, then the end of the response; the chart gets them all at the end,
    /// as one TimePriceList (TimePriceReply). The live chart's candles come from the chart service
    /// (REST, at the address of the ApiChartDayURL setting).
    /// </summary>
    public static class TimePriceApi
    {
        public const string TimePriceHistory = "smGtTpHsty";
        public const string ChartUrlSetting = "ApiChartDayURL";

        /// <summary>
        /// The candles of symbol ("EXCH|TOKEN|NAME") at interval minutes, from the date of the chart
        /// settings; an incremental request asks for those from the tag (Unix seconds) on.
        /// </summary>
        public static bool NPlugGetTimePriceCandlesApi(string symbol, OnResponse callback, int interval, bool bIntraday, bool bIncremental, string tag)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return false;
            TimePriceReply reply = new TimePriceReply(callback, GetScrip(symbol));
            return SendTimePriceHistory(AppState.NorenApi, symbol, new NorenApiResponse<TimepriceParams>(reply.OnReply), interval,
                AppState.SettingsWindow?.Settings?.DateSelected, bIntraday, bIncremental, tag);
        }

        /// <summary>
        /// The live chart's candles of symbol from the chart service: from the end-of-day date of the
        /// chart settings (or from, when none is set) until now. False when the service's address is
        /// not configured.
        /// </summary>
        public static bool NPlugGetRestTimePriceCandlesApi(string symbol, OnRestApiResponseList callback, bool bShowRecent, bool bEffective, string from)
        {
            if (string.IsNullOrWhiteSpace(symbol))
                return false;
            string[] parts = symbol.Split('|');
            if (parts.Length < 2)
                return false;
            string url = ConfigurationManager.AppSettings[ChartUrlSetting];
            if (string.IsNullOrEmpty(url))
                return false;

            ChartApi chartApi = new ChartApi { sym = parts[0] + "|" + parts[1], from = from };
            string dateSelectedEOD = AppState.SettingsWindow?.Settings?.DateSelectedEOD;
            if (!string.IsNullOrEmpty(dateSelectedEOD))
                chartApi.from = ((DateTimeOffset)Convert.ToDateTime(dateSelectedEOD)).ToUnixTimeSeconds().ToString();
            chartApi.to = DateTimeOffset.Now.ToUnixTimeSeconds().ToString();

            AppState.RestClient.makeRequest(new NorenApiResponseList<ChartDataResponse, ChartDataItem>(callback), url, chartApi.toJson());
            return true;
        }

        /// <summary>
        /// Registers handler for the replies of the time-price request and sends it (see the class).
        /// </summary>
        public static bool SendTimePriceHistory(INorenApi api, string symbol, CozyServiceCallback handler, int interval, string date, bool bIntraday, bool bIncremental, string tag)
        {
            if (api == null)
                return false;
            string endPoint = api.GetRequestEndPoint();
            api.NorenApi_RegisterRequest(TimePriceHistory, handler, endPoint);

            KeyFields keyFields = new KeyFields { SrcUserId = api.GetUserId() ?? string.Empty };
            foreach (object key in new object[] { symbol, interval, date, bIntraday, bIncremental, tag })
                keyFields.Keys.Add(key?.ToString() ?? string.Empty);
            byte[] payload;
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, keyFields);
                payload = stream.ToArray();
            }
            byte[] echo = string.IsNullOrEmpty(tag) ? null : Encoding.ASCII.GetBytes(tag);
            return api.NorenApi_SendRequest("Time-price history " + symbol, endPoint, TimePriceHistory, payload, echo);
        }

        /// <summary>
        /// Merges candles into a series kept newest first (index 0 the newest candle, the one live
        /// ticks update): each goes in before the first candle older than it, so a reload's candles,
        /// all newer, end up in front with the newest at index 0. A candle whose date the series
        /// already holds is left out. Returns how many went in.
        /// </summary>
        public static int MergeNewestFirst<T>(IList<T> series, IEnumerable<T> candles, Func<T, DateTime> dateOf)
        {
            int added = 0;
            foreach (T candle in candles.OrderBy(dateOf))
            {
                DateTime date = dateOf(candle);
                int index = 0;
                while (index < series.Count && dateOf(series[index]) > date)
                    index++;
                if (index < series.Count && dateOf(series[index]) == date)
                    continue;
                series.Insert(index, candle);
                added++;
            }
            return added;
        }

        /// <summary>
        /// The scrip of "EXCH|TOKEN|..." (for its price precision), or null.
        /// </summary>
        static ScripData GetScrip(string symbol)
        {
            string[] parts = symbol.Split('|');
            return parts.Length > 1 ? AppState.UftActions?.GetScripInfoFrmToken(parts[0], parts[1]) : null;
        }
    }

    /// <summary>
    /// The candles of one time-price reply, as the chart reads them.
    /// </summary>
    public class TimePriceList : List<TimePrice>, IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Gathers the candles of one time-price reply and hands them to the chart at its end. Each
    /// TimepriceParams becomes a TimePrice in the text form the chart parses (ChartDataViewModel):
    /// Epoch the candle's Unix seconds, Inc its open, Into its close, Inth its high, Intl its low
    /// (rates divided by the scrip's PricePrecision × Multiplier, 100 without scrip data, like
    /// VWapItem) and Intvwap its volume (DifferentialVolume, as ChartData.Assign takes it).
    /// </summary>
    public class TimePriceReply
    {
        private readonly OnResponse callback;
        private readonly double divider;
        private readonly TimePriceList candles = new TimePriceList();

        public TimePriceReply(OnResponse callback, ScripData scripData)
        {
            this.callback = callback;
            divider = scripData == null ? 100 : scripData.PricePrecision * scripData.Multiplier;
        }

        public void OnReply(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            if (!IsEndofResp)
            {
                TimepriceParams timepriceParams = Response as TimepriceParams;
                if (timepriceParams != null)
                    candles.Add(ToTimePrice(timepriceParams));
                return;
            }
            callback?.Invoke(candles, true, EchoBack, Payload);
        }

        private TimePrice ToTimePrice(TimepriceParams timepriceParams)
        {
            return new TimePrice
            {
                Epoch = timepriceParams.NorenTimeStamp.ToString(CultureInfo.InvariantCulture),
                Inc = (timepriceParams.OpenRate / divider).ToString(CultureInfo.InvariantCulture),
                Into = (timepriceParams.CloseRate / divider).ToString(CultureInfo.InvariantCulture),
                Inth = (timepriceParams.HighRate / divider).ToString(CultureInfo.InvariantCulture),
                Intl = (timepriceParams.LowRate / divider).ToString(CultureInfo.InvariantCulture),
                Intvwap = timepriceParams.DifferentialVolume.ToString(CultureInfo.InvariantCulture)
            };
        }
    }
}
