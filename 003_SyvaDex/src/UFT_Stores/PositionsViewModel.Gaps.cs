namespace SyvaDex.UFT_Stores
{
    public sealed partial class PositionsViewModel
    {
        /// <summary>
        /// Set once a product conversion request of the multi-product window has gone out.
        /// </summary>
        public static bool IsConversionSent;
    }
}
