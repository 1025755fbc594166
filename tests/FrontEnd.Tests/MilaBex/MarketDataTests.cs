using System.Collections.Concurrent;
using System.Globalization;
using CozyMQSpace.Core.Utils;
using MilaBex;
using OmsProtos;
using OmsServer;
using Replies = FrontEnd.Tests.MilaBex.TriggerOrderTests.Replies;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The market data screens' requests of ReqBroker (top N, indices, exchange messages, scanners, scrip info)
    /// and the ticker's push of exchange messages, against the trading-server stand-in on 127.0.0.1 (a free
    /// port) started on a copy of its data.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class MarketDataTests : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        const string DueMessage = "Sample: due in the test";

        readonly string dataDir = Directory.CreateTempSubdirectory("h40b").FullName;
        readonly TradingServer server;
        readonly Notify notify = new Notify();
        readonly NorenApiMain api;
        readonly ManualResetEventSlim exchSubscribed = new ManualResetEventSlim();

        sealed class Notify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly BlockingCollection<FillBroadcastParams> Fills = new BlockingCollection<FillBroadcastParams>();
            public readonly BlockingCollection<ExchangeBcstMsg> ExchMessages = new BlockingCollection<ExchangeBcstMsg>();

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }

            public readonly BlockingCollection<OrderAck> Acks = new BlockingCollection<OrderAck>();

            public override void OnFillUpdate(FillBroadcastParams fill, string[] subscriptionKey) => Fills.Add(fill);

            public override void OnPlaceOrderResponse(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Acks.Add(response);
            }

            public override void OnExchMsgReceived(ExchangeBcstMsg message, string[] subscriptionKey, Msg payload) => ExchMessages.Add(message);
        }

        public MarketDataTests()
        {
            foreach (string file in Directory.GetFiles(TradingServer.DefaultDataDir))
                File.Copy(file, Path.Combine(dataDir, Path.GetFileName(file)));
            // The ticker pushes the exchange messages and news; no scrip is subscribed, so no price moves.
            server = new TradingServer(dataDir) { TickIntervalMs = 200, Log = line => { if (line.EndsWith(" subscribed " + TradingServer.TopicExchMessage)) exchSubscribed.Set(); } };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("MarketDataTest", notify, string.Empty, false);
            Assert.True(api.CreateConnection());
            Assert.True(ReqBroker.SendLogin("CLI1", "Client@123", string.Empty));
            Assert.True(notify.Login.Task.Wait(Timeout), "no login reply");
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
            Directory.Delete(dataDir, true);
        }

        /// <summary>Buys the quantity of the NSE scrip at market and waits for its fill.</summary>
        void Bought(string symbol, long quantity)
        {
            Assert.True(new OrderBroker().PlaceNewOrder(new PlaceOrderParams { AcctId = "CLI1", ExchSeg = "NSE", TradingSymbol = symbol, TransType = "B",
                PriceType = "MKT", QtyToFill = quantity, Product = "C", OrdDuration = "DAY" }, 0, "T", "EQ"));
            Assert.True(notify.Fills.TryTake(out _, Timeout), "no fill");
        }

        /// <summary>
        /// The top N screen (its types and criteria per exchange, then the scrips ranked by this run's traded quantity),
        /// the scanners (an exchange's groups, then a group's scrips as the scanner ranks them; a criterion it has not
        /// is refused) and the exchange's indices.
        /// </summary>
        [Fact]
        public void TopN_Scanners_AndIndices_RankAndListTheExchangesScrips()
        {
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            Bought("INFY-EQ", 7);
            var keys = new Replies();
            Assert.True(ReqBroker.GetTopNKeysforEnabledExch("NSE", keys.On));
            var typesAndCriteria = keys.All<KeyFields>();
            var criteria = new KeyFields();
            criteria.Keys.AddRange(new[] { "EQ", TradingServer.CriterionVolume });
            var top = new Replies();
            Assert.True(ReqBroker.GetTopNItems("NSE", criteria, top.On));
            var topRows = Assert.Single(top.All<TrendData>().Replies);
            var bottom = new Replies();
            Assert.True(ReqBroker.GetBottonNItems("NSE", criteria, bottom.On));
            var bottomRows = Assert.Single(bottom.All<TrendData>().Replies);
            var groups = new Replies();
            Assert.True(ReqBroker.SendGetScannerGroupRequest("NSE", groups.On));
            var volume = new Replies();
            var byVolume = new KeyFields();
            byVolume.Keys.AddRange(new[] { NorenConstants.UFT_CMDSTR_GETBSEVOL, "EQ" });
            Assert.True(ReqBroker.SendGetScannerDetailsRequest("NSE", byVolume, volume.On, "EQ|1"));
            var ranked = volume.All<ContentAnalysisItem>();
            var pivots = new Replies();
            var pivot = new KeyFields();
            pivot.Keys.AddRange(new[] { NorenConstants.UFT_CMDSTR_GETPIVOT_R1, "EQ" });
            Assert.True(ReqBroker.SendGetScannerDetailsRequest("NSE", pivot, pivots.On, "EQ|2"));
            var indices = new Replies();
            Assert.True(ReqBroker.GetIndicesForExch("NSE", indices.On));
            var nseIndices = Assert.Single(indices.All<Indexdata>().Replies);

            Assert.Equal("NSE", typesAndCriteria.Echo);
            Assert.Equal(new[] { "EQ", "Volume|Value|% Change", "INDEX", "Volume|Value|% Change" }, Assert.Single(typesAndCriteria.Replies).Keys);
            Assert.Equal(new[] { "INFY-EQ", "RELIANCE-EQ", "TCS-EQ" }, topRows.TradingSymbols);
            Assert.Equal(new long[] { 7, 0, 0 }, topRows.Volumes);
            Assert.Equal(7 * 148025, topRows.Values[0]);
            Assert.Equal(148025, topRows.Ltps[0]);
            Assert.Equal("INFY-EQ", bottomRows.TradingSymbols.Last());
            Assert.Equal(new[] { "EQ", "INDEX" }, Assert.Single(groups.All<KeyFields>().Replies).Keys);
            Assert.Equal("EQ|1", ranked.Echo);
            Assert.Equal(("INFY-EQ", 7L, 148025L), (ranked.Replies[0].TradingSymbol, ranked.Replies[0].Volume, ranked.Replies[0].Ltp));
            Assert.False(pivots.All<ContentAnalysisItem>().Ok);
            Assert.Equal(new[] { "NIFTY 50" }, nseIndices.IndexNames);
            Assert.Equal(new[] { "26000" }, nseIndices.IndexTokens);
        }

        /// <summary>The exchange's messages sent so far, then one that falls due pushed to the EXCH_MSG subscribers.</summary>
        [Fact]
        public void ExchangeMessages_ThoseSentSoFar_ThenThePushOfTheNextOne()
        {
            Assert.True(FeedBroker.AddExchMessageSubscription());
            var history = new Replies();
            Assert.True(ReqBroker.GetHistoricalExchMessages(history.On, "NSE"));
            var sent = history.All<ExchangeBcstMsg>();
            // Once the server has the subscription: a message due at the next whole second (past midnight, the next
            // day's); written again with a later time should the write end past it (a tick may have read the old file).
            Assert.True(exchSubscribed.Wait(Timeout), "no EXCH_MSG subscription");
            string file = Path.Combine(dataDir, "exchmsgs.txt"), messages = File.ReadAllText(file);
            DateTime due;
            do
            {
                due = new DateTime(DateTime.Now.AddSeconds(1).Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);
                File.WriteAllText(file + ".new", messages + due.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + "|NSE|" + DueMessage + "\n");
                File.Move(file + ".new", file, true);
            }
            while (DateTime.Now >= due);

            Assert.True(sent.Ok);
            // The data's 00:00:00 messages have always passed: NSE's is there, BSE's not (the exchange asked is NSE).
            Assert.Contains(sent.Replies, m => m.ExchMsg == "Sample: the trading day has begun");
            Assert.All(sent.Replies, m => Assert.Equal("NSE", m.ExchSeg));
            ExchangeBcstMsg pushed;
            do
                Assert.True(notify.ExchMessages.TryTake(out pushed, Timeout), "no exchange message pushed");
            while (pushed.ExchMsg != DueMessage);
            Assert.Equal("NSE", pushed.ExchSeg);
        }

        /// <summary>015's news push: a news item that comes out reaches OnNewsNotifyInst, as the terminal's handler
        /// takes it (not an error), through NewsApiMain's registration. SyvaDex's own assignment (LoginWindow) and
        /// handler need WPF.</summary>
        [Fact]
        public void News_ThatComesOut_IsPushedToOnNewsNotifyInst()
        {
            api.SetUserIdAndBrokerId("CLI1", "BRK1", string.Empty);
            var pushed = new BlockingCollection<(News, bool)>();
            new global::NewsApi.NewsApiMain(api) { OnNewsNotifyInst = (request, err, echo, payload) => pushed.Add(((News)request, err)) };
            // A reply on the request link after the registration: the server has it.
            var indices = new Replies();
            Assert.True(ReqBroker.GetIndicesForExch("NSE", indices.On));
            indices.All<Indexdata>();

            lock (server.Catalog.News)
                server.Catalog.News.Add(new News { NewsId = 9, ExchSeg = "NSE", Token = "2885", Headline = "Sample: due in the test",
                    NewsDate = DateTime.Now.AddSeconds(1).ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) });

            Assert.True(pushed.TryTake(out var news, Timeout), "no news pushed");
            Assert.False(news.Item2);
        }

        /// <summary>The depth: twenty levels a tick apart (1-5 in the feed, 6-20 in Depth20), each the synthetic book's orders and the working limit orders at its price.</summary>
        [Fact]
        public void Depth_HasTwentyLevels_WithTheWorkingOrdersAtTheirPrice()
        {
            // TCS at 3520.00, tick 0.05: a buy of 4 at the third bid level, 3519.85.
            Assert.True(new OrderBroker().PlaceNewOrder(new PlaceOrderParams { AcctId = "CLI1", ExchSeg = "NSE", TradingSymbol = "TCS-EQ", TransType = "B",
                PriceType = "LMT", PriceToFill = 351985, QtyToFill = 4, Product = "C", OrdDuration = "DAY" }, 0, "T", "EQ"));
            Assert.True(notify.Acks.TryTake(out _, Timeout), "no order ack");
            var depth = new Replies();
            Assert.True(ReqBroker.Send_GetScripsInfoRequestForDepth(depth.On, "NSE", "11536", false, null));
            var quote = Assert.Single(depth.All<Scripdetails>().Replies);

            Assert.Equal((351995L, 10L, 1L), (quote.Marketfeed.BidPrice1, quote.Marketfeed.BidQty1, quote.Marketfeed.BidOrders1));
            Assert.Equal((351985L, 34L, 4L), (quote.Marketfeed.BidPrice3, quote.Marketfeed.BidQty3, quote.Marketfeed.BidOrders3));
            Assert.Equal((352015L, 30L, 3L), (quote.Marketfeed.AskPrice3, quote.Marketfeed.AskQty3, quote.Marketfeed.AskOrders3));
            Assert.Equal((351900L, 200L, 20L), (quote.Depth20.BidPrice20, quote.Depth20.BidQty20, quote.Depth20.BidOrders20));
            Assert.Equal((352030L, 60L, 6L), (quote.Depth20.AskPrice6, quote.Depth20.AskQty6, quote.Depth20.AskOrders6));
        }

        /// <summary>The scrip info: company information (NSE by trading symbol) and statements, results and ratios (BSE by token).</summary>
        [Fact]
        public void ScripInfo_GivesTheCompanyAndItsComputedStatements()
        {
            var company = new Replies();
            Assert.True(ReqBroker.GetCompanyInfo(company.On, "NSE", "RELIANCE-EQ"));
            var info = Assert.Single(company.All<CompanyData>().Replies);
            var sheet = new Replies();
            Assert.True(ReqBroker.GetConsolidBalSheet(sheet.On, "BSE", "500325"));
            var balance = Assert.Single(sheet.All<CompanyDataReport>().Replies);
            var pnl = new Replies();
            Assert.True(ReqBroker.GetStandAlnPnL(pnl.On, "NSE", "RELIANCE-EQ"));
            var profit = Assert.Single(pnl.All<CompanyDataReport>().Replies);
            var ratios = new Replies();
            Assert.True(ReqBroker.GetConsolidRatios(ratios.On, "NSE", "TCS-EQ"));
            var tcs = Assert.Single(ratios.All<CompanyDataReport>().Replies);
            var results = new Replies();
            Assert.True(ReqBroker.GetConsolidResult(results.On, "NSE", "TCS-EQ"));
            var tcsResults = Assert.Single(results.All<CompanyDataReport>().Replies);
            var none = new Replies();
            Assert.True(ReqBroker.GetCompanyInfo(none.On, "NFO", "NIFTY30DECFUT"));

            Assert.Equal("Refineries", info.Sectorname);
            Assert.Equal("10", info.Fv);
            Assert.Equal(3, info.MInfoes.Count);
            // (2450.50 x 6766 / 10 + 350000 loans - 80000 cash) / 900000 revenue, crore rupees.
            Assert.Equal("2.14", info.EvSales);
            Assert.Equal(new[] { "2025", "2024" }, balance.Years);
            Assert.Equal(new double[] { 6766, 6766 }, balance.Sharecaps);
            Assert.Equal(new double[] { 350000, 335000 }, balance.Totloans);
            // Standalone 2025: 560000 - 420000 - 6000 - 60000.
            Assert.Equal(74000, profit.Ophyls[0]);
            // TCS 2025: current assets 48000 + 35000 + 25362 over current liabilities 40000.
            Assert.Equal(2.71, tcs.Crs[0]);
            // TCS 2025 results: revenue 255000; net profit 255000 - 140000 - 50000 + 4000 - 5000 - 800 interest - 12500 tax.
            Assert.Equal(255000, tcsResults.Restots[0]);
            Assert.Equal(50700, tcsResults.Values[0]);
            Assert.False(none.All<CompanyData>().Ok);
        }
    }
}
