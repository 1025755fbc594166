namespace SyvaDex.UFT_Stores
{
  internal static partial class OrdSlicer
  {
    /// <summary>
    /// The largest quantity (actual units) one slice may carry, 0 when no limit applies: the
    /// limit PlaceSplitOrders cuts an even split by, named so by the slice order window.
    /// </summary>
    public static long GetFreezeQty(double price, double triggerPrice, string priceType, double mktProtection, bool isBuy, MarketWatchItem mwItem)
    {
      return OrdSlicer.GetValueLimitQty(price, triggerPrice, priceType, mktProtection, isBuy, mwItem);
    }
  }
}
