/*
 * Binding converter that returns true when the value's string form has a non-whitespace character;
 * null, empty or whitespace gives false. ConvertBack throws, so it is one-way only.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class HasTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
