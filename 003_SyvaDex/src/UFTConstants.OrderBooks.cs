namespace SyvaDex
{
    public static partial class UFTConstants
    {
        /// <summary>Joins the parts of the order-to-trade report's keys (split on '|' again).</summary>
        public const string RKC = "|";
    }
}
