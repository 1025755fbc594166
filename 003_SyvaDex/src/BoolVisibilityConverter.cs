/*
 * Maps true to Visible and false to Hidden, which, unlike Collapsed, keeps the element's layout
 * space. Any non-null parameter swaps the two.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class BoolVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            if (reverse != null)
                return (bool)value ? Visibility.Hidden : Visibility.Visible;

            return (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
