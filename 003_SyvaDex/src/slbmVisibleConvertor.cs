/*
 * One-way converter that maps an order-type string to WPF Visibility, depending on whether it
 * equals "BUY_BLOCK".
 */
using System;

namespace SyvaDex
{
    public sealed class slbmVisibleConvertor : System.Windows.Data.IValueConverter
    {
        public slbmVisibleConvertor()
        {
        }

        /// <summary>
        /// With no parameter, "BUY_BLOCK" shows the element and every other value collapses it; any
        /// non-null parameter inverts this. A non-string value throws InvalidCastException, while
        /// null casts and counts as not matching.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                return ((string)value == "BUY_BLOCK" ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            }
            return ((string)value == "BUY_BLOCK" ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because writing back would throw.
            throw new NotSupportedException();
        }
    }
}
