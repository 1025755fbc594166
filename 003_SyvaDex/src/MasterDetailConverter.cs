/*
 * Turns a numeric position into a bool for WPF bindings: a value above zero gives true, zero or
 * below gives false, and converting back yields null.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class MasterDetailConverter : IValueConverter
    {
        public MasterDetailConverter() { }
        public object Convert(object position, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, 3 gives true and 0 gives false.
            if ((int)position > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object position, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
