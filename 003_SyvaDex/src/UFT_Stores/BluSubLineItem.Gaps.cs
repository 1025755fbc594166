namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluSubLineItem
    {
        /// <summary>
        /// Market-watch scrip of the sub-line, resolved once from its segment and symbol.
        /// </summary>
        public MarketWatchItem oScrip { get; set; }

        /// <summary>
        /// The line the sub-line belongs to; its scrip drives the sub-line's price conversions.
        /// </summary>
        public LineBookItem ParentNode { get; set; }
    }
}
