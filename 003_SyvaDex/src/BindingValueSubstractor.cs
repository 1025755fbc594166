/*
 * Multi-binding converter that takes two numbers and a flag and returns the first minus the second
 * as a double when the flag is true, or the first alone when it is false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class BindingValueSubstractor : IMultiValueConverter
    {
        public BindingValueSubstractor()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // All three values must be present: an unset or null value yields null rather than a
            // number.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue) return null;

            if (values[0] == null || values[1] == null || values[2] == null) return null;
            try
            {
                var out1 = System.Convert.ToDouble(values[0]);
                var out2 = System.Convert.ToDouble(values[1]);
                bool changeBasketMargin = (bool)values[2];

                if (changeBasketMargin) return out1 - out2;
                else return out1;
            }
            catch
            {
                return null;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
