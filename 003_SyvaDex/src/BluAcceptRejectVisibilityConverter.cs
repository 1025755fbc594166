/*
 * Maps a bound string to a WPF Visibility. Null and the descriptions of OrderInfo.Blu and
 * OrderInfo.CancelBlu give Collapsed, and any other string gives Visible. It converts one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class BluAcceptRejectVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The cast throws InvalidCastException if a non-null value that is not a string is
                // bound here.
                if ((string)value == OrderInfo.Blu.GetDescription() || (string)value == OrderInfo.CancelBlu.GetDescription())
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
