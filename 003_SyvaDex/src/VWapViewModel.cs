/*
 * Loads and then keeps live a per-minute VWAP table for one scrip. A load sends a history request
 * starting at local midnight and hands rows to HisChartData, which gathers them in OneMinVWapList
 * and copies them into the bound VWapList when the stream flag arrives. A 60-second
 * DispatcherTimer then asks for rows after the first row's timestamp; HisResponseChart buffers
 * them in lstHis and puts them at the top of the grid. Both callbacks run on the UI dispatcher and
 * share lstTS, so a timestamp already accepted is skipped. A load, a change of exchange or
 * InitStack empties VWapList, OneMinVWapList and lstTS together.
 */
using FontAwesome.Sharp;
using MilaBex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class VWapViewModel : ViewModelBase
    {
        /// <summary>
        /// Runs only after a load has started it; each tick asks only for bars newer than the first
        /// row of VWapList.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        private ObservableCollection<VWapItem> _VWapList = new ObservableCollection<VWapItem
        >();
        /// <summary>
        /// Holds rows in the order they are accepted. Initial history is copied from here into
        /// VWapList when its stream ends, and each poll batch is appended here too.
        /// </summary>
        private List<VWapItem> _OneMinVWapList = new List<VWapItem>();
        private MarketWatchItem selScr;
        /// <summary>
        /// Timestamps already accepted, shared by both callbacks, so a bar that comes back in a
        /// later poll is added only once.
        /// </summary>
        private List<ulong> lstTS = new List<ulong>();
        /// <summary>
        /// Numeric interval of the last load. Timer polls reuse it so they ask for the same bar
        /// size.
        /// </summary>
        private int _backupInterval = 1;
        private string _selectedExch;
        private ObservableCollection<string> _EnabledExch;
        private bool _isLayoutsaved;
        private List<string> _IntervalSource;
        private bool _isPartial;
        private string _interval;
        private ICommand _cmdClickGetStatistics;
        private string _symbol;
        /// <summary>
        /// One poll batch, filled row by row by HisResponseChart and moved into the lists when that
        /// batch's stream flag arrives.
        /// </summary>
        private List<VWapItem> lstHis = new List<VWapItem>();
        private string _selectedSymbol;
        public VWapViewModel()
        {
            // IntervalSource must be filled before its first entry, "One Min", becomes the default
            // Interval; otherwise the index would hit a null list.
            fillIntervalSource();
            Interval = IntervalSource[0];
            cmdClickGetStatistics = new RelayCommand(GetStatisticsCommand);
            // 60000 ms is one minute, the same step the tick handler adds to the latest timestamp.
            _timer.Interval = TimeSpan.FromMilliseconds(60000);
            _timer.Tick += GetStatisticsClick;
        }

        /// <summary>
        /// The list order sets the default, which is the first entry. On load, the chosen text goes
        /// through UFT_Convertor.GetIntValue to get the interval number sent with the request.
        /// </summary>
        public void fillIntervalSource()
        {
            IntervalSource = new List<string>();
            IntervalSource.Add("One Min");
            IntervalSource.Add("Three Min");
            IntervalSource.Add("Five Min");
            IntervalSource.Add("Ten Min");
            IntervalSource.Add("Fifteen Min");
            IntervalSource.Add("Thirty Min");
            IntervalSource.Add("Sixty Min");
            IntervalSource.Add("One Hour Thirty Min");
            IntervalSource.Add("Two Hour");
        }

        /// <summary>
        /// With f true, the search box is validated first. A selected scrip becomes
        /// "exchange|token|tradingsymbol" and starts a load. With no selection, the bars are
        /// emptied and a warning is shown.
        /// </summary>
        public void GetStatisticsClick(bool f)
        {
            selScr = VW_Control?.cboScriptSearch.GetSelectedItem();

            if (f && !VW_Control.cboScriptSearch.Validate(null, "Statistics")) return;

            if (selScr == null)
            {
                InitStack();
                UFT_Helper.ShowMessageBox(null, "At least one watch scrip need to be selected!", "Statistics", NorenConstants.IconType.Warning);
                return;
            }

            if (selScr != null)
            {
                string sym = selScr.Exchange + "|" + selScr.Token + "|" + selScr.ScripInfo.TradingSymbol;
                GetStatisticsClick(sym);
            }
        }

        /// <summary>
        /// Timer tick handler. If the first row is stamped 10:15, the request starts at 10:16 in
        /// Unix seconds, uses the loaded Symbol and BackupInterval, and is answered through
        /// HisResponseChart. An exception ends only this tick; the timer keeps running.
        /// </summary>
        private void GetStatisticsClick(object sender, EventArgs e)
        {
            try
            {
                // Drops any partial batch from an earlier poll that never got its stream flag.
                lstHis?.Clear();

                // With no rows yet there is no timestamp to continue from, so the tick does
                // nothing.
                if (VWapList != null && VWapList.Count > 0)
                {
                    var ts = VWapList.FirstOrDefault().Timestamp;

                    ts = ts.AddMinutes(1);

                    // The cast to DateTimeOffset applies the local offset to a local or
                    // unspecified time before the conversion to seconds.
                    var tsNrnTime = ((DateTimeOffset)ts).ToUnixTimeSeconds();

                    MilaBex.ReqBroker.SendGetVwapTpHistory(Symbol, HisResponseChart, BackupInterval,
                    SolriLiatores.chartSettings?.ViewModel.DateSelected, false, true, tsNrnTime.ToString());
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Empties the stacked bars (the shown rows, the one-minute bars and their times) before
        /// another scrip or exchange is loaded.
        /// </summary>
        public void InitStack()
        {
            // Clearing lstTS along with the lists lets the next scrip's rows pass the duplicate
            // check.
            VWapList?.Clear();
            _OneMinVWapList.Clear();
            lstTS.Clear();
        }

        /// <summary>
        /// Stops the minute poll that keeps the loaded scrip's bars live.
        /// </summary>
        public void LiveUpdateOff()
        {
            _timer?.Stop();
        }

        ~VWapViewModel()
        {
            _timer.Stop();
            _timer = null;
        }

        /// <summary>
        /// A real change of exchange sets it as the search box filter and empties all bars. Setting
        /// the same value does nothing, and a null or empty value is only stored.
        /// </summary>
        public string SelectedExch
        {
            get { return _selectedExch; }
            set
            {
                if (string.Equals(_selectedExch, value, StringComparison.Ordinal))
                    return;

                _selectedExch = value;
                OnPropertyChanged(nameof(SelectedExch));

                if (!string.IsNullOrEmpty(_selectedExch))
                {
                    VW_Control?.cboScriptSearch?.SetExchangeFilter(_selectedExch);
                    InitStack();

                    OneMinVWapList.Clear();
                    lstTS.Clear();

                    VWapList.Clear();
                }


            }
        }

        public ObservableCollection<string> EnabledExch
        {
            get { return _EnabledExch; }
            set
            {
                if (Equals(_EnabledExch, value))
                    return;

                _EnabledExch = value;
                OnPropertyChanged(nameof(EnabledExch));
            }
        }


        public bool IsLayoutsaved
        {
            get { return _isLayoutsaved; }
            set
            {
                if (_isLayoutsaved == value)
                    return;

                _isLayoutsaved = value;
                OnPropertyChanged(nameof(IsLayoutsaved));
            }
        }

        public List<string> IntervalSource
        {
            get { return _IntervalSource; }
            set
            {
                if (Equals(_IntervalSource, value))
                    return;

                _IntervalSource = value;
                OnPropertyChanged(nameof(IntervalSource));
            }
        }

        public ICommand cmdClickGetStatistics
        {
            get { return _cmdClickGetStatistics; }
            set
            {
                if (Equals(_cmdClickGetStatistics, value))
                    return;

                _cmdClickGetStatistics = value;
                OnPropertyChanged(nameof(cmdClickGetStatistics));
            }
        }

        public ObservableCollection<VWapItem> VWapList
        {
            get { return _VWapList; }
            set
            {
                if (Equals(_VWapList, value))
                    return;

                _VWapList = value;
                OnPropertyChanged(nameof(VWapList));
            }
        }

        public List<VWapItem> OneMinVWapList
        {
            get { return _OneMinVWapList; }
            set
            {
                if (Equals(_OneMinVWapList, value))
                    return;

                _OneMinVWapList = value;
                OnPropertyChanged(nameof(OneMinVWapList));
            }
        }



        public bool IsPartial
        {
            get { return _isPartial; }
            set
            {
                if (_isPartial == value)
                    return;

                _isPartial = value;
                OnPropertyChanged(nameof(IsPartial));
            }
        }

        /// <summary>
        /// Holds display text from IntervalSource; it is converted to a number only when a load
        /// starts.
        /// </summary>
        public string Interval
        {
            get { return _interval; }
            set
            {
                if (string.Equals(_interval, value, StringComparison.Ordinal))
                    return;

                _interval = value;
                OnPropertyChanged(nameof(Interval));
            }
        }

        public int BackupInterval
        {
            get { return _backupInterval; }
            set
            {
                if (_backupInterval == value)
                    return;

                _backupInterval = value;
                OnPropertyChanged(nameof(BackupInterval));
            }
        }

        /// <summary>
        /// The pipe-joined key of the loaded scrip, which each timer poll reuses.
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (string.Equals(_symbol, value, StringComparison.Ordinal))
                    return;

                _symbol = value;
                OnPropertyChanged(nameof(Symbol));
            }
        }

        /// <summary>
        /// Shown as "exchange - tradingsymbol", built from parts 0 and 2 of Symbol.
        /// </summary>
        public string SelectedSymbol
        {
            get { return _selectedSymbol; }
            set
            {
                if (string.Equals(_selectedSymbol, value, StringComparison.Ordinal))
                    return;

                _selectedSymbol = value;
                OnPropertyChanged(nameof(SelectedSymbol));
            }
        }
        /// <summary>
        /// Set by InitSelf. Loads and the callbacks reach its search box, so InitSelf must run
        /// before any load.
        /// </summary>
        private VWapControl VW_Control;

        public void InitSelf(VWapControl control)
        {
            VW_Control = control;
        }

        /// <summary>
        /// Index 0 is the "--Select--" placeholder. Selecting it goes through the SelectedExch
        /// setter, which, for a non-empty value, applies it as the exchange filter and clears the
        /// bars.
        /// </summary>
        public void GetEnabledExchanges()
        {
            EnabledExch = new ObservableCollection<string>();

            EnabledExch.Add("--Select--");

            List<string> lst = new List<string>();

            lst.AddRange(NorenStores.userData.GetExchSegmentList());

            foreach (var item in lst)
            {
                EnabledExch.Add(item);
            }

            SelectedExch = EnabledExch[0];
        }

        /// <summary>
        /// Callback for the initial load. Each non-stream message is one row. A row is dropped if
        /// it is not TimepriceParams, if its timestamp is known, or if no scrip is selected;
        /// otherwise it is built with the selected scrip's ScripInfo. The stream flag copies all
        /// gathered rows into the grid and may log the count.
        /// </summary>
        public void HisChartData(ProtoBuf.IExtensible message, bool is_stream,
           byte[] Open, byte[] Close)
        {
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                if (is_stream)
                {
                    InsertDataIntoVWap_frmHistory(OneMinVWapList);

                    try
                    {
                        // The log line is written only when Open decodes to text that is non-empty
                        // and not NorenConstants.NoData.
                        string sPause = Encoding.ASCII.GetString(Open);

                        if (!string.IsNullOrEmpty(sPause) && sPause != NorenConstants.NoData)
                        {
                            // Parts 0 and 2 of Symbol are the exchange and trading symbol. An
                            // index error here is caught and only the log line is skipped.
                            var exchSym = Symbol.Split('|');
                            UFT_Helper.ShowLogMessage(string.Format("Vwap History of {0} | {1} loaded. | Loaded Count is : {2}", exchSym[0], exchSym[2], OneMinVWapList.Count), "MarketWatch", NorenConstants.LogMsgType.Info);
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    TimepriceParams tIhd = message as TimepriceParams;

                    if (tIhd == null)
                        return;
                    if (!lstTS.Contains(tIhd.NorenTimeStamp))
                    {
                        if (VW_Control?.cboScriptSearch.GetSelectedItem() == null)
                        { return; }

                        else
                        {
                            selScr = VW_Control?.cboScriptSearch.GetSelectedItem();
                        }

                        VWapItem vwapEx = new VWapItem(tIhd, selScr.ScripInfo);
                        OneMinVWapList.Add(vwapEx);

                        lstTS.Add(tIhd.NorenTimeStamp);
                    }
                    return;
                }
            });
        }

        /// <summary>
        /// Callback for timer polls. Rows wait in lstHis until the stream flag arrives. The flag
        /// then reverses them and inserts each at index 0, so the batch's own order ends up at the
        /// top: rows A, B arrive, become B, A, and inserting B then A leaves A, B above the older
        /// rows.
        /// </summary>
        public void HisResponseChart(ProtoBuf.IExtensible message, bool is_stream,
           byte[] Open, byte[] Close)
        {
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                try
                {
                    if (is_stream)
                    {
                        lstHis.Reverse();
                        foreach (var item in lstHis)
                        {
                            OneMinVWapList.Add(item);
                            VWapList.Insert(0, item);
                        }

                        lstHis.Clear();
                    }

                    else
                    {

                        if (message is TimepriceParams tIhd)
                        {
                            try
                            {
                                if (!lstTS.Contains(tIhd.NorenTimeStamp))
                                {

                                    // selScr is the scrip from the last load. If it is null, the
                                    // exception is caught and only this row is dropped.
                                    VWapItem vwapEx = new VWapItem(tIhd, selScr.ScripInfo);
                                    lstHis.Add(vwapEx);
                                    lstTS.Add(tIhd.NorenTimeStamp);
                                }

                            }
                            catch
                            {

                            }
                        }
                    }

                }
                catch
                {

                }
            });
        }

        /// <summary>
        /// Starts a load for "exchange|token|tradingsymbol". It clears every list, requests today's
        /// rows from local midnight at the chosen interval through HisChartData, and starts the
        /// poll timer. With three or more parts, it also syncs the exchange and search box. With
        /// fewer than three parts, the exception is caught and SelectedSymbol keeps its old value.
        /// </summary>
        public void GetStatisticsClick(string symbol)
        {
            Symbol = symbol;
            string[] parts = null;

            try
            {
                parts = symbol.Split('|');
                SelectedSymbol = parts[0] + " - " + parts[2];
            }
            catch
            {

            }

            OneMinVWapList.Clear();
            lstTS.Clear();
            VWapList.Clear();

            // DateTime.Today is local midnight, and the cast uses the local offset, so the request
            // covers the whole local day.
            long today = ((DateTimeOffset)DateTime.Today).ToUnixTimeSeconds();

            int interval = 0;
            interval = MilaBex.UFT_Convertor.GetIntValue(Interval);
            BackupInterval = interval;

            MilaBex.ReqBroker.SendGetVwapTpHistory(symbol, HisChartData, interval,
            SolriLiatores.chartSettings?.ViewModel?.DateSelected, false, false, today.ToString());

            // The timer starts before any response arrives; its ticks do nothing until VWapList
            // has rows.
            _timer.Start();

            if (parts.Length > 2)
            {
                // When parts[0] differs from the current exchange, this setter clears all three
                // lists again.
                SelectedExch = parts[0];
                VW_Control.cboScriptSearch.SetScrip(parts[0], parts[1], true);
                VW_Control.trVWAPGridview.Focus();
            }
        }

        /// <summary>
        /// Replaces the grid's rows with the given list, keeping its order.
        /// </summary>
        public void InsertDataIntoVWap_frmHistory(List<VWapItem> oneMinVWapList)
        {
            VWapList.Clear();

            foreach (var item in oneMinVWapList)
            {
                VWapList.Add(item);
            }
        }

        /// <summary>
        /// Passes true so the search box is validated before loading.
        /// </summary>
        private void GetStatisticsCommand()
        {
            GetStatisticsClick(true);
        }
    }
}
