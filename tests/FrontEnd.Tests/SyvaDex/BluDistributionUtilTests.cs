using System.Collections.Generic;
using MilaBex;
using SyreVex;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    public class BluDistributionUtilTests
    {
        static LineBookItem Line(string id, long qty) => new LineBookItem
        {
            BasketOrdId = "7", LineOrdId = id, OrdSrc = "C", LineModifyCheckState = true,
            OrgQtyToFill = qty, Qtytofill = qty, ScripInfo = new MarketWatchItem(new ScripData { LotSize = 50 }),
        };

        [Fact]
        public void A_reduction_is_shared_in_whole_lots_and_the_rounding_gap_taken_from_the_first_line()
        {
            // 150 off 250 + 250 in lots of 50: 1.5 lots each rounds down to 50, the 50 still due
            // comes off the first line.
            var a = Line("1", 250);
            var b = Line("2", 250);
            BluDistributionUtil.bluOrderQtyLeave(new List<LineBookItem> { a, b }, 150, 500);

            Assert.Equal(150, a.Qtytofill);
            Assert.Equal(200, b.Qtytofill);
            Assert.Equal(NorenConstants.GetDescription(NorenConstants.OrderStatus.PartiallyCompleted), b.Status);
        }
    }
}
