/*
 * Copies the AddIns folder beside the running executable into a fixed folder under the user's
 * roaming AppData, then returns that target path. CopyAddInsToAppData decides whether to copy,
 * Copy wraps both paths as DirectoryInfo, and CopyAll copies the files.
 */
using System;
using System.IO;
using System.Reflection;

namespace LinkToExcelInstaller
{
    public static class FileHelper
    {
        public static string CopyAddInsToAppData()
        {
            string tempPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"EvleriaTrader\AddIns");
            // Copying happens only when the target folder is absent, so files left by an earlier
            // run stay as they are. The path is returned either way.
            if (!Directory.Exists(tempPath))
            {
                string sourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string addinsPath = Path.Combine(sourcePath, "AddIns");
                if (Directory.Exists(Path.Combine(sourcePath, "AddIns")))
                {
                    Copy(addinsPath, tempPath);
                }
                Console.WriteLine("Evleria Link Addins Successfully Copied to AppData : " + tempPath);
            }
            return tempPath;
        }
        public static void Copy(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
            DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget);
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                Console.WriteLine(@"Copying {0}\{1}", target.FullName, fi.Name);

                // Overwrite is true, so a file with the same name is replaced. Only files directly
                // in the source are copied; subfolders are not visited.
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }
        }
    }
}
