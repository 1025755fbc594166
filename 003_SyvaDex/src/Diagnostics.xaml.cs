/*
 * Shows live connection diagnostics for four broker channels (request, order, feed and touch
 * line), plus extra rows for other connections, in a window bound to a DiagnosticsViewModel. The
 * constructor queues UFT_StartDiagnostics at Background priority; it initializes the view model,
 * starts an 800 ms timer and adds the other-connection rows. Each tick fetches any missing device
 * and socket meter objects from NorenStores.Noren_ApiMain and copies their counters into the view
 * model's BrokerInfo rows through UFT_SetupBroker. The meter objects are kept in fields and reused
 * on later ticks until UFT_RefreshDiagnostics replaces them or the parameterless UFT_Timer_Tick
 * clears them and closes the window. The static UFT_GetBrokerConnectionInfo builds the same
 * figures as plain text without touching the window.
 */
using CozyMQFramework;
using CozyMQSpace.Core;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AppStatus = MilaBex.NorenConstants.AppStatus;

namespace SyvaDex
{
    public sealed partial class Diagnostics : WindowBase
    {
        /// <summary>
        /// Created in the constructor with this window as its argument and set as the DataContext,
        /// so every BrokerInfo filled here reaches the bound grid.
        /// </summary>
        private DiagnosticsViewModel UFT_ViewModel;
        /// <summary>
        /// Ticks every 800 ms once UFT_Loaded() starts it, and is stopped both by the parameterless
        /// UFT_Timer_Tick and by OnClosing.
        /// </summary>
        public DispatcherTimer UFT_Timer;
        /// <summary>
        /// Passed by ref to GetOtherConnectionInfo together with the dictionary below, so that call
        /// may fill or replace it.
        /// </summary>
        private List<string> UFT_StrProcessIds;
        /// <summary>
        /// Each list is read by position: element 0 is compared with the current endpoint and used
        /// for the row label, element 1 is the broker name, and UFT_GetOtherConnections appends the
        /// BrokerInfo row at the end.
        /// </summary>
        private Dictionary<CozyDeviceMeters, List<object>> UFT_DiagnosticsDictInfo;
        /// <summary>
        /// The four device meter fields and the four socket meter fields below are fetched once and
        /// then reused on every tick; a null value means fetch it again on the next tick or load.
        /// </summary>
        private CozyDeviceMeters UFT_ReqStat;
        private CozyDeviceMeters UFT_OrderStat;
        private CozyDeviceMeters UFT_FeedStat;
        private CozyDeviceMeters UFT_TouchLineStat;
        private CozySocketMeters UFT_ReqSockMeter;
        private CozySocketMeters UFT_OrderSockMeter;
        private CozySocketMeters UFT_FeedSockMeter;
        private CozySocketMeters UFT_TouchLineSockMeter;
        /// <summary>
        /// Counts row double-clicks on the grid and is never reset, so the hyperlink appears on the
        /// twelfth double-click and stays visible.
        /// </summary>
        private int UFT_MouseDblClkCount;
        public Diagnostics()
        {
            InitializeComponent();

            // The view model receives this window; the Refresh button handler refetches every
            // meter object, and the next tick shows the new values.
            UFT_ViewModel = new DiagnosticsViewModel(this);
            this.DataContext = UFT_ViewModel;
            UFT_btnRefresh.Click += (s, e) => UFT_RefreshDiagnostics();

            UFT_StrProcessIds = new List<string>();
            UFT_DiagnosticsDictInfo = new Dictionary<CozyDeviceMeters, List<object>>();
            // The timer is only created and wired here; it starts later in UFT_Loaded(), after the
            // view model has been initialized.
            UFT_Timer = new DispatcherTimer();
            UFT_Timer.Interval = TimeSpan.FromMilliseconds(800);
            UFT_Timer.Tick += new EventHandler(UFT_Timer_Tick);

            // Queued at Background priority so initialization and the first timer start run after
            // the constructor returns and higher-priority dispatcher work is done.
            Application.Current.Dispatcher.InvokeAsync(() => this.UFT_StartDiagnostics(), DispatcherPriority.Background);
        }

