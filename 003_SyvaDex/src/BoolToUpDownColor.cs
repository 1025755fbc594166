/*
 * Colours a value by how it reads as a bool: GeneralConvertor.GetBoolValue of the value's text
 * picks updatecolor for false and downcolor for true. Null gives samecolor.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SyvaDex
{
    public sealed class BoolToUpDownColor : IValueConverter
    {
        /// <summary>
        /// These are public static fields, so replacing one changes the colour for every instance
        /// of this converter.
        /// </summary>
        public static Brush updatecolor = Brushes.LimeGreen;
        public static Brush downcolor = Brushes.Red;
        public static Brush samecolor = Brushes.Gray;


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return samecolor;

            return SyreVex.GeneralConvertor.GetBoolValue(value.ToString()) == false ? updatecolor : downcolor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
