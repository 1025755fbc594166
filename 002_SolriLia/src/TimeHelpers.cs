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
}
