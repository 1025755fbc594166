using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The scenario calculator's profit and loss under its price steps (ScenPosItem, the rows the
    /// scenario screen sums per account): a future moves with its underlying, any other scrip with its
    /// own last price, each step a fixed percentage of the unshifted price.
    /// </summary>
    public class ScenarioTests
    {
        [Fact]
        public void Each_step_shifts_the_price_by_its_percentage_and_signs_by_the_net_quantity()
        {
            var future = new ScenPosItem();
            future.OnPriceChanged(new PositionsItem { OptionType = "FUT", NetQty = 50, BuyAvgPrice = 95, UndLTP = 100, LTP = 101 });
            Assert.Equal(250, future.MtoM, 6);
            Assert.Equal(350, future.MtoM_UP2, 6);
            Assert.Equal(-250, future.MtoM_DWN10, 6);
            Assert.Equal(1, future.dDelta);

            // A net short equity position gains as its own price falls.
            var equity = new ScenPosItem();
            equity.OnPriceChanged(new PositionsItem { OptionType = string.Empty, NetQty = -10, BuyAvgPrice = 500, LTP = 480, UndLTP = 999 });
            Assert.Equal(200, equity.MtoM, 6);
            Assert.Equal(-88, equity.MtoM_UP6, 6);
            Assert.Equal(680, equity.MtoM_DWN10, 6);
        }
    }
}
