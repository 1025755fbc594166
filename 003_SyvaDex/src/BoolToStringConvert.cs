/*
 * Turns a bool into the character Y or N, boxed as a char rather than a string; a non-null
 * parameter reverses the mapping.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class BoolToStringConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            // Null always gives N, even when reversed.
            if (value == null)
                return 'N';

            if (reverse != null)
                return (bool)value ? 'N' : 'Y';

            return (bool)value ? 'Y' : 'N';
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
