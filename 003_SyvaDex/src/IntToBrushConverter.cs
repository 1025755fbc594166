/*
 * Maps any bound value to a solid brush: null or a value whose text is empty gives the green
 * brush, anything else the red brush.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SyvaDex
{
    public sealed class IntToBrushConverter : IValueConverter
    {
        public IntToBrushConverter()
        {

        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Color red = Color.FromArgb(0xFF, 0xFF, 0x4C, 0x76); //FF 4C 76
            Color green = Color.FromArgb(0xFF, 0x67, 0xDF, 0x2B); // 67 DF 2B

            // A new brush is built on every call, and ConvertBack always throws, so only one-way
            // bindings work.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return new SolidColorBrush(green);
            }
             
            return new SolidColorBrush(red);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
