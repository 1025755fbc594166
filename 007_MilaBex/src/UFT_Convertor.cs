using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

using ProtoBuf;
using SyreVex;

namespace MilaBex
{
    /// <summary>
    /// The protobuf coding of the messages, and the number, quantity, side and time helpers the
    /// terminal uses on what the servers send. Plain values and quantities follow SyreVex's
    /// GeneralConvertor, so the terminal and the plug-ins read a value the same way. Times from the
    /// servers are Unix seconds; the terminal shows them in Indian time.
    /// </summary>
    public static class UFT_Convertor
    {
        /// <summary>Side codes of the order messages.</summary>
        public const string OES_BUY = "B";
        public const string OES_SELL = "S";

        const string DateTimeFormat = "dd-MM-yyyy HH:mm:ss";
        const string DateFormat = "dd-MM-yyyy";
        const string TimeFormat = "HH:mm:ss";

        static readonly string[] ParseFormats =
        {
            "dd-MM-yyyy HH:mm:ss", "dd-MM-yyyy", "dd-MMM-yyyy HH:mm:ss", "dd-MMM-yyyy", "ddMMMyyyy",
            "yyyyMMdd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyyMMddHHmmss", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy",
        };

        /// <summary>Indian Standard Time (UTC+05:30).</summary>
        public static readonly TimeZoneInfo INDIAN_ZONE = FindIndianZone();

