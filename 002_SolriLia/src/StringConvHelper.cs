using System.Globalization;

namespace SolriLia
{
    /// <summary>
    /// Numbers of the time-price replies, which come as text ("1234.5"); text that is empty or not
    /// a number gives the default.
    /// </summary>
    public static class StringConvHelper
    {
        public static double ParseDoubleDef(string value, double defValue)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            return defValue;
        }

        public static long ParseLongDef(string value, long defValue)
        {
            long result;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return defValue;
        }
    }
}
