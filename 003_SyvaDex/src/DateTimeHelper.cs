/*
 * Rounds the current local time down to the start of a chart interval, and turns interval units
 * into TimeSpans. GetIntervalSpan multiplies the interval's multiplier by a count and passes the
 * product to GetTimeSpan. GetIntervalStart reads DateTime.Now on every call, so two calls can fall
 * in different intervals.
 */
using System;
using DevExpress.Xpf.Charts;

namespace SyvaDex
{
    public static class DateTimeHelper
    {
        public static TimeSpan GetIntervalSpan(ChartIntervalItem interval, int count)
        {
            return GetTimeSpan(interval.MeasureUnit, interval.MeasureUnitMultiplier * count);
        }

        public static DateTime GetIntervalStart(ChartIntervalItem interval)
        {
            DateTime now = DateTime.Now;
            switch (interval.MeasureUnit)
            {
                case DateTimeMeasureUnit.Second:
                    {
                        DateTime withoutMillis = now.AddMilliseconds(-now.Millisecond);
                        // Unary minus binds before %, so at second 47 with multiplier 15 this adds
                        // -47 % 15 = -2 seconds, giving :45.
                        return withoutMillis.AddSeconds(-withoutMillis.Second % interval.MeasureUnitMultiplier);
                    }
                case DateTimeMeasureUnit.Minute:
                    {
                        DateTime start = now.Date;
                        start = start.AddHours(now.Hour);
                        // Example: at 10:37 with multiplier 15 this is 10:00 plus 37 - 7 = 30
                        // minutes, so 10:30.
                        return start.AddMinutes(now.Minute - now.Minute % interval.MeasureUnitMultiplier);
                    }
                case DateTimeMeasureUnit.Hour:
                    // Example: hour 14 with multiplier 6 gives 14 - 2 = 12:00.
                    return now.Date.AddHours(now.Hour - now.Hour % interval.MeasureUnitMultiplier);
                case DateTimeMeasureUnit.Day:
                    return now.Date;
                case DateTimeMeasureUnit.Week:
                    // Weeks start on Monday: Wednesday (3) gives -(7 + 2) % 7 = -2 days, Monday
                    // gives 0, and Sunday (0) gives -6, back to the previous Monday.
                    return now.Date.AddDays(-(7 + ((int)now.DayOfWeek - 1)) % 7);
                case DateTimeMeasureUnit.Month:
                    return new DateTime(now.Year, now.Month, 1);
                default:
                    // Any other unit returns the current time without rounding.
                    return DateTime.Now;
            }
        }

        public static TimeSpan GetTimeSpan(DateTimeMeasureUnit unit, int count)
        {
            switch (unit)
            {
                case DateTimeMeasureUnit.Second:
                    return TimeSpan.FromSeconds(count);
                case DateTimeMeasureUnit.Minute:
                    return TimeSpan.FromMinutes(count);
                case DateTimeMeasureUnit.Hour:
                    return TimeSpan.FromHours(count);
                case DateTimeMeasureUnit.Day:
                    return TimeSpan.FromDays(count);
                case DateTimeMeasureUnit.Week:
                    return TimeSpan.FromDays(count * 7);
                case DateTimeMeasureUnit.Month:
                    // A month is counted as a flat 30 days, so spans of several months drift from
                    // calendar months.
                    return TimeSpan.FromDays(count * 30);
                default:
                    return TimeSpan.Zero;
            }
        }
    }
}
