/*
 * Turns HTTP list responses into typed list messages for a chart-data handler, and builds docked
 * chart windows bound to a socket name. NorenApiResponseList parses a JSON array of JSON strings
 * into items of U, or reads a non-array or failed body as a status and error text. It then reports
 * to the resolver with a success flag. NorenChart.Add loads settings through the shared static
 * holder and names each new NorenChartControl from the shared windowCount and windowId counters.
 * Closing a window lowers only windowCount. NorenHandlerData holds static queues and counters for
 * broadcast and basket orders.
 */
using System;
using SyreVex;
using DevExpress.Xpf.Core.Serialization;
using System.ComponentModel;
using DevExpress.Xpf.Charts;
using System.Windows.Input;
using System.Windows;
using System.Collections.Concurrent;
using System.Text.Json;
using MilaBex;
using System.Collections.Generic;

namespace SyvaDex
{
    /// <summary>
    /// Every resolver call casts ret through object to NorenListResponseMsg&lt;ChartDataItem&gt;,
    /// so T must be that type or derive from it for the cast to succeed.
    /// </summary>
    public sealed class NorenApiResponseList<T,  U> : BaseApiResponse where T : NorenListResponseMsg<U>, new()
    {
        public delegate void OrderUpdateHandler(NorenResponseMsg s);
        /// <summary>
        /// Invoked only on the success path, after every array item has parsed and before the
        /// resolver gets true.
        /// </summary>
        public OrderUpdateHandler OrderUpdateCallback;
        ChartDataResponseHandler DataResolver;

        public NorenApiResponseList(ChartDataResponseHandler resolver)
        {
            DataResolver = resolver;
        }

        public override void FetchReposonse(System.Net.Http.HttpResponseMessage response, string dataStr)
        {
            var ret = new T();
            if (ret == null)
            {
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                try
                {
                    // An empty body makes dataStr[0] throw; the catch below logs it and returns
                    // without calling the resolver.
                    if (dataStr[0] == '[')
                    {
                        // Each array element is itself a JSON string holding one U, so a
                        // two-string array yields two items in ValueList.
                        foreach (var resp in JsonSerializer.Deserialize<List<string>>(dataStr))
                        {
                            var msg = JsonSerializer.Deserialize<U>(resp);
                            ret.ValueList.Add(msg);
                        }
                    }
                    else
                    {
                        // A non-array body on a success status is read as a status message and
                        // reported with false.
                        var err = JsonSerializer.Deserialize<NorenResponseMsg>(dataStr);
                        ret.CopyStd(err);
                        DataResolver((NorenListResponseMsg<ChartDataItem>)(object)ret , false);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any parse failure ends here, so neither the callback nor the resolver runs.
                    Console.WriteLine("Exception:" + ex.ToString());
                    return;
                }

                OrderUpdateCallback?.Invoke(ret);
                DataResolver((NorenListResponseMsg<ChartDataItem>)(object)ret, true);
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                var err = new NorenResponseMsg();
                try
                {
                    // On BadRequest the body is expected to be a status message whose Stat and
                    // EMsg are copied onto the list.
                    err = JsonSerializer.Deserialize<NorenResponseMsg>(dataStr);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception:" + ex.ToString());
                    return ;
                }
                ret.Stat = err.Stat;
                ret.EMsg = err.EMsg;
                DataResolver((NorenListResponseMsg<ChartDataItem>)(object)ret, false);
            }
            else
            {
                // Other failure codes put the enum name in Stat (500 gives "InternalServerError")
                // and the raw body in EMsg.
                ret.Stat = response.StatusCode.ToString();
                ret.EMsg = dataStr;
                DataResolver((NorenListResponseMsg<ChartDataItem>)(object)ret, false);
            }

        }
    }

    public sealed class NorenChart
    {
        private ChartSettingsWin chartSettings = new ChartSettingsWin();
        public NorenChart()
        {
        }

        public object Add(string wsName)
        {
            // The shared holder is set before LoadSettings runs.
            SolriLiatores.chartSettings = chartSettings;
            chartSettings.ViewModel.LoadSettings();

            return  AddMultiChart(wsName);
        }

        private NorenChartControl AddMultiChart(string wsName)
        {
            try
            {
                string ws = "";
                var split = wsName.Split('|');
                // With wsName "A|B|C" and windowCount 3, the caption is "Chart 3 A .. C"; a single
                // segment "A" gives "Chart 3 A .. A".
                ws = "Chart " + SolriLiatores.windowCount.ToString() + " " + split[0] + " .. " + split[split.Length - 1];

                NorenChartControl win = new NorenChartControl();
                win.winIndex = SolriLiatores.windowCount;
                win.Caption = ws;
                win.WinCaption = ws;
                // Serialization IDs use windowId, which only grows, so each window in the process
                // gets distinct IDs. Captions use windowCount, which drops on close, so caption
                // numbers can repeat.
                DXSerializer.SetSerializationID(win, "WindowAdapter_" + SolriLiatores.windowId.ToString());
                DXSerializer.SetSerializationID(win.barManager, "ChartControl_" + SolriLiatores.windowId.ToString());
                DXSerializer.SetSerializationID(win.chartControl, "Bar_" + SolriLiatores.windowId.ToString());

                // Both counters advance only after the window has taken its values.
                SolriLiatores.windowCount++;
                SolriLiatores.windowId++;

                win.WebSocketName(wsName);

                return win ;
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and Add returns null.
                UFT_Helper.LogException(ex);
            }

            return null;
        }
    }