        /// <summary>
        /// Despite its name, this releases all meter objects and closes the window, but only when
        /// at least one of the feed, order or request statistics is loaded; the touch line
        /// statistics alone do not count.
        /// </summary>
        public void UFT_Timer_Tick()
        {
            // nothing to release when no statistics were loaded
            if (UFT_FeedStat == null && UFT_OrderStat == null && UFT_ReqStat == null)
                return;

            // Both timers are stopped before the fields are cleared, so no tick refetches meters
            // while the window is being released.
            if (UFT_Timer.IsEnabled)
                UFT_Timer.Stop();

            if (UFT_ViewModel.UFT_RtdTimer.IsEnabled)
                UFT_ViewModel.UFT_RtdTimer.Stop();

            UFT_FeedStat = null;
            UFT_OrderStat = null;
            UFT_ReqStat = null;
            UFT_TouchLineStat = null;

            UFT_FeedSockMeter = null;
            UFT_OrderSockMeter = null;
            UFT_ReqSockMeter = null;
            UFT_TouchLineSockMeter = null;

            // The shared store's diagnostics reference is cleared together with this window's own
            // references.
            NorenStores.norenLinkStore.DiagnosticsInfo = null;

            // Calls the base Close directly; OnClosing below will still run and find both timers
            // already stopped.
            base.Close();
        }

        public void UFT_Loaded()
        {
            // Starts the periodic refresh; the first tick only fetches the meter objects, and the
            // rows fill from the tick after that.
            UFT_Timer.Start();

            // The Refresh button stays visible only while the app status is SPLASH_SCREEN and is
            // collapsed in every other status.
            if (NorenStores.AppStatus != AppStatus.SPLASH_SCREEN)
                UFT_btnRefresh.Visibility = Visibility.Collapsed;

            // Other-connection rows are added after the timer starts; the next
            // UFT_UpdateOtherConnections call on a tick fills them.
            UFT_GetOtherConnections();
        }

        /// <summary>
        /// The four channels follow the same order: fetch the stats if missing, set the configured
        /// name once the stats exist, fetch the socket meters if missing, then copy both into the
        /// channel's BrokerInfo row.
        /// </summary>
        private void UFT_Timer_Tick(object sender, EventArgs e)
        {
            // Request
            if (UFT_ReqStat == null)
            {
                // On this first pass ConfigBrokerName is not set; the else branch sets it on a
                // later tick once the stats are present.
                UFT_ReqStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._req_endpoint);
            }
            else // fill config broker for otherconnection case to ref by id
            {
                // The name is written only while it is empty, so the header is built once: for
                // BrokerName "X" and endpoint "Y" it becomes "X (Y)".
                if (string.IsNullOrEmpty(UFT_ViewModel.ReqInfo.ConfigBrokerName))
                {
                    UFT_ViewModel.ReqInfo.ConfigBrokerName = NorenStores.Noren_ApiMain._req_endpoint;
                    UFT_ViewModel.ReqInfo.BrokerGrpHeader = UFT_ViewModel.ReqInfo.BrokerName + " (" + UFT_ViewModel.ReqInfo.ConfigBrokerName + ")";
                }
            }

            // Socket meters are fetched independently of the stats, so a channel can have stats
            // without socket meters; UFT_SetupBroker then leaves the buffer fields unchanged.
            if (UFT_ReqSockMeter == null)
                UFT_ReqSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._req_endpoint);

            // Called on every tick even when the stats are still null; UFT_SetupBroker returns at
            // once in that case.
            UFT_SetupBroker(UFT_ViewModel.ReqInfo, UFT_ReqStat, UFT_ReqSockMeter, NorenStores.Noren_ApiMain._req_endpoint);

