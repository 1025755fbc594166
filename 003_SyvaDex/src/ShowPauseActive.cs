/*
 * Shows an element only when the bound value's text equals sActive with parameter "ACT", or sPause
 * with parameter "PAUSE".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed partial class ShowPauseActive : IValueConverter
    {
        public ShowPauseActive() { }

        public object Convert(object value, Type targetType, object p, CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;

            // A null value, a missing parameter, blank text or any other parameter all give
            // Collapsed, so only those two exact matches show the element.
            if (p != null)
            {
                if (string.IsNullOrWhiteSpace(value.ToString())) return Visibility.Collapsed;

                if (p.ToString() == "ACT")
                {
                    return value.ToString() == sActive ? Visibility.Visible : Visibility.Collapsed;
                }
                else if (p.ToString() == "PAUSE")
                {
                    return value.ToString() == sPause ? Visibility.Visible : Visibility.Collapsed;
                }

                return Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object paramter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
