/*
 * Process-wide static market time state: a time zone, two flags and the Unix epoch.
 */
using System;

internal class MarketClock
{
    public static TimeZoneInfo marketTimeZone = TimeZoneInfo.FindSystemTimeZoneById("MARKET_TIME_ZONE_ID");

    public static bool isReady = false;

    public static bool isStale = false;

    public static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
}
