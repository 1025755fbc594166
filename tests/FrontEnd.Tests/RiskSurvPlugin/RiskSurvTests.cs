using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Core;
using OmsProtos;
using RiskSurvPlugin;

namespace FrontEnd.Tests.RiskSurvPlugin
{
    /// <summary>
    /// The risk dashboard's merge of RedGetParamInput records into its rows (keyed
    /// EntityId^Level) and the timer flush of the batched grid update, through the plug-in's own
    /// RiskDashBoardModel. Its constructor makes a WPF DispatcherTimer and adding or refreshing a
    /// row asks the host (IUFTActions, whose members take WPF types), so neither runs here: the
    /// model is made without its constructor and only the paths that need neither are driven.
    /// </summary>
    public class RiskSurvTests
    {
        static RiskDashBoardModel NewModel(params string[] keys)
        {
            var model = (RiskDashBoardModel)RuntimeHelpers.GetUninitializedObject(typeof(RiskDashBoardModel));
            typeof(RiskDashBoardModel).GetField("_RiskViewList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(model, new ObservableCollectionCore<RiskViewItems>());
            model.RiskViewDict = new Dictionary<string, RiskViewItems>();
            foreach (string key in keys)
            {
                var row = new RiskViewItems { Entity = key };
                model.RiskViewList.Add(row);
                model.RiskViewDict.Add(key, row);
            }
            return model;
        }

        static void Tick(RiskDashBoardModel model) =>
            typeof(RiskDashBoardModel).GetMethod("OnRiskStoreUpdate", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(model, new object[] { null, EventArgs.Empty });

        [Fact]
        public void PushedDelete_RemovesOnlyTheRowOfItsEntityAndLevel_DeletingTheLastRowReachesTheGridOnTheNextTick()
        {
            var model = NewModel("C-ACC1^NSE", "C-ACC1^BSE", "C-ACC2^NSE");
            int notified = 0;
            model.RiskViewList.CollectionChanged += (s, e) => notified++;

            model.AddUpdateRiskViewItems(new RedGetParamInput { EntityId = "C-ACC1", Segment = "NSE", IsDeleteSurveillance = true });

            Assert.Equal(new[] { "C-ACC1^BSE", "C-ACC2^NSE" }, model.RiskViewList.Select(r => r.Entity));
            Assert.Equal(new[] { "C-ACC1^BSE", "C-ACC2^NSE" }, model.RiskViewDict.Keys.OrderBy(k => k));
            model.AddUpdateRiskViewItems(new RedGetParamInput { EntityId = "C-ACC1", Segment = "BSE", IsDeleteSurveillance = true });
            model.AddUpdateRiskViewItems(new RedGetParamInput { EntityId = "C-ACC2", ExchSeg = "NSE", IsDeleteSurveillance = true });
            Assert.Empty(model.RiskViewList);
            Assert.Equal(0, notified);

            Tick(model);

            Assert.Equal(1, notified);
            Assert.False(model.RiskViewList.IsLockUpdate);
        }

        [Fact]
        public void PushedDelete_OfAnEntityAndLevelWithoutARow_AddsNoRow()
        {
            var model = NewModel("C-ACC1^NSE");

            model.AddUpdateRiskViewItems(new RedGetParamInput { EntityId = "C-ACC2", Segment = "NSE", IsDeleteSurveillance = true });

            Assert.Equal("C-ACC1^NSE", Assert.Single(model.RiskViewList).Entity);
            Assert.Equal("C-ACC1^NSE", Assert.Single(model.RiskViewDict).Key);
        }
    }
}
