/*
 * Exported through MEF as an IUFTPlugin, this entry copies its injected order, Noren and request
 * APIs, actions and database into NorenReportPluginStore's static slots when GetPlugger is called.
 * It then requests the Noren report, with PluginVM.OnGetIPOReportResponse as the callback, and
 * returns the store's shared NorenReportWin.
 */
using SyreVex;
using NorenReportPlugin;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

[Export(typeof(IUFTPlugin))]
internal class NorenReportPluginEntry : IUFTPlugin
{
    public PluginParameters args { get; set; }

    public string PluggerName { get; set; } = NorenReportConstants.PLUGIN_NAME;
    public string PluggerRoleKey { get; set; } = NorenReportConstants.PLUGIN_ROLE;
    public int NPlugSchema { get; set; } = 103;
    public string PluginVersion { get; set; } = "2.0.2.0";
    public IUFTActions uftActions { get; set; }
    public bool LoadonLogin { get; set; } = false;

    readonly List<string> pluginReceiverURL = new List<string> { };

    /// <summary>
    /// Captured at construction, so the window and the plugin icon both come from this one
    /// instance.
    /// </summary>
    NorenReportWin _norenReport = NorenReportPluginStore.norenReport;

    #region IPlugger

    public object GetPlugger()
    {
        // These static slots are shared with IpoPluginEntry, so whichever entry's GetPlugger runs
        // last decides the values both of them use.
        NorenReportPluginStore.OrderApi = GetOrderApi;
        NorenReportPluginStore.NorenApi = GetNorenApi;
        NorenReportPluginStore.ReqApi = GetRequestApi;
        NorenReportPluginStore.uftactions = uftActions;
        NorenReportPluginStore.uftdb = uftDb;
        // No flag guards this request, so it is sent again on every GetPlugger call.
        ReqHandler.GetNorenReport(NorenReportPluginStore.PluginVM.OnGetIPOReportResponse);
        return _norenReport;
    }

    public BitmapImage PluginBitmap { get { return _norenReport.GetPluginIcon(); } }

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
