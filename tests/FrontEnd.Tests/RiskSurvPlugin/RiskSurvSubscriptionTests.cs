using System.Collections.Concurrent;
using OmsProtos;
using RiskSurvPlugin;

namespace FrontEnd.Tests.RiskSurvPlugin
{
    /// <summary>
    /// The dashboard's snapshot (ReqHandler.GetAllRedSurvillence) and its live "RS" subscription
    /// (SubHandler.SendredSurvSubscription), through the plug-in's own request code and the host's
    /// INorenApi (MilaBex NorenApiMain) against the trading-server stand-in. The dashboard's window is
    /// made on first use only, so the stores' API references are set here without WPF.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class RiskSurvSubscriptionTests : IDisposable
    {
        readonly PluginSession session = new PluginSession("DLR1", "Dealer@123", "BRK1");

        public RiskSurvSubscriptionTests()
        {
            RiskDashBoardStores.NorenApi = session.Api;
        }

        public void Dispose()
        {
            RiskDashBoardStores.NorenApi = null;
            session.Dispose();
        }

        [Fact]
        public void Snapshot_GivesEachAccountsFigures_AndAFillPushesItsAccountUnderRS()
        {
            var pushed = new BlockingCollection<(RedGetParamInput Row, string[] Key)>();
            SubHandler.SendredSurvSubscription((publish, key) => pushed.Add(((RedGetParamInput)publish, key)));

            var rows = PluginSession.Collect<RedGetParamInput>(ReqHandler.GetAllRedSurvillence).Rows;
            // DLR1's accounts, cash of data/limits.txt in paise, nothing used yet.
            Assert.Equal(new[] { ("UC|ACC1", 50000000.0, 0.0), ("UC|ACC2", 25000000.0, 0.0) }, rows.Select(r => (r.EntityId, r.Cash, r.Margins.MarginUsed)));

            session.Fill("ACC1", "NSE", "RELIANCE-EQ", "B", 10, "C");

            Assert.True(pushed.TryTake(out var push, PluginSession.Timeout), "no RS push");
            Assert.Equal(new[] { "RS", "UC|ACC1" }, push.Key);
            Assert.Equal(("UC|ACC1", 50000000.0, 10 * 245050.0), (push.Row.EntityId, push.Row.Cash, push.Row.Margins.MarginUsed));
        }
    }
}
