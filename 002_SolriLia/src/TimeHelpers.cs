using System;
internal static partial class TimeHelpers
{
    /// <summary>
    /// Kind is Unspecified, so no conversion is applied when it is combined with other times.
    /// </summary>
    public static readonly global::System.DateTime UnixEpoch = new global::System.DateTime(1970, 1, 1, 0, 0, 0, global::System.DateTimeKind.Unspecified);
    /// <summary>
    /// Throws at type initialisation if the id returned by StringDecoder.aw is not a known system
    /// time zone.
    /// </summary>
    public static global::System.TimeZoneInfo MarketTimeZone = global::System.TimeZoneInfo.FindSystemTimeZoneById(global::StringDecoder.aw(1602506525));
    /// <summary>
    /// Unix seconds as a date in the market's time zone (Kind Unspecified).
    /// </summary>
    public static global::System.DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        return global::System.TimeZoneInfo.ConvertTimeFromUtc(UnixEpoch.AddSeconds(unixTimeStamp), MarketTimeZone);
    }
    /// <summary>
    /// The Unix seconds of a date: a UTC date when isUtc is set, otherwise a date in the market's
    /// time zone, as UnixTimeStampToDateTime gives it.
    /// </summary>
    public static long DateTimeToUnixTimeStamp(global::System.DateTime dateTime, bool isUtc)
    {
        global::System.DateTime utc = isUtc ? dateTime : global::System.TimeZoneInfo.ConvertTimeToUtc(global::System.DateTime.SpecifyKind(dateTime, global::System.DateTimeKind.Unspecified), MarketTimeZone);
        return (long)(utc - UnixEpoch).TotalSeconds;
    }
    /// <summary>
    /// Unix seconds as a date in the market's time zone (see UnixTimeStampToDateTime).
    /// </summary>
    public static global::System.DateTime MyToDateTime(this long unixTimeStamp)
    {
        return UnixTimeStampToDateTime(unixTimeStamp);
    }
}
