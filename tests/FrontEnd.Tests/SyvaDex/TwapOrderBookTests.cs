using System.Runtime.CompilerServices;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The TWAP order as the algo order book takes it from the server (AlgoQuickStore.SetNewOrderBookData,
    /// the first commit's reply handler), in the units the TWAP order entry reads back when it modifies it.
    /// </summary>
    public class TwapOrderBookTests
    {
        [Fact]
        public void ATwapOrderComesIntoTheBookWithItsIntervalInMinutesAndItsSliceQuantity()
        {
            // The store's constructor starts a WPF dispatcher timer; the reply handler does not use it.
            var store = (AlgoQuickStore)RuntimeHelpers.GetUninitializedObject(typeof(AlgoQuickStore));
            var sent = new AlgoQuicks
            {
                AqId = 42,
                AlgoName = "TWAP",
                // As AlgoTwapViewModel sends it: the interval (5 minutes) in seconds, the slice quantity in BpPrice.
                IbLegsTrailingPrice = 5 * 60,
                BpPrice = 150,
                OrdStatus = (int)global::MilaBex.NorenConstants.AQUOrderStatus.OPEN,
                _PlaceOrder = new PlaceOrderParams { ExchSeg = "NSE", TradingSymbol = "TWAPTEST-EQ", TransType = "B", QtyToFill = 600, AcctId = "A1" },
            };
            // The book item knows its scrip (the store looks it up in the scrip master otherwise).
            var item = new AlgoOrderBookItem { mwItem = new MarketWatchItem(new global::SyreVex.ScripData { Exchange = "NSE", Token = "1" }) };

            store.SetNewOrderBookData(item, sent);

            Assert.Equal("42", item.OrderNum);
            Assert.Equal(5, item.Interval);
            Assert.Equal(150, item.SliceQty);
            Assert.Equal(600, item.Quantity);
            Assert.Equal("BUY", item.TransactionType);
            Assert.Equal("Open", item.OpenClose);
        }
    }
}
