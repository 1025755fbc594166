/*
 * Reconciles a user's XML grid layout file (the appdata file) with a reference layout file and an
 * optional JSON settings file. Main loads both XML documents and stops if their #LayoutVersion
 * values match. Otherwise it saves a timestamped backup of the appdata file, reloads it as a third
 * document and copies the reference version over. Appdata panel values are then renamed to
 * reference names. Each reference panel's columns are aligned by position with the reference,
 * while width, order, visibility and filters are restored from the backup, matched by header. All
 * state is static, so the order of calls in Main matters.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ColumnProfileApp
{
    public static class Program
    {
        #region Program Scripts
        
        /// <summary>
        /// These are the positional command-line inputs: reference XML path, appdata XML path and
        /// optional JSON path. PropertyList holds the optional panel ids from the fourth argument.
        /// </summary>
        public static String UserSettingsFile = string.Empty;
        public static String UserAppDataFile = string.Empty;
        public static String UserJsonSettingFile = string.Empty;
        public static List<String> PropertyList = new List<string> { };
        /// <summary>
        /// Maps header text to a column node of the backup document. It is emptied for each panel
        /// and filled by LoadAppDataBackUpColumns.
        /// </summary>
        public static Dictionary<String, XmlNode> AppdataColumnMap = new Dictionary<string, XmlNode>();
        /// <summary>
        /// Maps FieldName to a reference column node for the current panel. Backup columns that
        /// lack a Header use it to borrow the reference header.
        /// </summary>
        public static Dictionary<String, XmlNode> RefFileColumnMap = new Dictionary<string, XmlNode>();
        /// <summary>
        /// JSON settings keyed by id. The map becomes null after a failed read, because
        /// DeSerialize_From_JsonFile resets it to default before reading.
        /// </summary>
        public static Dictionary<string, SettingsItem> UserSettingsjsonMap = new Dictionary<string, SettingsItem>();
        public static void Main(string[] args)
        {
            // The log is opened first because every later step writes through LoggerHelper. The
            // file sits under the user's roaming application-data folder.
            LoggerHelper.SetFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvleriaTrader\\ColumnProfileLog.txt"));

            string panelIds = string.Empty;
            if (args != null)
            {
                // At least two arguments are required: args[0] and args[1] are read
                // unconditionally, so fewer throws IndexOutOfRangeException before any file is
                // loaded.
                UserSettingsFile = args[0];
                UserAppDataFile = args[1];

                if (args.Count() > 2)
                {
                    UserJsonSettingFile = args[2];
                }
                if (args.Count() > 3)
                {
                    panelIds = args[3];
                }
            }
            // The fourth argument is a comma-separated list, so "A,B" gives ["A","B"]. Empty
            // pieces from "A,,B" stay in the list and are skipped at the IsNullOrEmpty check
            // below.
            if (!string.IsNullOrEmpty(panelIds))
            {
                if (panelIds.Contains(","))
                {
                    PropertyList = panelIds.Split(',').ToList();
                }
                else
                {
                    PropertyList.Add(panelIds);
                }
            }
            // The JSON map must be loaded before any panel is processed, because UpdateJsonFile
            // renames its keys and writes the whole map back.
            ReasonJsonFile();
            LoadUserSettingsFile(UserSettingsFile);
            LoadAppDataFile(UserAppDataFile);

            // Matching versions end the run before any backup is made, so the appdata file is left
            // untouched. A missing version node in either file counts as a mismatch.
            if (IsLayoutVersions_Match())
            {
                LoggerHelper.AddLogToFile("Layout Versions matches");
                LoggerHelper.Dispose();
                return;
            }

            LoggerHelper.AddLogToFile("\n\n\n");
            LoggerHelper.AddLogToFile("Latest User Settings Reference File Path :" + UserSettingsFile);
            LoggerHelper.AddLogToFile("User Appdata File Input Path: " + UserAppDataFile);
            LoggerHelper.AddLogToFile("User Json File Input Path: " + UserJsonSettingFile);
            // The backup has to come before any edit. It snapshots the unmodified appdata file,
            // which later supplies column order, widths and visibility, and then the appdata
            // layout version is overwritten.
            SaveInputBackUpFile();
            LoggerHelper.AddLogToFile("Property List Are as follows ...");

            // Without explicit ids, every prefixed reference panel is listed and
            // UserPropertyListMap is filled. With ids, only their normalized keys are listed, and
            // the map is not filled on this path.
            if (PropertyList.Count == 0)
            {
                LoadUserSettingsProperties();
            }
            else
            {
                String strProp = string.Empty;
                foreach (string strActualProp in PropertyList)
                {
                    if (!string.IsNullOrEmpty(strActualProp))
                    {
                        // Each id is normalized with the same GetPropertyName rule that is applied
                        // to file values, so it has the same key form as the map entries.
                        strProp = GetPropertyName(strActualProp);
                        UserPropertyList.Add(strProp);
                        LoggerHelper.AddLogToFile(strProp);
                    }
                }
            }
            // Renaming must come before CompareTwoFiles, because the later column and sort lookups
            // search the appdata document by reference panel values.
            LoadAppdataSettingsProperties();
            CompareTwoFiles();
            LoggerHelper.Dispose();
        }

        /// <summary>
        /// UserSettingsColumns and AppDataColumns hold the Columns children of the current panel in
        /// each document. CompareColumns pairs them by index, not by name.
        /// </summary>
        public static XmlNodeList UserSettingsColumns { get; set; }
        public static XmlNodeList AppDataColumns { get; set; }
        /// <summary>
        /// Columns of the current panel in the backup document, looked up by the panel's original,
        /// pre-rename appdata value.
        /// </summary>
        public static XmlNodeList AppDataBackUpcolumns { get; set; }
        public static XmlNodeList UserSettingsSortList { get; set; }
        /// <summary>
        /// SortInfo entries of the current panel in the appdata document; UpdateSortingFieldName
        /// rewrites their FieldName.
        /// </summary>
        public static XmlNodeList AppDataSortList { get; set; }
        /// <summary>
        /// Normalized panel keys to process, in reference-file order. The list can hold the same
        /// key twice, because only the maps drop duplicates.
        /// </summary>
        public static ObservableCollection<string> UserPropertyList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Maps a backup FieldName to the reference FieldName that replaced it. CompareColumns
        /// rebuilds it per panel, and it is then used to rewrite sort entries.
        /// </summary>
        public static Dictionary<string, string> FieldNameMap { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Maps a normalized key to the full reference panel value; the first value seen for a key
        /// wins.
        /// </summary>
        public static Dictionary<string, string> UserPropertyListMap { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Maps a key to the original appdata panel value as it was before renaming. For _W_ values
        /// the key is the rewritten full value; for the rest it is the normalized key. The original
        /// value is what the backup document still contains.
        /// </summary>
        public static Dictionary<string, string> InputFilePropertyListMap { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// There are three documents: the reference, the working appdata document that is saved
        /// back to UserAppDataFile after edits, and the backup loaded from disk. Code in this class
        /// only reads the backup.
        /// </summary>
        public static XmlDocument Usersettingdoc = null;
        public static XmlDocument AppdataDoc = null;
        public static XmlDocument AppDataBackUpDoc = null;
        /// <summary>
        /// The XPath is relative to the document node, so it finds a #LayoutVersion property only
        /// directly under an XtraSerializer root element. The result is true only when both nodes
        /// exist and their inner text is equal.
        /// </summary>
        public static bool IsLayoutVersions_Match()
        {
            XmlNode LayoutnodeUser = Usersettingdoc.SelectSingleNode("XtraSerializer/property[@name = \"#LayoutVersion\"]");
            XmlNode LayoutnodeAppData = AppdataDoc.SelectSingleNode("XtraSerializer/property[@name = \"#LayoutVersion\"]");

            if (LayoutnodeUser != null && LayoutnodeAppData != null)
            {
                LoggerHelper.AddLogToFile("RefLayout Layout version :" + LayoutnodeUser.InnerText);
                LoggerHelper.AddLogToFile("User Settings Layout version :" + LayoutnodeAppData.InnerText);
                if (LayoutnodeUser.InnerText == LayoutnodeAppData.InnerText)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// XmlDocument.Load throws for a missing or malformed file. Main does not catch it, so the
        /// run stops.
        /// </summary>
        public static void LoadUserSettingsFile(string FilePath)
        {
            Usersettingdoc = new XmlDocument();
            Usersettingdoc.Load(FilePath);
        }

        public static void LoadAppDataFile(string FilePath)
        {
            AppdataDoc = new XmlDocument();
            AppdataDoc.Load(FilePath);
        }

        /// <summary>
        /// Called from SaveInputBackUpFile with the file it has just written.
        /// </summary>
        public static void LoadAppDataBackUpFile(string FilePath)
        {
            AppDataBackUpDoc = new XmlDocument();
            AppDataBackUpDoc.Load(FilePath);
        }
        /// <summary>
        /// Reads the value attribute of every top-level property and keeps those with one of four
        /// prefixes. Each kept value is normalized, for example "OB_CARD_W_0" becomes "CARD_W_0",
        /// then appended to UserPropertyList and mapped back to its full value. Recreating
        /// UserPropertyList discards anything already in it.
        /// </summary>
        public static void LoadUserSettingsProperties()
        {
            string tmpProp = string.Empty;
            UserPropertyList = new ObservableCollection<string>();
            // Selecting the attributes rather than the elements makes each node's InnerText the
            // attribute value itself, which can be rewritten in place.
            XmlNodeList xnl = Usersettingdoc.DocumentElement.SelectNodes("/XtraSerializer/property/@value");
            Console.WriteLine("List Of Properties of Reference File");
            LoggerHelper.AddLogToFile("List Of Properties of Reference File");
            foreach (XmlNode xn in xnl)
            {
                if (xn.InnerText.StartsWith("UFTDockManager$") || xn.InnerText.StartsWith("OB_") || xn.InnerText.StartsWith("BLU_") || xn.InnerText.StartsWith("LU_"))
                {
                    tmpProp = GetPropertyName(xn.InnerText);
                    UserPropertyList.Add(tmpProp);
                    LoadUserPropertyToMap(xn.InnerText, tmpProp);
                    Console.WriteLine(xn.InnerText);
                    LoggerHelper.AddLogToFile(xn.InnerText);
                }
            }
        }

        /// <summary>
        /// Renames appdata panels to reference names and must run after UserPropertyListMap is
        /// filled. Each prefixed value is normalized. For _W_ values, the digits before _W_ are
        /// replaced with those of the reference's first _W_ value in the same CARD category. The
        /// new name is written to the value attribute and to the property named "$" plus the old
        /// value, and then the document is saved.
        /// </summary>
        public static void LoadAppdataSettingsProperties()
        {
            string tmpAppDataProp = string.Empty;
            string strNewProp = string.Empty;
            XmlNodeList xnl = AppdataDoc.DocumentElement.SelectNodes("/XtraSerializer/property/@value");
            Console.WriteLine("List Of Properties of AppData File");
            LoggerHelper.AddLogToFile("List Of Properties of AppData File");
            foreach (XmlNode xn in xnl)
            {
                // Reset for each value, so a rename happens only when this iteration finds a new
                // name.
                strNewProp = string.Empty;
                if (xn.InnerText.StartsWith("UFTDockManager$") || xn.InnerText.StartsWith("OB_") || xn.InnerText.StartsWith("BLU_") || xn.InnerText.StartsWith("LU_"))
                {
                    tmpAppDataProp = GetPropertyName(xn.InnerText);
                    if (xn.InnerText.Contains("_W_"))
                    {
                        // Reff file user layout 
                        if (UserPropertyListMap.Any(s => s.Value.Contains("_W_")))
                        {
                            string[] strspilt = xn.InnerText.Split(new String[] { "_W_" }, StringSplitOptions.None);
                            string strDigit = string.Empty;
                            // appDigit is the first digit run before the first _W_: "OB7_W_2"
                            // gives "7". It is empty when no digit comes before _W_.
                            string appDigit = GetDigitAfterSplit(xn.InnerText, "_W_");
                            // IF reff file is having CARD_W_ record we need to get only CARD_W_X-1
                            // EXAMPLE
                            //  CARD_W_ 0( Reff File Layout)
                            //  CARD_W_3 (Input File Layout ) -> make it CARD_W_ 0
                            if (xn.InnerText.Contains("CARD"))
                            {
                                // First throws InvalidOperationException when the reference has
                                // _W_ values but none in this CARD category. Nothing in this
                                // method catches it, so Main stops.
                                strDigit = GetDigitAfterSplit(UserPropertyListMap.First(s => s.Value.Contains("_W_") && s.Value.Contains("CARD")).Value, "_W_");
                            }
                            else
                            {
                                strDigit = GetDigitAfterSplit(UserPropertyListMap.First(s => s.Value.Contains("_W_") && !s.Value.Contains("CARD")).Value, "_W_");
                            }
                            if (string.IsNullOrEmpty(appDigit))
                            {
                                // With no digit to replace, the reference digits are inserted
                                // before _W_: "OB_W_2" with reference digit "5" becomes "OB5_W_2".
                                // Only the text between the first and second _W_ is kept after it.
                                strNewProp = strspilt[0] + strDigit + "_W_" + strspilt[1];
                            }
                            else
                            {
                                // Otherwise the first occurrence of those digits anywhere in the
                                // value is replaced: "OB7_W_2" with "5" becomes "OB5_W_2".
                                strNewProp = ReplaceFirst(xn.InnerText, appDigit, strDigit);
                            }
                            // Here the key becomes the full rewritten value rather than a
                            // normalized key. Because strNewProp is already set, the rename below
                            // happens even without a map hit.
                            tmpAppDataProp = strNewProp;
                        }
                    }
                    // The original value is recorded before any rename, because the backup
                    // document is searched by it later.
                    LoadInputFilePropertiesToMap(xn.InnerText, tmpAppDataProp);
                    Console.WriteLine(xn.InnerText);
                    LoggerHelper.AddLogToFile(xn.InnerText);

                    //Map the property and rename the Correct name
                    if (UserPropertyListMap.ContainsKey(tmpAppDataProp))
                    {
                        // A hit replaces the name with the full reference value. For example,
                        // "UFTDockManager$REALTIME_2" and a reference "UFTDockManager$REALTIME_5"
                        // share the key "UFTDockManager$REALTIME_", so the first is renamed to the
                        // second.
                        strNewProp = UserPropertyListMap[tmpAppDataProp];
                    }
                    if (!string.IsNullOrEmpty(strNewProp))
                    {
                        string NewId = "$" + xn.InnerText;
                        // The panel's name attribute is expected to be "$" plus its value. Only
                        // the first such property in the document is renamed. If none exists, the
                        // name is left alone, but the value is still rewritten.
                        string strSelectString = "//property[@name='" + NewId + "']";

                        XmlNode nodeToUpdate = AppdataDoc.SelectSingleNode(strSelectString);

                        if (nodeToUpdate != null)
                        {
                            nodeToUpdate.Attributes["name"].Value = "$" + strNewProp;
                        }
                        xn.InnerText = strNewProp;
                    }
                }
            }
            // Saved once, after all renames.
            AppdataDoc.Save(UserAppDataFile);
        }

        /// <summary>
        /// Normalizes a panel value to a lookup key. CARD values keep "CARD_" plus the text from
        /// the first "W_". Other _W_ values keep the text from the first "W_", so "OB_REALTIME_W_0"
        /// gives "W_0". LU_ and BLU_ values stay whole. Anything else loses all digits and hyphens.
        /// </summary>
        public static String GetPropertyName(string ActualProp)
        {
            string strProp = string.Empty;
            //Format CARD_W_0 -> get W_0
            if (ActualProp.Contains("CARD"))
            {
                // IndexOf finds the first "W_" anywhere in the value. A CARD value without "W_"
                // gives -1, and Substring throws ArgumentOutOfRangeException.
                string strTmpProp = ActualProp.Substring(ActualProp.IndexOf("W_"));
                strProp = "CARD_" + strTmpProp;
            }
            else if (ActualProp.Contains("_W_"))
            {
                // Format REALTIME_W_0 -> get W_0 
                strProp = ActualProp.Substring(ActualProp.IndexOf("W_"));
            }
            else if (ActualProp.StartsWith("LU_"))
            {
                strProp = ActualProp;
            }
            else if (ActualProp.StartsWith("BLU_"))
            {
                strProp = ActualProp;
            }
            //Format UFTDockManager$REALTIME_X -> get REALTIME_X
            else
            {
                // "UFTDockManager$REALTIME_12" gives "UFTDockManager$REALTIME_". Values that
                // differ only in digits collapse to one key, and the maps keep the first value
                // seen for it.
                strProp = ActualProp.RemoveIntegers();
            }
            return strProp;
        }
        /// <summary>
        /// Replaces only the first occurrence: ("A2B2", "2", "9") gives "A9B2". The text comes back
        /// unchanged when search is absent. IndexOf(string) is culture-sensitive, and an empty
        /// search matches at 0, which prepends replace.
        /// </summary>
        public static String ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
        /// <summary>
        /// Returns the first run of consecutive digits, skipping any non-digits before it: "AB12C3"
        /// gives "12". No digit, null or an empty string gives an empty string.
        /// </summary>
        public static String GetDigits(string strText)
        {

            try
            {
                if (string.IsNullOrEmpty(strText))
                {
                    return string.Empty;
                }
                return new string(strText.SkipWhile(c => !char.IsDigit(c)).TakeWhile(c => char.IsDigit(c)).ToArray());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text before the first occurrence of the separator, or the whole string when
        /// the separator is absent. A null value throws inside the try and yields an empty string.
        /// </summary>
        public static String SplitFirstString(string strValue, string strSplitVal)
        {
            try
            {
                return strValue.Split(new String[] { strSplitVal }, StringSplitOptions.None)[0];
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Digits of the part before the first separator: ("OB7_W_2", "_W_") gives "OB7", then "7";
        /// ("OB_W_2", "_W_") gives "".
        /// </summary>
        public static String GetDigitAfterSplit(string strVal, string splitVal)
        {
            try
            {
                return GetDigits(SplitFirstString(strVal, splitVal));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds the entry only if Key is new, so the first full value for a normalized key wins.
        /// Later duplicates are dropped without any log.
        /// </summary>
        public static void LoadUserPropertyToMap(string ActualProp, string Key)
        {
            if (!UserPropertyListMap.ContainsKey(Key))
            {
                UserPropertyListMap.Add(Key, ActualProp);
            }
        }
        /// <summary>
        /// The first original value for a key wins here too.
        /// </summary>
        public static void LoadInputFilePropertiesToMap(string ActualProp, string Key)
        {
            if (!InputFilePropertyListMap.ContainsKey(Key))
            {
                InputFilePropertyListMap.Add(Key, ActualProp);
            }
        }
        /// <summary>
        /// Without a JSON path, the map stays the empty dictionary it was initialized with.
        /// </summary>
        public static void ReasonJsonFile()
        {
            if (!string.IsNullOrEmpty(UserJsonSettingFile))
            {
                DeSerialize_From_JsonFile(UserJsonSettingFile, ref UserSettingsjsonMap);
            }
        }
        /// <summary>
        /// objectOut is reset to default (null for a dictionary) before reading, so a missing file
        /// or bad JSON leaves the map null after the error is logged. An empty path returns with
        /// the map unchanged.
        /// </summary>
        public static void DeSerialize_From_JsonFile<T>(string strFilePath, ref T objectOut)
        {
            if (String.IsNullOrEmpty(strFilePath))
            {
                return;
            }
            objectOut = default(T);
            try
            {
                var fileContents = System.IO.File.ReadAllText(strFilePath);
                objectOut = System.Text.Json.JsonSerializer.Deserialize<T>(fileContents);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                LoggerHelper.AddLogToFile("Deserialize from JSON file exception :" + e.Message);
            }
            if (objectOut == null)
            {
                objectOut = default(T);
            }
        }
        /// <summary>
        /// Extension method. The pattern removes every decimal digit and every hyphen: "A-1_2"
        /// gives "A_".
        /// </summary>
        public static string RemoveIntegers(this string input)
        {
            return Regex.Replace(input, @"[\d-]", string.Empty);
        }

        /// <summary>
        /// Drives the per-panel work over UserPropertyList. Each key is resolved to its full
        /// reference value, and that panel's reference columns are loaded first. A _W_ panel is
        /// applied to every appdata _W_ panel in the same CARD category. Any other panel is matched
        /// to the appdata panel already renamed to the same value. One exception ends the loop for
        /// all remaining panels and is only logged.
        /// </summary>
        public static void CompareTwoFiles()
        {
            try
            {
                String strSelectedProp = string.Empty;
                String strSelectedAppDataProp = string.Empty;

                Console.WriteLine("Comparing the Property in each File !!!");
                LoggerHelper.AddLogToFile("Comparing the Property in each File !!!");
                foreach (string strActualProp in UserPropertyList)
                {
                    strSelectedAppDataProp = string.Empty;
                    // The three maps describe a single panel, so they are emptied before the next
                    // panel is loaded.
                    AppdataColumnMap.Clear();
                    RefFileColumnMap.Clear();
                    FieldNameMap.Clear();
                    if (UserPropertyListMap.ContainsKey(strActualProp))
                    {
                        strSelectedProp = UserPropertyListMap[strActualProp];
                    }
                    Console.WriteLine("Property : " + strSelectedProp);
                    LoggerHelper.AddLogToFile("Property : " + strSelectedProp);
                    // Reff file info
                    LoadUserSettingsColumn(strSelectedProp);

                    if (strSelectedProp.Contains("_W_"))
                    {
                        // For _W_ entries, keys are the rewritten full values now in the appdata
                        // document, and values are the originals still found in the backup.
                        foreach (KeyValuePair<string, string> kVal in InputFilePropertyListMap.Where(s => s.Value.Contains("_W_")))
                        {
                            // CARD must appear in both or in neither, so a CARD reference panel
                            // pairs only with CARD appdata panels.
                            if ((kVal.Key.Contains("CARD") && strSelectedProp.Contains("CARD")) || (!kVal.Key.Contains("CARD") && !strSelectedProp.Contains("CARD")))
                            {
                                // RefFileColumnMap is not cleared here, so every pair in this loop
                                // shares the reference columns loaded above.
                                AppdataColumnMap.Clear();
                                FieldNameMap.Clear();
                                LoadAppDataColumn(kVal.Key);
                                //appdataproperty
                                if (InputFilePropertyListMap.ContainsKey(kVal.Key))
                                {
                                    strSelectedAppDataProp = InputFilePropertyListMap[kVal.Key];
                                }
                                UpdateWorkspace(kVal.Key, strSelectedAppDataProp);
                            }
                        }
                        // Skips the single-panel path below, because the _W_ pairs were already
                        // handled in the loop.
                        continue;
                    }
                    // Appdata Selected Property Columns
                    LoadAppDataColumn(strSelectedProp);
                    //appdataproperty
                    if (InputFilePropertyListMap.ContainsKey(strActualProp))
                    {
                        // The appdata panel now carries the reference value, so its columns were
                        // found by strSelectedProp. The backup needs the original value from this
                        // map. Without an entry the value stays empty, and UpdateWorkspace skips
                        // the backup, View and JSON steps but still runs CompareColumns.
                        strSelectedAppDataProp = InputFilePropertyListMap[strActualProp];
                    }
                    UpdateWorkspace(strSelectedProp, strSelectedAppDataProp);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.AddLogToFile("Exception while comparing Files :" + ex.Message);
            }
        }
        /// <summary>
        ///  set APpdataProperty = Selected Property in Appdata to UserSettingProperty 
        /// IN NT8 CoLUmn profile lists VIX; but appdata having US_VX so Map US_VX to VIX
        /// </summary>
        /// <param name="UserSettingProperty"> Reff selected Property</param>
        /// <param name="AppDataProperty">Input file selected property which to compare with Reff file</param>
        /// <param name="bIsMW">Is MW layout</param>

        public static void UpdateWorkspace(string UserSettingProperty, string AppDataProperty, bool bIsMW = false)
        {
            // Order matters here. The backup columns must be mapped before CompareColumns reads
            // them, and CompareColumns fills FieldNameMap before UpdateSorting uses it.
            LoadAppDataBackUpColumns(AppDataProperty);
            UpdateViewPropertyOfUser(UserSettingProperty, AppDataProperty);
            // The reference value and the original appdata value serve as the new and old JSON
            // ids.
            UpdateJsonFile(UserSettingProperty, AppDataProperty);
            CompareColumns();
            UpdateSorting(UserSettingProperty);
        }
        /// <summary>
        /// Update the Sorting Field Name 
        /// </summary>
        /// <param name="SelectedProperty"></param>
        public static void UpdateSorting(string SelectedProperty)
        {
            // Sort entries are looked up by the reference value, which the appdata panel now
            // carries.
            if (!string.IsNullOrEmpty(SelectedProperty))
            {
                LoadAppDataSortingDetails(SelectedProperty);
                UpdateSortingFieldName();
            }
        }
        /// <summary>
        /// Update Sorting Field Name 
        /// </summary>
        public static void UpdateSortingFieldName()
        {
            string strFieldName = string.Empty;
            // Entries whose FieldName is not in FieldNameMap keep their name. Entries without a
            // FieldName child are skipped.
            foreach (XmlNode xmlColumn in AppDataSortList)
            {
                strFieldName = string.Empty;
                // Header
                XmlNode headerNode = xmlColumn.SelectSingleNode("property[@name = \"FieldName\"]");
                if (headerNode != null)
                {
                    string strSelectedCol = headerNode?.InnerText;
                    if (FieldNameMap.ContainsKey(strSelectedCol))
                    {
                        strFieldName = FieldNameMap[strSelectedCol];
                    }
                    // Update only to added field not for unbounded
                    if (!string.IsNullOrEmpty(strFieldName))
                    {
                        headerNode.InnerText = strFieldName;
                    }
                }
            }
            // Saved after each panel's sort update.
            AppdataDoc.Save(UserAppDataFile);
        }

        public static void LoadAppDataSortingDetails(string SelectedProperty)
        {
            // Property values are placed between single quotes in the XPath, so a value containing
            // an apostrophe makes the expression invalid, and SelectNodes throws.
            string nodeName = "//property[@value='" + SelectedProperty + "']";
            nodeName += "/property[@name = \"SortInfo\"]/property";
            AppDataSortList = AppdataDoc.SelectNodes(nodeName);
        }
        public static void UpdateViewPropertyOfUser(string reffileprop, string appdataproperty)
        {
            try
            {
                if (!string.IsNullOrEmpty(reffileprop) && !string.IsNullOrEmpty(appdataproperty))
                {
                    LoggerHelper.AddLogToFile("Updating View property: " + reffileprop);
                    // Both View nodes are found by the reference value, which the renamed appdata
                    // panel now shares. The appdata View content is replaced whole when it
                    // differs.
                    string UserSettingsNodeName = "//property[@value='" + reffileprop + "']";
                    UserSettingsNodeName += "/property[@name = \"View\"]";
                    XmlNode UserSettingsViewnode = Usersettingdoc.SelectSingleNode(UserSettingsNodeName);
                    string appdataNodeName = "//property[@value='" + reffileprop + "']";
                    // appdatavm is the appdata panel itself; missing SelectionMode and
                    // AllowLiveDataShaping children are appended to it.
                    XmlNode appdatavm = AppdataDoc.SelectSingleNode(appdataNodeName);
                    appdataNodeName += "/property[@name = \"View\"]";
                    XmlNode AppDataViewnode = AppdataDoc.SelectSingleNode(appdataNodeName);
                    if (UserSettingsViewnode != null && AppDataViewnode != null && AppDataViewnode.InnerXml != UserSettingsViewnode.InnerXml)
                    {
                        AppDataViewnode.InnerXml = UserSettingsViewnode.InnerXml;
                        AppdataDoc.Save(UserAppDataFile);
                    }
                    //SelectionMode
                    string selectionModeNodeName = "//property[@value='" + reffileprop + "']";
                    selectionModeNodeName += "/property[@name = \"SelectionMode\"]";

                    XmlNode SelectionModeUserSettingsViewnode = Usersettingdoc.SelectSingleNode(selectionModeNodeName);
                    // The presence check searches under appdataproperty, not under the panel held
                    // in appdatavm.
                    string appdataselectionModeNodeName = "//property[@value='" + appdataproperty + "']";
                    appdataselectionModeNodeName += "/property[@name = \"SelectionMode\"]";
                    if (AppdataDoc.SelectSingleNode(appdataselectionModeNodeName) == null && SelectionModeUserSettingsViewnode != null)
                    {
                        // If the appdata has no panel with the reference value, appdatavm is null,
                        // attr becomes null and the next line throws. The catch logs it, and
                        // AllowLiveDataShaping is not handled.
                        XmlElement tempChild = appdatavm?.OwnerDocument.CreateElement("property");
                        XmlAttribute attr = appdatavm?.OwnerDocument.CreateAttribute("name");
                        attr.Value = "SelectionMode";
                        tempChild.Attributes.Append(attr);
                        // The new element carries only a name attribute and the reference text.
                        tempChild.InnerText = SelectionModeUserSettingsViewnode.InnerText;
                        appdatavm?.AppendChild(tempChild);
                    }

                    string AllowLiveDataShapingNodeName = "//property[@value='" + reffileprop + "']";
                    AllowLiveDataShapingNodeName += "/property[@name = \"AllowLiveDataShaping\"]";
                    XmlNode AllowLiveDataShapingUserSettingsViewnode = Usersettingdoc.SelectSingleNode(AllowLiveDataShapingNodeName);
                    string appdataAllowLiveDataShapingNodeName = "//property[@value='" + appdataproperty + "']";
                    appdataAllowLiveDataShapingNodeName += "/property[@name = \"AllowLiveDataShaping\"]";
                    if (AppdataDoc.SelectSingleNode(appdataAllowLiveDataShapingNodeName) == null && AllowLiveDataShapingUserSettingsViewnode != null)
                    {
                        XmlElement tempChild = appdatavm?.OwnerDocument.CreateElement("property");
                        XmlAttribute attr = appdatavm?.OwnerDocument.CreateAttribute("name");
                        attr.Value = "AllowLiveDataShaping";
                        tempChild.Attributes.Append(attr);
                        tempChild.InnerText = AllowLiveDataShapingUserSettingsViewnode.InnerText;
                        appdatavm?.AppendChild(tempChild);
                    }
                    // Saved even when nothing changed.
                    AppdataDoc.Save(UserAppDataFile);
                }
            }
            catch (Exception e)
            {
                LoggerHelper.AddLogToFile("Exception updating View Property :" + e.Message);
            }
        }

        /// <summary>
        /// Moves JSON entries from the old panel id to the new one and writes the map back to the
        /// JSON file.
        /// </summary>
        public static void UpdateJsonFile(string NewId, string oldId)
        {
            try
            {
                if (!string.IsNullOrEmpty(UserJsonSettingFile))
                {
                    LoggerHelper.AddLogToFile("Reading JSON File");
                    if (!string.IsNullOrEmpty(NewId) && !string.IsNullOrEmpty(oldId))
                    {
                        // Each id is the text after its first "$": "UFTDockManager$REALTIME_2"
                        // gives "REALTIME_2". An id without "$" makes Substring throw, and the
                        // catch logs it.
                        string strNewid = NewId.Substring(NewId.IndexOf("$"))?.Remove(0, 1);
                        string strOldId = oldId.Substring(oldId.IndexOf("$"))?.Remove(0, 1);

                        // The check is "_W" without a trailing underscore, so any id containing _W
                        // returns here, and the JSON file is not written.
                        if (strNewid.Contains(@"_W") || strOldId.Contains(@"_W"))
                        {
                            return;
                        }
                        // Three keys move: COLOR_old to COLOR_new, COLOR_old_Isdefault to
                        // COLOR_new_Isdefault, and the bare old id to the bare new id.
                        string strOld = "COLOR_" + strOldId;
                        string strNew = "COLOR_" + strNewid;
                        LoggerHelper.AddLogToFile("Old KEY :" + strOld);
                        LoggerHelper.AddLogToFile("New Key: " + strNew);
                        if (UserSettingsjsonMap != null)
                        {
                            if (UserSettingsjsonMap.ContainsKey(strOld))
                            {
                                SettingsItem tmpVal = UserSettingsjsonMap[strOld];
                                UserSettingsjsonMap.Remove(strOld);
                                // Add throws if the new key already exists. The catch logs it, the
                                // file is not written, and any keys already moved stay moved in
                                // memory only.
                                UserSettingsjsonMap.Add(strNew, tmpVal);
                                LoggerHelper.AddLogToFile("Updated JSON file from " + strOld + " to" + strNew);
                            }

                            strOld = "COLOR_" + strOldId + "_Isdefault";
                            strNew = "COLOR_" + strNewid + "_Isdefault";
                            if (UserSettingsjsonMap.ContainsKey(strOld))
                            {
                                SettingsItem tmpVal = UserSettingsjsonMap[strOld];
                                UserSettingsjsonMap.Remove(strOld);
                                UserSettingsjsonMap.Add(strNew, tmpVal);
                                LoggerHelper.AddLogToFile("Updated JSON file from " + strOld + " to" + strNew);
                            }

                            if (UserSettingsjsonMap.ContainsKey(strOldId))
                            {
                                SettingsItem tmpVal = UserSettingsjsonMap[strOldId];
                                UserSettingsjsonMap.Remove(strOldId);
                                UserSettingsjsonMap.Add(strNewid, tmpVal);
                                LoggerHelper.AddLogToFile("Updated JSON file from " + strOldId + " to" + strNewid);
                            }

                        }
                        // The whole map is written on every call, even when no key moved. A null
                        // map is skipped by Serialize_Into_JsonFile.
                        Serialize_Into_JsonFile(UserSettingsjsonMap, UserJsonSettingFile);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.AddLogToFile("Json File Exception:" + ex.Message);
            }
        }

        public static void Serialize_Into_JsonFile<T>(T serializableObject, string strFilePath)
        {
            // Uses default serializer options. Any error while serializing or writing is swallowed
            // without logging.
            if (serializableObject == null) { return; }

            try
            {
                var options = new JsonSerializerOptions
                {
                };

                string jsonString = JsonSerializer.Serialize(serializableObject, options);
                System.IO.File.WriteAllText(strFilePath, jsonString);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Loads the reference columns of one panel and maps them by FieldName; columns without
        /// FieldName are not mapped. A repeated FieldName makes Add throw, so the catch logs it and
        /// stops mapping, while UserSettingsColumns stays set.
        /// </summary>
        public static void LoadUserSettingsColumn(string SelectedProperty)
        {
            try
            {
                string nodeName = "//property[@value='" + SelectedProperty + "']";
                nodeName += "/property[@name = \"Columns\"]/property";
                UserSettingsColumns = Usersettingdoc.SelectNodes(nodeName);
                Console.WriteLine("Number of User Settings column for Property " + SelectedProperty + " is " + UserSettingsColumns.Count.ToString());
                LoggerHelper.AddLogToFile("Number of User Settings column for Property " + SelectedProperty + " is " + UserSettingsColumns.Count.ToString());
                foreach (XmlNode xmlColumn in UserSettingsColumns)
                {
                    string strFieldName = xmlColumn.SelectSingleNode("property[@name = \"FieldName\"]")?.InnerText;
                    if (!string.IsNullOrEmpty(strFieldName))
                    {
                        RefFileColumnMap.Add(strFieldName, xmlColumn);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.AddLogToFile("Load User Settings Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// There is no catch here, so a failure reaches CompareTwoFiles and ends the run over the
        /// remaining panels. A count of zero leaves CompareColumns with nothing to do.
        /// </summary>
        public static void LoadAppDataColumn(string SelectedProperty)
        {
            string nodeName = "//property[@value='" + SelectedProperty + "']";
            nodeName += "/property[@name = \"Columns\"]/property";
            AppDataColumns = AppdataDoc.SelectNodes(nodeName);
            Console.WriteLine("Number of AppData column for Property " + SelectedProperty + " is " + AppDataColumns.Count.ToString());
            LoggerHelper.AddLogToFile("Number of AppData column for Property " + SelectedProperty + " is " + AppDataColumns.Count.ToString());
        }
        /// <summary>
        /// Load Appdata BAck up columns
        /// </summary>
        /// <param name="SelectedProperty"></param>
        public static void LoadAppDataBackUpColumns(string SelectedProperty)
        {
            try
            {
                if (!string.IsNullOrEmpty(SelectedProperty))
                {
                    LoggerHelper.AddLogToFile("Load AppData Back Up columns :" + SelectedProperty);
                    // Searched by the original value, which the backup document still carries
                    // after the working document has been renamed.
                    string nodeName = "//property[@value='" + SelectedProperty + "']";
                    nodeName += "/property[@name = \"Columns\"]/property";
                    AppDataBackUpcolumns = AppDataBackUpDoc.SelectNodes(nodeName);
                    foreach (XmlNode xmlColumn in AppDataBackUpcolumns)
                    {

                        if (xmlColumn != null)
                        {
                            // Header
                            XmlNode headerNode = xmlColumn.SelectSingleNode("property[@name = \"Header\"]");
                            if (headerNode == null)
                            {
                                // A backup column without Header borrows the header of the
                                // reference column with the same FieldName. A column without
                                // FieldName throws here; the catch logs it, and the remaining
                                // backup columns are not mapped.
                                XmlNode ColFieldNameNode = xmlColumn.SelectSingleNode("property[@name = \"FieldName\"]");
                                string strUserCol = ColFieldNameNode.InnerText;
                                if (RefFileColumnMap.ContainsKey(strUserCol))
                                {
                                    headerNode = RefFileColumnMap[strUserCol].SelectSingleNode("property[@name = \"Header\"]");
                                }
                            }
                            string strAppDataCol = headerNode?.InnerText;
                            // Keyed by header text, and the first column wins: if two backup
                            // columns are headed "Price", only the first is kept.
                            if (!string.IsNullOrEmpty(strAppDataCol) && !AppdataColumnMap.ContainsKey(strAppDataCol))
                            {
                                AppdataColumnMap.Add(strAppDataCol, xmlColumn);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.AddLogToFile("Exception while saving AppData Backup : " + ex.Message);
            }

        }

        /// <summary>
        /// Aligns the current appdata panel's columns with the reference by position. Column i is
        /// paired with reference column i only when their name attributes match. Missing Header,
        /// MaxWidth, ColumnFilterMode and SortMode are copied from the reference. When the
        /// FieldName differs, the column takes the reference field, and then order, width,
        /// visibility, filter and unbound settings are restored from the backup column matched by
        /// the reference header.
        /// </summary>
        public static void CompareColumns()
        {
            // Compare only Reff file properties available in InputFile
            // Do not Visible false columns Reff file
            // Update Header Text
            // Update Visible value 
            XmlNode BackUpVisibleNode = null;
            XmlNode UserVisibleNode = null;
            XmlNode AppDataColExpression = null;
            XmlNode UeserColExpression = null;
            XmlNode AppDataColNameNode = null;
            XmlNode UserColNameNode = null;
            string strUserCol = string.Empty;
            XmlNode AppDataColtmpNode = null;

            Console.WriteLine("Comparing the two files");
            LoggerHelper.AddLogToFile("Comparing the two files");
            try
            {
                // The bound is the appdata count. XmlNodeList returns null for an index past the
                // reference count, so extra appdata columns are left alone.
                for (int strIndex = 0; strIndex < AppDataColumns.Count; strIndex++)
                {
                    AppDataColtmpNode = null;
                    // A column without a name attribute throws here. The catch below logs it, and
                    // the rest of the panel is skipped.
                    if (UserSettingsColumns[strIndex] != null && AppDataColumns[strIndex].SelectSingleNode("@name").InnerText == UserSettingsColumns[strIndex].SelectSingleNode("@name").InnerText)
                    {
                        // AppDataColExpression is reused further down. It holds the
                        // AllowUnboundExpressionEditor node, or else the UnboundExpression node,
                        // or null.
                        AppDataColExpression = AppDataColumns[strIndex].SelectSingleNode("property[@name = \"AllowUnboundExpressionEditor\"]");
                        if (AppDataColExpression != null)
                        {
                            // An appdata column with the editor flag "true" is left untouched
                            // unless the reference column also has "true"; a reference flag of
                            // "false" or no flag at all both skip it.
                            if (AppDataColExpression.InnerText == "true" && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"AllowUnboundExpressionEditor\"]")?.InnerText != "true")
                            {
                                continue;
                            }
                        }
                        else
                        {
                            AppDataColExpression = AppDataColumns[strIndex].SelectSingleNode("property[@name = \"UnboundExpression\"]");
                            // Without the flag, a non-empty UnboundExpression that the reference
                            // column lacks also skips the column.
                            if (AppDataColExpression != null && !string.IsNullOrEmpty(AppDataColExpression.InnerText) && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"UnboundExpression\"]") == null)
                            {
                                continue;
                            }
                        }
                        //Update Header Text
                        if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]") == null && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]") != null)
                        {
                            // A missing Header is copied from the reference with a System.String
                            // type attribute, and the document is saved after each such insertion.
                            XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                            XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                            attr.Value = "Header";
                            tempChild.Attributes.Append(attr);
                            attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("type");
                            attr.Value = "System.String";
                            tempChild.Attributes.Append(attr);
                            tempChild.InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText;
                            AppDataColumns[strIndex].AppendChild(tempChild);
                            AppdataDoc.Save(UserAppDataFile);
                        }
                        //MaxWidth
                        if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"MaxWidth\"]") == null && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"MaxWidth\"]") != null)
                        {
                            // MaxWidth and ColumnFilterMode are copied the same way, but without a
                            // type attribute.
                            XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                            XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                            attr.Value = "MaxWidth";
                            tempChild.Attributes.Append(attr);
                            tempChild.InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"MaxWidth\"]").InnerText;
                            AppDataColumns[strIndex].AppendChild(tempChild);
                            AppdataDoc.Save(UserAppDataFile);
                        }
                        // ColumnFilterMode
                        if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"ColumnFilterMode\"]") == null && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"ColumnFilterMode\"]") != null)
                        {
                            XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                            XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                            attr.Value = "ColumnFilterMode";
                            tempChild.Attributes.Append(attr);
                            tempChild.InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"ColumnFilterMode\"]").InnerText;
                            AppDataColumns[strIndex].AppendChild(tempChild);
                            AppdataDoc.Save(UserAppDataFile);
                        }

                        // A FieldName that differs from the reference starts the rebinding. A
                        // column lacking FieldName in either document throws here.
                        if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText != UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText)
                        {
                            Console.WriteLine("Binding Update FieldName: " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText + " To " + UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText);
                            LoggerHelper.AddLogToFile("Binding Update FieldName: " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText + " To " + UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText);
                            // The appdata FieldName is overwritten first. The old name is still
                            // available from the backup column when FieldNameMap is filled.
                            AppDataColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText;
                            // The rest of the rebinding needs a Header in both columns; without
                            // one, only the FieldName changes.
                            if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]") != null && UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]") != null)
                            {
                                strUserCol = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText;

                                AppDataColNameNode = AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Name\"]");
                                UserColNameNode = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Name\"]");
                                // The Name child follows the reference. It is removed when the
                                // reference has none, added with the reference text when only the
                                // reference has one, and left as it is otherwise.
                                if (AppDataColNameNode != null && UserColNameNode == null)
                                {
                                    AppDataColumns[strIndex].RemoveChild(AppDataColNameNode);
                                }
                                else if (AppDataColNameNode == null && UserColNameNode != null)
                                {
                                    XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                    XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                    attr.Value = "Name";
                                    tempChild.Attributes.Append(attr);
                                    tempChild.InnerText = UserColNameNode.InnerText;
                                    AppDataColumns[strIndex].AppendChild(tempChild);
                                }
                                // The backup column is found by the reference header, because
                                // AppdataColumnMap is keyed by backup headers.
                                if (AppdataColumnMap.ContainsKey(strUserCol))
                                {
                                    AppDataColtmpNode = AppdataColumnMap[strUserCol];
                                }
                                if (AppDataColtmpNode != null)
                                {
                                    // Records the backup FieldName against the new FieldName for
                                    // the sort entries, for example "Last" to "LastPrice". A
                                    // repeated backup FieldName makes Add throw, which ends the
                                    // loop.
                                    FieldNameMap.Add(AppDataColtmpNode.SelectSingleNode("property[@name = \"FieldName\"]").InnerText, AppDataColumns[strIndex].SelectSingleNode("property[@name = \"FieldName\"]").InnerText);
                                    Console.WriteLine("Visible Index Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText + " To " + AppDataColtmpNode.SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText);
                                    LoggerHelper.AddLogToFile("Visible Index Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText + " To " + AppDataColtmpNode.SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText);
                                    // VisibleIndex must exist in both columns; the backup order
                                    // replaces the current one.
                                    AppDataColumns[strIndex].SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"VisibleIndex\"]").InnerText;

                                    // Width and ActualWidth are copied only when they are present
                                    // in both columns.
                                    if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Width\"]") != null && AppDataColtmpNode.SelectSingleNode("property[@name = \"Width\"]") != null)
                                    {
                                        LoggerHelper.AddLogToFile("Width Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Width\"]").InnerText + " To " + AppDataColtmpNode.SelectSingleNode("property[@name = \"Width\"]").InnerText);
                                        AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Width\"]").InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"Width\"]").InnerText;
                                    }
                                    if (AppDataColtmpNode.SelectSingleNode("property[@name = \"ActualWidth\"]") != null && AppDataColumns[strIndex].SelectSingleNode("property[@name = \"ActualWidth\"]") != null)
                                    {
                                        LoggerHelper.AddLogToFile("ActualWidth Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText + " To " + AppDataColtmpNode.SelectSingleNode("property[@name = \"ActualWidth\"]").InnerText);
                                        AppDataColumns[strIndex].SelectSingleNode("property[@name = \"ActualWidth\"]").InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"ActualWidth\"]").InnerText;
                                    }

                                    UserVisibleNode = AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Visible\"]");
                                    BackUpVisibleNode = AppDataColtmpNode.SelectSingleNode("property[@name = \"Visible\"]");
                                    // The backup's AllowUnboundExpressionEditor node decides two
                                    // things below: whether Visible may be removed, and what
                                    // happens to AppDataColExpression. When only the backup has
                                    // the flag, UnboundType, UnboundExpression and the flag are
                                    // all copied from the backup, and a backup lacking UnboundType
                                    // or UnboundExpression throws.
                                    UeserColExpression = AppDataColtmpNode.SelectSingleNode("property[@name = \"AllowUnboundExpressionEditor\"]");

                                    // Visible follows the backup. It is removed when the backup
                                    // lacks it and has no editor flag, overwritten when both
                                    // columns have it, and added when only the backup has it.
                                    if (UserVisibleNode != null && BackUpVisibleNode == null && UeserColExpression == null)
                                    {
                                        AppDataColumns[strIndex].RemoveChild(UserVisibleNode);
                                    }
                                    else if (UserVisibleNode != null && BackUpVisibleNode != null)
                                    {
                                        UserVisibleNode.InnerText = BackUpVisibleNode.InnerText;
                                    }
                                    else if (UserVisibleNode == null && BackUpVisibleNode != null)
                                    {
                                        XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                        XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                        attr.Value = "Visible";
                                        tempChild.Attributes.Append(attr);
                                        tempChild.InnerText = BackUpVisibleNode.InnerText;
                                        AppDataColumns[strIndex].AppendChild(tempChild);
                                    }
                                    // AutoFilterCriteria mirrors the backup exactly: it is added,
                                    // overwritten or removed to match.
                                    XmlNode AppDataFilterNode = AppDataColumns[strIndex].SelectSingleNode("property[@name = \"AutoFilterCriteria\"]");
                                    XmlNode BackUpFilterNode = AppDataColtmpNode.SelectSingleNode("property[@name = \"AutoFilterCriteria\"]");
                                    if (AppDataFilterNode == null && BackUpFilterNode != null)
                                    {
                                        XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                        XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                        attr.Value = "AutoFilterCriteria";
                                        tempChild.Attributes.Append(attr);
                                        tempChild.InnerText = BackUpFilterNode.InnerText;
                                        AppDataColumns[strIndex].AppendChild(tempChild);
                                    }
                                    else if (AppDataFilterNode != null && BackUpFilterNode != null)
                                    {
                                        AppDataFilterNode.InnerText = BackUpFilterNode.InnerText;
                                    }
                                    else if (AppDataFilterNode != null && BackUpFilterNode == null)
                                    {
                                        AppDataColumns[strIndex].RemoveChild(AppDataFilterNode);
                                    }

                                    // Unbound columns and Expression
                                    if (AppDataColExpression != null && UeserColExpression == null)
                                    {
                                        AppDataColumns[strIndex].RemoveChild(AppDataColExpression);
                                    }
                                    else if (AppDataColExpression != null && UeserColExpression != null)
                                    {
                                        AppDataColExpression.InnerText = UeserColExpression.InnerText;
                                    }
                                    else if (AppDataColExpression == null && UeserColExpression != null)
                                    {
                                        // UnboundType
                                        XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                        XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                        attr.Value = "UnboundType";
                                        tempChild.Attributes.Append(attr);
                                        tempChild.InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"UnboundType\"]").InnerText;
                                        AppDataColumns[strIndex].AppendChild(tempChild);
                                        // UnboundExpression
                                        tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                        attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                        attr.Value = "UnboundExpression";
                                        tempChild.Attributes.Append(attr);
                                        tempChild.InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"UnboundExpression\"]").InnerText;
                                        AppDataColumns[strIndex].AppendChild(tempChild);
                                        // AllowUnboundExpressionEditor
                                        tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                                        attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                                        attr.Value = "AllowUnboundExpressionEditor";
                                        tempChild.Attributes.Append(attr);
                                        tempChild.InnerText = AppDataColtmpNode.SelectSingleNode("property[@name = \"AllowUnboundExpressionEditor\"]").InnerText;
                                        AppDataColumns[strIndex].AppendChild(tempChild);
                                    }
                                }
                                // The header finally takes the reference text, so the backup
                                // lookup above had to use the reference header rather than this
                                // one.
                                if (AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText != UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText)
                                {
                                    Console.WriteLine("Header Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText + " To " + UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText);
                                    LoggerHelper.AddLogToFile("Header Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText + " To " + UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText);
                                    AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText;
                                }
                            }
                        }
                        //UnboundType
                        if (UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]") != null && AppDataColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]") != null && !UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]").InnerText.Equals(AppDataColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]").InnerText))
                        {
                            // When both columns have UnboundType with different text, a new
                            // UnboundType element with the reference text is appended, and the
                            // existing element stays in place.
                            XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                            XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                            attr.Value = "UnboundType";
                            tempChild.Attributes.Append(attr);
                            tempChild.InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]").InnerText;
                            AppDataColumns[strIndex].AppendChild(tempChild);
                            AppdataDoc.Save(UserAppDataFile);
                            LoggerHelper.AddLogToFile("Update Field " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText + " UnboundType : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]").InnerText + " To " + UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"UnboundType\"]").InnerText);
                        }

                        // A missing SortMode is copied from the reference and saved at once.
                        if (UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"SortMode\"]") != null && AppDataColumns[strIndex].SelectSingleNode("property[@name = \"SortMode\"]") == null)
                        {
                            XmlElement tempChild = AppDataColumns[strIndex].OwnerDocument.CreateElement("property");
                            XmlAttribute attr = AppDataColumns[strIndex].OwnerDocument.CreateAttribute("name");
                            attr.Value = "SortMode";
                            tempChild.Attributes.Append(attr);
                            tempChild.InnerText = UserSettingsColumns[strIndex].SelectSingleNode("property[@name = \"SortMode\"]").InnerText;
                            AppDataColumns[strIndex].AppendChild(tempChild);
                            AppdataDoc.Save(UserAppDataFile);
                            LoggerHelper.AddLogToFile("SortMode Update : " + AppDataColumns[strIndex].SelectSingleNode("property[@name = \"Header\"]").InnerText + " To Custom");
                        }
                    }
                }
                // The final save covers the rebinding changes, which are not saved inside the
                // loop.
                AppdataDoc.Save(UserAppDataFile);
            }
            catch (Exception ex)
            {
                LoggerHelper.AddLogToFile("Exception Occured :" + ex.Message);
            }
        }

        public static void SaveInputBackUpFile()
        {
            string strBakFilename = Path.GetFileName(UserAppDataFile);
            // The backup name appends a 14-digit timestamp (month, day, four-digit year, 12-hour
            // hour, minutes, seconds) and ".xml" to the full file name. For example, "layout.xml"
            // becomes "layout.xml" followed by the digits and ".xml".
            string strFilename = strBakFilename + DateTime.Now.ToString("MMddyyyyhhmmss") + ".xml";
            // String.Replace swaps every occurrence of the file name in the path, including any
            // folder name that contains it.
            string backUpFile = UserAppDataFile.Replace(strBakFilename, strFilename);
            // Written from the in-memory document, which still matches the file, because only
            // reads have happened since it was loaded.
            AppdataDoc.Save(backUpFile);
            Console.WriteLine("Back Up File Created:" + backUpFile);
            LoggerHelper.AddLogToFile("Back Up File Created:" + backUpFile);
            // Reloading from disk gives a separate document, so later edits to AppdataDoc do not
            // reach the backup columns.
            LoadAppDataBackUpFile(backUpFile);

            // update layout versions to match reff file 
            XmlNode LayoutnodeUser = Usersettingdoc.SelectSingleNode("XtraSerializer/property[@name = \"#LayoutVersion\"]");
            XmlNode LayoutnodeAppData = AppdataDoc.SelectSingleNode("XtraSerializer/property[@name = \"#LayoutVersion\"]");
            // Throws NullReferenceException, which is not caught, when either file lacks
            // #LayoutVersion. Reaching this line means only that the versions differ or that one
            // of them is missing.
            LayoutnodeAppData.InnerText = LayoutnodeUser.InnerText;
            AppdataDoc.Save(UserAppDataFile);
            LoggerHelper.AddLogToFile("Updating the LayoutVersion in User Settings file:" + LayoutnodeUser.InnerText);
        }
        #endregion
    }
}
