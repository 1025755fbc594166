/*
 * A WPF multi-binding converter that formats a double from values[0] with the number of decimals
 * given by values[1], defaulting to 2. It shows "_" when the value is too large for that
 * precision, and returns null on unset, null or mistyped input.
 */
using System;
using System.Windows.Data;

namespace NorenReportPlugin
{
    public class ATODecimalRoundOff : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((values[0] == System.Windows.DependencyProperty.UnsetValue) || (values[1] == System.Windows.DependencyProperty.UnsetValue))
                return null;

            if (values[0] == null)
                return null;

            try
            {
                int roundoff = 2;
                // Unboxing needs a boxed double exactly. An int or a string throws here, and the
                // catch then turns that into null.
                var num = (double)values[0];

                if (values[1] != null)
                    roundoff = (int)values[1];

                // With roundoff 2 the limit is 10^2 = 100, so 99.456 becomes "99.46" while 100
                // becomes "_". Negative numbers always pass this check.
                if (num >= Math.Pow(10, roundoff))
                    return "_";

                //trim the decimal based on the roundoff value.
                return string.Format("{0:F" + System.Math.Abs(roundoff) + "}", num);
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();

        }
    }
}
