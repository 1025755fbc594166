/*
 * Keeps a position-limit monitor's detail and summary grids in step with position snapshots
 * fetched from the broker, on a timer tick or a button click. ButtonGetPositions_Ticked sends a
 * request, and its reply is marshalled to the UI thread. WsDetailToWmBondDetailMappageInt filters
 * each incoming position row and merges it into DetailList for super and admin users, or stages it
 * in DlrDetailList for others. AfterLimitChange folds each account and symbol's lot-weighted net
 * quantities into gross long, gross short and net totals, and ComputeSummaryList mirrors those
 * into one SummaryList row per account and symbol. Choosing a summary row filters the detail grid
 * to its account, and substituteRootWindow must supply the window before any grid-touching method
 * runs.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;

namespace SyvaDex.UFT_Windows.Risk_Red.ViewModel
{
    public sealed partial class PosLmtMonitorVM : BaseWinViewModel
    {
        /// <summary>
        /// Window whose grids and table views are filtered, focused and batch-updated here; it is
        /// null until substituteRootWindow runs.
        /// </summary>
        private PosLimitMonitor _posLimitMonitor;
        /// <summary>
        /// Counter bumped on every refresh; its text is passed with each request.
        /// </summary>
        private long _sparseTimer;
        public string Product;
        /// <summary>
        /// Highest UpdateTime seen in any merged position row; it is sent back on the next
        /// super-user request and reset to 0 by ClearAllLists for super users, so 0 means the next
        /// request starts from scratch.
        /// </summary>
        public ulong _updateTime;
        private NorenConstants.EntityType _currentEntityType;
        public DispatcherTimer _timer;
        /// <summary>
        /// Static, so shared by every instance of this view model; set true just before each
        /// super-user request, cleared by ClearAllLists, and handed to each new PositionsItem.
        /// </summary>
        private static bool _isFirstGetPositions;
        /// <summary>
        /// Name of the segment group the current super-user lists were built for; a changed or
        /// empty value forces ClearAllLists before the next request.
        /// </summary>
        private string _prevCrTimeId = string.Empty;

        /// <summary>
        /// True when the logged-in user is SuperUser or Admin; it decides whether rows go straight
        /// into DetailList and whether the previous selection is restored after a refresh.
        /// </summary>
        public bool _isSuperUserType = false;

        private ObservableCollectionCore<PLMItem> _detailList;
        private ObservableCollectionCore<PLMItem> _downlinkerDetailList;
        private ObservableCollectionCore<PLMItem> _summaryList;

        /// <summary>
        /// Detail rows keyed as ExchSeg.Token.AcctId.Product, so a newer row for the same key
        /// replaces the old one instead of being added twice.
        /// </summary>
        public Dictionary<string, PLMItem> _detailDict = new Dictionary<string, PLMItem>();
        /// <summary>
        /// Rows staged for non-super users under the same ExchSeg.Token.AcctId.Product key;
        /// RepositionInSummaryGrid also uses it to find the reloaded row for the previous detail
        /// selection, then empties it.
        /// </summary>
        private Dictionary<string, PLMItem> _prevDetailDict;
        /// <summary>
        /// Summary rows keyed as AcctId.SymbolName; every entry is also in SummaryList, and the two
        /// are added to and removed from together.
        /// </summary>
        private Dictionary<string, PLMItem> _wmToPMDetailDict = new Dictionary<string, PLMItem>();
        public PLMItem _selectedSummary;
        public Dictionary<string, bool> _sumSymbolEntities;
        /// <summary>
        /// Rebuilt on each super-user refresh from the segment group's members.
        /// </summary>
        private readonly List<string> _superUserExchSeg;
        private RelayCommand _cmdClickGetPositions;
        private PLMItem _prevDetailItem;
        private PLMItem _prevAcc;
        private PLMItem _selDetail;
        /// <summary>
        /// Countdown of scrip-status replies; only the reply that brings it exactly to zero
        /// triggers a recompute.
        /// </summary>
        public int _pauseInterval = 0;

        private string _prevDetailKey = string.Empty;
        private string _prevSummaryKey = string.Empty;

        public NorenConstants.EntityType CurrentEntityType
        {
            get { return _currentEntityType; }
            set
            {
                if (_currentEntityType == value) return;
                _currentEntityType = value;
                OnPropertyChanged(nameof(CurrentEntityType));
            }
        }

        public ObservableCollectionCore<PLMItem> DetailList
        {
            get { return _detailList; }
            set
            {
                if (Equals(_detailList, value)) return;
                _detailList = value;
                OnPropertyChanged(nameof(DetailList));
            }
        }

        public ObservableCollectionCore<PLMItem> DlrDetailList
        {
            get { return _downlinkerDetailList; }
            set
            {
                if (Equals(_downlinkerDetailList, value)) return;
                _downlinkerDetailList = value;
                OnPropertyChanged(nameof(DlrDetailList));
            }
        }

        public ObservableCollectionCore<PLMItem> SummaryList
        {
            get { return _summaryList; }
            set
            {
                if (Equals(_summaryList, value)) return;
                _summaryList = value;
                OnPropertyChanged(nameof(SummaryList));
            }
        }

        public RelayCommand cmdClickGetPositions
        {
            get { return _cmdClickGetPositions; }
            set
            {
                if (Equals(_cmdClickGetPositions, value)) return;
                _cmdClickGetPositions = value;
                OnPropertyChanged(nameof(cmdClickGetPositions));
            }
        }

        private PLMItem _prevDetail
        {
            get { return _prevDetailItem; }
            set
            {
                if (Equals(_prevDetailItem, value)) return;
                _prevDetailItem = value;
                OnPropertyChanged(nameof(_prevDetail));
            }
        }

        private PLMItem _prevAccount
        {
            get { return _prevAcc; }
            set
            {
                if (Equals(_prevAcc, value)) return;
                _prevAcc = value;
                OnPropertyChanged(nameof(_prevAccount));
            }
        }

        /// <summary>
        /// Setting a non-null summary row also narrows the detail grid to that row's account
        /// through ChangeFilter.
        /// </summary>
        public PLMItem SelectedSummary
        {
            get { return _selectedSummary; }
            set
            {
                if (Equals(_selectedSummary, value)) return;
                _selectedSummary = value;
                OnPropertyChanged(nameof(SelectedSummary));

                if (_selectedSummary != null)
                {
                    ChangeFilter(SelectedSummary.Position.AcctId);
                }
            }
        }

        /// <summary>
        /// Sets the backing field and raises change notices for both this name and SelectedDetail,
        /// so bindings to either name refresh.
        /// </summary>
        public PLMItem _selectedDetail
        {
            get { return _selDetail; }
            set
            {
                if (Equals(_selDetail, value)) return;
                _selDetail = value;

                OnPropertyChanged(nameof(_selectedDetail));
                OnPropertyChanged(nameof(SelectedDetail));
            }
        }

        /// <summary>
        /// Writes through _selectedDetail, which raises the notices for both names.
        /// </summary>
        public PLMItem SelectedDetail
        {
            get { return _selectedDetail; }
            set
            {
                if (Equals(SelectedDetail, value)) return;
                _selectedDetail = value;
                OnPropertyChanged(nameof(_selectedDetail));
            }
        }

        /// <summary>
        /// Reads NorenStores.userData, so the user's privilege must be loaded before construction;
        /// the privilege is checked once here and is not read again.
        /// </summary>
        public PosLmtMonitorVM()
        {
            DetailList = new();
            SummaryList = new();
            _sumSymbolEntities = new();
            _detailDict = new();
            _prevDetailDict = new();
            DlrDetailList = new();

            cmdClickGetPositions = new RelayCommand(ButtonGetPositions_Click);
            _superUserExchSeg = new List<string>();

            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SuperUser ||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
            {
                _isSuperUserType = true;
            }
        }

        /// <summary>
        /// Must run before any call that touches the grids, because those calls dereference this
        /// window without a null check.
        /// </summary>
        public void substituteRootWindow(PosLimitMonitor nu)
        {
            _posLimitMonitor = nu;
        }

        /// <summary>
        /// Timer-driven refresh that runs the same request path as the button.
        /// </summary>
        private void _timer_Tick(object? sender, EventArgs e)
        {
            ButtonGetPositions_Ticked();
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the calling thread waits until the UI thread has
        /// finished handling the reply; the first buffer is not passed on.
        /// </summary>
        public void GotResponse(IExtensible publication, bool isScripStatus, byte[]? extraVals, byte[] first)
        {
            Application.Current.Dispatcher.Invoke(() => GotResponseInternal(publication, isScripStatus, extraVals));
        }

        private void GotResponseInternal(IExtensible publication, bool isScripStatus, byte[]? extraVals)
        {
            // Replies that arrive while the application is shutting down are dropped.
            if (UFT_Exit.closing)
            {
                return;
            }

            if (isScripStatus)
            {
                _pauseInterval--;
                if (_pauseInterval == 0)
                {
                    // BeginDataUpdate and EndDataUpdate batch the grid refresh so the many row
                    // changes made by AfterLimitChange redraw once; the finally block closes the
                    // batch even if the recompute throws.
                    _posLimitMonitor.PosLimitMonitorDetailGrid.BeginDataUpdate();
                    try
                    {
                        AfterLimitChange();
                    }
                    finally
                    {
                        _posLimitMonitor.PosLimitMonitorDetailGrid.EndDataUpdate();
                    }
                }

                return;
            }

            // Any publication other than scrip details is ignored.
            if (publication is not OmsProtos.Scripdetails scripDetails)
            {
                return;
            }

            string extra = string.Empty;
            if (extraVals != null)
            {
                extra = Encoding.ASCII.GetString(extraVals);
            }

            // The market feed is refreshed before the scrip record itself is updated.
            ScripsStore.UpdateMarketFeed(scripDetails, true);
            ScripsStore.UpdateScrip(scripDetails);
        }

        public void ButtonGetPositions_Ticked()
        {
            // For example, on the third refresh ticks becomes "3".
            _sparseTimer++;
            var ticks = _sparseTimer.ToString();
            CurrentEntityType = NorenConstants.EntityType.Broker;

            if (_isSuperUserType)
            {
                // Super and admin users fetch every position in the derivatives segment group; NFO
                // and CD_CUR are kept only when the group lists them, in that order.
                List<string>? exchSegsList = ExchProd_Data.GetSegmentGroupMembers("CurrencyDerivativesCommodityDerivatives");

                _superUserExchSeg.Clear();

                if (exchSegsList != null)
                {
                    if (exchSegsList.Contains(UFT_StaticValues.NFO))
                    {
                        _superUserExchSeg.Add(UFT_StaticValues.NFO);
                    }

                    if (exchSegsList.Contains(UFT_StaticValues.CD_CUR))
                    {
                        _superUserExchSeg.Add(UFT_StaticValues.CD_CUR);
                    }

                    if (exchSegsList.Contains(UFT_StaticValues.CD_CUR))
                    {
                        _superUserExchSeg.Add(UFT_StaticValues.CD_CUR);
                    }
                }

                Product = "CurrencyDerivativesCommodityDerivatives";

                OmsProtos.GetAllPositions omsRequestToGetAllPositions = new();

                // The first segment fills ExchSeg and each later one goes to AuxExchSegs; with no
                // segments, ExchSeg stays empty.
                foreach (string exchSeg in _superUserExchSeg)
                {
                    if (string.IsNullOrEmpty(omsRequestToGetAllPositions.ExchSeg))
                    {
                        omsRequestToGetAllPositions.ExchSeg = exchSeg;
                    }
                    else
                    {
                        omsRequestToGetAllPositions.AuxExchSegs.Add(exchSeg);
                    }
                }

                // Products fill the request the same way after conversion to their base-name form;
                // for example, products A, B and C give Product from A and AuxProducts from B and
                // C.
                List<string>? products = NorenStores.userData.UserProducts;
                if (products != null)
                {
                    foreach (string prod in products)
                    {
                        if (string.IsNullOrEmpty(omsRequestToGetAllPositions.Product))
                        {
                            omsRequestToGetAllPositions.Product = ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.BaseName);
                        }
                        else
                        {
                            omsRequestToGetAllPositions.AuxProducts.Add(ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.BaseName));
                        }
                    }
                }

                string prevCrTimeId = "CurrencyDerivativesCommodityDerivatives";
                // On the first tick _prevCrTimeId is empty, so the lists are cleared and
                // ClearAllLists sets _updateTime to 0. Later ticks keep the lists and send the
                // highest UpdateTime merged so far.
                if (string.IsNullOrEmpty(_prevCrTimeId) || !_prevCrTimeId.Equals(prevCrTimeId))
                {
                    ClearAllLists();
                }

                _prevCrTimeId = prevCrTimeId;

                omsRequestToGetAllPositions.UpdateTime = _updateTime;
                omsRequestToGetAllPositions.IsLtp = true;
                omsRequestToGetAllPositions.NetQty = false;

                // Set after any ClearAllLists call above, which would otherwise reset it to false.
                _isFirstGetPositions = true;
                ReqBroker.SendGetAllPositionsInt(GotUserPosResponse, omsRequestToGetAllPositions, "Super User Window", ticks);
            }
            else
            {
                // Current selections are remembered so RepositionInSummaryGrid can select the same
                // account, symbol and detail row again once the reply has rebuilt the lists.
                _prevDetail = SelectedDetail;
                _prevAccount = SelectedSummary;

                UFT_Helper.ShowLogMessage($"Clear positions for {NorenConstants.GetDescription(CurrentEntityType)}", UFT_StaticValues.POSLIMITMONITORVM, NorenConstants.LogMsgType.Info);
                ReqBroker.SendGetUserPositionsInt(GotUserPosResponse, UFT_StaticValues.POSLIMITMONITORVM, UFT_StaticValues.POSLIMITMONITORVM, "Super User Window", ticks);
            }
        }

        /// <summary>
        /// Same synchronous hand-off to the UI thread as GotResponse, here for the positions reply.
        /// </summary>
        private void GotUserPosResponse(IExtensible publication, bool isScripStatus, byte[]? extraVals, byte[] first)
        {
            Application.Current.Dispatcher.Invoke(() => GotUserPosResponseInternal(publication, isScripStatus, extraVals));
        }

        /// <summary>
        /// Turns each detail row's net quantity into lot-weighted totals shared by all rows of the
        /// same account and symbol, then refreshes the summary.
        /// </summary>
        internal void AfterLimitChange()
        {
            Dictionary<string, (double positiveValues, double negativeValues)> grossForDetail = new();

            // Every row is recomputed before any totals are read.
            foreach (PLMItem item in DetailList)
            {
                item.Recompute();
            }

            // Positive nets add to the long bucket and zero or negative nets to the short bucket,
            // each scaled by market lot; for example, nets 2 and -1 with lot 50 give long 100 and
            // short -50.
            foreach (PLMItem positionsItem in DetailList)
            {
                string key = positionsItem.Position.AcctId + "." + positionsItem.Position.SymbolName;
                if (!grossForDetail.TryGetValue(key, out (double positiveValues, double negativeValues) value))
                {
                    value = (0d, 0d);
                }
                if (positionsItem.Net > 0)
                {
                    value.positiveValues += (positionsItem.Net * positionsItem.MarketLot);
                }
                else
                {
                    value.negativeValues += (positionsItem.Net * positionsItem.MarketLot);
                }

                grossForDetail[key] = value;
            }

            // Every row of a group then receives the same totals, so in that example each row ends
            // with GrossLong 100, GrossShort -50 and Net 50. Setters run only when the value
            // differs, which avoids needless change notices.
            foreach (PLMItem positionsItem in DetailList)
            {
                string key = positionsItem.Position.AcctId + "." + positionsItem.Position.SymbolName;
                (double positiveValues, double negativeValues) = grossForDetail[key];
                double num = positiveValues + negativeValues;

                if (positionsItem.GrossLong != positiveValues)
                {
                    positionsItem.GrossLong = positiveValues;
                }

                if (positionsItem.GrossShort != negativeValues)
                {
                    positionsItem.GrossShort = negativeValues;
                }

                if (positionsItem.Net != num)
                {
                    positionsItem.Net = num;
                }
            }

            // The summary reads these group totals, so it must run after them.
            ComputeSummaryList();
        }

        /// <summary>
        /// Moves staged rows from DlrDetailList into a freshly cleared DetailList, picks the first
        /// row when nothing is selected, then empties the staging list. Any exception during the
        /// move is swallowed, leaving whatever was copied so far.
        /// </summary>
        private void ComputeDlrDetailList()
        {
            ClearAllLists();

            if (DlrDetailList != null)
            {
                try
                {
                    foreach (var item in DlrDetailList)
                    {
                        DetailList.Add(item);
                    }

                    if (SelectedDetail == null && DetailList.Count > 0)
                    {
                        SelectedDetail = DetailList[0];
                    }

                    DlrDetailList.Clear();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Expects AfterLimitChange to have run, because it takes each group's totals from that
        /// group's first row alone.
        /// </summary>
        internal void ComputeSummaryList()
        {
            IEnumerable<IGrouping<GroupKey<string, string>, PLMItem>> grpIter = DetailList.GroupBy(item => new GroupKey<string, string>(item.Position.AcctId, item.Position.SymbolName));
            HashSet<string> keysToKeep = new();

            // Update or Add summary items
            foreach (IGrouping<GroupKey<string, string>, PLMItem> grp in grpIter)
            {
                string key = grp.Key.AcctId + "." + grp.Key.SymbolName;
                keysToKeep.Add(key);

                // Any row of the group would do, since AfterLimitChange gave all of them the same
                // totals.
                PLMItem detailItem = grp.First();
                double positiveValues = detailItem.GrossLong;
                double negativeValues = detailItem.GrossShort;
                double num = detailItem.Net;

                // Existing summary rows are updated in place so the grid keeps its rows and
                // selection. A value rising above its soft limit clears the matching in-limit
                // flag, which is never set back to true here.
                if (_wmToPMDetailDict.TryGetValue(key, out PLMItem existingDetail))
                {
                    if (existingDetail.GrossLong != positiveValues)
                    {
                        existingDetail.GrossLong = positiveValues;
                        if (existingDetail.GrossLong > NorenStores.RiskLimits.SoftLimitGrossLong && existingDetail.IsGrossLongInLimit)
                        {
                            existingDetail.IsGrossLongInLimit = false;
                        }
                    }

                    if (existingDetail.GrossShort != negativeValues)
                    {
                        existingDetail.GrossShort = negativeValues;
                        if (existingDetail.GrossShort > NorenStores.RiskLimits.SoftLimitGrossShort && existingDetail.IsGrossShortInLimit)
                        {
                            existingDetail.IsGrossShortInLimit = false;
                        }
                    }

                    if (existingDetail.Net != num)
                    {
                        existingDetail.Net = num;
                        if (existingDetail.Net > NorenStores.RiskLimits.SoftLimitNetOpenPosition && existingDetail.IsNetInLimit)
                        {
                            existingDetail.IsNetInLimit = false;
                        }
                    }
                }
                else
                {
                    // A new group gets a summary row built on its first detail row's position,
                    // registered in both the dictionary and SummaryList.
                    PLMItem newItem = new(detailItem.Position) { GrossLong = positiveValues, GrossShort = negativeValues, Net = num };
                    _wmToPMDetailDict[key] = newItem;
                    SummaryList.Add(newItem);
                }
            }

            //Remove unused summary items
            List<string> keysToRemove = _wmToPMDetailDict.Keys.Except(keysToKeep).ToList();
            // Groups that no longer have any detail row are dropped from both collections, keeping
            // them in step.
            foreach (string key in keysToRemove)
            {
                PLMItem itemToRemove = _wmToPMDetailDict[key];
                SummaryList.Remove(itemToRemove);
                _wmToPMDetailDict.Remove(key);
            }

            // Non-super users get their previous selection restored; super users only get the
            // first row as a default when nothing is selected.
            if (_isSuperUserType == false)
            {
                RepositionInSummaryGrid();
            }
            else
            {
                if (SelectedSummary == null && SummaryList.Count > 0)
                {
                    SelectedSummary = SummaryList[0];
                }
            }
        }

        /// <summary>
        /// Restores the summary selection by its AcctId.SymbolName key and focuses that row, or
        /// selects and focuses the first row when there is nothing to restore. It then restores the
        /// detail selection from the staged rows.
        /// </summary>
        private void RepositionInSummaryGrid()
        {
            if (_prevAccount != null)
            {
                string oldKey = _prevAccount.Position.AcctId + "." + _prevAccount.Position.SymbolName;
                if (_wmToPMDetailDict.TryGetValue(oldKey, out PLMItem foundItem))
                {
                    SelectedSummary = foundItem;
                    // The list index is turned into a grid row handle because sorting or filtering
                    // can show the row at a different position.
                    int rowHandle = _posLimitMonitor.PosLimitMonitorSummaryGrid.GetRowHandleByListIndex(SummaryList.IndexOf(SelectedSummary));
                    _posLimitMonitor.PosLimitMonitorSummaryTv.FocusedRowHandle = rowHandle;
                }
            }
            else if (SummaryList.Count > 0)
            {
                SelectedSummary = SummaryList[0];
                _posLimitMonitor.PosLimitMonitorSummaryTv.FocusedRowHandle = 0;
            }

            if (_prevDetail != null)
            {
                string key = $"{_prevDetail.Position.ExchSeg}.{_prevDetail.Position.Token}.{_prevDetail.Position.AcctId}.{_prevDetail.Position.Product}";
                if (_prevDetailDict.ContainsKey(key))
                {
                    SelectedDetail = _prevDetailDict[key];
                    int rowHandle = _posLimitMonitor.PosLimitMonitorDetailGrid.GetRowHandleByListIndex(DetailList.IndexOf(SelectedDetail));
                    _posLimitMonitor.PosLimitMonitorDetailTv.FocusedRowHandle = rowHandle;
                }
            }

            // Staged rows are emptied after each restore, so the next refresh starts a new set.
            _prevDetailDict.Clear();
        }

        /// <summary>
        /// Merges one incoming position row into the detail collections after checking its segment,
        /// update time, instrument type and quantities.
        /// </summary>
        public void WsDetailToWmBondDetailMappageInt(OmsProtos.GetPositions item)
        {
            if (item == null)
            {
                return;
            }
            bool doRemoveEntry = false;

            // A custom segment must be among the user's segments, and every non-null child order's
            // segment must be enabled; any other segment must itself be enabled. Rows that fail
            // these checks are dropped.
            if (NorenStores.userData.IsCustomExchSeg(item.ExchSeg))
            {
                if (!NorenStores.userData.UserExchSegs.Contains(item.ExchSeg))
                {
                    return;
                }

                if (item.ChildOrders != null)
                {
                    foreach (OmsProtos.ChildOrders childOrder in item.ChildOrders)
                    {
                        if (childOrder != null)
                        {
                            if (!NorenStores.userData.IsExchSegEnabled(childOrder.ExchSeg))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            else if (!NorenStores.userData.IsExchSegEnabled(item.ExchSeg))
            {
                return;
            }

            // A positive UpdateTime marks the row as a change to apply and advances _updateTime to
            // the highest value seen.
            if (item.UpdateTime > 0)
            {
                doRemoveEntry = true;

                if (_updateTime < item.UpdateTime)
                {
                    _updateTime = item.UpdateTime;
                }
            }

            // Only futures and options rows are kept.
            if (!item.InstrumentName.StartsWith(NorenConstants.InstrumentName.FUTURES.ToString()) && !item.InstrumentName.StartsWith(NorenConstants.InstrumentName.OPTIONS.ToString()))
            {
                return;
            }

            // A row with no day or carried-forward buy or sell quantity is treated as closed, so
            // its existing entry is removed rather than added.
            if (item.DayBuyQty == 0 && item.DaySellQty == 0 && item.CfBuyQty == 0 && item.CfSellQty == 0)
            {
                RemoveItemInSummaryDetails(doRemoveEntry, item);
                return;
            }

            PLMItem t = new(new PositionsItem(item, true, _isFirstGetPositions, false, false, false));

            {
                // Rows are merged only when UpdateTime was positive; the old row for the same key
                // is removed from DetailList and cleaned up before the new one takes its place.
                if (doRemoveEntry)
                {
                    string key = $"{item.ExchSeg}.{item.Token}.{item.AcctId}.{item.Product}";
                    if (_detailDict.TryGetValue(key, out PLMItem prevItem))
                    {
                        DetailList.Remove(prevItem);
                        prevItem.Position.Clean_UP();
                        _detailDict[key] = t;
                    }
                    else
                    {
                        _detailDict.Add(key, t);
                    }

                    // Super users see the row at once. Others have it staged in DlrDetailList,
                    // where an earlier staged row with the same key is removed first so each key
                    // appears once.
                    if (_isSuperUserType)
                    {
                        DetailList.Add(t);
                    }
                    else
                    {
                        DlrDetailList.Add(t);
                        _prevDetailKey = $"{t.Position.ExchSeg}.{t.Position.Token}.{t.Position.AcctId}.{t.Position.Product}";
                        if (_prevDetailDict.ContainsKey(_prevDetailKey))
                        {
                            DlrDetailList.Remove(_prevDetailDict[_prevDetailKey]);
                            _prevDetailDict[_prevDetailKey] = t;
                        }
                        else
                        {
                            _prevDetailDict.Add(_prevDetailKey, t);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes and cleans up the detail row for the item's ExchSeg.Token.AcctId.Product key; it
        /// does nothing when UpdateTime was not positive or the key is unknown.
        /// </summary>
        private void RemoveItemInSummaryDetails(bool doRemoveEntry, OmsProtos.GetPositions item)
        {
            if (!doRemoveEntry)
            {
                return;
            }

            string key = $"{item.ExchSeg}.{item.Token}.{item.AcctId}.{item.Product}";
            if (_detailDict.TryGetValue(key, out PLMItem prevItem))
            {
                DetailList.Remove(prevItem);
                prevItem.Position.Clean_UP();
                _detailDict.Remove(key);
            }
        }

        /// <summary>
        /// Cleans up each detail row's position, then clears the detail and summary lists and their
        /// dictionaries; DlrDetailList and _prevDetailDict are left as they are. Exceptions are
        /// logged instead of thrown.
        /// </summary>
        public void ClearAllLists()
        {
            try
            {
                foreach (var item in DetailList)
                {
                    item.Position.Clean_UP();
                }

                DetailList.Clear();
                SummaryList.Clear();
                _wmToPMDetailDict.Clear();
                _detailDict.Clear();

                _isFirstGetPositions = false;

                // For super users this also forces the next refresh to be a full one, with update
                // time 0 and the segment group checked again.
                if (_isSuperUserType)
                {
                    _prevCrTimeId = string.Empty;
                    _updateTime = 0;
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }

        /// <summary>
        /// Filters the detail grid's account column to the given account; it does nothing when the
        /// column is absent or already holds this value.
        /// </summary>
        public void ChangeFilter(string filterValue)
        {
            DevExpress.Xpf.Grid.GridColumn gc = _posLimitMonitor.PosLimitMonitorDetailGrid.Columns[UFT_StaticValues.COLUMN_SUMMATION_ACCOUNT_ID];
            if (gc == null)
            {
                return;
            }

            if (gc.AutoFilterValue?.ToString() == filterValue)
            {
                return;
            }

            // An empty value uses a begins-with clause and any other value an exact match.
            gc.AutoFilterCriteria = (string.IsNullOrEmpty(filterValue) ? ClauseType.BeginsWith : ClauseType.Equals);
            gc.AutoFilterValue = filterValue;
        }

        /// <summary>
        /// Button handler that runs the same path as the timer.
        /// </summary>
        private void ButtonGetPositions_Click()
        {
            ButtonGetPositions_Ticked();
        }
    }
}
