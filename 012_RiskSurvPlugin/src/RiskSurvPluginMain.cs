/*
 * Serves as the plug-in entry exported for the host through MEF as an IUFTPlugin. GetPlugger
 * copies the API objects held in its properties into the static RiskDashBoardStores, where the
 * static request and subscription helpers read them. It then asks the view model to subscribe to
 * surveillance updates, at most once per process. Next it sets the layout file path under the
 * host's app-data folder and requests the full surveillance list on every call. Finally it returns
 * the shared window. PluginBitmap gets its icon from that same window.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using SyreVex;

using System.IO;

namespace RiskSurvPlugin
{
    [Export(typeof(IUFTPlugin))]
    public class RiskSurvPluginMain : IUFTPlugin
    {
        public string PluggerName { get; set; } = RiskConstants.PLUGIN_NAME;
        public string PluggerRoleKey { get; set; } = RiskConstants.PLUGIN_ROLE;
        public int NPlugSchema { get; set; } = RiskConstants.PLUGIN_SCHEMA;
        public string PluginVersion { get; set; } = RiskConstants.PLUGIN_VERSION;
        public string PluginIntegrationID { get; set; }

        private List<string> _client = new List<string>();
        private RiskViewWindow RiskDashBoardWin = RiskDashBoardStores.riskdashBoardwin;
        public string PluginBuildNum { get; set; } = RiskConstants.PLUGIN_BUILD_NUM;
        public string MenuName { get; set; } = "Risk";
        public string GroupName { get; set; } = "";
        public PluginParameters args { get; set; }

        public IUFTActions uftActions { get; set; }
        public bool LoadonLogin { get; set; } = false;

        public object GetPlugger()
        {
            // These assignments must come first: ReqHandler and SubHandler read NorenApi from the
            // store, not from this object.
            RiskDashBoardStores.OrderApi = this.GetOrderApi;
            RiskDashBoardStores.NorenApi = this.GetNorenApi;
            RiskDashBoardStores.ReqApi = this.GetRequestApi;
            RiskDashBoardStores.uftactions = this.uftActions;
            RiskDashBoardStores.uftdb = this.uftDb;

            // The flag is set whether or not PluginVM exists, so the subscription is tried at most
            // once per process.
            if (!RiskDashBoardStores.bSubSuccess)
            {
                RiskDashBoardStores.PluginVM?.SendRedSurvSub();
                RiskDashBoardStores.bSubSuccess = true;
            }

            // Needs uftActions to be set before this call, or this line throws. The resulting path
            // is <host app data>\RiskPlugin\RiskLayOut.xml.
            RiskDashBoardStores.directory = Path.Combine(RiskDashBoardStores.uftactions.GetApplicationAppDataPath(), "RiskPlugin");
            RiskDashBoardStores.path = Path.Combine(RiskDashBoardStores.directory, RiskConstants.UFT_FILE_PLUGIN_LAYOUTS);

            // Unlike the subscription, the get-all request is sent on every GetPlugger call.
            RiskDashBoardStores.PluginVM?.SendGetAllRiskSurRequest();

            return RiskDashBoardWin;
        }

        public BitmapImage PluginBitmap
        {
            get
            {
                return RiskDashBoardWin.GetPluginIcon();
            }
        }

        public string Shortcut { get; set; }
        public string ShrtctTrgtClass { get; set; }
        public IOrderApi GetOrderApi { get; set; }
        public INorenApi GetNorenApi { get; set; }
        public IReqApi GetRequestApi { get; set; }
        public bool HideInRibbon { get; set; }
        public IUFTDb uftDb { get; set; }
    }
}
