namespace SyvaDex
{
    // Named by the BLU algo executor converters (BluAlgoExec*Converter.cs): the basket logics that an
    // algo executes and the price type of an averaging line, compared with the line's BasketLogic and
    // PriceType. The code holds no text for them: each is its own name, as MilaBex names its basket
    // logics (NorenConstants.BasketLogic1 ...).
    internal static partial class Resource
    {
        public const string bluAlgorithm = nameof(bluAlgorithm);
        public const string httpiVWap = nameof(httpiVWap);
        public const string HTTPiBoost = nameof(HTTPiBoost);
        public const string AverageList = nameof(AverageList);
    }
}
