/*
 * One-way binding converter that hides the target when the bound value is null, empty or
 * whitespace, and shows it otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex.UFT_Windows.UFT_DValusNulls
{
    public sealed class NullStringToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Uses ToString, so non-strings count too: 0 becomes "0" and gives Visible, while
                // " " gives Collapsed.
                return string.IsNullOrWhiteSpace(value.ToString()) ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
