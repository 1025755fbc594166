/*
 * Drives a price chart for one symbol at a time. Refresh parses a pipe-separated symbol and
 * requests history through ReqBroker; when the streamed rows complete, it loads them into
 * ChartDataSource and subscribes to live quotes under this instance's hash code. Live prices then
 * reshape the bar at index 0 through Tick_Tick, and the code treats that bar as the latest one.
 * Meanwhile a 60-second timer asks for bars newer than that bar, and a 150 ms timer moves rows
 * queued under a lock into the collection. Changing SelectedInterval clears the buffers and
 * requests history again. GotResponse_OHLC, GotResponse_OneTickNew and OneTickResponse all marshal
 * onto the WPF dispatcher before touching the buffers or the bound collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Charts;
using static MilaBex.NorenConstants;
using MilaBex;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Input;
using SyreVex;
using ProtoBuf;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex;
public sealed partial class ChartDataViewModel : ViewModelBase
{
    #region Private Fields
    /// <summary>
    /// Shares the chart with the add-indicator command; AssignChart passes the chart on to it.
    /// </summary>
    private readonly AddIndicatorCustomCommand _addIndicatorCustomCommand;

    /// <summary>
    /// Set once by AssignChart, and later calls keep the first chart. SharedDataCollectPrevValue
    /// does nothing while this is null.
    /// </summary>
    private ChartControl _chart;
    /// <summary>
    /// Refresh fills tradingSymbol and exchange from the second and first parts of the symbol.
    /// </summary>
    public string tradingSymbol;
    public string exchange;

    private object _title;
    private ICommand _cmdSettings;
    /// <summary>
    /// Timer_Tick1 drains this list only while holding _queueLock, so anything that adds rows must
    /// take the same lock.
    /// </summary>
    private readonly List<ChartData> _pendingQueue = new List<ChartData>();
    private readonly object _queueLock = new();
    /// <summary>
    /// Flush timer: every 150 ms Timer_Tick1 moves queued rows into ChartDataSource. The
    /// constructor starts it.
    /// </summary>
    public DispatcherTimer timer1;
    private ObservableCollection<ChartData> _chartDataSource = new();

    /// <summary>
    /// Refresh timer: every 60 s Timer_Tick asks for bars newer than the latest one. Refresh starts
    /// it, and a symbol change, close or reset stops it.
    /// </summary>
    private DispatcherTimer timer = new DispatcherTimer();
    private object _minVisibleDate;
    private ChartIntervalItem _selectedInterval;
    private List<ChartIntervalItem> _intervalsSource;
    private string _crosshairCurrentFinancialText;
    private string _crosshairCurrentVolumeText;
    private string _symbolName;
    private string _displaySymbol;
    private double _currentPrice;
    private Color _priceIndicatorColor;
    /// <summary>
    /// True once the visible X range has been placed for the current data. ResetLedgement clears it
    /// so the next load places the range again.
    /// </summary>
    private bool _isLedgende = false;
    private bool _isPartial;
    public string streamType = "tick";
    /// <summary>
    /// Current symbol as three pipe-separated parts. For example, "A|B|C" gives exchange A,
    /// tradingSymbol B and display "A:C". When it is empty, GetHistroyOHLC and the completion
    /// handlers do nothing.
    /// </summary>
    public string _plotingsymbol;
    /// <summary>
    /// Looked up in Refresh and passed into each streamed row's UpdateFromSource. It stays null
    /// until then, and it keeps its old value if parsing in Refresh throws.
    /// </summary>
    private MarketWatchItem _mwItem;
    private ChartData _chartData;
    /// <summary>
    /// Set when a history load has completed and live quotes were subscribed. ViewModel_Closing
    /// stops the refresh timer only when this is true.
    /// </summary>
    private bool _ltpUpdated = false;
    private NorenChartControl _windowBase;
    /// <summary>
    /// Rows gathered by OneTickResponse until its completed call.
    /// </summary>
    private List<ChartData> _tickSource = new List<ChartData>();
    /// <summary>
    /// Rows gathered by GotResponse_OneTickNew; its completed call loads them into the chart.
    /// </summary>
    private List<ChartData> _ohlcSource = new List<ChartData>();
    /// <summary>
    /// Rows kept by GotResponse_OHLC from its latest reply.
    /// </summary>
    private List<ChartData> _tempTimeSource = new List<ChartData>();
    /// <summary>
    /// NorenTimeStamp keys of streamed rows. Both GotResponse_OneTickNew and OneTickResponse check
    /// this list, so a row already taken by one stream is dropped by the other.
    /// </summary>
    private List<string> _tempttimestamps = new List<string>();
    /// <summary>
    /// TimeStamp() keys used by GotResponse_OHLC to drop rows it has already seen.
    /// </summary>
    private List<string> _ohlctimestamps = new List<string>();

    #endregion

    public ChartDataViewModel()
    {
        timer.Interval = TimeSpan.FromMilliseconds(60000);
        timer.Tick += Timer_Tick;
        _addIndicatorCustomCommand = new AddIndicatorCustomCommand();

        cmdSettings = new RelayCommand(cmdSettings_Click);
        // Order matters here. The list must be filled before SelectedInterval is set, because the
        // saved setting is a position in this list, and setting SelectedInterval runs GetHistory
        // at once.
        IntervalsSource = new List<ChartIntervalItem>();
        AddIntervals();

        // A saved index of -1 means no saved choice, so the first item (one minute) is used.
        if (SolriLiatores.chartSettings.ViewModel.SelectedInterval != -1)
        {
            SelectedInterval = _intervalsSource[SolriLiatores.chartSettings.ViewModel.SelectedInterval];
        }
        else
        {
            SelectedInterval = _intervalsSource[0];
        }

        if (timer1 == null)
        {
            InitialiseTimer();
        }

    }

    /// <summary>
    /// Copies the given values into chartData, then raises change notices for CurrentPrice and
    /// PriceIndicatorColor without changing them, so bound views read them again.
    /// </summary>
    public void UpdateText(ChartData chartData)
    {


        this.chartData.UpdateFromSource(chartData);

        OnPropertyChanged(nameof(CurrentPrice));

        OnPropertyChanged(nameof(PriceIndicatorColor));
    }


    #region Exposed Properties
    public object Title
    {
        get => _title;

        protected set
        {
            if (Equals(_title, value))
                return;
            _title = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    public ICommand AddIndicatorCommand => _addIndicatorCustomCommand;

    public ICommand cmdSettings
    {
        get => _cmdSettings;

        set
        {
            if (Equals(_cmdSettings, value))
                return;
            _cmdSettings = value;
            OnPropertyChanged(nameof(cmdSettings));
        }
    }

    public ObservableCollection<ChartData> ChartDataSource
    { 
        get => _chartDataSource; 
            
        set
        {
            if (Equals(_chartDataSource, value))
               return;
            _chartDataSource = value;
            OnPropertyChanged(nameof(ChartDataSource));
        }
    }


    public object MinVisibleDate
    {
        get => _minVisibleDate;
        set
        {
            if (Equals(_minVisibleDate, value))
                return;
            _minVisibleDate = value;
            OnPropertyChanged(nameof(MinVisibleDate));
        }
    }

    public ChartIntervalItem SelectedInterval
    {
        get => _selectedInterval;
        set
        {
            if (Equals(_selectedInterval, value))
                return;
            _selectedInterval = value;
            // GetHistory runs before PropertyChanged is raised. The buffers are therefore cleared
            // and a new request sent before listeners see the new interval.
            GetHistory();
            OnPropertyChanged(nameof(SelectedInterval));
        }
    }

    public List<ChartIntervalItem> IntervalsSource
    {
        get => _intervalsSource;
        private set
        {
            if (Equals(_intervalsSource, value))
                return;
            _intervalsSource = value;
            OnPropertyChanged(nameof(IntervalsSource));
        }
    }

    public string CrosshairCurrentFinancialText
    {
        get => _crosshairCurrentFinancialText;
        set
        {
            if (string.Equals(_crosshairCurrentFinancialText, value, StringComparison.Ordinal))
                return;
            _crosshairCurrentFinancialText = value;
            OnPropertyChanged(nameof(CrosshairCurrentFinancialText));
        }
    }

    public string CrosshairCurrentVolumeText
    {
        get => _crosshairCurrentVolumeText;
        set
        {
            if (string.Equals(_crosshairCurrentVolumeText, value, StringComparison.Ordinal))
                return;
            _crosshairCurrentVolumeText = value;
            OnPropertyChanged(nameof(CrosshairCurrentVolumeText));
        }
    }

    public string SymbolName
    {
        get => _symbolName;
        set
        {
            if (string.Equals(_symbolName, value, StringComparison.Ordinal))
                return;
            _symbolName = value;
            OnPropertyChanged(nameof(SymbolName));
        }
    }

    public double CurrentPrice
    {
        get => _currentPrice;
        set
        {
            if (_currentPrice == value)
                return;
            _currentPrice = value;
            OnPropertyChanged(nameof(CurrentPrice));
        }
    }

    public Color PriceIndicatorColor
    {
        get => _priceIndicatorColor;
        set
        {
            if (Equals(_priceIndicatorColor, value))
                return;
            _priceIndicatorColor = value;
            OnPropertyChanged(nameof(PriceIndicatorColor));
        }
    }

    public bool IsPartial
    {
        get => _isPartial;
        set
        {
            if (_isPartial == value)
                return;
            _isPartial = value;
            OnPropertyChanged(nameof(IsPartial));
        }
    }

    public string SelectedSymbol => _displaySymbol;
    #endregion

    /// <summary>
    /// Ignores null and keeps only the first chart given.
    /// </summary>
    public void AssignChart(ChartControl chart)
    {
        if (chart == null || _chart != null)
            return;
        _chart = chart;
        _addIndicatorCustomCommand.Chart = chart;
    }
    private void InitialiseTimer()
    {
        timer1 = new DispatcherTimer();
        timer1.Interval = TimeSpan.FromMilliseconds(150);
        timer1.Tick += Timer_Tick1;
        timer1.Start();
    }
    /// <summary>
    /// The argument is not used, and Refresh passes null. This releases the live-quote subscription
    /// for whatever _plotingsymbol names, using the same hash code it subscribed with. A symbol
    /// without a '|' throws on temp[1], and the exception is only logged.
    /// </summary>
    public void ViewModel_Closing(CancelEventArgs e)
    {
        try
        {
            // Stops the refresh timer only after a load has subscribed.
            if (_ltpUpdated && timer != null)
                timer.Stop();

            if (!string.IsNullOrEmpty(_plotingsymbol) && !string.IsNullOrWhiteSpace(_plotingsymbol))
            {
                string[] temp = _plotingsymbol.Split('|');
                MarketWatchStore.UnSubscribeScrip(temp[0], temp[1], GetHashCode(), true, false);
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
        }


    }

    /// <summary>
    /// Empties the chart and the buffers and forgets the symbol. With _plotingsymbol empty, a later
    /// Timer_Tick sends nothing.
    /// </summary>
    public void Timer1_Tick()
    {
        timer?.Stop();
        ChartDataSource?.Clear();
        _tickSource.Clear();
        _ohlcSource?.Clear();
        _tempTimeSource?.Clear();
        _tempttimestamps?.Clear();
        _ohlctimestamps.Clear();
        IsPartial = false;
        _plotingsymbol = string.Empty;
        _displaySymbol = string.Empty;
        _mwItem = null;
        SymbolName = null;
        CrosshairCurrentFinancialText = null;
        CrosshairCurrentVolumeText = null;
    }


    /// <summary>
    /// Switches to a new symbol. The timer is stopped, the old symbol's feed released and the
    /// buffers cleared before the new history request, so a timer tick cannot fetch the old
    /// symbol in between.
    /// </summary>
    public void Refresh(string symbol)
    {
        timer?.Stop();
        // This must run before _plotingsymbol is overwritten below, because it unsubscribes the
        // symbol that field still names.
        ViewModel_Closing(null);
        ChartDataSource?.Clear();
        _ohlcSource?.Clear();
        _tempTimeSource?.Clear();
        _tempttimestamps?.Clear();
        _ohlctimestamps.Clear();
        SymbolName = null;
        CrosshairCurrentFinancialText = null;
        CrosshairCurrentVolumeText = null;
        // The symbol is stored before parsing, so history is still requested for it even if
        // parsing fails.
        _plotingsymbol = symbol;

        try
        {
            // A symbol with fewer than three parts throws at temp[2], and the empty catch swallows
            // it. The display text, exchange, tradingSymbol and _mwItem then keep the previous
            // symbol's values.
            string[] temp = symbol.Split('|');
            _displaySymbol = temp[0] + ":" + temp[2];
            exchange = temp[0];
            tradingSymbol = temp[1];

            _mwItem = ScripsStore.GetByToken(exchange, tradingSymbol);
        }
        catch { }

        // The reply arrives through GotResponse_OneTickNew. The refresh timer starts at once, but
        // its ticks send nothing until ChartDataSource holds bars.
        UpdateChartHistory();
        timer.Start();
    }
    /// <summary>
    /// Shows the settings window, restores it if it is minimized, and brings it forward.
    /// </summary>
    public void WindowActivate()
    {
        if (!SolriLiatores.chartSettings.IsVisible)
            SolriLiatores.chartSettings.Show();

        if (SolriLiatores.chartSettings.WindowState == WindowState.Minimized)
            SolriLiatores.chartSettings.WindowState = WindowState.Normal;

        SolriLiatores.chartSettings.Activate();
        SolriLiatores.chartSettings.Focus();
    }
    /// <summary>
    /// Drops any partial tick batch, then asks for bars newer than the current latest one.
    /// </summary>
    private void Timer_Tick(object sender, EventArgs e)
    {
        _tickSource.Clear();
        GetHistroyOHLC(_plotingsymbol, true);
    }

    #region "Plot OHLC"
    public ChartData chartData
    {
        get => _chartData;
        private set
        {
            if (Equals(_chartData, value))
                return;
            _chartData = value;
            OnPropertyChanged(nameof(chartData));
        }
    }

    /// <summary>
    /// Copies and empties the queue under the lock and adds the rows outside it, so the lock is
    /// held only briefly. _windowBase must be set through AssignData before the first non-empty
    /// queue. Once the collection passes 2000 items, one item at index 0 is removed per tick, so a
    /// batch of 10 added at 2000 leaves 2009.
    /// </summary>
    private void Timer_Tick1(object sender, EventArgs e)
    {
        List<ChartData> res;

        lock (_queueLock)
        {
            if (_pendingQueue.Count == 0)
                return;

            res = new List<ChartData>(_pendingQueue);
            _pendingQueue.Clear();
        }

        _windowBase.chartControl.BeginInit();

        foreach (var item in res)
            ChartDataSource.Add(item);

        _windowBase.chartControl.EndInit();

        if (ChartDataSource.Count > 2000)
            ChartDataSource.RemoveAt(0);
    }

    /// <summary>
    /// Timer_Tick1 uses this chart control to batch the adds, so call this before rows are queued.
    /// </summary>
    public void AssignData(NorenChartControl chart)
    {
        _windowBase = chart;
    }
    private void GetHistroyOHLC(string symbol, bool update)
    {
        if (string.IsNullOrEmpty(symbol) || string.IsNullOrWhiteSpace(symbol))
            return;

        try
        {
            // Hours are converted to minutes. TwoHour gives 2 × 60 = 120 and FourHour gives 240,
            // while minute items pass through unchanged.
            int multiplier = SelectedInterval.MeasureUnitMultiplier;
            if (SelectedInterval.MeasureUnit == DateTimeMeasureUnit.Hour)
                multiplier = multiplier * 60;

            // With update set, only bars after the latest one are requested. The start is that
            // bar's date plus one minute, in Unix seconds, so a latest bar at 10:15 asks from
            // 10:16. With no bars, nothing is sent. Replies go to GotResponse_OHLCUpdate.
            if (update)
            {
                if (ChartDataSource != null && ChartDataSource.Count > 0)
                {
                    var dt = ChartDataSource.FirstOrDefault().Date;
                    dt = dt.AddMinutes(1);
                    // Casting to DateTimeOffset reads an Unspecified or Local DateTime as local
                    // time, so the epoch depends on the machine's time zone.
                    long epocTme = ((DateTimeOffset)dt).ToUnixTimeSeconds();

                    ReqBroker.SendGetVwapTpHistory(symbol, GotResponse_OHLCUpdate, multiplier, SolriLiatores.chartSettings.ViewModel.DateSelected, true, true, epocTme.ToString());
                }
            }
            else
            {
                // The tick item is recognised by its caption, not its Day unit, and asks with an
                // interval of 0.
                if (SelectedInterval.Caption == ConstantString.OneTick)
                {
                    ReqBroker.SendGetVwapTpHistory(_plotingsymbol, GotResponse_OneTickNew, 0, SolriLiatores.chartSettings.ViewModel.DateSelected, true, false, string.Empty);
                    return;
                }
                ReqBroker.SendGetVwapTpHistory(symbol, GotResponse_OneTickNew, multiplier, SolriLiatores.chartSettings.ViewModel.DateSelected, true, false, string.Empty);
            }
        }
        catch { }
    }


    /// <summary>
    /// Runs synchronously on the dispatcher. It keeps only rows whose TimeStamp() is not yet in
    /// _ohlctimestamps. InitChartData then replaces the whole collection with just those new rows,
    /// and live quotes are subscribed. Any exception is swallowed.
    /// </summary>
    public void GotResponse_OHLC(NorenListResponseMsg<ChartDataItem> NNTObj, bool havedata)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            ChartDataResponse pendingOrdersResponse = (ChartDataResponse)NNTObj;
            if (pendingOrdersResponse != null)
            {
                try
                {
                    _tempTimeSource.Clear();
                    foreach (var z in pendingOrdersResponse.ValueList)
                    {
                        if (!this._ohlctimestamps.Contains(z.TimeStamp()))
                        {
                            ChartData _data = new ChartData(z);
                            _tempTimeSource.Add(_data);
                            this._ohlctimestamps.Add(z.TimeStamp());
                        }
                    }

                    if (!string.IsNullOrEmpty(_plotingsymbol) && !string.IsNullOrWhiteSpace(_plotingsymbol))
                    {
                        string[] temp = _plotingsymbol.Split('|');
                        InitChartData(_tempTimeSource);
                        UpdateSymbolAndCurrentPriceValue(_displaySymbol);
                        MarketWatchStore.SubscribeScrip(temp[0], temp[1], GetHashCode(), true, false, false);

                        _ltpUpdated = true;
                        try
                        {
                            UFT_Helper.ShowLogMessage(string.Format("{0} {1} Got Most Recent History {2} Data", temp[0], temp[2], _tempTimeSource.Count), "Chart History", MilaBex.NorenConstants.LogMsgType.Information);
                        }
                        catch (Exception)
                        {

                        }
                    }

                }
                catch (Exception)
                {

                }
            }

        });
    }

    /// <summary>
    /// Called once per streamed row and once more with completed set. Rows are appended to
    /// _ohlcSource unless their NorenTimeStamp is already known. The completed call loads
    /// _ohlcSource into the chart, sets the symbol and price, subscribes under this instance's hash
    /// code and sets _ltpUpdated. Each call is queued on the dispatcher without waiting.
    /// </summary>
    public void GotResponse_OneTickNew(IExtensible tsInfo, bool completed, byte[] snapshot, byte[] filterBy)
    {

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            if (completed)
            {
                if (!string.IsNullOrEmpty(_plotingsymbol) && !string.IsNullOrWhiteSpace(_plotingsymbol))
                {
                    string[] temp = _plotingsymbol.Split('|');
                    InitChartData(_ohlcSource);
                    UpdateSymbolAndCurrentPriceValue(_displaySymbol);

                    MarketWatchStore.SubscribeScrip(temp[0], temp[1], GetHashCode(), true, false, false);

                    _ltpUpdated = true;

                    try
                    {
                        UFT_Helper.ShowLogMessage(string.Format("{0} {1} Got Most Recent History {2} Data", temp[0], temp[2], _ohlcSource.Count), "Chart History", MilaBex.NorenConstants.LogMsgType.Information);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            else if ((tsInfo as TimepriceParams) != null)
            {
                try
                {
                    if (!_tempttimestamps.Contains((tsInfo as TimepriceParams).NorenTimeStamp.ToString()))
                    {
                        ChartData _data = new ChartData();
                        _data.UpdateFromSource(tsInfo as TimepriceParams, _mwItem);
                        _ohlcSource.Add(_data);
                        _tempttimestamps.Add((tsInfo as TimepriceParams).NorenTimeStamp.ToString());
                    }
                }
                catch { }
            }
        }));
    }

    /// <summary>
    /// Collects rows into _tickSource until the completed call, then uses only one of them. After
    /// Reverse, the loop takes the first item, which is the last row received. It adds that row to
    /// _ohlcSource and at index 0 of ChartDataSource, clears the buffer, and breaks at once, so the
    /// modified list is never iterated further.
    /// </summary>
    public void OneTickResponse(IExtensible tsInfo, bool completed, byte[] snapshot, byte[] filterBy)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                if (completed)
                {
                    _tickSource.Reverse();
                    foreach (var item in _tickSource)
                    {
                        _ohlcSource.Add(item);

                        UpdateChartDataAt(item);
                        _tickSource.Clear();
                        break;
                    }
                }
                else if ((tsInfo as TimepriceParams) != null)
                {
                    try
                    {
                        if (!_tempttimestamps.Contains((tsInfo as TimepriceParams).NorenTimeStamp.ToString()))
                        {
                            ChartData _data = new ChartData();
                            _data.UpdateFromSource(tsInfo as TimepriceParams, _mwItem);

                            _tickSource.Add(_data);

                            _tempttimestamps.Add((tsInfo as TimepriceParams).NorenTimeStamp.ToString());

                        }
                    }
                    catch { }
                }
            }
            catch (Exception)
            {
            }

        });

    }
    #endregion



    #region private

    /// <summary>
    /// Ignores null and forwards the last traded price and quantity.
    /// </summary>
    public void Tick_Tick(MwItem mwItem)
    {
        if (mwItem != null)
            UpdateLastClose(mwItem.LTP, mwItem.LTQ);
    }

    private void UpdateChartHistory()
    {
        GetHistroyOHLC(_plotingsymbol, false);
    }

    /// <summary>
    /// Replaces the contents rather than the collection, so bindings keep the same instance.
    /// </summary>
    public void InitChartData(List<ChartData> _data)
    {
        ChartDataSource.Clear();

        foreach (var item in _data)
        {
            ChartDataSource.Add(item);
        }
    }

    public void UpdateChartData(List<ChartData> _data)
    {
        foreach (var item in _data)
        {
            ChartDataSource.Add(item);
        }
    }

    public void UpdateChartDataAt(ChartData _data)  // add to front
    {
        ChartDataSource.Insert(0, _data);
    }

    /// <summary>
    /// Throws on an empty collection.
    /// </summary>
    public void RemoveChartDataAt()
    {
        ChartDataSource.RemoveAt(0);
    }

    /// <summary>
    /// Adds ten items. The constructor picks from this list by position, so the saved setting index
    /// depends on this order.
    /// </summary>
    private void AddIntervals()
    {
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.OneMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 1
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.ThreeMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 3
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.FiveMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 5
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.TenMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 10
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.FifteenMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 15
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.ThirtyMin,
            MeasureUnit = DateTimeMeasureUnit.Minute,
            MeasureUnitMultiplier = 30
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.OneHour,
            MeasureUnit = DateTimeMeasureUnit.Hour,
            MeasureUnitMultiplier = 1
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.TwoHour,
            MeasureUnit = DateTimeMeasureUnit.Hour,
            MeasureUnitMultiplier = 2
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.FourHour,
            MeasureUnit = DateTimeMeasureUnit.Hour,
            MeasureUnitMultiplier = 4
        });
        IntervalsSource.Add(new ChartIntervalItem
        {
            Caption = ConstantString.OneTick,
            MeasureUnit = DateTimeMeasureUnit.Day,
            MeasureUnitMultiplier = 1

        });
    }

    private void InitialiseIndicatorSettings()
    {
        SharedDataCollectPrevValue(_chart);
        SetRequestCriteria();
    }

    /// <summary>
    /// Runs once per load. It needs the chart, at least one bar and a clear flag; otherwise it does
    /// nothing and leaves the flag clear so a later call can retry. It sets the X axis range to
    /// automatic and moves MinVisibleDate back from the latest bar by
    /// DateTimeHelper.GetIntervalSpan for the selected interval and 180.
    /// </summary>
    private void SharedDataCollectPrevValue(ChartControl chart)
    {
        if (!_isLedgende && chart != null && ChartDataSource != null && ChartDataSource.Count > 0)
        {
            DateTime dt = ChartDataSource.FirstOrDefault().Date;
            ((XYDiagram2D)chart.Diagram).ActualAxisX.ActualVisualRange.SetAuto();

            MinVisibleDate = dt - DateTimeHelper.GetIntervalSpan(SelectedInterval,180);

            _isLedgende = true;
        }


    }

    private void ResetLedgement()
    {
        _isLedgende = false;
    }

    /// <summary>
    /// Clears the chart and both dedupe lists before requesting, so rows for the new interval are
    /// not dropped as duplicates of the old ones. The tick branch returns before
    /// InitialiseIndicatorSettings. In the other branch, that call finds ChartDataSource just
    /// cleared and so places no range.
    /// </summary>
    protected void GetHistory()
    {
        ResetLedgement();

        if (SelectedInterval.Caption == ConstantString.OneTick)
        {
            ChartDataSource?.Clear();
            _ohlcSource?.Clear();
            _tempttimestamps?.Clear();
            _ohlctimestamps?.Clear();
            ReqBroker.SendGetVwapTpHistory(_plotingsymbol, GotResponse_OneTickNew, 0, SolriLiatores.chartSettings.ViewModel.DateSelected, true, false, string.Empty);

            return;
        }

        int multiplier = SelectedInterval.MeasureUnitMultiplier;
        if (SelectedInterval.MeasureUnit == DateTimeMeasureUnit.Hour)
            multiplier = multiplier * 60;

        ChartDataSource?.Clear();
        _ohlcSource?.Clear();
        _tempttimestamps?.Clear();
        _ohlctimestamps?.Clear();
        ReqBroker.SendGetVwapTpHistory(_plotingsymbol, GotResponse_OneTickNew, multiplier, SolriLiatores.chartSettings.ViewModel.DateSelected, true, false, string.Empty);

        InitialiseIndicatorSettings();
    }

    /// <summary>
    /// Folds a live trade into the bar at index 0: high and low widen to include ltp, close becomes
    /// ltp, and volume grows by l. For example, high 101, low 99 and ltp 102 give high 102, low 99
    /// and close 102. A zero ltp or an empty collection changes nothing, and exceptions are
    /// swallowed.
    /// </summary>
    public void Tick_Tick(double ltp, long l)
    {
        try
        {
            if (ltp != 0)
            {
                var value = this.ChartDataSource.FirstOrDefault();
                if (value == null)
                    return;

                double high = value.High;
                if (ltp > high)
                    high = ltp;

                double low = value.Low;
                if (ltp < low)
                    low = ltp;

                value.High = high;
                value.Low = low;
                value.Close = ltp;
                value.Volume = value.Volume + l;

                value.UpdateColor();

                CurrentPrice = ltp;
                // The indicator takes the bar's VolumeColor after UpdateColor has recomputed it.
                PriceIndicatorColor = value.VolumeColor;
            }
        }
        catch { }
    }

    public void UpdateLastClose(double ltp, long l)
    {
        Tick_Tick(ltp, l);

        SetRequestCriteria();
    }

    /// <summary>
    /// The first InitialiseIndicatorSettings may set the flag. ResetLedgement then clears it, so
    /// the following SharedDataCollectPrevValue places the visible range again for the freshly
    /// loaded bars. CurrentPrice becomes the close of the bar at index 0.
    /// </summary>
    public void UpdateSymbolAndCurrentPriceValue(string symbol)
    {
        InitialiseIndicatorSettings();
        ResetLedgement();
        SharedDataCollectPrevValue(_chart);
        SymbolName = symbol;

        if (ChartDataSource != null && ChartDataSource.Count > 0)
            CurrentPrice = ChartDataSource.FirstOrDefault().Close;


    }

    #endregion

    #region custom drawing
    /// <summary>
    /// Colours each crosshair legend entry by its bar: a close at or above the open is dark green,
    /// otherwise red, so open 100 with close 100 shows green. Entries whose point has no tag keep
    /// their colour.
    /// </summary>
    public void CustomDrawCrosshair(CustomDrawCrosshairEventArgs e)
    {
        foreach (CrosshairLegendElement el in e.CrosshairLegendElements)
        {
            ChartData obj = (ChartData)el.SeriesPoint.Tag;
            if (obj != null)
            {
                Color col;

                if (obj.Close >= obj.Open) // green
                    col = Colors.DarkGreen;
                else
                    col = Colors.Red;

                col.A = 255;
                el.Foreground = new SolidColorBrush(col);
            }
        }
    }
    #endregion


    /// <summary>
    /// The settings command only brings the settings window forward.
    /// </summary>
    private void cmdSettings_Click()
    {
        WindowActivate();
    }
}
