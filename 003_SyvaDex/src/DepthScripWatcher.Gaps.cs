using System.Collections.Generic;
using System.Linq;
using MilaBex;

namespace SyvaDex
{
    public static partial class DepthScripWatcher
    {
        private static System.Timers.Timer subscriptionLogTimer;
        private static List<string> subscriptionLogSources = new List<string>();
        private static int subscriptionLogLeft;

        /// <summary>
        /// The debug console's "\list" command: once a second, for the given number of rounds, the
        /// depth subscriptions (key and number of watching windows) are written to the log under
        /// each source name asked for. A new call replaces the running one.
        /// </summary>
        public static void SetMarketDepthSubscriptionLog(List<string> sources, int iterations)
        {
            StopMarketDepthSubscriptionLog();
            if (sources == null || sources.Count == 0 || iterations <= 0)
                return;
            subscriptionLogSources = new List<string>(sources);
            subscriptionLogLeft = iterations;
            subscriptionLogTimer = new System.Timers.Timer(1000);
            subscriptionLogTimer.Elapsed += (s, e) => LogDepthSubscriptions();
            subscriptionLogTimer.Start();
        }

        /// <summary>
        /// The debug console's "\list_stop" command: the running subscription log ends.
        /// </summary>
        public static void StopMarketDepthSubscriptionLog()
        {
            subscriptionLogTimer?.Stop();
            subscriptionLogTimer?.Dispose();
            subscriptionLogTimer = null;
            subscriptionLogLeft = 0;
        }

        private static void LogDepthSubscriptions()
        {
            if (subscriptionLogLeft <= 0)
            {
                StopMarketDepthSubscriptionLog();
                return;
            }
            subscriptionLogLeft--;
            string watched = string.Join(", ", _Depthwatchers.ToList().Select(w => w.Key + "(" + w.Value.Count + ")"));
            foreach (string source in subscriptionLogSources)
            {
                UFT_Helper.ShowLogMessage(source + " depth subscriptions: " + watched, string.Empty, NorenConstants.LogMsgType.Info);
            }
        }
    }
}
