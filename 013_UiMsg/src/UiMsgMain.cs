using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using SyreVex;

namespace UiMsg
{
    /// <summary>
    /// MEF picks this class up as a terminal plug-in through the IUFTPlugin export.
    /// </summary>
    [Export(typeof(IUFTPlugin))]
    public class UiMsgMain : IUFTPlugin
    {
        #region VARIABLES_PROPS
        public string PluggerName { get; set; } = UiMsgConstants.PLUGIN_NAME;
        public string PluggerRoleKey { get; set; } = UiMsgConstants.PLUGIN_ROLE;
        public int NPlugSchema { get; set; } = UiMsgConstants.PLUGIN_SCHEMA;
        /// <summary>
        /// Left blank: the host then skips its integration white list for this plug-in.
        /// </summary>
        public string PluginIntegrationID { get; set; }
        public string PluginVersion { get; set; } = UiMsgConstants.PLUGIN_VERSION;
        public string PluginBuildNum { get; set; } = UiMsgConstants.PLUGIN_BUILD_NUM;
        public PluginParameters args { get; set; }

        public IUFTActions uftActions { get; set; }
        public IUFTDb uftDb { get; set; }
        public IOrderApi GetOrderApi { get; set; }
        public INorenApi GetNorenApi { get; set; }
        public IReqApi GetRequestApi { get; set; }

        public bool LoadonLogin { get; set; }
        public bool HideInRibbon { get; set; }
        public string MenuName { get; set; } = "Admin";
        public string GroupName { get; set; } = "Messages";
        public string Shortcut { get; set; }
        public string ShrtctTrgtClass { get; set; }
        #endregion VARIABLES_PROPS

        /// <summary>
        /// Hands the host's APIs to UiMsgPlugnStores and returns the one sender window (a
        /// WindowBase, which the host shows with InvokeWindow). The form is reset on each open:
        /// ResetUI binds both scrip boxes to the host's scrip database and selects the first of
        /// the user's exchanges.
        /// </summary>
        public object GetPlugger()
        {
            // The APIs must be stored before the window is used, since the view model and
            // ReqHandler reach them through these static fields.
            UiMsgPlugnStores.OrderApi = GetOrderApi;
            UiMsgPlugnStores.NorenApi = GetNorenApi;
            UiMsgPlugnStores.ReqApi = GetRequestApi;
            UiMsgPlugnStores.uftactions = uftActions;
            UiMsgPlugnStores.uftdb = uftDb;

            UiMsgWindow win = UiMsgPlugnStores.UiMsgWin;

            UiMsgPlugnStores.PluginVM.EnabledExch = uftActions.GetEnabledExchange();
            UiMsgPlugnStores.PluginVM.ResetUI();

            return win;
        }

        public BitmapImage PluginBitmap
        {
            get { return UiMsgPlugnStores.UiMsgWin.GetPluginIcon(); }
        }
    }
}
