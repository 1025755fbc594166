namespace SyvaDex.UFT_Stores
{
    public sealed partial class DepthWatchItem
    {
        /// <summary>
        /// The raw previous close (paisa) kept beside Previous_Close, as the market watch row keeps
        /// it (MarketWatchItem.aeoe).
        /// </summary>
        public long adou { get; set; }
    }
}
