/*
 * Places, lists and deletes a trigger order, checks one order's margin, and adds, lists and
 * deletes a risk block, each through ReqBroker against a TradingServer started for each test
 * instance. The constructor starts the server on a free port, points the API's server-port setting
 * at it and opens the connection. Dispose closes the connection, stops the server and removes the
 * config hook. Each test logs in first, then drains one response before sending a request that
 * shares its callback.
 */
using System.Collections.Concurrent;
using System.Text;
using MilaBex;
using OmsProtos;
using OmsServer;
using ProtoBuf;
using SyreVex;

namespace FrontEnd.Tests.MilaBex
{
    /// <summary>
    /// The trigger order (GTT) and risk block requests of ReqBroker against the trading-server
    /// stand-in on 127.0.0.1 (a free port), with the reply callbacks the screens hand it.
    /// NorenApiMain is process-wide (NorenStore), hence the MilaBex collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class TriggerOrderTests : IDisposable
    {
        /// <summary>
        /// Bounds every wait: the login reply and each item taken in Replies.All.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly LoginNotify notify = new LoginNotify();
        readonly NorenApiMain api;

        sealed class LoginNotify : NorenApiNotify
        {
            /// <summary>
            /// Completed by the first non-null login reply; its continuations run asynchronously,
            /// off the callback that sets it.
            /// </summary>
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                // A null reply sets nothing, so only a real LoginResponse ends the wait in Login.
                if (response != null)
                    Login.TrySetResult(response);
            }
        }

        /// <summary>An OnResponse that keeps the replies up to the end of the response (MarketDataTests uses it too).</summary>
        internal sealed class Replies
        {
            /// <summary>
            /// Buffers each callback from the API's thread until the test thread drains it in All.
            /// </summary>
            readonly BlockingCollection<(IExtensible Reply, bool IsEnd, byte[] Echo, byte[] Payload)> items = new BlockingCollection<(IExtensible, bool, byte[], byte[])>();

            public void On(IExtensible reply, bool isEnd, byte[] echo, byte[] payload) => items.Add((reply, isEnd, echo, payload));

            /// <summary>
            /// Takes items until the end item, and each reply before it must be a T. The echo is
            /// decoded as ASCII, or empty when null, and Ok comes from the end's payload. No item
            /// for 10 seconds fails the test.
            /// </summary>
            public (List<T> Replies, string Echo, bool Ok) All<T>()
            {
                var list = new List<T>();
                while (true)
                {
                    Assert.True(items.TryTake(out var item, Timeout), "no end of response");
                    if (item.IsEnd)
                        return (list, Encoding.ASCII.GetString(item.Echo ?? Array.Empty<byte>()), NorenUtils.IsSuccesCode(item.Payload));
                    list.Add(Assert.IsType<T>(item.Reply));
                }
            }
        }

        public TriggerOrderTests()
        {
            // Port 0 lets the server pick a free port, which is read back through server.Port.
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            // The API reads the server port through this hook; any other key gives null.
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("TriggerTest", notify, string.Empty, false);
            Assert.True(api.CreateConnection());
        }

        public void Dispose()
        {
            api.CloseConnection();
            server.Stop();
            NorenUtils._set_GetConfigData(null);
        }

        void Login(string user, string password)
        {
            Assert.True(ReqBroker.SendLogin(user, password, string.Empty));
            // Waits for LoginNotify's reply and requires STATUS_OK; the task completes once, so
            // each instance logs in once.
            Assert.True(notify.Login.Task.Wait(Timeout), "no login reply");
            Assert.Equal(NorenConstants.STATUS_OK, notify.Login.Task.Result.ReqStatus);
        }

        /// <summary>A trigger order as the trigger order entry builds it: the alert and the order it places.</summary>
        static OiCreation Alert()
        {
            // Alert on RELIANCE-EQ (token 2885) for LTP 250000 paise, placing a limit buy of 5 at
            // that same price.
            var alert = new OiCreation { SrcUserId = "CLI1", AlName = "LTP_ABOVE", Exchange = "NSE", Token = "2885", TradingSymbol = "RELIANCE-EQ", Validity = "GTT" };
            alert.Oivariables.Add(new OiVariable { VariableName = "LTP", VariableValue = 250000 });
            alert.PlaceOrderParams = new PlaceOrderParams
            {
                TradingSymbol = "RELIANCE-EQ", ExchSeg = "NSE", TransType = "B", PriceType = "LMT", OrdDuration = "DAY",
                PriceToFill = 250000, Product = "C", AcctId = "CLI1", UserId = "CLI1", QtyToFill = 5,
            };
            return alert;
        }

