/*
 * Hosts a WebView2 browser inside a dock window and shows the single link handed over when the
 * window is opened. The constructor starts creating the WebView2 environment and attaches the
 * initialization-completed handler. The link can arrive from OnInvokeDockWindow before or after
 * the browser core exists, so both paths call ShowURL, which returns quietly until a URL and a
 * CoreWebView2 are both present. If setup throws, the browser is hidden and the error panel shown
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for WebLnkInternalBrwser.xaml
    /// </summary>
    public sealed partial class WebLnkInternalBrwser : UFT_DockWindow
    {
        /// <summary>
        /// Set by the completion handler so that only its first run triggers ShowURL.
        /// </summary>
        public bool wbInitDone = false;
        string URLtoShow;

        public WebLnkInternalBrwser()
        {
            URLtoShow = string.Empty;
            InitializeComponent();

            InitWbControl();
            wV_LnkBrowsr.CoreWebView2InitializationCompleted += WV_LnkBrowsr_CoreWebView2InitializationCompleted;
        }
        private async void InitWbControl()
        {
            // The data subfolder under local app data keeps this browser's profile, cache and
            // cookies apart.
            string dataSubDir = UFTConstants.pn_dirNameDATA + UFTConstants.aawo;

            try
            {
                string userFldr = UFTConstants.SysDrvLocalAppData + dataSubDir;

                CoreWebView2Environment evn = await CoreWebView2Environment.CreateAsync(null, userDataFolder: userFldr, null);

                await wV_LnkBrowsr.EnsureCoreWebView2Async(evn);

                UFT_Helper.WebView_FixWindwsFontsClarity(wV_LnkBrowsr);
            }
            catch (Exception ex)
            {
                string msg = "Unable to load the required resources for this Web-Browser";

                // The error panel replaces the browser so the window does not show an empty
                // control.
                wV_LnkBrowsr.Visibility = Visibility.Hidden;
                stPnlError.Visibility = Visibility.Visible;

                UFT_Helper.ShowMessageBox(owner: null, title: "Error", body: msg, iconType: NorenConstants.IconType.Error);
                UFT_Helper.ShowLogMessage(msg);
                UFT_Helper.LogException(ex: ex);
            }
        }
        private void WV_LnkBrowsr_CoreWebView2InitializationCompleted(object? sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // If initialization failed, CoreWebView2 stays null and ShowURL returns without
            // navigating.
            if (wbInitDone == false)
            {
                wbInitDone = true;
                ShowURL();
            }
        }
        private void ShowURL()
        {
            // With no URL yet, nothing happens here; OnInvokeDockWindow calls this again once a
            // link is set.
            if (string.IsNullOrEmpty(URLtoShow) || (wV_LnkBrowsr == null))
                return;

            if (wV_LnkBrowsr.CoreWebView2 == null)
                return;

            wV_LnkBrowsr.CoreWebView2.Navigate(URLtoShow);
            wbInitDone = true;
        }

        /// <summary>
        /// Called on opening the window. The first argument holds the link to show.
        /// </summary>
        /// <param name="objs"></param>
        public override void OnInvokeDockWindow(object[] objs)
        {
            base.OnInvokeDockWindow(objs);

            if (objs == null || objs.Length == 0 || objs[0]==null)
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Invalid Link or URI", NorenConstants.IconType.Warning);
                return;
            }

            // A first argument that is not a string becomes null here and gets the "Empty Link"
            // warning.
            string lnk = objs[0] as string;
            if (string.IsNullOrEmpty(lnk))
            {
                UFT_Helper.ShowMessageBox(null, "Error", "Empty Link or URI", NorenConstants.IconType.Warning);
                return;
            }

            URLtoShow = lnk;

            ShowURL();
        }
        /// <summary>
        /// Opens the current link outside this window through ApiUtils; does nothing before a link
        /// is set.
        /// </summary>
        private void btn_LinkClk(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(URLtoShow)==false)
                ApiUtils.Safe_StartProcess(URLtoShow);
        }
    }
}
