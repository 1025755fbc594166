using System;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace Utility
{
    /// <summary>
    /// Common used function thrown higher up in the call stack by smaller
    /// libraries which might not have access to this, so be careful when you
    /// throw anything in here - it must not reference anything that is 
    /// unaware of this. For example its not OK to throw Core.Log, as the
    /// low level libraries doesnt know about it.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Just like Console.WriteLine, except wrapped in one place, so its
        /// easy to replace the implementation and any side effects. Its OK to
        /// call this from low level libraries, so be careful that whatever is
        /// refernced in here is within their knowledge.
        /// </summary>
        public static void Log(Object value)
        {
            // Writes to standard output only, so nothing is recorded when the process has no
            // attached console.
            Console.WriteLine(value);
        }

        /// <summary>
        /// Just like Console.WriteLine, but gives some indicator of
        /// whether its an expected or unexpected one for logging purposes
        /// </summary>
        public static void Log(Exception exception, bool expected = true)
        {
            // The label only tags the line; both paths write the same way. A null exception throws
            // here.
            Console.WriteLine("[" + (expected ? "EXPECTED" : "UNEXPECTED") + "] " + exception.ToString() + ": " + exception.Message);
        }
    }
}
