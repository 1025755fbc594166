using SyvaDex;

namespace FrontEnd.Tests.SyvaDex
{
    public class AlgoQuickStoreTests
    {
        [Fact]
        public void The_price_movement_remarks_of_an_algo_entry_pair_the_side_with_its_opposite()
        {
            // The averaging and POV entries show these remarks for the chosen side; "N/A" counts as not set.
            AlgoQuickStore.SetApiStatus("Trail 1%");
            AlgoQuickStore.SetApiLastError("N/A");
            AlgoQuickStore.SetApiLastWrite("Avg 2%");

            Assert.Equal("SELL Trail 1% && BUY Additional", AlgoQuickStore.GetTradeDescription(false, "SELL"));
            Assert.Equal("BUY Avg 2% SELL Additional", AlgoQuickStore.GetTradeDescription(true, "BUY"));
        }
    }
}
