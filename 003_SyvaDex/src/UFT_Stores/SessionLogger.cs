/*
 * Writes log entries to a file on a background task. Callers add entries with Enqueue, and a
 * single consumer started by SetFilePath drains a bounded queue, writing one delimited line per
 * entry. Dispose completes the queue so the consumer flushes and exits.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace SyvaDex.UFT_Stores
{
    public sealed class SessionLogger : IDisposable
    {
        private string _filePath;
        private Task _task;
        private volatile bool _enabled;
        private volatile bool _disposed;
        private readonly int FLUSH_EVERY_N = 300;
        /// <summary>
        /// The queue holds at most 100,000 items, and because Enqueue uses TryAdd, entries are
        /// dropped rather than blocking once it is full.
        /// </summary>
        private readonly BlockingCollection<LogItem> _queue = new(new ConcurrentQueue<LogItem>(), 100_000);

        public SessionLogger() { }

        public void SetFilePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            _filePath = path;
            _task = Task.Run(Run);
        }

        public void Enqueue(LogItem item)
        {
            if (item == null || _disposed) return;
            _queue.TryAdd(item);
        }

        private void Run()
        {
            try
            {
                using var fs = new FileStream(_filePath, FileMode.Append, FileAccess.Write, FileShare.Read, 64 * 1024, useAsync: true);
                using var sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
                int count = 0;
                foreach (var item in _queue.GetConsumingEnumerable())
                {
                    string line = $"{item.LogTime}{n.cor(-184293618)}{item.BrokerName}{n.cor(-184293618)}{item.LogMsg}";
                    count++;
                    sw.WriteLine(line);
                    // Until Enable is called, lines are flushed in batches of 300; after that,
                    // every line is flushed as soon as it is written.
                    if (_enabled || count >= FLUSH_EVERY_N)
                    {
                        sw.Flush();
                        count = 0;
                    }
                }
                sw.Flush();
            }
            catch { }
        }

        public void Enable()
        {
            _enabled = true;
        }
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _queue.CompleteAdding();
            // Waits up to 3 seconds for the consumer to write the remaining entries before the
            // queue is disposed.
            _task?.Wait(3000);
            _queue.Dispose();
            return;
        }
    }
}
