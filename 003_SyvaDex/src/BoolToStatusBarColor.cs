/*
 * Gives Brush_Green for true and confgrey for false; a non-null parameter swaps them, so false
 * turns green.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class BoolToStatusBarColor : IValueConverter
    {
        /// <summary>
        /// The value is cast with no null check, and ConvertBack throws, so bindings must be
        /// one-way.
        /// </summary>
        public object Convert(object value, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            if (reverse != null)
            {
                if ((bool)value == false)
                    return UFTConstants.Brush_Green;
                else
                    return UFTConstants.confgrey;
            }
            if ((bool)value == false)
                return UFTConstants.confgrey;
            else
                return UFTConstants.Brush_Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
