/*
 * Converts a UFTConstants.I1i1lii1IlIi value to Visible when its name appears in the
 * comma-separated converter parameter; anything else gives Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex;

public sealed class EnumToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is UFTConstants.I1i1lii1IlIi enumValue)
        {
            string names = parameter as string;
            if (names != null)
            {
                // Names are trimmed and compared case-sensitively: parameter "A, B" matches
                // members named A or B.
                return names.Split(',', StringSplitOptions.None).Select(name => name.Trim()).Contains(enumValue.ToString()) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
