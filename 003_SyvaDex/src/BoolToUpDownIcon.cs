/*
 * Picks a FontAwesome chevron the same way BoolToUpDownColor picks a colour: false from
 * GetBoolValue gives CircleChevronUp and true gives CircleChevronDown.
 */
using System;
using System.Windows.Data;
using FontAwesome.Sharp;

namespace SyvaDex
{
    public sealed class BoolToUpDownIcon : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null shows the down chevron, the same as true.
            if (value == null)
                return IconChar.CircleChevronDown;

            return SyreVex.GeneralConvertor.GetBoolValue(value.ToString()) == false ? IconChar.CircleChevronUp : IconChar.CircleChevronDown;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
