/*
 * Reads the user info file into a key/value dictionary and copies selected keys into static
 * settings used across the application. LoadAppConfig must run first: it calls GetAppConfigValues,
 * which fills DictConfigs and then calls LoadAdditionalPaths to rewrite the additional-path entry
 * and build FavUsersList. After that, the public fields are set from GetConfigValue. Most fields
 * keep their initial value when a key is absent, but a few are assigned the lookup directly and
 * become null. Later callers read the settings through GetConfigValue or the fields, and
 * GetMultiUserCredit and GetBasketName look up FavUsersList.
 */
using CozyMQ.Messages;
using MilaBex;
using DevExpress.Xpf.Core;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Policy;
using System.Text;
using System.Text.Json.Nodes;
using System.Windows;

namespace SyvaDex
{
    internal static partial class UFTConfig
    {
        /// <summary>
        /// Trimmed key/value pairs from the user info file. On a duplicate key the first occurrence
        /// wins, except the additional-folder-path entry, which LoadAdditionalPaths overwrites.
        /// </summary>
        private static Dictionary<string, string> DictConfigs = new Dictionary<string, string>();
        /// <summary>
        /// Maps a bracketed label to its path. It is kept only when at least two labels were found.
        /// </summary>
        public static Dictionary<string, string> FavUsersList = new Dictionary<string, string>();
        public static string Username = string.Empty;
        public static bool IsDemoMode = false;
        /// <summary>
        /// Stays 1 unless the position-multiplier key holds exactly "^", which sets it to -1.
        /// </summary>
        public static int DefaultPosMultiplier = 1;
        public static bool OrderDlgMaximize = true;
        public static bool IsByPassLoginWin = false;
        public static bool CheckOrderMargin = true;

        public static bool ExitWhenLogin = false;
        public static string LogLevelMode = MQClientSettings.LogLevelError;

        public static bool LinkedProPostition = false;
        public static bool LinkedProOrderbook = false;
    
        public static string mPwd2Fa = string.Empty;
        public static string mPAN_PEKRAN_10 = string.Empty;
        public static string mPAN_LAST5 = string.Empty;
        public static string mDLFL_DOB = string.Empty;
        /// <summary>
        /// LoadAppConfig switches this between CONFIG_PWD and CONFIG_PWD2FA.
        /// </summary>
        public static string mPWD = NorenConstants.CONFIG_PWD;
        public static List<string> AutoTradePaths = new List<string>();
        public static string UpdatedClientsShortName = string.Empty;
        public static string UpdatedExeFileName = string.Empty;

        public static string UserMsg = "Welcome Noren User\r\nRegards Noren";

        public static void LoadAppConfig()
        {
            // This must run before any read below, because until the dictionary is filled every
            // GetConfigValue call returns null. If the file is missing, the helper still returns
            // normally after requesting shutdown, so the reads below run against an empty
            // dictionary.
            GetAppConfigValues();

            string tmpStr = string.Empty;
            tmpStr = GetConfigValue(NorenConstants.DEMOMODE);
            // Only an exact match with YES enables demo mode. A missing key gives null and
            // therefore false.
            IsDemoMode = tmpStr == NorenConstants.YES ? true : false;

            // Username becomes null when the key is absent, unlike the fields below that are
            // guarded by IsNullOrEmpty.
            Username = GetConfigValue(NorenConstants.DEFAULTUSERNAME);

            tmpStr = GetConfigValue(NorenConstants.MAX_ORDER_DLG);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                OrderDlgMaximize = GeneralConvertor.GetBoolValue(tmpStr);
            }
            
            tmpStr = GetConfigValue(NorenConstants.USERMSG);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // The file stores a line break as the two characters backslash and n. A value of
                // Hi\nAll becomes two lines.
                tmpStr = tmpStr.Replace("\\n", Environment.NewLine);
                UserMsg = tmpStr;
            }
            
