/*
 * Turns a bool into button text: true gives "Modify" and false gives "Authorize". A non-bool value
 * throws on the cast, and ConvertBack returns Binding.DoNothing, so the source is never written.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class AddInvestorButtonContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
                return "Modify";

            return "Authorize";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
