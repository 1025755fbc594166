/*
 * Appends a percent sign to a non-empty string value, so "12.5" shows as "12.5%"; anything else,
 * including non-strings, yields null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class ShowPercFormat : IValueConverter
    {
        public ShowPercFormat() { }

        public object Convert(object value, Type targetType, object p, CultureInfo culture)
        {
            string abc = value as string;

            if (!string.IsNullOrEmpty(abc))
            {
                return abc + "%";
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object paramter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
