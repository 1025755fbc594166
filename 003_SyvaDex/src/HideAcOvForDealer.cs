/*
 * Returns Visible only when the bound string exactly equals the upper-cased DEALER privilege
 * description, and Collapsed otherwise. The string cast throws for a non-string value, and
 * ConvertBack throws.
 */
using MilaBex;
using System;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class HideAcOvForDealer : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if((string)value == NorenConstants.UserPrev.DEALER.GetDescription().ToUpper()) return Visibility.Visible; else return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
