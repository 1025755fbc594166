using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SyreVex;
using OmsProtos;
using System.Security.Policy;

using static SyreVex.ApiConstants;


namespace MutualFundPlugin
{
    /// <summary>
    /// Static registry of watch groups, one view model per group name.
    /// </summary>
    public class MarketWatchStore
    {
        public static ObservableCollection<string> GrpNames { get; set; } = new ObservableCollection<string>();
        public static ObservableCollection<PreDefGrpItem> PreDefGrpNames { get; set; } = new ObservableCollection<PreDefGrpItem>();
        public static Dictionary<string, List<string>> PreDefWatch = new Dictionary<string, List<string>>();
        public static Dictionary<string, List<string>> UserWatchGrps = new Dictionary<string, List<string>>();
        public static List<string> loadedPreDefGrps = new List<string>();
        public static Dictionary<string, MFSearchWinViewModel> _groups = new Dictionary<string, MFSearchWinViewModel>();

        public MarketWatchStore()
        {
        }

        /// <summary>
        /// Creating the store with a known name does nothing, so a name maps to one model.
        /// Predefined groups stay out of GrpNames, which lists only user groups.
        /// </summary>
        public MarketWatchStore(string grpName, bool bPreDef = false)
        {
            if (_groups.ContainsKey(grpName))
            {
                return;
            }
            MFSearchWinViewModel wvm = new MFSearchWinViewModel(grpName);
            _groups.Add(grpName, wvm);
            if (!bPreDef)
            {
                GrpNames.Add(grpName);
            }
        }

        public MFSearchWinViewModel getModel(string name)
        {
            if (_groups.ContainsKey(name))
            {
                return _groups[name];
            }
            return null;
        }

        /// <summary>
        /// Config name may be "Group:Category"; the data is a comma list of items. A name already
        /// registered is ignored.
        /// </summary>
        public static void AddToPreDefinedGrp(ConfigData cfgData)
        {
            if (cfgData == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(cfgData.Name) || string.IsNullOrWhiteSpace(cfgData.Data))
            {
                return;
            }
            if (!PreDefWatch.ContainsKey(cfgData.Name))
            {
                string[] lstExchToken = cfgData.Data.Split(',');
                if (lstExchToken == null
                    || (lstExchToken != null && lstExchToken.Length == 0))
                {
                    return;
                }
                PreDefGrpItem preDefItem = GetPreDefGrpItem(cfgData.Name);
                if (preDefItem == null)
                {
                    return;
                }
                PreDefGrpNames.Add(preDefItem);
                // Keyed by the group part only, so two categories under one group name keep only
                // the first item list.
                if (!PreDefWatch.ContainsKey(preDefItem.GrpName))
                {
                    PreDefWatch.Add(preDefItem.GrpName, new List<string>(lstExchToken));
                }
            }
        }

        /// <summary>
        /// A name with more than one ":" is rejected; one without ":" falls into "Others".
        /// </summary>
        private static PreDefGrpItem GetPreDefGrpItem(string name)
        {
            PreDefGrpItem myItem = new PreDefGrpItem();
            if (name.Contains(":"))
            {
                var spiltByCat = name.Split(':');
                if (spiltByCat == null || (spiltByCat != null && spiltByCat.Length != 2))
                {
                    return null;
                }
                myItem.actualName = spiltByCat[0];
                myItem.GrpName = spiltByCat[0];
                myItem.GrpCat = spiltByCat[1];
            }
            else
            {
                myItem.actualName = name;
                myItem.GrpName = name;
                myItem.GrpCat = "Others";
            }
            return myItem;
        }

        /// <summary>
        /// strExchToken must be "exch|token"; with no "|" the index 1 access throws. The flags are
        /// not used here.
        /// </summary>
        public static void AddScripToGroup(string strGroupName, string strExchToken, bool bRestore = false, bool bDontSub = false)
        {
            if (!_groups.ContainsKey(strGroupName))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Watch Group not found!", IconType.Error);
                return;
            }
            MFSearchWinViewModel watchModel = _groups[strGroupName];
            if (watchModel == null)
            {
                return;
            }
            string[] lstItems = strExchToken.Split('|');
            // Scrips added this way mark the watch as not user defined before the info request
            // goes out.
            watchModel.IsUserDefinedWatch = false;
            ReqHandler.Send_GetScripsInfoRequest(watchModel.OnScripInfoResponse, lstItems[0], lstItems[1], strGroupName, true);
        }

        public static void AddtoWatchList(string strGroupName, Scripdetails details)
        {
            if (!_groups.ContainsKey(strGroupName))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Error", "Watch Group not found!", IconType.Error);
                return;
            }
            MFSearchWinViewModel watchModel = _groups[strGroupName];
            if (watchModel == null)
            {
                return;
            }

            MFWatchItem scripItem = MutualFundStores.scripstore.AddScripDetailsToWatch(details);
            watchModel.AddtoWatchList(scripItem);
        }
    }
}
