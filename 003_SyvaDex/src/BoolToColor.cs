/*
 * Gives UFTConstants.Brush_Green for true and Brush_Red for false; any non-null parameter reverses
 * this, so false turns green.
 */
using System;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class BoolToColor : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed bool; otherwise the cast throws, including for null.
        /// </summary>
        public object Convert(object ptsell, Type targetType, object reverse, System.Globalization.CultureInfo culture)
        {
            if (reverse != null)
            {
                if ((bool)ptsell == false)
                    return UFTConstants.Brush_Green;
                else
                    return UFTConstants.Brush_Red;
            }
            if ((bool)ptsell == false)
                return UFTConstants.Brush_Red;
            else
                return UFTConstants.Brush_Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
