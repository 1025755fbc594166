/*
 * Describes one order row with transaction type, trading symbol, token and quantity. Each property
 * stores its value and calls RaisePropertyChanged only when the new value differs from the stored
 * one. TransType and TransTypeCode are set independently, and nothing here keeps the text and the
 * code consistent.
 */
namespace SyvaDex
{
    public sealed class AQMultiOrd : ObservableObject
    {
        private string _transType;
        private string _trdSymbol;
        private string _token;
        private long _qty;
        /// <summary>
        /// Starts at 1 while TransType starts null, so a fresh object carries a code but no
        /// matching text until a caller sets it.
        /// </summary>
        private int _transTypeCode = 1;

        public AQMultiOrd()
        {
            // Empty
        }

        public string TransType
        {
            get => _transType;
            set
            {
                if (string.Equals(_transType, value, StringComparison.Ordinal))
                    return;

                _transType = value;
                RaisePropertyChanged(nameof(TransType));
            }
        }

        public string TrdSymbol
        {
            get => _trdSymbol;
            set
            {
                if (string.Equals(_trdSymbol, value, StringComparison.Ordinal))
                    return;

                _trdSymbol = value;
                RaisePropertyChanged(nameof(TrdSymbol));
            }
        }

        public string Token
        {
            get => _token;
            set
            {
                if (string.Equals(_token, value, StringComparison.Ordinal))
                    return;

                _token = value;
                RaisePropertyChanged(nameof(Token));
            }
        }

        public long Qty
        {
            get => _qty;
            set
            {
                // Any value is accepted, zero and negative included; only a value equal to the
                // stored one is skipped.
                if (_qty == value)
                    return;

                _qty = value;
                RaisePropertyChanged(nameof(Qty));
            }
        }

        public int TransTypeCode
        {
            get => _transTypeCode;
            set
            {
                if (_transTypeCode == value)
                    return;

                _transTypeCode = value;
                RaisePropertyChanged(nameof(TransTypeCode));
            }
        }
    }
}
