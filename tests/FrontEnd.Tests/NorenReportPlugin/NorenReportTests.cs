using System.Text;
using System.Text.Json;
using System.Collections.Concurrent;
using CozyMQFramework;
using MilaBex;
using NorenReportPlugin;
using OmsProtos;
using OmsServer;
using SyreVex;
using Constants = SyreVex.Constants;

namespace FrontEnd.Tests.NorenReportPlugin
{
    /// <summary>
    /// The IPO report's request and order store, through the plug-in's own
    /// ReqHandler and view models. The plug-in keeps its APIs in static NorenReportPluginStore,
    /// so these tests share one collection with the stand-in test below, which sets the same store.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class NorenReportTests
    {
        /// <summary>Host API giving the ids the request builders read.</summary>
        sealed class FixedIdsNorenApi : INorenApi
        {
            public string GetRequestEndPoint() => "req";
            public string GetOrderEndPoint() => "ord";
            public string GetUserId() => "DLR1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "RGN1";
            public void NorenApi_RegisterRequest(string sRequest, CozyServiceCallback callback, string endPoint) { }
            public bool NorenApi_SendRequest(string sLog, string endPoint, string sRequest, byte[] payload, byte[] echoBack = null) => true;
            public bool NorenApi_AddSubscription(string sName, string endPoint, string[] keys, CozyDeviceCallback callback) => true;
            public bool NorenApi_RemoveSubscription(string sName, string endPoint, string[] keys, bool bRemoveCallback) => true;
            public void Noren_AddToLog(string message, string category = "") { }
        }

        readonly FixedIdsNorenApi api = new FixedIdsNorenApi();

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
    }

    /// <summary>
    /// The IPO watch's application-number update and watch list (one row per category, a refresh updating them)
    /// through the plug-in's ReqHandler and IPOWatchViewModel, via NorenApiMain (the host's INorenApi) against the
    /// trading-server stand-in, which answers from data/ipo.txt and keeps the numbers set.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class IpoWatchServerTests : IDisposable
    {
        static readonly TimeSpan Timeout = PluginSession.Timeout;

        readonly PluginSession session = new PluginSession("DLR1", "Dealer@123", "BRK1");

        public IpoWatchServerTests()
        {
            NorenReportPluginStore.NorenApi = session.Api;
        }

        public void Dispose()
        {
            NorenReportPluginStore.NorenApi = null;
            session.Dispose();
        }

        [Fact]
        public void Updated_application_numbers_show_in_the_watch_rows()
        {
            var ends = new BlockingCollection<byte[]>();
            var vm = new IPOWatchViewModel();
            void Watch()
            {
                ReqHandler.GetIPOWatchList((r, end, echo, payload) =>
                {
                    if (r is ScripupdateIpo ipo)
                        vm.AddIPOWatchResponseToList(ipo);
                    if (end)
                        ends.Add(payload);
                });
                Assert.True(ends.TryTake(out _, Timeout));
            }
            Watch();
            var keys = new KeyFields();
            // As AddIPOIssueViewModel.UpdateIPOAppNumber lays them out: symbol, start, end, category, default.
            keys.Keys.AddRange(new[] { "SUNRISE", "1000101", "1000300", "RETAIL", "N" });
            ReqHandler.UpdateAppNumberIPO((r, end, echo, payload) => { if (end) ends.Add(payload); }, "NSE", keys);
            Assert.True(ends.TryTake(out byte[] updated, Timeout));
            Assert.StartsWith("0", Encoding.ASCII.GetString(updated));
            Assert.Equal("1500000", vm.IPOWatchList.Single(w => w.Symbol == "SUNRISE" && w.CategoryName == "RETAIL").EndAppNumber);
            Watch();

            var retail = Assert.Single(vm.IPOWatchList, w => w.Symbol == "SUNRISE" && w.CategoryName == "RETAIL");
            Assert.Equal(("1000101", "1000300", "1000101", "Open"), (retail.StartAppNumber, retail.EndAppNumber, retail.CurrentAppNumber, retail.BoardType));
            Assert.Equal(new[] { "SUNRISE", "SUNRISE", "GREENLEAF" }, vm.IPOWatchList.Select(w => w.Symbol));
        }
    }
}
