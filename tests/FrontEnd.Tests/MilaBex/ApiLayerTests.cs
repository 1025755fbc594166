using System.Collections.Concurrent;
using System.Text;
using CozyMQSpace.Core.Utils;
using MilaBex;
using OmsProtos;
using OmsServer;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The API layer (NorenApiMain, ReqBroker, OrderBroker, FeedBroker) against the trading-server
    /// stand-in on 127.0.0.1 (a free port), through 007's own reply handlers and push routes to a
    /// NorenApiNotify subclass. NorenApiMain is process-wide (NorenStore), so these tests share
    /// one collection and each runs on its own server and connection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class ApiLayerTests : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly Notify notify = new Notify();
        readonly NorenApiMain api;

        public ApiLayerTests()
        {
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("Test", notify, string.Empty, false);
            Assert.True(api.CreateConnection());
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        LoginResponse Login(string user, string password)
        {
            Assert.True(ReqBroker.SendLogin(user, password, string.Empty));
            var reply = notify.Next<LoginResponse>("login");
            notify.Next<End>("login");
            return reply;
        }

        [Fact]
        public void Login_WithRightPassword_GivesUserDetails()
        {
            var reply = Login("CLI1", "Client@123");

            Assert.Equal(NorenConstants.STATUS_OK, reply.ReqStatus);
            Assert.Equal("CLI1", reply.UserId);
            Assert.Equal((uint)NorenConstants.UserPrev.CLIENT, reply.Userdetails.UserPrivilege);
            Assert.Contains("NSE", reply.Userdetails.UserExchDetails.Select(e => e.ExchSeg));
        }

        [Fact]
        public void Login_WithWrongPassword_IsRefused()
        {
            Assert.True(ReqBroker.SendLogin("CLI1", "Wrong@123", string.Empty));
            var reply = notify.Next<LoginResponse>("login");
            var end = notify.Next<End>("login");

            Assert.NotEqual(NorenConstants.STATUS_OK, reply.ReqStatus);
            Assert.Null(reply.Userdetails);
            Assert.False(NorenUtils.IsSuccesCode(end.Payload));
        }

        /// <summary>
        /// 003's LoginHelper sends its start-up requests strictly one after another, the next only
        /// once the previous reply has closed: a request that never closes stalls the login.
        /// </summary>
        [Fact]
        public void StartupRequests_EachClose_InLoginHelpersOrder()
        {
            Login("ADMIN1", "Admin@123");
            var steps = new (string Name, Func<global::SyreVex.OnResponse, bool> Send)[]
            {
                ("role info", cb => ReqBroker.SendRequestToGetRoleInfo("ADMIN", "role", cb)),
                ("products", ReqBroker.SendReqToGetProductsInfo),
                ("PRO accounts", ReqBroker.GetProAccounts),
                ("clients", ReqBroker.SendReqToGetClients),
                ("config", cb => ReqBroker.GetConfigData(cb, "name", "group", string.Empty)),
                ("online users", ReqBroker.GetOnlineUsers),
                ("order recovery", cb => ReqBroker.Send_Order_RecoveryReq(cb, 1, null, 0)),
                ("trade recovery", cb => ReqBroker.Send_Trade_RecoveryReq(cb, 1, null, 0)),
            };
            foreach (var step in steps)
            {
                using var closed = new ManualResetEventSlim();
                Assert.True(step.Send((reply, isEnd, echo, payload) => { if (isEnd) closed.Set(); }), step.Name);
                Assert.True(closed.Wait(Timeout), step.Name + " never closed");
            }
        }

        [Fact]
        public void ScripsRequest_GivesOneFramePerScrip_ThenEndMarker()
        {
            Login("CLI1", "Client@123");

            Assert.True(ReqBroker.Send_GetScripsRequest(null, "NSE", 0));
            var tokens = new List<string>();
            End end;
            while (true)
            {
                var item = notify.Next<object>("scrips");
                if (item is End e)
                {
                    end = e;
                    break;
                }
                tokens.Add(((Scripdetails)item).Token);
            }

            Assert.Equal(new[] { "2885", "11536", "1594" }, tokens);
            Assert.Equal("NSE", Encoding.ASCII.GetString(end.EchoBack));
            Assert.True(NorenUtils.IsSuccesCode(end.Payload));
        }

        [Fact]
        public void LimitOrder_IsAcknowledged_AndItsUpdatePushed()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));

            Assert.True(new OrderBroker().PlaceNewOrder(Order("LMT", 245000), 0, "T1", "EQ"));

            var ack = notify.Next<OrderAck>("order ack");
            Assert.Equal(NorenConstants.STATUS_OK, ack.ReqStatus);
            Assert.Equal("T1", Encoding.ASCII.GetString(notify.Next<End>("order ack").EchoBack));
            var update = notify.Next<SafBroadcastParams>("order update");
            Assert.Equal(ack.NorenOrdNum, update.NorenOrdNum);
            Assert.Equal("RELIANCE-EQ", update.TradingSymbol);
            Assert.Equal((int)NorenConstants.OrderStatus.OPEN, update.OrdStatus);
        }

        [Fact]
        public void MarketOrder_FillsAtLastPrice_AndFillIsPushed()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));

            Assert.True(new OrderBroker().PlaceNewOrder(Order("MKT", 0), 0, "T2", "EQ"));

            var ack = notify.Next<OrderAck>("order ack");
            notify.Next<End>("order ack");
            Assert.Equal((int)NorenConstants.OrderStatus.OPEN, notify.Next<SafBroadcastParams>("open update").OrdStatus);
            var done = notify.Next<SafBroadcastParams>("complete update");
            var fill = notify.Next<FillBroadcastParams>("fill");
            Assert.Equal((int)NorenConstants.OrderStatus.COMPLETE, done.OrdStatus);
            Assert.Equal(5, done.TotalFillQty);
            Assert.Equal(ack.NorenOrdNum, fill.NorenOrdNum);
            Assert.Equal(5, fill.FillQty);
            Assert.Equal(245050, fill.FillPrice);
        }

        [Fact]
        public void Order_OnExchangeNotEnabled_IsRefused()
        {
            Login("CLI1", "Client@123");
            var order = Order("LMT", 2415000);
            order.ExchSeg = "NFO";
            order.TradingSymbol = "NIFTY30DECFUT";
            order.QtyToFill = 75;

            Assert.True(new OrderBroker().PlaceNewOrder(order, 0, "T3", "FUTIDX"));

            Assert.NotEqual(NorenConstants.STATUS_OK, notify.Next<OrderAck>("order ack").ReqStatus);
            Assert.False(NorenUtils.IsSuccesCode(notify.Next<End>("order ack").Payload));
        }

        [Fact]
        public void TouchlineSubscription_ReceivesQuote()
        {
            Login("CLI1", "Client@123");

            Assert.True(FeedBroker.SubscribeFor_MW_Update("NSE", "2885", false));

            var quote = notify.Next<Quote>("quote");
            Assert.Equal(new[] { NorenConstants.SUB_TOUCHLINE, "NSE", "2885" }, quote.Key);
            Assert.Equal("2885", quote.Details.Token);
            Assert.Equal(245050, quote.Details.Marketfeed.Ltp);
        }

        static PlaceOrderParams Order(string priceType, long price)
        {
            return new PlaceOrderParams
            {
                AcctId = "CLI1",
                ExchSeg = "NSE",
                TradingSymbol = "RELIANCE-EQ",
                TransType = "B",
                PriceType = priceType,
                PriceToFill = price,
                QtyToFill = 5,
                Product = "CNC",
                OrdDuration = "DAY",
            };
        }

        /// <summary>The end marker of a reply: its echo bytes and the status trailer.</summary>
        sealed class End
        {
            public byte[] EchoBack;
            public byte[] Payload;
        }

        sealed class Quote
        {
            public string[] Key;
            public Scripdetails Details;
        }

        /// <summary>Queues what the API layer tells it; Next waits for the next item.</summary>
        sealed class Notify : NorenApiNotify
        {
            readonly BlockingCollection<object> items = new BlockingCollection<object>();

            public T Next<T>(string what)
            {
                Assert.True(items.TryTake(out object item, Timeout), "nothing came for " + what);
                return Assert.IsAssignableFrom<T>(item);
            }

            void Reply(object response, bool isEnd, byte[] echoBack, byte[] payload)
            {
                items.Add(isEnd ? new End { EchoBack = echoBack, Payload = payload } : response);
            }

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
                => Reply(response, isEndOfResponse, echoBack, payload);

            public override void OnGetScripsResponse(Scripdetails response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
                => Reply(response, isEndOfResponse, echoBack, payload);

            public override void OnPlaceOrderResponse(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
                => Reply(response, isEndOfResponse, echoBack, payload);

            public override void OnOrderUpdate(SafBroadcastParams order, string[] subscriptionKey)
                => items.Add(order);

            public override void OnFillUpdate(FillBroadcastParams fill, string[] subscriptionKey)
                => items.Add(fill);

            public override void OnTLFeedUpdate(Msg tlFeed, string[] subscriptionKey)
                => items.Add(new Quote { Key = subscriptionKey, Details = UFT_Convertor.ProtoDeSerializer<Scripdetails>(tlFeed.Data, tlFeed.Offset, tlFeed.Size, true) });
        }
    }
}