        [Fact]
        public void TriggerOrder_Placed_IsListedInTheOpenBook_Deleted_MovesToTheClosedBook()
        {
            Login("CLI1", "Client@123");
            var placed = new Replies();

            // The first argument comes back as the echo of the reply, checked as "new" below.
            Assert.True(ReqBroker.SendPlaceScripAlertReq("new", Alert(), placed.On));
            // Drained before the book request, so that each reply lands in its own Replies.
            var ack = placed.All<OiStatus>();
            var book = new Replies();
            Assert.True(ReqBroker.GetAllGTTOrderForClient("book", book.On, "CLI1"));
            var open = book.All<OiCreation>();

            Assert.True(ack.Ok);
            Assert.Equal("new", ack.Echo);
            Assert.Equal("OPEN", Assert.Single(ack.Replies).OI_STATUS);
            // The id the server gave the alert ties together the open book, the delete and the
            // closed book.
            string oiId = ack.Replies[0].OiId;
            var listed = Assert.Single(open.Replies);
            Assert.Equal(oiId, listed.OiId);
            Assert.Equal("RELIANCE-EQ", listed.PlaceOrderParams.TradingSymbol);
            Assert.Equal(250000, listed.Oivariables[0].VariableValue);

            var deleted = new Replies();
            Assert.True(ReqBroker.SendDeleteOIReq(deleted.On, oiId));
            var delete = deleted.All<OiStatus>();
            // Both books are asked together, as the trigger order book does.
            var openBook = new Replies();
            var closedBook = new Replies();
            Assert.True(ReqBroker.GetAllGTTOrderForClient("open", openBook.On, "CLI1"));
            Assert.True(ReqBroker.GetAllGTTClosedOrderForClient("closed", closedBook.On, "CLI1"));

            Assert.True(delete.Ok);
            // Deleting sets the alert's status to CANCELED and moves it from the open to the
            // closed book.
            Assert.Equal("CANCELED", delete.Replies[0].OI_STATUS);
            Assert.Empty(openBook.All<OiCreation>().Replies);
            Assert.Equal(oiId, Assert.Single(closedBook.All<OiCreation>().Replies).OiId);
        }

        /// <summary>The trigger report's margin check: the order's value (paise) against the account's cash (100000 rupees).</summary>
        [Fact]
        public void OrderMargin_OfATriggerOrder_GivesItsValueAndTheCash()
        {
            Login("CLI1", "Client@123");
            var margin = new Replies();

            // Worked: 5 × 250000 = 1250000 paise, the MarginUsed expected; TotalCash 10000000 is
            // the 100000 rupees in paise.
            Assert.True(ReqBroker.SendGetOrderMargin(margin.On, new OrderMargin { AcctId = "CLI1", ExchSeg = "NSE", Token = "2885", TransType = "B", PriceType = "LMT", QtyToFill = 5, PriceToFill = 250000 }, "oi1"));
            var reply = margin.All<OrderMarginAck>();

            Assert.Equal("oi1", reply.Echo);
            var ack = Assert.Single(reply.Replies);
            Assert.Equal(1250000, ack.MarginUsed);
            Assert.Equal(10000000, ack.TotalCash);
            // The cash of 10000000 exceeds the value of 1250000, so the remark is the server's
            // sufficient-margin text.
            Assert.Equal(TradingServer.MarginSufficient, ack.Remarks);
        }

        [Fact]
        public void RiskBlock_Added_IsListedUnderItsType_Deleted_IsNoLongerListed()
        {
            Login("ADMIN1", "Admin@123");

            // Sent with no callback, so only the send result is checked; the list that follows
            // shows the block.
            Assert.True(ReqBroker.SendAddRiskBlock(new BlockCriteria { BlockType = "SQROFF", AcctId = "CLI1", Product = "C", OrdRemarks = "test" }));
            // A reply goes to the callback last registered for its request: one request at a time.
            var sqroff = new Replies();
            Assert.True(ReqBroker.SendReq_GetRedBlockList(sqroff.On, "SQROFF", 7));
            var listed = sqroff.All<BlockCriteria>();
            var all = new Replies();
            Assert.True(ReqBroker.SendReq_GetRedBlockList(all.On, "ALL", 8));

            // The number given with the request comes back as the echo, as text.
            Assert.Equal("7", listed.Echo);
            Assert.Equal("CLI1", Assert.Single(listed.Replies).AcctId);
            // The ALL list is expected empty even with the SQROFF block in place.
            Assert.Empty(all.All<BlockCriteria>().Replies);

            // The row as listed is sent back to delete the block; the next SQROFF list must then
            // be empty.
            Assert.True(ReqBroker.SendDeleteRiskBlock(listed.Replies[0]));
            var after = new Replies();
            Assert.True(ReqBroker.SendReq_GetRedBlockList(after.On, "SQROFF", 2));

            Assert.Empty(after.All<BlockCriteria>().Replies);
        }
    }
}
