/*
 * Exposes the equity SIP screen to the host as a MEF-exported IUFTPlugin. The host fills the
 * public properties (order, Noren and request APIs, uftActions, uftDb) and then calls GetPlugger.
 * GetPlugger copies them into the static EquitySipPluginStores fields that the rest of the plug-in
 * reads, asks the book view model to load SIP orders, and returns the book window. The APIs must
 * be set before GetPlugger, because they are copied at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SyreVex;

namespace EquitySipPlugin
{
    [Export(typeof(IUFTPlugin))]
    public class EquitySipMain : IUFTPlugin
    {
        #region VARIABLES_PROPS
        public string PluggerName { get; set; } = "EquitySIP";
        public string PluggerRoleKey { get; set; } = "AR_PLUG_EQTSIP";
        public int NPlugSchema { get; set; } = 103;
        /// <summary>
        /// Left blank: the host then skips its integration white list for this plug-in.
        /// </summary>
        public string PluginIntegrationID { get; set; }
        /// <summary>
        /// Appends the control count to the name when more than one control is listed. With three
        /// entries in lstSRS the caption is "EquitySIP3"; otherwise it is just PluggerName, or
        /// empty if that is null.
        /// </summary>
        public string PluggerCaption { get { return lstSRS.Count > 1 ? string.Format(string.Format("{0}{1}", PluggerName, lstSRS.Count), Array.Empty<object>()) : string.Format(PluggerName ?? "", Array.Empty<object>()); } }
        public string PluginVersion { get; set; } = "1.2.0";
        public PluginParameters args { get; set; }

        public IUFTActions uftActions { get; set; }

        bool _loadlogin;
        List<string> _client = new List<string>();
        public bool LoadonLogin
        {
            get { return _loadlogin; }
            set { _loadlogin = value; }
        }
        /// <summary>
        /// Field initializer, so constructing the plug-in already creates the shared book window;
        /// GetPlugger and PluginBitmap both work on this same instance.
        /// </summary>
        private EquitySipBook EqtSip = EquitySipPluginStores.EqtSipWindow;
        /// <summary>
        /// EquitySipPluginStores._viewEqtSipBook must already be assigned, since it is called
        /// without a null check.
        /// </summary>
        public object GetPlugger()
        {
            EquitySipPluginStores.OrderApi = GetOrderApi;
            EquitySipPluginStores.NorenApi = GetNorenApi;
            EquitySipPluginStores.ReqApi = GetRequestApi;
            EquitySipPluginStores.uftactions = uftActions;
            EquitySipPluginStores.uftdb = uftDb;

            EquitySipPluginStores._viewEqtSipBook.GetSipOrders();

            return EqtSip;
        }

        public BitmapImage PluginBitmap
        {
            get { return EqtSip.GetPluginIcon(); }
        }

        public string MenuName { get; set; } = "Trading";
        public string GroupName { get; set; } = "Order Entry";
        public string PluginBuildNum { get; set; } = "20221125";
        public IOrderApi GetOrderApi { get; set; }
        public INorenApi GetNorenApi { get; set; }
        public IReqApi GetRequestApi { get; set; }

        List<UserControl> lstSRS = new List<UserControl>();
        #endregion VARIABLES_PROPS

        #region METHODS
        public bool HideInRibbon { get; set; }
        public IUFTDb uftDb { get; set; }
        public string Shortcut { get; set; }
        public string ShrtctTrgtClass { get; set; }
        #endregion METHODS

    }
}