            tmpStr = GetConfigValue(NorenConstants.POSMULTIPLIER);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // Any non-empty value other than "^" leaves the multiplier unchanged.
                if (tmpStr == "^")
                {
                    DefaultPosMultiplier = -1;
                }
            }

            // Any value other than AUTO_BYPASS_LOGIN_YES, including a missing key, sets this to
            // false.
            IsByPassLoginWin = GetConfigValue(NorenConstants.AUTO_BYPASS_LOGIN_WIN) == NorenConstants.AUTO_BYPASS_LOGIN_YES?true:false;

            tmpStr = GetConfigValue(NorenConstants.CHECK_ORDER_MARGIN);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                CheckOrderMargin = GeneralConvertor.GetBoolValue(tmpStr);
            }

            tmpStr = GetConfigValue(NorenConstants.AUTO_EXIT_AFTER_LOGIN);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                ExitWhenLogin = GeneralConvertor.GetBoolValue(tmpStr);
            }

            //log details
            tmpStr = GetConfigValue(NorenConstants.LOG_LEVEL_MODE);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // An unrecognised level leaves LogLevelMode at its current value, which is
                // initially the error level.
                if (tmpStr.Equals(NorenConstants.LOG_LEVEL_ALL))
                {
                    LogLevelMode = NorenConstants.LOG_LEVEL_ALL;
                }
                else if (tmpStr.Equals(NorenConstants.LOG_LEVEL_DEBUG))
                {
                    LogLevelMode = NorenConstants.LOG_LEVEL_DEBUG;
                }
                else if (tmpStr.Equals(MQClientSettings.LogLevelError))
                {
                    LogLevelMode = MQClientSettings.LogLevelError;
                }
            }

            tmpStr = GetConfigValue(NorenConstants.CHECK_IS_LINKED_PRO);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                LinkedProPostition = GeneralConvertor.GetBoolValue(tmpStr);
            }

            tmpStr = GetConfigValue(NorenConstants.CHECK_IS_LINKED_PRO_OB);
            if (!string.IsNullOrEmpty(tmpStr))
            {
                LinkedProOrderbook = GeneralConvertor.GetBoolValue(tmpStr);
            }

            mPAN_LAST5 = GetConfigValue(NorenConstants.CONFIG_PAN_LAST5);
            mPAN_PEKRAN_10 = GetConfigValue(NorenConstants.CONFIG_PAN_PEKRAN_10);

            if (string.IsNullOrWhiteSpace(mPAN_PEKRAN_10))
            {
                // This falls back to the CONFIG_KRPAN entry, whose value GetAppConfigValues may
                // already have replaced with its regex result.
                mPAN_PEKRAN_10 = GetConfigValue(NorenConstants.CONFIG_KRPAN);
            }

            mDLFL_DOB = GetConfigValue(NorenConstants.CONFIG_YRDPUKCD_BOD);

            if (string.IsNullOrWhiteSpace(mDLFL_DOB))
            {
                mDLFL_DOB = NorenConstants.CONFIG_YRDPUKCD_BORT;
            }

            mPwd2Fa = GetConfigValue(NorenConstants.CONFIG_PWDPWE2F);
            // Any non-blank value under the 2FA-enabled key selects CONFIG_PWD2FA. What that value
            // says does not matter.
            mPWD = string.IsNullOrWhiteSpace(GetConfigValue(NorenConstants.CONFIG_PWD2FA_ENABLED)) ? NorenConstants.CONFIG_PWD : NorenConstants.CONFIG_PWD2FA;

            tmpStr = GetConfigValue(NorenConstants.CONFIG_AUTO_TRADE_FOLDER_PATH);

            if (!string.IsNullOrWhiteSpace(tmpStr))
            {
                // The split does not trim, so "a, b" gives "a" and " b", and "a,,b" keeps an empty
                // middle entry.
                string[] autoTradePath = tmpStr.Split(',');
                AutoTradePaths = autoTradePath.ToList();
            }

            if (AutoTradePaths == null)
            {
                AutoTradePaths = new List<string>();
            }

            UpdatedClientsShortName = GetConfigValue(NorenConstants.CONFIG_UPDATED_FILE_CLIENTS_SHORTNAME);

            if (string.IsNullOrWhiteSpace(UpdatedClientsShortName))
            {
                UpdatedClientsShortName = UFTConstants.CONFIG_CONST_UPDATED_FILE_CLIENTS_SHORTNAME;
            }
        }

        /// <summary>
        /// Returns null for a blank key, an absent key or an exception. The lookup uses the
        /// dictionary's default comparer and is therefore case-sensitive.
        /// </summary>
        public static string GetConfigValue(string keyName)
        {
            if (string.IsNullOrWhiteSpace(keyName))
            {
                return null;
            }

            try
            {
                string val;
                if (DictConfigs.TryGetValue(keyName, out val))
                {
                    return val;
                }
                return null;

            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return null;
        }

        private static void GetAppConfigValues()
        {
            try
            {
                // A missing file shows an error and asks the application to shut down. Execution
                // then returns to the caller.
                if (!File.Exists(UFTConstants.USERINFO_FILE_PATH))
                {
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.MessageCaption, "User info file not found", MilaBex.NorenConstants.IconType.ERROR);
                    Application.Current.Shutdown();
                    return;
                }

                var lines = File.ReadAllLines(UFTConstants.USERINFO_FILE_PATH);

                // An empty file returns before LoadAdditionalPaths, so FavUsersList stays empty.
                if (lines == null || lines.Length == 0)
                {
                    return;
                }

                // A one-line file is taken as the whole configuration in base64. Text that is not
                // base64 makes FromBase64String throw, and the catch below logs it, leaving the
                // dictionary empty.
                if (lines.Length == 1)
                {
                    //if encoded value
                    string encStr = lines[0];
                    string dt = string.Empty;
                    // Decoding is ASCII, so any byte above 127 becomes '?'.
                    dt = Encoding.ASCII.GetString(Convert.FromBase64String(encStr));

                    if (string.IsNullOrWhiteSpace(dt))
                    {
                        return;
                    }

                    // Only '\n' splits lines. A '\r' left by CRLF endings is removed by the Trim
                    // calls below.
                    lines = dt.Split('\n');

                    if (lines == null || lines.Length == 0)
                    {
                        return;
                    }
                }

                foreach (string line in lines)
                {
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        continue;
                    }

                    // A line must split into exactly two parts on COLON. Only the first separator
                    // splits, so a value that itself contains the separator is kept whole.
                    string[] objStr = line.Split(new string[] { NorenConstants.COLON }, 2, StringSplitOptions.None);

                    if (objStr != null)
                    {
                        // A line without the COLON separator gives one part and is skipped.
                        if (objStr.Length != 2)
                        {
                            continue;
                        }

                        objStr[0] = objStr[0].Trim();
                        objStr[1] = objStr[1].Trim();

                        if (objStr[0] == NorenConstants.CONFIG_KRPAN)
                        {
                            // For the CONFIG_KRPAN key, a value holding both auto-login markers is
                            // kept raw in UpdatedExeFileName. The stored value is then replaced by
                            // SafeParse_RegularExp's result for FAV_AUTOLOGIN_PATTERN.
                            if (objStr[1].Contains(NorenConstants.FAV_AUTOLOGIN_OPT) && objStr[1].Contains(NorenConstants.FAV_AUTOLOGIN_END))
                            {
                                UpdatedExeFileName = objStr[1];
                                objStr[1] = GeneralConvertor.SafeParse_RegularExp(objStr[1], NorenConstants.FAV_AUTOLOGIN_PATTERN, string.Empty);
                                
                            }
                        }
                        
                        if (!string.IsNullOrEmpty(objStr[0]))
                        {
                            // A line that starts with the separator has an empty key and is
                            // dropped.
                            DictConfigs.TryAdd(objStr[0], objStr[1]);
                        }
                    }

                }

                // This runs only after every line is stored, because it reads and then overwrites
                // the additional-folder-path entry.
                LoadAdditionalPaths();

            }
            catch (Exception ex)
            {
                // An exception stops parsing partway. Keys added before it stay in the dictionary,
                // and LoadAdditionalPaths is skipped.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Any non-blank config value takes precedence, even one that is not the yes constant. The
        /// privilege check needs NorenStores.userData to be loaded already.
        /// </summary>
        public static void CheckLoginBypassRequired()
        {
            string str = GetConfigValue(NorenConstants.AUTO_BYPASS_LOGIN_WIN);
            if (!string.IsNullOrWhiteSpace(str))
            {
                return;
            }

            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.ADMIN || NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.SUPER_USER)
            {
                IsByPassLoginWin = true;
            }
        }

        internal static void GetMultiUserCredit(out string path, out string u, out string activeKey)
        {
            // All three outputs stay empty unless the stored active path is a key of FavUsersList.
            // The login value read below may be null.
            path = u = activeKey = string.Empty;

            //ActivePath
            string activePath = NorenStores.settingsStore.GetValue(UFTConstants.CONFIG_CONST_AT_PATH,string.Empty);

            if (string.IsNullOrWhiteSpace(activePath) || !FavUsersList.ContainsKey(activePath))
            {
                return;
            }

            activeKey = activePath;
            path = FavUsersList[activePath];
            u = GetConfigValue(NorenConstants.CONFIG_MULTIUSER_LOGIN);
        }

        internal static void LoadAdditionalPaths()
        {
            // Entries look like a bracketed label followed by a path. The label becomes a
            // FavUsersList key, and the path without the label replaces the stored entry.
            string tmpStr = GetConfigValue(NorenConstants.CONFIG_ADDITIONAL_FOLDER_PATH);
            List<string> addPathsList = null;

            if (!string.IsNullOrEmpty(tmpStr))
            {
                addPathsList = new List<string>(tmpStr.Split(','));
            }

            if (addPathsList == null || addPathsList.Count == 0)
            {
                return;
            }

            // Processing happens only when the first entry has '['. Otherwise the stored value
            // stays as written and FavUsersList stays empty.
            if (!addPathsList[0].Contains('['))
            {
                return;
            }

            List<string> StrList = new List<string>();

            foreach (string strval in addPathsList)
            {
                // Within an entry, the label is the text between the first '[' and the first ']'.
                // For "[A]x" that gives Substring(1, 1), which is "A". A '[' with no later ']'
                // gives a negative length, so Substring throws and the error reaches the caller's
                // catch.
                if (strval.Contains('[') || strval.Contains(']'))
                {
                    int index_sb = strval.IndexOf('[');
                    int index_sb_end = strval.IndexOf(']');

                    string val = strval.Substring(index_sb + 1, index_sb_end - index_sb - 1);

                    // An entry with a blank label is dropped from both FavUsersList and the
                    // rewritten value.
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        val = val.Trim();

                        // strref is the entry with FAV_AUTOLOGIN_OPT, the label and
                        // FAV_AUTOLOGIN_END removed as one piece of text.
                        string strref = strval.Replace(NorenConstants.FAV_AUTOLOGIN_OPT + val + NorenConstants.FAV_AUTOLOGIN_END, string.Empty);

                        // For a repeated label, the first path stays in the map, but every path
                        // still goes into StrList.
                        if (!FavUsersList.ContainsKey(val))
                        {
                            FavUsersList.Add(val, strref);
                        }

                        StrList.Add(strref);
                    }
                }
            }

            // A single favourite is discarded here, while the rewritten path list below is still
            // stored.
            if (FavUsersList.Count < 2)
            {
                FavUsersList.Clear();
            }

            if (StrList.Count > 0)
            {
                // Entries without brackets were never added to StrList, so they disappear from the
                // stored value.
                DictConfigs[NorenConstants.CONFIG_ADDITIONAL_FOLDER_PATH] = string.Join(",", StrList);
            }
        }

        internal static string GetBasketName(string val)
        {
            // Returns the label whose path equals val, taking the first match in dictionary order.
            if (string.IsNullOrWhiteSpace(val) || FavUsersList.Count == 0)
            {
                return string.Empty;
            }

            try
            {
                var kvp = FavUsersList.FirstOrDefault(x => x.Value == val);
                // When nothing matches, FirstOrDefault returns a default pair whose Key is null,
                // so the result is null rather than empty.
                return kvp.Key;
            }
            catch
            {
            }

            return string.Empty;
        }
    }
}
