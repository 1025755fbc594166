using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using static SyreVex.ApiConstants;

namespace MutualFundPlugin
{
    /// <summary>
    /// MEF export: the host finds this class through IUFTPlugin. All plugin classes share the
    /// window instances held in MutualFundStores.
    /// </summary>
    [Export(typeof(SyreVex.IUFTPlugin))]
    public class MFHoldingMain : SyreVex.IUFTPlugin
    {
        public PluginParameters args { get; set; }

        public string PluggerCaption
        {
            get
            {
                // Nothing ever adds to lstSRS in this class, so in practice only the plain name is
                // returned.
                if (lstSRS.Count > 1)
                {
                    return string.Format(string.Format("{0}{1}", PluggerName, lstSRS.Count));
                }
                return string.Format(PluggerName??"");
            }
        }

        public SyreVex.IUFTActions uftActions { get; set; }

        public string PluginVersion { get; set; } = "1.3.0";
        private bool _loadlogin = false;
        public bool LoadonLogin { get => _loadlogin; set { _loadlogin = value; } }
        public string PluggerName { get; set; } = "Holdings";

        public string PluggerRoleKey { get; set; } = "AR_PLUG_MUTUALFUND";

        public int NPlugSchema { get; set; } = 103; //default value

        public string PluginIntegrationID { get; set; }

        private List<string> _client = new List<string>();
        private MFHoldingsWIn mfHoldings = MutualFundStores.mfHoldings;
        private List<UserControl> lstSRS = new List<UserControl>();
        /// <summary>
        /// Publishes the host APIs to the shared store before wiring the client search box, which
        /// reads uftdb from that store.
        /// </summary>
        public object GetPlugger()
        {
            MutualFundStores.OrderApi = this.GetOrderApi;
            MutualFundStores.NorenApi = this.GetNorenApi;
            MutualFundStores.ReqApi = this.GetRequestApi;
            MutualFundStores.uftactions = uftActions;
            MutualFundStores.uftdb = uftDb;
            mfHoldings.ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            mfHoldings.ClientSearchBox.SetAccountSelectionCallBack(MutualFundStores.viewMfHoldings.AccountSelectionCallBack);
            return mfHoldings;
        }

        public BitmapImage PluginBitmap
        {
            get
            {
                return mfHoldings.GetPluginIcon();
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