        static TimeZoneInfo FindIndianZone()
        {
            foreach (string id in new[] { "Asia/Kolkata", "India Standard Time" })
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(id);
                }
                catch (Exception ex) when (ex is TimeZoneNotFoundException || ex is InvalidTimeZoneException)
                {
                }
            }
            return TimeZoneInfo.CreateCustomTimeZone("IST", TimeSpan.FromMinutes(330), "India Standard Time", "IST");
        }

        #region Protobuf

        /// <summary>The message as protobuf bytes (by its own type, so a message held as IExtensible works too).</summary>
        public static byte[] ProtoSerialize<T>(T message)
        {
            if (message == null)
                return Array.Empty<byte>();
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The message as protobuf bytes behind their Base128 length, so that a reader of a stream of
        /// messages (Serializer.DeserializeWithLengthPrefix) can tell where each one ends.
        /// </summary>
        public static byte[] ProtoSerializeWithLengthPrefix<T>(T message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.SerializeWithLengthPrefix(stream, message, PrefixStyle.Base128);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The message in the bytes, or null (default) for null or undecodable bytes. With
        /// Compression, bytes that begin with the gzip header are unpacked first; others are read
        /// as they are.
        /// </summary>
        public static T ProtoDeSerializer<T>(this byte[] data, bool Compression = false)
        {
            if (data == null)
                return default(T);
            return ProtoDeSerializer<T>(data, 0, data.Length, Compression);
        }

        /// <summary>As above, for size bytes of data from offset (a received frame).</summary>
        public static T ProtoDeSerializer<T>(this byte[] data, int offset, int size, bool Compression = false)
        {
            if (data == null || offset < 0 || size < 0 || offset + size > data.Length)
                return default(T);
            try
            {
                if (Compression && size >= 2 && data[offset] == 0x1f && data[offset + 1] == 0x8b)
                {
                    using (GZipStream gzip = new GZipStream(new MemoryStream(data, offset, size), CompressionMode.Decompress))
                        return Serializer.Deserialize<T>(gzip);
                }
                return Serializer.Deserialize<T>(new ReadOnlyMemory<byte>(data, offset, size));
            }
            catch (Exception ex)
            {
                NorenUtils.AddToLog("Cannot decode " + typeof(T).Name + ": " + ex.Message, string.Empty, NorenConstants.LogMsgType.Error);
                return default(T);
            }
        }

        #endregion

        #region Plain values

        public static double GetDoubleValue(object value) => GeneralConvertor.GetDoubleValue(value);

        public static long GetLongValue(object value) => GeneralConvertor.GetLongValue(value);

        public static ulong GetULongValue(object value) => GeneralConvertor.GetULongValue(value);

        public static int GetIntValue(object value) => GeneralConvertor.GetIntValue(value);

        public static uint GetUIntValue(object value)
        {
            if (value != null && uint.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out uint result))
                return result;
            return 0;
        }

        public static bool GetBoolValue(object value) => GeneralConvertor.GetBoolValue(value);

        public static long ConvertStringToLong(string text) => GeneralConvertor.ConvertStringToLong(text);

        public static ulong ConvertStringToUlong(string text)
        {
            long value = GeneralConvertor.ConvertStringToLong(text);
            return value > 0 ? (ulong)value : GetULongValue(text);
        }

        /// <summary>The nearest whole number (half away from zero); NaN and out-of-range values give 0.</summary>
        public static long DblToLongValue(double value)
        {
            if (double.IsNaN(value) || value >= long.MaxValue || value <= long.MinValue)
                return 0;
            return (long)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public static double GetInPreci(double value, int iPreci = 2) => GeneralConvertor.GetInPreci(value, iPreci);

        /// <summary>
        /// A value counted in steps of the round step given as text ("0.0001"), in rupees,
        /// truncated (not rounded) to iPreci decimals; without a readable step it counts in 10^-iPreci.
        /// </summary>
        public static double GetInPreci_Trunc(long value, string roundStep, int iPreci)
        {
            int preci = iPreci < 0 || iPreci > 15 ? 2 : iPreci;
            double scale = Math.Pow(10, preci);
            double step = GeneralConvertor.GetDoubleValue(roundStep);
            double rupees = step > 0 ? value * step : value / scale;
            return Math.Truncate(Math.Round(rupees * scale, 6)) / scale;
        }

        /// <summary>The value rounded to iPreci decimals, as text with exactly that many decimals.</summary>
        public static string GetInPreci_Str(double value, int iPreci = 2)
        {
            int preci = iPreci < 0 || iPreci > 15 ? 2 : iPreci;
            return GetInPreci(value, preci).ToString("F" + preci, CultureInfo.InvariantCulture);
        }

        public static string GetDecimalPreci_Str(double value, int iPreci = 2)
        {
            return GetInPreci_Str(value, iPreci);
        }

        public static string GetDecimalPreci_Str(decimal value, int iPreci = 2)
        {
            int preci = iPreci < 0 || iPreci > 15 ? 2 : iPreci;
            return Math.Round(value, preci, MidpointRounding.AwayFromZero).ToString("F" + preci, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An entity id "TYPE|name" (or "TYPE:name") as { type, name }; an id without a separator
        /// gives { "", id }.
        /// </summary>
        public static string[] FormEntityTypeName(string entityId)
        {
            if (string.IsNullOrEmpty(entityId))
                return new[] { string.Empty, string.Empty };
            int sep = entityId.IndexOfAny(new[] { '|', ':' });
            if (sep < 0)
                return new[] { string.Empty, entityId };
            return new[] { entityId.Substring(0, sep), entityId.Substring(sep + 1) };
        }

        #endregion

        #region Quantities

        /// <summary>The quantity sent to the server for what the user entered (lots on an exchange traded in lots).</summary>
        public static long GetActualQty(long displayQty, ScripData scrip) => GeneralConvertor.GetActualQty(displayQty, scrip);

        public static long GetActualQty(string displayQty, ScripData scrip) => GetActualQty(GetLongValue(displayQty), scrip);

        /// <summary>The quantity shown for a server quantity.</summary>
        public static long GetDisplayQty(long qty, ScripData scrip) => GeneralConvertor.GetDisplayQty(qty, scrip);

        /// <summary>Whole lots in a server quantity (its lot size; 1 without scrip data).</summary>
        public static long GetQtyinLots(long qty, ScripData scrip)
        {
            long lotSize = scrip != null && scrip.LotSize > 0 ? scrip.LotSize : 1;
            return qty / lotSize;
        }

        /// <summary>A server quantity in the scrip's quantity unit (lots times its multiplier).</summary>
        public static long GetQtyinWts(long qty, ScripData scrip)
        {
            long multiplier = scrip != null && scrip.Multiplier > 0 ? scrip.Multiplier : 1;
            return GetQtyinLots(qty, scrip) * multiplier;
        }

        #endregion

        #region Sides

        /// <summary>"B"/"BUY" and "S"/"SELL" (any case) as the code the order messages carry.</summary>
        public static string GetLibTransType(string transType)
        {
            if (string.IsNullOrEmpty(transType))
                return string.Empty;
            string t = transType.Trim().ToUpperInvariant();
            if (t == OES_BUY || t == "BUY")
                return OES_BUY;
            if (t == OES_SELL || t == "SELL")
                return OES_SELL;
            return transType;
        }

        /// <summary>The side as the screens show it (BUY / SELL); exchange is not needed for these two.</summary>
        public static string GetUITransType(string transType, string exchange = "")
        {
            return GeneralConvertor.GetUITransType(GetLibTransType(transType));
        }

        /// <summary>True for a buy, given as the screen text (BUY) or, with bLibType, as either form.</summary>
        public static bool IsBuyTransaction(string transType, bool bLibType = false)
        {
            if (string.IsNullOrEmpty(transType))
                return false;
            string t = transType.Trim().ToUpperInvariant();
            return t == "BUY" || (bLibType && t == OES_BUY);
        }

        #endregion

        #region Times

        /// <summary>The UTC time of Unix seconds.</summary>
        public static DateTime FromUnixTime(long unixSeconds)
        {
            try
            {
                return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).UtcDateTime;
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        public static DateTime FromUnixTime(ulong unixSeconds) => FromUnixTime(unixSeconds > long.MaxValue ? 0 : (long)unixSeconds);

        /// <summary>Unix seconds as Indian time.</summary>
        public static DateTime GetDateTimeFromUnixTime(ulong unixSeconds)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(FromUnixTime(unixSeconds), INDIAN_ZONE);
        }

        /// <summary>"dd-MM-yyyy HH:mm:ss" in Indian time; 0 gives naText.</summary>
        public static string GetDateAndTimeFromUnixTime(ulong unixSeconds, string naText = "")
        {
            if (unixSeconds == 0 || unixSeconds > long.MaxValue)
                return naText ?? string.Empty;
            return GetDateTimeFromUnixTime(unixSeconds).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
        }

        public static string GetDateAndTimeFromUnixTime(long unixSeconds, string naText = "")
        {
            return unixSeconds <= 0 ? naText ?? string.Empty : GetDateAndTimeFromUnixTime((ulong)unixSeconds, naText);
        }

        /// <summary>Unix seconds as Indian time; 0 gives DateTime.MinValue (the text forms are GetDateAndTimeFromLongV).</summary>
        public static DateTime GetDateAndTimeFromLong(ulong unixSeconds, string naText = "")
        {
            return unixSeconds == 0 || unixSeconds > long.MaxValue ? DateTime.MinValue : GetDateTimeFromUnixTime(unixSeconds);
        }

        /// <summary>Unix seconds as Indian time; 0 (not set) gives null.</summary>
        public static DateTime? GetDateDateTime(ulong unixSeconds)
        {
            return unixSeconds == 0 || unixSeconds > long.MaxValue ? null : GetDateTimeFromUnixTime(unixSeconds);
        }

        public static DateTime? GetDateDateTime(long unixSeconds) => unixSeconds <= 0 ? null : GetDateDateTime((ulong)unixSeconds);

        /// <summary>True when the time (Unix seconds) lies more than days days back, or was never set (0).</summary>
        public static bool CompareDateTime(ulong unixSeconds, int days)
        {
            if (unixSeconds == 0 || unixSeconds > long.MaxValue)
                return true;
            return FromUnixTime(unixSeconds).AddDays(days) < DateTime.UtcNow;
        }

        public static string GetDateAndTimeFromLongV(ulong unixSeconds, string naText = "") => GetDateAndTimeFromUnixTime(unixSeconds, naText);

        public static string GetDateAndTimeFromLongV(long unixSeconds, string naText = "") => GetDateAndTimeFromUnixTime(unixSeconds, naText);

        /// <summary>"HH:mm:ss" in Indian time of Unix seconds (the exchange does not change it).</summary>
        public static string GetTimeFromUnixTime(ulong unixSeconds, string exchange = "")
        {
            if (unixSeconds == 0 || unixSeconds > long.MaxValue)
                return string.Empty;
            return GetDateTimeFromUnixTime(unixSeconds).ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>"dd-MM-yyyy" in Indian time of Unix seconds.</summary>
        public static string GetDate(ulong unixSeconds)
        {
            if (unixSeconds == 0 || unixSeconds > long.MaxValue)
                return string.Empty;
            return GetDateTimeFromUnixTime(unixSeconds).ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>Unix seconds of a time; an unspecified time counts as Indian time.</summary>
        public static long GetUnixTime(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Unspecified)
                dateTime = TimeZoneInfo.ConvertTimeToUtc(dateTime, INDIAN_ZONE);
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();
        }

        /// <summary>Unix seconds of a time that may be unset (0 when it is).</summary>
        public static long GetUnixTime(DateTime? dateTime)
        {
            return dateTime.HasValue ? GetUnixTime(dateTime.Value) : 0;
        }

        /// <summary>Unix seconds of a date/time text in Indian time; 0 when it cannot be read.</summary>
        public static long GetUnixTime(string dateTime)
        {
            DateTime? parsed = ParseDateTime(dateTime);
            return parsed.HasValue ? GetUnixTime(parsed.Value) : 0;
        }

        /// <summary>Unix seconds of today's date at the given "HH:mm:ss" (Indian time).</summary>
        public static ulong GetUnixTimeFrmTime(string time)
        {
            if (!TimeSpan.TryParse(time, CultureInfo.InvariantCulture, out TimeSpan span))
                return 0;
            DateTime today = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, INDIAN_ZONE).Date;
            return (ulong)Math.Max(0, GetUnixTime(DateTime.SpecifyKind(today + span, DateTimeKind.Unspecified)));
        }

        /// <summary>Unix seconds of today's market open, 09:15 Indian time (the start of the day's VWAP windows).</summary>
        public static ulong GetToday915IST() => GetUnixTimeFrmTime("09:15:00");

        public static long ConvertStringToLongDateTime(string dateTime) => GetUnixTime(dateTime);

        /// <summary>The date/time a text holds (the formats the servers and screens use); MinValue when none.</summary>
        public static DateTime ConvertStringToDateTime(string dateTime)
        {
            return ParseDateTime(dateTime) ?? DateTime.MinValue;
        }

        /// <summary>A date text in another format (upper-case month names stay as the format gives them); the text itself when it cannot be read.</summary>
        public static string GetFormattedDate(string date, string format)
        {
            DateTime? parsed = ParseDateTime(date);
            if (!parsed.HasValue)
                return date;
            return parsed.Value.ToString(string.IsNullOrEmpty(format) ? DateFormat : format, CultureInfo.InvariantCulture);
        }

        static DateTime? ParseDateTime(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            text = text.Trim();
            if (DateTime.TryParseExact(text, ParseFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime exact))
                return exact;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime any))
                return any;
            return null;
        }

        #endregion
    }
}
