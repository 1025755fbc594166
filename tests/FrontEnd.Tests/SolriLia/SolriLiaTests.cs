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

        [Fact]
        public void Vwap_grids_one_minute_request_is_answered_at_its_interval()
        {
            session.Fill("CLI1", "NSE", "RELIANCE-EQ", "B", 5, "C");

            // As VWapViewModel.SendGetVwapHistory asks for "1 min": the interval that does not parse, 0. Rows of another
            // interval would take its branch for one-minute rows of a larger interval, which lists none.
            var rows = PluginSession.Collect<TimepriceParams>(cb => TimePriceApi.SendTimePriceHistory(session.Api, "NSE|2885|RELIANCE-EQ",
                new NorenApiResponse<TimepriceParams>(cb), 0, null, false, false, new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds().ToString())).Rows;
            Assert.NotEmpty(rows);
            Assert.All(rows, r => Assert.Equal("0", r.IntervalMinute));
        }
    }

    /// <summary>The chart's reading of a time-price reply and its reload merge.</summary>
    public class SolriLiaTests
    {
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
