using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// The RMS level an order's hierarchy text names: the entity type and id of the level and,
    /// where the level has them, its exchange, segment and product.
    /// </summary>
    public sealed class LvlInfoFormat
    {
        public EntityType entityType { get; set; }

        public string strEntityId { get; set; }

        public string strExchange { get; set; }

        public string strSegment { get; set; }

        public string strProduct { get; set; }
    }
}
