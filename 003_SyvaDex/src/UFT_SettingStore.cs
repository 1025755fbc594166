using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SyvaDex
{
    /// <summary>
    /// Keeps the stored settings as SettingsItem entries (value and default, both as text) in two
    /// stores: the user's store, read after login from the user's folder, and the application store
    /// for theme values, read at start-up. Every write goes straight to the store's file, so a
    /// setting survives a crash.
    /// </summary>
    internal static partial class UFT_SettingStore
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, SettingsItem> _userSettings = new Dictionary<string, SettingsItem>();
        private static Dictionary<string, SettingsItem> _appSettings = new Dictionary<string, SettingsItem>();
        private static Dictionary<string, ObservableCollection<PropertyItem>> _propGridStore = new Dictionary<string, ObservableCollection<PropertyItem>>();
        private static string _userSettingsFile = string.Empty;
        private static string _appSettingsFile = string.Empty;

        private const string AppSettingsFileName = "AppSettings.json";
        private const string PropGridFileName = "PropGridStore.json";

        /// <summary>
        /// Reads the application store (theme values) from the application folder. Runs once at
        /// start-up, before any window reads a theme value.
        /// </summary>
        public static void LoadAppSettings()
        {
            lock (_lock)
            {
                _appSettingsFile = Path.Combine(UFTConstants.USER_FOLDERPATH, AppSettingsFileName);
                _appSettings = ReadStore(_appSettingsFile);
            }
        }

        /// <summary>
        /// Reads the user's store. With no path the file in the user's settings folder is used.
        /// </summary>
        public static void LoadSettings(string path = null)
        {
            lock (_lock)
            {
                _userSettingsFile = string.IsNullOrWhiteSpace(path) ? Path.Combine(UFTConstants.aavg, UFTConstants.aawe) : path;
                _userSettings = ReadStore(_userSettingsFile);
                _propGridStore = ReadFile<Dictionary<string, ObservableCollection<PropertyItem>>>(PropGridFile()) ?? new Dictionary<string, ObservableCollection<PropertyItem>>();
            }
        }

        /// <summary>
        /// Stores value under key in the user's store (its default alongside) and writes the store.
        /// </summary>
        public static void SaveSetting(string key, string value, string defaultValue)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            lock (_lock)
            {
                Put(_userSettings, key, value, defaultValue);
                WriteFile(_userSettingsFile, _userSettings);
            }
        }

        /// <summary>
        /// Stores a theme value in the application store and writes the store.
        /// </summary>
        public static void SetThemeValue(string key, string value, string defaultValue)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            lock (_lock)
            {
                Put(_appSettings, key, value, defaultValue);
                WriteFile(_appSettingsFile, _appSettings);
            }
        }

        /// <summary>
        /// The stored item of key, from the application store when theme is set, else from the
        /// user's store; null when the key was never stored.
        /// </summary>
        public static SettingsItem GetSetting(string key, bool theme)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            lock (_lock)
            {
                Dictionary<string, SettingsItem> store = theme ? _appSettings : _userSettings;
                return store.TryGetValue(key, out SettingsItem item) ? item : null;
            }
        }

        /// <summary>
        /// Called on every exit path once the settings were saved: writes both stores as they stand,
        /// then puts the user's store in memory back to its defaults (every key unread) for the next
        /// login, which reads the user's file again. The user's file is let go until then, so a
        /// write made while the windows close does not put the defaults over the saved file.
        /// </summary>
        public static void ResetToDefaultSettingsAndSave()
        {
            lock (_lock)
            {
                WriteFile(_userSettingsFile, _userSettings);
                WriteFile(_appSettingsFile, _appSettings);
                _userSettings = new Dictionary<string, SettingsItem>();
                _userSettingsFile = string.Empty;
            }
        }

        /// <summary>
        /// The property-grid rows stored under key; an empty list when none were stored.
        /// </summary>
        public static ObservableCollection<PropertyItem> GetPropertyGridItems(string key)
        {
            lock (_lock)
            {
                return _propGridStore.TryGetValue(key ?? string.Empty, out ObservableCollection<PropertyItem> items) ? items : new ObservableCollection<PropertyItem>();
            }
        }

        /// <summary>
        /// Stores property-grid rows under key and writes the property-grid store.
        /// </summary>
        public static void SetPropertyGridItems(string key, ObservableCollection<PropertyItem> items)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            lock (_lock)
            {
                _propGridStore[key] = items ?? new ObservableCollection<PropertyItem>();
                WriteFile(PropGridFile(), _propGridStore);
            }
        }

        /// <summary>
        /// The lines of a template file in the user's settings folder, without blank lines; empty
        /// when the file is missing.
        /// </summary>
        public static List<string> ReadTemplateLines(string fileName)
        {
            string path = Path.Combine(UFTConstants.aavg, fileName ?? string.Empty);
            try
            {
                if (File.Exists(path))
                {
                    return File.ReadAllLines(path).Where(line => !string.IsNullOrWhiteSpace(line)).ToList();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return new List<string>();
        }

        /// <summary>
        /// The names of the column profiles saved for key: the property-grid keys of the form
        /// "key|profile".
        /// </summary>
        public static List<string> GetColumnProfileNames(string key)
        {
            string prefix = (key ?? string.Empty) + "|";
            lock (_lock)
            {
                return _propGridStore.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).Select(k => k.Substring(prefix.Length)).ToList();
            }
        }

        private static string PropGridFile()
        {
            return Path.Combine(UFTConstants.aavg, PropGridFileName);
        }

        private static void Put(Dictionary<string, SettingsItem> store, string key, string value, string defaultValue)
        {
            if (!store.TryGetValue(key, out SettingsItem item))
            {
                item = new SettingsItem();
                store.Add(key, item);
            }
            item.UpdateItem(value, defaultValue);
        }

        private static Dictionary<string, SettingsItem> ReadStore(string path)
        {
            return ReadFile<Dictionary<string, SettingsItem>>(path) ?? new Dictionary<string, SettingsItem>();
        }

        private static T ReadFile<T>(string path) where T : class
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                {
                    return JsonSerializer.Deserialize<T>(File.ReadAllText(path));
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return null;
        }

        private static void WriteFile<T>(string path, T data)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            try
            {
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllText(path, JsonSerializer.Serialize(data));
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
    }
}
