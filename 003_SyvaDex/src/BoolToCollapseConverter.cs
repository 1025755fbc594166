/*
 * Maps a bool to Visible for true and Collapsed for false, which removes the element from layout.
 * Any non-null converter parameter, whatever its value, swaps the two.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{ 
    public sealed class BoolToCollapseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            if (reverse != null)
                return (bool)value ? Visibility.Collapsed : Visibility.Visible;

            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: ConvertBack throws.
            throw new NotImplementedException();
        }
    }
}
