/*
 * Passes a bool through unchanged as a boxed true or false. The parameter is unused, and a
 * non-bool value makes the cast throw.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed class BoolToVisbleGridColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return (bool)value ? true : false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
