using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaDex
{
    internal static partial class NorenStores
    {
        /// <summary>
        /// The rows selected in the positions tree (the tree's own list, refilled on each selection).
        /// </summary>
        public static ObservableCollection<SyvaDex.UFT_Stores.PositionsItem> PositionTreeData;

        /// <summary>
        /// The application's configuration as the option strategy entry reads it (AppConfigManager).
        /// </summary>
        public static AppConfigManager AppConfigManager { get; } = new AppConfigManager();

        /// <summary>
        /// A fresh request handle (the source part of a request's echo "entity|source|reqNo"): letters
        /// and digits, between minLength and maxLength of them.
        /// </summary>
        public static string getAllocHandle(int minLength, int maxLength)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            int length = System.Random.Shared.Next(minLength, maxLength + 1);
            return string.Create(length, chars, (span, c) => { for (int i = 0; i < span.Length; i++) span[i] = c[System.Random.Shared.Next(c.Length)]; });
        }

        /// <summary>
        /// The dock windows the invoker opened, by caption (market watches by upper-cased name),
        /// so a second open of the same caption activates the window already there.
        /// </summary>
        public static Dictionary<string, SyreVex.UFT_DockWindow> HashdocWindow = new Dictionary<string, SyreVex.UFT_DockWindow>();

        /// <summary>
        /// The window requests (name, or name and first parameter) already forwarded once.
        /// </summary>
        public static List<string> strWindowParams = new List<string>();

        /// <summary>
        /// How windows open: docked (DefaultMode), light, regular or queued pop-undock mode.
        /// </summary>
        public static MilaBex.NorenConstants.AppStatus CurrentLayoutMode = MilaBex.NorenConstants.AppStatus.DefaultMode;

        public static void UpdateUICommuncatedStatus(MilaBex.NorenConstants.AppStatus mode)
        {
            CurrentLayoutMode = mode;
        }

        /// <summary>
        /// The full path of a folder as typed (environment variables expanded, separators the
        /// system's own), ending with a separator so names can be appended; empty when the text is
        /// empty or no valid path.
        /// </summary>
        public static string GetNativePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return string.Empty;
            try
            {
                string full = System.IO.Path.GetFullPath(System.Environment.ExpandEnvironmentVariables(path.Trim()));
                return System.IO.Path.EndsInDirectorySeparator(full) ? full : full + System.IO.Path.DirectorySeparatorChar;
            }
            catch (System.Exception ex) when (ex is System.ArgumentException || ex is System.NotSupportedException || ex is System.IO.PathTooLongException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The account lock the order checks obey (unlocked at start).
        /// </summary>
        public static AccountLockState AccountLock = new AccountLockState();

        /// <summary>
        /// The role names of the last role-names reply, as the role manager loaded them; the dealer
        /// window offers them as the roles to assign.
        /// </summary>
        public static ObservableCollection<string> userRolesList = new ObservableCollection<string>();

        public static ObservableCollection<string> GetBranchedRoleIds()
        {
            return userRolesList;
        }

        // Iceberg algo orders: the algo type its lists and requests are keyed by, the modify
        // request's tag and the log source of its replies (the name stands in for each value).
        public const string AqTypeAlgoIceberg = nameof(AqTypeAlgoIceberg);
        public const string AqModifyIceberg = nameof(AqModifyIceberg);
        public const string AlgoIcebergLog = nameof(AlgoIcebergLog);
        /// <summary>
        /// Role that sends option scrips of the basket window to the log form instead of the
        /// basket.
        /// </summary>
        public const string QUERYLOGFORM = nameof(QUERYLOGFORM);

        /// <summary>
        /// Search key prefix of the NSE cash market scrips ("exchange:instrument:" form, instrument
        /// left open).
        /// </summary>
        public const string NOREN_NSE_CM_PREFIX = "NSE:";

        /// <summary>
        /// The user's scrip search mode (ScripSearchBox.SetSearchBoxMode: 0 trading symbol,
        /// 1 symbol name, 2 unique key, 3 company name, 4 ISIN), stored preference.
        /// </summary>
        public static int CurrentSearchScripsMode => settingsStore.GetValue(UFTConstants.SEARCH_SCRIPS_MODE_TAG, 0);

        /// <summary>
        /// The day of the scrip data the searches run on: the date of the latest exchange download
        /// of the scrip master (empty when none is recorded). The combined snap quote's search box
        /// shows it until something is typed.
        /// </summary>
        public static string dataLoadDay => MilaBex.UFT_Convertor.GetDate(System.Linq.Enumerable.Max(System.Linq.Enumerable.Select(ScripsStore.ExchDwnldInfos.Values, info => info.UpdTime).Append(0UL)));
    }

    /// <summary>
    /// IsOtherUser: the logged-in user trades for others (any user but a client): such a user may
    /// open the option strategy entry on any scrip or algo order, a client only on the option chain's
    /// selection.
    /// </summary>
    internal sealed class AppConfigManager
    {
        public bool IsOtherUser => NorenStores.userData != null && NorenStores.userData.UserPrivilege != MilaBex.NorenConstants.UserPrev.CLIENT;
    }
}
