using System.Collections.Concurrent;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.RiskSurvPlugin
{
    /// <summary>
    /// The dashboard's snapshot (ReqHandler.GetAllRedSurvillence: "rSurGtAl", no payload) and its live
    /// "RS" subscription (SubHandler: name "Risk Survillence", key ["RS"], on the request end point), made
    /// as the plug-in makes them through the host's INorenApi (MilaBex NorenApiMain) against the
    /// trading-server stand-in. The plug-in's own ReqHandler and SubHandler reach the API through
    /// RiskDashBoardStores, whose first touch makes the WPF dashboard window, so they can't run here.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class RiskSurvSubscriptionTests : IDisposable
    {
        readonly PluginSession session = new PluginSession("DLR1", "Dealer@123", "BRK1");

        public void Dispose() => session.Dispose();

        [Fact]
        public void Snapshot_GivesEachAccountsFigures_AndAFillPushesItsAccountUnderRS()
        {
            INorenApi api = session.Api;
            var pushed = new BlockingCollection<(RedGetParamInput Row, string[] Key)>();
            Assert.True(api.NorenApi_AddSubscription("Risk Survillence", api.GetRequestEndPoint(), new[] { "RS" },
                new NorenApiSubscription<RedGetParamInput>((publish, key) => pushed.Add(((RedGetParamInput)publish, key)))));

            var rows = PluginSession.Collect<RedGetParamInput>(cb =>
            {
                api.NorenApi_RegisterRequest("rSurGtAl", new NorenApiResponse<RedGetParamInput>(cb), api.GetRequestEndPoint());
                return api.NorenApi_SendRequest("GetAll Survillence", api.GetRequestEndPoint(), "rSurGtAl", null, null);
            }).Rows;
            // DLR1's accounts, cash of data/limits.txt in paise, nothing used yet.
            Assert.Equal(new[] { ("UC|ACC1", 50000000.0, 0.0), ("UC|ACC2", 25000000.0, 0.0) }, rows.Select(r => (r.EntityId, r.Cash, r.Margins.MarginUsed)));

            session.Fill("ACC1", "NSE", "RELIANCE-EQ", "B", 10, "CNC");

            Assert.True(pushed.TryTake(out var push, PluginSession.Timeout), "no RS push");
            Assert.Equal(new[] { "RS", "UC|ACC1" }, push.Key);
            Assert.Equal(("UC|ACC1", 50000000.0, 10 * 245050.0), (push.Row.EntityId, push.Row.Cash, push.Row.Margins.MarginUsed));
        }
    }
}
