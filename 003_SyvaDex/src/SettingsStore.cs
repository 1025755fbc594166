/*
 * Persists user preferences as string key/value pairs through UFT_SettingStore and turns them back
 * into typed values, application brushes, static state of other stores and the active DevExpress
 * theme. Each getter asks GetSetting for either the theme store or the ordinary store, and returns
 * its default only when GetSetting returns null. Theme state is shared through ThemeNames,
 * themeFiles and loadedThemes: LoadCustomThemes fills them from theme files in the user folder,
 * and ApplySavedTheme and ChangeTheme look names up in them and load add-on assemblies through
 * LoadThemeAssembly. A chosen theme is stored apart from its palette prefix, which
 * RemoveThemeNames recovers by stripping known theme names from the applied name. LoadSettings
 * first hands UFT_SettingStore the settings file path and then reads values, while SaveSettings
 * gathers state from the other stores and writes it back.
 */
using DevExpress.Xpf.Core;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using SyvaDex.Windows;

namespace SyvaDex
{
    /// <summary>
    /// Reads and writes user preferences through the UFT_SettingStore helpers. Theme values go
    /// through a separate store from ordinary values: they are written with SetThemeValue and read with
    /// actt(key, true).
    /// </summary>
    public sealed partial class SettingsStore
    {
        /// <summary>
        /// Set in this class only by CheckCustomTheme, as a side effect of its check; it stays
        /// false until that method runs and doesn't follow later theme changes by itself.
        /// </summary>
        public bool IsCustomTheme;
        /// <summary>
        /// Maps a theme key to the theme name given to ApplicationThemeHelper. The constructor
        /// seeds the built-in entries and LoadCustomThemes adds one per add-on theme file.
        /// ApplySavedTheme, ChangeTheme, GetSelectedThemeKey and RemoveThemeNames all search its
        /// values, so a theme missing here can't be selected or restored.
        /// </summary>
        public Dictionary<string, string> ThemeNames = new Dictionary<string, string>();
        /// <summary>
        /// Theme names whose assembly LoadThemeAssembly has already loaded, so each assembly is
        /// loaded at most once per instance.
        /// </summary>
        private Dictionary<string, bool> loadedThemes = new Dictionary<string, bool>();
        /// <summary>
        /// Theme name to the full path of its assembly file, filled only by LoadCustomThemes;
        /// LoadThemeAssembly ignores names not found here, which covers the built-in themes.
        /// </summary>
        private Dictionary<string, string> themeFiles = new Dictionary<string, string>();

        /// <summary>
        /// The four values seeded here are the same names that ApplySavedTheme, ChangeTheme and
        /// CheckCustomTheme treat as built in and never load an assembly for. The first value,
        /// n.cor(-184507781), is also the fallback theme used throughout the class.
        /// </summary>
        public SettingsStore()
        {
            ThemeNames.Add(n.cor(-184507817), n.cor(-184507781));
            ThemeNames.Add(n.cor(-184507895), n.cor(-184507878));
            ThemeNames.Add(n.cor(-184507872), n.cor(-184507850));
            ThemeNames.Add(n.cor(-184507439), n.cor(-184507410));
        }

        /// <summary>
        /// Writes an ordinary setting as text through ToString on both arguments. defaultValue must
        /// be non-null because its ToString runs whenever the value is written; an empty or null
        /// key makes the call do nothing.
        /// </summary>
        public void SetValue(string key,
                             object value,
                             object defaultValue)
        {
            // A null value is dropped without writing anything, so a null-conditional source such
            // as NorenStores.mainWindowViewModel?.IsRibonMin leaves the stored value unchanged rather than
            // resetting it to the default.
            if (value == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            UFT_SettingStore.SaveSetting(key,
                                  value.ToString(),
                                  defaultValue.ToString());
        }

        /// <summary>
        /// Only an absent key yields defaultValue; a key stored with an empty string returns that
        /// empty string. Passing a null default picks this overload, since null converts to none of
        /// the bool, int or double parameter types.
        /// </summary>
        public string GetValue(string key,
                               string defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);

            if (settingsItem == null)
            {
                return defaultValue;
            }

            return settingsItem.Value;
        }

        /// <summary>
        /// Theme counterpart of SetValue, writing to the theme store. Unlike SetValue it doesn't
        /// skip a null value, so both value and defaultValue must be non-null or ToString throws.
        /// </summary>
        public void SetThemeValue(string key,
                                  object value,
                                  object defaultValue)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            UFT_SettingStore.SetThemeValue(key,
                                   value.ToString(),
                                   defaultValue.ToString());
        }

        public string GetThemeValue(string key,
                                    string defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              true);

            if (settingsItem == null)
            {
                return defaultValue;
            }

