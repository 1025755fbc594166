/*
 * Shows the user's algo orders in ten grids and lets the user modify, pause, resume or cancel
 * them. On every tick of a two-second DispatcherTimer the view model asks the order server for
 * orders that changed since the last request, and `OnAlgoOrdersResponse` merges each reply into
 * the shared algo order store. The grid-bound list properties read straight from that store, so
 * the store, not this class, holds the orders. Every command funnels into a few shared methods
 * with one action value per algo family. Those methods send requests through `ReqBroker`, and the
 * acknowledgements come back on callbacks that hop onto the UI thread before logging or showing
 * messages. `SetView` must run before the timer starts or before any command that reads `view`,
 * because those paths dereference it.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using MilaBex;
using OmsProtos;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System;
using SyreVex;
using DevExpress.Xpf.Docking;

namespace SyvaDex
{
    /// <summary>
    /// The `OnPropertyChanged` calls in every setter come from `BaseWinViewModel`, since this
    /// sealed class does not declare that method itself.
    /// </summary>
    public sealed class AlgoOrderBookViewModel : BaseWinViewModel
    {
        #region Variable Declaration
        /// <summary>
        /// This timer is public and its tick handler runs on the dispatcher of the thread that
        /// created it, so polls never overlap with UI work. Starting and stopping it is left to
        /// code outside this class.
        /// </summary>
        public DispatcherTimer pollTimer;
        private RelayCommand _cmdModifyIceberg;
        private RelayCommand _cmdCancelIceBerg;
        private RelayCommand _cmdModifyOptionStraddle;
        private RelayCommand _cmdCancelOptionStraddle;
        private RelayCommand _cmdRefreshAll;
        private RelayCommand _cmdPauseIceberg;
        private RelayCommand _cmdResumeIceberg;
        private RelayCommand _cmdPauseOptionStraddle;
        private RelayCommand _cmdResumeOptionStraddle;
        private RelayCommand _cmdPauseTrailing;
        private RelayCommand _cmdResumeTrailing;
        private RelayCommand _cmdPauseTWAP;
        private RelayCommand _cmdResumeTWAP;
        private RelayCommand _cmdModifyTWAP;
        private RelayCommand _cmdCancelTWAP;
        private RelayCommand _cmdPauseTWAPPB;
        private RelayCommand _cmdResumeTWAPPB;
        private RelayCommand _cmdModifyTWAPPB;
        private RelayCommand _cmdCancelTWAPPB;
        private RelayCommand _cmdPauseAvging;
        private RelayCommand _cmdResumeAvging;
        private RelayCommand _cmdModifyAvging;
        private RelayCommand _cmdCancelAvging;
        private RelayCommand _cmdPauseLS;
        private RelayCommand _cmdResumeLS;
        private RelayCommand _cmdModifyLS;
        private RelayCommand _cmdCancelLS;
        private RelayCommand _cmdPauseScalping;
        private RelayCommand _cmdResumeScalping;
        private RelayCommand _cmdModifyScalping;
        private RelayCommand _cmdCancelScalping;
        private RelayCommand _cmdPausePOV;
        private RelayCommand _cmdResumePOV;
        private RelayCommand _cmdModifyPOV;
        private RelayCommand _cmdCancelPOV;
        private RelayCommand _cmdOpenMultiOB;
        private RelayCommand _cmdPauseOptStg;
        private RelayCommand _cmdResumeOptStg;
        private RelayCommand _cmdModifyOptStg;
        private RelayCommand _cmdCancelOptStg;
        /// <summary>
        /// Starts as true, so a binding reads true until someone sets it.
        /// </summary>
        private bool _isVisiblePrev = true;
        /// <summary>
        /// Multi-row selection from the grids. Only the cancel paths read it; modify, pause and
        /// resume act on `_selectedItem` alone.
        /// </summary>
        private ObservableCollection<AlgoOrderBookItem> _selectedItems;
        /// <summary>
        /// The single focused row, used by modify, pause, resume and the multi order book. Each of
        /// those returns early with a message, or silently, when it is null.
        /// </summary>
        private AlgoOrderBookItem _selectedItem;
        /// <summary>
        /// Set only in `SetView`. `OnTimerTick` and `RequestAlgoOrders` read it without a null
        /// check.
        /// </summary>
        public AlgoOrderBook view;
        /// <summary>
        /// Unix time in seconds of the last poll that was sent. It starts at 0, so the first
        /// request asks for every order. This one field is shared by the admin path and the
        /// per-client path.
        /// </summary>
        private ulong _lastRequestSentTime;
        /// <summary>
        /// Holds the sum shown as total MTM. It is recomputed only in the error branch of
        /// `OnAlgoOrdersResponse`.
        /// </summary>
        private double _totalMtom;
        /// <summary>
        /// Starts null, so the first non-admin poll with any client selected counts as a client
        /// change and asks from time 0.
        /// </summary>
        private string _lastSelectedClient;
        /// <summary>
        /// Has no initializer, so it starts as the default `Visibility` value, `Visible`.
        /// </summary>
        private Visibility _showCli;
        #endregion
        /// <summary>
        /// Wires each `RelayCommand` to its private handler; each handler only forwards a fixed
        /// action value to one of the shared methods. It also prepares the poll timer without
        /// starting it.
        /// </summary>
        public AlgoOrderBookViewModel()
        {
            cmdRefreshAll = new RelayCommand(OnRefreshAll);
            cmdModifyOptionStraddle = new RelayCommand(OnModifyOptionStraddle);
            cmdCancelOptionStraddle = new RelayCommand(OnCancelOptionStraddle);
            cmdModifyIceberg = new RelayCommand(OnModifyIceberg);
            cmdPauseIceberg = new RelayCommand(OnPauseIceberg);
            cmdResumeIceberg = new RelayCommand(OnResumeIceberg);
            cmdCancelIceBerg = new RelayCommand(OnCancelIceberg);
            cmdPauseTrailing = new RelayCommand(OnPauseTrailing);
            cmdResumeTrailing = new RelayCommand(OnResumeTrailing);
            cmdPauseOptionStraddle = new RelayCommand(OnPauseOptionStraddle);
            cmdResumeOptionStraddle = new RelayCommand(OnResumeOptionStraddle);
            cmdModifyTWAP = new RelayCommand(OnModifyTWAP);
            cmdPauseTWAP = new RelayCommand(OnPauseTWAP);
            cmdResumeTWAP = new RelayCommand(OnResumeTWAP);
            cmdCancelTWAP = new RelayCommand(OnCancelTWAP);
            cmdModifyTWAPPB = new RelayCommand(OnModifyTWAPPB);
            cmdPauseTWAPPB = new RelayCommand(OnPauseTWAPPB);
            cmdResumeTWAPPB = new RelayCommand(OnResumeTWAPPB);
            cmdCancelTWAPPB = new RelayCommand(OnCancelTWAPPB);
            cmdModifyAvging = new RelayCommand(OnModifyAvging);
            cmdPauseAvging = new RelayCommand(OnPauseAvging);
            cmdResumeAvging = new RelayCommand(OnResumeAvging);
            cmdCancelAvging = new RelayCommand(OnCancelAvging);
            cmdModifyLS = new RelayCommand(OnModifyLS);
            cmdPauseLS = new RelayCommand(OnPauseLS);
            cmdResumeLS = new RelayCommand(OnResumeLS);
            cmdCancelLS = new RelayCommand(OnCancelLS);
            cmdModifyScalping = new RelayCommand(OnModifyScalping);
            cmdPauseScalping = new RelayCommand(OnPauseScalping);
            cmdResumeScalping = new RelayCommand(OnResumeScalping);
            cmdCancelScalping = new RelayCommand(OnCancelScalping);
            cmdModifyPOV = new RelayCommand(OnModifyPOV);
            cmdPausePOV = new RelayCommand(OnPausePOV);
            cmdResumePOV = new RelayCommand(OnResumePOV);
            cmdCancelPOV = new RelayCommand(OnCancelPOV);
            cmdOpenMultiOB = new RelayCommand(OnOpenMultiOB);
            cmdModifyOptStg = new RelayCommand(OnModifyOptStg);
            cmdPauseOptStg = new RelayCommand(OnPauseOptStg);
            cmdResumeOptStg = new RelayCommand(OnResumeOptStg);
            cmdCancelOptStg = new RelayCommand(OnCancelOptStg);
            // An empty collection rather than null, so a cancel with nothing selected hits the
            // `Count == 0` message instead of relying on the null test.
            SelectedItems = new ObservableCollection<AlgoOrderBookItem>();
            // The timer is created but not started here; whoever starts it must first call
            // SetView(AlgoOrderBook), since each tick reads view.
            pollTimer = new DispatcherTimer();
            // The server is polled at most once every 2000 ms (two seconds), and only while the
            // view is active.
            pollTimer.Interval = TimeSpan.FromMilliseconds(2000);
            pollTimer.Tick += OnTimerTick;
        }

        #region //commands
        /// <summary>
        /// Every command property below uses the same setter pattern: it stores the value and
        /// raises `PropertyChanged` only when `object.Equals` sees a different instance.
        /// Re-assigning the same command therefore causes no binding refresh.
        /// </summary>
        public RelayCommand cmdModifyIceberg
        {
            get
            {
                return _cmdModifyIceberg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyIceberg, value);
                _cmdModifyIceberg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyIceberg));
            }
        }
        public RelayCommand cmdCancelIceBerg
        {
            get
            {
                return _cmdCancelIceBerg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelIceBerg, value);
                _cmdCancelIceBerg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelIceBerg));
            }
        }
        public RelayCommand cmdModifyOptionStraddle
        {
            get
            {
                return _cmdModifyOptionStraddle;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyOptionStraddle, value);
                _cmdModifyOptionStraddle = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyOptionStraddle));
            }
        }
        public RelayCommand cmdCancelOptionStraddle
        {
            get
            {
                return _cmdCancelOptionStraddle;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelOptionStraddle, value);
                _cmdCancelOptionStraddle = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelOptionStraddle));
            }
        }
        public RelayCommand cmdRefreshAll
        {
            get
            {
                return _cmdRefreshAll;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdRefreshAll, value);
                _cmdRefreshAll = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdRefreshAll));
            }
        }
        public RelayCommand cmdPauseIceberg
        {
            get
            {
                return _cmdPauseIceberg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseIceberg, value);
                _cmdPauseIceberg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseIceberg));
            }
        }
        public RelayCommand cmdResumeIceberg
        {
            get
            {
                return _cmdResumeIceberg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeIceberg, value);
                _cmdResumeIceberg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeIceberg));
            }
        }
        public RelayCommand cmdPauseOptionStraddle
        {
            get
            {
                return _cmdPauseOptionStraddle;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseOptionStraddle, value);
                _cmdPauseOptionStraddle = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseOptionStraddle));
            }
        }
        public RelayCommand cmdResumeOptionStraddle
        {
            get
            {
                return _cmdResumeOptionStraddle;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeOptionStraddle, value);
                _cmdResumeOptionStraddle = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeOptionStraddle));
            }
        }
        public RelayCommand cmdPauseTrailing
        {
            get
            {
                return _cmdPauseTrailing;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseTrailing, value);
                _cmdPauseTrailing = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseTrailing));
            }
        }
        public RelayCommand cmdResumeTrailing
        {
            get
            {
                return _cmdResumeTrailing;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeTrailing, value);
                _cmdResumeTrailing = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeTrailing));
            }
        }
        public RelayCommand cmdPauseTWAP
        {
            get
            {
                return _cmdPauseTWAP;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseTWAP, value);
                _cmdPauseTWAP = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseTWAP));
            }
        }
        public RelayCommand cmdResumeTWAP
        {
            get
            {
                return _cmdResumeTWAP;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeTWAP, value);
                _cmdResumeTWAP = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeTWAP));
            }
        }
        public RelayCommand cmdModifyTWAP
        {
            get
            {
                return _cmdModifyTWAP;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyTWAP, value);
                _cmdModifyTWAP = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyTWAP));
            }
        }
        public RelayCommand cmdCancelTWAP
        {
            get
            {
                return _cmdCancelTWAP;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelTWAP, value);
                _cmdCancelTWAP = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelTWAP));
            }
        }
        public RelayCommand cmdPauseTWAPPB
        {
            get
            {
                return _cmdPauseTWAPPB;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseTWAPPB, value);
                _cmdPauseTWAPPB = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseTWAPPB));
            }
        }
        public RelayCommand cmdResumeTWAPPB
        {
            get
            {
                return _cmdResumeTWAPPB;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeTWAPPB, value);
                _cmdResumeTWAPPB = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeTWAPPB));
            }
        }
        public RelayCommand cmdModifyTWAPPB
        {
            get
            {
                return _cmdModifyTWAPPB;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyTWAPPB, value);
                _cmdModifyTWAPPB = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyTWAPPB));
            }
        }
        public RelayCommand cmdCancelTWAPPB
        {
            get
            {
                return _cmdCancelTWAPPB;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelTWAPPB, value);
                _cmdCancelTWAPPB = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelTWAPPB));
            }
        }
        public RelayCommand cmdPauseAvging
        {
            get
            {
                return _cmdPauseAvging;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseAvging, value);
                _cmdPauseAvging = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseAvging));
            }
        }
        public RelayCommand cmdResumeAvging
        {
            get
            {
                return _cmdResumeAvging;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeAvging, value);
                _cmdResumeAvging = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeAvging));
            }
        }
        public RelayCommand cmdModifyAvging
        {
            get
            {
                return _cmdModifyAvging;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyAvging, value);
                _cmdModifyAvging = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyAvging));
            }
        }
        public RelayCommand cmdCancelAvging
        {
            get
            {
                return _cmdCancelAvging;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelAvging, value);
                _cmdCancelAvging = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelAvging));
            }
        }
        public RelayCommand cmdPauseLS
        {
            get
            {
                return _cmdPauseLS;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseLS, value);
                _cmdPauseLS = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseLS));
            }
        }
        public RelayCommand cmdResumeLS
        {
            get
            {
                return _cmdResumeLS;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeLS, value);
                _cmdResumeLS = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeLS));
            }
        }
        public RelayCommand cmdModifyLS
        {
            get
            {
                return _cmdModifyLS;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyLS, value);
                _cmdModifyLS = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyLS));
            }
        }
        public RelayCommand cmdCancelLS
        {
            get
            {
                return _cmdCancelLS;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelLS, value);
                _cmdCancelLS = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelLS));
            }
        }
        public RelayCommand cmdPauseScalping
        {
            get
            {
                return _cmdPauseScalping;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseScalping, value);
                _cmdPauseScalping = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseScalping));
            }
        }
        public RelayCommand cmdResumeScalping
        {
            get
            {
                return _cmdResumeScalping;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeScalping, value);
                _cmdResumeScalping = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeScalping));
            }
        }
        public RelayCommand cmdModifyScalping
        {
            get
            {
                return _cmdModifyScalping;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyScalping, value);
                _cmdModifyScalping = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyScalping));
            }
        }
        public RelayCommand cmdCancelScalping
        {
            get
            {
                return _cmdCancelScalping;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelScalping, value);
                _cmdCancelScalping = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelScalping));
            }
        }
        public RelayCommand cmdPausePOV
        {
            get
            {
                return _cmdPausePOV;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPausePOV, value);
                _cmdPausePOV = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPausePOV));
            }
        }
        public RelayCommand cmdResumePOV
        {
            get
            {
                return _cmdResumePOV;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumePOV, value);
                _cmdResumePOV = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumePOV));
            }
        }
        public RelayCommand cmdModifyPOV
        {
            get
            {
                return _cmdModifyPOV;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyPOV, value);
                _cmdModifyPOV = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyPOV));
            }
        }
        public RelayCommand cmdCancelPOV
        {
            get
            {
                return _cmdCancelPOV;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelPOV, value);
                _cmdCancelPOV = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelPOV));
            }
        }
        public RelayCommand cmdOpenMultiOB
        {
            get
            {
                return _cmdOpenMultiOB;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdOpenMultiOB, value);
                _cmdOpenMultiOB = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdOpenMultiOB));
            }
        }
        public RelayCommand cmdPauseOptStg
        {
            get
            {
                return _cmdPauseOptStg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdPauseOptStg, value);
                _cmdPauseOptStg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdPauseOptStg));
            }
        }
        public RelayCommand cmdResumeOptStg
        {
            get
            {
                return _cmdResumeOptStg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdResumeOptStg, value);
                _cmdResumeOptStg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdResumeOptStg));
            }
        }
        public RelayCommand cmdModifyOptStg
        {
            get
            {
                return _cmdModifyOptStg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdModifyOptStg, value);
                _cmdModifyOptStg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdModifyOptStg));
            }
        }
        public RelayCommand cmdCancelOptStg
        {
            get
            {
                return _cmdCancelOptStg;
            }
            set
            {
                var propertyChanged = !object.Equals(_cmdCancelOptStg, value);
                _cmdCancelOptStg = value;
                if (propertyChanged) OnPropertyChanged(nameof(cmdCancelOptStg));
            }
        }
        #endregion
        /// <summary>
        /// Value-type comparison, so setting the same bool twice raises the notification only once.
        /// </summary>
        public bool IsVisiblePrev
        {
            get
            {
                return _isVisiblePrev;
            }
            set
            {
                var propertyChanged = _isVisiblePrev != value;
                _isVisiblePrev = value;
                if (propertyChanged) OnPropertyChanged(nameof(IsVisiblePrev));
            }
        }

        /// <summary>
        /// These ten read-only properties hold no field of their own. Each get calls the matching
        /// `AlgoQuickStore` getter, so the grids bind to whatever collection the store returns.
        /// </summary>
        public NorenCollection<AlgoOrderBookItem> IceBergList
        {
            get
            {
                return AlgoQuickStore.GetOpenOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> TralingList
        {
            get
            {
                return AlgoQuickStore.GetTslOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> OptionStradList
        {
            get
            {
                return AlgoQuickStore.GetOptionsAlgoOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> TwapOrdersList
        {
            get
            {
                return AlgoQuickStore.GetTwapOrderBook();
            }
        }
        /// <summary>
        /// Pairs `TwapPBOrdersList` with `GetVwapOrderBook`. `SetView` uses the same pairing when
        /// it attaches the grid, so both must change together.
        /// </summary>
        public NorenCollection<AlgoOrderBookItem> TwapPBOrdersList
        {
            get
            {
                return AlgoQuickStore.GetVwapOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> LSOrdersList
        {
            get
            {
                return AlgoQuickStore.GetCptOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> POVOrdersList
        {
            get
            {
                return AlgoQuickStore.GetPovOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> AveragingOrdersList
        {
            get
            {
                return AlgoQuickStore.GetMultiOrderBook();
            }
        }
        public NorenCollection<AlgoOrderBookItem> ScalpingOrdersList
        {
            get
            {
                return AlgoQuickStore.GetMultiOrderOpenBook();
            }
        }
        /// <summary>
        /// Pairs `OptStrategyOrdersList` with `GetIsOrderBook`, the book filled for the option
        /// strategy commands.
        /// </summary>
        public NorenCollection<AlgoOrderBookItem> OptStrategyOrdersList
        {
            get
            {
                return AlgoQuickStore.GetIsOrderBook();
            }
        }

        /// <summary>
        /// Replacing the whole collection raises the notification. Adding or removing items raises
        /// only the collection's own change events.
        /// </summary>
        public ObservableCollection<AlgoOrderBookItem> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                var propertyChanged = !object.Equals(_selectedItems, value);
                _selectedItems = value;
                if (propertyChanged) OnPropertyChanged(nameof(SelectedItems));
            }
        }
        /// <summary>
        /// `object.Equals` here uses whatever equality `AlgoOrderBookItem` defines. If that is
        /// reference equality, selecting a new instance of the same order still notifies.
        /// </summary>
        public AlgoOrderBookItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                var propertyChanged = !object.Equals(_selectedItem, value);
                _selectedItem = value;
                if (propertyChanged) OnPropertyChanged(nameof(SelectedItem));
            }
        }
        /// <summary>
        /// `RequestAlgoOrders` writes this after each sent request, and the next request passes it
        /// as the "changed since" value.
        /// </summary>
        public ulong LastRequestSentTime
        {
            get
            {
                return _lastRequestSentTime;
            }
            set
            {
                var propertyChanged = _lastRequestSentTime != value;
                _lastRequestSentTime = value;
                if (propertyChanged) OnPropertyChanged(nameof(LastRequestSentTime));
            }
        }
        /// <summary>
        /// Compared with `!=`. A NaN value never equals itself, so assigning NaN raises the
        /// notification every time.
        /// </summary>
        public double dTotalMtom
        {
            get
            {
                return _totalMtom;
            }
            set
            {
                var propertyChanged = _totalMtom != value;
                _totalMtom = value;
                if (propertyChanged) OnPropertyChanged(nameof(dTotalMtom));
            }
        }
        public string LastSelectedClient
        {
            get
            {
                return _lastSelectedClient;
            }
            set
            {
                // Ordinal comparison, so a change only in letter case still counts as a new client
                // and triggers a full reload in RequestAlgoOrders().
                var propertyChanged = string.Equals(_lastSelectedClient, value, StringComparison.Ordinal) != true;
                _lastSelectedClient = value;
                if (propertyChanged) OnPropertyChanged(nameof(LastSelectedClient));
            }
        }

        /// <summary>
        /// Compares enum values, so only a real switch such as `Visible` to `Collapsed` notifies
        /// the binding.
        /// </summary>
        public Visibility showCli
        {
            get
            {
                return _showCli;
            }
            set
            {
                var propertyChanged = _showCli != value;
                _showCli = value;
                if (propertyChanged) OnPropertyChanged(nameof(showCli));
            }
        }

        #region Call On GetAlgoOrderBook
        /// <summary>
        /// Runs every two seconds once the timer is started. It skips the poll both when the broker
        /// status check fails and when the view is not the active one, so hidden or inactive panes
        /// send no traffic.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // Broker status is checked before view is touched.
            if (!NorenUtils.GetReqBrokerStatus())
                return;

            // view is set only by SetView(AlgoOrderBook); the timer must not be started before that
            // call or this line throws.
            if (view.IsActive)
            {
                // Only an active view triggers a request; the replies arrive asynchronously in
                // `OnAlgoOrdersResponse`.
                RequestAlgoOrders();
            }
        }
        /// <summary>
        /// Binds each store-backed order list to its grid in the given view and keeps the view for
        /// polling and client lookup. Call this once before starting `pollTimer`.
        /// </summary>
        public void SetView(AlgoOrderBook j)
        {
            view = j;

            // Each getter call reaches the store again. `SetTargetGrid` is invoked on the
            // collection that the store hands back at this moment.
            IceBergList.SetTargetGrid(view.perfGrid);
            TralingList.SetTargetGrid(view.perfGrid1);
            OptionStradList.SetTargetGrid(view.ultraDataGrid1);
            TwapOrdersList.SetTargetGrid(view.ultraDataGrid2);
            TwapPBOrdersList.SetTargetGrid(view.ultraDataGrid3);
            LSOrdersList.SetTargetGrid(view.perfGrid2);
            POVOrdersList.SetTargetGrid(view.perfGrid3);
            AveragingOrdersList.SetTargetGrid(view.perfGrid4);
            ScalpingOrdersList.SetTargetGrid(view.perfGrid5);
            OptStrategyOrdersList.SetTargetGrid(view.perfGrid6);
        }
        #endregion

        #region etc Methods
        /// <summary>
        /// Delegates to the shared algo store. The list properties read from the store, so clearing
        /// it empties whatever the grids show from those collections.
        /// </summary>
        internal void ClearOrderBooks()
        {
            NorenStores.algoQuickStore.ClearOrderBooks();
        }
        #endregion
        #region //Data req methods
        /// <summary>
        /// Polls the order server for algo orders; results arrive in the OnAlgoOrdersResponse(IExtensible, ...)
        /// callback, which merges them into the store.
        /// </summary>
        public void RequestAlgoOrders()
        {
            // The selected client is read from the view on every poll, so changing the client box
            // takes effect on the next tick.
            var Client = view.sbClient.__getSelectedViewId();

            // A super admin always asks for every user's orders, and `LastSelectedClient` is
            // neither read nor updated on this path.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SuperAdmin)
            {
                ReqBroker.GetAllAlgoQuickOrders(OnAlgoOrdersResponse, this.LastRequestSentTime);
            }
            else if (!string.IsNullOrEmpty(Client))
            {
                // Ordinal string compare. For example, with client A polled at time T, the next
                // tick for A asks for changes since T, while switching to B asks from 0 and so
                // reloads B's full book.
                if (Client != this.LastSelectedClient)
                {
                    ReqBroker.GetAllAlgoQuickOrdersUser(OnAlgoOrdersResponse, 0, Client);
                }
                else
                {
                    ReqBroker.GetAllAlgoQuickOrdersUser(OnAlgoOrdersResponse, this.LastRequestSentTime, Client);
                }
                // Recorded after the request is built, so the next tick compares against the
                // client just polled.
                this.LastSelectedClient = Client;
            }
            else
            {
                return;
            }
            // The timestamp is taken after the request is sent and is updated only when a request
            // went out (not for a non-admin with no client selected), so the next poll asks only
            // for changes since this tick.
            this.LastRequestSentTime = (ulong)DateTimeOffset.Now.ToUnixTimeSeconds();
        }
        #endregion

        #region //Req methods
        /// <summary>
        /// Opens the modify screen that matches the action value passed in by the command wrapper.
        /// The method runs only when a row is focused and `CanModifyAlgoOrder` accepts it. Side is
        /// derived from `TransTypeCode` and passed to every target window.
        /// </summary>
        public void ModifyOrder(string Action)
        {
            // With nothing focused the user gets an information box and nothing opens.
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akri, NorenConstants.IconType.Information);
                return;
            }
            // The validator's own message, if any, is left to the validator; this method just
            // stops when it returns false.
            if (!DataValidator.CanModifyAlgoOrder(SelectedItem, true))
            {
                return;
            }

            // Only code 1 counts as buy; any other code, including 0, is treated as sell.
            bool IsBuy = SelectedItem.TransTypeCode == 1;

            // The iceberg commands take the one path that reuses the shared order entry window
            // instead of opening a separate window by keyword.
            if (Action == UFTConstants.abio)
            {
                // The steps run in a fixed order: reset the iceberg form, fill it from the
                // selected order, make the iceberg view model current, load its control, focus
                // price or quantity, and finally show the window. The window appears last, already
                // filled in.
                OrderEntryWindow OE = NorenStores.NorenWindows.orderEntryWindow;
                NorenStores.algoIceBergViewModel.ResetOrderEntryForm(false);
                NorenStores.algoIceBergViewModel.SetModifySettings(SelectedItem, IsBuy);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.algoIceBergViewModel);
                OE.LoadControl(NorenStores.NorenWindows.algoIceBergOrderEntry);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.algoIceBergOrderEntry.priceEditBox, NorenStores.NorenWindows.algoIceBergOrderEntry.quantityEditBox, OE);
                UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            }
            else if (Action == UFTConstants.abik || Action == UFTConstants.abjx)
            {
                NorenStores.uft_GCommands.ShowWindowByKeyword("OpenTrailingOrder", new object[] { SelectedItem, Action, IsBuy });
            }
            else if (Action == UFTConstants.abijt)
            {
                NorenStores.uft_GCommands.ShowWindowByKeyword("OpenMofIBergOrder", new object[] { SelectedItem, Action, IsBuy });
            }
            else if (Action == UFTConstants.abko)
            {
                NorenStores.uft_GCommands.OpenWindow(UFTConstants.aaoh, new object[] { SelectedItem });
            }
            else
            {
                NorenStores.uft_GCommands.ShowWindowByKeyword("OpenOptionStraddleOrder", new object[] { SelectedItem, Action, IsBuy });
            }
        }

        /// <summary>
        /// Cancels every selected order that passes validation. Iceberg orders use a request built
        /// from `AlgoQuicks`; every other family uses `CancelAlgoOrder` with the action value.
        /// Replies are handled one by one in `OnCancelResponse`.
        /// </summary>
        public void CancelOrders(string Action)
        {
            string Alert = string.Empty;
            string massges = string.Empty;
            List<AlgoOrderBookItem> AbItems = new List<AlgoOrderBookItem>();

            #region checkValidations
            // Unlike modify, cancel works on the multi-selection, so an empty selection is
            // reported here.
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.aklk, NorenConstants.IconType.Information);
                return;
            }

            // Null entries are skipped, so they neither count as valid nor produce a validation
            // message.
            foreach (var item in SelectedItems)
            {
                if (item == null) continue;

                // `massges` is passed by ref and keeps whatever the validator last wrote. It is
                // shown only when exactly one row was selected and it failed.
                if (DataValidator.CanModifyAlgoOrder(item, ref massges, false, true))
                {
                    AbItems.Add(item);
                }
            }

            // If nothing survives validation the method stops. One selected row shows its specific
            // reason; several rows show one generic message.
            if (AbItems.Count == 0)
            {
                // Counts the original selection, not `AbItems`, to choose between the specific and
                // the generic message.
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, massges, NorenConstants.IconType.Information);
                    return;
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akio, NorenConstants.IconType.Information);
                    return;
                }
            }

            // The confirmation is asked only when this setting is on; an unset setting reads as
            // false, so cancels then go out without asking.
            if (NorenStores.settingsStore.GetValue(UFTConstants.aaxt, false))
            {
                if (AbItems.Count == 1)
                {
                    // For one order the prompt names its order number between two fixed text
                    // parts.
                    Alert = UFT_Helper.antv.akii + AbItems[0].OrderNum + UFT_Helper.antv.akij;
                }
                else
                {
                    // For example, three rows selected with one failing validation gives "cancel 2
                    // Orders(s)" here, and only those two are sent.
                    Alert = $"Are you sure you would wish to cancel {AbItems.Count} Orders(s)?";
                }

                // Only a return value of 1 lets the cancel continue; any other result, such as
                // closing the box, aborts the whole batch.
                if (UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.anaj, Alert, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
                    return;
            }
            #endregion

            // Only the iceberg action builds the `AlgoQuicks` request here. Every other action
            // goes through the generic cancel call below.
            if (Action == UFTConstants.abio)
            {
                foreach (var item in AbItems)
                {
                    var AlgoRequest = new OmsProtos.AlgoQuicks();
                    // The order number string is converted to the numeric id that the server
                    // request carries.
                    AlgoRequest.AqId = UFT_Convertor.GetULongValue(item.OrderNum);
                    AlgoRequest.SrcUserId = NorenStores.userData.LoggedInUser;
                    AlgoRequest.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

                    DataValidator.SetTimeStamp(AlgoRequest);
                    // Each order is sent as its own request; each acknowledgement is handled
                    // separately by OnCancelResponse(IExtensible, ...), so partial success is possible.
                    ReqBroker.SendReqToCancelAlgoQuickOrder(AlgoRequest, OnCancelResponse);
                }
            }
            else
            {
                // One request per order. The order number, account and action value are passed
                // through unchanged, so the server learns the algo family from the action.
                foreach (var item in AbItems)
                {
                    ReqBroker.CancelAlgoOrder(OnCancelResponse, item.OrderNum, item.Account, Action);
                }
            }

            // The sound plays once after all requests are sent, before any acknowledgement has
            // arrived, so it does not signal success.
            UFT_Helper.PlaySound();
        }

        /// <summary>
        /// Opens the option straddle modify window for the focused row after the same null check
        /// and `CanModifyAlgoOrder` validation used by `ModifyOrder`.
        /// </summary>
        public void ModifyOptionStraddle()
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akri, NorenConstants.IconType.Information);
                return;
            }

            if (!DataValidator.CanModifyAlgoOrder(SelectedItem, true))
            {
                return;
            }

            // The flag is true only when the order's algo name equals `aojz.akqp`. The same test
            // in `PauseOrder` and `ResumeOrder` chooses between `abjs` and `abjt`.
            bool IsTransferMwpl = false;
            if (SelectedItem.AlgoName == UFT_Helper.aojz.akqp)
            {
                IsTransferMwpl = true;
            }
            else
            {
                IsTransferMwpl = false;
            }
            // The trailing `true` is passed to the window together with the item and the flag.
            NorenStores.uft_GCommands.OpenWindow(UFTConstants.aaod, new object[] { SelectedItem, IsTransferMwpl, true });
        }
        /// <summary>
        /// Cancel for option straddle orders; validation and confirmation match CancelOrders(string), but
        /// each order goes through the straddle cancel call with its algo name.
        /// </summary>
        public void CancelOptionStraddle()
        {
            #region checkValidations
            string Alert = string.Empty;
            string messages = string.Empty;
            List<AlgoOrderBookItem> AbItems = new List<AlgoOrderBookItem>();

            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.aklk, NorenConstants.IconType.Information);
                return;
            }

            foreach (var item in SelectedItems)
            {
                if (item == null) continue;

                if (DataValidator.CanModifyAlgoOrder(item, ref messages, false, true))
                {
                    AbItems.Add(item);
                }
            }

            if (AbItems.Count == 0)
            {
                if (SelectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, messages, NorenConstants.IconType.Information);
                    return;
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akio, NorenConstants.IconType.Information);
                    return;
                }
            }

            if (NorenStores.settingsStore.GetValue(UFTConstants.aaxt, false))
            {
                if (AbItems.Count == 1)
                {
                    Alert = UFT_Helper.antv.akii + AbItems[0].OrderNum + UFT_Helper.antv.akij;
                }
                else
                {
                    Alert = $"Are you sure you would wish to cancel {AbItems.Count} Orders(s)?";
                }

                if (UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.anaj, Alert, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
                    return;
            }
            #endregion

            // Each valid order gets its own `AlgoQuicks` request with id, source user, source
            // broker and timestamp, the same fields as the iceberg cancel.
            foreach (var item in AbItems)
            {
                #region Cancel Option Straddle Order
                var AlgoRequest = new OmsProtos.AlgoQuicks();
                AlgoRequest.AqId = UFT_Convertor.GetULongValue(item.OrderNum);
                AlgoRequest.SrcUserId = NorenStores.userData.LoggedInUser;
                AlgoRequest.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

                DataValidator.SetTimeStamp(AlgoRequest);
                // The item's algo name travels with the request, so straddle orders with different
                // algo names go through the same call.
                ReqBroker.SendReqToCancelOptSTraddleOrder(AlgoRequest, OnCancelResponse, item.AlgoName);
                #endregion
            }

            UFT_Helper.PlaySound();
        }
        /// <summary>
        /// Pauses only the focused row, never the whole selection. It sends one pause request after
        /// checking that the order is neither already paused nor finished.
        /// </summary>
        public void PauseOrder(string Action)
        {
            #region Checkvalidation
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akle, NorenConstants.IconType.Information);
                return;
            }

            // Statuses are compared as display strings from `GetDescription`, so the text in
            // `UIStatus` must match those descriptions exactly.
            if (SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Paused))
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.akim, UFT_Helper.antv.aklf + SelectedItem.OrderNum + UFT_Helper.antv.akli, NorenConstants.IconType.Information);
                return;
            }
            // Cancelled, rejected, completed and expired orders cannot be paused and share one
            // message; any other status is allowed through.
            if (SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Cancelled) ||
                SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Rejected) ||
                SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Completed) ||
                SelectedItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Expired))
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.akim, UFT_Helper.antv.akmh, NorenConstants.IconType.Information);
                return;
            }
            #endregion

            // The option straddle commands pass `abjr`, and the request is sent with `abjs` or
            // `abjt` instead, chosen by algo name as in `ModifyOptionStraddle`.
            if (Action == UFTConstants.abjr)
            {
                if (SelectedItem.AlgoName == UFT_Helper.aojz.akqp)
                {
                    Action = UFTConstants.abjs;
                }
                else
                {
                    Action = UFTConstants.abjt;
                }
            }

            // The outcome arrives in `OnPauseResponse`. This method does not change the row's
            // status itself; the grid shows the change after a later poll merges it.
            ReqBroker.SendPauseAlgoOrder(OnPauseResponse, SelectedItem.OrderNum, SelectedItem.Account, Action);
        }

        /// <summary>
        /// The reverse of `PauseOrder`: it acts on the focused row only and uses the same `abjr`
        /// remapping for option straddle orders.
        /// </summary>
        public void ResumeOrder(string Action)
        {
            #region Checkvalidation
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.afal, UFT_Helper.antv.akmf, NorenConstants.IconType.Information);
                return;
            }

            // Only a row whose status text equals the paused description can be resumed. Every
            // other status, including active ones, gets the same message.
            if (SelectedItem.UIStatus != NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.Paused))
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.anqy.akim, UFT_Helper.antv.akmc, NorenConstants.IconType.Information);
                return;
            }
            #endregion

            if (Action == UFTConstants.abjr)
            {
                if (SelectedItem.AlgoName == UFT_Helper.aojz.akqp)
                {
                    Action = UFTConstants.abjs;
                }
                else
                {
                    Action = UFTConstants.abjt;
                }
            }

            // The acknowledgement is handled by `OnResumeResponse`; the row's status is left to
            // the next poll.
            ReqBroker.SendResumeAlgoOrder(OnResumeResponse, SelectedItem.OrderNum, SelectedItem.Account, Action);
        }

        /// <summary>
        /// Opens the multi order book window for the focused row, passing the item alone.
        /// </summary>
        public void OpenMultiOrderBook()
        {
            // Returns silently, with no message, when nothing is focused or when `MultiOrdCount`
            // is 0 or negative.
            if (SelectedItem == null || SelectedItem.MultiOrdCount < 1)
            {
                return;
            }

            NorenStores.uft_GCommands.OpenWindow(UFTConstants.aaog, new object[] { SelectedItem });
        }

        public void RefreshAll()
        {
        }
        #endregion

        #region //Response methods Call Backs
        public void emx(AlgoQuicks j)
        {
        }

        /// <summary>
        /// Callback for both poll requests. It may be called off the UI thread, so all work is
        /// pushed through `Dispatcher.Invoke`, which waits until the UI thread has run it.
        /// </summary>
        public void OnAlgoOrdersResponse(ProtoBuf.IExtensible data, bool IsError, byte[] ReqInitiatedClient, byte[] ExtraData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // On an error reply the code is checked, and the total MTM is then recomputed from
                // the option straddle list; no store update happens.
                if (IsError)
                {
                    NorenUtils.CheckForErrCode(ExtraData, UFT_Helper.anqy.anan);
                    // The total is a plain sum: two rows with 150 and -40 give 110, and an empty
                    // list gives 0.
                    double Mtom = 0;
                    foreach (AlgoOrderBookItem item in OptionStradList)
                    {
                        Mtom += item.TotalMtom;
                    }
                    dTotalMtom = Mtom;
                }
                else
                {
                    // A reply that is not an `AlgoQuicks` message is ignored without any notice. A
                    // matching one is merged into the shared store, which the bound grids read.
                    var AlgoItem = data as OmsProtos.AlgoQuicks;
                    if (AlgoItem != null)
                    {
                        NorenStores.algoQuickStore.UpdateOrderBook(AlgoItem);
                    }
                }
            });
        }

        /// <summary>
        /// Handles every cancel acknowledgement, one call per order sent. Error replies are dropped
        /// with no log or message.
        /// </summary>
        public void OnCancelResponse(ProtoBuf.IExtensible data, bool IsError, byte[] ReqInitiatedClient, byte[] ExtraData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsError)
                {
                    return;
                }

                var reqobj = data as OmsProtos.AlgoQuicksAck;

                // A successful cancel is only logged with the order id; a refusal is both logged
                // with the reason and shown in a box.
                if (reqobj.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akll + reqobj.AqId.ToString(), UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akln + reqobj.AqId.ToString() + UFT_Helper.antv.akku + reqobj.RejReason, UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                    // The box gets a null owner, unlike the request-side boxes that use
                    // `App.MainWindow`.
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.anqy.afal, UFT_Helper.antv.akkt + reqobj.RejReason, NorenConstants.IconType.Information);
                }
            });
        }
        /// <summary>
        /// Same pattern as `OnCancelResponse`: it runs on the UI thread, drops error replies, logs
        /// success and shows a box with the reason when refused. Only the message texts differ.
        /// </summary>
        private void OnPauseResponse(ProtoBuf.IExtensible data, bool IsError, byte[] ReqInitiatedClient, byte[] ExtraData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsError)
                {
                    return;
                }

                var reqobj = data as OmsProtos.AlgoQuicksAck;

                if (reqobj.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akre + reqobj.AqId.ToString(), UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akln + reqobj.AqId.ToString() + UFT_Helper.antv.akku + reqobj.RejReason, UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.anqy.afal, UFT_Helper.antv.akkr + reqobj.RejReason, NorenConstants.IconType.Information);
                }
            });
        }

        /// <summary>
        /// The resume counterpart of `OnPauseResponse`, with the same structure and its own texts
        /// for success and refusal.
        /// </summary>
        private void OnResumeResponse(ProtoBuf.IExtensible data, bool IsError, byte[] ReqInitiatedClient, byte[] ExtraData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsError)
                {
                    return;
                }
                var reqobj = data as OmsProtos.AlgoQuicksAck;

                if (reqobj.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akkm + reqobj.AqId.ToString(), UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(UFT_Helper.antv.akln + reqobj.AqId.ToString() + UFT_Helper.antv.akku + reqobj.RejReason, UFT_Helper.anqy.anan, NorenConstants.LogMsgType.Info);
                    UFT_Helper.ShowMessageBox(null, UFT_Helper.anqy.afal, UFT_Helper.antv.akkl + reqobj.RejReason, NorenConstants.IconType.Information);
                }
            });
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// The handlers below do no work of their own. Each passes one fixed action value to a
        /// shared method, and one family uses the same value for modify, pause, resume and cancel.
        /// </summary>
        private void OnRefreshAll()
        {
            RefreshAll();
        }

        private void OnModifyOptionStraddle()
        {
            ModifyOptionStraddle();
        }

        private void OnCancelOptionStraddle()
        {
            CancelOptionStraddle();
        }

        /// <summary>
        /// The iceberg value `abio` selects the order entry window in `ModifyOrder` and the
        /// `AlgoQuicks` cancel request in `CancelOrders`.
        /// </summary>
        private void OnModifyIceberg()
        {
            ModifyOrder(UFTConstants.abio);
        }

        private void OnPauseIceberg()
        {
            PauseOrder(UFTConstants.abio);
        }

        private void OnResumeIceberg()
        {
            ResumeOrder(UFTConstants.abio);
        }

        private void OnCancelIceberg()
        {
            CancelOrders(UFTConstants.abio);
        }

        /// <summary>
        /// Trailing orders have only pause and resume here, both with `abju`; no modify or cancel
        /// command is wired for them.
        /// </summary>
        private void OnPauseTrailing()
        {
            PauseOrder(UFTConstants.abju);
        }

        private void OnResumeTrailing()
        {
            ResumeOrder(UFTConstants.abju);
        }

        /// <summary>
        /// Option straddle pause and resume pass `abjr`, which the shared methods turn into `abjs`
        /// or `abjt` by algo name. Modify and cancel use their own methods instead.
        /// </summary>
        private void OnPauseOptionStraddle()
        {
            PauseOrder(UFTConstants.abjr);
        }

        private void OnResumeOptionStraddle()
        {
            ResumeOrder(UFTConstants.abjr);
        }

        /// <summary>
        /// The TWAP value `abjy` is not tested in `ModifyOrder`, so modify for TWAP opens the
        /// option straddle window through the final else branch.
        /// </summary>
        private void OnModifyTWAP()
        {
            ModifyOrder(UFTConstants.abjy);
        }

        private void OnPauseTWAP()
        {
            PauseOrder(UFTConstants.abjy);
        }

        private void OnResumeTWAP()
        {
            ResumeOrder(UFTConstants.abjy);
        }

        private void OnCancelTWAP()
        {
            CancelOrders(UFTConstants.abjy);
        }

        private void OnModifyTWAPPB()
        {
            ModifyOrder(UFTConstants.abjv);
        }

        private void OnPauseTWAPPB()
        {
            PauseOrder(UFTConstants.abjv);
        }

        private void OnResumeTWAPPB()
        {
            ResumeOrder(UFTConstants.abjv);
        }

        private void OnCancelTWAPPB()
        {
            CancelOrders(UFTConstants.abjv);
        }

        /// <summary>
        /// The averaging value `abik` shares the trailing order window with scalping in
        /// `ModifyOrder`.
        /// </summary>
        private void OnModifyAvging()
        {
            ModifyOrder(UFTConstants.abik);
        }

        private void OnPauseAvging()
        {
            PauseOrder(UFTConstants.abik);
        }

        private void OnResumeAvging()
        {
            ResumeOrder(UFTConstants.abik);
        }

        private void OnCancelAvging()
        {
            CancelOrders(UFTConstants.abik);
        }

        private void OnModifyLS()
        {
            ModifyOrder(UFTConstants.abiw);
        }

        private void OnPauseLS()
        {
            PauseOrder(UFTConstants.abiw);
        }

        private void OnResumeLS()
        {
            ResumeOrder(UFTConstants.abiw);
        }

        private void OnCancelLS()
        {
            CancelOrders(UFTConstants.abiw);
        }

        /// <summary>
        /// The scalping value `abjx` leads to the same trailing order window as averaging, and the
        /// window receives `abjx` so it can tell the two apart.
        /// </summary>
        private void OnModifyScalping()
        {
            ModifyOrder(UFTConstants.abjx);
        }

        private void OnPauseScalping()
        {
            PauseOrder(UFTConstants.abjx);
        }

        private void OnResumeScalping()
        {
            ResumeOrder(UFTConstants.abjx);
        }

        private void OnCancelScalping()
        {
            CancelOrders(UFTConstants.abjx);
        }

        /// <summary>
        /// The POV value `abijt` has its own keyword window in `ModifyOrder`.
        /// </summary>
        private void OnModifyPOV()
        {
            ModifyOrder(UFTConstants.abijt);
        }

        private void OnPausePOV()
        {
            PauseOrder(UFTConstants.abijt);
        }

        private void OnResumePOV()
        {
            ResumeOrder(UFTConstants.abijt);
        }

        private void OnCancelPOV()
        {
            CancelOrders(UFTConstants.abijt);
        }

        private void OnOpenMultiOB()
        {
            OpenMultiOrderBook();
        }

        /// <summary>
        /// The option strategy value `abko` opens its window through `OpenWindow` with only the
        /// selected item; pause, resume and cancel use the generic paths.
        /// </summary>
        private void OnModifyOptStg()
        {
            ModifyOrder(UFTConstants.abko);
        }

        private void OnPauseOptStg()
        {
            PauseOrder(UFTConstants.abko);
        }

        private void OnResumeOptStg()
        {
            ResumeOrder(UFTConstants.abko);
        }

        private void OnCancelOptStg()
        {
            CancelOrders(UFTConstants.abko);
        }
        #endregion
    }
}
