using System.Globalization;
using OmsProtos;
using SyreVex;

namespace FrontEnd.Tests.SyreVex
{
    /// <summary>
    /// The price, quantity and time conversions as the plug-ins and the terminal call them: the
    /// books' prices and quantities, the order entries' prices and lots, the algo windows' times.
    /// Only a price without scrip data (a divisor of 100) is also guarded elsewhere, by the plug-ins'
    /// order row tests.
    /// </summary>
    public class GeneralConvertorTests
    {
        static ScripData Scrip(string exchange, int lotSize, int pricePrecision = 100, int multiplier = 1)
            => new ScripData { Exchange = exchange, LotSize = lotSize, PricePrecision = pricePrecision, Multiplier = multiplier };

        [Fact]
        public void Prices_convert_with_the_scrips_precision_and_multiplier()
        {
            // Currency: four decimals and a multiplier of 1000 in the divisor.
            Assert.Equal(83.2525, GeneralConvertor.ConvertPaisaToRupees(832525000, Scrip("CDS", 1, 10000, 1000)), 10);
            Assert.Equal("123.45", GeneralConvertor.ConvertPaisaToRupees(12345, 100d));
        }

        [Fact]
        public void Rupees_to_paisa_rounds_instead_of_truncating()
        {
            // 0.29 * 100 is 28.999... in double arithmetic; a truncating cast would send 28.
            Assert.Equal(29, GeneralConvertor.ConvertRupeesToPaisa(0.29, null));
            Assert.Equal(832525, GeneralConvertor.ConvertRupeesToPaisa(83.2525, Scrip("CDS", 1, 10000)));
        }

        [Fact]
        public void Quantities_count_lots_only_on_lot_exchanges()
        {
            var nfo = Scrip("NFO", 50);
            Assert.Equal(150, GeneralConvertor.GetActualQty(3, nfo));
            Assert.Equal(3, GeneralConvertor.GetDisplayQty(150, nfo));
            var nse = Scrip("NSE", 25);
            Assert.Equal(3, GeneralConvertor.GetActualQty(3, nse));
            Assert.Equal(130, GeneralConvertor.GetDisplayQty(130, nse));
            long qty = 130;
            GeneralConvertor.RoundOffToLotSize(ref qty, nse);
            Assert.Equal(125, qty);
        }

        [Fact]
        public void Unix_times_show_local_time_and_zero_shows_the_na_text()
        {
            var local = new DateTime(2024, 3, 15, 9, 15, 30, DateTimeKind.Local);
            long seconds = GeneralConvertor.GetUnixTime(local);
            Assert.Equal(new DateTimeOffset(local).ToUnixTimeSeconds(), seconds);
            Assert.Equal("15-03-2024 09:15:30", GeneralConvertor.GetDateAndTimeFromUnixTime(seconds));
            Assert.Equal("09:15", GeneralConvertor.GetDateAndTimeFromUnixTime((ulong)seconds, "HH:mm", string.Empty));
            Assert.Equal("NA", GeneralConvertor.GetDateAndTimeFromUnixTime(0, "NA"));
        }
    }
}
