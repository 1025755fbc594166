/*
 * Converts a bound price and a decimal-place count into invariant-culture text for WPF
 * multi-bindings. It returns null when either input is unset or the price is not a double.
 */
using System.Windows;

namespace SyvaDex
{
    public sealed class ATODecimalRoundOff : System.Windows.Data.IMultiValueConverter
    {
        public ATODecimalRoundOff()
        {
            // Empty
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returntVal;

            try
            {
                if ((values[0] == null) || (values[0] == DependencyProperty.UnsetValue))
                {
                    return null;
                }

                if(values[1] ==  DependencyProperty.UnsetValue)
                {
                    return null;
                }

                if (values[0] is not double strikePrice)
                {
                    return null;
                }

                // A missing or non-int count, null included, falls back to 2. A negative count
                // such as -3 keeps its sign for the factor check but formats with 3 places.
                int fDecimalPlaces = values[1] is int value ? value : 2;
                int absDecimal = fDecimalPlaces < 0 ? Math.Abs(fDecimalPlaces) : fDecimalPlaces;
                if (strikePrice >= UFT_Helper.GetPriceDecimalFactor(fDecimalPlaces))
                {
                    return "0";
                }

                // A count past the end of UFTConstants.DecimalFormats gets a format built from the
                // number itself instead of a table entry.
                string sFormat = absDecimal >= UFTConstants.DecimalFormats.Length ?
                    $".{absDecimal}" : UFTConstants.DecimalFormats[absDecimal];

                returntVal = strikePrice.ToString(sFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any exception, such as an array with fewer than two values, yields null instead
                // of escaping into the binding.
                returntVal = null;
            }

            return returntVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
