/*
 * Shows corporate actions in a grid and filters them by ex-date relative to today. Data arrives
 * from ReqBroker as a stream of callbacks that run on the UI thread. Each record is collected into
 * _ListCorpActData, and a final error-flagged callback turns the collected records into
 * CorpActItem rows. A full refresh and a per-symbol request use different callbacks. Per-symbol
 * results are cached by symbol in _dictCorpActData. setCorporateActionWin must be called before
 * any filter or callback code runs, because that code reaches the grid through mWin.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using OmsProtos;
using System.Windows;
using NorenBluApi;
using MilaBex;
using SyreVex;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering.Helpers;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class CorporateActionViewModel: BaseWinViewModel
    {

        #region PrivateMemebers

        private CorporateActionWin mWin;

        private RelayCommand cmdRefresh_;

        private RelayCommand cmdPeriod_;

        /// <summary>
        /// Captured once as the UTC date when the model is built. Every ex-date filter compares
        /// against this value, so it does not move forward if the window stays open past midnight.
        /// </summary>
        private DateTime today_ = DateTime.UtcNow.Date;
        /// <summary>
        /// Corporate-action records keyed by symbol. The full refresh appends to it item by item,
        /// and the per-symbol path stores a whole list only the first time a symbol is seen.
        /// </summary>
        private Dictionary<string, List<CorpActionData>> _dictCorpActData;
        /// <summary>
        /// Holds the records streamed in by the current request until its closing callback converts
        /// them to rows.
        /// </summary>
        private List<CorpActionData> _ListCorpActData;
        /// <summary>
        /// The three period checkboxes all start checked, so the first call to setFilter clears the
        /// ex-date filter and shows every row.
        /// </summary>
        private bool _chkToday=true;
        private bool _chkUpcmng=true;
        private bool _chkPast=true;
        private ObservableCollection<CorpActItem> _corpActList;

        #endregion
        #region Constructor

        public CorporateActionViewModel()
        {
            _ListCorpActData=new List<CorpActionData>();
            _dictCorpActData=new Dictionary<string, List<CorpActionData>>();
            CorpActList = new ObservableCollection<CorpActItem>();
            cmdRefresh = new RelayCommand(refreshClick);
            cmdPeriod = new RelayCommand(PeriodClick);
        }
        #endregion
        internal void setCorporateActionWin(CorporateActionWin win)
        {
            mWin = win;
        }
        #region Public Members
        public RelayCommand cmdRefresh
        {
            get { return cmdRefresh_; }
            set
            {
                if (Equals(cmdRefresh_, value))
                    return;

                cmdRefresh_ = value;
                OnPropertyChanged("cmdRefresh");
            }
        }

        public RelayCommand cmdPeriod
        {
            get { return cmdPeriod_; }
            set
            {
                if (Equals(cmdPeriod_, value))
                    return;

                cmdPeriod_ = value;
                OnPropertyChanged("cmdPeriod");
            }
        }


        public ObservableCollection<CorpActItem> CorpActList
        {
            get { return _corpActList; }
            set
            {
                if (Equals(_corpActList, value))
                    return;

                _corpActList = value;
                OnPropertyChanged("CorpActList");
            }
        }

        public bool chkToday
        {
            get { return _chkToday; }
            set
            {
                if (_chkToday == value)
                    return;

                _chkToday = value;
                OnPropertyChanged("chkToday");
            }
        }

        public bool chkUpcmng
        {
            get { return _chkUpcmng; }
            set
            {
                if (_chkUpcmng == value)
                    return;

                _chkUpcmng = value;
                OnPropertyChanged("chkUpcmng");
            }
        }

        public bool chkPast
        {
            get { return _chkPast; }
            set
            {
                if (_chkPast == value)
                    return;

                _chkPast = value;
                OnPropertyChanged("chkPast");
            }
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Turns the three checkbox states into one ExDate condition against today_. For example,
        /// Today plus Upcoming gives ExDate &gt;= today, and Upcoming plus Past gives ExDate !=
        /// today. When no box is checked, the filter is cleared, which is the same result as
        /// checking all three.
        /// </summary>
        public void setFilter()
        {
            if (chkToday == true && chkUpcmng == true && chkPast == true)
            {
                mWin.grdCA.ClearColumnFilter("ExDate");
            }
            else if (chkToday == true && chkUpcmng == true)
            {
                FilteringData("ExDate", today_, ClauseType.GreaterOrEqual);
            }
            else if (chkToday == true && chkPast == true)
            {
                FilteringData("ExDate", today_, ClauseType.LessOrEqual);
            }
            else if (chkUpcmng == true && chkPast == true)
            {
                FilteringData("ExDate", today_, ClauseType.DoesNotEqual);
            }
            else if (chkToday == true)
            {
                FilteringData("ExDate", today_, ClauseType.Equals);
            }
            else if (chkUpcmng == true)
            {
                FilteringData("ExDate", today_, ClauseType.Greater);
            }
            else if (chkPast == true)
            {
                FilteringData("ExDate", today_, ClauseType.Less);
            }
            else
            {
                mWin.grdCA.ClearColumnFilter("ExDate");
            }
        }
        /// <summary>
        /// A null item means a full refresh. The user must confirm it, and then the checkboxes,
        /// grid filters, rows and both caches are reset before every record is requested. A
        /// non-null item requests only that exchange, token and symbol. That path clears only the
        /// pending list and leaves the existing rows in place.
        /// </summary>
        public void setFilter(UFT_Stores.MarketWatchItem mwItem)
        {
            if (mwItem == null)
            {
                // The refresh goes ahead only when the message box returns 1.
                if (UFT_Helper.ShowMessageBox(mWin, "REFRESH CORPORATE ACTIONS", "Getting upcoming corporate action can take about a minute, are you sure you want to refresh?", 
                    NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question) == 1)
                {
                    chkPast = chkToday = chkUpcmng = true;
                    mWin.viewCA.ClearFiltersBtnClick(null, null);
                    CorpActList.Clear();
                    _ListCorpActData.Clear();
                    _dictCorpActData.Clear();
                    ReqBroker.GetCorpActionData(GetCAData, string.Empty, string.Empty, string.Empty);
                }
            }
            else
            {
                _ListCorpActData.Clear();
                ReqBroker.GetCorpActionData(GetCASymbolData, mwItem.Exchange, mwItem.Token, mwItem.SymbolName);
            }
        }
        /// <summary>
        /// Builds one grid row per record. For example, dates are parsed from strings, a ratio of 1
        /// and 2 becomes "1 : 2", and a dividend of 3.456 becomes 3.46. When bError is true, the
        /// path is the full-refresh completion, and each record is also appended to the per-symbol
        /// dictionary.
        /// </summary>
        private void GetCAData(List<CorpActionData> caData, bool bError)
        {
            if(caData!=null && caData.Count>0)
            {
                foreach (var item in caData)
                {
                    var ca=new CorpActItem();
                    ca.Symbol = item.Symbol;
                    ca.Type = item.Type;
                    ca.RecordDate = UFT_Convertor.ConvertStringToDateTime(item.RecordDate);
                    ca.ExDate = UFT_Convertor.ConvertStringToDateTime(item.ExDate);
                    ca.DateRatio = double2decStr(item.dX, item.dY);
                    ca.Remarks = item.AdditionalRemark;
                    ca.Dividend = Math.Round(item.Dividend, 2);
                    CorpActList.Add(ca);
                    if (bError == true)
                    {
                        UpdateCorpActionDictionary(item.Symbol, item);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the list for a symbol on its first record and appends to it after that.
        /// Duplicate records are kept.
        /// </summary>
        private void UpdateCorpActionDictionary(string symbol, CorpActionData item)
        {
            if (!_dictCorpActData.ContainsKey(symbol))
            {
                _dictCorpActData[symbol] = new List<CorpActionData>() { item };
                return;
            }
            else
            {
                _dictCorpActData[symbol].Add(item);
            }
        }

        /// <summary>
        /// Takes effect only for a symbol not yet cached. The dictionary stores the same list
        /// object that was passed in, which is _ListCorpActData on the per-symbol path. Rows are
        /// added with bError false so the records are not cached a second time. A repeat request
        /// for a cached symbol adds no new rows.
        /// </summary>
        private void UpdateDictionarywithData(string symbol, List<CorpActionData> corpActionList)
        {
            if(!_dictCorpActData.ContainsKey(symbol))
            {
                _dictCorpActData.Add(symbol, corpActionList);
                GetCAData(corpActionList,false);
            }
        }

        private string double2decStr(double x, double y)
        {
            var strRatio = x.ToString() + " : " + y.ToString();

            return strRatio;
        }

        /// <summary>
        /// Sets a DevExpress auto-filter on the named column with a nullable date value. It does
        /// nothing if the grid is not created yet.
        /// </summary>
        private void FilteringData(string strColName, DateTime? filterValue, ClauseType clauseType)
        {
            if (mWin.grdCA == null)
                return;
            mWin.grdCA.Columns[strColName].AutoFilterCriteria = clauseType;
            mWin.grdCA.Columns[strColName].AutoFilterValue = filterValue;
        }
        /// <summary>
        /// Callback for the full request, marshalled onto the UI thread because it changes the
        /// bound collection. A non-error callback with a CorpActionData payload only collects the
        /// record. An error callback whose first byte is 49, or is anything other than 48, is
        /// logged and ends the request. A first byte of 48 converts everything collected into rows.
        /// Any exception is swallowed, and the callback simply returns.
        /// </summary>
        public void GetCAData(ProtoBuf.IExtensible s, bool bError, byte[] errorCode, byte[] errorText)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (bError == false)
                    {
                        if (s == null) return;

                        CorpActionData task = s as CorpActionData;

                        if (task == null) return;

                        _ListCorpActData.Add(task);
                    }
                    else
                    {
                        string strErr = System.Text.Encoding.ASCII.GetString(errorText);
                        if (errorText != null && (errorText[0] == 49))
                        {
                            UFT_Helper.ShowLogMessage("Error in getting corporate action data", "", NorenConstants.LogMsgType.Error);
                            return;
                        }
                        else if (errorText != null && errorText[0] != 48)
                        {
                            UFT_Helper.ShowLogMessage(strErr + "- stopping refresh", "", NorenConstants.LogMsgType.Error);
                            return;
                        }
                        GetCAData(_ListCorpActData, true);
                    }
                }
                catch
                {
                    return;
                }
            });
        }
        /// <summary>
        /// Per-symbol version of the callback above. Unlike the full request, an error text whose
        /// first byte is neither 48 nor 49 is logged but does not stop processing. The exSym bytes
        /// are read as ASCII to give the symbol that keys the cache and the Symbol column filter.
        /// </summary>
        private void GetCASymbolData(ProtoBuf.IExtensible s, bool bError, byte[] exSym, byte[] errorText)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (bError == false)
                    {
                        if (s == null) return;

                        CorpActionData task = s as CorpActionData;

                        if (task == null) return;

                        _ListCorpActData.Add(task);
                    }
                    else
                    {
                        string strErr = Encoding.ASCII.GetString(errorText);
                        if (errorText != null && errorText[0] == 49)
                        {
                            UFT_Helper.ShowLogMessage("Error in getting corporate action data", "", NorenConstants.LogMsgType.Error);
                            return;
                        }
                        else if (errorText != null && errorText[0] != 48)
                        {
                            UFT_Helper.ShowLogMessage(strErr + "- stopping refresh", "", NorenConstants.LogMsgType.Error);
                        }

                        string exSymData =  Encoding.ASCII.GetString(exSym);
                        UpdateDictionarywithData(exSymData, _ListCorpActData);
                        // Filters the grid's Symbol column with the symbol text received, using
                        // the window's string-valued filter helper.
                        mWin.setGridFilter("Symbol", exSymData, ClauseType.Equals);
                    }
                }
                catch
                {
                    return;
                }
            });
        }

        #endregion
        #region Events
        /// <summary>
        /// Applies the checkbox state as an ExDate filter. It is bound through cmdPeriod.
        /// </summary>
        private void PeriodClick()
        {
            this.setFilter();
            
        }

        /// <summary>
        /// Passing null selects the confirmed full-refresh path of setFilter.
        /// </summary>
        private void refreshClick()
        {
            this.setFilter(null);
        }
        #endregion
    }

}
