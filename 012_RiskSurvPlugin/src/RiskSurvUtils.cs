/*
 * Converts Unix seconds to a DateTime and rounds doubles to a fixed number of decimals. The India
 * time zone is looked up once, when the class is first used.
 */
using System;

namespace RiskSurvPlugin
{
    public static class RiskSurvUtils
    {
        public readonly static DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Unspecified);
        public static TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");

        public static DateTime FromUnixTime(long unixTime)
        {
            return epoch.AddSeconds(unixTime);
        }

        public static double GetInPreci(double dVal, int iPreci = 2)
        {
            double __val = 0;

            try
            {
                // Goes through decimal with banker's rounding, so 2.345 becomes 2.34. NaN,
                // infinities, out-of-range values or a precision outside 0 to 28 throw, and the
                // method then returns 0.
                __val = decimal.ToDouble(System.Math.Round(Convert.ToDecimal(dVal), iPreci));
            }
            catch
            {
            }

            return __val;
        }
    }
}
