using System.Collections.Concurrent;
using System.Reflection;
using MilaBex;
using MutualFundPlugin;
using OmsProtos;
using OmsServer;
using SyreVex;
using OrderStore = MutualFundPlugin.OrderStore;

namespace FrontEnd.Tests.MutualFundPlugin
{
    /// <summary>
    /// The mutual-fund plug-in's order store, through its own code: server replies merged into the order
    /// rows. The stores are static, so these tests share one collection with the stand-in tests below.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class MutualFundStoreTests
    {
        // OrderStore.UpdateOrderItem is internal: the book calls it for an update to a known order.
        static bool UpdateOrderItem(ref MFOrderBookItem item, SafBroadcastParams update)
        {
            MethodInfo m = typeof(OrderStore).GetMethod("UpdateOrderItem", BindingFlags.NonPublic | BindingFlags.Static);
            object[] args = { item, update };
            bool result = (bool)m.Invoke(null, args);
            item = (MFOrderBookItem)args[0];
            return result;
        }

        [Fact]
        public void OrderUpdate_MergesIntoRow_TriggerPendingShowsPaymentPending()
        {
            var row = new MFOrderBookItem { OrderNum = "25010100001", UIStatus = "OPEN" };
            var update = new SafBroadcastParams
            {
                NorenOrdNum = 25010100001,
                OrdStatus = (int)ApiConstants.OrderStatus.eTRIGGER_AWAITING,
                GuiStatus = (int)ApiConstants.OrderStatus.eTRIGGER_AWAITING,
                QtyToFill = 33333,
                PriceToFill = 100000,
            };

            UpdateOrderItem(ref row, update);

            Assert.Equal("Payment Pending", row.UIStatus);
            Assert.Equal(33.333, row.Quantity, 3);
            Assert.Equal(1000.0, row.Price, 2);
            Assert.False(row.IsRejected);
        }

        [Fact]
        public void AddMandate_UsesTheLoadedClientsAccount_WhenAnEarlierClientHadOneOfTheSameBankAndEnding()
        {
            // As the SIP entry opens the add-mandate window for each client (AddNewMandateId).
            ClientDetails Client(string id, string acct, string ifsc)
            {
                var details = new ClientDetails { AcctId = id };
                details.ActBankDetails.Add(new ActBankDetails { BankName = "HDFC", BankAcctNum = acct, BankIfscCode = ifsc });
                return details;
            }
            var mandates = new AddMandateIdViewModel();
            mandates.ResetUI();
            mandates.LoadClientDetails(Client("CLI1", "111116789", "HDFC0000001"));
            mandates.ResetUI();
            mandates.LoadClientDetails(Client("CLI2", "222226789", "HDFC0000002"));

            ActBankDetails bank = mandates.GetBankDetails(mandates.SelectedBankAccount);
            Assert.Equal(("222226789", "HDFC0000002"), (bank.BankAcctNum, bank.BankIfscCode));
        }
    }

