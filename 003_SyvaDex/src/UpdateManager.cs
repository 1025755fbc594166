/*
 * Checks a server for a newer build and installs it across two runs of the app. On construction it
 * prepares a per-user update folder and reads a small JSON status file. CheckForUpdates then
 * fetches the update description, compares versions, and either downloads the installer or reuses
 * one already downloaded. The static UpdateStatus links the two runs: empty means download and
 * record "No" without installing, and "No" means the next run starts the saved installer, clears
 * the status and shuts the app down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace SyvaDex;

///<summary>
///UFT AutoUpdate manager
///</summary>
public sealed class UpdateManager
{
    /// <summary>
    /// Shared by all instances and saved under the IgnoreThisVersion key; the values acted on here
    /// are empty and "No".
    /// </summary>
    public static string UpdateStatus = string.Empty;
    public static string UpdateStatusFile = "UFT_UpdateStatus.json";

    private readonly HttpClient oHttpClient;
    private string sExePath;
    private string sUpdateFolder = "UFT_Updates";
    private string sUpdateDir;
    private string sUpdateUrl;

    /// <summary>
    /// Set only in the constructor, from the status file as it was read then, so it does not follow
    /// later changes to UpdateStatus during the same run.
    /// </summary>
    private bool bRetryInstall;
    /// <summary>
    /// Update manager constructor
    /// </summary>
    /// <param name="updateUrl"></param>
    public UpdateManager(string updateUrl)
    {
        try
        {
            // Installers and the status file both live in this per-user folder under local
            // application data, which is created if missing.
            sUpdateDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), sUpdateFolder);
            if (!Directory.Exists(sUpdateDir))
                Directory.CreateDirectory(sUpdateDir);
            sUpdateUrl = updateUrl;
            oHttpClient = new HttpClient();
            // The timeout is long because this same client also downloads the whole installer.
            oHttpClient.Timeout = TimeSpan.FromMinutes(30);
            oHttpClient.DefaultRequestHeaders.UserAgent.TryParseAdd(UFT_Helper.GetUserAgent() ?? string.Empty);
            sExePath = Process.GetCurrentProcess().MainModule.FileName;

            // Read update status JSON file and check whether user has selected Ignore or ReTry earlier to download and
            // install this version.
            var fileName = $"{sUpdateDir}\\{UpdateStatusFile}";
            var UpdateFileItems = new Dictionary<string, string>();
            // The null check below guards against the helper leaving the reference null.
            UFT_Helper.TryDeserializeFile(fileName, ref UpdateFileItems);
            if (UpdateFileItems != null)
            {
                if (UpdateFileItems.ContainsKey($"IgnoreThisVersion"))
                    UpdateStatus = UpdateFileItems[$"IgnoreThisVersion"];
            }

            if (!string.IsNullOrEmpty(UpdateStatus))
            {
                // Only the exact value "No" arms the retry. Any other stored value leaves
                // bRetryInstall false, and CheckForUpdates then neither downloads nor reuses an
                // installer.
                if (UpdateStatus == "No")
                    bRetryInstall = true;
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage(string.Empty, string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            UFT_Helper.LogException(ex);
        }
    }

    public async Task CheckForUpdates()
    {
        UFT_Helper.ShowLogMessage(string.Empty, string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
        // Check for updates
        try
        {
            var updateInfo = await GetUpdateDetails(sUpdateUrl);
            if (updateInfo != null)
            {
                // When the server gives only a file name, the download URL is built from the base
                // URL. For example, base 'updates' becomes 'updates/', FileName 'A.exe' gives
                // 'updates/A.exe', and the URL suffix is then appended unless it is already
                // present.
                if (string.IsNullOrEmpty(updateInfo.DownloadUrl) && !string.IsNullOrEmpty(updateInfo.FileName))
                {
                    // Adds '/' unless the URL already ends with one, a null URL becoming "/". The
                    // field itself is changed, so the slash stays for later use.
                    sUpdateUrl += (sUpdateUrl?.EndsWith("/") ?? false ? string.Empty : "/");
                    updateInfo.DownloadUrl = $"{sUpdateUrl}{updateInfo.FileName}";
                    if (!updateInfo.DownloadUrl.Contains(UFT_Helper.GetUrlSuffix()))
                        updateInfo.DownloadUrl += UFT_Helper.GetUrlSuffix();
                }
                if (IsUpdateAvailable(updateInfo))
                {
                    UFT_Helper.ShowLogMessage($":: New update is available :: {updateInfo.Version}", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                    UFT_Helper.ShowLogMessage(":: Downloading update... ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                    string installerPath = string.Empty;
                    // First run for this version: old installers are cleared and the new one is
                    // downloaded, but nothing is launched until a later run.
                    if (string.IsNullOrEmpty(UpdateStatus))
                    {
                        try
                        {
                            // Removes only .exe files whose names start with the folder name,
                            // searching subfolders as well. A failure here is logged and the
                            // download still goes ahead.
                            var files = Directory.GetFiles(sUpdateDir, $"{sUpdateFolder}*.exe", SearchOption.AllDirectories);
                            if (files != null && files.Length > 0)
                            {
                                foreach (var file in files)
                                {
                                    File.Delete(file);
                                    UFT_Helper.ShowLogMessage($"Deleted:: {file}");
                                }
                                UFT_Helper.ShowLogMessage($":: Old installers removed successfully ::");
                            }
                        }
                        catch (Exception ex)
                        {
                            UFT_Helper.ShowLogMessage(":: Old Installer cleanup failed:; ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                            UFT_Helper.LogException(ex);
                        }

                        installerPath = await DownloadUpdate(updateInfo.DownloadUrl);
                        if (!string.IsNullOrEmpty(installerPath))
                            UFT_Helper.ShowLogMessage($":: New update downloaded successfully ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                    }
                    else if (bRetryInstall)
                    {
                        // Retry run: the installer is looked for at the same path DownloadUpdate
                        // writes to, taken from the same URL. Whether the file exists is not
                        // checked here.
                        var fileName = Path.GetFileName(updateInfo.DownloadUrl);
                        installerPath = Path.Combine(sUpdateDir, fileName);
                    }
                    // An empty path means either the download failed or UpdateStatus held a value
                    // other than empty or "No"; both cases are logged as a failed download.
                    if (!string.IsNullOrEmpty(installerPath))
                        RunInstaller(installerPath);
                    else
                        UFT_Helper.ShowLogMessage($":: New update download failed ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                }
                else
                    UFT_Helper.ShowLogMessage(":: UFT application is on latest version ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage(":: Update check failed ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            UFT_Helper.LogException(ex);
        }
    }

    /// <param name="updateDetails"></param>
    /// <returns></returns>
    public bool IsUpdateAvailable(UpdateDetails updateDetails)
    {
        try
        {
            // Any exception while parsing, such as from a null Version, counts as no update.
            return IsNewerVersion(UFTSettings.UFT_Version, updateDetails.Version);
        }
        catch
        {
            return false;
        }
    }

    /// <param name="v"></param>
    /// <returns></returns>
    private (long version, int patch) ParseVersion(string v)
    {
        // The text before the first '_' is the base number and the text after it is the patch tag;
        // anything after a second '_' is ignored.
        var parts = v.Split('_'); // Split by '_' (for patch versions)
        long version = MilaBex.UFT_Convertor.GetLongValue(parts[0]); // Convert main version number

        // -1 marks a missing patch tag, so a tagged build with the same base ranks above an
        // untagged one.
        int patch = -1; // Default patch level
        if (parts.Length > 1)
        {
            // A tag with no digits, including an empty tag after a trailing '_', gives 0.
            // Otherwise all its digits are joined, so 'Hk1' gives 1 and 'A1B2' gives 12.
            string patchPart = parts[1];

            // If all characters are letters (e.g., "Hk", "Hl"), set patch = 0
            if (patchPart.All(c => !char.IsDigit(c)))
                patch = 0;
            // If patch contains numbers (e.g., "Hk1", "Hl5"), extract the number
            else
                patch = SyreVex.GeneralConvertor.GetIntValue(new string(patchPart.Where(char.IsDigit).ToArray()));
        }

        return (version, patch);
    }

    /// <param name="currentVersion"></param>
    /// <param name="updateVersion"></param>
    /// <returns></returns>
    public bool IsNewerVersion(string currentVersion, string updateVersion)
    {
        (long currentBase, int currentPatch) = ParseVersion(currentVersion);
        (long updateBase, int updatePatch) = ParseVersion(updateVersion);

        // Compare base versions
        if (currentBase > updateBase) return false;
        // Example: current '105_Hk' against '105_Hk2' has equal bases and patches 0 and 2, so the
        // update is newer. '105' against '105_Hk' compares -1 with 0 and is also newer, while
        // equal versions are not.
        if (currentBase < updateBase) return true;

        // If base versions are the same, compare patch numbers
        return currentPatch < updatePatch;
    }

    /// <summary>
    /// Check for updates from UFT updates directory
    /// </summary>
    /// <returns></returns>
    private async Task<UpdateDetails> GetUpdateDetails(string UpdatesUrl)
    {
        try
        {
            // The file name is appended to the URL unchanged, so the base URL is expected to end
            // with '/'. JSON names must match the UpdateDetails properties exactly, since default
            // serializer options are case-sensitive. Any failure is logged and gives null, which
            // CheckForUpdates treats as nothing to do.
            var json = await oHttpClient.GetStringAsync($"{(UpdatesUrl)}UFT_UpdateDetails.json");
            return JsonSerializer.Deserialize<UpdateDetails>(json);
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage("UFT update check failed", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            UFT_Helper.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Download the latest update
    /// </summary>
    /// <param name="downloadUrl"></param>
    /// <returns></returns>
    private async Task<string> DownloadUpdate(string downloadUrl)
    {
        try
        {
            // The local name is the last segment of the URL, the same rule the retry path uses to
            // find the file again.
            var fileName = Path.GetFileName(downloadUrl);
            var installerPath = Path.Combine(sUpdateDir, fileName);
            // GetAsync buffers the whole response before returning, within the client's 30-minute
            // timeout. A non-success status throws, so the method returns null.
            using var response = await oHttpClient.GetAsync(downloadUrl);
            response.EnsureSuccessStatusCode();
            // FileMode.Create overwrites an earlier download with the same name.
            using var fs = new FileStream(installerPath, FileMode.Create, FileAccess.Write);
            await response.Content.CopyToAsync(fs);
            return installerPath;
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage(":: UFT update download failed ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            UFT_Helper.LogException(ex);
            return null;
        }
    }

    /// <param name="installerPath"></param>
    private void RunInstaller(string installerPath)
    {
        // Run the installer and exit the current version
        try
        {
            // The first pass only records "No" so that the next start installs; the downloaded
            // file is not run now.
            if (string.IsNullOrEmpty(UpdateStatus))
            {
                UpdateStatus = "No";
                SaveUpdateStatus();
            }
            else if (bRetryInstall)
            {
                // The status is cleared before launching, so if the install does not complete, the
                // next run starts the cycle again with a fresh download.
                UpdateStatus = string.Empty;
                SaveUpdateStatus();

                UFT_Helper.ShowLogMessage($":: Installer path: {installerPath}", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                // The returned value is discarded, and shutdown follows either way.
                _ = SyreVex.ApiUtils.Safe_StartProcess(installerPath);

                // exit the current application
                System.Windows.Application.Current.Shutdown();
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage(":: Run the UFT installer exe failed ::", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
            UFT_Helper.LogException(ex);
        }
    }
    public void SaveUpdateStatus()
    {
        // Writes a single-key dictionary under the same key the constructor reads back.
        string fileName = $"{sUpdateDir}\\{UpdateStatusFile}";
        var dict = new Dictionary<string, string>
            {
                { $"IgnoreThisVersion", UpdateStatus }
            };

        UFT_Helper.TrySave2File(dict, fileName);
    }
}
