using System.Collections.Concurrent;
using MilaBex;
using NorenBluApi;
using OmsProtos;
using OmsServer;
using ProtoBuf;
using SyreVex;

namespace FrontEnd.Tests.NorenBluApi
{
    /// <summary>
    /// The basket (BLU) brokers against the trading-server stand-in on 127.0.0.1 (a free port):
    /// a NorenApiMain logged in as a dealer and the NorenBluApiMain that BluOrdBroker and
    /// BluReqBroker reach, with the broker's own reply callbacks and the basket broadcasts to
    /// OnBluUpatesInst. NorenApiMain is process-wide (NorenStore), hence the MilaBex collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class BluBrokerTests : IDisposable
    {
        const string User = "DLR1";
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly NorenApiMain api;
        readonly BlockingCollection<BluBroadcastParams> broadcasts = new BlockingCollection<BluBroadcastParams>();

        sealed class LoginNotify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }
        }

        public BluBrokerTests()
        {
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            var notify = new LoginNotify();
            api = new NorenApiMain("BluTest", notify, User, false);
            Assert.True(api.CreateConnection());
            Assert.True(ReqBroker.SendLogin(User, "Dealer@123", string.Empty));
            Assert.Equal(NorenConstants.STATUS_OK, Await(notify.Login.Task).ReqStatus);
            api.SetUserIdAndBrokerId(User, "BRK1", "MUMBAI");

            var blu = new NorenBluApiMain(api);
            blu.OnBluUpatesInst = (message, key) => broadcasts.Add((BluBroadcastParams)message);
            Assert.True(BluOrdBroker.AddBluSubscription());
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        static T Await<T>(Task<T> task)
        {
            Assert.True(task.Wait(Timeout), "no reply");
            return task.Result;
        }

        /// <summary>An OnResponse that gives the first decoded reply; an end without one fails with the end's payload.</summary>
        static (OnResponse Callback, Task<T> Reply) Reply<T>() where T : class, IExtensible
        {
            var reply = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            OnResponse callback = (response, isEnd, echo, payload) =>
            {
                if (!isEnd)
                    reply.TrySetResult((T)response);
                else
                    reply.TrySetException(new InvalidOperationException("end without reply: " + System.Text.Encoding.UTF8.GetString(payload ?? Array.Empty<byte>())));
            };
            return (callback, reply.Task);
        }

        BluBroadcastParams NextBroadcast(Func<BluBroadcastParams, bool> match)
        {
            DateTime until = DateTime.UtcNow + Timeout;
            while (broadcasts.TryTake(out var b, until - DateTime.UtcNow > TimeSpan.Zero ? until - DateTime.UtcNow : TimeSpan.Zero))
                if (match(b))
                    return b;
            throw new Xunit.Sdk.XunitException("no broadcast");
        }

        static BasketOrderParams Basket(ulong basketOrderId = 0)
        {
            var p = new BasketOrderParams
            {
                UserId = User,
                AcctId = "ACC1",
                ExchSeg = "NSE",
                TradingSymbol = "INFY-EQ",
                TransType = "B",
                PriceType = "LMT",
                OrdDuration = "DAY",
                QtyToFill = 100,
                PriceToFill = 150000,
            };
            if (basketOrderId != 0)
                p.BasketOrderId = basketOrderId;
            return p;
        }

        ulong CreateBasket()
        {
            var basket = Reply<BasketOrderAck>();
            Assert.True(BluOrdBroker.BluCreateBasket(basket.Callback, Basket(), null));
            var ack = Await(basket.Reply);
            Assert.Equal(TradingServer.StatusOk, ack.ReqStatus);
            Assert.NotEqual(0UL, ack.BasketOrderId);
            return ack.BasketOrderId;
        }

        [Fact]
        public void CreateBasketAndLine_AckedAndBroadcast()
        {
            ulong id = CreateBasket();
            var basketCast = NextBroadcast(b => b.BasketOrderId == id && b.LineOrderId == 0);
            Assert.Equal(User, basketCast.BasketOwnerUserId);
            Assert.Equal(100L, basketCast.BasketQty);

            var linePrm = Basket(id);
            linePrm.QtyToFill = 40;
            var line = Reply<BasketOrderAck>();
            Assert.True(BluOrdBroker.BluCreateLine(line.Callback, linePrm));
            var lineAck = Await(line.Reply);
            Assert.Equal(TradingServer.StatusOk, lineAck.ReqStatus);
            Assert.Equal(id, lineAck.BasketOrderId);
            Assert.NotEqual(0UL, lineAck.LineOrderId);
            var lineCast = NextBroadcast(b => b.BasketOrderId == id && b.LineOrderId == lineAck.LineOrderId);
            Assert.Equal(40L, lineCast.QtyToFill);
        }

        [Fact]
        public void GetBasketOrderUpdate_AnswersFromWhatWasCreated()
        {
            ulong id = CreateBasket();

            var query = Reply<BluBroadcastParams>();
            Assert.True(BluReqBroker.BluGetBasketOrderUpdate(query.Callback, id));
            var found = Await(query.Reply);
            Assert.Equal(id, found.BasketOrderId);
            Assert.Equal("INFY-EQ", found.TradingSymbol);
        }

        [Fact]
        public void ModifyUnknownBasket_GetsServerError()
        {
            var modify = Reply<BasketOrderAck>();
            Assert.True(BluOrdBroker.BluModifyBasket(modify.Callback, Basket(987654321)));
            var ack = Await(modify.Reply);
            Assert.Equal(TradingServer.StatusBluRejected, ack.ReqStatus);
            Assert.Contains("basket 987654321 not found", ack.RejReason);
        }
    }
}
