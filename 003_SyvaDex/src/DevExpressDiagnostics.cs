/*
 * Writes a text report into the application base directory, at most once per process, for
 * diagnosing DevExpress loading and display. The report lists the loaded DevExpress assemblies,
 * the DevExpress DLLs on disk, the main window's DPI scale and the high-contrast setting. Any
 * exception is written in full to a separate error file instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SyvaDex
{
    public static partial class DevExpressDiagnostics
    {
        /// <summary>
        /// Set before any work, so a second call does nothing even if the first one failed part
        /// way.
        /// </summary>
        private static bool _initialized;

        public static void Initialize()
        {
            try
            {
                if (_initialized) return;
                _initialized = true;

                // The false argument overwrites the report from an earlier run instead of
                // appending to it.
                using var file = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevEx_Diagnostics.txt"), false);

                file.WriteLine($"DevExpress diagnostics {DateTime.Now}");
                file.WriteLine("Loaded assemblies:");

                // ✅ Show which DevExpress assemblies are loaded
                var devAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                                             .Select(a => a.GetName().Name)
                                             .Where(n => n.StartsWith("DevExpress"))
                                             .OrderBy(n => n)
                                             .ToList();

                file.WriteLine("\nLoaded DevExpress assemblies:");
                foreach (var name in devAssemblies)
                    file.WriteLine("   " + name);

                // ✅ Show which DevExpress DLLs exist on disk
                var dllFiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "DevExpress*.dll");
                file.WriteLine("\nDevExpress DLLs found on disk:");
                foreach (var dll in dllFiles)
                    file.WriteLine("   " + Path.GetFileName(dll));

                if (!dllFiles.Any())
                    file.WriteLine("   (No DevExpress DLLs found - dynamic binding likely used)");

                // ✅ DPI and rendering info
                var w = Application.Current.MainWindow;
                var dpi = VisualTreeHelper.GetDpi(w);
                // Example: a PixelsPerDip and scale of 1.5 writes "1.5 (150%, 150%)".
                file.WriteLine($"\nDPI Scale: {dpi.PixelsPerDip} ({dpi.DpiScaleX * 100}%, {dpi.DpiScaleY * 100}%)");

                if (SystemParameters.HighContrast)
                    file.WriteLine("High contrast mode enabled");

                file.WriteLine("\nBeginning DevExpress UI initialization …");
            }
            catch (Exception ex)
            {
                // Lines written before the failure stay in the report, because the using
                // declaration disposes the writer as the exception leaves the block.
                File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DevEx_Diagnostics_Error.txt"), ex.ToString());
            }
        }
    }
}
