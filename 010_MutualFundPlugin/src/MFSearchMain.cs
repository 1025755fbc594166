using SyreVex;
using OmsProtos;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using static SyreVex.ApiConstants;

namespace MutualFundPlugin
{
    /// <summary>
    /// MEF export for the scheme search watch.
    /// </summary>
    [Export(typeof(SyreVex.IUFTPlugin))]
    public class MFSearchMain : SyreVex.IUFTPlugin
    {
        public PluginParameters args { get; set; }

        public string PluggerCaption
        {
            get
            {
                return string.Format(PluggerName ?? "");
            }
        }

        public SyreVex.IUFTActions uftActions { get; set; }

        public string PluginVersion { get; set; } = "1.3.0";
        private bool _loadlogin = false;
        public bool LoadonLogin { get => _loadlogin; set { _loadlogin = value; } }
        public string PluggerName { get; set; } = "Watch";

        public string PluggerRoleKey { get; set; } = "AR_PLUG_MUTUALFUND";

        public int NPlugSchema { get; set; } = 103; //default value

        public string PluginIntegrationID { get; set; }

        private List<string> _client = new List<string>();
        private MutualFundSearchWin mfsearchwin = MutualFundStores.mfsearchwin;

        /// <summary>
        /// Each open reapplies the search box setup on the shared window instance.
        /// </summary>
        public object GetPlugger()
        {
            MutualFundStores.OrderApi = this.GetOrderApi;
            MutualFundStores.NorenApi = this.GetNorenApi;
            MutualFundStores.ReqApi = this.GetRequestApi;
            MutualFundStores.uftactions = uftActions;
            MutualFundStores.uftdb = uftDb;

            mfsearchwin.ScripSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            // Lookups are limited to the "BSTAR" exchange so only schemes show.
            mfsearchwin.ScripSearchBox.SetExchToLookUp("BSTAR");
            mfsearchwin.ScripSearchBox.HideSearchButton(true);
            mfsearchwin.ScripSearchBox.SetScripSelectionCallBack(MutualFundStores._viewMFSearchWin.OnScripSelection);
            mfsearchwin.ScripSearchBox.ShowHideColumns(false, false, false, false, true, false, false, false, false, true, false); //do not show headers as company name 
            mfsearchwin.ScripSearchBox.SetColumnWidth("CompanyName", 400);
            mfsearchwin.ScripSearchBox.SetDefaultToolTip("Scheme Code Search, Scheme Name Search");
            // Grid columns are renamed to scheme terms; their underlying field names stay the
            // same.
            mfsearchwin.ScripSearchBox.ChangeColumnHeader("TradingSymbol", "SchemeCode");
            mfsearchwin.ScripSearchBox.ChangeColumnHeader("CompanyName", "SchemeName");
            return mfsearchwin;
        }

        public BitmapImage PluginBitmap
        {

            get
            {
                return mfsearchwin.GetPluginIcon();
            }
        }

        public string MenuName { get; set; } = "Mutual Fund";

        public string GroupName { get; set; } = "";

        public IOrderApi GetOrderApi { get; set; }

        public INorenApi GetNorenApi { get; set; }

        public IReqApi GetRequestApi { get; set; }

        public bool HideInRibbon { get; set; }

        public IUFTDb uftDb { get; set; }

        public string Shortcut { get; set; }

        public string ShrtctTrgtClass { get; set; }

        public string PluginBuildNum { get; set; } = "20221125";
    }
}
