/*
 * Converts a boxed ulong timestamp to a DateTime through UFT_Convertor for one-way WPF bindings.
 * It returns null for unset or null values, for anything that is not exactly a boxed ulong, and
 * for results equal to DateTime.MinValue, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MilaBex;

namespace SyvaDex
{
    public sealed class DateTimeConvertor : IValueConverter
    {
        public DateTimeConvertor()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
                return null;

            if (value == null)
                return null;

            try
            {
                // Unboxing needs an exact boxed ulong, so a boxed long or int throws
                // InvalidCastException here and ends in the catch.
                DateTime dateTime = UFT_Convertor.GetDateAndTimeFromLong((ulong)value, string.Empty);
                if (dateTime.Equals(DateTime.MinValue))
                    return null;

                return dateTime;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
