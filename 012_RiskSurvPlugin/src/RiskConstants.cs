/*
 * Holds the request and subscription codes used with NorenApi, the plug-in identity values that
 * RiskSurvPluginMain reads, and a per-install app-data path.
 */
using System;
using System.Reflection;

namespace RiskSurvPlugin
{
    public static class RiskConstants
    {
        /// <summary>
        /// Subscription key that SubHandler adds and removes; the next code is the request that
        /// ReqHandler registers and sends.
        /// </summary>
        internal const string NOREN_RED_SURV_SUB = "RS";
        internal const string NOREN_RED_SURVIELLANCE_GET_ALL = "rSurGtAl";

        public const string LIMIT_SEPERATOR = "^";
        public const int PLUGIN_SCHEMA = 103;
        public const string PLUGIN_VERSION = "1.6.9";
        public const string PLUGIN_NAME = "Risk Dashboard";
        public const string PLUGIN_ROLE = "AR_PLUG_RISKSURV";
        public const string PLUGIN_BUILD_NUM = "20230109";

        public static string STR_APPNAME = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        public static string STR_EXEPATH = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Static initialisers run in textual order, so this must stay below STR_EXEPATH; moved
        /// above it, GetHashCode would run on null.
        /// </summary>
        public static int HASH_EXEPATH = STR_EXEPATH.GetHashCode();
        /// <summary>
        /// Yields AppData\&lt;assembly name&gt;\&lt;hash of install folder&gt;\ with a trailing
        /// backslash, so each install folder gets its own subfolder.
        /// </summary>
        public static string STR_APPDATA = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + '\\'
              + STR_APPNAME + '\\' + HASH_EXEPATH + '\\';
        public static string UFT_FILE_PLUGIN_LAYOUTS = "RiskLayOut.xml";

    }
}
