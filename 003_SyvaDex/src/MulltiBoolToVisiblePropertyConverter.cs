/*
 * Turns two bound values into Visibility for a multi-binding: Collapsed when either is a bool
 * false, and Visible otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SyvaDex
{
    public sealed class MulltiBoolToVisiblePropertyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, CultureInfo culture)
        {

            // An unresolved binding on either value yields Visible.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return Visibility.Visible;
            }

            // A value that is not a bool counts as true, so (true, "x") gives Visible, while
            // (true, false) gives Collapsed.
            bool BoolVal1 = true;
            bool BoolVal2 = true;

            if (values[0] is bool)
            {
                BoolVal1 = (bool)values[0];
            }

            if (values[1] is bool)
            {
                BoolVal2 = (bool)values[1];
            }


            if (BoolVal1 == false || BoolVal2 == false)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// The binding is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
