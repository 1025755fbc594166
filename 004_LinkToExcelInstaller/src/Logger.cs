/*
 * Appends lines stamped with the time only (24-hour clock plus AM/PM designator) to
 * Program.LogPath; any write failure, such as a missing folder, is silently dropped.
 */
using System;
using System.IO;

namespace LinkToExcelInstaller
{
    class Logger
    {
        public static void AddMessageToLog(string strMsg)
        {
            try
            {
                File.AppendAllText(Program.LogPath, DateTime.Now.ToString("HH:mm:ss tt") + " : " + strMsg + "\n");
            }
            catch
            {
            }
        }
    }
}
