using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.SyreVex
{
    /// <summary>
    /// PropertyAccessorService, which the custom trade report rests on: CustomTrdRepo.getcontent reads
    /// each column of a layout by name from the trade (SafBroadcastParams) or its scrip (ScripData),
    /// and writes "NULL" where the value is null or the read throws. Accessors are kept per runtime
    /// type, so one name read from both gives each its own member. (Of SyreVex's other first-commit
    /// files, BulkAddUpdCollection.Update, BatchProcessor and PopupLayoutStore reach WPF types and do
    /// not run here.)
    /// </summary>
    public class PropertyAccessorServiceTests
    {
        [Fact]
        public void A_column_name_is_read_from_each_sources_own_type()
        {
            var trade = new SafBroadcastParams { TradingSymbol = "NIFTY24MARFUT", FillQty = 75 };
            var scrip = new ScripData { TradingSymbol = "NIFTY 28MAR24 FUT" };

            Assert.Equal("NIFTY24MARFUT", PropertyAccessorService.GetValue(trade, "TradingSymbol"));
            Assert.Equal("NIFTY 28MAR24 FUT", PropertyAccessorService.GetValue(scrip, "TradingSymbol"));
            Assert.Equal(75L, PropertyAccessorService.GetValue(trade, "FillQty"));
            Assert.Null(PropertyAccessorService.GetValue(scrip, "FillQty"));
        }
    }
}
