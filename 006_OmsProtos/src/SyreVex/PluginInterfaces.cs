using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using CozyMQFramework;
using OmsProtos;
using ProtoBuf;

namespace SyreVex
{
    /// <summary>
    /// Reply handler of a request: one call per decoded reply with IsEndofResp false, then one call
    /// with a null message and IsEndofResp true.
    /// </summary>
    public delegate void OnResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload);

    /// <summary>
    /// Handler of a request that the server sends to this side.
    /// </summary>
    public delegate void OnRequest(IExtensible Request, byte[] EchoBack, object ReqContext);

    /// <summary>
    /// Handler of a pushed message, with the subscription key it arrived under.
    /// </summary>
    public delegate void OnElseMessage(IExtensible Publish, string[] sSubScriptionKey);

    /// <summary>
    /// The contract of a plug-in, found by the host through MEF ([Export(typeof(IUFTPlugin))]).
    /// The host sets the five service properties before the first GetPlugger call and accepts
    /// only NPlugSchema 103.
    /// </summary>
    public interface IUFTPlugin
    {
        string PluggerName { get; set; }
        string PluggerRoleKey { get; set; }
        int NPlugSchema { get; set; }
        string PluginVersion { get; set; }
        string PluginBuildNum { get; set; }
        /// <summary>
        /// A blank ID skips the host's integration white list; a set one must match it.
        /// </summary>
        string PluginIntegrationID { get; set; }

        string MenuName { get; set; }
        string GroupName { get; set; }
        string Shortcut { get; set; }
        string ShrtctTrgtClass { get; set; }
        bool HideInRibbon { get; set; }
        bool LoadonLogin { get; set; }
        BitmapImage PluginBitmap { get; }

        /// <summary>
        /// Set by the host before each GetPlugger call (null when opened from login).
        /// </summary>
        PluginParameters args { get; set; }

        INorenApi GetNorenApi { get; set; }
        IOrderApi GetOrderApi { get; set; }
        IReqApi GetRequestApi { get; set; }
        IUFTActions uftActions { get; set; }
        IUFTDb uftDb { get; set; }

        /// <summary>
        /// Returns what the host shows: a UFT_DockWindow is docked, a UserControl is wrapped in a
        /// dock window, anything else is shown as a WindowBase.
        /// </summary>
        object GetPlugger();
    }

    /// <summary>
    /// The host's actions that plug-ins call. The host's UFTActions implements it.
    /// </summary>
    public interface IUFTActions
    {
        void ShowMessageBox(Window owner, string title, string message, ApiConstants.IconType icon);
        /// <summary>
        /// Returns the button pressed (ApiConstants.DialogResult).
        /// </summary>
        int ShowMessageBoxDailog(Window owner, string title, string message, ApiConstants.MsgBoxButtons buttons = ApiConstants.MsgBoxButtons.OK);
        void AddLog(string title, string message, ApiConstants.LogMsgType msgType = default);
        void NPlugShow_DebugMessage(Exception ex);

        ObservableCollection<string> GetAccountIds();
        string GetLoggedInUser();
        int GetUserPrivilege();
        string GetProdUiAliasName(string product);
        bool IsRoleEnabled(string roleKey);
        string[] FormEntityName(string name);
        List<string> GetEnabledExchange();
        string GetApplicationAppDataPath();
        DateTime GetDatetimeFromEpoch(long epochSeconds);

        void NPlug_SaveSettings(string key, object value, object defaultValue);
        int NPlug_GetSettings(string key, int defaultValue);
        string NPlug_GetSettings(string key, string defaultValue);

        ScripData GetScripData(string exchange, string symbol, string expiry, string strike, string optionType);
        ScripData GetScripInfoFrmToken(string exchange, string token);
        /// <summary>
        /// key is "exchange|token".
        /// </summary>
        ScripData GetScripInfoFrmToken(string key);
        bool ORD_ValidatePrice(string price, ScripData scrip, UIElement element, Window owner, string caption);
        /// <summary>
        /// Watches a scrip for a plug-in: callback gets the row's state now and on every change.
        /// </summary>
        bool AddWatchFromPlugin(Action<MwItem> callback, string exchange, string token, int watchId, bool flag = true, bool force = false);
        bool RemoveWatchFromPlugin(Action<MwItem> callback, string exchange, string token, int watchId, bool flag = true, bool force = false);

        void InvokeWindow(WindowBase window, bool isModal = false, object[] args = null);

        /// <summary>
        /// Opens the host's window for choosing the properties a property grid (source) shows.
        /// </summary>
        void InvokePropertyColumnChooserWindow(object source);
        ObservableCollection<PropertyItem> LoadFromPropertyGridStore(string key);
        void AddToDocumentGroup(UFT_DockWindow window, string groupName);
        void RequestNavigate(string source, string target, PluginParameters parameters);
    }

    /// <summary>
    /// The host's scrip and client stores, as the search boxes query them. The host's UFTDb
    /// implements it.
    /// </summary>
    public interface IUFTDb
    {
        /// <summary>
        /// Scrips whose symbol starts with search_text on exchange (all exchanges when empty).
        /// </summary>
        List<object> ExecuteSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "", bool incloptional = false);
        ScripData GetScripInfo(string Exchange, string Token, string eora, string Exp, string strikePrice, string optionType);
        List<object> ExecuteClientSearchQuery(string search_text, int offset, bool isExpanded = false);
    }

    /// <summary>
    /// The connection to the trading servers as plug-ins use it: named requests on the request or
    /// order end point, their reply handlers, and subscriptions.
    /// </summary>
    public interface INorenApi
    {
        string GetRequestEndPoint();
        string GetOrderEndPoint();
        string GetUserId();
        string GetBrokerId();
        string GetRegionId();

        /// <summary>
        /// Sets the handler for the replies to requests named sRequest on endPoint (a
        /// NorenApiResponse&lt;T&gt;). Registering the name again replaces the handler.
        /// </summary>
        void NorenApi_RegisterRequest(string sRequest, CozyServiceCallback callback, string endPoint);

        /// <summary>
        /// Sends request sRequest with the payload; echoBack comes back with every reply. sLog is
        /// what the log shows for it.
        /// </summary>
        bool NorenApi_SendRequest(string sLog, string endPoint, string sRequest, byte[] payload, byte[] echoBack = null);

        /// <summary>
        /// Subscribes to the messages pushed under keys on endPoint; the handler (a
        /// NorenApiSubscription&lt;T&gt;) gets each one. sName names the subscription for removal.
        /// </summary>
        bool NorenApi_AddSubscription(string sName, string endPoint, string[] keys, CozyDeviceCallback callback);
        bool NorenApi_RemoveSubscription(string sName, string endPoint, string[] keys, bool bRemoveCallback);

        void Noren_AddToLog(string message, string category = "");
    }

    /// <summary>
    /// Ready-made requests of the host's request broker.
    /// </summary>
    public interface IReqApi
    {
        /// <summary>
        /// Replies: one ClientDetails for the account.
        /// </summary>
        bool SendGetAccountDetails(OnResponse callback, string accountId, string sequence);
        /// <summary>
        /// Replies: an EntityList of the users whose id matches.
        /// </summary>
        bool SendEntitySearchUserId(OnResponse callback, string userId);
    }

    /// <summary>
    /// Ready-made requests of the host's order broker.
    /// </summary>
    public interface IOrderApi
    {
        /// <summary>
        /// Sends the order; source tags where it came from, instrumentName goes to the log.
        /// </summary>
        bool PlaceNewOrder(PlaceOrderParams orderParams, int source, string sourceTag, string instrumentName);
    }

    /// <summary>
    /// An extension package found by MEF ([Export(typeof(IExtPluginMaster))]): it gets the host's
    /// utility object and names the components that get ribbon buttons.
    /// </summary>
    public interface IExtPluginMaster
    {
        IExtPluginUtil UFT_Util { get; set; }
        List<IExtPluginCompo> GetComponentsToRegister();
    }

    /// <summary>
    /// One component of an extension package: a ribbon button that opens what GetComponent
    /// returns, docked or as a window.
    /// </summary>
    public interface IExtPluginCompo
    {
        string ComponentName { get; set; }
        string Version { get; set; }
        string Shortcut { get; set; }
        string RibbonTabName { get; set; }
        string RibbonGrpName { get; set; }
        bool IsDockable { get; set; }
        object PluginBitmap { get; }
        object GetComponent();
    }

    /// <summary>
    /// The host's services for extension components.
    /// </summary>
    public interface IExtPluginUtil
    {
        void InvokeComponent(IExtPluginCompo component);
        void ShowMessageBox(string message, string caption, int type);
        int ShowMessageBoxDailog(string message, string caption, int buttontype);
        void ShowToastMessage(string message, int ntype);
        void AddLog(string message);
    }

    /// <summary>
    /// Named arguments handed between the host and plug-ins (e.g. "SYMBOL" to a chart).
    /// </summary>
    public class PluginParameters : Dictionary<string, object>
    {
        /// <summary>
        /// True when key holds a value of type T (or null for a type that takes null). Otherwise
        /// false, with value left at default(T), also when the stored value has another type.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            if (key == null || !base.TryGetValue(key, out object stored))
                return false;
            if (stored is T typed)
            {
                value = typed;
                return true;
            }
            return stored == null && default(T) == null;
        }
    }
}
