using System.Collections.Concurrent;
using MilaBex;
using OmsProtos;
using OmsServer;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The live trade against the trading-server stand-in on 127.0.0.1 (a free port): the order
    /// endpoint's routing (NorenHandlers.Notify_Order_Subscriptions) hands the order update that
    /// reports a fill to OnFillUpdate(SafBroadcastParams), the call the terminal's trade book takes
    /// (NorenUFTHandler -> TradesStore.OnTradeUpdates).
    /// </summary>
    [Collection("MilaBex API layer")]
    public class LiveTradeTests : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly Notify notify = new Notify();
        readonly NorenApiMain api;

        sealed class Notify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly TaskCompletionSource<OrderAck> Ack = new TaskCompletionSource<OrderAck>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly BlockingCollection<SafBroadcastParams> Trades = new BlockingCollection<SafBroadcastParams>();
            public readonly BlockingCollection<FillBroadcastParams> Fills = new BlockingCollection<FillBroadcastParams>();

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }

            public override void OnPlaceOrderResponse(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Ack.TrySetResult(response);
            }

            public override void OnFillUpdate(SafBroadcastParams fill, string[] subscriptionKey) => Trades.Add(fill);

            public override void OnFillUpdate(FillBroadcastParams fill, string[] subscriptionKey) => Fills.Add(fill);
        }

        public LiveTradeTests()
        {
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("LiveTradeTest", notify, string.Empty, false);
            Assert.True(api.CreateConnection());
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        /// <summary>
        /// A market order as the order entry sends it: of its updates only the one that reports the
        /// fill reaches OnFillUpdate(SafBroadcastParams), with the fill's figures, before the fill
        /// (OSW_FILL) that updates the known trade.
        /// </summary>
        [Fact]
        public void FilledMarketOrder_ReachesOnFillUpdate_AsTheTrade()
        {
            Assert.True(ReqBroker.SendLogin("CLI1", "Client@123", string.Empty));
            Assert.True(notify.Login.Task.Wait(Timeout), "no login reply");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));

            Assert.True(new OrderBroker().PlaceNewOrder(new PlaceOrderParams { AcctId = "CLI1", ExchSeg = "NSE", TradingSymbol = "RELIANCE-EQ",
                TransType = "B", PriceType = "MKT", QtyToFill = 5, Product = "C", OrdDuration = "DAY" }, 0, "T", "EQ"));

            Assert.True(notify.Ack.Task.Wait(Timeout), "no order ack");
            Assert.True(notify.Fills.TryTake(out var fill, Timeout), "no fill");
            var trade = Assert.Single(notify.Trades);
            Assert.Equal(notify.Ack.Task.Result.NorenOrdNum, trade.NorenOrdNum);
            Assert.Equal((fill.FillId, 5L, 245050L), (trade.FillId, trade.FillQty, trade.FillPrice));
            Assert.Equal(("RELIANCE-EQ", "B", (int)NorenConstants.OrderStatus.COMPLETE), (trade.TradingSymbol, trade.TransType, trade.OrdStatus));
        }
    }
}