    /// <summary>
    /// The predefined fund watch groups and their schemes through the plug-in's ReqHandler
    /// (MFMktWatch config group, then each scheme's details) into MarketWatchStore and the scheme
    /// store (the cache the watch and SIP entry read), via NorenApiMain (the host's INorenApi)
    /// against the trading-server stand-in.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class MutualFundServerTests : IDisposable
    {
        static readonly TimeSpan Timeout = PluginSession.Timeout;

        readonly PluginSession session = new PluginSession("CLI1", "Client@123", "BRK1");

        public MutualFundServerTests()
        {
            MutualFundStores.NorenApi = session.Api;
        }

        public void Dispose()
        {
            MutualFundStores.NorenApi = null;
            session.Dispose();
        }

        [Fact]
        public void PredefinedGroup_OpensWithItsSchemesNavAndSipLimits_ARefreshUpdatesTheSameItem()
        {
            // The stores are static: empty at the start (a new ScripStore empties the scheme map).
            MutualFundStores.scripstore = new ScripStore();
            MarketWatchStore.PreDefGrpNames.Clear();
            MarketWatchStore.PreDefWatch.Clear();
            var ends = new BlockingCollection<byte[]>();
            MFWatchItem last = null;
            ReqHandler.GetConfigData((r, end, echo, payload) =>
            {
                if (r is ConfigData config)
                    MarketWatchStore.AddToPreDefinedGrp(config);
                if (end)
                    ends.Add(payload);
            }, "MFMktWatch", "Get MF Predefined Watch");
            Assert.True(ends.TryTake(out _, Timeout));
            Assert.Equal("Equity", Assert.Single(MarketWatchStore.PreDefGrpNames, g => g.GrpName == "Large Cap").GrpCat);
            // A name without a category is one of "Others"; one of two categories is left out.
            MarketWatchStore.AddToPreDefinedGrp(new ConfigData { Name = "Debt", Data = "BSTAR|201" });
            MarketWatchStore.AddToPreDefinedGrp(new ConfigData { Name = "Bad:a:b", Data = "BSTAR|301" });
            Assert.Equal("Others", Assert.Single(MarketWatchStore.PreDefGrpNames, g => g.GrpName == "Debt").GrpCat);
            Assert.DoesNotContain(MarketWatchStore.PreDefGrpNames, g => g.actualName.StartsWith("Bad"));

            foreach (string[] item in MarketWatchStore.PreDefWatch["Large Cap"].Append("BSTAR|9001").Select(i => i.Split('|')))
            {
                ReqHandler.Send_GetScripsInfoRequest((r, end, echo, payload) =>
                {
                    if (r is Scripdetails details)
                        last = MutualFundStores.scripstore.AddScripDetailsToWatch(details);
                    if (end)
                        ends.Add(payload);
                }, item[0], item[1]);
                Assert.True(ends.TryTake(out _, Timeout));
            }

            MFWatchItem axis = MutualFundStores.scripstore.GetScripInfo("BSTAR|9001");
            Assert.Equal(("AXBCGP", 5000.0, 1000.0), (axis.TrdSym, axis.MinLotSize, axis.QtyPrecision));
            Assert.Equal(45.2317, axis.NAV, 4);
            Assert.Equal("150000,300000000,10000,4,40", axis.SipDetailMap["QUARTERLY"]);
            Assert.Equal(1012.55, MutualFundStores.scripstore.GetScripInfo("BSTAR|9002").NAV, 4);
            // 9001 asked once more (the refresh): the same item, no second entry.
            Assert.Same(axis, last);
            Assert.Equal(2, ScripStore.MFScripStoreMap.Count);
        }

        /// <summary>
        /// An XSIP as the SIP entry sends it (ViewMFSipOrderEntry.PlacePurchaseOrder, then SendPlaceOrderRequest with
        /// the DP account of the client details), on the mandate the add-mandate window registers on the first bank
        /// account of the client details (AddMandateIdViewModel.LoadClientDetails, AddMandateId); the windows and the
        /// replies' handlers need WPF, so the requests go through ReqHandler and OrderHandler.
        /// </summary>
        [Fact]
        public void Xsip_IsPlacedOnARegisteredMandate_AndRefusedWithout()
        {
            MutualFundStores.ReqApi = new ReqBroker();
            ClientDetails Details() => Assert.Single(PluginSession.Collect<ClientDetails>(cb => ReqHandler.SendGetclientDetailsRequest(cb, 1, "CLI1")).Rows);
            OrderAck Place(string mandateId)
            {
                var xsip = new PlaceOrderParams
                {
                    TradingSymbol = "AXBCGP", ExchSeg = "BSTAR", TransType = "B", PriceType = "XSIP", Product = "C", OrdDuration = "DAY",
                    AcctId = "CLI1", UserId = "CLI1", OrdSrc = "TT", CustFirm = "C", AccessType = "TT", PurchseType = "FRESH",
                    QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(45.2317, 1000, 1000), PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(1000, null),
                    SipStartDate = DateTime.Today.AddDays(7).ToString("dd/MM/yyyy").Replace('-', '/'), SipFrequencyType = "MONTHLY",
                    Firstorderflag = true, NoOfInstalments = 12, XsipMandateId = mandateId, KycStatus = true, DpTrans = "CDSL",
                };
                return Assert.Single(PluginSession.Collect<OrderAck>(cb => OrderHandler.PlaceMFOrder(cb, xsip)).Rows);
            }

            var mandates = new AddMandateIdViewModel();
            mandates.LoadClientDetails(Details());
            Assert.NotEqual(TradingServer.StatusOk, Place("MND000001").ReqStatus);

            ActBankDetails bank = mandates.GetBankDetails(mandates.SelectedBankAccount);
            var mandate = new MandateParams
            {
                ClientId = "CLI1", MandateType = "X", Amount = GeneralConvertor.ConvertRupeesToPaisa(25000, null), ExchSeg = "BSTAR",
                ActBankDetails = new ActBankDetails { BankName = bank.BankName, BankAcctType = "SB", BankAcctNum = bank.BankAcctNum, BankIfscCode = bank.BankIfscCode },
                StartDate = DateTime.Today.ToString("dd/MM/yyyy").Replace('-', '/'), EndDate = DateTime.Today.AddYears(5).ToString("dd/MM/yyyy").Replace('-', '/'),
                SrcUserId = "CLI1", SrcBrokerId = "BRK1",
            };
            var registered = Assert.Single(PluginSession.Collect<KeyFields>(cb => { ReqHandler.SendMandateRegRequest(cb, mandate); return true; }).Rows);
            Assert.Contains("SUCCESS", registered.Keys);

            // The refreshed client details carry it (SetMandateId), and the XSIP placed on it is in the account's XSIP book.
            Assert.Equal(registered.Keys[0], Assert.Single(Details().MandateParams).MandateId);
            OrderAck ack = Place(registered.Keys[0]);
            Assert.Equal(TradingServer.StatusOk, ack.ReqStatus);
            var book = PluginSession.Collect<SafBroadcastParams>(cb => ReqHandler.SendGetAllMFXSipOrders(cb, "CLI1")).Rows;
            Assert.Equal((ack.NorenOrdNum, registered.Keys[0]), (Assert.Single(book).NorenOrdNum, book[0].XsipMandateId));
        }
    }
}
