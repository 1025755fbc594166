using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using ProtoBuf;

namespace SyreVex
{
    /// <summary>
    /// Helpers around server replies and the shell.
    /// </summary>
    public static class ApiUtils
    {
        private static long lastLid;

        /// <summary>
        /// Opens a file, folder or URL with the program the system assigns to it. Returns false,
        /// and reports the error, when it cannot be started.
        /// </summary>
        public static bool Safe_StartProcess(string target)
        {
            if (string.IsNullOrWhiteSpace(target))
                return false;
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                NorenControlsStore.UFT_Actions?.NPlugShow_DebugMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the status of an error reply: its first byte is the code (a space or '0' is
        /// success) and the message is the first text in double quotes, or else the standard text
        /// of the code. Returns true for success. Otherwise the message is logged under source and,
        /// with show, shown, with the code in front when showCode; "no data" is not shown.
        /// </summary>
        public static bool RespErrCodeHandler(byte[] payload, bool show, bool showCode, string source)
        {
            if (payload == null || payload.Length == 0)
                return true;
            char code = (char)payload[0];
            if (code == ' ' || code == '0')
                return true;

            string message = GetQuotedText(payload);
            if (string.IsNullOrWhiteSpace(message))
                message = GetCodeText(code);
            if (string.IsNullOrWhiteSpace(message) || message == "no data")
                return false;

            string text = showCode ? code + ": " + message : message;
            NorenControlsStore.UFT_Actions?.AddLog(source, text, ApiConstants.LogMsgType.ERROR);
            if (show)
                NorenControlsStore.UFT_Actions?.ShowMessageBox(null, "Error", text, ApiConstants.IconType.Error);
            return false;
        }

        private static string GetQuotedText(byte[] payload)
        {
            int start = Array.IndexOf(payload, (byte)'"');
            if (start < 0)
                return null;
            int end = Array.IndexOf(payload, (byte)'"', start + 1);
            if (end < 0)
                end = payload.Length;
            return System.Text.Encoding.ASCII.GetString(payload, start + 1, end - start - 1);
        }

        private static string GetCodeText(char code)
        {
            switch (code)
            {
                case '1': return "Process Down";
                case '2': return "Invalid Input";
                case '3': return "Proto Serialize error";
                case '4': return "Misc error";
                case '6': return "Price not found";
                case '7': return "Risk Manager is Down";
                case '8': return "RED is under Reconcilation";
                default: return null;
            }
        }

        public static byte[] ProtoSerialize<T>(T message)
        {
            if (message == null)
                return null;
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A new local id: the current time in ticks, raised past the last one given, so ids
        /// within this process are unique and increasing.
        /// </summary>
        public static ulong GenerateNewLID_ULONG()
        {
            long now = DateTime.UtcNow.Ticks;
            long last;
            long next;
            do
            {
                last = Interlocked.Read(ref lastLid);
                next = now > last ? now : last + 1;
            }
            while (Interlocked.CompareExchange(ref lastLid, next, last) != last);
            return (ulong)next;
        }

        /// <summary>
        /// The export file name for a grid: the title of its window (or its name when it has
        /// none), without characters a file name cannot hold.
        /// </summary>
        public static string GetDefExpoFileName(DependencyObject control)
        {
            string name = null;
            if (control != null)
            {
                Window window = Window.GetWindow(control);
                name = window?.Title;
                if (string.IsNullOrWhiteSpace(name) && control is FrameworkElement element)
                    name = element.Name;
            }
            if (string.IsNullOrWhiteSpace(name))
                name = "Export";
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c.ToString(), string.Empty);
            return name.Trim();
        }
    }
}
