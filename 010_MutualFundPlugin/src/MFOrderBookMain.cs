using SyreVex;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MutualFundPlugin
{
    /// <summary>
    /// MEF export for the order book.
    /// </summary>
    [Export(typeof(SyreVex.IUFTPlugin))]
    public class MFOrderBookMain : SyreVex.IUFTPlugin
    {
        public PluginParameters args { get; set; }

        public string PluggerCaption
        {
            get
            {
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
        public string PluggerName { get; set; } = "OrderBook";

        public string PluggerRoleKey { get; set; } = "AR_PLUG_MUTUALFUND";

        public int NPlugSchema { get; set; } = 103; //default value

        public string PluginIntegrationID { get; set; }

        private List<string> _client = new List<string>();
        private MFOrderBook mforderbook = MutualFundStores.MfOrderBookMain;
        private List<UserControl> lstSRS = new List<UserControl>();
        public object GetPlugger()
        {
            MutualFundStores.OrderApi = this.GetOrderApi;
            MutualFundStores.NorenApi = this.GetNorenApi;
            MutualFundStores.ReqApi = this.GetRequestApi;
            MutualFundStores.uftactions = uftActions;
            MutualFundStores.uftdb = uftDb;
            mforderbook.ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            mforderbook.ClientSearchBox.SetAccountSelectionCallBack(MutualFundStores.viewmforderbook.AccountSelectionCallBack);
            // Panels are built only once, and orders are requested again on every open so the book
            // is refreshed.
            if (!MutualFundStores.bOrderBookInitialized)
            {
                MutualFundStores.viewmforderbook.InitializeOrdBookPanels();
                // Fund order updates arrive from here on (once: the panels are built once).
                MutualFundStores.viewmforderbook.AddMFOrderSubscription();
            }
            MutualFundStores.viewmforderbook.GetAllMFOrders();
            return mforderbook;
        }

        public BitmapImage PluginBitmap
        {
            get
            {
                return mforderbook.GetPluginIcon();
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
