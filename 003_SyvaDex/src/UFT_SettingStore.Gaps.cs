using System.Collections.Generic;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    internal static partial class UFT_SettingStore
    {
        /// <summary>
        /// Copies the settings files (user store, application store, grid layouts) into the
        /// backup folder; overwrite replaces the files of an earlier backup.
        /// </summary>
        public static void BackupSettings(string folder, bool overwrite)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            System.IO.Directory.CreateDirectory(folder);
            lock (_lock)
            {
                foreach (string file in new[] { _userSettingsFile, _appSettingsFile, PropGridFile() })
                {
                    if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
                    {
                        System.IO.File.Copy(file, System.IO.Path.Combine(folder, System.IO.Path.GetFileName(file)), overwrite);
                    }
                }
            }
        }

        /// <summary>
        /// The alert settings by notification name (sound, toast, popup). Every NotifyTabClass
        /// built with a name registers itself here; the first row of a name is kept.
        /// </summary>
        public static Dictionary<string, NotifyTabClass> Notifications = new Dictionary<string, NotifyTabClass>();

        /// <summary>
        /// The base folder the clear-cache window clears: the program's data folder, until the
        /// user picks another one there (for the rest of the session).
        /// </summary>
        public static string BaseFolderPath { get; set; } = UFTConstants.USER_FOLDERPATH;
    }
}
