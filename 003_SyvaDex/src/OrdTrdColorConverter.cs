/*
 * Maps a boxed int to a trend color from MarketWatchViewModel for WPF bindings; converting back is
 * not supported.
 */
using System;
using System.Windows.Data;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
  public sealed class OrdTrdColorConverter : System.Windows.Data.IValueConverter
  {
    public OrdTrdColorConverter() { }
    public object
      Convert
      (object value, System.Type targetType,
      object parameter, System.Globalization.CultureInfo culture)
    {
      // Only 1 gives the up color; any other int, such as 0 or -1, gives the down color.
      if ((int)value != 1) { return SyvaDex.UFT_Stores.MarketWatchViewModel.getTrendDownClr; }
      else { return SyvaDex.UFT_Stores.MarketWatchViewModel.getTrendUpColor; }
    }

    public object
      ConvertBack
      (object value, System.Type targetType,
      object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

  }
}
