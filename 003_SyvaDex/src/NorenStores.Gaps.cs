using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SyvaDex
{
    internal static partial class NorenStores
    {
        /// <summary>
        /// The role names of the last role-names reply, as the role manager loaded them; the dealer
        /// window offers them as the roles to assign.
        /// </summary>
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
        /// The account lock the order checks obey (unlocked at start).
        /// </summary>
        public static AccountLockState AccountLock = new AccountLockState();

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
    }
}
