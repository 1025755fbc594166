/*
 * Returns true when the second bound string is non-empty and differs from the first, with a null
 * first value counting as empty; e.g. ("10","12") and (null,"12") give true, ("12","12") gives
 * false. An unset input or a null second value gives false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class BluAlgoExecNewDataVisibleConverter : IMultiValueConverter
    {        
        public object Convert(object[] values, Type targetType, object parameter,CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return false;
            }

            if (values[1] == null)
            { return false; }

            try
            {
                string val1 = string.Empty;
                string val2 =  (string)values[1];
                if (string.IsNullOrEmpty(val2))
                {
                    return false;
                }
                if (values[0] != null)
                { val1 = (string)values[0]; }
                if (val1 == val2)
                { return false; }
                else
                {
                    return true;
                }
            }
            catch
            {
                // A non-string value makes a cast throw, and the result is then
                // UFTConstants.DefaultVisibility rather than a bool.
                return UFTConstants.DefaultVisibility;
            }
        }
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
