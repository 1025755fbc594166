/*
 * Binding converter that returns the negation of a bool. A null or non-bool value throws on the
 * cast, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex;

public sealed class InvertBoolValueConverter : IValueConverter
{
    #region IValueConverter Members
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return !(Boolean)value;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
    #endregion
}
