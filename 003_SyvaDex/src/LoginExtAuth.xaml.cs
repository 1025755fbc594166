/*
 * Hosts an external web login page in a WebView2 browser inside a window bound to the shared login
 * view model. The constructor starts browser setup without waiting for it, using a per-user data
 * folder under roaming AppData. NavigateEnroll, scheduled through UFT_Helper, then switches the
 * window to the browser and waits for brokers to come online. It then derives a client id,
 * registers a login-response subscription under that id, and opens the page with the id appended.
 * Closing the window while the app is still in Login status cancels the login.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using MilaBex;
using SyvaDex;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LoginExtAuth.xaml
    /// </summary>
    public sealed partial class LoginExtAuth : SyreVex.UFT_Window
    {
        public LoginExtAuth()
        {
            this.InitializeComponent();
            // Binding to the shared view model lets other login screens see and change the same
            // state, such as AppTitle and IsRetry.
            DataContext = NorenStores.loginWindowViewModel;
            Closed += OnClosed;
            // itemControlInit is async void, so the constructor returns before the browser is
            // ready and any exception is handled inside that method.
            itemControlInit();
            WaitIndicator.Content = "Please Wait while we fetch " + NorenStores.loginWindowViewModel.AppTitle + " login page";
        }

        private async void itemControlInit()
        {
            try
            {
                string WebView2EnvFolder = string.Format(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + UFTConstants.APP_NAME + @"\WebView2_UserData", Array.Empty<object>());
                // A null browser folder and null options use the installed WebView2 runtime with
                // default settings. The user data folder keeps cookies and cache between runs,
                // which is why ClearCrumbs exists.
                CoreWebView2Environment webView2Environment = await CoreWebView2Environment.CreateAsync(null, WebView2EnvFolder, null);
                // WBrowse.CoreWebView2 stays null until this completes, which is why ClearCrumbs
                // uses the null-conditional operator.
                await WBrowse.EnsureCoreWebView2Async(webView2Environment);
                UFT_Helper.SetBrowserFeatureControl(WBrowse);
            }
            catch (Exception e)
            {
                string strMsg = UFT_Message.LoginWebView2Err;
                // On failure the browser is hidden and the window stays open with only the welcome
                // components.
                WBrowse.Visibility = Visibility.Hidden;
                UFT_Helper.ShowMessageBox(null, UFTConstants.GTITLE, strMsg, MilaBex.NorenConstants.IconType.Stop);
                UFT_Helper.ShowLogMessage(strMsg, string.Empty);
                UFT_Helper.LogException(e);
            }
        }

        #region LoginWindow
        /// <summary>
        /// The client id is appended with no separator, so uri must already end where the id
        /// belongs.
        /// </summary>
        public void NavigateEnroll(string uri)
        {
            UFT_Helper.RunOnStaThreadWhenReady(1000, async () =>
            {
                try
                {
                    // A missing RememberMe setting counts as false, so cookies and cache are
                    // cleared.
                    if (NorenStores.settingsStore.GetValue(UFTConstants.RememberMe, false) == false)
                        ClearCrumbs();

                    NorenStores.NorenWindows.loginWindow.HideDevComponents();
                    NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
                    StackPanelWelcomeComponents.Visibility = Visibility.Collapsed;
                    WBrowse.Visibility = Visibility.Visible;

                    NorenStores.loginWindowViewModel.IsRetry = true;

                    this.Activate();
                    this.Focus();

                    Func<bool> brokers_online = () => MilaBex.ReqBroker.CheckIfBrokersAreOnline(false);
                    int wait_counter = 0;
                    bool broker_online = false;
                    // Up to 10 checks, each run on the thread pool so the UI thread is free, with
                    // a 1 s pause after each failure. If the third check succeeds, there are two
                    // pauses and then the loop breaks.
                    while (wait_counter < 10)
                    {
                        broker_online = await Task.Run(brokers_online);
                        if (broker_online)
                            break;
                        await Task.Delay(1000);
                        wait_counter++;
                    }
                    if (!broker_online)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.GTITLE, UFT_Message.LoginBrokerServerErr, MilaBex.NorenConstants.IconType.Warning);
                        // If brokers are still offline after the tenth check, the app exits to the
                        // login screen and navigation is skipped.
                        UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.GOTOLOGIN, string.Empty);
                        return;
                    }

                    // The new id is computed after the session reset, and the subscription is
                    // registered before Navigate so it exists before the page loads.
                    NorenStores.ResetLoginSession();
                    NorenStores.loginWindowViewModel.MyClientEUI = CalculateClientEUI();
                    uri += NorenStores.loginWindowViewModel.MyClientEUI;

                    string[] subscribeKeys = { AppConstants.ClientEUI, NorenStores.loginWindowViewModel.MyClientEUI };
                    NorenStores.Noren_ApiMain.NorenApi_AddSubscription(AppConstants.LOGINREQ, NorenStores.Noren_ApiMain.GetRequestEndPoint(), subscribeKeys, new SyreVex.NorenApiSubscription<OmsProtos.LoginResponse>(NorenStores.NorenUFT_Handler.OnLoginBroadcast));

                    WBrowse.CoreWebView2.Navigate(uri);
                }
                catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            });
        }

        /// <summary>
        /// The machine name, local IP and process id are concatenated and hashed, so two instances
        /// on one machine get different ids.
        /// </summary>
        private string CalculateClientEUI()
        {
            int ProcessId = Environment.ProcessId;
            return CozyMQFramework.AesGcm256.SHA_ENCRYPT(System.Environment.MachineName + MilaBex.AppNetWork.GET_MY_IP_ADDRESS() + ProcessId.ToString(), 1);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // Closing after the status has left Login does not cancel anything.
            if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.Login)
                NorenStores.loginWindowViewModel.CancelLogin();
        }

        #endregion

        #region Login Dev Tools Controls
        public void ClearCrumbs()
        {
            try
            {
                // These Chrome DevTools Protocol calls are not awaited, so the catch sees only
                // exceptions thrown synchronously.
                this.WBrowse.CoreWebView2?.CallDevToolsProtocolMethodAsync("Network.clearBrowserCookies", "{}");
                this.WBrowse.CoreWebView2?.CallDevToolsProtocolMethodAsync("Network.clearBrowserCache", "{}");
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
        #endregion
    }
}