            return settingsItem.Value;
        }

        /// <summary>
        /// Only a stored value exactly equal to n.cor(-184411708) gives true; any other text,
        /// including an empty one, gives false, and an absent key gives defaultValue.
        /// </summary>
        public bool GetThemeValue(string key,
                                  bool defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              true);
            if (settingsItem == null)
            {
                return defaultValue;
            }

            return settingsItem.Value == n.cor(-184411708) ? true : false;
        }

        /// <summary>
        /// Flattens the notifications into one string with the separator n.cor(-184317131) after
        /// every field, including the last, so two entries give six fields and a trailing
        /// separator. Fields aren't escaped, so a Notification text containing the separator shifts
        /// every later field when LoadNotifications splits the value. An empty collection stores an
        /// empty string.
        /// </summary>
        public void SaveNotifications(string key,
                                      ObservableCollection<NotifyTabClass> notifications)
        {
            string text = string.Empty;
            foreach (NotifyTabClass current in notifications)
            {
                text = text + current.Notification + n.cor(-184317131);
                text = text + current.Sound.ToString() + n.cor(-184317131);
                text = text + current.Toast.ToString() + n.cor(-184317131);
            }

            UFT_SettingStore.SaveSetting(key,
                                   text,
                                   string.Empty);
        }

        /// <summary>
        /// Same layout as SaveNotifications with a fourth Popup field per entry, so it must be read
        /// back by LoadNotificationsWithPopup, which steps through the fields four at a time.
        /// </summary>
        public void SaveNotificationsWithPopup(string key,
                                               ObservableCollection<NotifyTabClass> notifications)
        {
            string text = string.Empty;
            foreach (NotifyTabClass current in notifications)
            {
                text = text + current.Notification + n.cor(-184317131);
                text = text + current.Sound.ToString() + n.cor(-184317131);
                text = text + current.Toast.ToString() + n.cor(-184317131);
                text = text + current.Popup.ToString() + n.cor(-184317131);
            }

            UFT_SettingStore.SaveSetting(key,
                                   text,
                                   string.Empty);
        }

        /// <summary>
        /// Rebuilds entries from the three-field layout SaveNotifications writes, creating one
        /// NotifyTabClass per complete record. An absent key does nothing, and any exception while
        /// parsing is swallowed, leaving entries already created in place.
        /// </summary>
        public void LoadNotifications(string key)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);
            if (settingsItem == null)
            {
                return;
            }

            try
            {
                // Split on the separator the save joins the fields with.
                string[] array = settingsItem.Value.Split(new string[]
                                                          {
                                                              n.cor(-184317131)
                                                          },
                                                          StringSplitOptions.None);

                // The trailing separator makes Split return 3k+1 items for k records, so i + 3 <
                // Length admits every full record and stops before the final empty item. Example:
                // two records give 7 items; i = 0 and i = 3 pass (3 < 7, 6 < 7), and i = 6 stops
                // (9 < 7 is false). A stored empty string gives one item and no records.
                for (int i = 0; i + 3 < array.Length; i += 3)
                {
                    bool sound = false;
                    bool toast = false;
                    // A field counts as true only when it equals n.cor(-184411708); anything else,
                    // including a malformed field, gives false.
                    if (array[i + 1] == n.cor(-184411708))
                    {
                        sound = true;
                    }

                    if (array[i + 2] == n.cor(-184411708))
                    {
                        toast = true;
                    }

                    new NotifyTabClass(array[i],
                                        sound,
                                        toast,
                                        string.Empty,
                                        false);
                }
            }

            catch
            {
            }
        }

        /// <summary>
        /// Four-field counterpart of LoadNotifications for the layout SaveNotificationsWithPopup
        /// writes. The value is parsed for any key, but records are constructed only when key
        /// equals UFTConstants.aazo.
        /// </summary>
        public void LoadNotificationsWithPopup(string key)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);
            if (settingsItem == null)
            {
                return;
            }

            try
            {
                // Split on the separator the save joins the fields with.
                string[] array = settingsItem.Value.Split(new string[]
                                                          {
                                                              n.cor(-184317131)
                                                          },
                                                          StringSplitOptions.None);
                // Same trailing-separator arithmetic with a step of four: k records give 4k+1
                // items, e.g. two records give 9 items and i takes 0 and 4 before 8 + 4 < 9 fails.
                for (int i = 0; i + 4 < array.Length; i += 4)
                {
                    bool sound = false;
                    bool toast = false;
                    bool popup = false;
                    if (array[i + 1] == n.cor(-184411708))
                    {
                        sound = true;
                    }

                    if (array[i + 2] == n.cor(-184411708))
                    {
                        toast = true;
                    }

                    if (array[i + 3] == n.cor(-184411708))
                    {
                        popup = true;
                    }

                    if (key == UFTConstants.aazo)
                    {
                        new NotifyTabClass(array[i],
                                            sound,
                                            toast,
                                            n.cor(-184318622),
                                            popup);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same rule as the theme-store boolean overload but on the ordinary store: an exact match
        /// with n.cor(-184411708) is true, other text false, an absent key defaultValue.
        /// </summary>
        public bool GetValue(string key,
                             bool defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);
            if (settingsItem == null)
            {
                return defaultValue;
            }

            return settingsItem.Value == n.cor(-184411708) ? true : false;
        }

        /// <summary>
        /// Only an absent key yields defaultValue; a stored value always goes to GetIntValue, so
        /// how unparsable text turns out depends on that converter, not on defaultValue.
        /// </summary>
        public int GetValue(string key,
                            int defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);
            if (settingsItem == null)
            {
                return defaultValue;
            }

            return MilaBex.UFT_Convertor.GetIntValue(settingsItem.Value);
        }

        /// <summary>
        /// Same rule as the int overload, converting through GetDoubleValue.
        /// </summary>
        public double GetValue(string key,
                               double defaultValue)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);

            if (settingsItem == null)
            {
                return defaultValue;
            }

            return MilaBex.UFT_Convertor.GetDoubleValue(settingsItem.Value);
        }

        /// <summary>
        /// Finds add-on theme files in the user folder, registers each as a theme and records it in
        /// themeFiles and ThemeNames so ApplySavedTheme and ChangeTheme can find it; it has to run
        /// before ApplySavedTheme restores a custom theme. Any exception, including a duplicate key
        /// from the Add calls, is logged and ends the scan, so files after the failing one are
        /// skipped while earlier ones stay registered.
        /// </summary>
        public void LoadCustomThemes()
        {
            try
            {
                string[] files = Directory.GetFiles(UFTConstants.USER_FOLDERPATH,
                                                    n.cor(-184481049));
                if (files == null || files.Length == 3)
                {
                    return;
                }

                foreach (string filename in files)
                {
                    string directoryName = string.Empty;
                    // A file counts only if its path contains n.cor(-184507393) and none of three
                    // built-in theme names; the built-in value n.cor(-184507410) isn't part of
                    // this exclusion.
                    if (!filename.Contains(n.cor(-184507781)) &&
                        !filename.Contains(n.cor(-184507850)) &&
                        !filename.Contains(n.cor(-184507878)) &&
                        filename.Contains(n.cor(-184507393)))
                    {
                        // GetThemeKey returns the ThemeNames key and fills directoryName with the
                        // theme name derived from the file name; that theme name becomes both the
                        // registered theme's name and the themeFiles key.
                        string item = GetThemeKey(filename,
                                                  ref directoryName);
                        // The assembly name passed is the file name without its extension, while
                        // the theme name is that same text with two marker substrings removed.
                        RegisterCustomTheme(directoryName,
                                            Path.GetFileNameWithoutExtension(filename));
                        // Both Add calls throw if the name or key is already present, for instance
                        // when two files map to one key in GetThemeKey or when this method runs a
                        // second time; RegisterCustomTheme has already run for that file by then.
                        themeFiles.Add(directoryName,
                                       filename);
                        ThemeNames.Add(item,
                                       directoryName);
                    }
                }
            }
            catch (Exception exception)
            {
                UFT_Helper.LogException(exception);
            }
        }

        /// <summary>
        /// Derives two values from a theme file path: themeName, through ref, is the file name
        /// without extension with n.cor(-184507510) and n.cor(-184507393) removed, and the return
        /// value is the ThemeNames key. The key comes from the first substring in the ordered
        /// checks below that the full path contains, so earlier checks win when a path contains
        /// several.
        /// </summary>
        private string GetThemeKey(string fileName,
                                   ref string themeName)
        {
            themeName = Path.GetFileNameWithoutExtension(fileName);
            themeName = themeName.Replace(n.cor(-184507510),
                                          string.Empty);
            themeName = themeName.Replace(n.cor(-184507393),
                                          string.Empty);
            if (fileName.Contains(n.cor(-184507479)))
            {
                return n.cor(-184507464);
            }

            if (fileName.Contains(n.cor(-184507571)))
            {
                return n.cor(-184507564);
            }

            if (fileName.Contains(n.cor(-184507526)))
            {
                return n.cor(-184507623);
            }

            if (fileName.Contains(n.cor(-184507602)))
            {
                return n.cor(-184507600);
            }

            if (fileName.Contains(n.cor(-184508219)))
            {
                return n.cor(-184508204);
            }

            if (fileName.Contains(n.cor(-184508186)))
            {
                return n.cor(-184508279);
            }

            if (fileName.Contains(n.cor(-184508261)))
            {
                return n.cor(-184508255);
            }

            if (fileName.Contains(n.cor(-184508237)))
            {
                return n.cor(-184508346);
            }

            if (fileName.Contains(n.cor(-184508311)))
            {
                return n.cor(-184508316);
            }

            // No known substring matched, so key and theme name are the same text and ThemeNames
            // gets an entry mapping the name to itself.
            return themeName;
        }

        /// <summary>
        /// Registers a theme under name unless one with that exact name is already registered, so
        /// repeated calls for one name do nothing after the first. Exceptions from the theme
        /// library are logged, not rethrown.
        /// </summary>
        private void RegisterCustomTheme(string name,
                                         string assemblyName)
        {
            try
            {
                if (Theme.Themes != null)
                {
                    foreach (Theme theme in Theme.Themes)
                    {
                        if (theme.Name == name)
                        {
                            return;
                        }
                    }
                }

                // The file's assembly name goes both into the constructor and into AssemblyName;
                // the file itself is loaded later by LoadThemeAssembly through the path kept in
                // themeFiles.
                Theme theme2 = new Theme(name,
                                          assemblyName,
                                          n.cor(-184508297),
                                          null,
                                          null,
                                          null)
                {
                    AssemblyName = assemblyName
                };
                Theme.RegisterTheme(theme2);
            }
            catch (Exception exception)
            {
                UFT_Helper.LogException(exception);
            }
        }

        /// <summary>
        /// Maps the stored theme name back to its ThemeNames key. When no entry has that value,
        /// FirstOrDefault yields a default KeyValuePair, so the result is null rather than an
        /// exception.
        /// </summary>
        public string GetSelectedThemeKey()
        {
            string selected = this.GetThemeValue(UFTConstants.aawz,
                                                 n.cor(-184507781));
            return this.ThemeNames.FirstOrDefault(d => d.Value == selected).Key;
        }

        /// <summary>
        /// Restores the stored theme. A stored name that is blank or isn't a value in ThemeNames is
        /// replaced by the fallback theme, which is also written back so the store stops holding
        /// the unknown name. A known name gets the stored palette prefix in front, while themeName
        /// keeps the bare name for the assembly check. Needs LoadCustomThemes first, or a saved
        /// add-on theme counts as unknown.
        /// </summary>
        public void ApplySavedTheme()
        {
            bool flag = true;
            string selected = this.GetThemeValue(UFTConstants.aawz,
                                                 n.cor(-184507781));
            string outerhex = this.GetThemeValue(UFTConstants.aaxa,
                                                 string.Empty);
            string themeName = selected;

            if (string.IsNullOrWhiteSpace(selected))
            {
                flag = false;
            }
            else
            {
                flag = false;
                foreach (KeyValuePair<string, string> current in this.ThemeNames)
                {
                    if (current.Value == selected)
                    {
                        flag = true;
                        // Example: a stored prefix P and stored theme T give the applied name PT,
                        // while themeName stays T; an empty prefix leaves the name unchanged.
                        selected = outerhex + selected;
                    }
                }
            }

            // On fallback the palette prefix is dropped too, since selected is replaced rather
            // than prefixed.
            if (!flag)
            {
                selected = n.cor(-184507781);
                themeName = selected;
                this.SetThemeValue(UFTConstants.aawz,
                                   selected,
                                   n.cor(-184507781));
            }

            // The library's predefined palette themes are registered before ApplicationThemeName
            // is set, since the name assigned below may carry a palette prefix.
            DevExpress.Xpf.Core.Theme.RegisterPredefinedPaletteThemes();
            // Built-in themes need no assembly load. For an add-on theme, LoadThemeAssembly looks
            // up the theme name without the palette prefix.
            if (themeName != n.cor(-184507781) &&
                themeName != n.cor(-184507850) &&
                themeName != n.cor(-184507878) &&
                themeName != n.cor(-184507410))
            {
                this.LoadThemeAssembly(themeName);
            }

            ApplicationThemeHelper.ApplicationThemeName = selected;
        }

        /// <summary>
        /// Writes current application state back through the store and calls the save methods of
        /// other stores for layouts, windows and lists. Each SetValue whose source is a
        /// null-conditional read writes nothing when that view model doesn't exist, keeping the
        /// last stored value.
        /// </summary>
        public void SaveSettings()
        {
            // The prefix is taken from the applied theme name at the moment of saving, so a
            // palette changed since ChangeTheme last ran is still captured.
            SaveThemePalette();
            SetValue(UFTConstants.aayf,
                     NorenStores.mainWindowViewModel?.IsRibonMin,
                     true);
            SetValue(UFTConstants.aayg,
                     NorenStores.mainWindowViewModel?.IsRibonSimplified,
                     false);
            SetValue(UFTConstants.aazx,
                     NorenStores.uft_GCommands.acif,
                     false);
            // The dock layout goes to a file in the user folder rather than into the settings
            // store.
            NorenStores.NorenWindows.mainWindow.pve.SaveLayout(UFTConstants.USER_FOLDERPATH +
                                                UFTConstants.aawl +
                                                n.cor(-184451295));
            SetValue(UFTConstants.aayh,
                     NorenStores.orderBookViewModel?.bShowMyOrders,
                     false);
            SetValue(UFTConstants.aayq,
                     NorenStores.orderBookViewModel?.bAutoFilter,
                     true);
            SetValue(UFTConstants.abfq,
                     NorenStores.bluAlertReportVM?.bShowMyAlerts,
                     false);
            SetValue(UFTConstants.aayi,
                     NorenStores.fillsBookViewModel?.bShowMyTrades,
                     false);
            SetValue(UFTConstants.aayr,
                     NorenStores.fillsBookViewModel?.bAutoFilter,
                     true);

            // Spot-rate visibility and position are saved only when segment n.cor(-184451274) is
            // enabled and the window exists; otherwise earlier stored values stay as they were.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451274)) &&
                NorenStores.NorenWindows.spotRates != null)
            {
                if (NorenStores.NorenWindows.spotRates.IsVisible == true)
                {
                    NorenStores.settingsStore.SetValue(UFTConstants.abes,
                                             true,
                                             true);
                }
                else
                {
                    NorenStores.settingsStore.SetValue(UFTConstants.abes,
                                             false,
                                             true);
                }

                string item = string.Empty;
                double left = NorenStores.NorenWindows.spotRates.holderWindow.Left;
                double top = NorenStores.NorenWindows.spotRates.holderWindow.Top;
                // Stored as Left, separator, Top, formatted with the current culture; e.g. 120 and
                // 80 give 120, the separator, then 80, so reading it back needs the same separator
                // and culture.
                item = left.ToString() + n.cor(-184317131) + top.ToString();
                NorenStores.settingsStore.SetValue(UFTConstants.SpotRatesWindowPos,
                                         item,
                                         string.Empty);
            }

            string value = string.Empty;
            UFT_Helper.TrySerializeString(NorenStores.userData.UserPreference,
                                 ref value);
            NorenStores.settingsStore.SetValue(UFTConstants.aaxy,
                                     value,
                                     string.Empty);
            SetValue(UFTConstants.abao,
                     NorenStores.checkerWinViewModel?.AutoAprove,
                     false);
            SetValue(UFTConstants.abap,
                     NorenStores.checkerWinViewModel?.AutoApproveMargin,
                     string.Empty);
            // value is reset before its second use so the earlier serialized text isn't carried
            // into the next key if TrySerializeString leaves it unchanged.
            value = string.Empty;
            UFT_Helper.TrySerializeString(UFT_Popup.SkippedPopupGroups,
                                 ref value);
            NorenStores.settingsStore.SetValue(UFTConstants.aaxz,
                                     value,
                                     string.Empty);
            // Window positions, snap quotes, open windows, popup layouts and the market watch
            // group are saved by their own stores after the values above.
            FavScripStore.FavScripSaveWindowLocation();
            NorenStores.snapQInstStore.SaveSnapQuoteWindows();
            WindowBase.SaveOpenWindowLocData();
            // The popup windows' grid layouts are kept in memory by WindowBase; write them with
            // the window places.
            PopupLayoutStore.SaveAllLayoutsToFile();
            MarketWatchStore.SaveMarketWatchGroup();
        }

        /// <summary>
        /// Loads the settings file and pushes stored values into static state of other stores, view
        /// models and application resources. UFT_SettingStore.LoadSettings comes first because
        /// every read below goes through GetSetting on the data it loads.
        /// </summary>
        public void LoadSettings()
        {
            UFT_SettingStore.LoadSettings(Path.Combine(UFTConstants.aavg,
                                               UFTConstants.aawe));
            OrdersStore.ShowToasts = NorenStores.settingsStore.GetValue(UFTConstants.aaxu,
                                                        true);
            OrdersStore.aftg = NorenStores.settingsStore.GetValue(UFTConstants.aaxv,
                                                        false);
            OrdersStore.KeepLastRemarks = NorenStores.settingsStore.GetValue(UFTConstants.abbp,
                                                        false);
            OrdersStore.afti = NorenStores.settingsStore.GetValue(UFTConstants.abbq,
                                                        false);

            NorenStores.uft_GCommands.acif = NorenStores.settingsStore.GetValue(UFTConstants.aazx,
                                                            false);
            NorenStores.entityStore.bAssignExchWithPcodes = NorenStores.settingsStore.GetValue(UFTConstants.abam,
                                                           false);
            ScripsStore.SelectedKey = NorenStores.settingsStore.GetValue(UFTConstants.aazr,
                                                       n.cor(-184450906));

            Dictionary<string, bool> dictionary = null;
            // A null default selects the string overload. SkippedPopupGroups is replaced only when
            // the stored text is present and deserializes to a dictionary; otherwise the existing
            // groups stay.
            string json = NorenStores.settingsStore.GetValue(UFTConstants.aaxz,
                                                   null);
            if (!string.IsNullOrEmpty(json))
            {
                UFT_Helper.TryDeserailizeString(json,
                                 ref dictionary);
                if (dictionary != null)
                {
                    UFT_Popup.SkippedPopupGroups = dictionary;
                }
            }

            MarketWatchItem.DefaultIVDivider = NorenStores.settingsStore.GetValue(UFTConstants.abat,
                                                                    6);
            MarketWatchItem.aesy(NorenStores.settingsStore.GetValue(UFTConstants.aayl,
                                                          1));
            // A missing brush key falls back to the hex text of a transparent color, so the
            // resource is still assigned a brush when nothing was saved.
            string json2 = NorenStores.settingsStore.GetValue(UFTConstants.abab,
                                                    Colors.Transparent.ToString());
            Application.Current.Resources[n.cor(-184508387)] =
                UFT_Helper.GetDrawingBrushFromHex(json2);
            json2 = NorenStores.settingsStore.GetValue(UFTConstants.abac,
                                             Colors.Transparent.ToString());
            Application.Current.Resources[n.cor(-184508374)] =
                UFT_Helper.GetDrawingBrushFromHex(json2);
            // The setting key and the resource key are the same string here; a missing key leaves
            // the element Visible.
            Application.Current.Resources[n.cor(-184508360)] =
                (NorenStores.settingsStore.GetValue(n.cor(-184508360),
                                          true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            MarketWatchStore.Is52WkBased = NorenStores.settingsStore.GetValue(UFTConstants.abad,
                                                             true);
            SnapQuoteViewModel.LoadSQColors();
            RedViewLimitsViewModel.load_brush_settings();
            LoadColorSettings();

            NorenStores.statusBarViewModel.IsShowOnlyOrderChecked = NorenStores.settingsStore.GetValue(UFTConstants.ShowOnlyOrderInStatusBar,
                                                                              false);
            // Alert settings are fetched only for users with role n.cor(-184456887), and only if
            // bluAlertStore exists.
            if (UFT_Helper.IsRoleEnabled(n.cor(-184456887)))
            {
                NorenStores.bluAlertStore?.GetUltraSettings();
            }
            PositionsItem.afvv = NorenStores.settingsStore.GetValue(n.cor(-184507958),
                                                          false);
        }

        /// <summary>
        /// Loads every saved pair of related colors into application resources; each key fills the
        /// two resource keys passed with it, and a key never saved leaves its two resources as the
        /// application defined them.
        /// </summary>
        public void LoadColorSettings()
        {
            LoadColorPair(UFTConstants.abds,
                          n.cor(-184413987),
                          n.cor(-184413978));
            LoadColorPair(UFTConstants.abdt,
                          n.cor(-184413976),
                          n.cor(-184414071));
            LoadColorPair(UFTConstants.abdu,
                          n.cor(-184413747),
                          n.cor(-184412488));
            LoadColorPair(UFTConstants.abdv,
                          n.cor(-184413736),
                          n.cor(-184412597));
            LoadColorPair(UFTConstants.abdw,
                          n.cor(-184413738),
                          n.cor(-184412579));
            LoadColorPair(UFTConstants.abdx,
                          n.cor(-184413703),
                          n.cor(-184412576));
            LoadColorPair(UFTConstants.abdy,
                          n.cor(-184413813),
                          n.cor(-184412554));
            LoadColorPair(UFTConstants.abdz,
                          n.cor(-184413807),
                          n.cor(-184412656));
            LoadColorPair(UFTConstants.abea,
                          n.cor(-184413786),
                          n.cor(-184412611));
            LoadColorPair(UFTConstants.abeb,
                          n.cor(-184413878),
                          n.cor(-184412219));
            LoadColorPair(UFTConstants.abec,
                          n.cor(-184413871),
                          n.cor(-184412180));
            LoadColorPair(UFTConstants.abed,
                          n.cor(-184413850),
                          n.cor(-184412279));
            LoadColorPair(UFTConstants.abdr,
                          n.cor(-184412515),
                          n.cor(-184412992));
            LoadColorPair(UFTConstants.abdq,
                          n.cor(-184412502),
                          n.cor(-184412971));
            LoadColorPair(UFTConstants.abee,
                          n.cor(-184413950),
                          n.cor(-184412247));
            LoadColorPair(UFTConstants.abef,
                          n.cor(-184413933),
                          n.cor(-184412230));
            LoadColorPair(UFTConstants.abeg,
                          n.cor(-184413917),
                          n.cor(-184412338));
            LoadColorPair(UFTConstants.abeh,
                          n.cor(-184413904),
                          n.cor(-184412333));
            LoadColorPair(UFTConstants.abei,
                          n.cor(-184412480),
                          n.cor(-184412313));
            LoadColorPair(UFTConstants.abej,
                          n.cor(-184412462),
                          n.cor(-184412403));
            LoadColorPair(UFTConstants.abek,
                          n.cor(-184412441),
                          n.cor(-184412398));
            LoadColorPair(UFTConstants.abel,
                          n.cor(-184412535),
                          n.cor(-184412360));
        }

        /// <summary>
        /// Reads one stored pair of the form first|second and sets both brush resources from the
        /// two hex strings. An absent key changes nothing.
        /// </summary>
        public void LoadColorPair(string key,
                                  string firstResource,
                                  string secondResource)
        {
            SettingsItem settingsItem = UFT_SettingStore.GetSetting(key,
                                                              false);

            if (settingsItem != null)
            {
                try
                {
                    // Example: a stored value A|B gives the items A and B. A value without a bar
                    // yields one item, so array[1] throws after the first resource is already set,
                    // and the empty catch leaves that half-applied state in place.
                    string[] array = settingsItem.Value.Split(new char[]
                                                              {
                                                                  '|'
                                                              });
                    Application.Current.Resources[firstResource] = UFT_Helper.GetDrawingBrushFromHex(array[0]);
                    Application.Current.Resources[secondResource] = UFT_Helper.GetDrawingBrushFromHex(array[1]);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The exchange list is saved only when it isn't null, but ScripsStore.ExchDwnldInfos is
        /// always saved, so a null list still updates the download information.
        /// </summary>
        public void SaveExchangeSettings(List<string> exchanges)
        {
            string value = string.Empty;
            if (exchanges != null)
            {
                UFT_Helper.TrySerializeString(exchanges,
                                     ref value);
                SetValue(UFTConstants.aaxc,
                         value,
                         string.Empty);
            }

            string value2 = string.Empty;
            UFT_Helper.TrySerializeString(ScripsStore.ExchDwnldInfos,
                                 ref value2);
            SetValue(UFTConstants.aaxb,
                     value2,
                     string.Empty);
        }

        /// <summary>
        /// Serializes the list under UFTConstants.abeo, a key LoadStoredList doesn't read; a null
        /// list writes nothing.
        /// </summary>
        public void SaveListSetting(List<string> items)
        {
            string value = string.Empty;
            if (items != null)
            {
                UFT_Helper.TrySerializeString(items,
                                     ref value);
                SetValue(UFTConstants.abeo,
                         value,
                         string.Empty);
            }
        }

        /// <summary>
        /// Reads the list SaveStoredList writes. An absent or empty value returns null without
        /// trying to deserialize; otherwise the result is whatever TryDeserailizeString leaves in
        /// result, which starts as null.
        /// </summary>
        public List<string> LoadStoredList()
        {
            List<string> result = null;
            string json = NorenStores.settingsStore.GetValue(UFTConstants.aazy,
                                                   null);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            UFT_Helper.TryDeserailizeString(json,
                                 ref result);
            return result;
        }

        public void SaveStoredList(List<string> items)
        {
            // Writing nothing for a null list keeps the previously stored list rather than
            // clearing it.
            if (items == null)
            {
                return;
            }

            string value = string.Empty;
            UFT_Helper.TrySerializeString(items,
                                 ref value);
            SetValue(UFTConstants.aazy,
                     value,
                     string.Empty);
        }

        /// <summary>
        /// Switches to the theme stored under themeKey, loading its assembly first when it isn't
        /// built in, and saves the theme name and palette prefix separately. Returns true only when
        /// the application theme name was changed; an empty key, or a theme equal to the full
        /// current name, returns false. A key missing from ThemeNames throws KeyNotFoundException.
        /// </summary>
        public bool ChangeTheme(string themeKey,
                                bool ignorePalette)
        {
            if (!string.IsNullOrEmpty(themeKey))
            {
                string theme = ThemeNames[themeKey];
                // The current name may carry a palette prefix, so picking the same base theme
                // while a palette is applied doesn't match here and applies the theme again.
                if (theme != ApplicationThemeHelper.ApplicationThemeName)
                {
                    if (theme != n.cor(-184507781) &&
                        theme != n.cor(-184507850) &&
                        theme != n.cor(-184507878) &&
                        theme != n.cor(-184507410))
                    {
                        this.LoadThemeAssembly(theme);
                    }

                    string text;
                    // Keeping the palette: the prefix is what remains of the current name after
                    // removing known theme names. Example: current name PA, where A is a theme
                    // name, gives prefix P, and switching to theme B applies PB and stores P.
                    if (!ignorePalette)
                    {
                        text = this.RemoveThemeNames(ThemeNames, ApplicationThemeHelper.ApplicationThemeName);
                        ApplicationThemeHelper.ApplicationThemeName = text +
                                                                        theme;
                    }
                    else
                    {
                        // Ignoring the palette: the bare theme is applied, and stripping it from
                        // itself leaves an empty prefix, which is stored so ApplySavedTheme won't
                        // add a palette back.
                        ApplicationThemeHelper.ApplicationThemeName = theme;
                        text = this.RemoveThemeNames(ThemeNames,
                                                     ApplicationThemeHelper.ApplicationThemeName);
                    }

                    // Storing the bare theme and the prefix apart lets ApplySavedTheme check the
                    // name against ThemeNames and then rebuild prefix plus theme.
                    this.SetThemeValue(UFTConstants.aawz,
                                       theme,
                                       n.cor(-184507781));
                    this.SetThemeValue(UFTConstants.aaxa,
                                       text,
                                       string.Empty);
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Loads the assembly file recorded in themeFiles for themeName. Names without a file
        /// entry, which include the built-in themes, and names already loaded are skipped. A
        /// missing file isn't marked as loaded, so a later call tries again; load errors are
        /// logged.
        /// </summary>
        public void LoadThemeAssembly(string themeName)
        {
            try
            {
                if (loadedThemes.ContainsKey(themeName) ||
                    !themeFiles.ContainsKey(themeName))
                {
                    return;
                }

                string text = themeFiles[themeName];
                if (File.Exists(text))
                {
                    Assembly.LoadFrom(text);
                    loadedThemes.Add(themeName,
                                     true);
                }
            }
            catch (Exception exception)
            {
                UFT_Helper.LogException(exception);
            }
        }

        public void SaveThemePalette()
        {
            // An applied name with no prefix stores an empty string.
            string selected = this.RemoveThemeNames(ThemeNames, ApplicationThemeHelper.ApplicationThemeName);
            SetThemeValue(UFTConstants.aaxa,
                          selected,
                          string.Empty);
        }

        /// <summary>
        /// Removes every ThemeNames value found anywhere in themeName, not only at the end, and
        /// returns what is left, which callers treat as the palette prefix. All occurrences of each
        /// value are removed, so a prefix that happens to contain a theme name loses that part too.
        /// </summary>
        public string RemoveThemeNames(Dictionary<string, string> themes,
                                       string themeName)
        {
            foreach (string key in themes.Values)
            {
                if (themeName.Contains(key))
                {
                    themeName = themeName.Replace(key,
                                                  string.Empty);
                }
            }

            return themeName;
        }

        /// <summary>
        /// Collapses the stored theme into one of two base themes by group; a name in neither group
        /// is returned unchanged. GetThemeMode and IsDarkTheme use the same two groups, so adding a
        /// theme means updating all three.
        /// </summary>
        internal string GetBaseTheme()
        {
            string text = this.GetThemeValue(UFTConstants.aawz,
                                             n.cor(-184507781));
            if (text == n.cor(-184507479) ||
                text == n.cor(-184507781) ||
                text == n.cor(-184507850) ||
                text == n.cor(-184507602) ||
                text == n.cor(-184508186))
            {
                return n.cor(-184507781);
            }

            if (text == n.cor(-184508237) ||
                text == n.cor(-184507878) ||
                text == n.cor(-184507571) ||
                text == n.cor(-184507526) ||
                text == n.cor(-184508219))
            {
                return n.cor(-184507878);
            }

            return text;
        }

        /// <summary>
        /// Same grouping as GetBaseTheme, returning a mode string; unlike GetBaseTheme, a name in
        /// neither group falls back to the first group's mode.
        /// </summary>
        internal string GetThemeMode()
        {
            string text = this.GetThemeValue(UFTConstants.aawz,
                                             n.cor(-184507781));
            if (text == n.cor(-184507479) ||
                text == n.cor(-184507781) ||
                text == n.cor(-184507850) ||
                text == n.cor(-184507602) ||
                text == n.cor(-184508186))
            {
                return n.cor(-184507947);
            }

            if (text == n.cor(-184508237) ||
                text == n.cor(-184507878) ||
                text == n.cor(-184507571) ||
                text == n.cor(-184507526) ||
                text == n.cor(-184508219))
            {
                return n.cor(-184507935);
            }

            return n.cor(-184507947);
        }

        /// <summary>
        /// True only for the second group used by GetBaseTheme and GetThemeMode; names in neither
        /// group give false.
        /// </summary>
        internal bool IsDarkTheme()
        {
            string text = this.GetThemeValue(UFTConstants.aawz,
                                             n.cor(-184507781));
            if (text == n.cor(-184507479) ||
                text == n.cor(-184507781) ||
                text == n.cor(-184507850) ||
                text == n.cor(-184507602) ||
                text == n.cor(-184508186))
            {
                return false;
            }

            if (text == n.cor(-184508237) ||
                text == n.cor(-184507878) ||
                text == n.cor(-184507571) ||
                text == n.cor(-184507526) ||
                text == n.cor(-184508219))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Saves or restores the heights of a grid's rows under key, chosen by load. Restoring is
        /// all or nothing up front: a missing or blank value, or one whose item count differs from
        /// the row count, leaves every row as it was. Exceptions, such as an unparsable height, are
        /// logged, and rows set before the failure keep their new heights.
        /// </summary>
        internal void LoadOrSaveRowHeights(string key,
                                           List<RowDefinition> rows,
                                           bool load)
        {
            if (string.IsNullOrEmpty(key) ||
                rows == null)
            {
                return;
            }

            try
            {
                string array = string.Empty;
                if (load)
                {
                    array = NorenStores.settingsStore.GetValue(key,
                                                     string.Empty);
                    if (string.IsNullOrWhiteSpace(array))
                    {
                        return;
                    }

                    // RemoveEmptyEntries drops the empty item after the trailing separator, so
                    // three saved rows give exactly three items.
                    string[] array2 = array.Split(new string[]
                                                  {
                                                      n.cor(-184317131)
                                                  },
                                                  StringSplitOptions.RemoveEmptyEntries);
                    if (array2 == null ||
                        array2.Length != rows.Count)
                    {
                        return;
                    }

                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].Height = GeneralConvertor.GetGridLength(array2[i]);
                    }
                }
                else
                {
                    // Each height is written with GridLength.ToString followed by the separator;
                    // e.g. a fixed 120 and a star of 2 give 120, separator, 2*, separator.
                    foreach (RowDefinition rowDefinition in rows)
                    {
                        array = array + rowDefinition.Height.ToString() + n.cor(-184317131);
                    }

                    NorenStores.settingsStore.SetValue(key,
                                             array,
                                             string.Empty);
                }
            }
            catch (Exception exception)
            {
                UFT_Helper.LogException(exception);
            }
        }

        /// <summary>
        /// Returns the stored bare theme name without its palette prefix, or the fallback theme
        /// when none is stored.
        /// </summary>
        internal string GetSelectedTheme()
        {
            return GetThemeValue(UFTConstants.aawz,
                                 n.cor(-184507781));
        }

        /// <summary>
        /// Compares the stored theme with the four built-in names from the constructor, records the
        /// answer in IsCustomTheme and returns it.
        /// </summary>
        internal bool CheckCustomTheme()
        {
            string Theme = GetThemeValue(UFTConstants.aawz,
                                         n.cor(-184507781));

            if (Theme.Equals(n.cor(-184507781)) ||
                Theme.Equals(n.cor(-184507850)) ||
                Theme.Equals(n.cor(-184507878)) ||
                Theme.Equals(n.cor(-184507410)))
            {
                IsCustomTheme = false;
            }
            else
            {
                IsCustomTheme = true;
            }

            return IsCustomTheme;
        }
    }
}
