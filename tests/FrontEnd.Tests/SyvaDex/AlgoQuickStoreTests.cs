using System.Runtime.CompilerServices;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// Algo orders as the algo order book takes them from the server (AlgoQuickStore.SetNewOrderBookData, the first
    /// commit's reply handler), in the units the TWAP and POV order entries read back when they modify them.
    /// </summary>
    public class AlgoQuickStoreTests
    {
        /// <summary>
        /// A POV order with its price bands in rupees and percent; a TWAP order with its interval in minutes and
        /// its slice quantity.
        /// </summary>
        [Fact]
        public void POV_and_TWAP_orders_come_into_the_book_in_the_entries_units()
        {
            // The store's constructor starts a WPF dispatcher timer; the reply handler does not use it.
            var store = (AlgoQuickStore)RuntimeHelpers.GetUninitializedObject(typeof(AlgoQuickStore));
            var sent = new AlgoQuicks
            {
                AqId = 7,
                AlgoName = "POV",
                _PlaceOrder = new PlaceOrderParams { ExchSeg = "NSE", TradingSymbol = "POVTEST-EQ", TransType = "S", QtyToFill = 100, AcctId = "A1" },
            };
            // As AlgoPOVViewModel sends them: the band prices in paise, the shares rounded to two places.
            sent.PriceBandSpeeds.Add(new AlgoPriceRangeSpeed { Value = 250050, Perc = 10.5 });
            sent.PriceBandSpeeds.Add(new AlgoPriceRangeSpeed { Value = 251000, Perc = 20 });
            // The book item knows its scrip (the store looks it up in the scrip master otherwise).
            var item = new AlgoOrderBookItem { mwItem = new MarketWatchItem(new global::SyreVex.ScripData { Exchange = "NSE", Token = "1" }) };

            store.SetNewOrderBookData(item, sent);

            Assert.Equal((2500.5, 10.5), (item.PovPrice1, item.PovPerct1));
            Assert.Equal((2510.0, 20.0), (item.PovPrice2, item.PovPerct2));
            Assert.Equal((0.0, 0.0), (item.PovPrice3, item.PovPerct3));
            Assert.Equal("SELL", item.TransactionType);

            sent = new AlgoQuicks
            {
                AqId = 42,
                AlgoName = "TWAP",
                // As AlgoTwapViewModel sends it: the interval (5 minutes) in seconds, the slice quantity in BpPrice.
                IbLegsTrailingPrice = 5 * 60,
                BpPrice = 150,
                OrdStatus = (int)global::MilaBex.NorenConstants.AQUOrderStatus.OPEN,
                _PlaceOrder = new PlaceOrderParams { ExchSeg = "NSE", TradingSymbol = "TWAPTEST-EQ", TransType = "B", QtyToFill = 600, AcctId = "A1" },
            };
            item = new AlgoOrderBookItem { mwItem = new MarketWatchItem(new global::SyreVex.ScripData { Exchange = "NSE", Token = "1" }) };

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
