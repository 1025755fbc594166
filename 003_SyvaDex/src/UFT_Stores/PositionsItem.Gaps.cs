using System.ComponentModel;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class PositionsItem
    {
        /// <summary>The lagged-feed prices of this position's scrip and of its underlying (LaggedFeedStore).</summary>
        internal LaggedWatchItem lwItem;
        internal LaggedWatchItem lwUndItem;

        /// <summary>
        /// The underlying's lagged price moved: it becomes the row's underlying LTP (a zero price
        /// keeps the last one) and the values are recomputed.
        /// </summary>
        internal void LaggedFeed_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(LaggedWatchItem.LTP) || lwUndItem == null || lwUndItem.LTP == 0)
            {
                return;
            }
            UndLTP = lwUndItem.LTP;
            Recalculate();
        }
    }
}
