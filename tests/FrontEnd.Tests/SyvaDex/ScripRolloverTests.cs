using System.Collections.Frozen;
using System.Reflection;
using SyreVex;
using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The scrip rollover's next series (ScripsStore.GetContractItem, which ScripRolloverWinVmodel
    /// asks for each expired contract of a watch list): the loaded contract with the same symbol,
    /// instrument, option type and strike whose expiry is nearest and not past. The loaded scrips
    /// are set as the scrip db test sets them (same collection: both set the store's index).
    /// </summary>
    [Collection("MilaBex API layer")]
    public class ScripRolloverTests
    {
        static MarketWatchItem Contract(string token, string optionType, double strike, int daysToExpiry) =>
            new MarketWatchItem(new ScripData
            {
                Exchange = "NFO", Token = token, TradingSymbol = "NIFTY" + token, SymbolName = "NIFTY", InstrumentName = "OPTIDX",
                OptionType = optionType, StrikePrice = strike, ExpiryDate = DateTime.Today.AddDays(daysToExpiry).ToString("dd-MMM-yyyy").ToUpperInvariant(),
            });

        [Fact]
        public void NextSeries_IsTheNearestLiveExpiry_OfTheSameContract()
        {
            var loaded = new[]
            {
                Contract("1", "CE", 24000, -1),   // expired: still in an old master
                Contract("2", "CE", 24000, 40),
                Contract("3", "CE", 24000, 10),   // the next series
                Contract("4", "PE", 24000, 5),    // other option type
                Contract("5", "CE", 24100, 3),    // other strike
            }.ToDictionary(item => item.Exchange + "|" + item.Token);
            typeof(ScripsStore).GetField("ScripsByToken", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, loaded.ToFrozenDictionary());

            Assert.Same(loaded["NFO|3"], ScripsStore.GetContractItem("NFO", "NIFTY", "OPTIDX", "CE", 24000d.ToString()));
            Assert.Null(ScripsStore.GetContractItem("NFO", "NIFTY", "OPTIDX", "CE", 23900d.ToString()));
        }
    }
}
