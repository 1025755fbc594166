using System.Runtime.CompilerServices;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex
{
    /// <summary>
    /// Converter class to convert trend value to Color
    /// </summary>
    public sealed class TrendMonitorConverter : IValueConverter
    {
        /// <summary>
        /// constructor of <see cref="TrendMonitorConverter"/>
        /// </summary>
        public TrendMonitorConverter()
        {
        }

        /// <summary>
        /// To Convert trend value to ColorObject
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed int, or the cast throws.
            if ((int)value == 1)
            {
                return UFT_Stores.MarketWatchViewModel.getTrendUpColor;
            }

            // Only -1 is coloured negative; 0 and any other value fall through to the positive
            // brush, unlike TrendColorConverter.
            if ((int)value == -1)
            {
                return UFT_Stores.MarketWatchViewModel.getTrendDownClr;
            }

            return UFT_Stores.MarketWatchViewModel.getTrendUpColor;
        }

        /// <summary>
        /// To convert back ColorObject to value - Not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding would throw here.
            throw new NotSupportedException();
        }
    }
}
