namespace SyvaDex
{
    public static partial class GreeksWatchHelper
    {
        /// <summary>
        /// Vega (and rho) as shown: the Black-Scholes figure is per unit of volatility (rate), the
        /// screens show it per 1 percentage point.
        /// </summary>
        public static double GreeksRoundVega(double rawValue)
        {
            return rawValue / 100.0;
        }

        /// <summary>
        /// A market watch row's greeks were recalculated: all bindings of the row are refreshed.
        /// </summary>
        public static void MarketWatchGreeks_QuoteUpdate(SyvaDex.UFT_Stores.MarketWatchItem item)
        {
            item?.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Theta as shown: the Black-Scholes figure is per year, the screens show it per calendar
        /// day.
        /// </summary>
        public static double GreeksRoundTheta(double rawValue)
        {
            return rawValue / 365.0;
        }
    }
}
