using System.Runtime.CompilerServices;
using SyreVex;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex
{
    /// <summary>
    /// Converter class to convert trend value to Color
    /// </summary>
    public sealed class TrendColorConverter : IValueConverter
    {
        /// <summary>
        /// constructor of <see cref="TrendColorConverter"/>
        /// </summary>
        public TrendColorConverter()
        {
        }

        /// <summary>
        /// To Convert trend value to ColorObject
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed int; any other type makes the cast throw.
            if ((int)value == 1)
            {
                return UFT_Stores.MarketWatchViewModel.getTrendUpColor;
            }

            // 1 is positive and 0 is neutral; every other value, not just -1, is coloured
            // negative.
            if ((int)value == 0)
            {
                return UFT_Stores.MarketWatchViewModel.getMarketWatchRowColor;
            }

            return UFT_Stores.MarketWatchViewModel.getTrendDownClr;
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
