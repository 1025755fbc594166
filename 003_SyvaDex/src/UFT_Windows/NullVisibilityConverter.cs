/*
 * One-way binding converter that maps null to a Visibility, with the mapping inverted when any
 * parameter is supplied.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace SyvaDex.UFT_Windows
{
   public sealed  class NullVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Example: null with no parameter gives Visible, and null with a ConverterParameter set
        /// gives Collapsed; the parameter's own value is ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
            {
                return value == null ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                return value == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
