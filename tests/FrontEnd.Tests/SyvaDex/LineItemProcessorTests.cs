using System.Collections.Generic;
using SyreVex;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// LineItemProcessor: a modified basket quantity shared across the checked sub-lines of a line.
    /// </summary>
    public class LineItemProcessorTests
    {
        static LineBookItem Child(long orgQty, long placedQty, long qtyToFill) => new LineBookItem
        {
            OrgQtyToFill = orgQty,
            PlacedQty = placedQty,
            Qtytofill = qtyToFill,
            LineModifyCheckState = true,
            ScripInfo = new MarketWatchItem(new ScripData { Exchange = "NFO", Token = "1", LotSize = 10 }),
        };

        static LineBookItem Line(params LineBookItem[] children)
        {
            var line = new LineBookItem { Qtytofill = 200 };
            foreach (var child in children)
                line.SubLineData.Add(child);
            return line;
        }

        [Fact]
        public void A_share_rounded_past_the_open_quantity_stops_at_what_is_placed()
        {
            // 46 open of 100 on the first child: its share of 200 rounds up to 50 lots' worth.
            var placed = Child(100, 54, 100);
            var fresh = Child(100, 0, 100);
            var line = Line(placed, fresh);

            long left = LineItemProcessor.LineItemProcessor_ModifyLineItemBySpiltQty(new List<LineBookItem> { placed, fresh }, 200, line);

            Assert.Equal(54, placed.Qtytofill);
            Assert.Equal(0, fresh.Qtytofill);
            Assert.Equal(54, left);
        }

        [Fact]
        public void Only_the_listed_children_are_split()
        {
            // The main child was already given its quantity; only the other one is re-split.
            var main = Child(100, 0, 50);
            var alternate = Child(100, 0, 100);
            var line = Line(main, alternate);

            LineItemProcessor.LineItemProcessor_ModifyLineItemBySpiltQty(new List<LineBookItem> { alternate }, 60, line);

            Assert.Equal(50, main.Qtytofill);
            Assert.Equal(40, alternate.Qtytofill);
        }
    }
}
