using System.Collections.Generic;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// CSBParser: the spread of a buy group and a sell group of basket lines (CustomBasketGrpWinVm).
    /// </summary>
    public class CSBParserTests
    {
        static List<LineBookItem> Lines(params long[] unallocated)
        {
            var lines = new List<LineBookItem>();
            foreach (long qty in unallocated)
                lines.Add(new LineBookItem { UnAllocatedQty = qty });
            return lines;
        }

        [Fact]
        public void The_larger_side_is_offset_by_the_smaller_total()
        {
            var buys = Lines(200, 300);
            var sells = Lines(300);
            var parser = new CSBParser(buys, sells, null, "CLI1");
            Assert.Equal("SELL", parser.TradeType);
            Assert.Equal(300, parser.TotalAvailableQty);
            // Buy lines first, then sell lines.
            Assert.Equal(new[] { buys[0], buys[1], sells[0] }, parser.OrderItems);

            // Equal totals trade the buy way.
            var even = new CSBParser(Lines(100), Lines(40, 60), null, "CLI1");
            Assert.Equal("BUY", even.TradeType);
            Assert.Equal(100, even.TotalAvailableQty);
        }
    }
}
