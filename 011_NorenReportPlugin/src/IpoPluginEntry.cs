/*
 * Exported through MEF as an IUFTPlugin, this entry puts its injected APIs, actions and database
 * into the static NorenReportPluginStore slots when GetPlugger is called. It then issues the IPO
 * requests and returns the store's shared IPOWatch as the plugin object. The injected properties
 * are read only at that moment, so they must be set before GetPlugger runs. The icon is also taken
 * from that shared IPOWatch.
 */
using SyreVex;
using NorenReportPlugin;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

[Export(typeof(IUFTPlugin))]
class IpoPluginEntry : IUFTPlugin
{
    public PluginParameters args { get; set; }

    public string PluggerName { get; set; } = NorenReportConstants.PLUGIN_NAME_IPOWATCH;
    public string PluggerRoleKey { get; set; } = NorenReportConstants.PLUGIN_WATCH_ROLE;
    public int NPlugSchema { get; set; } = 103;
    public string PluginVersion { get; set; } = "2.0.2.0";
    public IUFTActions uftActions { get; set; }
    public bool LoadonLogin { get; set; } = false;

    readonly List<string> pluginReceiverURL = new List<string> { };

    /// <summary>
    /// Read once, when this entry is constructed, so a later replacement of
    /// NorenReportPluginStore.ipowatch does not reach this field.
    /// </summary>
    NorenReportPlugin.IPOWatch _ipowatch = NorenReportPluginStore.ipowatch;
    #region IPlugger

    public object GetPlugger()
    {
        NorenReportPluginStore.OrderApi = GetOrderApi;
        NorenReportPluginStore.NorenApi = GetNorenApi;
        NorenReportPluginStore.ReqApi = GetRequestApi;
        NorenReportPluginStore.uftactions = uftActions;
        NorenReportPluginStore.uftdb = uftDb;

        if (!NorenReportPluginStore.IsIPOInitialized)
        {
            // The flag is set as soon as this call returns, whatever the response callback later
            // receives, so later GetPlugger calls skip the issue list.
            ReqHandler.GetIPOIssueList(NorenReportPluginStore._IpoStore.OnGetIPOLisrResponse, "IPOStatus");
            NorenReportPluginStore.IsIPOInitialized = true;
        }

        // Unlike the issue list, the watch list is requested again on every GetPlugger call.
        ReqHandler.GetIPOWatchList(NorenReportPluginStore._IPOWatchVM.GetIPOListResponse);

        return _ipowatch;
    }

    public BitmapImage PluginBitmap { get { return _ipowatch.GetPluginIcon(); } }

    public string PluginBuildNum { get; set; } = "";


    #endregion

    #region plugin Menus and Ribbons
    public string Shortcut { get; set; }

    public string ShrtctTrgtClass { get; set; }

    public string MenuName { get; set; } = "";

    public string GroupName { get; set; } = "IPO";
    #endregion
    public IOrderApi GetOrderApi { get; set; }

    public INorenApi GetNorenApi { get; set; }
    public IReqApi GetRequestApi { get; set; }

    public IUFTDb uftDb { get; set; }
    public bool HideInRibbon { get; set; } = false;
    public string PluginIntegrationID { get; set; }
}
