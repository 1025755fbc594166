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
        public void Login_WithWrongPassword_IsRefused_WithRightOne_GivesUserDetails()
        {
            Assert.True(ReqBroker.SendLogin("CLI1", "Wrong@123", string.Empty));
            var refused = notify.Next<LoginResponse>("login");
            var end = notify.Next<End>("login");
            var reply = Login("CLI1", "Client@123");

            Assert.NotEqual(NorenConstants.STATUS_OK, refused.ReqStatus);
            Assert.Null(refused.Userdetails);
            Assert.False(NorenUtils.IsSuccesCode(end.Payload));
            Assert.Equal(NorenConstants.STATUS_OK, reply.ReqStatus);
            Assert.Equal("CLI1", reply.UserId);
            Assert.Equal((uint)NorenConstants.UserPrev.CLIENT, reply.Userdetails.UserPrivilege);
            Assert.Contains("NSE", reply.Userdetails.UserExchDetails.Select(e => e.ExchSeg));
        }

        /// <summary>001's licence check (NorenConnection.CheckLicense) asks the server, which grants none here: use is denied.</summary>
        [Fact]
        public void LicenceCheck_RefusedByTheServer_DeniesUse()
        {
            using var asked = new ManualResetEventSlim();
            server.Log = line => { if (line.Contains("refused " + TradingServer.LicenseCheck)) asked.Set(); };
            using var connection = new global::CozyApi.NorenConnection();

            Assert.False(connection.CheckLicense(server.EndPoint));
            Assert.True(asked.IsSet);
        }

        /// <summary>
        /// The start-up requests 003's LoginHelper waits on (the next is sent once the previous reply has closed) that
        /// no other test sends, as it sends them (its chain and handlers need WPF): the PRO accounts, the clients, the
        /// privilege's config and the trade recovery are each served, not refused.
        /// </summary>
        [Fact]
        public void StartupRequests_AreServed()
        {
            Login("ADMIN1", "Admin@123");
            string config = global::SyvaDex.n.cor(-184455473) + NorenConstants.GetDescription(NorenConstants.UserPrev.ADMIN);

            var pro = Collect<EntityList>(ReqBroker.GetProAccounts);
            var clients = Collect<EntityList>(ReqBroker.SendReqToGetClients);
            var settings = Collect<ConfigData>(cb => ReqBroker.GetConfigData(cb, config, config, string.Empty));
            var trades = Collect<SafBroadcastParams>(cb => ReqBroker.Send_Trade_RecoveryReq(cb, 1, null, 0));

            Assert.All(new[] { pro.End, clients.End, settings.End, trades.End }, end => Assert.True(NorenUtils.IsSuccesCode(end.Payload)));
            // Each account list comes as the one EntityList its handler reads.
            Assert.Equal((1, 1), (pro.Rows.Count, clients.Rows.Count));
        }

        /// <summary>
        /// The lock's unlock (UnlockUFTViewModel) sends the typed password as the login does: the
        /// logged-in user's right password unlocks, a wrong one is refused.
        /// </summary>
        [Fact]
        public void ValidatePassword_RefusesWrongPassword_AcceptsRightOne()
        {
            Login("CLI1", "Client@123");

            var (wrong, wrongEnd) = Collect<UserAuthKeyResponse>(cb => ReqBroker.SendValidatePassword(cb, "CLI1", "Wrong@123"));
            var (right, rightEnd) = Collect<UserAuthKeyResponse>(cb => ReqBroker.SendValidatePassword(cb, "CLI1", "Client@123"));

            Assert.NotEqual(NorenConstants.STATUS_OK, Assert.Single(wrong).ReqStatus);
            Assert.False(NorenUtils.IsSuccesCode(wrongEnd.Payload));
            Assert.Equal(NorenConstants.STATUS_OK, Assert.Single(right).ReqStatus);
            Assert.True(NorenUtils.IsSuccesCode(rightEnd.Payload));
        }

        /// <summary>
        /// Algo orders as the entries send them (ReqBroker.PlaceAlgoOrder): the POV entry's with no algo type, named
        /// by its order source as the algo order book files POV rows; the option strategy's, whose stop loss and book
        /// profit (paise) ride in the TWAP entry's interval and slice fields, taken as prices, not refused as slices.
        /// </summary>
        [Fact]
        public void AlgoOrders_AreNamedAndCheckedAsTheEntriesSendThem()
        {
            Login("ADMIN1", "Admin@123");
            int end = (int)DateTimeOffset.Now.AddHours(1).ToUnixTimeSeconds();
            var pov = new AlgoQuicks { _PlaceOrder = Order("MKT", 0), EndTime = end };
            pov._PlaceOrder.OrdSrc = NorenConstants.Oms.POV;
            var strategy = new AlgoQuicks { _PlaceOrder = Order("MKT", 0, "B", "NIFTY31JAN24500CE", 75), EndTime = end, IbLegsTrailingPrice = 10000, BpPrice = 20000 };
            strategy._PlaceOrder.ExchSeg = "NFO";
            strategy._PlaceOrder.Product = "M";
            strategy._PlaceOrder.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;
            strategy.MultiOrders.Add(new AlgoQuicksMulti { TradingSymbol = "NIFTY31JAN24500PE", TransType = "B", QtyToFill = 75 });

            foreach (var algo in new[] { pov, strategy })
                Assert.True(Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.PlaceAlgoOrder(algo, cb, "OPTIDX")).Rows).ReqStatus);

            var (orders, _) = Collect<AlgoQuicks>(cb => ReqBroker.GetAllAlgoQuickOrders(cb, 0));
            Assert.Equal(new[] { "POV", NorenConstants.UsrOrdSourceTypes.UFT_Trader }, orders.Select(o => o.AlgoName));
        }

        /// <summary>
        /// The algo order book's row commands: pause and resume by the order number and account the book sends, cancel
        /// by the AlgoQuicks the iceberg cancel sends, each shown by the book's next poll; a dealer's order on another
        /// account is refused.
        /// </summary>
        [Fact]
        public void AlgoOrders_ArePausedResumedAndCancelledFromTheBook()
        {
            Login("DLR1", "Dealer@123");
            var other = new AlgoQuicks { _PlaceOrder = Order("MKT", 0), AlgoName = "POV" };
            other._PlaceOrder.AcctId = "ACC1";
            ulong otherId = Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.PlaceAlgoOrder(other, cb, "EQ")).Rows).AqId;
            Login("CLI1", "Client@123");
            var algo = new AlgoQuicks { _PlaceOrder = Order("MKT", 0), AlgoName = "POV" };
            ulong id = Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.PlaceAlgoOrder(algo, cb, "EQ")).Rows).AqId;
            int Status() => Collect<AlgoQuicks>(cb => ReqBroker.GetAllAlgoQuickOrders(cb, 0)).Rows.Single(o => o.AqId == id).OrdStatus;

            Assert.True(Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.SendPauseAlgoOrder(cb, id, "CLI1", "POV")).Rows).ReqStatus);
            Assert.Equal((int)NorenConstants.AQUOrderStatus.Paused, Status());
            Assert.True(Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.SendResumeAlgoOrder(cb, id, "CLI1", "POV")).Rows).ReqStatus);
            Assert.Equal((int)NorenConstants.AQUOrderStatus.OPEN, Status());
            Assert.True(Assert.Single(Collect<AlgoQuicksAck>(cb => ReqBroker.SendReqToCancelAlgoQuickOrder(new AlgoQuicks { AqId = id, SrcUserId = "CLI1" }, cb)).Rows).ReqStatus);
            Assert.Equal((int)NorenConstants.AQUOrderStatus.CANCELED, Status());

            var (refused, end) = Collect<AlgoQuicksAck>(cb => ReqBroker.CancelAlgoOrder(cb, otherId, "ACC1", "POV"));
            Assert.False(Assert.Single(refused).ReqStatus);
            Assert.False(NorenUtils.IsSuccesCode(end.Payload));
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

            Assert.Equal(new[] { "2885", "11536", "1594", "26000" }, tokens);
            Assert.Equal("NSE", Encoding.ASCII.GetString(end.EchoBack));
            Assert.True(NorenUtils.IsSuccesCode(end.Payload));
        }

        /// <summary>An order on an exchange the user has not enabled is refused; a market order fills at the last price.</summary>
        [Fact]
        public void MarketOrder_FillsAtLastPrice_AndFillIsPushed()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            var future = Order("LMT", 2415000, "B", "NIFTY30DECFUT", 75);
            future.ExchSeg = "NFO";
            Assert.True(new OrderBroker().PlaceNewOrder(future, 0, "T3", "FUTIDX"));
            Assert.NotEqual(NorenConstants.STATUS_OK, notify.Next<OrderAck>("refused ack").ReqStatus);
            Assert.False(NorenUtils.IsSuccesCode(notify.Next<End>("refused ack").Payload));

            Assert.True(new OrderBroker().PlaceNewOrder(Order("MKT", 0), 0, "T2", "EQ"));

            var ack = notify.Next<OrderAck>("order ack");
            notify.Next<End>("order ack");
            Assert.Equal((int)NorenConstants.OrderStatus.OPEN, notify.Next<SafBroadcastParams>("open update").OrdStatus);
            var done = notify.Next<SafBroadcastParams>("complete update");
            // The update that reports the fill is also the live trade the trade book takes (OnFillUpdate(SafBroadcastParams)).
            var trade = notify.Next<Trade>("trade").Order;
            var fill = notify.Next<FillBroadcastParams>("fill");
            Assert.Equal((int)NorenConstants.OrderStatus.COMPLETE, done.OrdStatus);
            Assert.Equal(5, done.TotalFillQty);
            Assert.Equal((ack.NorenOrdNum, fill.FillId, 5L, 245050L), (trade.NorenOrdNum, trade.FillId, trade.FillQty, trade.FillPrice));
            Assert.Equal(ack.NorenOrdNum, fill.NorenOrdNum);
            Assert.Equal(5, fill.FillQty);
            Assert.Equal(245050, fill.FillPrice);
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
            // The scrip file's price is the previous close the market watch's change is taken from.
            Assert.Equal(245050, quote.Details.Marketfeed.PrevClose);
            Assert.Equal((245050L, 245050L, 245050L), (quote.Details.Marketfeed.OpenPrice, quote.Details.Marketfeed.DayHighPrice, quote.Details.Marketfeed.DayLowPrice));
        }

        /// <summary>
        /// The investor holdings request as LoginHelper sends it: the holdings file's rows of the
        /// account, with what it sold today, and what it bought today as a next-day row; the echo
        /// is "account|reqNo", as the holdings readers split it.
        /// </summary>
        [Fact]
        public void HoldingsRequest_GivesFileHoldings_WithTodaysSellsAndBuys()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            Filled(Order("MKT", 0, "S", "RELIANCE-EQ", 3));
            Filled(Order("MKT", 0, "B", "TCS-EQ", 2));

            var (rows, end) = Collect<HoldingInfoParam>(cb => ReqBroker.SendGetHoldingsforInvestor(cb, "CLI1", "7"));

            Assert.Equal("CLI1|7", Encoding.ASCII.GetString(end.EchoBack));
            Assert.True(NorenUtils.IsSuccesCode(end.Payload));
            Assert.Equal(3, rows.Count);
            var reliance = rows.Single(r => r.Holdingdata?.Isin == "INE002A01018");
            Assert.Equal(new[] { "2885", "500325" }, reliance.Holdingdata.Tokens);
            Assert.Equal(10d, reliance.Holdingdata.HoldingQty);
            Assert.Equal(3d, reliance.UsedQtyTrade);
            Assert.Equal(3 * 245050d, reliance.SellAmtTrade);
            var tcs = rows.Single(r => r.Holdingdata == null);
            Assert.Equal("11536", tcs.Btstholdingdata.Tokens.Single());
            Assert.Equal(2d, tcs.Btstholdingdata.HoldingQty);
        }

        /// <summary>
        /// The all-positions filter as the position-limit monitor and the position book send it
        /// (GetAllPositions: an exchange, the products, the last update time seen): the positions on
        /// that exchange changed at or after that time; the echo is "message|source|reqNo", the
        /// request number third, as the book's reader (UnpackResponseRPR) splits it.
        /// </summary>
        [Fact]
        public void AllPositionsFilter_GivesTheExchangesPositions_ChangedSinceItsUpdateTime()
        {
            Login("ADMIN1", "Admin@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            Filled(Order("MKT", 0, "B", "TCS-EQ", 2));
            var future = Order("MKT", 0, "S", "NIFTY30DECFUT", 75);
            future.ExchSeg = "NFO";
            future.Product = "M";
            Filled(future);

            var filter = new GetAllPositions { ExchSeg = "NFO", Product = "M", UpdateTime = 0, IsLtp = true, NetQty = false };
            filter.AuxProducts.Add("C");
            var (rows, first) = Collect<GetPositions>(cb => ReqBroker.SendGetAllPositionsInt(cb, filter, "Super User Window", "1"));
            Assert.Equal("NIFTY30DECFUT", rows.Single().TradingSymbol);
            Assert.Equal("1", Encoding.ASCII.GetString(first.EchoBack).Split('|')[2]);

            filter.UpdateTime = rows.Single().UpdateTime + 1;
            var (none, end) = Collect<GetPositions>(cb => ReqBroker.SendGetAllPositionsInt(cb, filter, "Super User Window", "2"));
            Assert.Empty(none);
            Assert.True(NorenUtils.IsSuccesCode(end.Payload));
        }

        /// <summary>
        /// A position conversion as the position screens send it (OrderBroker.SendPositionConversion,
        /// product codes, MsgFlag 1: the day buys): part of the delivery position moves to intraday,
        /// and more than the position holds is refused with the reject status the terminal reads.
        /// </summary>
        [Fact]
        public void PositionConversion_MovesTheDayBuysToTheNewProduct_AndMoreThanHeldIsRefused()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            Filled(Order("MKT", 0, "B", "TCS-EQ", 5));

            var conversion = new OraProductConversion { AcctId = "CLI1", ExchSeg = "NSE", TradingSymbol = "TCS-EQ", PrevProduct = "C", Product = "I", FillQty = 2, MsgFlag = 1 };
            var (accepted, _) = Collect<Ack>(cb => OrderBroker.SendPositionConversion(conversion, cb, null));
            conversion.FillQty = 4;
            var (refused, refusedEnd) = Collect<Ack>(cb => OrderBroker.SendPositionConversion(conversion, cb, null));
            var (rows, _) = Collect<GetPositions>(cb => ReqBroker.SendGetUserPositionsInt(cb, "NSE", "ALL", "PosBook", "1"));

            Assert.Equal("Received by OMS Server", accepted.Single().ReqStatus);
            Assert.Equal("PositionConv_Reject", refused.Single().ReqStatus);
            Assert.False(NorenUtils.IsSuccesCode(refusedEnd.Payload));
            Assert.Equal(3, rows.Single(r => r.Product == "C").DayBuyQty);
            Assert.Equal(2, rows.Single(r => r.Product == "I").DayBuyQty);
        }

        /// <summary>
        /// The positions window's square-off of an equity row (UFT_Helper.SendRMSSquareOff: the scrip's
        /// unique key as the token with MktInd bit 64, no segment, the product code) closes that position
        /// at market.
        /// </summary>
        [Fact]
        public void SquareOffByUniqueKey_ClosesThePositionOfThatProduct()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            Filled(Order("MKT", 0, "B", "TCS-EQ", 5));

            var squareOff = new RedSqroff { AcctId = "CLI1", Token = "TCS", Product = "C", MktInd = 2 | 32 | 64 };
            var (acks, _) = Collect<OrderAck>(cb => OrderBroker.SendExpirySquareOff(cb, squareOff));
            var (rows, _) = Collect<GetPositions>(cb => ReqBroker.SendGetUserPositionsInt(cb, "NSE", "ALL", "PosBook", "1"));

            Assert.Equal("Ok", acks.Single().ReqStatus);
            Assert.Equal(5, rows.Single().DaySellQty);
        }

        /// <summary>The news window's request, NewsStore's own (RequestForNewsSubscription's, whose handler needs WPF): the exchange's news of the news file, oldest first.</summary>
        [Fact]
        public void NewsRequest_GivesTheExchangesNews_ToOnNewsResponseInst()
        {
            Login("CLI1", "Client@123");
            var newsApi = new global::NewsApi.NewsApiMain(api);

            var (rows, end) = Collect<News>(cb => global::SyvaDex.UFT_Stores.NewsStore.SendNewsRequest(newsApi, new News { ExchSeg = "NSE" }, cb));

            Assert.Equal(new[] { 1L, 3L }, rows.Select(n => n.NewsId));
            Assert.Equal("RELIANCE", rows[0].CompName);
            Assert.True(NorenUtils.IsSuccesCode(end.Payload));
        }

        /// <summary>
        /// An order's updates and its recovery as the books read them: UFTClassParser takes a row's status from
        /// GuiStatus, and the open book, modify, cancel and cancel all want it OPEN. Placed, then modified and
        /// cancelled as the order book sends them.
        /// </summary>
        [Fact]
        public void OrderUpdates_CarryTheStatusTheBooksShow_OpenUntilCancelled()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            string open = NorenConstants.GetDescription(NorenConstants.OrderStatus.OPEN);
            string cancelled = NorenConstants.GetDescription(NorenConstants.OrderStatus.CANCELLED);

            Assert.True(new OrderBroker().PlaceNewOrder(Order("LMT", 245000), 0, "T5", "EQ"));
            ulong number = Acked("order ack", "T5");
            var placed = notify.Next<SafBroadcastParams>("placed");
            Assert.Equal((number, "RELIANCE-EQ", open), (placed.NorenOrdNum, placed.TradingSymbol, BookStatus(placed)));
            Assert.True(new OrderBroker().SendReqToModifyOrder(new ModifyOrderParams { NorenOrdNum = number, QtyToFill = 10, PriceToFill = 244000, PriceType = "LMT", OrdDuration = "DAY" }));
            Acked("modify ack");
            var modified = notify.Next<SafBroadcastParams>("modified");
            Assert.True(new OrderBroker().CancelOrder(new CancelOrderParams { NorenOrdNum = number, OrdSrc = "OrdBook" }));
            Acked("cancel ack");
            var cancel = notify.Next<SafBroadcastParams>("cancelled");
            var (recovered, _) = Collect<SafBroadcastParams>(cb => ReqBroker.Send_Order_RecoveryReq(cb, 1, null, 0));

            Assert.Equal((open, 10L), (BookStatus(modified), modified.QtyToFill));
            Assert.Equal(cancelled, BookStatus(cancel));
            Assert.Equal(cancelled, BookStatus(Assert.Single(recovered)));
        }

        /// <summary>
        /// The standard entry's products: its list holds the names UserData.BuildExchProducts makes of the codes
        /// the server gives, and it sends each as its code (ExchProd_Data.ConvertProduct, UFTDataForm.Code), which
        /// the stand-in takes. The order book sends a row's modify to the cover entry when its product (as
        /// UFTClassParser names it) is UFT_IndTerms.sCNC's, to the bracket entry when it is sCNCA's.
        /// </summary>
        [Fact]
        public void StandardEntryProducts_GoOutAsCodes_AndCoverAndBracketRowsAreToldApart()
        {
            Login("CLI1", "Client@123");
            Assert.True(OrderBroker.AddOrderSubscription("CLI1", false));
            var (products, _) = Collect<ProductInfo>(ReqBroker.SendReqToGetProductsInfo);
            products.ForEach(global::SyvaDex.ExchProd_Data.PopulateProdInfo);
            var rows = new List<(string Name, string Sent, bool Cover, bool Bracket)>();

            foreach (var product in products.Where(p => p.ExchSegs.Contains("NSE")))
            {
                string name = global::SyvaDex.ExchProd_Data.ConvertProduct(product.Product, NorenConstants.UFTDataForm.Code);
                var order = Order("LMT", 245000);
                order.Product = global::SyvaDex.ExchProd_Data.ConvertProduct(name, NorenConstants.UFTDataForm.Code);
                Assert.True(new OrderBroker().PlaceNewOrder(order, 0, name, "EQ"));
                Acked(name);
                string row = global::SyvaDex.ExchProd_Data.ConvertProduct(notify.Next<SafBroadcastParams>(name).Product, NorenConstants.UFTDataForm.LongForm);
                rows.Add((name, order.Product, row == global::SyvaDex.ExchProd_Data.ConvertProduct(global::SyvaDex.UFT_Stores.UFT_IndTerms.sCNC, NorenConstants.UFTDataForm.Default),
                    row == global::SyvaDex.ExchProd_Data.ConvertProduct(global::SyvaDex.UFT_Stores.UFT_IndTerms.sCNCA, NorenConstants.UFTDataForm.Default)));
            }

            Assert.Equal(new[] { ("CNC", "C", false, false), ("MIS", "I", false, false), ("CO", "H", true, false), ("BO", "B", false, true) }, rows);
        }

        /// <summary>The OrderAck of a place, modify or cancel and its end (with the echo, when given): the order number, once the stand-in took it.</summary>
        ulong Acked(string what, string echo = null)
        {
            var ack = notify.Next<OrderAck>(what);
            Assert.Equal(NorenConstants.STATUS_OK, ack.ReqStatus);
            var end = notify.Next<End>(what);
            if (echo != null)
                Assert.Equal(echo, Encoding.ASCII.GetString(end.EchoBack));
            return ack.NorenOrdNum;
        }

        /// <summary>A row's status as UFTClassParser reads it (UIStatus, from GuiStatus); null when the update has none.</summary>
        static string BookStatus(SafBroadcastParams update)
        {
            return update.ShouldSerializeGuiStatus() ? NorenConstants.GetDescription((NorenConstants.OrderStatus)update.GuiStatus) : null;
        }

        /// <summary>Places the order and waits for its fill.</summary>
        void Filled(PlaceOrderParams order)
        {
            Assert.True(new OrderBroker().PlaceNewOrder(order, 0, "F", "EQ"));
            while (notify.Next<object>("fill") is not FillBroadcastParams) { }
        }

        /// <summary>Sends with an OnResponse that collects the replies; gives them and the end marker.</summary>
        static (List<T> Rows, End End) Collect<T>(Func<global::SyreVex.OnResponse, bool> send)
        {
            var rows = new List<T>();
            var end = new TaskCompletionSource<End>(TaskCreationOptions.RunContinuationsAsynchronously);
            Assert.True(send((reply, isEnd, echo, payload) =>
            {
                if (isEnd)
                    end.TrySetResult(new End { EchoBack = echo, Payload = payload });
                else
                    rows.Add((T)(object)reply);
            }));
            Assert.True(end.Task.Wait(Timeout), "no end");
            return (rows, end.Task.Result);
        }

        static PlaceOrderParams Order(string priceType, long price, string transType, string symbol, long qty)
        {
            var order = Order(priceType, price);
            order.TransType = transType;
            order.TradingSymbol = symbol;
            order.QtyToFill = qty;
            return order;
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
                Product = "C",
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

        sealed class Trade
        {
            public SafBroadcastParams Order;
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

            public override void OnFillUpdate(SafBroadcastParams trade, string[] subscriptionKey)
                => items.Add(new Trade { Order = trade });

            public override void OnTLFeedUpdate(Msg tlFeed, string[] subscriptionKey)
                => items.Add(new Quote { Key = subscriptionKey, Details = UFT_Convertor.ProtoDeSerializer<Scripdetails>(tlFeed.Data, tlFeed.Offset, tlFeed.Size, true) });
        }
    }
}
