using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using OmsProtos;
using SolriLia;
using SyreVex;

namespace FrontEnd.Tests.SolriLia
{
    /// <summary>
    /// The price chart's time-price request against the trading-server stand-in and the candles made
    /// from its reply, through the plug-in's TimePriceApi and TimePriceReply (the chart's view model
    /// itself is a WPF DependencyObject).
    /// </summary>
    [Collection("MilaBex API layer")]
    public class SolriLiaChartTests : IDisposable
    {
        readonly PluginSession session = new PluginSession("CLI1", "Client@123", "BRK1");

        public void Dispose() => session.Dispose();

        [Fact]
        public void Chart_candles_come_from_the_scrips_fills_on_the_stand_in()
        {
            session.Fill("CLI1", "NSE", "RELIANCE-EQ", "B", 5, "C");
            session.Fill("CLI1", "NSE", "RELIANCE-EQ", "S", 3, "C");
            var got = new TaskCompletionSource<TimePriceList>(TaskCreationOptions.RunContinuationsAsynchronously);
            var reply = new TimePriceReply((response, end, echo, payload) => got.TrySetResult(response as TimePriceList), new ScripData { PricePrecision = 100, Multiplier = 1 });

            // As the chart asks: symbol, interval 1 minute, the whole day (not incremental).
            Assert.True(TimePriceApi.SendTimePriceHistory(session.Api, "NSE|2885|RELIANCE-EQ", new NorenApiResponse<TimepriceParams>(reply.OnReply), 1, null, true, false, null));
            Assert.True(got.Task.Wait(PluginSession.Timeout), "no end of the reply");

            // Prices stay still: each minute's candle (at a whole minute) is flat at the last price; the
            // two fills' 8 shares are the volume.
            var candles = got.Task.Result;
            Assert.NotEmpty(candles);
            Assert.All(candles, c => Assert.Equal(new[] { 2450.5, 2450.5, 2450.5, 2450.5 }, new[] { c.Inc, c.Inth, c.Intl, c.Into }.Select(x => StringConvHelper.ParseDoubleDef(x, 0))));
            Assert.All(candles, c => Assert.Equal(0, StringConvHelper.ParseLongDef(c.Epoch, 1) % 60));
            Assert.Equal(8, candles.Sum(c => StringConvHelper.ParseLongDef(c.Intvwap, 0)));
        }
    }

    /// <summary>
    /// The live chart's candle request to the chart service through 002's own RESTClient, ChartApi and
    /// NorenApiResponseList, as ChartDataViewModel's REST request sends it. The service here is a listener of the
    /// test that gives one candle in the service's form (a list of JSON texts).
    /// </summary>
    public class SolriLiaTests
    {
        [Fact]
        public void Chart_service_request_posts_the_scrip_and_times_and_its_candles_reach_the_callback()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using var service = new HttpListener();
            service.Prefixes.Add(url);
            service.Start();
            var posted = Task.Run(() =>
            {
                var context = service.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new[] { "{\"ssboe\":\"1765600200\",\"into\":\"2450.5\",\"intc\":\"2451\",\"intv\":\"8\"}" }));
                context.Response.OutputStream.Write(reply);
                context.Response.Close();
                return body;
            });
            var got = new TaskCompletionSource<(NorenListResponseMsg<ChartDataItem> Reply, bool Ok)>(TaskCreationOptions.RunContinuationsAsynchronously);

            new RESTClient().makeRequest(new NorenApiResponseList<ChartDataResponse, ChartDataItem>((reply, ok) => got.TrySetResult((reply, ok))), url,
                new ChartApi { sym = "NSE|2885", from = "1765600200", to = "1765603800" }.toJson());

            Assert.True(got.Task.Wait(PluginSession.Timeout), "no reply");
            var sent = JsonDocument.Parse(posted.Result).RootElement;
            Assert.Equal(("NSE|2885", "1765600200", "1765603800"), (sent.GetProperty("sym").GetString(), sent.GetProperty("from").GetString(), sent.GetProperty("to").GetString()));
            Assert.True(got.Task.Result.Ok);
            var candle = Assert.Single(got.Task.Result.Reply.list);
            Assert.Equal(("1765600200", "2450.5", "2451", "8"), (candle.ssboe, candle.into, candle.intc, candle.intv));
        }
    }
}
