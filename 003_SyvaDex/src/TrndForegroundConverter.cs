/*
 * Turns a trend integer into a text color: 1 gives the up color, -1 the down color, and anything
 * else the market-watch row color. Trend colors apply only when trend coloring is on and
 * background coloring is off, the opposite of TrndColorConverter's condition, so each setting of
 * that flag sends trend colors to just one of the two converters.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SyvaDex.UFT_Stores;
using n = SyvaDex.i;
namespace SyvaDex
{
    public sealed class TrndForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MarketWatchViewModel.IsTrndColorCheck || MarketWatchViewModel.IsBackgroundColor)
            {
                return MarketWatchViewModel.getMarketWatchRowColor;
            }
            // value must be a boxed int; a null or a value of another type throws here.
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
