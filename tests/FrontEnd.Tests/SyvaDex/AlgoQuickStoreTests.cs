using System.Runtime.CompilerServices;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The POV order as the algo order book takes it from the server (AlgoQuickStore.SetNewOrderBookData),
    /// in the units the POV order entry reads back when it modifies it (OnEditSymbolClick: PovPrice1..3, PovPerct1..3).
    /// </summary>
    public class AlgoQuickStoreTests
    {
        [Fact]
        public void A_POV_order_comes_into_the_book_with_its_price_bands_in_rupees_and_percent()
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
            var item = new AlgoOrderBookItem { mwItem = new MarketWatchItem(new global::SyreVex.ScripData { Exchange = "NSE", Token = "1" }) };

            store.SetNewOrderBookData(item, sent);

            Assert.Equal((2500.5, 10.5), (item.PovPrice1, item.PovPerct1));
            Assert.Equal((2510.0, 20.0), (item.PovPrice2, item.PovPerct2));
            Assert.Equal((0.0, 0.0), (item.PovPrice3, item.PovPerct3));
            Assert.Equal("SELL", item.TransactionType);
        }
    }
}
