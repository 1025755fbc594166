/*
 * Binding converter that colours text by a boolean: null or false gives blue, true gives red, and
 * a non-boolean value throws when cast. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace SyvaDex
{
    public class TextColorConverter : IValueConverter
    {
        /// <summary>
        /// Public static fields, so code elsewhere can swap the brushes used by every later
        /// conversion.
        /// </summary>
        public static Brush brBlue = Brushes.Blue;
        public static Brush brRed = Brushes.Red;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return brBlue;

            if ((bool)value == false)
                return brBlue;
            else
                return brRed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
