using MilaBex;

namespace SyvaDex
{
    /// <summary>
    /// Order source of a basket line, as BluDistributionUtil compares it: a line worked by the algo
    /// measures its open quantity against its fills, where LineItemProcessor (the same rule) compares
    /// OrdSrc with the description of NorenConstants.OrderSource.U.
    /// </summary>
    internal static class BluOrderSrc
    {
        public static readonly string Algo = NorenConstants.GetDescription(NorenConstants.OrderSource.U);
    }
}
