#pragma warning disable IDE1006 // Naming Styles
#nullable disable

namespace SyvaDex.UFT_Stores {
    public sealed partial class FeedWatchItem {
        // The snap quote shows "TickSizeLabel - TickSizeText" when TickSizeText is not empty
        // (SnapQuoteViewModel). No feed update writes them, so they start and stay empty unless a
        // caller sets them; plain fields like the rest of the row.
        public string TickSizeLabel = "";
        public string TickSizeText = "";
    }
}
