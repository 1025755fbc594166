namespace SyvaDex
{
    internal static partial class NorenStores
    {
        /// <summary>
        /// The request layer as the order-to-trade report names it (its queries go through the
        /// request broker like the others).
        /// </summary>
        public static MilaBex.ReqBroker RedParamsWrapper => reqBroker;

        /// <summary>The bulk order book's view model (BulkOrderBook sets it when it is built).</summary>
        public static UFT_Stores.BulkOrderBookViewModel _viewmodelBlkOrderBook;
    }
}
