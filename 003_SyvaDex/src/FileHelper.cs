/*
 * Small file and process helpers that swallow most failures: closing this user's log viewer,
 * testing whether a file is locked, opening a path through the shell and copying a directory's
 * files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace SyvaDex
{
    public static class FileHelper
    {
        /// <summary>
        /// Kills each UFT_LogViewer process whose main window title matches the current user's
        /// viewer title, so other users' viewers keep running; any error is ignored.
        /// </summary>
        public static void KillLogViewerIfOpen()
        {
            try
            {
                var tarGetProcess = Process.GetProcessesByName("UFT_LogViewer").Select(p => p);
                foreach (var p in tarGetProcess)
                {
                    if (p.MainWindowTitle == UFTConstants.BrireniaLogStr + "-" + NorenStores.userData.LoggedInUser + " : LogViewer")
                    { p.Kill(); }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true only when opening for read fails with an IOException whose message contains
        /// "sharing violation"; a successful open, a missing file or another IOException gives
        /// false, and an opened handle is always closed.
        /// </summary>
        public static bool IsFileOpen(string path)
        {
            FileStream? fs = null;
            try
            {
                fs = File.Open(path, FileMode.Open, FileAccess.Read);
            }
            catch (IOException ex)
            {
                if (ex.Message.Contains("sharing violation"))
                {
                    // already open
                    return true;
                }
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return false;
        }

        /// <summary>
        /// Shell execution with the open verb lets the path be a document, folder or program;
        /// arguments are set only when non-empty, and a failed start is ignored.
        /// </summary>
        public static void OpenFileOrFolder(string path, string? arguments = null)
        {
            try
            {
                Process process = new();
                process.StartInfo.FileName = path;
                if (!string.IsNullOrEmpty(arguments))
                {
                    process.StartInfo.Arguments = arguments;
                }
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Verb = "open";
                process.Start();                
            }
            catch { }
        }

        public static void CopyAll(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo diSource = new(sourceDirectory);
            DirectoryInfo diTarget = new(targetDirectory);

            CopyAll(diSource, diTarget);
        }

        /// <summary>
        /// Creates the target if needed and copies only the files directly in the source,
        /// overwriting same-named files; subdirectories are not copied.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }
        }
    }
}
