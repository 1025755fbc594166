/*
 * Defines ShortcutItem, a change-notifying description, key and group row, along with the editor's
 * handling of user shortcuts. ReadXMLData loads each .xml resource file in a folder as a group of
 * rows keyed by file name and fills the group combo box. On save, each row with a typed gesture is
 * checked by ValidKey and CheckAlreadyUsed, and the first failure stops the save. Otherwise the
 * rows are written as indented JSON to a per-group .txt file. Gestures are compared through
 * NormalizeHotkey, so modifier order and letter case don't matter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using Newtonsoft.Json;


namespace SyvaDex
{
    /// <summary>
    /// Each setter uses an ordinal equality check and notifies through the base class's
    /// OnPropertyChanged.
    /// </summary>
    public sealed class ShortcutItem : ObservableObject
    {
        private string desc;
        private string key;
        private string grp;

        /// <summary>
        /// Values go through the setters, so they get the same ordinal change check as later edits.
        /// </summary>
        public ShortcutItem(string descType, string shortcutKey, string groupName)
        {
            Descrip = descType;
            ShortcutKey = shortcutKey;
            GroupName = groupName;
        }

        public string Descrip
        {
            get => this.desc;
            set
            {
                if (string.Equals(this.desc, value, StringComparison.Ordinal)) return;

                this.desc = value;

                OnPropertyChanged(nameof(Descrip));
            }
        }
        public string ShortcutKey
        {
            get => this.key;
            set
            {
                if (string.Equals(this.key, value, StringComparison.Ordinal)) return;

                this.key = value;

                OnPropertyChanged(nameof(ShortcutKey));
            }
        }
        public string GroupName
        {
            get => this.grp;
            set
            {
                if (string.Equals(this.grp, value, StringComparison.Ordinal)) return;

                this.grp = value;

                OnPropertyChanged(nameof(GroupName));
            }
        }
    }

    public sealed partial class ShortcutsEditor : WindowBase
    {
        /// <summary>
        /// Maps each group name (the XML file name without extension) to the rows read from that
        /// file. Lookups use the combo box's selected text, so the selected group must have been
        /// loaded.
        /// </summary>
        private Dictionary<string, ObservableCollection<ShortcutItems>> shrtDict = new Dictionary<string, ObservableCollection<ShortcutItems>>();
        /// <summary>
        /// Holds group names in file order; a copy becomes the combo box source.
        /// </summary>
        private List<string> wkGrps = new List<string>(); 

        //Fixed key's
        private List<string> fixedKeys = new List<string>() {"CONTROL+SHIFT+SPACE", "CONTROL+SHIFT+SUBTRACT", "CONTROL+SHIFT+F4", "CONTROL+SHIFT+A", "CONTROL+SHIFT+Q", "CONTROL+SHIFT+U",
                                                            "CONTROL+SHIFT+W", "CONTROL+SHIFT+C", "CONTROL+SHIFT+J", "CONTROL+SHIFT+K","CONTROL+SHIFT+M", "CONTROL+SHIFT+B", "CONTROL+SHIFT+T" };

        public ShortcutsEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Directory.GetFiles throws if the folder is missing. Every .xml found becomes a group,
        /// even one with no entries.
        /// </summary>
        public void ReadXMLData(string aFolderPath)
        {
            string[] aXml = Directory.GetFiles(aFolderPath, "*.xml");

            foreach (string aFile in aXml)
            {
                string grpName = Path.GetFileNameWithoutExtension(aFile);

                wkGrps.Add(grpName);

                ObservableCollection<ShortcutItems> shrt = new ObservableCollection<ShortcutItems>();

                using (var reader = new ResXResourceReader(aFile))
                {
                    // With data nodes on, each entry's value is a ResXDataNode, which exposes the
                    // entry's name and comment as well as its value.
                    reader.UseResXDataNodes = true;

                    foreach (DictionaryEntry entry in reader)
                    {
                        var node = (ResXDataNode)entry.Value;

                        // The node name becomes Name, its comment becomes the id that tells rows
                        // apart, and its value as text becomes the default shortcut; a null value
                        // leaves DefShortcut null.
                        var item = new ShortcutItems
                        {
                            Name = node.Name,
                            uniqId = node.Comment,
                            DefShortcut = node.GetValue((System.ComponentModel.Design.ITypeResolutionService)null)?.ToString()
                        };

                        shrt.Add(item);
                    }
                }

                // Indexer assignment replaces a group of the same name instead of throwing.
                shrtDict[grpName] = shrt;
            }

            // The groups read go into the group list; the first one is shown.
            GrpCmbBx.ItemsSource = wkGrps.ToList();
            GrpCmbBx.SelectedIndex = 0;
        }

        /// <summary>
        /// Only rows with a non-blank gesture are validated and written. The loop returns at the
        /// first invalid or blocked row, before anything is written.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            string aXmlPath = Path.Combine(UFTConstants.USER_FOLDERPATH, "ShortcutsPath");

            if (!Directory.Exists(aXmlPath))
            {
                Directory.CreateDirectory(aXmlPath);
            }

            // If the grid source isn't a sequence of ShortcutItems, the handler returns without
            // saving.
            if (this.DataGridContainer.ItemsSource is not IEnumerable<ShortcutItems> source) return;

            var selCollection = source.Where(i => !String.IsNullOrWhiteSpace(i.KeyGesture)).ToList();

            foreach (var item in selCollection)
            {
                if (!ValidKey(item.KeyGesture.ToString()))
                {
                    FocusInvalidRow(item);
                    UFT_Helper.ShowMessageBox(this, "Invalid Shortcut", $"Invalid Shortcut found - {item.KeyGesture}", NorenConstants.IconType.Exclamation);
                    return;
                }

                var converter = new KeyGestureConverter();
                KeyGesture convertedKeys = (KeyGesture)converter.ConvertFromString(item.KeyGesture);

                // Conflict checks run against the whole filtered list, so each row is compared
                // with every other row being saved.
                if (!CheckAlreadyUsed(item, selCollection)) return;
            }

            string json = JsonConvert.SerializeObject(selCollection, Formatting.Indented);

            // The file is named after the selected group plus .txt, replacing any earlier save for
            // that group.
            File.WriteAllText(Path.Combine(aXmlPath, ((object)GrpCmbBx.SelectedItem).ToString() + ".txt"), json);

            UFT_Helper.ShowMessageBox(this, "Shortcuts Update", "Shortut updated successfully", NorenConstants.IconType.Information);
        }

        /// <summary>
        /// Selects the given row when the current group has a row with the same Name. Its row
        /// handle comes from its index among visible items, and int.MinValue marks a row that isn't
        /// shown. Exceptions are swallowed, so focusing never interrupts the caller.
        /// </summary>
        public void FocusInvalidRow(ShortcutItems shortcutItem)
        {
            try
            {
                foreach (var itm in shrtDict[GrpCmbBx.SelectedItem.ToString()])
                {
                    if (shortcutItem.Name == itm.Name)
                    {
                        int svdRow = DataGridContainer.GetRowHandleByListIndex(DataGridContainer.VisibleItems.IndexOf(shortcutItem));
                        if (svdRow != int.MinValue)
                        {
                            DataGridContainer.SelectedItem = shortcutItem;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns false for blank input, text KeyGestureConverter can't parse, a gesture with no
        /// key or a dead key, and a bare CONTROL or SHIFT in CashTraderMain or
        /// DerivativeTraderMain. It also rejects any fixed key, and fixed keys match after
        /// normalization, so "shift+control+a" is rejected like "CONTROL+SHIFT+A".
        /// </summary>
        public bool ValidKey(string aInput)
        {
            if (string.IsNullOrWhiteSpace(aInput)) return false;

            try
            {
                //UPPER and LOWER Key's
                var keysInput = aInput.Split('+', StringSplitOptions.RemoveEmptyEntries)
                           .Select(s => s.Trim().ToLower())
                           .ToList();

                if (new[] { "ALT", "ALT+SHIFT", "SHIFT" }.Any(result => keysInput.Count(x => x == result) > 1))
                {
                    return false;
                }

                //Validate full shortcut key
                var tempKeys = new KeyGestureConverter();
                // Parsing throws on text that isn't a gesture; the catch turns that into false.
                KeyGesture convertKeys = (KeyGesture)tempKeys.ConvertFromString(aInput);

                if (convertKeys.Key == Key.None || convertKeys.Key.ToString().StartsWith("Dead"))
                {
                    return false;
                }

                //Control alone not allowed for specific Grp name
                if (GrpCmbBx.SelectedItem.ToString() == "CashTraderMain" || GrpCmbBx.SelectedItem.ToString() == "DerivativeTraderMain")
                {
                    if (aInput.ToUpper() == "CONTROL")
                    {
                        return false;
                    }
                }

                //Shift alone not allowed for specific Grp name
                if (GrpCmbBx.SelectedItem.ToString() == "DerivativeTraderMain" || GrpCmbBx.SelectedItem.ToString() == "CashTraderMain")
                {
                    if (aInput.ToUpper() == "SHIFT")
                    {
                        return false;
                    }
                }

                //Validate fixed key's
                foreach (var item in fixedKeys)
                {
                    if (AreHotKeysEqual(aInput, item))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false to stop the save. First, another row in the save list with the same
        /// normalized gesture and a different uniqId is an error; rows sharing an id may share a
        /// key. Then each row in the current group is compared by its default shortcut cut at the
        /// first '&amp;', so "CONTROL+B&amp;x" is compared as "CONTROL+B". On a match, a row with
        /// its own gesture gives a warning and returns true, so the save goes on. A row without one
        /// gives a message, is focused and returns false.
        /// </summary>
        public bool CheckAlreadyUsed(ShortcutItems shortcutItem, List<ShortcutItems> shrtCollection)
        {
            try
            {

                if (shrtCollection.Any(x => AreHotKeysEqual(x.KeyGesture, shortcutItem.KeyGesture) && x.uniqId != shortcutItem.uniqId))
                {
                    UFT_Helper.ShowMessageBox(this, "Shortcut Error", "Different color wise duplicate key's detected!", NorenConstants.IconType.Exclamation);
                    FocusInvalidRow(shortcutItem);
                    return false;
                }

                foreach (var item in shrtDict[GrpCmbBx.SelectedItem.ToString()])
                {
                    string AlphNew = string.Empty;

                    if (!string.IsNullOrEmpty(item.DefShortcut))
                    {
                        AlphNew = item.DefShortcut;
                    }

                    int firstAmp = item.DefShortcut.IndexOf('&');

                    if (firstAmp >= 0)
                    {
                        AlphNew = item.DefShortcut.Substring(0, firstAmp);
                    }

                    if (AreHotKeysEqual(AlphNew, shortcutItem.KeyGesture))
                    {
                        if (!string.IsNullOrEmpty(item.KeyGesture))
                        {
                            UFT_Helper.ShowMessageBox(this, "Shortcut Error", $"{shortcutItem.KeyGesture} already used for \"{shortcutItem.Name}\" by \"{item.Name}", NorenConstants.IconType.Warning);
                            return true;
                        }

                        UFT_Helper.ShowMessageBox(this, "Shortcut Info", $"\"{item.Name}\" - adding new Shortcut!", NorenConstants.IconType.Exclamation);
                        FocusInvalidRow(item);
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                // Any exception focuses the row being checked and blocks the save.
                FocusInvalidRow(shortcutItem);
                return false;
            }
        }

        /// <summary>
        /// Two blank inputs both normalize to an empty string and so compare equal.
        /// </summary>
        public static bool AreHotKeysEqual(string h1, string h2)
        {
            return NormalizeHotkey(h1).Equals(NormalizeHotkey(h2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Treats the last '+' part as the key, sorts the others case-insensitively, then
        /// upper-cases everything. Example: "Shift + Ctrl + a" trims to Shift, Ctrl, a and yields
        /// "CTRL+SHIFT+A". A lone "F5" yields "+F5", which still matches another lone F5.
        /// </summary>
        private static string NormalizeHotkey(string aHotKey)
        {
            if (string.IsNullOrWhiteSpace(aHotKey))
                return string.Empty;

            // Split by +, trim spaces, sort modifiers
            var parts = aHotKey
                .Split('+', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Trim())
                .ToArray();

            string key = parts.Last();
            var modifiers = parts.Take(parts.Length - 1)
                                 .OrderBy(m => m, StringComparer.OrdinalIgnoreCase);
            return string.Join("+", modifiers).ToUpper() + "+" + key.ToUpper();
        }

        /// <summary>
        /// Blanks the gesture of every row in the grid's collection; each KeyGesture setter raises
        /// PropertyChanged so bound cells can refresh.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataGridContainer.ItemsSource == null)
            {
                return;
            }

            foreach (ShortcutItems itm in DataGridContainer.ItemsSource as ObservableCollection<ShortcutItems>)
            {
                itm.KeyGesture = string.Empty;
            }
        }
    }
}
