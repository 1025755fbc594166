/*
 * Deletes the cache and settings data under the configured base folder, by category, after the
 * user confirms. btnClear_Click first checks the login state, the base folder and that at least
 * one checkbox is ticked, then asks for a Yes. It then resolves the native folder and removes
 * scrip files, the scrip preference file, user settings along with any extra subfolders, and
 * database and AppData caches. Afterwards it offers to pick a different base folder and stores it
 * in UFT_SettingStore.BaseFolderPath. Exceptions that reach the outer catch are logged and the
 * window closes.
 */
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using System;
using System.IO;
using System.Windows;

namespace SyvaDex.CALVERIX_Windows
{
    public sealed partial class ClearCacheWin : WindowBase
    {
        public ClearCacheWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole clear sequence. Validation failures show a message and return with the
        /// window still open, so the user can change the selection.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // With no logged-in user, or a logged-out app status, the window closes without
            // touching any files.
            if (string.IsNullOrEmpty(NorenStores.userData.LoggedInUser) || NorenStores.AppStatus == NorenConstants.AppStatus.LoggedOut)
            {
                base.Close();
                return;
            }

            string baseFolder = UFT_SettingStore.BaseFolderPath;

            if (string.IsNullOrWhiteSpace(baseFolder))
            {
                UFT_Helper.ShowMessageBox(this, "Must", "Base Folder is empty", NorenConstants.IconType.Error);
                return;
            }

            // IsChecked is a nullable bool, so this test only blocks the action when all four
            // boxes are explicitly false.
            if (chkScripCache.IsChecked == false && chkPrefCache.IsChecked == false && ScrpCustomization.IsChecked == false && chkBaseSQLite.IsChecked == false)
            {
                UFT_Helper.ShowMessageBox(this, "Must", "Select any to perform", NorenConstants.IconType.Error);
                return;
            }

