using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;

namespace SyreVex
{
    /// <summary>
    /// Conversions between the server's units and what the screens show. Prices travel as whole
    /// numbers in the scrip's smallest unit ("paisa"): the rupee value is the number divided by
    /// PricePrecision × Multiplier of the scrip, or by 100 without scrip data. Quantities travel
    /// as units; on an exchange logged in lots the screens show and take lots.
    /// </summary>
    public static class GeneralConvertor
    {
        private const string DefDateTimeFormat = "dd-MM-yyyy HH:mm:ss";

        #region Prices

        /// <summary>
        /// The divisor that turns a server price into rupees: 100 without scrip data or when the
        /// scrip's precision is not set.
        /// </summary>
        private static double GetPriceDivisor(ScripData scrip)
        {
            if (scrip == null)
                return 100;
            double divisor = (double)scrip.PricePrecision * (scrip.Multiplier > 0 ? scrip.Multiplier : 1);
            return divisor > 0 ? divisor : 100;
        }

        /// <summary>
        /// 12345 with a scrip of PricePrecision 100 and Multiplier 1 gives 123.45.
        /// </summary>
        public static double ConvertPaisaToRupees(long paisa, ScripData scrip)
        {
            return paisa / GetPriceDivisor(scrip);
        }

        /// <summary>
        /// The price as text for a fixed divisor, with as many decimals as the divisor has zeros
        /// (12345 over 100 gives "123.45"); a divisor of 0 or less counts as 100.
        /// </summary>
        public static string ConvertPaisaToRupees(long paisa, double divisor)
        {
            if (divisor <= 0)
                divisor = 100;
            int decimals = Math.Max(0, (int)Math.Round(Math.Log10(divisor)));
            return (paisa / divisor).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With the scrip's fields given one by one: the divisor is 10^preciPoints × multiplier.
        /// The price multiplier scales values (price × quantity), not prices, so it does not enter
        /// here.
        /// </summary>
        public static double ConvertPaisaToRupees(long paisa, int preciPoints, int multiplier, double priceMultiplier)
        {
            double divisor = Math.Pow(10, preciPoints > 0 ? preciPoints : 2) * (multiplier > 0 ? multiplier : 1);
            return paisa / divisor;
        }

        /// <summary>
        /// The default divisor of 100.
        /// </summary>
        public static double dConvertPaisaToRupees(long paisa)
        {
            return paisa / 100d;
        }

        /// <summary>
        /// The reverse of ConvertPaisaToRupees, rounded to the nearest whole unit (123.45 gives
        /// 12345 at precision 100), so a price that came through double arithmetic does not lose
        /// a unit.
        /// </summary>
        public static long ConvertRupeesToPaisa(double rupees, ScripData scrip)
        {
            return (long)Math.Round(rupees * GetPriceDivisor(scrip), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to iPreci decimals (half away from zero); NaN, infinity or a precision outside
        /// 0-15 give the value unrounded.
        /// </summary>
        public static double GetInPreci(double value, int iPreci = 2)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || iPreci < 0 || iPreci > 15)
                return value;
            return Math.Round(value, iPreci, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Puts a price on the scrip's tick: a buy price goes down to the tick at or below it, a
        /// sell price up to the tick at or above it, so a limit never passes the given price on
        /// the wrong side. Without a tick size the price comes back unchanged.
        /// </summary>
        public static double RoundOffToTickSize(double price, ScripData scrip, bool isBuy)
        {
            if (scrip == null || scrip.TickSize <= 0)
                return price;
            int preci = scrip.PreciPoints > 0 ? scrip.PreciPoints : 2;
            decimal tick = (decimal)scrip.TickSize;
            decimal ticks = (decimal)price / tick;
            ticks = isBuy ? Math.Floor(ticks) : Math.Ceiling(ticks);
            return GetInPreci((double)(ticks * tick), preci);
        }

        #endregion

        #region Quantities

        /// <summary>
        /// The quantity the screens show for a server quantity: lots (whole lots, remainder
        /// dropped) on an exchange logged in lots, otherwise the quantity itself.
        /// </summary>
        public static long GetDisplayQty(long qty, ScripData scrip)
        {
            if (scrip != null && scrip.LotSize > 0 && ExchangePref.IsExchLoggedInLots(scrip.Exchange))
                return qty / scrip.LotSize;
            return qty;
        }

        /// <summary>
        /// The server quantity for what the user entered: lots × lot size on an exchange logged in
        /// lots (3 lots of 50 give 150), otherwise the quantity itself.
        /// </summary>
        public static long GetActualQty(long displayQty, ScripData scrip)
        {
            if (scrip != null && scrip.LotSize > 0 && ExchangePref.IsExchLoggedInLots(scrip.Exchange))
                return displayQty * scrip.LotSize;
            return displayQty;
        }

        /// <summary>
        /// Brings a quantity in units down to a whole number of lots (130 with lot size 50 gives
        /// 100). On an exchange logged in lots the quantity already counts lots and is left alone.
        /// </summary>
        public static void RoundOffToLotSize(ref long qty, ScripData scrip)
        {
            if (scrip == null || scrip.LotSize <= 1 || ExchangePref.IsExchLoggedInLots(scrip.Exchange))
                return;
            qty -= qty % scrip.LotSize;
        }

        #endregion

        #region Times

        /// <summary>
        /// Unix seconds of a time; an unspecified or local time counts as local.
        /// </summary>
        public static long GetUnixTime(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Unspecified)
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);
            return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
        }

        /// <summary>
        /// Local date and time of Unix seconds as "dd-MM-yyyy HH:mm:ss"; 0 or less gives naText.
        /// </summary>
        public static string GetDateAndTimeFromUnixTime(long unixSeconds, string naText = "")
        {
            return GetDateAndTimeFromUnixTime(unixSeconds, DefDateTimeFormat, naText);
        }

        /// <summary>
        /// As above with a format of its own; an empty format is the default one. A value out of
        /// the date range gives naText too.
        /// </summary>
        public static string GetDateAndTimeFromUnixTime(long unixSeconds, string format, string naText)
        {
            if (unixSeconds <= 0)
                return naText ?? string.Empty;
            try
            {
                DateTime local = DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime;
                return local.ToString(string.IsNullOrEmpty(format) ? DefDateTimeFormat : format, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                return naText ?? string.Empty;
            }
        }

        /// <summary>
        /// The server's timestamps are unsigned; as above.
        /// </summary>
        public static string GetDateAndTimeFromUnixTime(ulong unixSeconds, string format, string naText)
        {
            if (unixSeconds > long.MaxValue)
                return naText ?? string.Empty;
            return GetDateAndTimeFromUnixTime((long)unixSeconds, format, naText);
        }

        #endregion

        #region Plain values

        public static long GetLongValue(object value)
        {
            if (value == null)
                return 0;
            if (long.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long result))
                return result;
            // "12.0" and the like: the whole part.
            if (double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                && d >= long.MinValue && d <= long.MaxValue)
                return (long)d;
            return 0;
        }

        public static ulong GetULongValue(object value)
        {
            if (value != null && ulong.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ulong result))
                return result;
            return 0;
        }

