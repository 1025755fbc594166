using System.Reflection;
using MutualFundPlugin;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.MutualFundPlugin
{
    /// <summary>
    /// The mutual-fund plug-in's stores, through its own code: server replies merged into the order
    /// rows, the scheme cache the watch and SIP entry read, and the predefined watch groups. The
    /// stores are static, so these tests share one collection. (MutualFundStores builds the
    /// plug-in's windows when first touched, so code that names it needs WPF and is not run here.)
    /// </summary>
    [Collection("MutualFund stores")]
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

        static Scripdetails Scheme(string token, double nav) => new Scripdetails
        {
            ExchSeg = "BSTAR",
            Token = token,
            Scripupdate = new Scripupdate
            {
                TradingSymbol = "SCH" + token,
                CompanyName = "Scheme " + token,
                PricePrecision = 4,
                QtyPrecision = 3,
                Multiplier = 1,
                PriceMultiplier = 1,
                MktInd = 1,
                SpreadTradingSymbolLeg1 = "MONTHLY|QUARTERLY",
                SipValDet = "50000,10000000,10000,6,120|150000,30000000,10000,4,40",
            },
            Marketfeed = new Marketfeed { Nav = nav },
        };

        [Fact]
        public void SchemeReply_FillsWatchItemAndPairsSipLimitsByFrequency_RefreshUpdatesSameItem()
        {
            var store = new ScripStore();

            MFWatchItem item = store.AddScripDetailsToWatch(Scheme("9001", 123456));

            Assert.Equal(12.3456, item.NAV, 4);
            Assert.Equal(1000, item.QtyPrecision);
            Assert.Equal(new[] { "MONTHLY", "QUARTERLY" }, item.ListFreq);
            Assert.Equal("150000,30000000,10000,4,40", item.SipDetailMap["QUARTERLY"]);
            Assert.Same(item, store.GetScripInfo("BSTAR|9001"));

            MFWatchItem again = store.AddScripDetailsToWatch(Scheme("9001", 130000));

            Assert.Same(item, again);
            Assert.Equal(13.0, item.NAV, 4);
            Assert.Single(ScripStore.MFScripStoreMap);
        }

        [Fact]
        public void GroupConfigReplies_BecomePredefinedGroupsWithTheirSchemes()
        {
            MarketWatchStore.AddToPreDefinedGrp(new ConfigData { Name = "TestEquity:Large Cap", Data = "BSTAR|101,BSTAR|102" });
            MarketWatchStore.AddToPreDefinedGrp(new ConfigData { Name = "TestDebt", Data = "BSTAR|201" });
            MarketWatchStore.AddToPreDefinedGrp(new ConfigData { Name = "TestBad:a:b", Data = "BSTAR|301" });

            PreDefGrpItem equity = Assert.Single(MarketWatchStore.PreDefGrpNames, g => g.GrpName == "TestEquity");
            Assert.Equal("Large Cap", equity.GrpCat);
            Assert.Equal(new[] { "BSTAR|101", "BSTAR|102" }, MarketWatchStore.PreDefWatch["TestEquity"]);
            Assert.Equal("Others", Assert.Single(MarketWatchStore.PreDefGrpNames, g => g.GrpName == "TestDebt").GrpCat);
            Assert.DoesNotContain(MarketWatchStore.PreDefGrpNames, g => g.actualName.StartsWith("TestBad"));
        }
    }
}
