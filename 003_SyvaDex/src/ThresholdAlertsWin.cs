/*
 * Shows the user's threshold alerts in a docked grid and keeps some market prices current. Each
 * window takes the view model held in NorenStores and hands itself back through SetWin, so the
 * view model can set the grid's symbol filter; SetWin must run before any filter call. A confirmed
 * refresh empties the list, raises RequestNumber and subscribes again. Replies are handled on the
 * UI dispatcher and become ThresholdAlertItem rows, each marking its market watch item as having
 * an alert. TopItems separately subscribes one scrip and copies its price, percentage change and
 * volume whenever that item changes.
 */
using System.Text;
using System.Windows;
using SyreVex;
using MilaBex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using DevExpress.Data.Filtering.Helpers;

namespace SyvaDex
{
    /// <summary>
    /// The instance kept in NorenStores is reused by every ThresholdAlertsWin, so the list and
    /// request counter outlive a closed window.
    /// </summary>
    public sealed class ThresholdAlertsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set by SetWin; UpdateFilterColumnValue reads its grid with no null check.
        /// </summary>
        ThresholdAlertsWin thAlertWin;
        /// <summary>
        /// Starts true; RefreshAlert turns it off, and only an error reply or a new invocation of
        /// the window turns it on again.
        /// </summary>
        bool _blockEnableReloadBtn = true;
        long m_RequestNumber;
        RelayCommand _cmdrefreshAlert;
        RelayCommand _cmdClearGridFilter;
        RCommand<object> _cmdOpenOBFrmAlertWin;
        ObservableCollection<ThresholdAlertItem> _thAlertsLst;
        public ThresholdAlertItem _SelectedBlockItem;
        MarketWatchItem _selMwItem;

        public ThresholdAlertsViewModel()
        {
            ThresholdAlertList = new ObservableCollection<ThresholdAlertItem>();
            cmdrefreshAlert = new RelayCommand(RefreshAlert);
            cmdClearGridFilter = new RelayCommand(ClearGridFilter);
        }

        internal void SetWin(ThresholdAlertsWin p_win)
        {
            thAlertWin = p_win;
        }

        public long RequestNumber { get => m_RequestNumber; set { if (m_RequestNumber == value) return; m_RequestNumber = value; OnPropertyChanged("m_RequestNumber"); } }
        public bool EnableRefreshBtn { get => _blockEnableReloadBtn; set { if (_blockEnableReloadBtn == value) return; _blockEnableReloadBtn = value; OnPropertyChanged("EnableRefreshBtn"); } }
        public RelayCommand cmdrefreshAlert { get => _cmdrefreshAlert; set { if (Object.Equals(_cmdrefreshAlert, value)) return; _cmdrefreshAlert = value; OnPropertyChanged("cmdrefreshAlert"); } }
        public RelayCommand cmdClearGridFilter { get => _cmdClearGridFilter; set { if (Object.Equals(_cmdClearGridFilter, value)) return; _cmdClearGridFilter = value; OnPropertyChanged("cmdClearGridFilter"); } }
        public RCommand<object> cmdOpenOBFrmAlertWin { get => _cmdOpenOBFrmAlertWin; set { if (Object.Equals(_cmdOpenOBFrmAlertWin, value)) return; _cmdOpenOBFrmAlertWin = value; OnPropertyChanged("cmdOpenOBFrmAlertWin"); } }
        public ObservableCollection<ThresholdAlertItem> ThresholdAlertList { get => _thAlertsLst; set { if (Object.Equals(_thAlertsLst, value)) return; _thAlertsLst = value; OnPropertyChanged("ThresholdAlertList"); } }
        public MarketWatchItem? selMwItem { get => _selMwItem; set { if (Object.Equals(_selMwItem, value)) return; _selMwItem = value; OnPropertyChanged("selMwItem"); } }


        public ThresholdAlertItem SelectedBlockItem
        {
            get
            {
                return _SelectedBlockItem;
            }
            // Selecting a row also selects its market watch item; setting null leaves selMwItem at
            // the last item.
            set
            {
                if (Object.Equals(_SelectedBlockItem, value))
                    return;
                _SelectedBlockItem = value;
                OnPropertyChanged("SelectedBlockItem");

                if (_SelectedBlockItem != null)
                    selMwItem = _SelectedBlockItem.mwItem;
            }
        }

