#pragma warning disable IDE1006 // Naming Styles
#nullable disable

namespace SyvaDex.UFT_Stores {
    public sealed partial class FeedWatchItem {
        // The snap quote shows "TickSizeLabel - TickSizeText" when TickSizeText is not empty
        // (SnapQuoteViewModel). No feed update writes them, so they start and stay empty unless a
        // caller sets them; plain fields like the rest of the row.
        public string TickSizeLabel = "";
        public string TickSizeText = "";

        // The combined snap quote (CombSnapQuoteViewModel) shows the day's range as "low - high"
        // (Text37, Text36), and under the BSE leg the scrip's instrument and segment as
        // "prefix-suffix", only when the segment is known.
        public string DayRange => string.IsNullOrEmpty(Text37) && string.IsNullOrEmpty(Text36) ? string.Empty : Text37 + " - " + Text36;
        public string InstrumentPrefix => Scrip?.InstrumentName;
        public string InstrumentSuffix => Scrip?.Segment;

        // It also shows a leg's after-market and pre-market (extended hours) panels while these
        // are Visible. No feed of this build carries extended-hours quotes, so they start and stay
        // collapsed unless a caller sets them; plain fields like the rest of the row.
        public System.Windows.Visibility ExtendedHrAfterMktVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ExtendedHrBeforeMktVisibility = System.Windows.Visibility.Collapsed;
    }
}
