/*
 * Backs the IPO watch window. A refresh asks ReqHandler for the watch list and passes
 * GetIPOListResponse as the callback. Each reply is handled on the UI dispatcher, and
 * AddIPOWatchResponseToList turns it into one row per exchange, symbol and category. Each row is
 * held both in a lookup map and in an observable list. Rows persist across refreshes and are
 * updated in place. The add and modify commands open the shared AddIPOIssueWin through
 * NorenReportPluginStore, either with an empty form or loaded with the selected row.
 */
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace NorenReportPlugin
{
    public class IPOWatchViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by each IPOWatch constructor through SetTargetWin, so the latest window is the
        /// target.
        /// </summary>
        public IPOWatch targetwin;
        /// <summary>
        /// Starts false and is set true by GetIPOListResponse when a reply is flagged as the end of
        /// the response.
        /// </summary>
        private bool _EnableRefreshButton = false;
        private RelayCommand _cmdRefreshIPOWatch;

        private RelayCommand _cmdModifyIPO;
       
        private RelayCommand _cmdAddIPOIssue;
        private ObservableCollection<IPOListItem> _IPOWatchList;
        /// <summary>
        /// Keyed by "ExchSeg-SymbolName-CategoryName" and holds the same row objects as
        /// IPOWatchList, so a row updated through the map changes in the list as well.
        /// </summary>
        private Dictionary<string, IPOListItem> _IPOWatchMap;

        private IPOListItem _SelectedItem;

        public IPOWatchViewModel()
        {
            cmdRefreshIPOWatch = new RelayCommand(RefreshIPOWatchHandler);
            IPOWatchList = new ObservableCollection<IPOListItem>();
            IPOWatchMap = new Dictionary<string, IPOListItem>();
            cmdModifyIPO = new RelayCommand(ModifyIPOHandler);
            cmdAddIPOIssue = new RelayCommand(AddIPOIssueHandler);
        }

        public bool EnableRefreshButton
        {
            get { return _EnableRefreshButton; }
            set
            {
                if (_EnableRefreshButton == value)
                {
                    return;
                }

                _EnableRefreshButton = value;
                OnPropertyChanged(nameof (EnableRefreshButton));
            }
        }
        public RelayCommand cmdRefreshIPOWatch
        {
            get
            {
                return _cmdRefreshIPOWatch;
            }
            set
            {
                if (Equals(_cmdRefreshIPOWatch, value))
                {
                    return;
                }

                _cmdRefreshIPOWatch = value;
                OnPropertyChanged();
            }
        }

        public RelayCommand cmdModifyIPO
        {
            get { return _cmdModifyIPO; }
            set
            {
                if (Equals(_cmdModifyIPO, value))
                {
                    return;
                }

                _cmdModifyIPO = value;
                OnPropertyChanged();
            }
        }
       
        public RelayCommand cmdAddIPOIssue
        {
            get { return _cmdAddIPOIssue; }
            set
            {
                if (Equals(_cmdAddIPOIssue, value))
                {
                    return;
                }

                _cmdAddIPOIssue = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<IPOListItem> IPOWatchList
        {
            get { return _IPOWatchList; }
            set
            {
                if (Equals(_IPOWatchList, value))
                {
                    return;
                }

                _IPOWatchList = value;
                OnPropertyChanged();
            }
        }
        public Dictionary<string, IPOListItem> IPOWatchMap
        {
            get { return _IPOWatchMap; }
            set
            {
                if (Equals(_IPOWatchMap, value))
                {
                    return;
                }

                _IPOWatchMap = value;
                OnPropertyChanged();
            }
        }
        public IPOListItem SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                if (Equals(_SelectedItem, value))
                {
                    return;
                }

                _SelectedItem = value;
                OnPropertyChanged();
            }
        }

        public void SetTargetWin(IPOWatch win)
        {
            targetwin = win;
        }

        /// <summary>
        /// Resets and loads the creation view before showing the window, so it opens on a fresh
        /// form; the window object is created once and reused.
        /// </summary>
        public void AddIPOIssue()
        {
            if (NorenReportPluginStore._winCreateIPO == null)
            {
                NorenReportPluginStore._winCreateIPO = new AddIPOIssueWin();
            }

            NorenReportPluginStore.viewCreateIPO.ResetAddIPOWin();
            NorenReportPluginStore.viewCreateIPO.LoadIPOWin();
            NorenReportPluginStore.uftactions.InvokeWindow(NorenReportPluginStore._winCreateIPO, false);
        }

        /// <summary>
        /// Clears no existing rows and does not disable the refresh button; replies update matching
        /// rows and add new ones.
        /// </summary>
        public void RefreshIPOWatch()
        {
            ReqHandler.GetIPOWatchList(GetIPOListResponse);
        }

        /// <summary>
        /// Does nothing without a selected row. Here the window is shown first and then reset and
        /// loaded with the row, the reverse of AddIPOIssue's order.
        /// </summary>
        public void ModifyIPO()
        {

            if (SelectedItem == null)
            {
                return;
            }

            if (NorenReportPluginStore._winCreateIPO == null)
            {
                NorenReportPluginStore._winCreateIPO = new AddIPOIssueWin();
            }
            NorenReportPluginStore.uftactions.InvokeWindow(NorenReportPluginStore._winCreateIPO, false);
            NorenReportPluginStore.viewCreateIPO.ResetAddIPOWin();
            NorenReportPluginStore.viewCreateIPO.LoadModifyOrder(SelectedItem);
        }

        /// <summary>
        /// Creates or updates one row per category. For ExchSeg "NIPO" and SymbolName "ABC" with
        /// categories "RETAIL" and "HNI", the keys are "NIPO-ABC-RETAIL" and "NIPO-ABC-HNI". An IPO
        /// with no categories adds nothing.
        /// </summary>
        public void AddIPOWatchResponseToList(ScripupdateIpo ipoinfo)
        {
            IPOListItem watchItem;
            string key = string.Empty;
            watchItem = null;
            foreach (var category in ipoinfo.IpoCategoryLists)
            {
                key = $"{ipoinfo.ExchSeg}-{ipoinfo.SymbolName}-{category.CategoryName}";
                // A known row gets only its application numbers and board type refreshed; lot
                // size, prices and dates keep the values from its first reply.
                if (IPOWatchMap.ContainsKey(key))
                {
                    watchItem = IPOWatchMap[key];
                    watchItem.StartAppNumber = category.StartApplicationNumber;
                    watchItem.EndAppNumber = category.EndApplicationNumber;
                    watchItem.CurrentAppNumber = category.CurrentApplicationNumber;
                    // Shows ORD_OPEN when the board type equals EXCH_NIPO, and an empty string
                    // otherwise.
                    watchItem.BoardType = ipoinfo.BoardType == NorenReportConstants.EXCH_NIPO ? NorenReportConstants.ORD_OPEN : string.Empty;
                }
                else
                {
                    watchItem = new IPOListItem();
                    watchItem.Exchange = ipoinfo.ExchSeg;
                    watchItem.Symbol = ipoinfo.SymbolName;
                    watchItem.CategoryName = category.CategoryName;
                    watchItem.LotSize = ipoinfo.LotSize.ToString();
                    watchItem.MinLotSize = ipoinfo.MinLotSize.ToString();
                    watchItem.FaceValue = ipoinfo.FaceValue.ToString();
                    watchItem.LowerCkt = GeneralConvertor.ConvertPaisaToRupees(ipoinfo.LowerCkt, 100d);
                    watchItem.UpperCkt = GeneralConvertor.ConvertPaisaToRupees(ipoinfo.UpperCkt, 100d);
                    // The tick size is plain ToString here, while the circuit limits above are
                    // converted.
                    watchItem.TickSize = ipoinfo.TickSize.ToString();
                    watchItem.StartDate = ipoinfo.StartDate;
                    watchItem.EndDate = ipoinfo.EndDate;
                    watchItem.ISIN = ipoinfo.Isin;
                    watchItem.StartAppNumber = category.StartApplicationNumber;
                    watchItem.EndAppNumber = category.EndApplicationNumber;
                    watchItem.CurrentAppNumber = category.CurrentApplicationNumber;
                    watchItem.BoardType = ipoinfo.BoardType == NorenReportConstants.EXCH_NIPO ? NorenReportConstants.ORD_OPEN : string.Empty;
                    // The map and the list receive the same object together, which keeps them in
                    // step for later lookups.
                    IPOWatchMap.Add(key, watchItem);
                    IPOWatchList.Add(watchItem);
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the UI dispatcher because it changes the observable list and the
        /// button flag. No echo check is made here. An end-of-response flag enables the button even
        /// when the body is null or of another type.
        /// </summary>
        public void GetIPOListResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp)
                {
                    EnableRefreshButton = true;
                }

                if (Response != null)
                {
                    var ipoinfo = Response as ScripupdateIpo;
                    if (ipoinfo != null)
                    {
                        AddIPOWatchResponseToList(ipoinfo);
                    }
                }
            });
        }

        private void RefreshIPOWatchHandler()
        {
            RefreshIPOWatch();
        }

        private void ModifyIPOHandler()
        {
            ModifyIPO();
        }

        private void AddIPOIssueHandler()
        {
            AddIPOIssue();
        }
    }

}
