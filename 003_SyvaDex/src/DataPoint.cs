/*
 * A label paired with a numeric value, with change notification. The setters are private, so only
 * the constructor assigns them, and each assignment raises a notification only when the value
 * actually differs.
 */
using System;

namespace SyvaDex
{
    public sealed class DataPoint : ObservableObject
    {
        private string _argument;
        private double _value;

        public DataPoint(string Argument, double Value)
        {
            this.Argument = Argument;
            this.Value = Value;
        }


        public string Argument
        {
            get => _argument;
            private set
            {
                if (string.Equals(_argument, value, StringComparison.Ordinal)) return;
                _argument = value;
                RaisePropertyChanged();
            }
        }

        public double Value
        {
            get => _value;
            private set
            {
                // Exact comparison; NaN never equals itself, so assigning NaN always notifies.
                if (_value == value) return;
                _value = value;
                RaisePropertyChanged();
            }
        }
    }
}