            // Continues only when the dialog returns 1, which this code treats as Yes; any other
            // answer returns with nothing deleted.
            if (UFT_Helper.ShowMessageBox(this, "Careful!!", "Please ensure you select the correct base folder, as this action can't be undone.\n\nAre you sure you want to perform this action?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
            {
                return;
            }

            try
            {
                // The stored path is mapped through GetNativePath; an empty result ends the
                // handler silently with the window still open.
                string sBaseFolder = NorenStores.GetNativePath(baseFolder);
                if (string.IsNullOrEmpty(sBaseFolder)) { return; }

                if (!Directory.Exists(sBaseFolder))
                {
                    UFT_Helper.ShowMessageBox(this, "Must", "Folder doesn't exists\n" + baseFolder, NorenConstants.IconType.Error);
                    return;
                }

                // User Settings
                string defSettingsPath = sBaseFolder + CALVERIXConstants.EXE_FOLDER + @"\User";

                // Customization
                string defCustomizationPath = sBaseFolder + CALVERIXConstants.WEB_FOLDER + @"\Config";

                // Scrip Caches
                string defScripsPath = sBaseFolder + CALVERIXConstants.SCRIP_FOLDER + @"\";
                string defScripsSQLitePath = sBaseFolder + CALVERIXConstants.DATABASE_FOLDER;

                string[] dir;

                // Only the top-level files of the scrip folder are deleted; its subfolders are
                // left in place.
                if (chkScripCache.IsChecked == true && Directory.Exists(defScripsPath))
                {
                    DirectoryInfo di = new DirectoryInfo(defScripsPath);
                    FileInfo[] files = di.GetFiles();
                    if (files != null)
                    {
                        foreach (FileInfo file in files)
                        {
                            // A failed delete here is not caught locally, so it jumps to the outer
                            // catch and skips every later step.
                            file.Delete();
                        }
                    }
                }

                if (ScrpCustomization.IsChecked == true && File.Exists(defCustomizationPath + @"\" + CALVERIXConstants.SCRIP_PREF_FILE))
                {
                    File.Delete(defCustomizationPath + @"\" + CALVERIXConstants.SCRIP_PREF_FILE);
                }

                if (chkPrefCache.IsChecked == true)
                {
                    if (Directory.Exists(defSettingsPath))
                    {
                        DirectoryInfo di = new DirectoryInfo(defSettingsPath);
                        FileInfo[] files = di.GetFiles();
                        if (files != null)
                        {
                            foreach (FileInfo file in files)
                            {
                                file.Delete();
                            }
                        }
                    }

                    string defSettingsConfig = sBaseFolder + CALVERIXConstants.EXE_FOLDER + @"\User\Head_User_Settings.xml";
                    string defScripPref = sBaseFolder + CALVERIXConstants.EXE_FOLDER + @"\pref.json";

                    if (File.Exists(defScripPref))
                    {
                        File.Delete(defScripPref);
                    }

                    if (File.Exists(defSettingsConfig))
                    {
                        File.Delete(defSettingsConfig);
                    }

                    // Removes, recursively, every immediate subfolder of the base folder except
                    // the four known ones. For example, with Web, Exe and Temp present, only Temp
                    // is deleted. Names are compared by exact, case-sensitive string equality.
                    dir = Directory.GetDirectories(sBaseFolder);
                    if (dir != null)
                    {
                        foreach (string s in dir)
                        {
                            DirectoryInfo di = new DirectoryInfo(s);

                            if (di.Name == CALVERIXConstants.WEB_FOLDER || di.Name == CALVERIXConstants.DATABASE_FOLDER || di.Name == CALVERIXConstants.EXE_FOLDER || di.Name == CALVERIXConstants.SCRIP_FOLDER)
                            {
                                continue;
                            }
                            Directory.Delete(s, true);
                        }
                    }
                }

                if (chkBaseSQLite.IsChecked == true)
                {
                    //SQLite
                    if (Directory.Exists(defScripsSQLitePath))
                    {
                        // Each step in this section has its own empty catch, so a locked file or
                        // folder is skipped and the remaining steps still run.
                        try
                        {
                            Directory.Delete(defScripsSQLitePath, true); // True for recursive deletion
                            // The database folder is recreated empty, so it still exists after
                            // clearing.
                            Directory.CreateDirectory(defScripsSQLitePath);
                        }
                        catch
                        {
                        }
                    }

                    if (Directory.Exists(sBaseFolder + CALVERIXConstants.SCRIP_DATABASE_FOLDER))
                    {
                        try
                        {
                            Directory.Delete(sBaseFolder + CALVERIXConstants.SCRIP_DATABASE_FOLDER, true); // True for recursive deletion
                        }
                        catch
                        {
                        }
                    }

                    // The local folder sits under the roaming ApplicationData path, not under the
                    // base folder, so this branch also affects data outside the selected folder.
                    string exeAppPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + CALVERIXConstants.LOCAL_FOLDER;

                    //Clear Local AppData Folder
                    string LocalExePath = string.Format(exeAppPath + @"\WebCache");
                    if (Directory.Exists(LocalExePath))
                    {
                        try
                        {
                            Directory.Delete(LocalExePath, true); // True for recursive deletion
                        }
                        catch
                        {
                        }
                    }

                    string LocalSettingsPath = string.Format(exeAppPath + @"\settings_v1.dat");
                    if (File.Exists(LocalSettingsPath))
                    {
                        try
                        {
                            File.Delete(LocalSettingsPath);
                        }
                        catch
                        {
                        }
                    }

                    // Unlike the steps above, this call has no existence check or local try. A
                    // missing folder raises DirectoryNotFoundException into the outer catch, so
                    // the success message is not shown.
                    string[] csvFiles = Directory.GetFiles(exeAppPath, "*.csv");
                    foreach (string dbFile in csvFiles)
                    {
                        try
                        {
                            File.Delete(dbFile);
                        }
                        catch
                        {
                        }
                    }
                }

                // The same success text is logged and shown whichever checkboxes were ticked.
                NotifyManager.NotifyLog("Scrip Cache Cleared successfully!", popUp: true);
                // A result of 1 means Yes and goes on to the folder picker; any other answer
                // closes the window.
                if (UFT_Helper.ShowMessageBox(this, "Success", "Scrip Cache Cleared successfully!\n\nDo you want to select different folder?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, false, string.Empty) != 1)
                {
                    this.Close();
                    return;
                }

                string folderPath = string.Empty;
                using (var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    folderBrowserDialog.Description = "Select your existing base folder";
                    folderBrowserDialog.ShowNewFolderButton = false;

                    // The dialog result is ignored. A cancel leaves SelectedPath empty, which the
                    // check below turns into a close.
                    folderBrowserDialog.ShowDialog();

                    folderPath = folderBrowserDialog.SelectedPath;
                }

                if (string.IsNullOrWhiteSpace(folderPath))
                {
                    this.Close();
                    return;
                }


                // The new base folder is saved without checking its contents; the window then
                // closes below.
                UFT_SettingStore.BaseFolderPath = folderPath;
            }
            catch (Exception ex)
            {
                // Only exceptions that escape the inner empty catches reach here; steps that
                // finished before the failure are not undone.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage("ClearCacheWin<btnClear_Click>", string.Empty, NorenConstants.LogMsgType.Error);
            }
            // Reached after a new folder is saved or after an exception; the earlier returns
            // either close the window themselves or leave it open.
            this.Close();
        }
    }
}
