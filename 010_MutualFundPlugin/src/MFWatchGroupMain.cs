using SyreVex;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace MutualFundPlugin
{
    /// <summary>
    /// MEF export for the watch groups window.
    /// </summary>
    [Export(typeof(SyreVex.IUFTPlugin))]
    public class MFWatchGroupMain : SyreVex.IUFTPlugin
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
        public string PluggerName { get; set; } = "Groups";

        public string PluggerRoleKey { get; set; } = "AR_PLUG_MUTUALFUND";

        public int NPlugSchema { get; set; } = 103; //default value

        public string PluginIntegrationID { get; set; }

        private List<string> _client = new List<string>();
        private MFwatchGroupWin mfgroupwin = MutualFundStores.mfgroupwin;
        public object GetPlugger()
        {
            MutualFundStores.OrderApi = this.GetOrderApi;
            MutualFundStores.NorenApi = this.GetNorenApi;
            MutualFundStores.ReqApi = this.GetRequestApi;
            MutualFundStores.uftactions = uftActions;
            MutualFundStores.uftdb = uftDb;

            // Predefined groups are requested only once per session; the flag is set right after
            // sending, before the response arrives, so later opens skip the request even if it
            // fails.
            if (!MutualFundStores.bGroupWinInitializeSuccess)
            {
                ReqHandler.GetConfigData(MutualFundStores._viewmfGroup.OnGetConfigData, "MFMktWatch", "Get MF Predefined Watch", "");
                MutualFundStores.bGroupWinInitializeSuccess = true;
            }

            return mfgroupwin;
        }

        public BitmapImage PluginBitmap
        {

            get
            {
                return mfgroupwin.GetPluginIcon();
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
