/*
 * Maps a bound value to Visibility by whether its numeric value is zero: null always collapses,
 * zero collapses and nonzero shows.
 */
using System;
using System.Windows;
using System.Windows.Data;
using MilaBex;

namespace SyvaDex;

public sealed class ZeroVisibilityConverter : IValueConverter
{
 public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
 {
  var val = 0d;
  if (value != null)
   val = UFT_Convertor.GetDoubleValue(value.ToString());
  else return Visibility.Collapsed;
  // A non-null parameter of any value inverts the mapping.
  if (parameter != null)
   return val == 0 ? Visibility.Visible : Visibility.Collapsed;
  return val == 0 ? Visibility.Collapsed : Visibility.Visible;
 }

 public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
 {
  throw new NotImplementedException();
 }
}
