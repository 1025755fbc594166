using System.Windows.Data;
namespace SyvaDex
{
    public sealed partial class StrikePriceFormatter : IMultiValueConverter
    {
        /// <summary>
        /// Token, followed by the strike price when the contract has one (an empty or zero strike is left out).
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string token = values != null && values.Length > 0 && values[0] != null ? values[0].ToString() : string.Empty;
            string strike = values != null && values.Length > 1 && values[1] != null ? values[1].ToString() : string.Empty;
            double d;
            if (string.IsNullOrEmpty(strike) || (double.TryParse(strike, out d) && d == 0.0))
                return token;
            return token + " " + strike;
        }

        /// <summary>
        /// One-way converter; binding back to the source throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
