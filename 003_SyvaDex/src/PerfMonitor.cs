/*
 * Keyed stopwatch timing written as Profiler log messages, active only while
 * UFTConfig.IsRequestResponceDetailsEnabled is true. PerfStart starts a stopwatch under a key.
 * PerfStop stops it, logs the elapsed time and removes the key. Blank keys are ignored, and
 * PerfStop for a key with no running stopwatch does nothing. All calls share one static
 * dictionary.
 */
namespace SyvaDex;

internal static class PerfMonitor
{
    private static Dictionary<string, Stopwatch> stackdict = new();
    public static void PerfStart(string key)
    {
        if (!UFTConfig.IsRequestResponceDetailsEnabled)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(key))
        {
            return;
        }

        // Starting a key that is already running logs its time so far and then restarts it from
        // zero.
        if (stackdict.ContainsKey(key))
        {
            var currentWatch = stackdict[key];
            currentWatch.Stop();
            var prestime = $"key : '{key}',\t{currentWatch.ElapsedMilliseconds.ToString($"#,##0")} millisecond(s)";
            UFT_Helper.ShowLogMessage($"{prestime}", String.Empty, MilaBex.NorenConstants.LogMsgType.Profiler);
            stackdict.Remove(key);
        }

        var starttime = Stopwatch.StartNew();
        stackdict.Add(key, starttime);
    }

    public static void PerfStop(string key)
    {
        if (!UFTConfig.IsRequestResponceDetailsEnabled)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(key))
        {
            return;
        }

        if (!stackdict.ContainsKey(key))
        {
            return;
        }

        var stopwatch = stackdict[key];
        stopwatch.Stop();

        // Output format grows with duration: under 1 s, milliseconds only; under 60 s, for example
        // 2345 ms becomes "2.3 seconds (2,345 milliseconds)".
        if (stopwatch.ElapsedMilliseconds < 1000L)
        {
            var log = $"key : '{key}',\t{stopwatch.ElapsedMilliseconds.ToString($"#,##0")} millisecond(s)";
            UFT_Helper.ShowLogMessage($"{log}", String.Empty, MilaBex.NorenConstants.LogMsgType.Profiler);
        }

        else if (stopwatch.ElapsedMilliseconds < 60000L)
        {
            var elapasedtime = stopwatch.ElapsedMilliseconds;
            var elapsedtimeInSec = stopwatch.ElapsedMilliseconds / 1000.00;

            var dignosis = $"{elapsedtimeInSec.ToString($"#,##0.0")} seconds ({elapasedtime.ToString($"#,##0")} milliseconds)";
            var log = $"key : '{key}',\t{dignosis}";
            UFT_Helper.ShowLogMessage($"{log}", String.Empty, MilaBex.NorenConstants.LogMsgType.Profiler);
        }

        else
        {
            var elapasedtime = stopwatch.ElapsedMilliseconds;
            var elapsedtimeInSec = stopwatch.ElapsedMilliseconds / 1000.00;

            var elapsedTime = TimeSpan.FromMilliseconds(elapasedtime);
            // Despite its name, hours holds whole minutes; the seconds left over are total seconds
            // minus minutes × 60. For example, 125500 ms gives 2 minutes 5.5 seconds.
            long hours = (long)elapsedTime.TotalMinutes;
            elapsedtimeInSec -= (hours * 60);
            var dignosis = $"{hours.ToString($"#,##0")} minutes {elapsedtimeInSec.ToString($"#,##0.0")} seconds ({elapasedtime.ToString($"#,##0")} milliseconds)";
            var log = $"key : '{key}',\t{dignosis}";
            UFT_Helper.ShowLogMessage($"{log}", String.Empty, MilaBex.NorenConstants.LogMsgType.Profiler);
        }

        // Removing the key lets the next PerfStart for it begin fresh, without logging.
        stackdict.Remove(key);
    }
}
