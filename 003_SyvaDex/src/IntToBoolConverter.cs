/*
 * Binding converter that returns true for an int above zero. Null, zero and negative values give
 * false, and a boxed value of any other type fails the Int32 cast. It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyvaDex;

public sealed class IntToBoolConverter : IValueConverter
{
    #region IValueConverter Members
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return false;
        }
        if ((Int32)value > 0)
        {
            return true;
        }
        return false;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
    #endregion
}
