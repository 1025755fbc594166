/*
 * Turns a bool into the visibility of an algo menu item, always collapsing it unless the
 * IntegrateAlgoSetup app setting is on.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class ShowAlgoMenuConverter : IValueConverter
    {
        public ShowAlgoMenuConverter() { }

        public object Convert(object value, Type targetType, object p, CultureInfo culture)
        {
            if (!UFT_Helper.FindBoolAppSetting("IntegrateAlgoSetup"))
            {
                return Visibility.Collapsed;
            }

            // Any non-null parameter inverts the mapping, so true hides and false shows; without a
            // parameter, true shows.
            return p != null ? ((bool)value) ? Visibility.Collapsed : Visibility.Visible : ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object paramter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
