/*
 * Converts chart intervals into time spans and interval start times, and raises an event when the
 * wall clock reaches an interval boundary. DateTimeHelper keeps no state: ConvertInterval scales
 * an interval by a count, and GetInterval turns a unit and multiplier into a TimeSpan.
 * IntervalTimer polls the clock each second and fires OnTickChanged on ticks that hit a boundary.
 * SetInterval both starts it and supplies the interval each tick checks against.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Charts;

namespace SolriLia
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Multiplies before converting: 5 Mins with a count of 180 gives GetInterval(Minute, 900),
        /// which is 15 hours.
        /// </summary>
        public static TimeSpan ConvertInterval(ChartIntervalItem interval, int intervalsCount)
        {
            return GetInterval(interval.MeasureUnit, interval.MeasureUnitMultiplier * intervalsCount);
        }

        /// <summary>
        /// Floors the current local time to the start of the running interval. Example: 10:47:23
        /// with 5 Mins gives 10:45:00, and 14:20 with 4 Hrs gives 12:00. Day returns midnight and
        /// Month the first of the month, and multipliers are ignored for Day, Week and Month.
        /// </summary>
        public static DateTime GetInitialDate(ChartIntervalItem interval)
        {
            DateTime now = DateTime.Now;
            switch (interval.MeasureUnit)
            {
                case DateTimeMeasureUnit.Second:
                    // Milliseconds are dropped first so that the result falls on a whole second.
                    DateTime secondTime = now.AddMilliseconds(-now.Millisecond);
                    return secondTime.AddSeconds(-(secondTime.Second % interval.MeasureUnitMultiplier));
                case DateTimeMeasureUnit.Minute:
                    DateTime minuteTime = now.Date; minuteTime = minuteTime.AddHours(now.Hour);
                    return minuteTime.AddMinutes(now.Minute - (now.Minute % interval.MeasureUnitMultiplier));
                case DateTimeMeasureUnit.Hour:
                    DateTime hourTime = now.Date; hourTime=hourTime.AddHours(now.Hour - (now.Hour % interval.MeasureUnitMultiplier));
                    return hourTime;
                case DateTimeMeasureUnit.Day:
                    return now.Date;
                case DateTimeMeasureUnit.Week:
                    DateTime weekTime = now.Date;
                    // Steps back to Monday. The unary minus applies before %, and C# keeps the
                    // sign, so Wednesday (3) gives -9 % 7 = -2 and Sunday (0) gives -6.
                    return weekTime.AddDays(-(7 + (int)now.DayOfWeek - 1) % 7);
                case DateTimeMeasureUnit.Month:
                    return new DateTime(now.Year, now.Month, 1);
                // Any other unit returns the current time unfloored.
                default:
                    return DateTime.Now;
            }
        }
        public static TimeSpan GetInterval(DateTimeMeasureUnit measureUnit, int multiplier)
        {
            switch (measureUnit)
            {
                case DateTimeMeasureUnit.Second:
                    return TimeSpan.FromSeconds(multiplier);
                case DateTimeMeasureUnit.Minute:
                    return TimeSpan.FromMinutes(multiplier);
                case DateTimeMeasureUnit.Hour:
                    return TimeSpan.FromHours(multiplier);
                case DateTimeMeasureUnit.Day:
                    return TimeSpan.FromDays(multiplier);
                case DateTimeMeasureUnit.Week:
                    return TimeSpan.FromDays(multiplier * 7);
                case DateTimeMeasureUnit.Month:
                    // A month is counted as 30 days, so Month spans are approximate.
                    return TimeSpan.FromDays(multiplier * 30);
                default:
                    // Units not listed give a zero span.
                    return TimeSpan.Zero;
            }
        }      
    }
    public class IntervalTimer
    {
        /// <summary>
        /// Ticks every second on the dispatcher of the thread that created it.
        /// </summary>
        readonly System.Windows.Threading.DispatcherTimer timer;
        ChartIntervalItem currentInterval;

        EventHandler onTickChanged;
        /// <summary>
        /// Subscriptions are combined in a compare-exchange loop. If another thread changed the
        /// delegate between the read and the swap, the loop retries with the new value, so no
        /// handler is lost and no lock is taken.
        /// </summary>
        public event EventHandler OnTickChanged
        {
            add
            {
                EventHandler handler = onTickChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;

                    handler = System.Threading.Interlocked.CompareExchange(
                        location1: ref onTickChanged,
                        value: (EventHandler)Delegate.Combine(a: assumed, b: value),
                        comparand: assumed);

                } while (handler != assumed);
            }
            remove
            {
                EventHandler handler = onTickChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    handler = System.Threading.Interlocked.CompareExchange(
                        location1: ref onTickChanged,
                        value: (EventHandler)Delegate.Remove(source: assumed, value: value),
                        comparand: assumed);
                } while (handler != assumed);
            }
        }
        public IntervalTimer()
        {
            this.timer = new System.Windows.Threading.DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(1); 
            this.timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Calls subscribers only on ticks that hit a boundary; with no subscribers it does
        /// nothing.
        /// </summary>
        void OnTimerTick(object sender, EventArgs e)
        {
            if (CheckInterval() && onTickChanged != null)
               onTickChanged(sender, e);
        }
        /// <summary>
        /// Matches the current clock time against the interval. Minute with multiplier 5 is true
        /// for any tick at second 0 of 10:45, 10:50 and so on, while Second is true on every tick
        /// whose second is a multiple. Week ignores the multiplier and matches Monday midnight.
        /// Month matches midnight on day 1 of months divisible by the multiplier.
        /// </summary>
        bool CheckInterval()
        {
            DateTime now = DateTime.Now;
            switch (currentInterval.MeasureUnit)
            {
                case DateTimeMeasureUnit.Second:
                    if (now.Second % currentInterval.MeasureUnitMultiplier == 0)
                        return true;
                    break;
                case DateTimeMeasureUnit.Minute:
                    if (now.Minute % currentInterval.MeasureUnitMultiplier == 0 && now.Second == 0)
                        return true;
                    break;
                case DateTimeMeasureUnit.Hour:
                    if (now.Hour % currentInterval.MeasureUnitMultiplier == 0 && now.Second == 0 && now.Minute == 0)
                        return true;
                    break;
                case DateTimeMeasureUnit.Day:
                    if (now.Day % currentInterval.MeasureUnitMultiplier == 0 && now.Second == 0 && now.Minute == 0 && now.Hour == 0)
                        return true;
                    break;
                case DateTimeMeasureUnit.Week:
                    if (now.DayOfWeek == DayOfWeek.Monday && now.Second == 0 && now.Minute == 0 && now.Hour == 0)
                        return true;
                    break;
                case DateTimeMeasureUnit.Month:
                    if (now.Month % currentInterval.MeasureUnitMultiplier == 0 && now.Second == 0 && now.Minute == 0 && now.Hour == 0 && now.Day == 1)
                        return true;
                    break;
            }
            return false;
        }
        /// <summary>
        /// Sets the interval that CheckInterval reads and starts the timer on the first call; later
        /// calls only switch the interval. The timer never starts before an interval is set, so
        /// CheckInterval never sees it unset.
        /// </summary>
        public void SetInterval(ChartIntervalItem interval)
        {
            currentInterval = interval;
            if (!timer.IsEnabled)
                timer.Start();
        }
    }
}
