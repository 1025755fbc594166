using MilaBex;

namespace SyvaDex
{
    /// <summary>
    /// The trend monitor's exchanges and the condition texts that mark an up trend (the trend
    /// scan's vocabulary, which the server stand-in speaks).
    /// </summary>
    internal static class TrendConstants
    {
        public const string PrimaryExch = NorenConstants.UFT_EXCHANGE_NSE;
        public const string SecondaryExch = NorenConstants.UFT_EXCHANGE_BSE;
        public const string ThirdExch = NorenConstants.UFT_EXCHANGE_MCX;
        /// <summary>Every exchange of the list (the window saves it as its default choice).</summary>
        public const string AllExch = "All Exchanges";
        public const string UpTrendCond1 = "Higher High";
        public const string UpTrendCond2 = "Higher Low";
        public const string UpTrendCond3 = "Above ATP";
        public const string UpTrendCond4 = "Gap Up";
        public const string UpTrendCond5 = "Bullish";
    }
}
