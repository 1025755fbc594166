using System.Collections.Frozen;
using System.Reflection;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// Rules of the holdings, positions and risk screens that run without WPF: the holdings tasks'
    /// chain (TaskGetHoldings) and the ban/delta report's summary rows
    /// (BanSymCombItem over the positions' deltas).
    /// </summary>
    public class RiskDeskTests
    {
        sealed class Recorder : BaseHandler
        {
            public readonly List<object> Seen = new List<object>();
            public override void Handle(object data) => Seen.Add(data);
        }

        [Fact]
        public void The_get_holdings_step_passes_on_only_when_completed()
        {
            var get = new TaskGetHoldings(new AddHoldings());
            var next = new Recorder();
            get.SetNext(next);
            get.Handle("added");
            Assert.Empty(next.Seen);
            get.TaskComplete();
            Assert.Equal(new object[] { "added" }, next.Seen);
        }

        static BanSymCombItem Row(long cfBuy, long dayBuy, long daySell)
        {
            // The scrip index the login fills (no scrip here: the rows' contracts have delta 1).
            FieldInfo index = typeof(ScripsStore).GetField("ScripsByExchTrdSym", BindingFlags.NonPublic | BindingFlags.Static);
            if (index.GetValue(null) == null)
                index.SetValue(null, new Dictionary<string, MarketWatchItem>().ToFrozenDictionary());
            var position = new GetPositions { AcctId = "CLI1", Product = "M", CfBuyQty = cfBuy, DayBuyQty = dayBuy, DaySellQty = daySell };
            var item = new PositionsItem(position);
            item.UFT_UpdatePosition(new GetPositionsDelta { Positions = position });
            return new BanSymCombItem(item);
        }

        [Fact]
        public void A_summary_row_adds_up_its_positions_and_flags_a_delta_increase()
        {
            // Carried forward 10, bought 5 more today: the long worst case (15) exceeds the
            // carried-forward delta (10).
            BanSymCombItem summary = Row(10, 5, 0);
            Assert.Equal(10, summary.TotCfDelta);
            Assert.Equal(15, summary.TotLongWcPosDelta);
            Assert.Equal(UFTConstants.DELTA_INCREASE, summary.DeltaInc);

            // A second position of the same symbol sells 10 of a carried-forward 10 today: the
            // totals (cf 20, long 15, short 15) no longer exceed the carried-forward delta.
            summary.UFT_AddToSummaryDelta(Row(10, 0, 10));
            Assert.Equal(20, summary.TotCfDelta);
            Assert.Equal(15, summary.TotLongWcPosDelta);
            Assert.Equal(15, summary.TotShortWcPosDelta);
            Assert.Equal(UFTConstants.DELTA_DECREASE, summary.DeltaInc);
        }

        [Fact]
        public void The_margin_grid_reads_its_figures_when_given_limits_without_margins()
        {
            // The limits window's margin grid re-reads each figure it is told of.
            var data = new MarginUtilizeData();
            var read = new List<object>();
            data.PropertyChanged += (s, e) => read.Add(typeof(MarginUtilizeData).GetProperty(e.PropertyName).GetValue(data));
            data.redParam = new RedParam { Limits = new Limits() };
            Assert.Equal(0d, read[0]);
            Assert.NotNull(data.redParam.Margins);
        }
    }
}
