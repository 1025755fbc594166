using System.Text;
using CozyMQFramework;
using OmsProtos;
using ProtoBuf;
using SolriLia;
using SyreVex;

namespace FrontEnd.Tests.SolriLia
{
    /// <summary>
    /// The price chart's time-price request, the candles made from its reply and the merge of the
    /// minute reload into the shown candles, through the plug-in's TimePriceApi and TimePriceReply
    /// (the chart's view model itself is a WPF DependencyObject).
    /// </summary>
    public class SolriLiaTests
    {
        /// <summary>Host API that records what the plug-in sends.</summary>
        sealed class RecordingNorenApi : INorenApi
        {
            public readonly List<(string EndPoint, string Request, byte[] Payload, byte[] Echo)> Sent = new();
            public readonly List<(string Request, string EndPoint)> Registered = new();
            public string GetRequestEndPoint() => "req";
            public string GetOrderEndPoint() => "ord";
            public string GetUserId() => "CLI1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "RGN1";
            public void NorenApi_RegisterRequest(string sRequest, CozyServiceCallback callback, string endPoint) => Registered.Add((sRequest, endPoint));
            public bool NorenApi_SendRequest(string sLog, string endPoint, string sRequest, byte[] payload, byte[] echoBack = null)
            {
                Sent.Add((endPoint, sRequest, payload, echoBack));
                return true;
            }
            public bool NorenApi_AddSubscription(string sName, string endPoint, string[] keys, CozyDeviceCallback callback) => true;
            public bool NorenApi_RemoveSubscription(string sName, string endPoint, string[] keys, bool bRemoveCallback) => true;
            public void Noren_AddToLog(string message, string category = "") { }
        }

        [Fact]
        public void Reload_request_is_the_hosts_time_price_request()
        {
            var api = new RecordingNorenApi();

            Assert.True(TimePriceApi.SendTimePriceHistory(api, "NSE|2885|RELIANCE-EQ", new NorenApiResponse<TimepriceParams>(null), 5, "13-12-2026", true, true, "1765600000"));

            // As MilaBex.ReqBroker.SendGetVwapTpHistory sends it: keys symbol, interval, date,
            // intraday, incremental, tag; the tag also comes back as the echo.
            Assert.Equal(("smGtTpHsty", "req"), Assert.Single(api.Registered));
            var sent = Assert.Single(api.Sent);
            Assert.Equal(("req", "smGtTpHsty"), (sent.EndPoint, sent.Request));
            var keys = Serializer.Deserialize<KeyFields>(new MemoryStream(sent.Payload));
            Assert.Equal("CLI1", keys.SrcUserId);
            Assert.Equal(new[] { "NSE|2885|RELIANCE-EQ", "5", "13-12-2026", "True", "True", "1765600000" }, keys.Keys);
            Assert.Equal("1765600000", Encoding.ASCII.GetString(sent.Echo));
        }

        [Fact]
        public void Candles_of_a_time_price_reply_reach_the_chart_at_its_end_in_prices()
        {
            TimePriceList received = null;
            int calls = 0;
            var reply = new TimePriceReply((response, end, echo, payload) => { calls++; received = response as TimePriceList; },
                new ScripData { PricePrecision = 10000, Multiplier = 1 });

            // One TimepriceParams per candle (rates in the scrip's units), then the end (null).
            reply.OnReply(new TimepriceParams { NorenTimeStamp = 1765600200, OpenRate = 835000, HighRate = 836250, LowRate = 834500, CloseRate = 835750, DifferentialVolume = 1200 }, false, null, null);
            reply.OnReply(new TimepriceParams { NorenTimeStamp = 1765600260, OpenRate = 835750, HighRate = 835750, LowRate = 833000, CloseRate = 833125, DifferentialVolume = 300 }, false, null, null);
            Assert.Equal(0, calls);
            reply.OnReply(null, true, null, null);

            Assert.Equal(1, calls);
            Assert.Equal(2, received.Count);
            // Read as ChartDataViewModel reads a TimePrice: Inc the open, Into the close, Intvwap the volume.
            TimePrice second = received[1];
            Assert.Equal(1765600260, StringConvHelper.ParseLongDef(second.Epoch, 0));
            Assert.Equal(83.575, StringConvHelper.ParseDoubleDef(second.Inc, 0), 10);
            Assert.Equal(83.575, StringConvHelper.ParseDoubleDef(second.Inth, 0), 10);
            Assert.Equal(83.3, StringConvHelper.ParseDoubleDef(second.Intl, 0), 10);
            Assert.Equal(83.3125, StringConvHelper.ParseDoubleDef(second.Into, 0), 10);
            Assert.Equal(300, StringConvHelper.ParseLongDef(second.Intvwap, 0));
        }

        [Fact]
        public void Reload_candles_go_in_front_of_the_newest_shown_candle()
        {
            DateTime at(int minute) => new DateTime(2026, 12, 13, 10, minute, 0);
            // Shown newest first; live ticks update index 0.
            var series = new List<(DateTime Date, double Close)> { (at(3), 103), (at(2), 102), (at(1), 101) };

            // The reload from 10:04 on, in the reply's order, with the 10:03 candle once more.
            int added = TimePriceApi.MergeNewestFirst(series, new (DateTime Date, double Close)[] { (at(4), 104), (at(5), 105), (at(3), 99) }, x => x.Date);

            Assert.Equal(2, added);
            Assert.Equal(new[] { at(5), at(4), at(3), at(2), at(1) }, series.Select(x => x.Date));
            Assert.Equal(103, series[2].Close);
        }
    }
}
