using SyvaDex;
using SyvaDex.UFT_Stores;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The rules under the option and yield calculators and the sequencing service, through the
    /// first commit's own classes (BlackScholesGreeks, Calculators, SequencingService).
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

        [Fact]
        public void YieldToMaturityIsTheRateThatPricesTheBondAtItsPrice()
        {
            // A bond priced at its face value yields its coupon.
            Assert.Equal(0.08, Calculators.YldtoMat(0.08, 5, 100, 100), 6);

            double ytm = Calculators.YldtoMat(0.08, 5, 100, 92);
            Assert.True(ytm > 0.08);
            Assert.Equal(92, Calculators.Momentum(0.08, 5, 100, ytm), 5);
        }

        sealed class Row : ISequencedObject
        {
            public int SequenceNumber { get; set; }
        }

        [Fact]
        public void SequencingNumbersTheRowsFromOneInTheirOrder()
        {
            var rows = new MTObservableCollection<Row>(new[] { new Row(), new Row(), new Row() });

            Assert.Same(rows, SequencingService.ApplySequencing(rows));
            Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.SequenceNumber));
        }
    }
}
