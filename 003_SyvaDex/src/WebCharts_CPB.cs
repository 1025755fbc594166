/*
 * Shows a market watch item's chart in an embedded WebView2 and feeds the page live prices. The
 * constructor starts WebView2 creation. OnInvokeDockWindow subscribes the item, builds the boot
 * URL and navigates. Whichever of the two finishes last does the navigation, since
 * WebViewInit_Navigate returns early while the URL or CoreWebView2 is missing. Once navigated,
 * price changes on MWItem are posted to the page as JSON, and the page can post back an
 * exchange:token pair to subscribe another item. On close, the page is stopped and
 * UpdateSubscription is called again for each recorded item.
 */
using MilaBex;
using SyreVex;
using System.ComponentModel;
using System.Text.Json;
using System.Windows;
using SyvaDex.UFT_Stores;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    public sealed partial class WebCharts : UFT_DockWindow
    {
        #region Public Members

        #region Fields
        public static string RoleKey => "WatchChart_LAY";

        private string _bootURL;
        /// <summary>
        /// Set only once CoreWebView2 exists; price forwarding and UpdateMW_ChartURL do nothing
        /// until it is true.
        /// </summary>
        public bool IsWebView_Navidated;
        /// <summary>
        /// Holds the item returned by MarketWatchStore.UpdateSubscription, not the one passed in;
        /// its PropertyChanged events feed the page.
        /// </summary>
        public MarketWatchItem? MWItem;

        //
        // SubScibeMap.
        //
        public Dictionary<string, MarketWatchItem> SubcribeScripDictMap = new();

        //
        // Other Members
        //
        public string chartUrl_MQ;

        //
        // False = ScripChart, True = OptionChart.
        //
        public bool IsOptionChart;

        #endregion

        #region Windows Members

        //
        // Constructor.
        //
        public WebCharts()
        {
            _bootURL = string.Empty;
            // SubcribeScripDictMap is keyed by Exchange:Trading_Symbol and holds each item this
            // window subscribed, so OnDockWindowClose can call UpdateSubscription for it again.
            SubcribeScripDictMap = new Dictionary<string, MarketWatchItem>();

            // chartUrl_MQ keeps the base address without a query, so UpdateMW_ChartURL can rebuild
            // the full address for the current MWItem.
            chartUrl_MQ = string.Empty;

            InitializeComponent();
            // InitializeWebView is async void and is not awaited, so construction continues while
            // WebView2 is created; its failures are handled inside it.
            InitializeWebView();

            webView_Main.CoreWebView2InitializationCompleted += WebView_Main_CoreWebView2InitializationCompleted;
        }

        #endregion
        #endregion

        #region Private Members

        #region Methods

        //
        // Private Method(s).
        //
        // InitializeWebView() is Called by Constructor.
        //
        private async void InitializeWebView()
        {
            try
            {
                // The browser profile folder is USER_FOLDERPATH joined with UserDataFolder and is
                // passed to the environment below.
                string usrDataFolder = UFTConstants.USER_FOLDERPATH + UFTConstants.UserDataFolder;

                // Initialize WebView2
                var environment = await CoreWebView2Environment.CreateAsync(null, usrDataFolder);
                await webView_Main.EnsureCoreWebView2Async(environment);

                UFT_Helper.Restore_NormalWindow_ForSetFoucus(webView_Main);
            }
            catch (Exception ex)
            {
                string errMsg = "Unable to Initialize WebView2.";
                // On failure the WebView is hidden in favour of sp_WebViewError, and the user is
                // told by a message box and a log entry.
                webView_Main.Visibility = Visibility.Hidden;
                sp_WebViewError.Visibility = Visibility.Visible;
                UFT_Helper.ShowMessageBox(null, "Web Chart", errMsg, NorenConstants.IconType.Warning);
                UFT_Helper.ShowLogMessage(errMsg, string.Empty, NorenConstants.LogMsgType.Error);
                UFT_Helper.LogException(ex);
            }
        }

        //
        // WebViewInit_Navigate() is Called by OnInvokeDockWindow() Method.
        //
        private void WebViewInit_Navigate()
        {
            // Check if the URL is valid and CoreWebView2 is initialized
            if (string.IsNullOrEmpty(_bootURL) || webView_Main == null)
            {
                return;
            }

            // CoreWebView2 is null until initialisation completes; the completion handler calls
            // this method again, so a URL stored earlier is still used.
            if (webView_Main.CoreWebView2 == null)
            {
                return;
            }

            // Navigate to the specified URL
            webView_Main.CoreWebView2.Navigate(_bootURL);
            IsWebView_Navidated = true;

            // Posts the current item right after the navigate call as a first snapshot. This needs
            // MWItem to be set before this method runs.
            PostMsg_MW_Pulse();
        }

        //
        // PostMsg_MW_Pulse() is Called by WebViewInit_Navigate() Method.
        //
        private void PostMsg_MW_Pulse()
        {
            if (MWItem != null)
            {
                string jsonMessage = JsonSerializer.Serialize(new WebMessageItem(MWItem));
                webView_Main.CoreWebView2.PostWebMessageAsString(jsonMessage);
            }
        }

        //
        // Event Handlers.
        //
        private void WebView_Main_CoreWebView2InitializationCompleted(object? sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // Acts only on success and only if nothing has navigated yet. StopWebView first clears
            // any page, then the stored boot URL, if any, is opened.
            if (!IsWebView_Navidated && e.IsSuccess)
            {
                IsWebView_Navidated = true;
                StopWebView();

                WebViewInit_Navigate();
            }
        }
        #endregion

        #region Event Handlers

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            // A null or empty argument list, or a null first argument, gets an error box. A first
            // argument of another type returns silently at the type check below.
            if (args == null
                || (args != null && args.Length == 0)
                || (args != null && args[0] == null))
            {
                UFT_Helper.ShowMessageBox(null, "Web Chart", "Invalid MWItem For Chart.", NorenConstants.IconType.Error);
                return;
            }

            IsOptionChart = NorenStores.settingsStore.GetValue(UFTConstants.Chart_Switch, false);

            if (!(args[0] is MarketWatchItem mwItem))
            {
                return;
            }

            // Must precede navigation because it sets MWItem, unless external display is on;
            // WebViewInit_Navigate posts MWItem as the first pulse.
            SubScrip_And_MakeClonedItem(mwItem);

            _bootURL = WebChartStore.GetMQChartURL(mwItem);
            // The full URL is built first because only GetMQChartURL loads the config bases that
            // GetChartOnlyURL returns.
            chartUrl_MQ = WebChartStore.GetChartOnlyURL(mwItem);

            WebViewInit_Navigate();
        }

        //
        // StopWebView() is Used to STOP the Music or any noise from WebView2.
        //
        public void StopWebView()
        {
            try
            {
                webView_Main.CoreWebView2?.CallDevToolsProtocolMethodAsync("Page.stopLoading", "{}");
                webView_Main.CoreWebView2?.CallDevToolsProtocolMethodAsync("Page.close", "{}");
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        //
        // SubScrip_And_MakeClonedItem() is Called by OnInvokeDockWindow() Method.
        //
        public void SubScrip_And_MakeClonedItem(MarketWatchItem? mwItem, bool isSkipSubscribe = false)
        {
            // When charts open externally, no subscription is made and MWItem is left unchanged.
            if (NorenStores.settingsStore.GetValue(UFTConstants.Show_ChartExternal_As, false))
            {
                return;
            }

            if (mwItem == null)
            {
                UFT_Helper.ShowLogMessage("MWItem NULL.", string.Empty, NorenConstants.LogMsgType.Error);
                return;
            }

            // This window's GetHashCode value identifies it to UpdateSubscription;
            // OnDockWindowClose passes the same value.
            int hashID = this.GetHashCode();

            MWItem = MarketWatchStore.UpdateSubscription(mwItem, hashID, true, false, false);
            MWItem.PropertyChanged += MWItem_PropertyChanged;

            // For exchange E and symbol S the key is E:S. An item whose key is already present is
            // not added, so the map keeps the first item.
            string exch = mwItem.Exchange + ":" + mwItem.Trading_Symbol;
            if (!SubcribeScripDictMap.TryGetValue(exch, out MarketWatchItem? tmp))
            {
                SubcribeScripDictMap.Add(exch, mwItem);
            }
        }

        //
        // MWItem_PropertyChanged() is Called by SubScrip_And_MakeClonedItem() Method.
        //
        private void MWItem_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The flag is only set once CoreWebView2 exists, so the post below has a target.
            if (!IsWebView_Navidated || sender == null)
            {
                return;
            }


            // Only these six price and volume properties are forwarded; other property changes are
            // ignored.
            if (e.PropertyName == nameof(MarketWatchItem.LTP)
              || e.PropertyName == nameof(MarketWatchItem.Open)
              || e.PropertyName == nameof(MarketWatchItem.Low)
              || e.PropertyName == nameof(MarketWatchItem.High)
              || e.PropertyName == nameof(MarketWatchItem.NetChange)
              || e.PropertyName == nameof(MarketWatchItem.Volume))
            {
                if (sender is MarketWatchItem update_MWItem)
                {
                    if (update_MWItem == null)
                    {
                        return;
                    }

                    string jsonMessage = JsonSerializer.Serialize(new WebMessageItem(update_MWItem));
                    webView_Main.CoreWebView2.PostWebMessageAsString(jsonMessage);
                }
            }
        }

        public void UpdateMW_ChartURL()
        {
            if (!IsWebView_Navidated)
            {
                return;
            }

            // Rebuilds the address on the stored base for the current MWItem and navigates again.
            // An empty result, as when MWItem is null, leaves the page as it is.
            string url = WebChartStore.GetMQChartURL(chartUrl_MQ, MWItem);
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            _bootURL = url;
            WebViewInit_Navigate();
        }

        // getters:
        public double GetLTP()
        {
            // Each getter returns 0 while no item is subscribed.
            if (MWItem == null)
            {
                return 0;
            }

            return MWItem.LTP;
        }

        public double GetHigh()
        {
            if (MWItem == null)
            {
                return 0;
            }

            return MWItem.High;
        }

        public double GetLow()
        {
            if (MWItem == null)
            {
                return 0;
            }

            return MWItem.Low;
        }

        public double GetOpen()
        {
            if (MWItem == null)
            {
                return 0;
            }

            return MWItem.Open;
        }

        public double GetVolume()
        {
            if (MWItem == null)
            {
                return 0;
            }

            return MWItem.Volume;
        }

        public UInt64 GetTime()
        {
            if (MWItem == null)
            {
                return 0;
            }

            return UFT_Convertor.GetUnixTimeFrmTime(MWItem.LUT);
        }

        //
        // btnExternalChart_Click() is Called by XAML Event
        //
        private void btnExternalChart_Click(object sender, RoutedEventArgs e)
        {
            // Opens the current boot URL externally, then turns the external setting on, so later
            // charts skip the embedded subscription and carry externalChart=True. The settings
            // window's chkExtBrw follows if that window exists.
            WebChartStore.Launch_webChart_URL(_bootURL);

            NorenStores.settingsStore.SetValue(UFTConstants.Show_ChartExternal_As, true, false);
            if (NorenStores.NorenWindows.uiSettings != null)
            {
                NorenStores.NorenWindows.uiSettings.chkExtBrw = true;
            }
        }

        private void WebView_Main_CoreWebView2WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                // The page sends exchange:token; for A:7 the item is looked up with exchange A and
                // token 7. Messages with fewer than two parts are ignored, and any exception is
                // swallowed.
                string messageContent = e.TryGetWebMessageAsString();
                string[] exch_token = messageContent.Split(':');

                if (exch_token.Length >= 2)
                {
                    string exchange = exch_token[0];
                    string token = exch_token[1];
                    MarketWatchItem web_MWItem = ScripsStore.GetByToken(exch_token[0], exch_token[1]);

                    // The found item becomes MWItem and enters the map, so its prices are
                    // forwarded and it is handled at close; a null lookup only logs an error.
                    SubScrip_And_MakeClonedItem(web_MWItem, true);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();

            StopWebView();

            if (SubcribeScripDictMap.Count == 0)
            {
                return;
            }

            foreach (var otn_pair in SubcribeScripDictMap)
            {
                if (!string.IsNullOrEmpty(otn_pair.Key) && otn_pair.Value != null)
                {
                    int hashID = this.GetHashCode();
                    // Each stored item is passed again with the same hash code and the shorter
                    // argument list, and the map is emptied afterwards.
                    MarketWatchStore.UpdateSubscription(otn_pair.Value, hashID, true, false);
                }
            }
            SubcribeScripDictMap.Clear();
        }
        #endregion
        #endregion
    }
}
