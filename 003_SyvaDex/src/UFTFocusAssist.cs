using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Keeps track of the windows the user keeps at hand: the main window's docked documents and the
    /// pinned floating windows (snap quotes ...), and a short log of what was opened and closed, which
    /// the crash report carries.
    /// </summary>
    internal static class UFTFocusAssist
    {
        private const int MaxLogLines = 200;

        private static readonly object _sync = new object();
        private static readonly List<Window> _pinnedWindows = new List<Window>();
        private static readonly Queue<string> _invokeLog = new Queue<string>();
        private static ObservableCollection<UFT_DockWindow> _documents;

        /// <summary>
        /// Starts following the main window's documents (docked windows coming and going are logged).
        /// </summary>
        public static void Initialize(ObservableCollection<UFT_DockWindow> documentList)
        {
            if (_documents != null)
            {
                _documents.CollectionChanged -= OnDocumentsChanged;
            }
            _documents = documentList;
            if (_documents != null)
            {
                _documents.CollectionChanged += OnDocumentsChanged;
            }
            Log("init", documentList?.Count.ToString() ?? "0");
        }

        /// <summary>
        /// Adds a window to the pinned list (bAdd) or takes it off; bIsNew marks a window just opened.
        /// </summary>
        public static void AddRemoveFromList(bool bAdd, Window window, bool bIsNew)
        {
            if (window == null)
            {
                return;
            }
            lock (_sync)
            {
                _pinnedWindows.Remove(window);
                if (bAdd)
                {
                    _pinnedWindows.Add(window);
                }
            }
            Log(bAdd ? (bIsNew ? "pin-new" : "pin") : "unpin", window.GetType().Name + " " + window.Title);
        }

        /// <summary>
        /// Notes that the window of that key was closed.
        /// </summary>
        public static void RemoveFrmInvokeList(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                Log("close", key);
            }
        }

        /// <summary>
        /// The pinned windows and the latest window events, one per line.
        /// </summary>
        public static string GetWinInvokeLog()
        {
            lock (_sync)
            {
                return "pinned: " + string.Join(", ", _pinnedWindows.Select(w => w.GetType().Name)) + Environment.NewLine
                    + string.Join(Environment.NewLine, _invokeLog);
            }
        }

        private static void OnDocumentsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    Log("dock", item?.GetType().Name);
                }
            }
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    Log("undock", item?.GetType().Name);
                }
            }
        }

        private static void Log(string what, string detail)
        {
            lock (_sync)
            {
                _invokeLog.Enqueue(DateTime.Now.ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " " + what + " " + detail);
                while (_invokeLog.Count > MaxLogLines)
                {
                    _invokeLog.Dequeue();
                }
            }
        }
    }
}
