using System.Text;
using System.Text.Json;
using CozyMQFramework;
using NorenReportPlugin;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.NorenReportPlugin
{
    /// <summary>
    /// The IPO report's request and order store, the IPO watch rows and the IPO issue list,
    /// through the plug-in's own ReqHandler, view models and IPOCreationStore. The plug-in keeps
    /// its APIs in static NorenReportPluginStore, so these tests share one collection.
    /// </summary>
    [Collection("NorenReportPlugin")]
    public class NorenReportTests
    {
        /// <summary>Host API that records what the plug-in sends.</summary>
        sealed class RecordingNorenApi : INorenApi
        {
            public readonly List<(string Request, byte[] Payload, byte[] Echo)> Sent = new();
            public string GetRequestEndPoint() => "req";
            public string GetOrderEndPoint() => "ord";
            public string GetUserId() => "DLR1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "RGN1";
            public void NorenApi_RegisterRequest(string sRequest, CozyServiceCallback callback, string endPoint) { }
            public bool NorenApi_SendRequest(string sLog, string endPoint, string sRequest, byte[] payload, byte[] echoBack = null)
            {
                Sent.Add((sRequest, payload, echoBack));
                return true;
            }
            public bool NorenApi_AddSubscription(string sName, string endPoint, string[] keys, CozyDeviceCallback callback) => true;
            public bool NorenApi_RemoveSubscription(string sName, string endPoint, string[] keys, bool bRemoveCallback) => true;
            public void Noren_AddToLog(string message, string category = "") { }
        }

        readonly RecordingNorenApi api = new RecordingNorenApi();

        public NorenReportTests()
        {
            NorenReportPluginStore.NorenApi = api;
        }

        static string EntityId(byte[] json) => JsonDocument.Parse(json).RootElement.GetProperty("EntityId").GetString();

        [Fact]
        public void Report_request_follows_the_users_privilege()
        {
            Assert.Equal("UFTCLI", ReqHandler.sGetUserPrivilege(Constants.SAFPriv_Cli));
            Assert.Equal("UFTBRANCH", ReqHandler.sGetUserPrivilege(Constants.SAFPriv_Branch));
            Assert.Equal("UFTACCOUNT", ReqHandler.sGetUserPrivilege(Constants.SAFPriv_Account));
            Assert.Equal("UFTDEALER", ReqHandler.sGetUserPrivilege(Constants.SAFPriv_Dealer));
            Assert.Equal("UFTCLI", ReqHandler.sGetUserPrivilege(Constants.SAFPriv_Admin));

            // A client asks for his own orders (no entity); branch and account users for theirs.
            Assert.Null(ReqHandler.sGetUserInfo(Constants.SAFPriv_Cli));
            Assert.Equal("BRANCHID|BRK1", EntityId(ReqHandler.sGetUserInfo(Constants.SAFPriv_Branch)));
            Assert.Equal("REGIONID|RGN1", EntityId(ReqHandler.sGetUserInfo(Constants.SAFPriv_Account)));
        }

        [Fact]
        public void A_repeat_order_reply_updates_its_row_in_place()
        {
            var vm = new NorenReportViewModel();
            var row = new NorenReportItems { OrderNum = "7" };
            vm.NorenRepDict.Add(7, row);
            vm.NorenReportList.Add(row);

            vm.AddIPOResponsetolist(new SafBroadcastParams { NorenOrdNum = 7, QtyToFill = 100, TotalFillQty = 40, PriceToFill = 12550, OrdStatus = 2, GuiStatus = 2 });
            Assert.Same(row, Assert.Single(vm.NorenReportList));
            Assert.Equal("OPEN", row.OrderStatus);
            Assert.Equal(125.5, row.Price, 10);
            Assert.Equal(60, row.UnfilledSize);
            Assert.False(row.IsRejected);

            vm.AddIPOResponsetolist(new SafBroadcastParams { NorenOrdNum = 7, QtyToFill = 100, OrdStatus = 6, GuiStatus = 6, RejReason = "Bid closed" });
            Assert.Single(vm.NorenReportList);
            Assert.Equal("REJECTED", row.OrderStatus);
            Assert.Equal(ApiConstants.OrderStatus.eREJECTED, row.OrderState);
            Assert.True(row.IsRejected);
            // No fill in this reply: the earlier total stays.
            Assert.Equal(60, row.UnfilledSize);
        }

        static ScripupdateIpo Issue(string exch, string symbol, string boardType, params (string Name, string Start, string End, string Current)[] categories)
        {
            var ipo = new ScripupdateIpo { ExchSeg = exch, SymbolName = symbol, CompanyName = symbol + " Ltd", BoardType = boardType, LotSize = 10, UpperCkt = 12550, LowerCkt = 12000 };
            foreach (var c in categories)
                ipo.IpoCategoryLists.Add(new IpoCategoryList { CategoryName = c.Name, StartApplicationNumber = c.Start, EndApplicationNumber = c.End, CurrentApplicationNumber = c.Current, CutoffAllowed = true });
            return ipo;
        }

        [Fact]
        public void Watch_has_one_row_per_category_and_a_refresh_updates_them()
        {
            var vm = new IPOWatchViewModel();
            vm.AddIPOWatchResponseToList(Issue("NSE", "ABC", "NIPO", ("Retail", "1", "100", "1"), ("HNI", "101", "200", "101")));
            Assert.Equal(new[] { "Retail", "HNI" }, vm.IPOWatchList.Select(r => r.CategoryName));
            Assert.Equal("Open", vm.IPOWatchList[0].BoardType);

            vm.AddIPOWatchResponseToList(Issue("NSE", "ABC", "NIPO", ("Retail", "1", "150", "42")));
            Assert.Equal(2, vm.IPOWatchList.Count);
            Assert.Equal("42", vm.IPOWatchList[0].CurrentAppNumber);
            Assert.Equal("150", vm.IPOWatchList[0].EndAppNumber);
        }

        [Fact]
        public void Issue_list_is_tagged_for_its_store_and_offers_each_exchanges_symbols()
        {
            ReqHandler.GetIPOIssueList((r, end, echo, payload) => { }, "IPOStatus");
            var sent = Assert.Single(api.Sent);
            Assert.Equal("GETIPOISSUELIST_IPOStatus_FROM_BRK1", sent.Request);
            Assert.Equal("IPOStatus", Encoding.ASCII.GetString(sent.Payload));
            // IPOCreationStore.OnGetIPOLisrResponse drops replies whose echo lacks the list code.
            Assert.StartsWith(NorenReportConstants.GET_IPO_LIST, Encoding.ASCII.GetString(sent.Echo));

            var store = new IPOCreationStore();
            store.AddIPOListToMap(Issue("NSE", "ABC", "NIPO", ("Retail", "1", "100", "1")));
            store.AddIPOListToMap(Issue("BSE", "XYZ", "", ("Retail", "1", "100", "1")));
            Assert.Equal(new[] { "ABC" }, store.GetSymbolsList("NSE"));
            Assert.Equal(new[] { "XYZ" }, store.GetSymbolsList("BSE"));
            Assert.Equal("ABC Ltd", store.GetIPOSymbolDetails("NSE", "ABC").CompanyName);
            Assert.Equal("125.50", store.GetIPOCatDetails("ABC-Retail").CutOff);
        }
    }
}
