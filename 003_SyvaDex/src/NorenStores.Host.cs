using System.Diagnostics;
using System.Windows.Media;
using SyreVex;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    internal static partial class NorenStores
    {
        /// <summary>
        /// The program's own connection and brokers, as the plug-ins get them (PluginsLoader hands
        /// them to each accepted plug-in after login, when all three exist).
        /// </summary>
        public static INorenApi MarketApi => Noren_ApiMain;
        public static IOrderApi OrderApi => norenBroker;
        public static IReqApi RequestApi => reqBroker;

        public static ExchMsgViewModel exchMsgViewModel;

        /// <summary>
        /// The ids assigned to the logged-in user as the API notifier receives them.
        /// </summary>
        public static AssignedStore AssignedStore = new AssignedStore();

        public static NotificationPopup NotificationPopup = new NotificationPopup();

        public static RedParamStore RedParamStore = new RedParamStore();

        /// <summary>
        /// The release date shown after the version in the login log line: the date the program
        /// file was written (ddMMMyyyy).
        /// </summary>
        public static string APP_REL_DATE => System.IO.File.GetLastWriteTime(Environment.ProcessPath ?? typeof(NorenStores).Assembly.Location).ToString("ddMMMyyyy");

        /// <summary>
        /// The rows last copied from a book or watch (a list of MarketWatchItem, HoldingsItem or
        /// PositionsItem), for a paste into a market watch.
        /// </summary>
        public static object CopiedItems;

        /// <summary>
        /// The id that names the session's log: the executable path's id until login, then the
        /// user id.
        /// </summary>
        public static string LogId = string.Empty;

        private static ImageSource _appIcon;

        public static void SetAppStatus(MilaBex.NorenConstants.AppStatus status)
        {
            AppStatus = status;
        }

        /// <summary>
        /// Before an external sign-in starts again (LoginExtAuth): the login reply subscription of
        /// the previous sign-in's client id is dropped and that id is forgotten.
        /// </summary>
        public static void ResetLoginSession()
        {
            string previousEui = loginWindowViewModel?.MyClientEUI;
            if (!string.IsNullOrEmpty(previousEui) && Noren_ApiMain != null)
            {
                Noren_ApiMain.NorenApi_RemoveSubscription(AppConstants.LOGINREQ, Noren_ApiMain.GetRequestEndPoint(), new[] { AppConstants.ClientEUI, previousEui }, true);
            }
            if (loginWindowViewModel != null)
            {
                loginWindowViewModel.MyClientEUI = string.Empty;
            }
        }

        public static void SetLogId(string id)
        {
            LogId = id ?? string.Empty;
        }

        /// <summary>
        /// The executable's own icon, read once.
        /// </summary>
        public static ImageSource GetAppIcon()
        {
            if (_appIcon == null)
            {
                try
                {
                    using System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
                    _appIcon = icon?.GetImageSource();
                }
                catch (System.Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            }
            return _appIcon;
        }
    }
}
