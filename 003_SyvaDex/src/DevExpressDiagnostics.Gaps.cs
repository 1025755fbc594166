using System.Diagnostics;
using MilaBex;

namespace SyvaDex
{
    public static partial class DevExpressDiagnostics
    {
        /// <summary>
        /// Writes the memory figures of the process (working set, private bytes, managed heap and
        /// collections) to the log.
        /// </summary>
        public static void UFT_ShowMemStats()
        {
            using var process = Process.GetCurrentProcess();
            string stats = $"Memory: working set {process.WorkingSet64 / (1024 * 1024)} MB, private {process.PrivateMemorySize64 / (1024 * 1024)} MB, " +
                $"managed {System.GC.GetTotalMemory(false) / (1024 * 1024)} MB, GC {System.GC.CollectionCount(0)}/{System.GC.CollectionCount(1)}/{System.GC.CollectionCount(2)}";
            UFT_Helper.ShowLogMessage(stats, string.Empty, NorenConstants.LogMsgType.Info);
        }
    }
}
