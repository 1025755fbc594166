/*
 * Writes timestamped "[Info]" lines to one shared log opened in append mode. SetFile must run
 * before any write, because the writer is null until then. Each line is flushed at once, and
 * Dispose closes the writer.
 */
using System;
using System.IO;

namespace ColumnProfileApp
{
    public static class LoggerHelper
    {
        public static StreamWriter _fileStream;
        public static void SetFile(string FilePath)
        {
            _fileStream = new StreamWriter(FilePath, true);
        }
        public static void AddLogToFile(string message)
        {
            DateTime currentDate = DateTime.Now;
            _fileStream.WriteLine(string.Format("[Info] {0} {1}", currentDate, message));
            _fileStream.Flush();
        }

        public static void Dispose()
        {
            _fileStream.Dispose();
        }
    }
}