            // Order
            if (UFT_OrderStat == null)
            {
                UFT_OrderStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._order_endpoint);
            }
            else // fill config broker for otherconnection case to ref by id
            {
                if (string.IsNullOrEmpty(UFT_ViewModel.OrdInfo.ConfigBrokerName))
                {
                    UFT_ViewModel.OrdInfo.ConfigBrokerName = NorenStores.Noren_ApiMain._order_endpoint;
                    UFT_ViewModel.OrdInfo.BrokerGrpHeader = UFT_ViewModel.OrdInfo.BrokerName + " (" + UFT_ViewModel.OrdInfo.ConfigBrokerName + ")";
                }
            }

            if (UFT_OrderSockMeter == null)
                UFT_OrderSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._order_endpoint);

            UFT_SetupBroker(UFT_ViewModel.OrdInfo, UFT_OrderStat, UFT_OrderSockMeter, NorenStores.Noren_ApiMain._order_endpoint);

            // Feed
            if (UFT_FeedStat == null)
            {
                UFT_FeedStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._feed_endpoint);
            }
            else // fill config broker for otherconnection case to ref by id
            {
                if (string.IsNullOrEmpty(UFT_ViewModel.FeedInfo.ConfigBrokerName))
                {
                    UFT_ViewModel.FeedInfo.ConfigBrokerName = NorenStores.Noren_ApiMain._feed_endpoint;
                    UFT_ViewModel.FeedInfo.BrokerGrpHeader = UFT_ViewModel.FeedInfo.BrokerName + " (" + UFT_ViewModel.FeedInfo.ConfigBrokerName + ")";
                }
            }

            if (UFT_FeedSockMeter == null)
                UFT_FeedSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._feed_endpoint);

            UFT_SetupBroker(UFT_ViewModel.FeedInfo, UFT_FeedStat, UFT_FeedSockMeter, NorenStores.Noren_ApiMain._feed_endpoint);

            // TouchLine
            if (UFT_TouchLineStat == null)
            {
                UFT_TouchLineStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._touchline_endpoint);
            }
            else // fill config broker for otherconnection case to ref by id
            {
                if (string.IsNullOrEmpty(UFT_ViewModel.TchLineInfo.ConfigBrokerName))
                {
                    UFT_ViewModel.TchLineInfo.ConfigBrokerName = NorenStores.Noren_ApiMain._touchline_endpoint;
                    UFT_ViewModel.TchLineInfo.BrokerGrpHeader = UFT_ViewModel.TchLineInfo.BrokerName + " (" + UFT_ViewModel.TchLineInfo.ConfigBrokerName + ")";
                }
            }

            if (UFT_TouchLineSockMeter == null)
                UFT_TouchLineSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._touchline_endpoint);

            UFT_SetupBroker(UFT_ViewModel.TchLineInfo, UFT_TouchLineStat, UFT_TouchLineSockMeter, NorenStores.Noren_ApiMain._touchline_endpoint);

            // Runs after the four main channels, refreshing only the other-connection rows that
            // UFT_GetOtherConnections already created.
            UFT_UpdateOtherConnections();
        }

        /// <summary>
        /// Copies counters from a device meter and an optional socket meter into a BrokerInfo row;
        /// it does nothing without a row or device meter, and leaves the buffer and read/write
        /// fields as they were when sockInfo is null.
        /// </summary>
        public static void UFT_SetupBroker(BrokerInfo brokInfo, CozyDeviceMeters info, CozySocketMeters sockInfo, string szEndPoint)
        {
            if (brokInfo == null || info == null)
                return;

            // The displayed endpoint is resolved from the given endpoint name on every call rather
            // than being cached.
            brokInfo.DevEndPoint = NorenStores.Noren_ApiMain.GetBrokerActualEndPoint(szEndPoint);

            brokInfo.ReconCount = info.ReconCount;
            brokInfo.ReconAtmpt = info.ReconAttempts;

            brokInfo.ReqSent = info.ReqSentCount;
            brokInfo.SubsAdded = info.SubAddedCount;
            brokInfo.ElseSent = info.ElseSentCount;

            brokInfo.RespCount = info.RespCount;
            brokInfo.EndRespCount = info.EndRespCount;
            brokInfo.ElseMsgCount = info.ElseMsgCount;

            brokInfo.ConnectTime = info.ConnectedTime;
            // The connection state is shown only as a brush: green when bIsConnected is true, red
            // otherwise.
            brokInfo.ClrConnection = info.bIsConnected ? UFTConstants.Brush_Green : UFTConstants.Brush_Red;

            if (sockInfo == null)
                return;

            brokInfo.WriteBufferMaxLen = sockInfo.WriteBufferMaxLen;
            brokInfo.WriteBufferCurLen = sockInfo.WriteBufferCurLen;

            brokInfo.ReadBufferMaxLen = sockInfo.ReadBufferMaxLen;
            brokInfo.ReadBufferCurLen = sockInfo.ReadBufferCurLen;
            brokInfo.PartialMessageLen = sockInfo.PartialMessageLen;

            brokInfo.WriteCount = sockInfo.WriteCount;
            brokInfo.ReadCount = sockInfo.ReadCount;
        }

        /// <summary>
        /// Both timers are stopped on every close path, so ticks do not keep updating the view
        /// model after closing has begun.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (UFT_Timer.IsEnabled)
                UFT_Timer.Stop();

            if (UFT_ViewModel.UFT_RtdTimer.IsEnabled)
                UFT_ViewModel.UFT_RtdTimer.Stop();

            base.OnClosing(e);
        }

        /// <summary>
        /// Defers UFT_LoadStats to Background priority, so it runs after the pending load work on
        /// the dispatcher.
        /// </summary>
        private void UFT_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() => this.UFT_LoadStats(), DispatcherPriority.Background);
        }

        /// <summary>
        /// Unlike UFT_LoadStats, this replaces all eight meter objects even if they are already
        /// set; nothing is copied to the rows here, the next tick does that.
        /// </summary>
        public void UFT_RefreshDiagnostics()
        {
            if (NorenStores.Noren_ApiMain == null)
                return;

            UFT_FeedStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._feed_endpoint);
            UFT_OrderStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._order_endpoint);
            UFT_ReqStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._req_endpoint);
            UFT_TouchLineStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._touchline_endpoint);

            UFT_FeedSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._feed_endpoint);
            UFT_OrderSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._order_endpoint);
            UFT_ReqSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._req_endpoint);
            UFT_TouchLineSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._touchline_endpoint);
        }

        /// <summary>
        /// Adds one grid row for each dictionary entry whose first element equals the endpoint
        /// string returned by GetOtherConnectionInfo, and keeps a reference to that row inside the
        /// entry's list.
        /// </summary>
        private void UFT_GetOtherConnections()
        {
            if (NorenStores.Noren_ApiMain == null)
                return;

            // No other-connection rows are added while the app status is SPLASH_SCREEN, NONE or
            // AUTO.
            if (NorenStores.AppStatus == AppStatus.SPLASH_SCREEN || NorenStores.AppStatus == AppStatus.NONE || NorenStores.AppStatus == AppStatus.AUTO)
                return;

            // An empty or null return means there is no current endpoint to match, and the
            // dictionary is left unread.
            var szCurEndPoint = NorenStores.Noren_ApiMain.GetOtherConnectionInfo(ref UFT_StrProcessIds, ref UFT_DiagnosticsDictInfo);

            if (string.IsNullOrEmpty(szCurEndPoint))
                return;

            foreach (var item in UFT_DiagnosticsDictInfo)
            {
                var lstbrokInfo = item.Value;

                // Entries whose first element differs from the current endpoint get no row;
                // UFT_UpdateOtherConnections then skips them because their list stays short.
                if (lstbrokInfo[0].ToString() != szCurEndPoint)
                    continue;

                // The label prefix is the first four characters of element 0 when it is longer
                // than four: "123456" with name "B" gives "1234-B".
                string szProcId = lstbrokInfo[0].ToString();
                if (!string.IsNullOrEmpty(szProcId) && szProcId.Length > 4)
                    szProcId = szProcId.Substring(0, 4);

                var brObj = new BrokerInfo(szProcId + "-"
                    + lstbrokInfo[1].ToString(), lstbrokInfo[1] as string);

                // Appending the row to the entry's own list lets UFT_UpdateOtherConnections find
                // it by position on every tick.
                lstbrokInfo.Add(brObj);

                UFT_ViewModel.BrokersInfo.Add(brObj);
            }
        }

        /// <summary>
        /// Only lists that got a BrokerInfo at index 3 (the socket meters are at index 2) are
        /// updated; the others have no row. An empty endpoint is passed, so DevEndPoint is filled
        /// from an empty endpoint.
        /// </summary>
        private void UFT_UpdateOtherConnections()
        {
            foreach (var item in UFT_DiagnosticsDictInfo)
            {
                var lstbrokInfo = item.Value;
                if (lstbrokInfo.Count < 4)
                    continue;

                UFT_SetupBroker((BrokerInfo)lstbrokInfo[3], item.Key, (CozySocketMeters)lstbrokInfo[2], string.Empty);
            }
        }

        /// <summary>
        /// Builds a plain-text report of the four channels with new BrokerInfo objects, so the
        /// window's rows and fields are not touched; the method is static and needs no open window.
        /// </summary>
        internal static string UFT_GetBrokerConnectionInfo()
        {
            string textString = string.Empty;

            try
            {
                // Each channel's heading is written even when its stats are null, in which case
                // only the heading appears.
                textString += "Req Socket" + Environment.NewLine;
                var reqStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._req_endpoint);
                var reqSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._req_endpoint);

                if (reqStat != null)
                {
                    // UFT_SetupBroker fills this new row the same way it fills the grid rows, so
                    // the text matches the values the window shows.
                    var reqBrokerInfo = new BrokerInfo();
                    Diagnostics.UFT_SetupBroker(reqBrokerInfo, reqStat, reqSockMeter, NorenStores.Noren_ApiMain._req_endpoint);

                    Diagnostics.UFT_GetBrokerInfoTxt(reqBrokerInfo, ref textString);
                }

                textString += "Order Socket" + Environment.NewLine;
                var orderStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._order_endpoint);
                var orderSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._order_endpoint);

                if (orderStat != null)
                {
                    var OrderBrokerInfo = new BrokerInfo();
                    Diagnostics.UFT_SetupBroker(OrderBrokerInfo, orderStat, orderSockMeter, NorenStores.Noren_ApiMain._order_endpoint);

                    Diagnostics.UFT_GetBrokerInfoTxt(OrderBrokerInfo, ref textString);
                }

                textString += "Feed Socket" + Environment.NewLine;
                var feedStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._feed_endpoint);
                var feedSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._feed_endpoint);

                if (feedStat != null)
                {
                    var feedBrokerInfo = new BrokerInfo();
                    Diagnostics.UFT_SetupBroker(feedBrokerInfo, feedStat, feedSockMeter, NorenStores.Noren_ApiMain._feed_endpoint);

                    Diagnostics.UFT_GetBrokerInfoTxt(feedBrokerInfo, ref textString);
                }

                textString += "Touch Line Socket" + Environment.NewLine;
                var tlStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._touchline_endpoint);
                var tlSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._touchline_endpoint);

                if (tlStat != null)
                {
                    var tlBrokerInfo = new BrokerInfo();
                    Diagnostics.UFT_SetupBroker(tlBrokerInfo, tlStat, tlSockMeter, NorenStores.Noren_ApiMain._touchline_endpoint);

                    Diagnostics.UFT_GetBrokerInfoTxt(tlBrokerInfo, ref textString);
                }
            }
            catch
            {

            }
            // Any exception inside the try is swallowed, so the caller gets the text built up to
            // the failing channel.
            return textString;
        }

        /// <summary>
        /// Appends one "Name: value" line for each public property of obj read by reflection, so a
        /// new BrokerInfo property appears in the report without changes here.
        /// </summary>
        private static void UFT_GetBrokerInfoTxt(object obj, ref string textString)
        {
            // broker info to string
            if (obj == null)
                return;

            var Properties = obj.GetType().GetProperties();

            foreach (PropertyInfo property in Properties)
            {
                var val = property.GetValue(obj);
                // Skips null values, Brush values such as the connection colour, and values whose
                // text is empty.
                if (val == null || val is Brush || string.IsNullOrEmpty(val.ToString()))
                    continue;

                textString += Environment.NewLine + (string.Format("{0}: {1}", property.Name, val));
            }
        }

        /// <summary>
        /// Each row double-click increments the counter; once it reaches 12 the hyperlink becomes
        /// visible.
        /// </summary>
        private void UFT_GridView_Hyperlink_MouseDblClicked(object sender, RowDoubleClickEventArgs e)
        {
            UFT_MouseDblClkCount++;

            if (UFT_MouseDblClkCount >= 12)
                UFT_hypGitHub.Visibility = Visibility.Visible;
            
            // When UFTConfig.UFT_IsGA is set, every double-click also shows memory statistics,
            // regardless of the counter.
            if (UFTConfig.UFT_IsGA)
                DevExpressDiagnostics.UFT_ShowMemStats();
        }

        /// <summary>
        /// Forwards the list and flag to the view model unchanged; this window adds no logic of its
        /// own.
        /// </summary>
        internal void UFT_SubscribeDomHandler(List<string> DomTickExchInst, int iFlag)
        {
            UFT_ViewModel.UFT_SubscribeDomHandler(DomTickExchInst, iFlag);
        }

        /// <summary>
        /// Forwards directly to the view model's chart workspace initialization.
        /// </summary>
        internal void UFT_InitializeChartWorkspaces()
        {
            UFT_ViewModel.UFT_InitializeChartWorkspaceData();
        }

        /// <summary>
        /// The view model is initialized first, so UFT_Loaded() starts the timer and adds
        /// other-connection rows to an initialized view model.
        /// </summary>
        private void UFT_StartDiagnostics()
        {
            UFT_ViewModel.UFT_Initialize();
            UFT_Loaded();
        }

        /// <summary>
        /// Fills only the meter fields that are still null, so objects already fetched by a tick or
        /// a refresh are kept.
        /// </summary>
        private void UFT_LoadStats()
        {
            if (NorenStores.Noren_ApiMain == null)
                return;

            if (UFT_FeedStat == null)
                UFT_FeedStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._feed_endpoint);
            if (UFT_OrderStat == null)
                UFT_OrderStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._order_endpoint);
            if (UFT_ReqStat == null)
                UFT_ReqStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._req_endpoint);
            if (UFT_TouchLineStat == null)
                UFT_TouchLineStat = NorenStores.Noren_ApiMain.GetBrokerStats(NorenStores.Noren_ApiMain._touchline_endpoint);

            if (UFT_FeedSockMeter == null)
                UFT_FeedSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._feed_endpoint);
            if (UFT_OrderSockMeter == null)
                UFT_OrderSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._order_endpoint);
            if (UFT_ReqSockMeter == null)
                UFT_ReqSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._req_endpoint);
            if (UFT_TouchLineSockMeter == null)
                UFT_TouchLineSockMeter = NorenStores.Noren_ApiMain.GetSockMeters(NorenStores.Noren_ApiMain._touchline_endpoint);

            // Columns are fitted once here; later tick updates do not refit them.
            UFT_GridView.BestFitColumns();
        }
    }
}
