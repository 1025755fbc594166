using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The option pricing and implied volatility under the Greek neutralizer and volatility smile
    /// (the first commit's BlackScholesGreeks).
    /// </summary>
    public class MarketCalculatorTests
    {
        [Fact]
        public void OptionPricesKeepPutCallParityAndTheSolverFindsTheVolatilityTheyWerePricedAt()
        {
            var bs = new BlackScholesGreeks();
            double spot = 24120, strike = 24000, years = 0.25, rate = 0.07, vol = 0.18;
            double call = bs.BSValForwardRate(spot, strike, years, rate, 0, vol, 'C');
            double put = bs.BSValForwardRate(spot, strike, years, rate, 0, vol, 'P');

            Assert.Equal(call - put, spot - strike * Math.Exp(-rate * years), 6);
            Assert.Equal(vol, bs.BsVolaFwdRate(spot, strike, years, rate, 0, 0.00000001, 7, call, 'C'), 4);
            Assert.Equal(vol, bs.BsVolaFwdRate(spot, strike, years, rate, 0, 0.00000001, 7, put, 'P'), 4);
            // A price above any the model gives brackets no root.
            Assert.Equal(-1, bs.BsVolaFwdRate(spot, strike, years, rate, 0, 0.00000001, 7, spot * 2, 'C'));
        }
    }
}
