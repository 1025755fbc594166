/*
 * Drives a trend-monitor grid. Refresh sends one scan request per exchange, or one per exchange
 * and ticked high/low breakout pattern, and tags each request with a running analysis count. OnMsg
 * receives the streamed rows on the UI thread and stages them. Each non-response message becomes
 * one cAnalysisItem, and each response message marks one request done. When the last outstanding
 * request finishes, the staged rows replace the displayed list, ordered by exchange descending.
 * PairCount and thisAnalysisCount tie the two together: a new round cannot start while requests
 * are outstanding, and replies carrying a different count are dropped. LoadTrendRefresh turns the
 * ticked condition checkboxes into a grid filter, and a 4-second timer re-runs Refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using ProtoBuf;
using NorenStores = SyvaDex.NorenStores;
using OmsProtos;

using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static System.Math;

namespace SyvaDex
{
    public sealed class TrendMonitorVM : BaseWinViewModel
    {
        #region Internal variables

        public TrendMonitor View;

        public List<cAnalysisItem> TempTrendData = new List<cAnalysisItem>();

        /// <summary>
        /// Holds every distinct non-null condition name seen in trend mode, so that each name is
        /// added to sComboItems once.
        /// </summary>
        public List<string> CondList = new List<string>();

        /// <summary>
        /// Bumped by each Refresh that gets past the PairCount check and sent as the request tag.
        /// OnMsg compares it, as a string, with the second token field to drop replies from earlier
        /// rounds.
        /// </summary>
        int thisAnalysisCount = 0;

        private ObservableCollection<ComboItem> _comboItems;

        private ObservableCollection<ComboItem> _HLBreakComboItems;

        private List<string> _comboExchItems;

        private List<string> _UpTrends;

        string filterText = string.Empty;

        string filterTemp = string.Empty;

        /// <summary>
        /// A checkbox entry for a combo. Name is a condition or breakout pattern, and IsSelected
        /// tells whether it is ticked.
        /// </summary>
        public sealed class ComboItem
        {
            public string Name { get; set; }
            public bool IsSelected { get; set; }
        }

        /// <summary>
        /// Maps the two breakout combo names to the scan pattern sent in a high/low request.
        /// Refresh indexes it by item name, so each HLBreakComboItems name must be a key here or
        /// the lookup throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> cScanPattern = new Dictionary<string, string>
        {
            {UFTConstants.UpperHighBr, UFTConstants.HighBreakout},
            {UFTConstants.LowerLowBr, UFTConstants.LowBreakout}
        };



        #endregion

        #region public variables

        /// <summary>
        /// Holds the condition checkboxes. OnMsg grows it as new condition names arrive, and
        /// LoadTrendRefresh reads it to build the filter.
        /// </summary>
        public ObservableCollection<ComboItem> sComboItems
        {
            get => _comboItems;
            set
            {
                if (Equals(_comboItems, value)) return;
                _comboItems = value;
                OnPropertyChanged(nameof(sComboItems));
            }
        }

        public ObservableCollection<ComboItem> HLBreakComboItems
        {
            get => _HLBreakComboItems;
            set
            {
                if (Equals(_HLBreakComboItems, value)) return;
                _HLBreakComboItems = value;
                OnPropertyChanged(nameof(HLBreakComboItems));
            }
        }

        public List<string> sComboExchItems
        {
            get => _comboExchItems;
            set
            {
                if (Equals(_comboExchItems, value)) return;
                _comboExchItems = value;
                OnPropertyChanged(nameof(sComboExchItems));
            }
        }

        public List<string> UpTrends
        {
            get => _UpTrends;
            set
            {
                if (Equals(_UpTrends, value)) return;
                _UpTrends = value;
                OnPropertyChanged(nameof(UpTrends));
            }
        }

        private ObservableCollection<cAnalysisItem> _TrendMDataList;

        /// <summary>
        /// Holds the rows shown in the grid. OnMsg only fills it when a round completes, replacing
        /// its whole content at once.
        /// </summary>
        public ObservableCollection<cAnalysisItem> TrendMDataList
        {
            get => _TrendMDataList;
            set
            {
                if (Equals(_TrendMDataList, value)) return;
                _TrendMDataList = value;
                OnPropertyChanged(nameof(TrendMDataList));
            }
        }

        private List<cAnalysisItem> _tempTrendMDataList;

        /// <summary>
        /// Staging list for the round in progress. It is cleared after its rows are moved into
        /// TrendMDataList.
        /// </summary>
        public List<cAnalysisItem> tempTrendMDataList
        {
            get => _tempTrendMDataList;
            set
            {
                if (Equals(_tempTrendMDataList, value)) return;
                _tempTrendMDataList = value;
                OnPropertyChanged(nameof(tempTrendMDataList));
            }
        }


        /// <summary>
        /// Ticks every 4000 ms, as set in the constructor, and calls Refresh. A tick during an
        /// unfinished round has no effect because Refresh returns early.
        /// </summary>
        public DispatcherTimer RefreshTimer = new DispatcherTimer();

        cAnalysisItem _selectedItem;
        public cAnalysisItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        internal TrendMonitor SetView(TrendMonitor view)
        {
            return View = view;
        }

        /// <summary>
        /// Starts as the primary exchange and is overwritten by the saved setting in the
        /// constructor. It may also be AllExch or "BS+NS", which Refresh expands into the single
        /// exchanges listed in sComboExchItems.
        /// </summary>
        private string _SelectedExch = TrendConstants.PrimaryExch;

        public string SelectedExch
        {
            get
            {
                return _SelectedExch;
            }
            set
            {
                if (string.Equals(_SelectedExch, value, StringComparison.Ordinal)) return;
                _SelectedExch = value;
                OnPropertyChanged(nameof(SelectedExch));
            }
        }

        private bool _IsMWScrip = false;

        /// <summary>
        /// Raises change notices for both IsMWScrip and IsMWScripEn without starting a refresh.
        /// </summary>
        private bool MWScripState
        {
            get => _IsMWScrip;
            set
            {
                if (_IsMWScrip == value) return;
                _IsMWScrip = value;
                OnPropertyChanged(nameof(IsMWScrip));
                OnPropertyChanged("IsMWScripEn");
            }
        }

        /// <summary>
        /// When true, OnMsg keeps only rows whose market-watch item is subscribed. Changing it
        /// calls Refresh, which does nothing while a round is still outstanding.
        /// </summary>
        public bool IsMWScrip
        {
            get => MWScripState;
            set
            {
                if (IsMWScrip == value) return;
                MWScripState = value;
                Refresh();
                OnPropertyChanged(nameof(IsMWScrip));
            }
        }

        Visibility _RetainComboVis = Visibility.Collapsed;
        public Visibility RetainComboVis
        {
            get => _RetainComboVis;
            set
            {
                if (_RetainComboVis == value) return;
                _RetainComboVis = value;
                OnPropertyChanged(nameof(RetainComboVis));
            }
        }

        private bool _IsHighLowBrEn = false;
        /// <summary>
        /// Switches between the plain trend scan and the high/low breakout scan. It decides how
        /// Refresh sends requests and how OnMsg reads reply tokens and conditions.
        /// </summary>
        public bool IsHighLowBrEn
        {
            get => _IsHighLowBrEn;
            set
            {
                if (_IsHighLowBrEn == value) return;
                _IsHighLowBrEn = value;
                OnPropertyChanged(nameof(IsHighLowBrEn));
            }
        }

        /// <summary>
        /// Counts the requests of the current round still waiting for their response message.
        /// Refresh sets it, OnMsg decrements it, and zero means the round is complete and a new one
        /// may start.
        /// </summary>
        public int PairCount;

        public int InitialCount = 1;

        /// <summary>
        /// Lists the exchanges queried by the current round. For a combined choice it is a lazy
        /// Where over sComboExchItems, evaluated when Refresh loops over it.
        /// </summary>
        IEnumerable<string> scrollEnabledExch;



        #endregion

        #region Constructor

        public TrendMonitorVM()
        {
            sComboItems = new ObservableCollection<ComboItem>();
            HLBreakComboItems = new ObservableCollection<ComboItem>
            {
                new ComboItem { Name = UFTConstants.UpperHighBr, IsSelected = true },
                new ComboItem { Name = UFTConstants.LowerLowBr, IsSelected = true }
            };
            sComboExchItems = new List<string>();

            LoadExchanges();


            // Holds the substrings that mark a condition as an up-trend; OnMsg sets TrendCode to 1
            // when a condition contains any of them.
            UpTrends = new List<string>()
            {
                UFTConstants.UpTrend,
                TrendConstants.UpTrendCond1,
                TrendConstants.UpTrendCond2,
                TrendConstants.UpTrendCond3,
                TrendConstants.UpTrendCond4,
                TrendConstants.UpTrendCond5
            };

            TrendMDataList = new ObservableCollection<cAnalysisItem>();

            tempTrendMDataList = new List<cAnalysisItem>();

            // Restores the last chosen exchange from settings, passing the primary exchange as the
            // default.
            SelectedExch = NorenStores.settingsStore.GetValue(UFTConstants.TrendMonitorExch, TrendConstants.PrimaryExch);

            RefreshTimer.Interval = TimeSpan.FromMilliseconds(4000);

            RefreshTimer.Tick += OnRefresh;
        }

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// Lists, in fixed order, each of the three known exchanges the user has, then adds one
        /// combined choice when more than one is present: AllExch for three, "BS+NS" for exactly
        /// two. For example, a user with only the primary and secondary exchanges gets [primary,
        /// secondary, "BS+NS"], and a user with one exchange gets just that one. It appends without
        /// clearing the list first.
        /// </summary>
        public void LoadExchanges()
        {
            foreach (var exch in new string[] { TrendConstants.PrimaryExch, TrendConstants.SecondaryExch, TrendConstants.ThirdExch })
            {
                if (NorenStores.userData.UserExchs.Contains(exch))
                {
                    sComboExchItems.Add(exch);
                }
            }
            if (sComboExchItems.Count > 1)
            {
                sComboExchItems.Add(sComboExchItems.Count > 2 ? TrendConstants.AllExch : "BS+NS");
            }
        }

        public void OnRefresh(object s, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Callback for every request Refresh sends. The whole body runs synchronously on the UI
        /// dispatcher, so the collections and counters are changed from one thread. The token is
        /// split on '|': field 0 is used as the exchange, and field 1 must equal the current
        /// analysis count, otherwise the message belongs to another round and is ignored.
        /// </summary>
        public void OnMsg(IExtensible Msg, bool isResponse, byte[] Token, byte[] Data)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var arr = new string[2];

                if (Token != null)
                {
                    arr = Encoding.ASCII.GetString(Token).Split('|');
                }

                // A non-response message carries one scan row, which is converted and staged, not
                // shown directly.
                if (!isResponse)
                {
                    if (thisAnalysisCount.ToString() != arr[1]) return;

                    ComboItem item = new ComboItem();

                    if (Msg == null) return;

                    var cAnlsItem = Msg as OmsProtos.ContentAnalysisItem;

                    var TrendMData = new cAnalysisItem
                    {
                        mwItem = ScripsStore.GetByToken(arr[0], cAnlsItem.Token)
                    };

                    if (TrendMData.mwItem == null) return;

                    // With IsMWScrip on, rows for scrips not subscribed in the market watch are
                    // skipped.
                    if (IsMWScrip && !TrendMData.mwItem.bIsSubbed) return;

                    TrendMData.Symbol = cAnlsItem.TradingSymbol;
                    TrendMData.Exch = arr[0];
                    // Prices arrive in paise and are converted to rupees using the scrip's own
                    // info.
                    TrendMData.LTP = PriceConvertor.ConvertPaisaToRupees(cAnlsItem.Ltp, TrendMData.mwItem.ScripInfo);
                    TrendMData.Close = PriceConvertor.ConvertPaisaToRupees(cAnlsItem.PrevClose, TrendMData.mwItem.ScripInfo);
                    TrendMData.Volume = cAnlsItem.Volume;
                    TrendMData.ATP = PriceConvertor.ConvertPaisaToRupees(cAnlsItem.Atp, TrendMData.mwItem.ScripInfo);

                    // Last-trade and breach times are converted from unix time, using the scrip's
                    // exchange.
                    TrendMData.LTT = UFT_Convertor.GetTimeFromUnixTime((ulong)cAnlsItem.Ltt, TrendMData.mwItem.ScripInfo.Exchange);
                    TrendMData.LTPPerc = Math.Round(cAnlsItem.LtpChangePerc, 2);
                    TrendMData.High = PriceConvertor.ConvertPaisaToRupees(cAnlsItem.DayHighPrice, TrendMData.mwItem.ScripInfo);
                    TrendMData.Low = PriceConvertor.ConvertPaisaToRupees(cAnlsItem.DayLowPrice, TrendMData.mwItem.ScripInfo);
                    TrendMData.Token = cAnlsItem.Token;

                    TrendMData.Breachtime = UFT_Convertor.GetTimeFromUnixTime((ulong)cAnlsItem.Breachtime, TrendMData.mwItem.ScripInfo.Exchange);

                    if (!IsHighLowBrEn)
                    {
                        TrendMData.Condition = cAnlsItem.Condition;

                        // TrendCode stays at its default of -1 unless the condition contains one
                        // of the UpTrends strings, which sets it to 1.
                        foreach (var trend in UpTrends)
                        {
                            if (TrendMData.Condition != null && TrendMData.Condition.Contains(trend))
                            {
                                TrendMData.TrendCode = 1;
                            }
                        }

                        // The first sighting of a condition name adds an unticked checkbox for it,
                        // so the filter combo grows as new conditions stream in.
                        if (cAnlsItem.Condition != null && !CondList.Contains(cAnlsItem.Condition))
                        {
                            CondList.Add(cAnlsItem.Condition);
                            item.Name = cAnlsItem.Condition;
                            sComboItems.Add(item);
                        }
                    }
                    else
                    {
                        // In high/low mode the trend code and condition come from the token
                        // instead of the message: field 2 is parsed as the code and field 3 as the
                        // pattern name. This is the order in which Refresh writes the ±1 code and
                        // the item name after the count in its request tag.
                        TrendMData.TrendCode = UFT_Convertor.GetIntValue(arr[2]);
                        TrendMData.Condition = arr[3];
                    }


                    tempTrendMDataList.Add(TrendMData);
                }
                else
                {
                    if (thisAnalysisCount.ToString() != arr[1]) return;

                    // Each response message closes one request of the round.
                    PairCount--;

                    // When the last request finishes, the staged rows replace the displayed ones,
                    // ordered by exchange name descending. A round with no rows just clears the
                    // grid.
                    if (PairCount == 0)
                    {
                        if (TrendMDataList.Count > 0)
                        {
                            TrendMDataList.Clear();
                        }

                        if (tempTrendMDataList.Count != 0)
                        {
                            foreach (var item in tempTrendMDataList.OrderByDescending(x => x.Exch).ToList())
                            {
                                TrendMDataList.Add(item);
                            }
                            tempTrendMDataList.Clear();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Rebuilds the grid filter from the ticked condition checkboxes. Each ticked name becomes
        /// a like-match on Condition with single quotes doubled, and the terms are joined with
        /// "or". Example: ticking "UP" and "Gap'Up" gives ([Condition] like '%UP%') or ([Condition]
        /// like '%Gap''Up%'), while ticking nothing gives an empty filter. View must be set through
        /// SetView first.
        /// </summary>
        internal void LoadTrendRefresh()
        {
            if (sComboItems != null)
            {
                filterText = string.Empty;
                filterTemp = string.Empty;
                View.TMInstrView.FilterString = filterTemp;
                List<string> conds = new List<string>();
                //get the selected trend condition from comboBox
                foreach (var item in sComboItems)
                {
                    if (item != null && item.IsSelected && !string.IsNullOrEmpty(item.Name))
                    {
                        filterText = item.Name;
                        conds.Add($"([Condition] like '%{filterText.Replace("'", "''")}%')");
                    }
                }
                filterTemp = string.Join(" or ", conds);
                View.TMInstrView.FilterString = filterTemp;
            }
        }

        /// <summary>
        /// Starts a new round unless one is still outstanding. In high/low mode each exchange gets
        /// one request per ticked breakout pattern; otherwise it gets one trend request. PairCount
        /// counts the requests sent. Example: AllExch with three exchanges and both patterns ticked
        /// sends 6 requests and sets PairCount to 6.
        /// </summary>
        public void Refresh()
        {
            if (PairCount > 0) return;

            if (SelectedExch == null)
            {
                SelectedExch = TrendConstants.PrimaryExch;
            }

            if (SelectedExch == TrendConstants.AllExch || SelectedExch == "BS+NS")
            {
                scrollEnabledExch = sComboExchItems.Where(x => x != TrendConstants.AllExch && x != "BS+NS");
            }
            else
            {
                scrollEnabledExch = new string[] { SelectedExch };
            }

            // Incremented before sending, so every late reply of the previous round now fails
            // OnMsg's count check.
            thisAnalysisCount++;

            PairCount = 0;

            foreach (var exch in scrollEnabledExch)
            {
                if (IsHighLowBrEn)
                {
                    foreach (var item in HLBreakComboItems.Where(x => x.IsSelected))
                    {
                        // The tag code is 1 for a name containing HighBr and -1 otherwise; OnMsg
                        // reads it back as TrendCode.
                        var Count = item.Name.Contains(UFTConstants.HighBr) ? 1 : -1;

                        PairCount++;

                        ReqBroker.GetTrendMonitorHighLow(OnMsg, exch, cScanPattern[item.Name], $"{thisAnalysisCount}|{Count}|{item.Name}");
                    }
                    continue;
                }
                else
                {
                    PairCount++;

                    ReqBroker.GetTrendMonitor(OnMsg, exch, thisAnalysisCount.ToString());
                }
            }
        }

        #endregion

        #region TrendMonitor Data Item

        /// <summary>
        /// One grid row, built by OnMsg from a scan message. Each setter raises a change notice
        /// only when the value differs.
        /// </summary>
        public sealed class cAnalysisItem : ObservableObject
        {
            string _symbol;

            public string Symbol
            {
                get { return _symbol; }
                set
                {
                    if (string.Equals(_symbol, value, StringComparison.Ordinal)) return;
                    _symbol = value;
                    OnPropertyChanged(nameof(Symbol));
                }
            }

            double _LTP;
            public double LTP
            {
                get { return _LTP; }
                set
                {
                    if (_LTP == value) return;
                    _LTP = value;
                    OnPropertyChanged(nameof(LTP));
                }
            }

            double _Close;
            public double Close
            {
                get { return _Close; }
                set
                {
                    if (_Close == value) return;
                    _Close = value;
                    OnPropertyChanged(nameof(Close));
                }
            }

            long _Volume;
            public long Volume
            {
                get { return _Volume; }
                set
                {
                    if (_Volume == value) return;
                    _Volume = value;
                    OnPropertyChanged(nameof(Volume));
                }
            }

            double _ATP;
            public double ATP
            {
                get { return _ATP; }
                set
                {
                    if (_ATP == value) return;
                    _ATP = value;
                    OnPropertyChanged(nameof(ATP));
                }
            }

            string _LTT;
            public string LTT
            {
                get { return _LTT; }
                set
                {
                    if (string.Equals(_LTT, value, StringComparison.Ordinal)) return;
                    _LTT = value;
                    OnPropertyChanged(nameof(LTT));
                }
            }

            double _LTPPerc;
            public double LTPPerc
            {
                get { return _LTPPerc; }
                set
                {
                    if (_LTPPerc == value) return;
                    _LTPPerc = value;
                    OnPropertyChanged(nameof(LTPPerc));
                }
            }

            double _High;
            public double High
            {
                get { return _High; }
                set
                {
                    if (_High == value) return;
                    _High = value;
                    OnPropertyChanged(nameof(High));
                }
            }

            double _Low;

            public double Low
            {
                get { return _Low; }
                set
                {
                    if (_Low == value) return;
                    _Low = value;
                    OnPropertyChanged(nameof(Low));
                }
            }

            private string _Token;
            public string Token
            {
                get => _Token;
                set
                {
                    if (string.Equals(_Token, value, StringComparison.Ordinal)) return;
                    _Token = value;
                    OnPropertyChanged(nameof(Token));
                }
            }

            
            private string _Condition;

            public string Condition
            {
                get { return _Condition; }
                set
                {
                    if (string.Equals(_Condition, value, StringComparison.Ordinal)) return;
                    _Condition = value;
                    OnPropertyChanged(nameof(Condition));
                }
            }


            private string _Breachtime;

            public string Breachtime
            {
                get { return _Breachtime; }
                set
                {
                    if (string.Equals(_Breachtime, value, StringComparison.Ordinal)) return;
                    _Breachtime = value;
                    OnPropertyChanged(nameof(Breachtime));
                }
            }

            private MarketWatchItem _mwItem;

            /// <summary>
            /// Also notifies PreciPoints, since that value is read through this item.
            /// </summary>
            public MarketWatchItem mwItem
            {
                get => _mwItem;
                set
                {
                    if (Equals(_mwItem, value)) return;
                    _mwItem = value;
                    OnPropertyChanged(nameof(mwItem));
                    OnPropertyChanged(nameof(PreciPoints));
                }
            }

            string _Exch;
            public string Exch
            {
                get { return _Exch; }
                set
                {
                    if (string.Equals(_Exch, value, StringComparison.Ordinal)) return;
                    _Exch = value;
                    OnPropertyChanged(nameof(Exch));
                }
            }

            /// <summary>
            /// Defaults to -1. In trend mode OnMsg sets it to 1 for up-trend conditions; in
            /// high/low mode it takes the ±1 from the token.
            /// </summary>
            private int _TrendCode = -1;

            public int TrendCode
            {
                get => _TrendCode;
                set
                {
                    if (_TrendCode == value) return;
                    _TrendCode = value;
                    OnPropertyChanged(nameof(TrendCode));
                }
            }

            /// <summary>
            /// Reads the precision from the market-watch item's scrip info, so it follows changes
            /// to mwItem.
            /// </summary>
            public int PreciPoints => mwItem.ScripInfo.PreciPoints;
        }

        #endregion
    }
}
