using System.Collections.Concurrent;
using CozyMQSpace.Core.Utils;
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
    /// BluReqBroker reach, with the broker's own reply callbacks, the basket broadcasts to
    /// OnBluUpatesInst and the line broadcasts to OnBluLineUpatesInst. NorenApiMain is
    /// process-wide (NorenStore), hence the MilaBex collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class BluBrokerTests : IDisposable
    {
        const string User = "DLR1";
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly TradingServer server;
        readonly NorenApiMain api;
        readonly NorenBluApiMain blu;
        readonly LoginNotify notify = new LoginNotify();
        readonly BlockingCollection<BluBroadcastParams> basketCasts = new BlockingCollection<BluBroadcastParams>();
        readonly BlockingCollection<BluBroadcastParams> lineCasts = new BlockingCollection<BluBroadcastParams>();

        sealed class LoginNotify : NorenApiNotify
        {
            public readonly TaskCompletionSource<LoginResponse> Login = new TaskCompletionSource<LoginResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            public override void OnLoginResponse(LoginResponse response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Login.TrySetResult(response);
            }

            public readonly BlockingCollection<OrderAck> Acks = new BlockingCollection<OrderAck>();

            public override void OnPlaceOrderResponse(OrderAck response, bool isEndOfResponse, byte[] echoBack = null, byte[] payload = null)
            {
                if (response != null)
                    Acks.Add(response);
            }
        }

        public BluBrokerTests()
        {
            server = new TradingServer { TickIntervalMs = 0 };
            server.Start(0);
            string port = server.Port.ToString();
            NorenUtils._set_GetConfigData(key => key == NorenConstants.CONFIG_SERVER_PORT ? port : null);
            api = new NorenApiMain("BluTest", notify, User, false);
            Assert.True(api.CreateConnection());

            // The line subscription goes on the request link and the BLU requests on the order link: made before the
            // login, whose reply comes back on the request link after it, it is in place before any line is pushed.
            blu = new NorenBluApiMain(api);
            blu.OnBluUpatesInst = (message, key) => basketCasts.Add((BluBroadcastParams)message);
            blu.OnBluLineUpatesInst = (message, key) => lineCasts.Add((BluBroadcastParams)message);
            BluOrdBroker.AddBluSubscription();
            BluReqBroker.AddBluLineSubscription();
            Assert.True(ReqBroker.SendLogin(User, "Dealer@123", string.Empty));
            Assert.Equal(NorenConstants.STATUS_OK, Await(notify.Login.Task).ReqStatus);
            api.SetUserIdAndBrokerId(User, "BRK1", "MUMBAI");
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

        static BluBroadcastParams NextBroadcast(BlockingCollection<BluBroadcastParams> broadcasts, Func<BluBroadcastParams, bool> match)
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
            // Waits for the end too: the next request's callback replaces this one under the same name.
            var ack = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateBasket(cb, Basket(), null)).Rows.Single();
            Assert.Equal(TradingServer.StatusBluOk, ack.ReqStatus);
            Assert.NotEqual(0UL, ack.BasketOrderId);
            return ack.BasketOrderId;
        }

        /// <summary>
        /// A basket, a line on it and a sub-line under that: each acked with its ids. The line and
        /// sub-line come on the line subscription; on the basket subscription the basket, and
        /// next (not the line, which is pushed before it) its re-push with what the line takes of it.
        /// </summary>
        [Fact]
        public void CreateBasketLineAndSubLine_AckedAndBroadcast()
        {
            ulong id = CreateBasket();
            var basketCast = NextBroadcast(basketCasts, b => b.BasketOrderId == id);
            Assert.Equal((User, 100L, 0L, 100L), (basketCast.BasketOwnerUserId, basketCast.BasketQty, basketCast.AllocatedQty, basketCast.UnallocatedQty));

            var linePrm = Basket(id);
            linePrm.QtyToFill = 40;
            var lineAck = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateLine(cb, linePrm)).Rows.Single();
            Assert.Equal((TradingServer.StatusBluOk, id), (lineAck.ReqStatus, lineAck.BasketOrderId));
            Assert.NotEqual(0UL, lineAck.LineOrderId);
            Assert.Equal(40L, NextBroadcast(lineCasts, b => b.BasketOrderId == id && b.LineOrderId == lineAck.LineOrderId).QtyToFill);
            var repushed = NextBroadcast(basketCasts, b => b.BasketOrderId == id);
            Assert.Equal((0UL, 40L, 60L), (repushed.LineOrderId, repushed.AllocatedQty, repushed.UnallocatedQty));

            var sub = Basket(id);
            sub.LineOrderId = lineAck.LineOrderId;
            sub.QtyToFill = 10;
            sub.SubLineOwnerUserId = User;
            var ack = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateSubLine(cb, sub)).Rows.Single();
            Assert.Equal((TradingServer.StatusBluOk, lineAck.LineOrderId), (ack.ReqStatus, ack.LineOrderId));
            var cast = NextBroadcast(lineCasts, b => b.BasketOrderId == id && b.SubLineOrderId == ack.SubLineOrderId && ack.SubLineOrderId != 0);
            Assert.Equal((User, User, 10L), (cast.LineOwnerUserId, cast.SubLineOwnerUserId, cast.QtyToFill));
        }

        /// <summary>
        /// The basket query (bGtBskt): the basket as created, with what its line takes of it and the rest; the desk's
        /// BLU book load for a dealer: the baskets of the broker's users.
        /// </summary>
        [Fact]
        public void BasketQueries_AnswerFromWhatWasCreated()
        {
            ulong id = CreateBasket();
            CreateLine(id);

            var found = Collect<BluBroadcastParams>(cb => BluReqBroker.BluGetBasketOrderUpdate(cb, id)).Rows.Single();
            Assert.Equal((id, "INFY-EQ", 40L, 60L), (found.BasketOrderId, found.TradingSymbol, found.AllocatedQty, found.UnallocatedQty));
            Assert.Equal(id, Collect<BluBroadcastParams>(cb => BluReqBroker.BluGetBasketOrderUpdateForBroker(cb, null)).Rows.Single().BasketOrderId);
        }

        [Fact]
        public void ModifyUnknownBasket_GetsServerError()
        {
            var (acks, trailer) = Collect<BasketOrderAck>(cb => BluOrdBroker.BluModifyBasket(cb, Basket(987654321)));
            Assert.Equal(TradingServer.StatusBluRejected, acks.Single().ReqStatus);
            Assert.Contains("basket 987654321 not found", acks[0].RejReason);
            Assert.Contains("basket 987654321 not found", NorenUtils.GetErrorMsg(trailer));
        }

        /// <summary>
        /// LoginHelper's pending downloads (baskets, lines, sub-lines of the logged-in user): each
        /// gives the open ones assigned to the user, then closes with its status.
        /// </summary>
        [Fact]
        public void PendingDownloads_GiveTheUsersOpenBasketsLinesAndSubLines()
        {
            ulong open = CreateBasket();
            ulong cancelled = CreateBasket();
            Collect<BasketOrderAck>(cb => BluOrdBroker.BluCancelBasket(cb, Basket(cancelled)));
            var line = Basket(open);
            line.SubLineOwnerUserId = User;
            Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateLine(cb, line));

            var (baskets, end) = Collect<BasketOrderParams>(cb => BluOrdBroker.BluGetPendingAssignBakset(cb, User));
            Assert.Equal(new[] { open }, baskets.Select(b => b.BasketOrderId));
            Assert.True(NorenUtils.IsSuccesCode(end));
            var (lines, _) = Collect<BasketOrderParams>(cb => BluOrdBroker.BluGetPendingAssignBaksetLine(cb, User));
            Assert.Equal(open, lines.Single().BasketOrderId);
            var (subLines, _) = Collect<BasketOrderParams>(cb => BluOrdBroker.BluGetPendingAssignBaksetSubLine(cb, User));
            Assert.Equal(open, subLines.Single().BasketOrderId);
        }

        /// <summary>The create sub-line window's manual fill: the sub-line is pushed filled; a fill beyond what is unfilled is rejected.</summary>
        [Fact]
        public void ManualFillSubLine_PushedFilled_OverfillRejected()
        {
            ulong id = CreateBasket();
            var sub = Basket(id);
            sub.LineOrderId = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateLine(cb, Basket(id))).Rows.Single().LineOrderId;
            sub.QtyToFill = 10;
            sub.SubLineOrderId = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateSubLine(cb, sub)).Rows.Single().SubLineOrderId;

            sub.QtyToFill = 4;
            sub.PriceToFill = 151000;
            Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluOrdBroker.BluManualFillBasketUnderLine(cb, sub)).Rows.Single().ReqStatus);
            var cast = NextBroadcast(lineCasts, b => b.SubLineOrderId == sub.SubLineOrderId && b.MnlflsInd);
            Assert.Equal((4L, 6L, 151000L), (cast.TotalFillQty, cast.TotalUnfillQty, cast.FillAvgPrice));
            sub.QtyToFill = 7;
            Assert.Equal(TradingServer.StatusBluRejected, Collect<BasketOrderAck>(cb => BluOrdBroker.BluManualFillBasketUnderLine(cb, sub)).Rows.Single().ReqStatus);
        }

        /// <summary>
        /// The reassign window's basket owner change, offered to the new owner's terminal (the
        /// accept/reject window's notice registration): rejected there, the basket keeps its owner, as
        /// the outcome told to the new owner shows; offered again and accepted, the basket is pushed
        /// with its new owner.
        /// </summary>
        [Fact]
        public void ReassignBasket_RejectedKeepsOwner_AcceptedChangesIt()
        {
            var offers = new BlockingCollection<(BasketOrderParams Offer, List<Msg> Msg)>();
            var outcomes = new BlockingCollection<BasketOrderParams>();
            blu.OnNotifyAssignBasketReqInst = (request, echo, msg) => offers.Add(((BasketOrderParams)request, (List<Msg>)msg));
            blu.OnAssignBasketRequestInst = (request, echo, msg) => outcomes.Add((BasketOrderParams)request);
            blu.InitializeRegisterResponse();
            blu.AddRegistration();
            var p = Basket();
            p.BasketOwnerUserId = "ADMIN1";
            ulong id = Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateBasket(cb, p, null)).Rows.Single().BasketOrderId;

            var change = Basket(id);
            change.BasketOwnerUserId = User;
            List<Msg> Offer()
            {
                Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluOrdBroker.BluModifyBasketAssignedUser(cb, change)).Rows.Single().ReqStatus);
                Assert.True(offers.TryTake(out var offer, Timeout), "no offer");
                Assert.Equal(User, offer.Offer.BasketOwnerUserId);
                return offer.Msg;
            }

            var reject = new BasketOrderAck { BasketOrderId = id, ReqStatus = NorenConstants.BasketOrderConfirmationRejected, RejReason = "busy" };
            BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + id, reject, Offer(), blu.sBasketAssignReg);
            Assert.True(outcomes.TryTake(out var outcome, Timeout), "no outcome");
            Assert.Equal("ADMIN1", outcome.BasketOwnerUserId);

            var accept = new BasketOrderAck { BasketOrderId = id, ReqStatus = NorenConstants.BasketOrderConfirmationAccepted, BasketOwnerUserId = User };
            BluOrdBroker.SendAssignBasketResponse("Basket Assign: " + id, accept, Offer(), blu.sBasketAssignReg);
            NextBroadcast(basketCasts, b => b.BasketOrderId == id && b.BasketOwnerUserId == User);
        }

        ulong CreateLine(ulong basketOrderId)
        {
            var line = Basket(basketOrderId);
            line.QtyToFill = 40;
            return Collect<BasketOrderAck>(cb => BluOrdBroker.BluCreateLine(cb, line)).Rows.Single().LineOrderId;
        }

        /// <summary>
        /// The books' and windows' actions on a line and its basket, in turn: line modify (the
        /// create-line window), hold and cancel (the line book), the basket's manual fill and done
        /// for the day (the BLU book). Each reaches the server: the line is pushed as changed, and
        /// the basket after a line change with what its lines now take of it.
        /// </summary>
        [Fact]
        public void LineAndBasketActions_PushedAsChanged()
        {
            ulong id = CreateBasket();
            var line = Basket(id);
            line.LineOrderId = CreateLine(id);
            line.QtyToFill = 60;
            line.PriceToFill = 152000;

            Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluOrdBroker.BluModifyLine(cb, line)).Rows.Single().ReqStatus);
            Assert.Equal(152000L, NextBroadcast(lineCasts, b => b.LineOrderId == line.LineOrderId && b.QtyToFill == 60).PriceToFill);
            NextBroadcast(basketCasts, b => b.BasketOrderId == id && b.AllocatedQty == 60 && b.UnallocatedQty == 40);

            BluReqBroker.SendHoldUnholdReq(new BasketOrderParams { BasketOrderId = id, LineOrderId = line.LineOrderId, UserId = User, HoldOcInd = true }, "Hold_Order:" + id);
            NextBroadcast(lineCasts, b => b.LineOrderId == line.LineOrderId && b.HoldOcInd);
            BluOrdBroker.BluCancelLine(line);
            var cancelled = NextBroadcast(lineCasts, b => b.LineOrderId == line.LineOrderId && b.LineStatus == (int)OrdState.CANCELED);
            Assert.Equal((60L, 0L), (cancelled.CancelledQty, cancelled.TotalUnfillQty));
            NextBroadcast(basketCasts, b => b.BasketOrderId == id && b.AllocatedQty == 0 && b.UnallocatedQty == 100);

            var basket = Basket(id);
            basket.QtyToFill = 30;
            Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluOrdBroker.BluManualFillBasket(cb, basket)).Rows.Single().ReqStatus);
            var filled = NextBroadcast(basketCasts, b => b.BasketOrderId == id && b.MnlflsInd);
            Assert.Equal((30L, 70L, 150000L), (filled.TotalFillQty, filled.TotalUnfillQty, filled.FillAvgPrice));
            basket.DfdInd = true;
            basket.CancelledBy = "ADMIN1";
            BluOrdBroker.BluDoneFortheday(basket);
            var dfd = NextBroadcast(basketCasts, b => b.BasketOrderId == id && b.BasketStatus == (int)OrdState.CANCELED);
            Assert.Equal((70L, "ADMIN1"), (dfd.CancelledQty, dfd.CancelledBy));
        }

        /// <summary>
        /// The create scrip alert window's requests (BluSendAlertReq, then the report's GetAllBluAlert):
        /// an alert price away from the feed's is listed; one the feed price stands at is pushed
        /// triggered under Blu_LineAlert and leaves the list.
        /// </summary>
        [Fact]
        public void SetAlerts_ListedUntilTheFeedPriceReachesThem()
        {
            var triggered = new BlockingCollection<BluAlert>();
            blu.OnAlertUpdatesInst = (message, key) => triggered.Add((BluAlert)message);
            BluReqBroker.AddAlertSubscription();
            BluAlert Alert(double price) => new BluAlert { UserId = User, Exchange = "NSE", Token = "1594", AlertName = "AlertPrice", AlertValue1 = price };

            var placed = Collect<OiStatus>(cb => BluReqBroker.BluSendAlertReq("INFY-EQ", Alert(1600), cb)).Rows.Single();
            Assert.Equal("PLACE_SUCCESS", placed.OI_STATUS);
            var reached = Collect<OiStatus>(cb => BluReqBroker.BluSendAlertReq("INFY-EQ", Alert(1480.25), cb)).Rows.Single();

            Assert.True(triggered.TryTake(out var pushed, Timeout), "no alert pushed");
            Assert.Equal(reached.OiId, pushed.OiId);
            Assert.Contains("1480.25", pushed.AlertText);
            var (alerts, end) = Collect<BluAlert>(cb => BluReqBroker.GetAllBluAlert("alerts", cb));
            Assert.Equal(placed.OiId, alerts.Single().OiId);
            Assert.Equal(1600, alerts[0].AlertValue1);
            Assert.True(NorenUtils.IsSuccesCode(end));
        }

        /// <summary>Places a limit (at 1500) or market buy of INFY for ACC1, on the basket's line when ids are given; gives its order number.</summary>
        ulong PlaceOrder(string priceType, long qty, ulong basketOrderId = 0, ulong lineOrderId = 0)
        {
            var order = new PlaceOrderParams { AcctId = "ACC1", ExchSeg = "NSE", TradingSymbol = "INFY-EQ", TransType = "B", PriceType = priceType,
                QtyToFill = qty, PriceToFill = priceType == "MKT" ? 0 : 150000, Product = "C", OrdDuration = "DAY" };
            if (basketOrderId != 0)
                (order.BasketOrderId, order.LineOrderId) = (basketOrderId, lineOrderId);
            Assert.True(new OrderBroker().PlaceNewOrder(order, 0, "L", "EQ"));
            Assert.True(notify.Acks.TryTake(out var ack, Timeout), "no order ack");
            Assert.Equal(NorenConstants.STATUS_OK, ack.ReqStatus);
            return ack.NorenOrdNum;
        }

        /// <summary>
        /// The place-line window's orders (swPlcOrd with the line's ids): the line is pushed, and
        /// loaded in the line book (the lines the user owns), with what they place and what they filled.
        /// </summary>
        [Fact]
        public void OrdersOnALine_LineCarriesPlacedAndFilledQuantity()
        {
            ulong id = CreateBasket();
            ulong line = CreateLine(id);
            PlaceOrder("LMT", 20, id, line);
            PlaceOrder("MKT", 10, id, line);

            var cast = NextBroadcast(lineCasts, b => b.LineOrderId == line && b.TotalFillQty == 10);
            Assert.Equal((30L, 10L, 148025L), (cast.PlacedQty, cast.UnplacedQty, cast.FillAvgPrice));
            var (lines, end) = Collect<BluBroadcastParams>(cb => BluReqBroker.BluGetLineUserDetails(cb, null, null, User));
            var loaded = lines.Single();
            Assert.Equal((id, line, 40L, 30L, 10L, 30L), (loaded.BasketOrderId, loaded.LineOrderId, loaded.QtyToFill, loaded.PlacedQty, loaded.TotalFillQty, loaded.TotalUnfillQty));
            Assert.True(NorenUtils.IsSuccesCode(end));
        }

        /// <summary>
        /// The order link window's link and the order book's unlink of an order: it goes onto the
        /// line (pushed under Blu_Linking, the line with its quantity placed and the rest of the
        /// line unallocated, which the window offers lines by) and off it again
        /// (Blu_UnLinking); a second unlink is rejected.
        /// </summary>
        [Fact]
        public void LinkAndUnlinkOrder_MovesItOnAndOffTheLine()
        {
            var links = new BlockingCollection<(BluLinkOrdnum Link, bool Linked)>();
            blu.OnBluLinkUpdate = (message, key) => links.Add(((BluLinkOrdnum)message, true));
            blu.OnBluUnlinkUpdate = (message, key) => links.Add(((BluLinkOrdnum)message, false));
            BluOrdBroker.AddBluLinkingSub();
            BluOrdBroker.AddBluUnLinkingSub();
            var link = Basket(CreateBasket());
            link.LineOrderId = CreateLine(link.BasketOrderId);
            link.NorenOrdNum = PlaceOrder("LMT", 20);

            Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluReqBroker.LinkOrderToBlu(link, cb, "link")).Rows.Single().ReqStatus);
            Assert.True(links.TryTake(out var linked, Timeout), "no link pushed");
            Assert.Equal((link.NorenOrdNum, link.LineOrderId, true), (linked.Link.NorenOrdNum, linked.Link.LineOrderId, linked.Linked));
            var line = NextBroadcast(lineCasts, b => b.LineOrderId == link.LineOrderId && b.ShouldSerializePlacedQty());
            Assert.Equal((20L, 20L), (line.PlacedQty, line.UnallocatedQty));

            Assert.Equal(TradingServer.StatusBluOk, Collect<BasketOrderAck>(cb => BluReqBroker.UnLinkOrderToBlu(link, cb, "unlink")).Rows.Single().ReqStatus);
            Assert.True(links.TryTake(out var unlinked, Timeout), "no unlink pushed");
            Assert.Equal((link.NorenOrdNum, false), (unlinked.Link.NorenOrdNum, unlinked.Linked));
            Assert.Equal(TradingServer.StatusBluLinkRejected, Collect<BasketOrderAck>(cb => BluReqBroker.UnLinkOrderToBlu(link, cb, "unlink")).Rows.Single().ReqStatus);
        }

        /// <summary>Sends with an OnResponse that collects the replies; gives them and the end's status trailer.</summary>
        static (List<T> Rows, byte[] Trailer) Collect<T>(Func<OnResponse, bool> send) where T : class, IExtensible
        {
            var rows = new List<T>();
            var end = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            send((response, isEnd, echo, payload) =>
            {
                if (isEnd)
                    end.TrySetResult(payload);
                else
                    rows.Add((T)response);
            });
            return (rows, Await(end.Task));
        }
    }
}
