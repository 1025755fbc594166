/*
 * Holds 25 name strings for profile, rule, MTM, RMS state and live-data entries in one public
 * static list.
 */
using System.Collections.Generic;
using System.Windows;

namespace SyvaDex
{
    public static class RMConst
    {
        /// <summary>
        /// Casing differs between entries, for example "MtmKill" and "MTMCutOffGet", so a default
        /// Contains check needs the exact spelling shown.
        /// </summary>
        public static List<string> Profile = new List<string>()
        {
            "ProfileDel",
            "ProfileGet",
            "ProfileList",
            "ProfilePut",
            "ProfileUpdt",
            "RuleEval",
            "RulesAvailable",
            "RulesGet",
            "RulesPut",
            "RulesDel",
            "MtmKill",
            "MtmManage",
            "MTMTradeAllowed",
            "MTMCutOffGetTerminal",
            "MTMCutOffGetAll",
            "MTMCutOffGet",
            "MtmCutoffSave",
            "MTMCutOffDelTerminal",
            "MTMCutOffDelAll",
            "MtmCutOffDel",
            "RmsStateList",
            "RmsStateGet",
            "RmsStateSave",
            "RmsStateDel",
            "SubscribeREDLiveData",
        };
    }
}