    public sealed partial class NorenChartControl : UFT_DockWindow
    {
        public int winIndex;
        public ChartDataViewModel chartDataViewModel;

        public NorenChartControl()
        {
            InitializeComponent();
            chartDataViewModel = new ChartDataViewModel();
            // The view model becomes the DataContext before AssignData hands it this control; the
            // chart itself is attached later, on Loaded.
            this.DataContext = chartDataViewModel;
            chartDataViewModel.AssignData(this);
        }
        public void WebSocketName(string wsName)
        {
            chartDataViewModel.Refresh(wsName);
        }

        

        private void chartControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ChartHitInfo hitInfo;
            ChartControl chart = sender as ChartControl;
            // The symbol is expected as "exchange|tradingsymbol"; a value with fewer than two
            // parts throws at sl[1], and the empty catch drops it.
            string symbol = chartDataViewModel._plotingsymbol;

            hitInfo = chart.CalcHitInfo(e.GetPosition(chart));
            // The tag type must equal ChartData exactly, so subclasses are not handled.
            if (hitInfo.InSeriesPoint && hitInfo.SeriesPoint.Tag.GetType() == typeof(ChartData))
            {
                var chartData = hitInfo.SeriesPoint.Tag as ChartData;
                if (chartData != null)
                {
                    bool okNoConfirm = true;

                    // The handler sets okNoConfirm false only when the click count reads 2 with
                    // Ctrl held, which passes false as the second argument to InvokeOrder.
                    if (e.ClickCount ==  2 && Keyboard.Modifiers == ModifierKeys.Control)                                // ctrl double click
                    {
                        okNoConfirm = false;
                    }

                    try
                    {
                        var sl = symbol.Split('|');
                        var exch = sl[0];
                        var tradSymbol = sl[1];
                        // The clicked point's price is passed along with okNoConfirm as the second
                        // argument.
                        UFT_Invoker.InvokeAmoOrderPage(ScripsStore.GetByTradingSymbol(exch , tradSymbol), okNoConfirm, false, chartData.Price);
                    }
                    catch { }
                }
            }

        }

        public override void OnDockWindowClose()
        {
            if (chartDataViewModel != null)
            {
                // Closing runs with null event args, then one last timer tick, before the timer is
                // stopped.
                chartDataViewModel.ViewModel_Closing((CancelEventArgs)null);

                chartDataViewModel.Timer1_Tick();
            }
            chartDataViewModel.timer1.Stop();

            // Only windowCount goes down; windowId keeps growing so serialization IDs are not
            // reused.
            SolriLiatores.windowCount--;

            base.OnDockWindowClose();
        }

        private void chartControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The chart is handed over on Loaded; the null-conditional call skips it if there is
            // no view model.
            chartDataViewModel?.AssignChart(chartControl);
        }
    }

    /// <summary>
    /// Process-wide state shared by every chart window; both counters start at 1.
    /// </summary>
    public static class SolriLiatores
    {
        public static VWapViewModel vwapViewModel = new VWapViewModel();
        public static VWapControl vwapControl = new VWapControl();
        public static RESTClient restClient = new RESTClient();
        public static ChartSettingsWin chartSettings = null;
        public static string bmrssd = string.Empty;
        public static string wmrssd = string.Empty;

        public static int windowCount = 1;
        public static int windowId = 1;
    }

    public static partial class NorenHandlerData
    {
        public static int BasketOrdersFinished = 0;
        public static int BasketOrdersRunning = 0;
        public static int BroadcastOrdersFinished = 0;
        public static int BroadcastOrdersRunning = 0;
        /// <summary>
        /// The queues are ConcurrentQueue instances, so producers and consumers on different
        /// threads can use them without extra locking.
        /// </summary>
        public static ConcurrentQueue<OmsProtos.BluBroadcastParams> BCastOrders = new ConcurrentQueue<OmsProtos.BluBroadcastParams>();
        public static ConcurrentQueue<OmsProtos.BluBroadcastParams> Orders = new ConcurrentQueue<OmsProtos.BluBroadcastParams>();
        public static ConcurrentQueue<Tuple<OmsProtos.BasketOrderParams, object, OrderInfo>> BasketOrders = new ConcurrentQueue<Tuple<OmsProtos.BasketOrderParams, object, OrderInfo>>();

        public static int TotalWeights = 0;
        /// <summary>
        /// Defaults to Render priority.
        /// </summary>
        public static System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.Render;
    }



}
