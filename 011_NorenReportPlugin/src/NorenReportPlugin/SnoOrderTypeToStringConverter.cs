/*
 * One-way binding converter that turns an order type code into display text: "B" gives "COVER
 * VALIDITY" and "O" gives "OFFER VALIDITY". Null, other strings and non-string values give null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NorenReportPlugin
{
    public class SnoOrderTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Map the order type code to its display text
            if (value is string strValue)
            {
                if (strValue == "B")
                {
                    return "COVER VALIDITY";
                }
                else if (strValue == "O")
                {
                    return "OFFER VALIDITY";
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so any binding that uses this converter must be one-way.
            throw new NotImplementedException();
        }
    }
}