        public static int GetIntValue(object value)
        {
            if (value != null && int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result))
                return result;
            return 0;
        }

        public static double GetDoubleValue(object value)
        {
            if (value != null && double.TryParse(value.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double result))
                return result;
            return 0;
        }

        /// <summary>
        /// "true"/"false" in any case, and "1"/"0"; anything else is false.
        /// </summary>
        public static bool GetBoolValue(object value)
        {
            if (value == null)
                return false;
            string text = value.ToString().Trim();
            if (bool.TryParse(text, out bool result))
                return result;
            return text == "1";
        }

        /// <summary>
        /// Digits of a text that may carry separators ("1,00,000" gives 100000); anything else
        /// gives 0.
        /// </summary>
        public static long ConvertStringToLong(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            if (long.TryParse(text.Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out long result))
                return result;
            return GetLongValue(text.Replace(",", string.Empty).Trim());
        }

        /// <summary>
        /// The first match of pattern in text, or defaultValue when there is none or the pattern
        /// is bad.
        /// </summary>
        public static string SafeParse_RegularExp(string text, string pattern, string defaultValue)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
                return defaultValue;
            try
            {
                Match match = Regex.Match(text, pattern);
                return match.Success ? match.Value : defaultValue;
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A stored row height: "*" and "2*" are star sizes, "Auto" is auto, a number is pixels;
        /// anything else is one star.
        /// </summary>
        public static GridLength GetGridLength(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return new GridLength(1, GridUnitType.Star);
            text = text.Trim();
            if (string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
                return GridLength.Auto;
            if (text.EndsWith("*"))
            {
                string factor = text.Substring(0, text.Length - 1);
                double star = factor.Length == 0 ? 1 : GetDoubleValue(factor);
                return new GridLength(star > 0 ? star : 1, GridUnitType.Star);
            }
            double pixels = GetDoubleValue(text);
            return pixels > 0 ? new GridLength(pixels) : new GridLength(1, GridUnitType.Star);
        }

        #endregion

        #region Order fields

        /// <summary>
        /// "B" is BUY and "S" is SELL; any other code comes back as it is.
        /// </summary>
        public static string GetUITransType(string transType)
        {
            if (transType == "B")
                return "BUY";
            if (transType == "S")
                return "SELL";
            return transType ?? string.Empty;
        }

        /// <summary>
        /// The state whose description (or name) is the given status text, ignoring case;
        /// eINVALID when none is.
        /// </summary>
        public static ApiConstants.OrderStatus ConvertStringtoOrderState(string uiStatus)
        {
            if (!string.IsNullOrEmpty(uiStatus))
            {
                foreach (ApiConstants.OrderStatus state in Enum.GetValues(typeof(ApiConstants.OrderStatus)))
                {
                    if (string.Equals(ApiConstants.GetPluginDescription(state), uiStatus, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(state.ToString(), uiStatus, StringComparison.OrdinalIgnoreCase))
                        return state;
                }
            }
            return ApiConstants.OrderStatus.eINVALID;
        }

        #endregion
    }
}
