using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex;

/// <summary>
/// Checks a radio button when the bound text equals its parameter, and gives the parameter back
/// when that radio button is checked (the sub-line entry's buy and sell buttons on TransType).
/// </summary>
public sealed class TextMatchConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.Ordinal);
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is true ? parameter : Binding.DoNothing;
    }
}
