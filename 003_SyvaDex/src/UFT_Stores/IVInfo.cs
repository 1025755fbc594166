/*
 * Holds six implied-volatility values: futures and cash, each with last traded, bid and ask, each
 * in a private field behind a property. Every setter returns early when the new value equals the
 * stored one, so OnPropertyChanged fires only on a real change.
 */
namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Holds the IV (Implied Volatility) values.
    /// All properties raise property change notifications when their value changes.
    /// </summary>
    public sealed class IVInfo : ObservableObject
    {
        /// <summary>
        /// All fields start at 0.0, so a new instance reports zero for each value until a setter
        /// runs.
        /// </summary>
        private double _ltp_IvFut;
        private double _bid_IvFut;
        private double _ask_IvFut;
        private double _ltp_IvCash;
        private double _bid_IvCash;
        private double _ask_IvCash;

        public IVInfo() { }

        public double Ltp_IvFut
        {
            get => _ltp_IvFut;
            set
            {
                // This is exact == comparison: NaN never equals itself, so assigning NaN again
                // still notifies, while -0.0 over 0.0 counts as equal and is dropped.
                if (_ltp_IvFut == value)
                    return;
                _ltp_IvFut = value;
                // The field is written before notifying, so handlers read the new value.
                this.OnPropertyChanged(nameof(Ltp_IvFut));
            }
        }

        public double Bid_IvFut
        {
            get => _bid_IvFut;
            set
            {
                if (_bid_IvFut == value)
                    return;
                _bid_IvFut = value;
                this.OnPropertyChanged(nameof(Bid_IvFut));
            }
        }

        public double Ask_IvFut
        {
            get => _ask_IvFut;
            set
            {
                if (_ask_IvFut == value)
                    return;
                _ask_IvFut = value;
                this.OnPropertyChanged(nameof(Ask_IvFut));
            }
        }

        public double Ltp_IvCash
        {
            get => _ltp_IvCash;
            set
            {
                if (_ltp_IvCash == value)
                    return;
                _ltp_IvCash = value;
                this.OnPropertyChanged(nameof(Ltp_IvCash));
            }
        }

        public double Bid_IvCash
        {
            get => _bid_IvCash;
            set
            {
                if (_bid_IvCash == value)
                    return;
                _bid_IvCash = value;
                this.OnPropertyChanged(nameof(Bid_IvCash));
            }
        }

        public double Ask_IvCash
        {
            get => _ask_IvCash;
            set
            {
                if (_ask_IvCash == value)
                    return;
                _ask_IvCash = value;
                // nameof keeps the raised name matching the property.
                this.OnPropertyChanged(nameof(Ask_IvCash));
            }
        }
    }
}
