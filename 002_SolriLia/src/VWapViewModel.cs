/*
 * Drives a WPF time-price view. A full request for a scrip is sent with the chosen interval, and
 * replies arrive one row at a time. Each row becomes a VWapItem and is added to a master list kept
 * sorted by Timestamp, and VWapList is rebuilt from that list for display. A one-minute timer,
 * started by the first full request, asks for rows after the last one shown and sends them to a
 * second reply handler. Both handlers marshal onto the UI thread before touching the lists.
 * SetTargetWin must run before the handlers, which read the selected scrip from the window's
 * search box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using SyreVex;
using OmsProtos;
using ProtoBuf;


namespace SolriLia
{
    public partial class VWapViewModel : ViewModelBase
    {
        #region private members
        /// <summary>
        /// Not running until SendGetVwapHistory(string) starts it.
        /// </summary>
        DispatcherTimer timerObj = new DispatcherTimer(); 
        ScripData _sRes;
        string _SelectedExch;
        ObservableCollection<string> _EnabledExch;
        bool _IsLayoutsaved = false;
        List<string> _IntervalSource;
        ICommand _cmdClickGetStatistics;
        ObservableCollection<VWapItem> _VWapList = new ObservableCollection<VWapItem>();
        /// <summary>
        /// Every received row is added here in arrival order and re-sorted by Timestamp; VWapList
        /// is rebuilt from it.
        /// </summary>
        List<VWapItem> _OneMinVWapList = new List<VWapItem>();
        /// <summary>
        /// Filled only by OnGetVwapHistoryforSub and emptied at the start of each timer tick, so it
        /// holds only rows from the current tick's replies.
        /// </summary>
        List<VWapItem> _tvList = new List<VWapItem>();
        /// <summary>
        /// NorenNsecs of the 1-minute replies, counted against BackupInterval in OnGetVwapHistory.
        /// Cleared on every new full request and on every exchange change.
        /// </summary>
        List<ulong> _upToNSecs = new List<ulong>();
        bool _isPartial;
        string _Interval;
        int _backupInterval = 1;
        /// <summary>
        /// Key in the form exchange|token|trading symbol from the last full request. The timer
        /// reuses it.
        /// </summary>
        string _Symbol;
        string _SelectedSymbol;

        VWapControl _win;
        #endregion 

        #region constructor
        public VWapViewModel()
        {
            InitIntervals();
            // Starts on the first entry, "1 min", which SendGetVwapHistory parses to 0.
            Interval = IntervalSource[0];
            cmdClickGetStatistics = new RelayCommand(ExecuteGetStatistics);
           
            // One tick every 60,000 ms, which matches the one-minute step the tick adds to the
            // last row.
            timerObj.Interval = TimeSpan.FromMilliseconds(60000);
            timerObj.Tick += TimerObj_Tick;
        }

        public void InitIntervals()
        {
            IntervalSource = new List<string>();
            // This entry is not a plain integer, so int.TryParse in SendGetVwapHistory leaves it
            // at 0. The later entries parse to their numbers.
            IntervalSource.Add("1 min");
            IntervalSource.Add("1");
            IntervalSource.Add("2");
            IntervalSource.Add("3");
            IntervalSource.Add("5");
            IntervalSource.Add("10");
            IntervalSource.Add("15");
            IntervalSource.Add("30");
            IntervalSource.Add("60");
        }
        #endregion

        #region Handlers
        /// <summary>
        /// With bCheck set, the search box first confirms that a scrip is chosen. The command
        /// always passes true.
        /// </summary>
        public void GetStatisticsHandler(bool bCheck=true)
        {
            _sRes = _win?.ScripSearchBox.GetSelectedScrip();
            if (bCheck && !_win.ScripSearchBox.IsScripSelected(null, "TimePrice"))
            {
                return;
            }
            if (_sRes == null)
            {
                // No scrip: clear the search text and tell the user before returning.
                _win.ScripSearchBox.ClearSeacrh();
                AppState.UftActions.ShowMessageBox(null, "Please select a scrip", "TimePrice", ApiConstants.IconType.Information);
                return;
            }

            if (_sRes != null)
            {
                // SendGetVwapHistory splits this on '|': part 0 is the exchange, part 1 the token,
                // part 2 the trading symbol.
                var sym = _sRes.Exchange + "|" + _sRes.Token + "|" + _sRes.TradingSymbol;
                SendGetVwapHistory(sym);
            }
        }

        private void ExecuteGetStatistics()
        {
            GetStatisticsHandler(true);
        }

        /// <summary>
        /// Asks for rows from one minute after the last row's timestamp; nothing is requested
        /// while the list is empty.
        /// </summary>
        private void TimerObj_Tick(object sender, EventArgs e)
        {
            try
            {

                _tvList?.Clear(); // Clear the previously stored list
                if (VWapList != null && VWapList.Count  > 0)
                {
                    var lastItem = VWapList.LastOrDefault();
                    // VWapList mirrors the sorted master list, so its last row has the latest
                    // timestamp.
                    DateTime dt = lastItem.Timestamp;
                    dt = dt.AddMinutes(1);
                    // The cast reads dt by its Kind: a Local or Unspecified value gets the
                    // machine's local offset before conversion to Unix seconds.
                    long unixTimestamp = ((DateTimeOffset)dt).ToUnixTimeSeconds();

                    // An incremental request whose replies go to OnGetVwapHistoryforSub, not to
                    // the full-load handler.
                    RequestHelper.GetTimeprice(Symbol, OnGetVwapHistoryforSub, BackupInterval, false, true, unixTimestamp.ToString());
                }
            }
            catch{ }
        }
        #endregion

        #region Destructor
        ~VWapViewModel()
        {
            timerObj.Stop();
            timerObj = null;
        }
        #endregion

        #region Public Propertie
        public string SelectedExch
        {
            get
            {
                return _SelectedExch;
            }
            set
            {
                if (_SelectedExch == value) return;
                _SelectedExch = value;
                OnPropertyChanged("SelectedExch");
                // Any non-empty change, including the "Select Exchange" placeholder, retargets the
                // search box and drops every stored row and count, so rows from another exchange
                // are not mixed in.
                if (!string.IsNullOrEmpty(_SelectedExch))
                {
                    _win?.ScripSearchBox?.SetExchToLookUp(_SelectedExch);
                    _win?.ScripSearchBox.ClearSeacrh();
                    OneMinVWapList.Clear();
                    _upToNSecs.Clear();
                    VWapList.Clear();
                }
            }
        }
        public ObservableCollection<string> EnabledExch
        {
            get
            {
                return _EnabledExch;
            }
            set
            {
                if (Equals(_EnabledExch, value))
                {
                    return;
                }
                _EnabledExch = value;
                OnPropertyChanged("EnabledExch");
            }
        }
        public bool IsLayoutsaved
        {
            get
            {
                return _IsLayoutsaved;
            }
            set
            {
                if (_IsLayoutsaved == value)
                    return;
                _IsLayoutsaved = value;
                OnPropertyChanged("IsLayoutsaved");
            }
        }
        public List<string> IntervalSource
        {
            get { return _IntervalSource; }
            set
            {
                if (Equals(_IntervalSource, value))
                {
                    return;
                }
                _IntervalSource = value;
                OnPropertyChanged("IntervalSource");
            }
        }
       
        public ICommand cmdClickGetStatistics
        {
            get { return _cmdClickGetStatistics; }
            set
            {
                if (Equals(_cmdClickGetStatistics, value)) return;
                _cmdClickGetStatistics = value;
                OnPropertyChanged("cmdClickGetStatistics");
            }
        }
        public ObservableCollection<VWapItem> VWapList
        {
            get
            {
                return _VWapList;
            }
            set
            {
                if (Equals(_VWapList, value))
                {
                    return;
                }
                _VWapList = value;
                OnPropertyChanged("VWapList");
            }
        }
        /// <summary>
        /// The reply handlers assign _OneMinVWapList directly, so replacing the list there raises
        /// no change for this property.
        /// </summary>
        public List<VWapItem> OneMinVWapList
        {
            get
            {
                return _OneMinVWapList;
            }
            set
            {
                if (Equals(_OneMinVWapList, value))
                {
                    return;
                }
                _OneMinVWapList = value;
                OnPropertyChanged("OneMinVWapList");
            }
        }
        public bool IsPartial
        {
            get { return _isPartial; }
            set
            {
                if (_isPartial == value) return;
                _isPartial = value;
                OnPropertyChanged("IsPartial");
            }
        }
        public string Interval
        {
            get { return _Interval; }
            set
            {
                if (_Interval == value && string.Equals(_Interval, value, StringComparison.Ordinal)) return;
               
                _Interval = value;
                OnPropertyChanged("Interval");
            }
        }
        /// <summary>
        /// Set from Interval only at a full request. Follow-up and timer requests use this value,
        /// so a newly picked Interval takes effect only on the next full request.
        /// </summary>
        public int BackupInterval
        {
            get { return _backupInterval; }
            set
            {
                if (_backupInterval == value) return;
                _backupInterval = value;
                OnPropertyChanged("BackupInterval");
            }
        }
        public string Symbol
        {
            get => _Symbol;
            set
            {
                if (_Symbol == value && string.Equals(_Symbol, value, StringComparison.Ordinal)) return;
                _Symbol = value;
                OnPropertyChanged("Symbol");
            }
        }
        /// <summary>
        /// Display text in the form exchange - trading symbol, built in SendGetVwapHistory.
        /// </summary>
        public string SelectedSymbol
        {
            get => _SelectedSymbol;
            set
            {
                if (_SelectedSymbol == value && string.Equals(_SelectedSymbol, value, StringComparison.Ordinal)) return;
                _SelectedSymbol = value;
                OnPropertyChanged("SelectedSymbol");
            }
        }
      
        #endregion

        #region Public Functions
        /// <summary>
        /// Needed before GetStatisticsHandler or SendGetVwapHistory(string), which use _win without
        /// a null check.
        /// </summary>
        public void SetTargetWin(VWapControl win)
        {
            _win = win;
        }
        public void LoadExchangeCombo()
        {
            // A placeholder comes first, followed by every exchange reported as enabled.
            EnabledExch = new ObservableCollection<string>();
            EnabledExch.Add("Select Exchange");

            foreach (var exc in AppState.UftActions.GetEnabledExchange())
                EnabledExch.Add(exc);

            // Selecting the placeholder runs the SelectedExch setter, which also clears all stored
            // rows.
            SelectedExch = EnabledExch[0];
        }
        /// <summary>
        /// Handles each row of a full load, or of a follow-up request sent from here. Every row
        /// joins the sorted master list. The display is rebuilt unless the row is a 1-minute row
        /// under a wider requested interval.
        /// </summary>
        public void OnGetVwapHistory(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            // Invoke blocks the calling thread until the UI thread has run this block.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Replies of any other message type are ignored.
                var res = Response as TimepriceParams;

                if (res != null)
                {
                    try
                    {
                        ScripData sd = _win?.ScripSearchBox?.GetSelectedScrip();
                        var youCome = new VWapItem(res, sd);

                        _OneMinVWapList.Add(youCome);

                        // OrderBy is stable, so rows with equal timestamps keep arrival order.
                        // Each reply produces a new sorted list.
                        _OneMinVWapList = _OneMinVWapList.OrderBy(x => x.Timestamp).ToList();

                        // 1-minute rows under a wider interval are counted instead of shown. With
                        // BackupInterval 5, replies 1 to 4 each request more from that row's
                        // timestamp, and the fifth stops. None of them rebuild VWapList.
                        if (res.IntervalMinute.Equals("1") && BackupInterval != 1)
                        {

                            _upToNSecs.Add(res.NorenNsecs);
                            if (_upToNSecs.Count() == BackupInterval)
                            {
                                return;
                            }
                            else
                            {
                                var unixTimestamp = TimeHelpers.DateTimeToUnixTimeStamp(youCome.Timestamp, false);
                                SendGetVwapHistory(Symbol, true, false, unixTimestamp.ToString());
                                return;
                            }
                        }

                        // Every other row rebuilds the whole display from the sorted list.
                        AddToList(_OneMinVWapList);


                    }
                    catch
                    {
                    }
                }
            }));
        }

        /// <summary>
        /// Handles rows from timer requests. Each row joins the sorted master list the same way as
        /// in OnGetVwapHistory.
        /// </summary>
        public void OnGetVwapHistoryforSub(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        var res = Response as TimepriceParams;

                        if (res != null)
                        {
                            try
                            {
                                ScripData sd = _win?.ScripSearchBox?.GetSelectedScrip();
                                var youCome = new VWapItem(res, sd);


                                _OneMinVWapList.Add(youCome);

                                _OneMinVWapList = _OneMinVWapList.OrderBy(x => x.Timestamp).ToList();

                                // 1-minute rows under a wider interval go only into _tvList;
                                // VWapList is left as it is.
                                if (res.IntervalMinute.Equals("1") && BackupInterval != 1)
                                {

                                    _tvList.Add(youCome);
                                }
                                else {

                                    _OneMinVWapList = _OneMinVWapList.OrderBy(x => x.Timestamp).ToList();
                                    // Groups rows by calendar date. The list is sorted, so groups
                                    // come in date order and each group's first row is that day's
                                    // earliest.
                                    var group1 = _OneMinVWapList.GroupBy(x => x.Timestamp.Date);

                                    foreach (var lst in group1)
                                    {
                                        
                                        _tvList.Add(lst.FirstOrDefault());

                                        // Stops once _tvList holds BackupInterval rows. Rows added
                                        // by earlier replies in the same tick count toward this.
                                        if (_tvList.Count() == BackupInterval)
                                        {
                                            break;
                                        }
                                    }
                                    // The display is rebuilt from every stored row, not just the
                                    // rows picked above.
                                    AddToList(_OneMinVWapList);

                                }
                            


                            }
                            catch
                            {
                            }
                        }
                    }));
        }

        /// <summary>
        /// Starts a new history for sym. It resets every store, records the key and interval, sends
        /// the full request from today's start, and starts the timer.
        /// </summary>
        public void SendGetVwapHistory(string sym)
        {
            Symbol = sym;
            string[] temp = null;
            try
            {
                temp = sym.Split('|');
                // "EX|123|SYM" gives "EX - SYM". A key with fewer than three parts throws here,
                // and SelectedSymbol keeps its old value.
                SelectedSymbol = temp[0] + " - " + temp[2];
            }
            catch { }

            // A new symbol starts from an empty history and a zero count.
            OneMinVWapList.Clear();
            _upToNSecs.Clear();
            VWapList.Clear();

            // Local midnight today as Unix seconds, so the full load covers the day so far.
            long unixTimestamp = new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            int n = 0;
            // A non-numeric Interval such as "1 min" leaves n at 0.
            int.TryParse(Interval, out n);
            BackupInterval = n;

            RequestHelper.GetTimeprice(sym, OnGetVwapHistory, n, false, false, unixTimestamp.ToString());
            timerObj.Start();

            // Only a key with three parts drives the exchange box and the search box. A different
            // exchange here clears the lists again through the SelectedExch setter.
            if (temp.Length > 2)
            {
                SelectedExch = temp[0];
                // Without the selection callback: it would ask for this symbol again
                // (GetStatisticsHandler), and so on.
                _win.ScripSearchBox.SetExchTrdSym(temp[0], temp[1], false);
                _win.ActionButton.Focus();
            }
        }
      
        /// <summary>
        /// Asks for more rows of sym from tag (Unix seconds) on, at the interval of the last full
        /// request; the replies go on to OnGetVwapHistory.
        /// </summary>
        public void SendGetVwapHistory(string sym, bool bIntraday, bool bIncremental, string tag)
        {
            RequestHelper.GetTimeprice(sym, OnGetVwapHistory, BackupInterval, bIntraday, bIncremental, tag);
        }

        /// <summary>
        /// Keeps the same ObservableCollection so bindings stay attached. The view sees one reset,
        /// then one add for each row.
        /// </summary>
        public void AddToList(List<VWapItem> vwapitems)
        {
            VWapList.Clear();
            foreach (var lst in vwapitems)
            {
                VWapList.Add(lst);
            }
        }
        #endregion
    }
}
