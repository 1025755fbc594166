/*
 * Combines several bound values into one object array for a multi-binding, returning null for a
 * null or empty input and refusing any conversion back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class MergeParameters : IMultiValueConverter
    {
        public MergeParameters()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return null;

            try
            {
                // Clone makes a new array with the same element references, so the result does not
                // share the binding's own array.
                var clonedValues = values.Clone();
                return clonedValues;
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
