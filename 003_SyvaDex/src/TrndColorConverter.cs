/*
 * Turns a trend integer into a cell background color for WPF bindings. Trend colors are used only
 * when trend coloring and background coloring are both on: 1 gives the up color and -1 the down
 * color. Every other case gives the market-watch background, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SyvaDex.UFT_Stores;
using n = SyvaDex.i;
namespace SyvaDex
{
    public sealed class TrndColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!MarketWatchViewModel.IsTrndColorCheck || !MarketWatchViewModel.IsBackgroundColor)
            {
                return MarketWatchViewModel.getMarketWatchBackgroundColor;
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
            return MarketWatchViewModel.getMarketWatchBackgroundColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
