/*
 * Shared constants for the IPO report and watch plugins: plugin identity and roles, privilege
 * names, request-type tags, and the board-type values the watch list compares against.
 */
using System;

namespace NorenReportPlugin
{
    public static class NorenReportConstants
    {
        public const string NOREN_REPORT_SUB_KEY = "NOREN_REPORT";
        public const string NOREN_REPORT_GET = "slOrdGtAOrdsIPO";
        public const string STR_ATO = "ATO";
        public const Int32 PLUGIN_SCHEMA = 103;
        public const string PLUGIN_VERSION = "1.1.0";
        public const string PLUGIN_BUILD = "20250505";
        public const string PLUGIN_NAME = "IPOReport";
        public const string PLUGIN_ROLE = "AR_PLUG_IPOREPORT";
        public const string PLUGIN_WATCH_ROLE = "AR_PLUG_IPO_WATCH";
        public const string PLUGIN_NAME_IPOWATCH = "IPOWatch";
       

        //Privilege
        public const string USER_PRIV_ADMIN = "slOrdGtAOrdsIPO:admin";
        /// <summary>
        /// The privilege names use the text of NOREN_REPORT_GET as a prefix, followed by a role
        /// level.
        /// </summary>
        public const string USER_PRIV_REGION = "slOrdGtAOrdsIPO:region";
        public const string USER_PRIV_DEALER = "slOrdGtAOrdsIPO:dealer";
        public const string USER_PRIV_INVESTOR = "slOrdGtAOrdsIPO:investor";

        //Req Type Codes
        public const string GET_IPO_LIST = "ylGtIPOListA:";
        public const string UPDATE_APP_NUM = "ylStIPOSeqNum:";
        public const string GET_IPO_WATCH_LIST = "ylGtIPOList:";

        /// <summary>
        /// IPOWatchViewModel compares a reply's board type with EXCH_NIPO to choose ORD_OPEN.
        /// </summary>
        public const string EXCH_NIPO = "NIPO";
        public const string EXCH_BIPO = "BIPO";

        /// <summary>
        /// Static rather than const, so it is read at run time and can be reassigned.
        /// </summary>
        public static string ORD_OPEN = "Open";

    }
}
