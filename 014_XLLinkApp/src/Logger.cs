/*
 * Writes debug lines to the console with a timestamp, plus the calling member and source line that
 * the compiler fills in.
 */
using System;
using System.Runtime.CompilerServices;

namespace XLLinkApp
{
    public static class Logger
    {
        public static void Debug(string message, [CallerMemberName] string origin = "", [CallerLineNumber] int lineNumber = 0)
        {
            string currDateTime = DateTimeOffset.Now.ToString("yyyy-MM-dd hh:mm:ss");
            Console.WriteLine($"{currDateTime} : {message} [{origin}() > Line {lineNumber}]");
        }

        /// <summary>
        /// Passes its own caller info on, so the log names the real caller and not this overload.
        /// </summary>
        public static void Debug(System.Exception ex, [CallerMemberName] string origin = "", [CallerLineNumber] int lineNumber = 0)
        {
            Debug(ex.ToString(), origin, lineNumber);
        }
    }
}