        /// <summary>
        /// Handler for replies that carry a request id. The synchronous Dispatcher.Invoke keeps
        /// list and button changes on the UI thread, and the caller waits until they finish.
        /// </summary>
        public void MsgHandler(IExtensible resp, bool isError, byte[] requestId, byte[] errorData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // check for reqid
                if (requestId == null) return;
                // The id bytes are read as ASCII and must equal the counter in decimal: bytes "3"
                // match 3, "03" do not.
                if (Encoding.ASCII.GetString(requestId) != RequestNumber.ToString()) return;

                // handle error
                if (isError == false)
                {
                    // A success reply never re-enables the refresh button; only the error branch
                    // does.
                    if (resp == null) return;
                    ThresholdData bcData = resp as ThresholdData;
                    if (bcData == null) return;

                    MsgHandler(bcData);
                }
                else
                {
                    // enable reload btn
                    EnableRefreshBtn = true;
                    //handle error
                    var rcvdErrMsg = Encoding.ASCII.GetString(errorData);
                    // The raw error bytes go to the shared handler, tagged with this file's name.
                    ApiUtils.RespErrCodeHandler(errorData, true, false, "ThresholdAlertsWin.cs");
                }
            });
        }

        /// <summary>
        /// Handler without a request id: any ThresholdData arriving here is added without the
        /// RequestNumber check.
        /// </summary>
        public void MsgHandler(IExtensible resp, string[] respParts)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ThresholdData bcData = resp as ThresholdData;
                if (bcData == null) return;

                MsgHandler(bcData);
            });
        }

        public void RefreshAlert()
        {
            // Only a return of 1 starts a reload; any other answer leaves the list and button
            // unchanged.
            int mbr = UFT_Helper.ShowMessageBox(null, "Refresh Alerts", "Do you want to refresh Alerts", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Warning, true, string.Empty);
            if (mbr == 1)
            {
                EnableRefreshBtn = false;
                GetThresholdAlerts();
            }
        }

        public void GetThresholdAlerts()
        {
            ResetGrid();
            // The number is raised after ResetGrid, so numbered replies of an earlier load are
            // ignored. The alerts are asked for by subscribing again: the server sends the user's
            // threshold alerts to the cleared list.
            RequestNumber = RequestNumber + 1;
            MilaBex.ReqBroker.AddThresholdAlertsSubscription(MsgHandler);
        }

        /// <summary>
        /// A record whose item has no market watch entry is dropped. Nothing checks for an existing
        /// row, so a record received twice is listed twice.
        /// </summary>
        public void MsgHandler(ThresholdData data)
        {
            ThresholdAlertItem itm = new ThresholdAlertItem(data);
            if (itm?.mwItem == null) return;

            // get item info from marketwatch store
            itm.mwItem.bIsThAlertAvail = true;

            // add to the list
            ThresholdAlertList.Add(itm);
        }

        public void UpdateFilterColumnValue(string colName, string col_value, bool IsContains)
        {
            // True filters the column to rows equal to col_value; false switches to a
            // not-null-or-empty test, which hides only rows with no symbol.
            ClauseType column_clausetype = IsContains == true ? ClauseType.Equals : ClauseType.IsNotNullOrEmpty;
            
            // colName must match a column of levelOneGrid.
            thAlertWin.levelOneGrid.Columns[colName].AutoFilterCriteria = column_clausetype;
            thAlertWin.levelOneGrid.Columns[colName].AutoFilterValue = col_value;
        }

        public void ClearGridFilter()
        {
            // Clearing switches the symbol column to the not-empty test instead of removing its
            // criteria.
            UpdateFilterColumnValue("Sp_Tsym", "", false);
        }

        public void ResetGrid()
        {
            // Flags are reset before Clear, because afterwards the market watch items are no
            // longer reachable from here.
            foreach (ThresholdAlertItem itm in ThresholdAlertList)
            {
                if(itm?.mwItem!=null)
                    itm!.mwItem.bIsThAlertAvail = false;
            }
            ThresholdAlertList.Clear();
        }
    }

    /// <summary>
    /// Interaction logic for ThresholdAlertsWin.xaml
    /// </summary>
    public sealed partial class ThresholdAlertsWin : UFT_DockWindow
    {
        public ThresholdAlertsViewModel thAlertsVM;

        public ThresholdAlertsWin()
        {
            InitializeComponent();

            // Sharing the stored view model keeps alerts and filter across reopenings; SetWin
            // repoints its window reference to this instance.
            DataContext = thAlertsVM = NorenStores.thresholdAlertsViewModel;
            thAlertsVM.SetWin(this);
        }

        public static string RoleKey
        {
            get
            {
                return "ThresholdAlerts";
            }
        }

        public override void OnInvokeDockWindow(params object[]? args)
        {
            base.OnInvokeDockWindow(args);
            // Runs on every invocation, so a button left disabled by an earlier load is turned on
            // again.
            thAlertsVM.EnableRefreshBtn = true;

            // A MarketWatchItem first argument filters to its trading symbol; other non-empty args
            // keep the current filter; null or empty args clear it.
            if (args != null && args.Length > 0)
            {
                if (args![0] is MarketWatchItem mwItem)
                {
                    thAlertsVM.UpdateFilterColumnValue("Sp_Tsym", mwItem.Trading_Symbol, true);
                }
            }
            else
            {
                thAlertsVM.ClearGridFilter();
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Clears Filter on window close
            thAlertsVM.ClearGridFilter();
        }
    }

    /// <summary>
    /// Tracks one scrip: subscribes it in the market watch store and mirrors its LTP, percentage
    /// change and volume.
    /// </summary>
    public sealed class TopItems : ObservableObject
    {
        int _HashCode;
        MarketWatchItem? m_mwItem;
        string? _TradSym;
        long _Volume;
        double _PrevClose;
        long _OI;
        double _LTP;
        double _LTPPerc;
        double _Values;

        public TopItems(string p_Exch, string p_TradSym)
        {
            // The object's own hash code is passed to the market watch store as the key under
            // which this helper holds the item. Its callers pass the scrip's token.
            HashCode = GetHashCode();
            mwItem = MarketWatchStore.SubscribeScrip(p_Exch, p_TradSym, HashCode, true, false, false);

            // With no item from the store, the values stay zero and no handler is attached.
            if (mwItem != null)
            {
                mwItem.PropertyChanged += MWItem_PropertyChanged;
                // Called once with nulls to copy the current values before any change arrives.
                MWItem_PropertyChanged(null, null);
            }
        }

        public int HashCode { get => _HashCode; set { if (_HashCode == value) return; _HashCode = value; OnPropertyChanged("HashCode"); } }
        public MarketWatchItem? mwItem { get => m_mwItem; set { if (Object.Equals(m_mwItem, value)) return; m_mwItem = value; OnPropertyChanged("mwItem"); } }
        public string? TradSym { get => _TradSym; set { if (string.Equals(_TradSym, value)) return; _TradSym = value; OnPropertyChanged("TradSym"); } }
        public long Volume { get => _Volume; set { if (_Volume == value) return; _Volume = value; OnPropertyChanged("Volume"); } }
        public double PrevClose { get => _PrevClose; set { if (_PrevClose == value) return; _PrevClose = value; OnPropertyChanged("PrevClose"); } }
        public long OI { get => _OI; set { if (_OI == value) return; _OI = value; OnPropertyChanged("OI"); } }
        public double LTP { get => _LTP; set { if (_LTP == value) return; _LTP = value; OnPropertyChanged("LTP"); } }
        public double LTPPerc { get => _LTPPerc; set { if (_LTPPerc == value) return; _LTPPerc = value; OnPropertyChanged("LTPPerc"); } }
        public double Values { get => _Values; set { if (_Values == value) return; _Values = value; OnPropertyChanged("Values"); } }

        ~TopItems()
        {
        }

        public void MWItem_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs? e)
        {
            // Any property change on the item reruns the copy of all three values on the UI
            // thread; with no dispatcher nothing is copied.
            Application.Current.Dispatcher?.Invoke(MWItem_PropertyChanged);
        }

        /// <summary>
        /// Returns the currenet market price from a market watch item
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public double GetLTP(MarketWatchItem? data)
        {
            // A missing item reads as zero, so the shown values fall back to 0.
            if (data == null) return 0.0;

            return data.LTP;
        }

        public double GetLTPPerc(MarketWatchItem? data)
        {
            if (data == null) return 0.0;

            return data.PercChange;
        }

        public long GetVolume(MarketWatchItem? data)
        {
            if (data == null) return 0;

            return data.Volume;
        }

        void MWItem_PropertyChanged()
        {
            // update ltp
            LTP = GetLTP(mwItem);
            // Each setter raises a change only when the value differs, so repeated updates with
            // equal values stay quiet.
            LTPPerc = GetLTPPerc(mwItem);
            Volume = GetVolume(mwItem);
        }
    }
}
