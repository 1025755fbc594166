/*
 * Uses the same trend-to-text-color mapping as TrndForegroundConverter: 1 gives the up color, -1
 * the down color, and anything else the row color. It checks only the trend-coloring flag, so
 * trend colors still show here while background coloring is on. value must be a boxed int, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SyvaDex.UFT_Stores;
using n = SyvaDex.i;
namespace SyvaDex
{
    public sealed class TrndForegroundConverterOptionChain : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MarketWatchViewModel.IsTrndColorCheck)
            {
                return MarketWatchViewModel.getMarketWatchRowColor;
            }
            if ((int)value == 1)
            {
                return MarketWatchViewModel.getTrendUpColor;
            }
            if ((int)value == -1)
            {
                return MarketWatchViewModel.getTrendDownClr;
            }
            return MarketWatchViewModel.getMarketWatchRowColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
