using SyreVex;

namespace FrontEnd.Tests.SyreVex
{
    public class PluginParametersTests
    {
        [Fact]
        public void TryGetValue_gives_stored_values_and_refuses_missing_or_mistyped_ones()
        {
            var args = new PluginParameters();
            args.Add("SYMBOL", "NSE|22|ACC-EQ");
            args.Add("PRICE", 101.5);
            args.Add("SCRIPDATA", null);

            Assert.True(args.TryGetValue<string>("SYMBOL", out var symbol));
            Assert.Equal("NSE|22|ACC-EQ", symbol);
            Assert.True(args.TryGetValue("PRICE", out double price));
            Assert.Equal(101.5, price);

            // A missing key and a value of another type both leave the default, without throwing.
            Assert.False(args.TryGetValue("ADDTOCUR", out bool addToCurrent));
            Assert.False(addToCurrent);
            Assert.False(args.TryGetValue("PRICE", out string priceText));
            Assert.Null(priceText);

            // The object form and a stored null.
            Assert.True(args.TryGetValue("SYMBOL", out object any));
            Assert.Equal("NSE|22|ACC-EQ", any);
            Assert.True(args.TryGetValue("SCRIPDATA", out ScripData scrip));
            Assert.Null(scrip);
        }
    }
}
