using System.Runtime.CompilerServices;
using OmsProtos;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The IOI basket book's rows (BluIOIStore, which NorenUFTBluHandler hands each IOI broadcast):
    /// a new basket's row is filled by BluBookItemUpdate, a later broadcast of the same basket
    /// updates it through BluBookItemValueChange. A row builds a WPF image when constructed, so the
    /// test takes an uninitialized row, with its scrip already resolved, and calls the two steps itself.
    /// </summary>
    public class IOIBookTests
    {
        [Fact]
        public void TotalFillAmount_InRupees_OnTheNewRowAsOnItsUpdates()
        {
            var store = new BluIOIStore();
            var row = (BluBookItem)RuntimeHelpers.GetUninitializedObject(typeof(BluBookItem));
            row.ScripInfo = new MarketWatchItem(new ScripData { LotSize = 1 });
            var basket = new BluBroadcastParams { BasketOrderId = 7, ExchSeg = "NSE", TradingSymbol = "INFY-EQ", TransType = "B", TotalFillAmt = 1500000 };

            store.BluBookItemUpdate(row, basket);
            double onNew = row.TotFillAmt;
            store.BluBookItemValueChange(row, basket);

            Assert.Equal(15000, onNew);
            Assert.Equal(15000, row.TotFillAmt);
        }
    }
}
