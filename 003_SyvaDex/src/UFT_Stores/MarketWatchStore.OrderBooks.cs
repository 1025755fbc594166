namespace SyvaDex.UFT_Stores
{
    public sealed partial class MarketWatchStore
    {
        /// <summary>
        /// A scrip a custom basket entry is made for: it is watched (its touchline subscribed) so
        /// its quotes are there when the basket is priced; bForce subscribes it again.
        /// </summary>
        public static void AddMwItemToQueue(MarketWatchItem item, bool bForce)
        {
            UpdateSubscription(item, typeof(CSBParser).GetHashCode(), true, bForce, false);
        }
    }
}
