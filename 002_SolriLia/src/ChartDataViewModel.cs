/*
 * Holds the state behind one scrip's candlestick chart: a newest-first collection of candles, the
 * chosen interval, and the price and crosshair texts the view binds to. SetSymbol parses the scrip
 * key, adds a live watch and requests the candle history. The history callbacks run on the UI
 * dispatcher, skip candles whose epoch second was seen before and rebuild the collection; then
 * Init sets the visible range and price. Live ticks reshape only the newest candle, while a
 * one-minute timer fetches candles after it and merges them in front. Changing the interval clears
 * and reloads, and OnClose removes the watch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Charts;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Media;
using DevExpress.Mvvm;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using DevExpress.Xpf.Core;
using System.Windows.Threading;

namespace SolriLia
{
    public partial class ChartDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Is given the chart control in StockChartViewLoaded, which is the only place its Chart is
        /// assigned in this code.
        /// </summary>
        private readonly AddIndicatorCustomCommand addIndicatorCommand;
        /// <summary>
        /// Stays null until the view calls StockChartViewLoaded. ApplyLimitations and the history
        /// callbacks skip setting the axis range while it is null.
        /// </summary>
        private ChartControl _chartControl;
        public string Token;
        public string Exchange;
        /// <summary>
        /// Runs OnTimerTick at the period set in the constructor. SetSymbol starts it, and
        /// ResetWindow and SetSymbol stop it first.
        /// </summary>
        DispatcherTimer _timer = new DispatcherTimer();
        private object title;
        private ICommand _cmdSettings;
        private bool isFirstLoad = false;
        private bool isPartial = false;
        /// <summary>
        /// Full scrip key as passed to SetSymbol, split on '|'. Part 0 is the exchange, part 1 the
        /// token, and part 2 goes into SelectedSymbol. While it is empty or whitespace,
        /// OnLoad_rest_Data and OnClose do nothing with it.
        /// </summary>
        public string symbol;
        private SyreVex.ScripData m_ScripData;
        private bool _limitationsApplied;


        /// <summary>
        /// Cleared before every timer reload and in ResetWindow.
        /// </summary>
        List<ChartData> _DataToBeAdded = new List<ChartData>();
        List<ChartData> _DataInCallback = new List<ChartData>();
        List<ChartData> _DataToBeInserted = new List<ChartData>();
        /// <summary>
        /// Holds, as strings, the epoch seconds of every candle already taken from a history
        /// response. Each callback skips an item whose key is listed, so a repeated candle is not
        /// added twice. It is cleared by SetSymbol, by ResetWindow and on a change to a non-live
        /// interval.
        /// </summary>
        List<string> _RequestedQueueIndex = new List<string>();
        /// <summary>
        /// Cleared in ResetWindow, in SetSymbol and when LiveChart is selected.
        /// </summary>
        List<string> _IncomingSocketQueueIndexBuffer = new List<string>();

        public ChartDataViewModel()
        {
            // 60000 ms, so a reload of newer candles is requested once a minute, whatever interval
            // is shown.
            _timer.Interval = TimeSpan.FromMilliseconds(60000);
            _timer.Tick += OnTimerTick;

            addIndicatorCommand = new AddIndicatorCustomCommand();
            // The settings command opens the shared settings window, or brings it forward, through
            // ClickcmdSettingsHandler.
            cmdSettings = new RelayCommand(MyTradingBoardclickFunction);
            IntervalsSource = new List<ChartIntervalItem>();
            InitializeIntervals();
            // A stored index of -1 means there is no saved choice, so the first entry, 1 Min, is
            // used. Otherwise the index picks from the ten entries InitializeIntervals just added.
            // Assigning SelectedInterval runs OnSelectedIntervalChanged, which issues a history
            // request while symbol has not been set yet.
            if (AppState.SettingsWindow.Settings.SelectedInterval != -1)
                SelectedInterval = IntervalsSource[AppState.SettingsWindow.Settings.SelectedInterval];
            else
                SelectedInterval = IntervalsSource[0];
        }
    
        /// <summary>
        /// The setter notifies only when the new value differs by Equals, so re-assigning the same
        /// title raises nothing.
        /// </summary>
        public virtual object Title
        {
            get { return title; }
            protected set
            {
                if (Equals(title, value))
                    return;
                title = value;
                OnPropertyChanged("Title");
            }
        }
        public ICommand AddIndicatorCommand
        {
            get { return addIndicatorCommand; }
        }
   
        public ICommand cmdSettings
        {
            get { return _cmdSettings; }
            set
            {
                if (Equals(_cmdSettings, value))
                {
                    return;
                }
                _cmdSettings = value;
                OnPropertyChanged("cmdSettings");
            }
        }
        /// <summary>
        /// Keeps the first non-null chart control and hands it to the indicator command. Later
        /// calls are ignored, even with another control, so the first control stays in use.
        /// </summary>
        public void StockChartViewLoaded(ChartControl chartControl)
        {
            if (chartControl != null && _chartControl == null)
            {
                this._chartControl = chartControl;
                this.addIndicatorCommand.Chart = chartControl;
           }
        }
        /// <summary>
        /// Removes the live watch that SetSymbol added; the timer is stopped here only when
        /// isFirstLoad is set. An exception goes to the debug message call instead of escaping, and
        /// e is never read.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (isFirstLoad)
                {
                    if (_timer != null)
                    {
                        _timer.Stop();
                    }
                }

                if (!String.IsNullOrEmpty(symbol) && !String.IsNullOrWhiteSpace(symbol))
                {
                    // Index 1 must exist, so a key without a '|' throws and ends in the catch
                    // below.
                    string[] arrToken = symbol.Split('|');

                    // The handler and this.GetHashCode() are the same values passed to
                    // AddWatchFromPlugin in SetSymbol, which pairs this removal with that
                    // registration.
                    AppState.UftActions.RemoveWatchFromPlugin(OnWatchUpdate, arrToken[0], arrToken[1], this.GetHashCode(), true, false);
                }
            }
            catch (Exception ex)
            {
                AppState.UftActions.NPlugShow_DebugMessage(ex);
            }
        }
      

        public bool IsPartial
        {
            get { return isPartial; }
            set
            {
                if (isPartial == value)
                    return;
                isPartial = value;
                OnPropertyChanged("IsPartial");
            }
        }
      
        /// <summary>
        /// Returns the window to an empty state: it stops the timer, drops all candles and buffers,
        /// and clears the symbol and the shown texts. Unlike OnClose it does not remove the live
        /// watch. Ticks can therefore still reach UpdateLastPoint, which returns early while
        /// ChartDataSource is empty.
        /// </summary>
        public void ResetWindow()
        {
            _timer?.Stop();
            ChartDataSource?.Clear();
         
            _DataToBeAdded.Clear();
            _DataInCallback?.Clear();
            _DataToBeInserted?.Clear();
            _RequestedQueueIndex?.Clear();
            _IncomingSocketQueueIndexBuffer.Clear();

            this.IsPartial = false;
            symbol = "";
            SelectedSymbol = "";

            this.m_ScripData = null;
            SymbolName = null;
            CrosshairCurrentFinancialText = null;
            CrosshairCurrentVolumeText = null;

        }


        /// <summary>
        /// Switches the chart to a new scrip key. Candles and dedup keys are cleared first, so the
        /// new history is not filtered against the old scrip's epoch seconds. It then registers the
        /// watch, requests the full history and restarts the one-minute timer.
        /// </summary>
        public void SetSymbol(string symb)
        {
            _timer?.Stop();
            ChartDataSource?.Clear();

            _DataInCallback?.Clear();
            _DataToBeInserted?.Clear();
            _RequestedQueueIndex?.Clear();
            _IncomingSocketQueueIndexBuffer.Clear();

            SymbolName = null;
            CrosshairCurrentFinancialText = null;
            CrosshairCurrentVolumeText = null;

            symbol = symb;
            try
            {
                // The key needs at least three parts. With fewer, the next line throws before
                // Exchange, Token or the watch are set. The empty catch swallows that, and history
                // is still requested below with the raw key.
                string[] arrToken = symb.Split('|');
                // Example: "EX|1234|ABC" gives SelectedSymbol "EX|ABC", Exchange "EX" and Token
                // "1234".
                SelectedSymbol = arrToken[0] + "|" + arrToken[2];
                this.Exchange = arrToken[0];
                this.Token = arrToken[1];
                this.m_ScripData = AppState.UftActions.GetScripInfoFrmToken(Exchange, Token);
                // Live ticks of the scrip reach the newest candle (OnWatchUpdate); OnClose removes
                // this watch.
                AppState.UftActions.AddWatchFromPlugin(OnWatchUpdate, Exchange, Token, this.GetHashCode(), true, false);

            }
            catch (Exception e) { }

            // The full history request goes out before the timer starts, so the first tick a
            // minute later already has a newest candle to start its request from.
            LoadInitialData();

            _timer.Start();
        }
        /// <summary>
        /// Shows the shared settings window if it is hidden and restores it if it is minimized,
        /// then activates and focuses it. When the window is already open, this only brings it
        /// forward.
        /// </summary>
        public void ClickcmdSettingsHandler()
        {
            if (!AppState.SettingsWindow.IsVisible)
            {
                AppState.SettingsWindow.Show();
            }
            if (AppState.SettingsWindow.WindowState == System.Windows.WindowState.Minimized)
            {
                AppState.SettingsWindow.WindowState = System.Windows.WindowState.Normal;
            }
            AppState.SettingsWindow.Activate();
            AppState.SettingsWindow.Focus();
        }
        /// <summary>
        /// Each minute, asks in sub mode for the candles after the newest one shown. The reply is
        /// merged by OnGetVwapTpHistoryforSub.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {

            _DataToBeAdded.Clear();
            OnLoad_rest_Data(symbol, true);


        }

        public string SelectedSymbol { get; private set; }

        ChartData _chartData;
        public ChartData chartData
        {
            get { return _chartData; }
            private set
            {
                if (Equals(_chartData, value))
                    return;
                _chartData = value;
                OnPropertyChanged("chartData");
            }
        }
        /// <summary>
        /// Copies data into the current chartData through its Assign, which needs chartData to be
        /// set already. It then raises the Title and OHLC notifications so that bindings read the
        /// copied values again.
        /// </summary>
        public void Assign(ChartData data)
        {
            chartData.Assign(data);
            OnPropertyChanged("Title");
            OnPropertyChanged("OHLC");
        }

        NorenChartControl TargetWin;
        public void SetTargetWin(NorenChartControl win)
        {
            this.TargetWin = win;

        }

        /// <summary>
        /// Chooses one of three candle requests. With sub set, it asks only for candles after the
        /// newest one shown and routes the reply to OnGetVwapTpHistoryforSub. Otherwise LiveChart
        /// uses the REST request, and every other interval uses the full request handled by
        /// OnGetVwapTpHistory. A null or blank symbol returns at once, and any exception while
        /// requesting is swallowed.
        /// </summary>
        private void OnLoad_rest_Data(string _symbol, bool sub)
        {
            if (String.IsNullOrEmpty(_symbol) || String.IsNullOrWhiteSpace(_symbol))
                return;

            try
            {
                // The request takes the interval in minutes: "15 Mins" gives 15 and "2 Hrs" gives
                // 2 * 60 = 120. LiveChart's Day unit is not converted and stays 1.
                int interval = SelectedInterval.MeasureUnitMultiplier;
                if (SelectedInterval.MeasureUnit == DateTimeMeasureUnit.Hour)
                    interval = interval * 60;

                if (sub)
                {
                    // With no candles shown there is no newest date to start from, so the timer
                    // reload sends nothing.
                    if (this.ChartDataSource != null && this.ChartDataSource.Count > 0)
                    {
                        // FirstOrDefault is the newest candle because ChartDataSource is kept
                        // newest first.
                        DateTime firstDateTime = this.ChartDataSource.FirstOrDefault().Date;
                        // Starts the range one minute past the newest candle, so 10:45 becomes
                        // 10:46. It is then turned into Unix seconds; new DateTimeOffset takes the
                        // local offset unless the date's Kind is Utc.
                        firstDateTime = firstDateTime.AddMinutes(1);
                        long dateTimeOffset = new DateTimeOffset(firstDateTime).ToUnixTimeSeconds();

                        TimePriceApi.NPlugGetTimePriceCandlesApi(_symbol, OnGetVwapTpHistoryforSub, interval, true, true, dateTimeOffset.ToString());
                    }
                }
                else if (SelectedInterval.Caption == "LiveChart")
                {
                    // The REST reply goes to OnGetRestVwapTpHistory, and an empty start string is
                    // passed, unlike in the sub request.
                    TimePriceApi.NPlugGetRestTimePriceCandlesApi(symbol, OnGetRestVwapTpHistory, true, false, string.Empty);

                }
                else
                    TimePriceApi.NPlugGetTimePriceCandlesApi(_symbol, OnGetVwapTpHistory, interval, true, false, string.Empty);
            }
            catch (Exception e)
            {
            }

        }
        /// <summary>
        /// Rebuilds the chart from a REST candle list on the UI thread, because it changes the
        /// bound collection and properties. It acts only while LiveChart is still selected, so a
        /// reply that arrives after the interval changed is dropped. A null or empty list leaves
        /// the shown candles as they are.
        /// </summary>
        public void OnGetRestVwapTpHistory(NorenListResponseMsg<ChartDataItem> ListResponse, bool isok)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    List<ChartData> timepriceChartList = new List<ChartData>();

                    if (ListResponse != null && ListResponse.list != null && ListResponse.list.Count > 0)
                    {
                        if (SelectedInterval.Caption == "LiveChart")
                        {

                            // The list is walked in reverse, so among items with the same epoch
                            // second the last one in the reply is kept. The result is sorted
                            // newest first afterwards anyway.
                            var Reversedata = ListResponse.list.AsEnumerable().Reverse();
                            foreach (ChartDataItem item in Reversedata)  //"t" Epoc time in seconds
                            {

                                double temp;
                                string test;
                                long ep_sec = 0;

                                // The time may carry a fraction, and flooring keeps whole seconds:
                                // "125.9" gives 125. An unparsable time leaves 0, so a second bad
                                // item is skipped as a duplicate of the first.
                                if (Double.TryParse(item.time, out temp))
                                {
                                    ep_sec = (long)Math.Floor(temp);
                                }

                                test = ep_sec.ToString();
                                // The check also covers earlier responses, because
                                // _RequestedQueueIndex is not cleared between replies.
                                if (_RequestedQueueIndex.Count(c => c == test) > 0)
                                    continue;


                                timepriceChartList.Add(new ChartData()
                                {
                                    Date = AppState.UftActions.GetDatetimeFromEpoch(ep_sec),
                                    Open = StringConvHelper.ParseDoubleDef(item.into, 0.0),
                                    Close = StringConvHelper.ParseDoubleDef(item.intc, 0.0),
                                    High = StringConvHelper.ParseDoubleDef(item.inth, 0.0),
                                    Low = StringConvHelper.ParseDoubleDef(item.intl, 0.0),
                                    Volume = StringConvHelper.ParseLongDef(item.intv, 0)

                                });

                                _RequestedQueueIndex.Add(test);

                            }

                            // AddToList clears the collection first, so only this response is
                            // shown, newest first.
                            AddToList(timepriceChartList.OrderByDescending(x => x.Date).ToList());
                            // Init applies the visible range again and sets SymbolName, and
                            // CurrentPrice from the newest close.
                            Init(SelectedSymbol);
                    

                      
                            // After Init, the X axis visual range is set to auto once more and
                            // MinVisibleDate is set to 180 intervals before the newest candle.
                            if (this._chartControl != null && this.ChartDataSource != null && this.ChartDataSource.Count > 0)
                            {
                                DateTime firstDateTime = this.ChartDataSource.FirstOrDefault().Date;
                                ((XYDiagram2D)this._chartControl.Diagram).AxisX.VisualRange.SetAuto();
                                // Example: for "5 Mins", ConvertInterval gives 5 * 180 = 900
                                // minutes, so MinVisibleDate is 15 hours before the newest candle.
                                // For LiveChart (Day, 1) it is 180 days.
                                this.MinVisibleDate = firstDateTime - DateTimeHelper.ConvertInterval(this.SelectedInterval, 180);
                            }


                        }
                       
                    }


                }
                catch (Exception ex)
                {
                    AppState.UftActions.NPlugShow_DebugMessage(ex);
                }
            });
        }

        /// <summary>
        /// Handles the full history reply for the selected interval. The response is cast to
        /// TimePriceList, and any other type gives null, so nothing is drawn. The work runs on the
        /// UI thread, and Invoke blocks the caller until it finishes. The two branches below differ
        /// only in how the epoch is rounded.
        /// </summary>
        public void OnGetVwapTpHistory(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            TimePriceList vwaptpResp = Response as TimePriceList;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Only the call flagged as end of response is used. Calls without the flag do
                    // nothing, so their Response values are dropped.
                    if (IsEndofResp)
                    {
                        List<ChartData> timepriceChartList = new List<ChartData>();

                        // A null or empty reply changes nothing.
                        if (vwaptpResp != null && vwaptpResp.Count > 0)
                        {
                            if (SelectedInterval.Caption == "LiveChart")
                            {

                                foreach (TimePrice item in vwaptpResp)  //"t" Epoc time in seconds
                                {

                                    double temp;
                                    string test;
                                    long ep_sec = 0;

                                    if (Double.TryParse(item.Epoch, out temp))
                                    {
                                        ep_sec = (long)Math.Floor(temp);
                                    }

                                    test = ep_sec.ToString();
                                    if (_RequestedQueueIndex.Count(c => c == test) > 0)
                                        continue;


                                    timepriceChartList.Add(new ChartData()
                                    {
                                        Date = AppState.UftActions.GetDatetimeFromEpoch(ep_sec),
                                        Open = StringConvHelper.ParseDoubleDef(item.Inc, 0.0),
                                        Close = StringConvHelper.ParseDoubleDef(item.Into, 0.0),
                                        High = StringConvHelper.ParseDoubleDef(item.Inth, 0.0),
                                        Low = StringConvHelper.ParseDoubleDef(item.Intl, 0.0),
                                        Volume = StringConvHelper.ParseLongDef(item.Intvwap, 0)

                                    });

                                    _RequestedQueueIndex.Add(test);

                                }

                                AddToList(timepriceChartList.OrderByDescending(x => x.Date).ToList());
                                Init(SelectedSymbol);

                          
                                if (this._chartControl != null && this.ChartDataSource != null && this.ChartDataSource.Count > 0)
                                {
                                    DateTime firstDateTime = this.ChartDataSource.FirstOrDefault().Date;
                                    ((XYDiagram2D)this._chartControl.Diagram).AxisX.VisualRange.SetAuto();
                                    this.MinVisibleDate = firstDateTime - DateTimeHelper.ConvertInterval(this.SelectedInterval, 180);
                                }

                            }
                            else
                            {

                                foreach (TimePrice item in vwaptpResp)
                                {
                                    double temp;
                                    string test;
                                    long ep_sec = 0;

                                    if (Double.TryParse(item.Epoch, out temp))
                                    {
                                        // A plain cast truncates toward zero, which equals the
                                        // Math.Floor of the LiveChart branch for any non-negative
                                        // epoch.
                                        ep_sec = (long)(temp);
                                    }

                                    test = ep_sec.ToString();


                                    if (_RequestedQueueIndex.Count(c => c == test) > 0)
                                        continue;


                                    timepriceChartList.Add(new ChartData()
                                    {
                                        Date = AppState.UftActions.GetDatetimeFromEpoch(ep_sec),
                                        Open = StringConvHelper.ParseDoubleDef(item.Inc, 0.0),
                                        Close = StringConvHelper.ParseDoubleDef(item.Into, 0.0),
                                        High = StringConvHelper.ParseDoubleDef(item.Inth, 0.0),
                                        Low = StringConvHelper.ParseDoubleDef(item.Intl, 0.0),
                                        Volume = StringConvHelper.ParseLongDef(item.Intvwap, 0)

                                    });

                                    _RequestedQueueIndex.Add(test);

                                }

                                // Same rebuild as the LiveChart branch: replace all candles, run
                                // Init, then set the axis range.
                                AddToList(timepriceChartList.OrderByDescending(x => x.Date).ToList());
                                Init(SelectedSymbol);

                         
                                if (this._chartControl != null && this.ChartDataSource != null && this.ChartDataSource.Count > 0)
                                {
                                    DateTime firstDateTime = this.ChartDataSource.FirstOrDefault().Date;
                                    ((XYDiagram2D)this._chartControl.Diagram).AxisX.VisualRange.SetAuto();
                                    this.MinVisibleDate = firstDateTime - DateTimeHelper.ConvertInterval(this.SelectedInterval, 180);
                                }

                            }
                        }

                    }


                }
                catch (Exception ex)
                {
                    AppState.UftActions.NPlugShow_DebugMessage(ex);
                }
            });
        }

        /// <summary>
        /// Handles the reply to the timer reload. It parses items and drops duplicates the same way
        /// OnGetVwapTpHistory does. It does not clear the collection or run Init; the new candles
        /// are merged in front and the chart is refreshed. An empty reply, or a call not flagged as
        /// end of response, changes nothing.
        /// </summary>
        public void OnGetVwapTpHistoryforSub(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            TimePriceList vwaptpResp = Response as TimePriceList;
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (IsEndofResp)
                    {
                        List<ChartData> timepriceChartList = new List<ChartData>();

                        if (vwaptpResp != null && vwaptpResp.Count > 0)
                        {
                            if (SelectedInterval.Caption == "LiveChart")
                            {

                                foreach (TimePrice item in vwaptpResp)  //"t" Epoc time in seconds
                                {

                                    double temp;
                                    string test;
                                    long ep_sec = 0;

                                    if (Double.TryParse(item.Epoch, out temp))
                                    {
                                        ep_sec = (long)Math.Floor(temp);
                                    }

                                    test = ep_sec.ToString();
                                    // A candle already taken by the full load or by an earlier
                                    // reload is not added again.
                                    if (_RequestedQueueIndex.Count(c => c == test) > 0)
                                        continue;


                                    timepriceChartList.Add(new ChartData()
                                    {
                                        Date = AppState.UftActions.GetDatetimeFromEpoch(ep_sec),
                                        Open = StringConvHelper.ParseDoubleDef(item.Inc, 0.0),
                                        Close = StringConvHelper.ParseDoubleDef(item.Into, 0.0),
                                        High = StringConvHelper.ParseDoubleDef(item.Inth, 0.0),
                                        Low = StringConvHelper.ParseDoubleDef(item.Intl, 0.0),
                                        Volume = StringConvHelper.ParseLongDef(item.Intvwap, 0)

                                    });

                                    _RequestedQueueIndex.Add(test);

                                }

                           

                            }
                            else
                            {

                                foreach (TimePrice item in vwaptpResp)
                                {
                                    double temp;
                                    string test;
                                    long ep_sec = 0;

                                    if (Double.TryParse(item.Epoch, out temp))
                                    {
                                        ep_sec = (long)(temp);
                                    }

                                    test = ep_sec.ToString();


                                    if (_RequestedQueueIndex.Count(c => c == test) > 0)
                                        continue;


                                    timepriceChartList.Add(new ChartData()
                                    {
                                        Date = AppState.UftActions.GetDatetimeFromEpoch(ep_sec),
                                        Open = StringConvHelper.ParseDoubleDef(item.Inc, 0.0),
                                        Close = StringConvHelper.ParseDoubleDef(item.Into, 0.0),
                                        High = StringConvHelper.ParseDoubleDef(item.Inth, 0.0),
                                        Low = StringConvHelper.ParseDoubleDef(item.Intl, 0.0),
                                        Volume = StringConvHelper.ParseLongDef(item.Intvwap, 0)

                                    });

                                    _RequestedQueueIndex.Add(test);

                                }

                            }
                            // The reload's candles are all newer than the newest shown: they go in front.
                            TimePriceApi.MergeNewestFirst(ChartDataSource, timepriceChartList, x => x.Date);
                            RefreshChart();
                        }

                    }


                }
                catch (Exception ex)
                {
                    AppState.UftActions.NPlugShow_DebugMessage(ex);
                }
            });
        }
        /// <summary>
        /// Casts to TimepriceParams, which gives null for any other type. The result goes unchecked
        /// to HandleElseTpHistory on the UI thread, and Invoke blocks until that call returns.
        /// </summary>
        public void OnElseTpHistory(IExtensible Response, string[] sSubScriptionKey)
        {
            OmsProtos.TimepriceParams vwaptpResp = Response as TimepriceParams;
            Application.Current.Dispatcher.Invoke(() => HandleElseTpHistory(vwaptpResp));
        }

        /// <summary>
        /// Watch callback registered in SetSymbol. It passes mwItem.LTP as the price and mwItem.LTQ
        /// as the volume change to UpdateData, and a null item is ignored.
        /// </summary>
        public void OnWatchUpdate(SyreVex.MwItem mwItem)
        {
            if (mwItem == null) return;

               UpdateData(mwItem.LTP, mwItem.LTQ);
        }

        private void LoadInitialData()
        {

            // sub is false, so this is the full history request for the selected interval, or the
            // REST request for LiveChart.
            OnLoad_rest_Data(symbol, false);

        }

        /// <summary>
        /// Replaces the whole collection. Callers pass candles already sorted newest first, which
        /// keeps index 0 the newest.
        /// </summary>
        public void AddToList(List<ChartData> charts)
        {

            ChartDataSource.Clear();

            foreach (var chart in charts)
                ChartDataSource.Add(chart);
        }
        /// <summary>
        /// Adds after the existing candles, that is, on the older side of the newest-first
        /// collection.
        /// </summary>
        public void AppendToList(List<ChartData> charts)
        {
            foreach (var chart in charts)
                ChartDataSource.Add(chart);


        
        }
        /// <summary>
        /// Index 0 is the newest position, the one UpdateLastPoint reads.
        /// </summary>
        public void InsertToList(ChartData chart)
        {

            ChartDataSource.Insert(0, chart);

        }

        /// <summary>
        /// Drops the newest candle. On an empty collection, RemoveAt throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveFromList()
        {
            ChartDataSource.RemoveAt(0);


        }






        public string pattern = "yyyyMMdd";
        /// <summary>
        /// Candles shown by the chart, with the newest at index 0. AddToList gets newest-first
        /// lists, and InsertToList and the sub merge add in front. UpdateLastPoint, Init and the
        /// range code all read FirstOrDefault as the newest candle.
        /// </summary>
        ObservableCollection<ChartData> _ChartDataSource = new ObservableCollection<ChartData>();
        public ObservableCollection<ChartData> ChartDataSource
        {
            get { return _ChartDataSource; }
            set
            {
                if (Equals(_ChartDataSource, value))
                    return;
                _ChartDataSource = value;
                OnPropertyChanged("ChartDataSource");
            }
        }

        /// <summary>
        /// In this code it is only ever set to a DateTime: the newest candle's time minus 180
        /// intervals.
        /// </summary>
        object _MinVisibleDate;
        public object MinVisibleDate
        {
            get { return _MinVisibleDate; }
            set
            {
                if (Equals(_MinVisibleDate, value))
                    return;
                _MinVisibleDate = value;
                OnPropertyChanged("MinVisibleDate");
            }
        }

        ChartIntervalItem _selectedInterval;
        /// <summary>
        /// OnSelectedIntervalChanged runs before the change notification, so candles are cleared
        /// and requested again before bindings see the new interval. Setting the same item again
        /// does nothing.
        /// </summary>
        public ChartIntervalItem SelectedInterval
        {
            get { return _selectedInterval; }
            set
            {
                if (Equals(_selectedInterval, value))
                    return;
                _selectedInterval = value;
                OnSelectedIntervalChanged();
                OnPropertyChanged("SelectedInterval");
            }
        }


        List<ChartIntervalItem> _IntervalsSource;
        public List<ChartIntervalItem> IntervalsSource
        {
            get { return _IntervalsSource; }
            private set
            {
                if (Equals(_IntervalsSource, value))
                    return;
                _IntervalsSource = value;
                OnPropertyChanged("IntervalsSource");
            }
        }

        string _crosshairCurrentFinancialText;
        public string CrosshairCurrentFinancialText
        {
            get { return _crosshairCurrentFinancialText; }
            set
            {
                if (string.Equals(_crosshairCurrentFinancialText, value, StringComparison.Ordinal))
                    return;
                _crosshairCurrentFinancialText = value;
                OnPropertyChanged(nameof(CrosshairCurrentFinancialText));
            }
        }
        string _crosshairCurrentVolumeText;
        public string CrosshairCurrentVolumeText
        {
            get { return _crosshairCurrentVolumeText; }
            set
            {
                if (string.Equals(_crosshairCurrentVolumeText, value, StringComparison.Ordinal))
                    return;
                _crosshairCurrentVolumeText = value;
                OnPropertyChanged(nameof(CrosshairCurrentVolumeText));
            }
        }
        string _symbolname;
        public string SymbolName
        {
            get { return _symbolname; }
            set
            {
                if (string.Equals(_symbolname, value, StringComparison.Ordinal))
                    return;
                _symbolname = value;
                OnPropertyChanged(nameof(SymbolName));
            }
        }

        double _currentPrice;
        public double CurrentPrice
        {
            get { return _currentPrice; }
            set
            {
                // Exact double comparison, so any change at all, however small, raises a
                // notification.
                if (_currentPrice == value)
                    return;
                _currentPrice = value;
                OnPropertyChanged("CurrentPrice");
            }
        }

        /// <summary>
        /// After each tick it takes the newest candle's VolumeColor.
        /// </summary>
        Color _priceIndicatorColor;
        public Color PriceIndicatorColor
        {
            get { return _priceIndicatorColor; }
            set
            {
                if (Color.Equals(_priceIndicatorColor, value))
                    return;
                _priceIndicatorColor = value;
                OnPropertyChanged("PriceIndicatorColor");
            }
        }



        /// <summary>
        /// Builds the ten selectable intervals in a fixed order. The saved settings index read in
        /// the constructor points into this order, so inserting or reordering entries changes what
        /// a stored index selects. LiveChart is matched by its Caption elsewhere in this class, so
        /// that text must stay as it is.
        /// </summary>
        void InitializeIntervals()
        {
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "1 Min", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 1 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "3 Mins", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 3 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "5 Mins", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 5 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "10 Mins", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 10 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "15 Mins", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 15 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "30 Mins", MeasureUnit = DateTimeMeasureUnit.Minute, MeasureUnitMultiplier = 30 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "1 Hr", MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 1 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "2 Hrs", MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 2 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "4 Hrs", MeasureUnit = DateTimeMeasureUnit.Hour, MeasureUnitMultiplier = 4 });
            IntervalsSource.Add(new ChartIntervalItem() { Caption = "LiveChart", MeasureUnit = DateTimeMeasureUnit.Day, MeasureUnitMultiplier = 1 });
        }


        private void InitializeChartController()
        {
            ApplyLimitations(_chartControl);
            RefreshChart();
        }

        /// <summary>
        /// Sets the visible range once until the next reset: the X axis range goes to auto, and
        /// MinVisibleDate to 180 intervals before the newest candle. It needs a chart control and
        /// at least one candle. Without them nothing changes and the flag stays false, so a later
        /// call can try again.
        /// </summary>
        private void ApplyLimitations(ChartControl chartControl)
        {
            if (!_limitationsApplied && chartControl != null && this.ChartDataSource != null && this.ChartDataSource.Count > 0)
            {
                DateTime firstDateTime = this.ChartDataSource.FirstOrDefault().Date;
                ((XYDiagram2D)chartControl.Diagram).ActualAxisX.ActualVisualRange.SetAuto();
                this.MinVisibleDate = firstDateTime - DateTimeHelper.ConvertInterval(this.SelectedInterval, 180);
                _limitationsApplied = true;
            }
        }

        /// <summary>
        /// Lets the next ApplyLimitations run again; it is called on an interval change and in
        /// Init.
        /// </summary>
        private void ResetLimitations()
        {
            _limitationsApplied = false;
        }

        /// <summary>
        /// Clears the candles and starts a new history request for the chosen interval. LiveChart
        /// uses the REST request and clears the socket buffer. Other intervals convert hours to
        /// minutes (4 Hrs gives 240), clear the dedup keys so the new interval's candles are not
        /// skipped, and request the full history.
        /// </summary>
        protected void OnSelectedIntervalChanged()
        {
            ResetLimitations();
            if (SelectedInterval.Caption == "LiveChart")
            {
                ChartDataSource?.Clear();
                _IncomingSocketQueueIndexBuffer?.Clear();
                TimePriceApi.NPlugGetRestTimePriceCandlesApi(symbol, OnGetRestVwapTpHistory, true, false, string.Empty);
            }
            else
            {
                int interval = SelectedInterval.MeasureUnitMultiplier;
                if (SelectedInterval.MeasureUnit == DateTimeMeasureUnit.Hour)
                    interval = interval * 60;

                ChartDataSource?.Clear();
                _DataInCallback?.Clear();
                _RequestedQueueIndex?.Clear();


                   TimePriceApi.NPlugGetTimePriceCandlesApi(symbol, OnGetVwapTpHistory, interval, true, false, string.Empty);

                // Runs right after the request, with the collection just cleared. It sets the
                // range only if the reply has already refilled the collection; Init in the
                // callback applies the range again.
                InitializeChartController();
            }
        }


        /// <summary>
        /// Folds one live price into the newest candle: High and Low stretch to include it, Close
        /// becomes the price and volumeChange is added to Volume. Example: H 101 and L 99 with
        /// price 102 give H 102, L 99, Close 102. A price of 0 or an empty collection changes
        /// nothing, and any exception is swallowed.
        /// </summary>
        public void UpdateLastPoint(double price,long volumeChange)
        {
            try
            {
                if (price != 0)
                {
                  
                    var candle = ChartDataSource.FirstOrDefault();
                    if(candle == null) return;

                    double high = candle.High;
                    if (price > high)
                        high = price;

                    double low = candle.Low;
                    if (price < low)
                        low = price;

                    candle.High = high;
                    candle.Low = low;
                    candle.Close = price;
                    candle.Volume += volumeChange;
                    // The colour is computed again before it is copied into PriceIndicatorColor
                    // below.
                    candle.UpdateVolumeColor();

                    CurrentPrice = price;
                    PriceIndicatorColor = candle.VolumeColor;

                }
            }
            catch { }
        }

        /// <summary>
        /// Entry point for live ticks. The chart is refreshed even when UpdateLastPoint changed
        /// nothing.
        /// </summary>
        public void UpdateData(double Price, long volume)
        {
            UpdateLastPoint(Price,volume);
            RefreshChart();
        }

        /// <summary>
        /// Called after a full history rebuild. The ApplyLimitations inside
        /// InitializeChartController runs only if the range is not applied yet; resetting and
        /// applying again puts the range on the fresh candles either way. SymbolName takes the
        /// given text and CurrentPrice the newest close. With no candles, CurrentPrice keeps its
        /// old value.
        /// </summary>
        public void Init(string newSymbol)
        {
            InitializeChartController();
            ResetLimitations();
            ApplyLimitations(_chartControl);
            this.SymbolName = newSymbol;

            if (this.ChartDataSource != null && this.ChartDataSource.Count > 0)
            {
                CurrentPrice = this.ChartDataSource.FirstOrDefault().Close;
            }
        }

        /// <summary>
        /// Colours each crosshair legend entry by its candle: dark green when Close &gt;= Open, so
        /// an unchanged candle counts as up, and red otherwise, with alpha set to 255. Entries
        /// whose point Tag is null are left as they are, and the cast throws if Tag holds another
        /// type.
        /// </summary>
        public void CustomDrawCrosshair(CustomDrawCrosshairEventArgs e)
        {
            foreach (CrosshairLegendElement elem in e.CrosshairLegendElements)
            {
                ChartData chartdata = (ChartData)elem.SeriesPoint.Tag;
                if (chartdata != null)
                {
                    Color localcolor;
                    if (chartdata.Close >= chartdata.Open)
                    {
                        localcolor = Colors.DarkGreen;
                    }
                    else
                    {
                        localcolor = Colors.Red;
                    }

                    localcolor.A = 255;
                    elem.Foreground = new SolidColorBrush(localcolor);
                }
            }
        }


        /// <summary>
        /// Target of cmdSettings, set in the constructor.
        /// </summary>
        private void MyTradingBoardclickFunction()
        {
            ClickcmdSettingsHandler();
        }

      
    }
}
