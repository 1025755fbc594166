/*
 * Holds one named field's old and new text values together with three display flags. Each
 * property's setter stores the value and calls RaisePropertyChanged with its own name only when
 * the value really differs. No logic links the properties; pairing OldValue with NewValue, or
 * PriceModUpDown with PriceModUpDownOld, is left to the code that sets them.
 */
namespace SyvaDex
{
    public sealed class ALgoDetails : ObservableObject
    {
        private string _fieldName;
        private string _oldValue;
        private string _newValue;
        private bool _isISIconVisible;
        private bool _priceModUpDown;
        private bool _priceModUpDownOld;

        public ALgoDetails()
        {
            // Empty
        }

        public string FieldName
        {
            get => _fieldName;
            set
            {
                // Ordinal comparison makes case count, so changing "abc" to "ABC" raises a
                // notification. Setting null over null returns early because string.Equals treats
                // two nulls as equal.
                if (string.Equals(_fieldName, value, StringComparison.Ordinal))
                    return;

                _fieldName = value;
                RaisePropertyChanged(nameof(FieldName));
            }
        }

        public string OldValue
        {
            get => _oldValue;
            set
            {
                if (string.Equals(_oldValue, value, StringComparison.Ordinal))
                    return;

                _oldValue = value;
                RaisePropertyChanged(nameof(OldValue));
            }
        }

        public string NewValue
        {
            get => _newValue;
            set
            {
                if (string.Equals(_newValue, value, StringComparison.Ordinal))
                    return;

                _newValue = value;
                RaisePropertyChanged(nameof(NewValue));
            }
        }

        public bool IsISIconVisible
        {
            get => _isISIconVisible;
            set
            {
                // The bool setters use the same guard, so assigning the current value again raises
                // nothing.
                if (_isISIconVisible == value)
                    return;

                _isISIconVisible = value;
                RaisePropertyChanged(nameof(IsISIconVisible));
            }
        }

        public bool PriceModUpDown
        {
            get => _priceModUpDown;
            set
            {
                if (_priceModUpDown == value)
                    return;

                _priceModUpDown = value;
                RaisePropertyChanged(nameof(PriceModUpDown));
            }
        }

        public bool PriceModUpDownOld
        {
            get => _priceModUpDownOld;
            set
            {
                if (_priceModUpDownOld == value)
                    return;

                _priceModUpDownOld = value;
                RaisePropertyChanged(nameof(PriceModUpDownOld));
            }
        }
    }
}
