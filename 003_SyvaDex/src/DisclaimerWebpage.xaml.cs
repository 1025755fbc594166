/*
 * Shows a disclaimer page in an embedded WebView2 and closes when that page posts any message. The
 * constructor starts asynchronous browser setup and subscribes to its completion event.
 * ConnectWebview2 always stores the address, but navigates only once the browser core exists. If
 * it is called earlier, the completion handler navigates to the stored address later, with
 * isNavigated guarding against a second navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    #region Types

    public sealed partial class DisclaimerWebpage : WindowBase
    {
        #region Fields

        private bool isNavigated;
        private string disclaimerUri;
        #endregion

        #region Public Constructors

        public DisclaimerWebpage()
        {
            // Starting empty lets the completion handler and the browser button skip work when no
            // address was ever given.
            disclaimerUri = string.Empty;
            InitializeComponent();
            InitializeWebView();
            webview2.CoreWebView2InitializationCompleted += Webview2_CoreWebView2InitializationCompleted;
            DataContext = NorenStores.loginWindowViewModel;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The message content is never read. The window closes first, and the login window moves
        /// on only when exactly one config report search value exists.
        /// </summary>
        private void webview2_WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            Close();
            if (NorenStores.userData.ConfigReportSearchValues.Count == 1)
            {
                NorenStores.NorenWindows.loginWindow.NavigateToBridge(true);
            }//if
        }

        #endregion

        #region Private Methods

        public async void InitializeWebView()
        {
            try
            {
                string wvUserData = UFTConstants.USER_FOLDERPATH + UFTConstants.aawo;
                // Passing a null browser folder uses the installed WebView2 runtime, with its
                // profile kept under the application's user folder.
                var env = await CoreWebView2Environment.CreateAsync(null, wvUserData);
                await webview2.EnsureCoreWebView2Async(env);
                UFT_Helper.DisableWebViewInteractions(webview2);
            }
            catch (Exception ex)
            {
                // On failure the window stays open, the error is shown and logged, and the browser
                // and stackPanel1 are made visible.
                string logMsg = n.cor(-184481492);
                webview2.Visibility = Visibility.Visible;
                stackPanel1.Visibility = Visibility.Visible;
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), logMsg, NorenConstants.IconType.Error);
                UFT_Helper.ShowLogMessage(logMsg, string.Empty, NorenConstants.LogMsgType.Error);
                UFT_Helper.LogException(ex);
            }//catch
        }//InitializeWebView

        public void ConnectWebview2(string uri)
        {
            if (string.IsNullOrEmpty(uri))
                return;

            // The address is stored before the readiness check, so a call made too early is not
            // lost.
            disclaimerUri = uri;

            try
            {
                // Returning here leaves isNavigated false, so the completion handler performs the
                // navigation later.
                if (webview2 == null || webview2.CoreWebView2 == null)
                    return;

                webview2.CoreWebView2.Navigate(uri);
                // Set only after Navigate returned without throwing.
                isNavigated = true;
            }
            catch (Exception)
            {
                string logMsg = n.cor(-184480046);
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), logMsg, NorenConstants.IconType.Error);
                UFT_Helper.ShowLogMessage(logMsg, string.Empty, NorenConstants.LogMsgType.Error);
            }//catch
        }//ConnectWebview2

        private void Webview2_CoreWebView2InitializationCompleted(object sender, EventArgs e)
        {
            // If ConnectWebview2("x") ran before the core was ready, it stored "x" and returned,
            // so this navigates to "x".
            if (!isNavigated)
            {
                isNavigated = true;
                ConnectWebview2(disclaimerUri);
            }
        }

        private void btnOpenInBrowser_Click(object sender, RoutedEventArgs e)
        {
            // Opens the stored address outside the application, and does nothing if none was
            // given.
            if (!string.IsNullOrEmpty(disclaimerUri))
                ApiUtils.Safe_StartProcess((disclaimerUri));
        }

        #endregion
    }

    #endregion
}
