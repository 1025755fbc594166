/*
 * Presents the cancelled line items held in the blu store as a grid and turns grid actions into
 * calls on NorenStores.bluActions, uft_GCommands windows or column auto filters. The constructor
 * wires each command to a private On handler, which forwards to a public method. Those methods act
 * either on the single SelectedItem or on the selected rows read from the window's LinesView. The
 * window reference m_win_line has to be set through OnCmdScripAlert before any filter, cancel,
 * done-for-the-day or price-change method runs, because those dereference it without a null check.
 * Three flags record which of three column auto filters is on, so that each filter command can
 * toggle itself and clear another one first. Several further commands are not owned here and are
 * read from the open line book view model on every get.
 */
using static SyvaDex.HiddenStringCalls;
namespace SyvaDex
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Core;
    using DevExpress.Data.Filtering.Helpers;
    using DevExpress.Xpf.Grid;
    using static MilaBex.NorenConstants;
    using SyvaDex.UFT_Stores;

    /// <summary>
    /// View model with no list of its own: LineList reads the store, so this instance only keeps
    /// selection, filter flags, commands and the window it filters.
    /// </summary>
    public sealed class CloseLineBookViewModel : BaseWinViewModel
	{
        /// <summary>
        /// Window whose LinesGrid columns and LinesView selection the filter and bulk methods use;
        /// it is assigned only by OnCmdScripAlert and stays null until then.
        /// </summary>
        public CloseLineBook m_win_line;

        /// <summary>
        /// Builds the empty SelectedItems collection before any reader can see it, then creates
        /// every owned command once; no command gets a can-execute check here, so the handlers
        /// guard themselves against a missing selection.
        /// </summary>
        public CloseLineBookViewModel()
        {
            SelectedItems = new ObservableCollection<LineBookItem>();

            cmdApplyLineOnlyFilter = new RelayCommand(OnApplyLineOnlyFilter);
            cmdApplyLineULFilter = new RelayCommand(OnApplyLineULFilter);
            cmdApplyAlgoLineUnderlineFilter = new RelayCommand(OnApplyAlgoLineUnderlineFilter);
            cmdClearFilter = new RelayCommand(OnClearFilter);

            // RCommand entries take a rulename from IN plus a handler that receives the command
            // parameter, unlike the parameterless RelayCommand handlers above.
            cmdScripAlert = new RCommand<object>(rulename: IN(-184297340), execute: ScripAlert);

            cmdBluSummary = new RelayCommand(OnBluSummary);
            cmdDoneForTheday = new RelayCommand(OnDoneForTheDay);

            cmdViewAlgoLine = new RelayCommand(OnViewAlgoLine);
            cmdOpenStgBook = new RelayCommand(OnOpenStgBook);
            cmdModifyBlu = new RelayCommand(OnModifyBlu);
            cmdCancelBlu = new RelayCommand(OnCancelBlu);
            cmdCancelManualFill = new RelayCommand(OnCancelManualFill);
            cmdLoadManualLineForBakset = new RelayCommand(OnLoadManualLineForBasket);
            cmdModifyLineUnderline = new RelayCommand(OnModifyLineUnderline);
            cmdModifySubLine = new RelayCommand(OnModifySubLine);

            cmdViewOnlyUndOrd = new RelayCommand(OnViewOnlyUndOrd);

            cmdBluHistory = new RelayCommand(OnBluHistory);
            cmdAggregatedBluFills = new RelayCommand(OnAggregatedBluFills);
            cmdMultiModifyPriceBluFromLB = new RCommand<object>(rulename: IN(-184406392), execute: MultiModifyPriceBlu);
            cmdManualFillUpLoad = new RCommand<object>(rulename: IN(-184381928), execute: ManualFillUpLoad);
            cmdVWAPStatistics = new RCommand<object>(rulename: IN(-184393624), execute: VwapStatistics);
        }

        /// <summary>
        /// Returns the store's own collection on each get, so rows added or removed in
        /// bluStore.CancelledLineItems reach the grid with no change notice from this class.
        /// </summary>
        public ObservableCollectionCore<LineBookItem> LineList
        {
            get { return NorenStores.bluStore.CancelledLineItems; }
        }

        LineBookItem selectedItem;
        /// <summary>
        /// Current single row; most single-item actions return early or show a message when it is
        /// null.
        /// </summary>
        public LineBookItem SelectedItem
        {
            get => selectedItem;
            set
            {
                // object.Equals calls the old item's Equals, so assigning an item that compares
                // equal but is a different instance keeps the old reference and raises no change.
                if (object.Equals(selectedItem, value))
                    return;

                selectedItem = value;
                RaisePropertyChanged(IN(-184318089));
            }
        }

        /// <summary>
        /// True while ApplyLineOnlyFilter's fixed Equals filter is on its column; ResetFilters and
        /// the Apply methods are the only writers in this class.
        /// </summary>
        bool bIsLineFilterSet;
        public bool IsLineFilterSet
        {
            get => bIsLineFilterSet;
            set
            {
                if (bIsLineFilterSet == value)
                    return;

                bIsLineFilterSet = value;
                RaisePropertyChanged(IN(-184380697));
            }
        }

        /// <summary>
        /// True while two columns are filtered to the UIBasketOrdId and LineOrdId of the row that
        /// was selected when the filter was applied.
        /// </summary>
        bool bIsLineUnderlineFilterSet;
        public bool IsLineUnderlineFilterSet
        {
            get => bIsLineUnderlineFilterSet;
            set
            {
                if (bIsLineUnderlineFilterSet == value)
                    return;

                bIsLineUnderlineFilterSet = value;
                RaisePropertyChanged(IN(-184380787));
            }
        }

        /// <summary>
        /// True while one column carries a DoesNotEqual filter against a fixed value.
        /// </summary>
        bool bIsAlgLineUnderlinefilterSet;
        public bool IsAlgLineUnderlinefilterSet
        {
            get => bIsAlgLineUnderlinefilterSet;
            set
            {
                if (bIsAlgLineUnderlinefilterSet == value)
                    return;

                bIsAlgLineUnderlinefilterSet = value;
                RaisePropertyChanged(IN(-184380758));
            }
        }

        /// <summary>
        /// Collection handed as-is to ShowSummary by BluSummary; unlike the grid selection, it is
        /// not read from LinesView.
        /// </summary>
        ObservableCollection<LineBookItem> selectedItems;
        public ObservableCollection<LineBookItem> SelectedItems
        {
            get => selectedItems;
            set
            {
                if (object.Equals(selectedItems, value))
                    return;

                selectedItems = value;
                RaisePropertyChanged(IN(-184318282));
            }
        }

        /// <summary>
        /// Each command property below follows one pattern: the setter raises its change notice
        /// only when a different instance is assigned, and the constructor assigns each one once.
        /// </summary>
        RelayCommand m_cmdModifyLineUnderline;
        public RelayCommand cmdModifyLineUnderline
        {
            get => m_cmdModifyLineUnderline;
            set
            {
                if (object.Equals(m_cmdModifyLineUnderline, value))
                    return;

                m_cmdModifyLineUnderline = value;
                RaisePropertyChanged(IN(-184380852));
            }
        }

        ICommand m_cmdModifySubLine;
        public ICommand cmdModifySubLine
        {
            get => m_cmdModifySubLine;
            set
            {
                if (object.Equals(m_cmdModifySubLine, value))
                    return;

                m_cmdModifySubLine = value;
                RaisePropertyChanged(IN(-184398405));
            }
        }

        RelayCommand m_cmdApplyLineOnlyFilter;
        public RelayCommand cmdApplyLineOnlyFilter
        {
            get => m_cmdApplyLineOnlyFilter;
            set
            {
                if (object.Equals(m_cmdApplyLineOnlyFilter, value))
                    return;

                m_cmdApplyLineOnlyFilter = value;
                RaisePropertyChanged(IN(-184380821));
            }
        }

        RelayCommand m_cmdApplyLineULFilter;
        public RelayCommand cmdApplyLineULFilter
        {
            get => m_cmdApplyLineULFilter;
            set
            {
                if (object.Equals(m_cmdApplyLineULFilter, value))
                    return;

                m_cmdApplyLineULFilter = value;
                RaisePropertyChanged(IN(-184380810));
            }
        }

        RelayCommand m_cmdApplyAlgoLineUnderlineFilter;
        public RelayCommand cmdApplyAlgoLineUnderlineFilter
        {
            get => m_cmdApplyAlgoLineUnderlineFilter;
            set
            {
                if (object.Equals(m_cmdApplyAlgoLineUnderlineFilter, value))
                    return;

                m_cmdApplyAlgoLineUnderlineFilter = value;
                RaisePropertyChanged(IN(-184380909));
            }
        }

        RelayCommand m_cmdLoadManualLineForBakset;
        public RelayCommand cmdLoadManualLineForBakset
        {
            get => m_cmdLoadManualLineForBakset;
            set
            {
                if (object.Equals(m_cmdLoadManualLineForBakset, value))
                    return;

                m_cmdLoadManualLineForBakset = value;
                RaisePropertyChanged(IN(-184398479));
            }
        }

        RelayCommand m_cmdClearFilter;
        public RelayCommand cmdClearFilter
        {
            get => m_cmdClearFilter;
            set
            {
                if (object.Equals(m_cmdClearFilter, value))
                    return;

                m_cmdClearFilter = value;
                RaisePropertyChanged(IN(-184304608));
            }
        }

        RelayCommand m_cmdBluSummary;
        public RelayCommand cmdBluSummary
        {
            get => m_cmdBluSummary;
            set
            {
                if (object.Equals(m_cmdBluSummary, value))
                    return;

                m_cmdBluSummary = value;
                RaisePropertyChanged(IN(-184406187));
            }
        }

        RCommand<object> m_cmdScripAlert;
        public RCommand<object> cmdScripAlert
        {
            get => m_cmdScripAlert;
            set
            {
                if (object.Equals(m_cmdScripAlert, value))
                    return;

                m_cmdScripAlert = value;
                RaisePropertyChanged(IN(-184295648));
            }
        }

        RelayCommand m_cmdDoneForTheday;
        public RelayCommand cmdDoneForTheday
        {
            get => m_cmdDoneForTheday;
            set
            {
                if (object.Equals(m_cmdDoneForTheday, value))
                    return;

                m_cmdDoneForTheday = value;
                RaisePropertyChanged(IN(-184382379));
            }
        }

        RelayCommand m_cmdModifyBlu;
        public RelayCommand cmdModifyBlu
        {
            get => m_cmdModifyBlu;
            set
            {
                if (object.Equals(m_cmdModifyBlu, value))
                    return;

                m_cmdModifyBlu = value;
                RaisePropertyChanged(IN(-184413643));
            }
        }

        RelayCommand m_cmdViewAlgoLine;
        public RelayCommand cmdViewAlgoLine
        {
            get => m_cmdViewAlgoLine;
            set
            {
                if (object.Equals(m_cmdViewAlgoLine, value))
                    return;

                m_cmdViewAlgoLine = value;
                RaisePropertyChanged(IN(-184397111));
            }
        }

        RelayCommand m_cmdOpenStgBook;
        public RelayCommand cmdOpenStgBook
        {
            get => m_cmdOpenStgBook;
            set
            {
                if (object.Equals(m_cmdOpenStgBook, value))
                    return;

                m_cmdOpenStgBook = value;
                RaisePropertyChanged(IN(-184380471));
            }
        }

        RelayCommand m_cmdCancelBlu;
        public RelayCommand cmdCancelBlu
        {
            get => m_cmdCancelBlu;
            set
            {
                if (object.Equals(m_cmdCancelBlu, value))
                    return;

                m_cmdCancelBlu = value;
                RaisePropertyChanged(IN(-184413664));
            }
        }

        RelayCommand m_cmdBluHistory;
        public RelayCommand cmdBluHistory
        {
            get => m_cmdBluHistory;
            set
            {
                if (object.Equals(m_cmdBluHistory, value))
                    return;

                m_cmdBluHistory = value;
                RaisePropertyChanged(IN(-184381896));
            }
        }

        RelayCommand m_cmdAggregatedBluFills;
        public RelayCommand cmdAggregatedBluFills
        {
            get => m_cmdAggregatedBluFills;
            set
            {
                if (object.Equals(m_cmdAggregatedBluFills, value))
                    return;

                m_cmdAggregatedBluFills = value;
                RaisePropertyChanged(IN(-184381965));
            }
        }

        RelayCommand m_cmdCancelManualFill;
        public RelayCommand cmdCancelManualFill
        {
            get => m_cmdCancelManualFill;
            set
            {
                if (object.Equals(m_cmdCancelManualFill, value))
                    return;

                m_cmdCancelManualFill = value;
                RaisePropertyChanged(IN(-184380452));
            }
        }

        RCommand<object> m_cmdManualFillUpLoad;
        public RCommand<object> cmdManualFillUpLoad
        {
            get => m_cmdManualFillUpLoad;
            set
            {
                if (object.Equals(m_cmdManualFillUpLoad, value))
                    return;

                m_cmdManualFillUpLoad = value;
                RaisePropertyChanged(IN(-184381463));
            }
        }

        RCommand<object> m_cmdVWAPStatistics;
        public RCommand<object> cmdVWAPStatistics
        {
            get => m_cmdVWAPStatistics;
            set
            {
                if (object.Equals(m_cmdVWAPStatistics, value))
                    return;

                m_cmdVWAPStatistics = value;
                RaisePropertyChanged(IN(-184381453));
            }
        }


        /// <summary>
        /// These getters read the open line book view model's commands on every access; if that
        /// view model is not set, the null-conditional makes them return null rather than throw.
        /// </summary>
        public RelayCommand cmdUserCustomize
        {
            get { return NorenStores.openLineBookViewModel?.cmdUserCustomize; }
        }

        public RCommand<object> cmdAcceptRejectFixBasketForSelf
        {
            get { return NorenStores.openLineBookViewModel?.cmdAcceptRejectFixBasketForSelf; }
        }

        public RCommand<object> cmdModifyPendingFixWO
        {
            get { return NorenStores.openLineBookViewModel?.cmdModifyPendingFixWO; }
        }

        public RCommand<object> cmdCancelPendingFixWO
        {
            get { return NorenStores.openLineBookViewModel?.cmdCancelPendingFixWO; }
        }

        public RelayCommand cmdAcceptRejectFixAlgoBasketForSelf
        {
            get { return NorenStores.openLineBookViewModel?.cmdAcceptRejectFixAlgoBasketForSelf; }
        }

        public RelayCommand cmdModifyPendingFixAlgo
        {
            get { return NorenStores.openLineBookViewModel?.cmdModifyPendingFixAlgo; }
        }

        public RelayCommand cmdCancelPendingFixAlgo
        {
            get { return NorenStores.openLineBookViewModel?.cmdCancelPendingFixAlgo; }
        }

        RelayCommand m_cmdViewOnlyUndOrd;
        public RelayCommand cmdViewOnlyUndOrd
        {
            get => m_cmdViewOnlyUndOrd;
            set
            {
                if (object.Equals(m_cmdViewOnlyUndOrd, value))
                    return;

                m_cmdViewOnlyUndOrd = value;
                RaisePropertyChanged(IN(-184380442));
            }
        }

        RCommand<object> m_cmdMultiModifyPriceBluFromLB;
        public RCommand<object> cmdMultiModifyPriceBluFromLB
        {
            get => m_cmdMultiModifyPriceBluFromLB;
            set
            {
                if (object.Equals(m_cmdMultiModifyPriceBluFromLB, value))
                    return;

                m_cmdMultiModifyPriceBluFromLB = value;
                RaisePropertyChanged(IN(-184380530));
            }
        }

        /// <summary>
        /// Checks bIsUnderTan before bIsUnderTea, so an item with both flags takes the algo
        /// strategy path; an item with neither flag, a null selection or a declined confirmation
        /// changes nothing.
        /// </summary>
        void ToggleTanLine()
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem.bIsUnderTan)
            {
                if (!UFT_Helper.UserConfirmation(IN(-184297232)))
                    return;

                NorenStores.bluActions.AddOrUpdateLinesToAlgoStg(SelectedItem);
            }
            else if (SelectedItem.bIsUnderTea)
            {
                if (!UFT_Helper.UserConfirmation(IN(-184380509)))
                    return;

                // Unlike OpenStgBook, which calls AddOrUpdateLineToStgFromAlgoLane, this branch
                // calls AddOrUpdateLinesToStaging with true as its second argument.
                NorenStores.bluActions.AddOrUpdateLinesToStaging(SelectedItem, true);
            }
        }

        /// <summary>
        /// Only place that sets m_win_line; the filter, cancel and price-change methods need it set
        /// first.
        /// </summary>
        public void OnCmdScripAlert(CloseLineBook win)
        {
            m_win_line = win;
        }

        /// <summary>
        /// ModifyLine is called with true here, whereas ModifySubLine calls it with its default
        /// second argument.
        /// </summary>
        public void ModifyLineUnderline()
        {
            NorenStores.bluActions.ModifyLine(SelectedItem, true);
        }

        public void ModifySubLine()
        {
            NorenStores.bluActions.ModifyLine(SelectedItem);
        }

        public void RefreshVwap()
        {
            NorenStores.bluActions.Refresh_Vwap(SelectedItem);
        }

        /// <summary>
        /// Toggle: from off, a reset runs and then an Equals filter with a fixed value is set; from
        /// on, the reset clears it when it is on alone and the else branch clears the value again
        /// so it ends up empty either way.
        /// </summary>
        public void ApplyLineOnlyFilter()
        {
            // ResetFilters drops IsLineFilterSet when it is on alone, so the flag is read before
            // the call and the check below uses that earlier value to toggle.
            bool bWasLineFilterSet = IsLineFilterSet;
            ResetFilters();

            // Criteria is set only when turning on; turning off clears just the value and leaves
            // the Equals criteria on the column.
            if (!bWasLineFilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184349397)]).AutoFilterCriteria = ClauseType.Equals;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184349397)]).AutoFilterValue = IN(-184380490);
                IsLineFilterSet = true;
            }
            else
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184349397)]).AutoFilterValue = string.Empty;
                IsLineFilterSet = false;
            }
        }

        /// <summary>
        /// The else-if chain clears at most one filter per call, and only its AutoFilterValue. For
        /// example, if the line and algo flags are both true, only the line filter is cleared. If
        /// the line and underline flags are both true, neither of the first two branches matches,
        /// and the third runs only when the algo flag is set.
        /// </summary>
        public void ResetFilters()
        {
            if (IsLineFilterSet && !IsLineUnderlineFilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184349397)]).AutoFilterValue = string.Empty;
                IsLineFilterSet = false;
            }
            else if (IsLineUnderlineFilterSet && !IsLineFilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184322402)]).AutoFilterValue = string.Empty;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184335799)]).AutoFilterValue = string.Empty;
                IsLineUnderlineFilterSet = false;
            }
            else if (IsAlgLineUnderlinefilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184351408)]).AutoFilterValue = string.Empty;
                IsAlgLineUnderlinefilterSet = false;
            }
        }

        /// <summary>
        /// A null selection returns before ResetFilters, so any filter already applied stays in
        /// place.
        /// </summary>
        public void ApplyLineUnderlineFilter()
        {
            if (SelectedItem == null)
                return;

            bool bWasLineUnderlineFilterSet = IsLineUnderlineFilterSet;
            ResetFilters();

            // Both columns must match, so only rows sharing the selected item's UIBasketOrdId and
            // its LineOrdId remain visible.
            if (!bWasLineUnderlineFilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184322402)]).AutoFilterCriteria = ClauseType.Equals;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184322402)]).AutoFilterValue = SelectedItem.UIBasketOrdId;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184335799)]).AutoFilterCriteria = ClauseType.Equals;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184335799)]).AutoFilterValue = SelectedItem.LineOrdId;
                IsLineUnderlineFilterSet = true;
            }
            else
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184322402)]).AutoFilterValue = string.Empty;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184335799)]).AutoFilterValue = string.Empty;
                IsLineUnderlineFilterSet = false;
            }
        }

        /// <summary>
        /// Needs no selection; DoesNotEqual hides the rows whose column equals the fixed value and
        /// keeps all others.
        /// </summary>
        public void ApplyAlgoLineUnderlineFilter()
        {
            bool bWasAlgLineUnderlinefilterSet = IsAlgLineUnderlinefilterSet;
            ResetFilters();

            if (!bWasAlgLineUnderlinefilterSet)
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184351408)]).AutoFilterCriteria = ClauseType.DoesNotEqual;
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184351408)]).AutoFilterValue = IN(-184418227);
                IsAlgLineUnderlinefilterSet = true;
            }
            else
            {
                ((ColumnBase)m_win_line.LinesGrid.Columns[IN(-184351408)]).AutoFilterValue = string.Empty;
                IsAlgLineUnderlinefilterSet = false;
            }
        }

        /// <summary>
        /// Calls the view's clear-filters click handler directly with null sender and args; the
        /// three flags are left as they were, so a flag still true makes the next matching Apply
        /// call take its switch-off branch.
        /// </summary>
        public void ClearFilter()
        {
            m_win_line.LinesView?.ClearFiltersBtnClick(null, null);
        }

        /// <summary>
        /// Summary input is the SelectedItems collection, not the LinesView selection the cancel
        /// methods read.
        /// </summary>
        public void BluSummary()
        {
            NorenStores.bluActions.ShowSummary(SelectedItems);
        }

        /// <summary>
        /// Opens a window by IN name with the selected item as its only argument; the command
        /// parameter is not passed on.
        /// </summary>
        public void ScripAlert(object parameter)
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(IN(-184289472), new object[] { SelectedItem });
        }

        /// <summary>
        /// Sends the raw GridRowInfo selection with true; CancelBlu sends the same kind of list
        /// with false.
        /// </summary>
        public void DoneForTheDay()
        {
            NorenStores.bluActions.CancelBasketsFromLines(m_win_line.LinesView.GetSelectedRows(), true);
        }

        /// <summary>
        /// Acts only on items flagged bIsUnderTea, after the same confirmation text ToggleTanLine
        /// uses for that case; any other item is left alone.
        /// </summary>
        void OpenStgBook()
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem.bIsUnderTea)
            {
                if (!UFT_Helper.UserConfirmation(IN(-184380509)))
                    return;

                NorenStores.bluActions.AddOrUpdateLineToStgFromAlgoLane(SelectedItem);
            }
        }

        /// <summary>
        /// Passes false as the second argument to ModifyBlu, with SelectedItem forwarded as it is.
        /// </summary>
        public void ModifyBlu()
        {
            NorenStores.bluActions.ModifyBlu(SelectedItem, false);
        }

        public void CancelBlu()
        {
            NorenStores.bluActions.CancelLines(m_win_line.LinesView.GetSelectedRows(), false);
        }

        /// <summary>
        /// The command handler always calls this with true.
        /// </summary>
        public void LoadManualLineForBasket(bool x)
        {
            NorenStores.bluActions.LoadManualLine(SelectedItem, x);
        }

        /// <summary>
        /// Sorts the selected rows into a line list and a sub line list, asks once for
        /// confirmation, then cancels the sub lines and afterwards the lines, each on a thread pool
        /// task. It is async void, so callers cannot await it, and an exception after the first
        /// await is not returned to them. sWarning is shared by every row and by the validators
        /// through ref, so it ends holding the last message written.
        /// </summary>
        public async void CancelManualFill()
        {
            List<LineBookItem> selectedLineOnlylst = new List<LineBookItem>();
            List<LineBookItem> selectedSubLinelst = new List<LineBookItem>();

            IList<GridRowInfo> rows = m_win_line.LinesView.GetSelectedRows();
            string sWarning = string.Empty;
            string sMsg = string.Empty;

            // A null or empty selection shows an error box and cancels nothing.
            if (rows == null || rows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), IN(-184407290), IconType.Error);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (GridRowInfo row in rows)
            {
                LineBookItem lineBookInfo = row.Row as LineBookItem;

                if (lineBookInfo == null)
                    continue;

                // Rows whose BasketLogic equals any of these three values never reach either list,
                // whoever owns them.
                if (lineBookInfo.BasketLogic == IN(-184318515) || lineBookInfo.BasketLogic == IN(-184318596) || lineBookInfo.BasketLogic == IN(-184318710))
                {
                    // With one row the text is kept for the closing error box; with several rows
                    // each such row is logged instead.
                    if (rows.Count == 1)
                    {
                        sWarning = IN(-184407235);
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage(IN(-184407852), IN(-184318622), LogMsgType.Error);
                    }
                }
                else if (lineBookInfo.LineOwnUserId == NorenStores.userData.LoggedInUser)
                {
                    // A null or empty SubLineOrdId marks the row as a line and sends it to
                    // CanEditLine; any other value sends it to the sub line check.
                    if (string.IsNullOrEmpty(lineBookInfo.SubLineOrdId))
                    {
                        // A failed check adds nothing, and the validator may have written its
                        // reason into sWarning.
                        if (DataValidator.CanEditLine(lineBookInfo, ref sWarning, false))
                        {
                            selectedLineOnlylst.Add(lineBookInfo);
                        }
                    }
                    else if (DataValidator.CanEditSubLine(lineBookInfo, ref sWarning, false, false))
                    {
                        selectedSubLinelst.Add(lineBookInfo);
                    }
                }
                else
                {
                    // Rows owned by another user are logged, and the text also overwrites
                    // sWarning, so a single such row shows it again in the closing box.
                    sWarning = IN(-184382160) + lineBookInfo.LineOwnUserId + IN(-184380710);
                    UFT_Helper.ShowLogMessage(sWarning, IN(-184318622), LogMsgType.Error);
                }
            }

            // If no row qualified, one row shows the last sWarning, which stays empty when that
            // row was not a LineBookItem, and several rows show a generic message.
            if (selectedLineOnlylst.Count == 0 && selectedSubLinelst.Count == 0)
            {
                if (rows.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), sWarning, IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), IN(-184407566), IconType.Error);
                }
                return;
            }

            // A single-item list gets a named prompt, preferring the line list whenever it has any
            // entry. For example, with no lines and one sub line the prompt names its
            // SubLineOrdId, while two lines and two sub lines get the generic text.
            if (selectedLineOnlylst.Count == 1 || selectedSubLinelst.Count == 1)
            {
                sMsg = selectedLineOnlylst.Count >= 1
                    ? IN(-184407687) + selectedLineOnlylst[0].LineOrdId + IN(-184305033)
                    : IN(-184407730) + selectedSubLinelst[0].SubLineOrdId + IN(-184305033);
            }
            else
            {
                sMsg = IN(-184407779);
            }

            // Work goes ahead only when the box returns 1; any other result leaves both lists
            // uncancelled.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319943), sMsg, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
            {
                return;
            }

            // Awaiting this task before starting the next makes every sub line cancel call finish
            // before any line cancel starts; an empty list makes the task do nothing.
            Task task = Task.Run(() =>
            {
                if (selectedSubLinelst != null && selectedSubLinelst.Count >= 1)
                {
                    NorenStores.bluActions.CancelSubLinesLineByLine(selectedSubLinelst);
                }
            });

            await task;


            Task task1 = Task.Run(() =>
            {
                if (selectedLineOnlylst != null && selectedLineOnlylst.Count >= 1)
                {
                    NorenStores.bluActions.CancelLinesLineByLine(selectedLineOnlylst);
                }
            });

            await task1;
        }

        /// <summary>
        /// Cancels only sub lines. A row qualifies when SubLineOrdId is not null, CanEditSubLine
        /// passes and the logged-in user owns it. The cancel call runs on the calling thread, not a
        /// task.
        /// </summary>
        public void CancelSubLines()
        {
            List<LineBookItem> selectedSubLinelst = new List<LineBookItem>();

            IList<GridRowInfo> rows = m_win_line.LinesView.GetSelectedRows();
            string sMsg = string.Empty;
            string sWarning = string.Empty;

            if (rows == null || rows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), IN(-184397010), IconType.Error);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateSubLineWindow == null)
            {
                NorenStores.NorenWindows.bluCreateSubLineWindow = new BluCreateSubLineWindow();
            }

           
            foreach (GridRowInfo row in rows)
            {
                LineBookItem lineBookInfo = row.Row as LineBookItem;

                if (lineBookInfo != null)
                {
                    // Only null is excluded here, so an empty SubLineOrdId still goes to
                    // CanEditSubLine, while CancelManualFill would treat that row as a line.
                    if (lineBookInfo.SubLineOrdId != null)
                    {
                        if (DataValidator.CanEditSubLine(lineBookInfo, ref sWarning, false, false))
                        {
                            // Ownership is checked after the validator, so a row failing
                            // validation keeps the validator's text in sWarning rather than the
                            // owner message.
                            if (lineBookInfo.LineOwnUserId == NorenStores.userData.LoggedInUser)
                            {
                                selectedSubLinelst.Add(lineBookInfo);
                            }
                            else
                            {
                                // The row is skipped, and this text is what a single-row selection
                                // shows if nothing qualifies.
                                sWarning = IN(-184382160) + lineBookInfo.LineOwnUserId + IN(-184380710);
                            }
                        }
                    }
                }
            }

            if (selectedSubLinelst.Count == 0)
            {
                if (rows.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), sWarning, IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), IN(-184397608), IconType.Error);
                }
                return;
            }

            // Exactly one sub line is named in the prompt; two or more get a generic prompt.
            if (selectedSubLinelst.Count == 1)
            {
                sMsg = IN(-184397653) + selectedSubLinelst[0].SubLineOrdId + IN(-184305033);
            }
            else
            {
                sMsg = IN(-184397758);
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319943), sMsg, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
            {
                return;
            }

            // Runs only after the dialog returned 1.
            NorenStores.bluActions.CancelSubLinesLineByLine(selectedSubLinelst);
        }

        /// <summary>
        /// Cancels just the SelectedItem line. A different owner gets an info log naming basket,
        /// line and owner, with no dialog. Otherwise the user confirms, the single-item list is
        /// cancelled, and an information box naming LineOrdId follows once the call returns.
        /// </summary>
        public void CancelSelectedLine()
        {
            if (SelectedItem == null)
                return;

            if (NorenStores.NorenWindows.bluCreateLine == null)
            {
                NorenStores.NorenWindows.bluCreateLine = new BluCreateLine();
            }

            if (SelectedItem.LineOwnUserId != NorenStores.userData.LoggedInUser)
            {
                UFT_Helper.ShowLogMessage(IN(-184408012) + SelectedItem.BasketOrdId + IN(-184318481) + SelectedItem.LineOrdId + IN(-184407616) + SelectedItem.LineOwnUserId, string.Empty, LogMsgType.Info);
                return;
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319943), IN(-184380606) + SelectedItem.LineOrdId + IN(-184305033), MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
            {
                return;
            }

            NorenStores.bluActions.CancelLinesLineByLine(new List<LineBookItem>() { SelectedItem });

            UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184416584), IN(-184380570) + SelectedItem.LineOrdId, IconType.Information);
        }

        /// <summary>
        /// Unlike the other single-item openers, a null selection here shows an information box
        /// with no owner window instead of returning silently.
        /// </summary>
        public void ViewOnlyUndOrd()
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(null, IN(-184380642), IN(-184380636), IconType.Information);
                return;
            }

            // The window is chosen by an IN name and receives the selected item as its only
            // argument.
            NorenStores.uft_GCommands.OpenWindow(IN(-184381222), new object[] { SelectedItem });
        }

        /// <summary>
        /// Opens a window by IN name with the selected item; a null selection does nothing.
        /// </summary>
        public void BluHistory()
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(IN(-184382047), new object[] { SelectedItem });
        }

        /// <summary>
        /// Resolves the selected row's basket through GetBluBkLines by BasketOrdId; when no basket
        /// is found, the message built from BktOwnUserId is both logged and shown as an error box.
        /// </summary>
        public void AggregatedBluFills()
        {
            if (SelectedItem == null)
                return;

            BluBookItem blu = NorenStores.bluStore.GetBluBkLines(SelectedItem.BasketOrdId);

            if (blu != null)
                NorenStores.bluActions.AnalyseAggregatedFills(blu);
            else
            {
                string sMsg2 = IN(-184381197) + SelectedItem.BktOwnUserId;

                UFT_Helper.ShowLogMessage(sMsg2, string.Empty, LogMsgType.Info);

                UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), sMsg2, IconType.Error);
            }
        }

        /// <summary>
        /// Builds a basket list from the selected rows and sends it to ModifyBluPrice with true.
        /// Rows whose basket lookup fails are logged and left out, so the call still happens with a
        /// list that may be shorter or even empty. Each row adds its own entry, so two rows sharing
        /// a BasketOrdId add two entries.
        /// </summary>
        public void MultiModifyPriceBlu(object parameter)
        {
            ObservableCollection<BluBookItem> ordblks = new ObservableCollection<BluBookItem>();
            IList<GridRowInfo> rows = m_win_line.LinesView.GetSelectedRows();

            BluBookItem blu = null;

            if (rows == null || rows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, IN(-184319985), IN(-184381363), IconType.Error);
                return;
            }

            for (int i = 0; i < rows.Count; i++)
            {
                LineBookItem lineBookInfo = rows[i].Row as LineBookItem;

                if (lineBookInfo != null)
                {
                    blu = NorenStores.bluStore.GetBluBkLines(lineBookInfo.BasketOrdId);

                    if (blu == null)
                    {
                        string sMsg2 = IN(-184381318) + lineBookInfo.BasketOrdId + IN(-184381435) + SelectedItem.BktOwnUserId;

                        UFT_Helper.ShowLogMessage(sMsg2, string.Empty, LogMsgType.Info);
                    }
                    else
                    {
                        ordblks.Add(blu);
                    }
                }
            }

            NorenStores.bluActions.ModifyBluPrice(ordblks, true);
        }

        /// <summary>
        /// A selection matching any of these conditions stops the upload. No selection, or one
        /// matching none of them, lets UploadMcxOrders run, since the call takes no argument and
        /// the selection only gates it. For example, an item whose BasketLogic matches the last
        /// value but whose NOE differs still lets the upload run.
        /// </summary>
        public void ManualFillUpLoad(object parameter)
        {
            if (SelectedItem != null)
            {
                if(SelectedItem.bAllowAlgoOperation || SelectedItem.BasketLogic == IN(-184318710) || SelectedItem.BasketLogic == IN(-184318596) || SelectedItem.BasketLogic == IN(-184318515) || (SelectedItem.BasketLogic == IN(-184317505) && SelectedItem.NOE == IN(-184395249)))
                {
                    return;
                }
            }
            NorenStores.bluActions.UploadMcxOrders();
        }

        /// <summary>
        /// Opens a window by IN name with the selected item; a null selection does nothing.
        /// </summary>
        public void VwapStatistics(object parameter)
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(IN(-184382132), new object[] { SelectedItem });
        }

        /// <summary>
        /// The On handlers are the parameterless targets given to the RelayCommand instances in the
        /// constructor, each forwarding to one method above.
        /// </summary>
        void OnApplyLineOnlyFilter()
        {
            ApplyLineOnlyFilter();
        }
        void OnApplyLineULFilter()
        {
            ApplyLineUnderlineFilter();
        }
        void OnApplyAlgoLineUnderlineFilter()
        {
            ApplyAlgoLineUnderlineFilter();
        }
        void OnClearFilter()
        {
            ClearFilter();
        }
        void OnBluSummary()
        {
            BluSummary();
        }
        void OnDoneForTheDay()
        {
            DoneForTheDay();
        }
        /// <summary>
        /// The view-algo-line command runs ToggleTanLine.
        /// </summary>
        void OnViewAlgoLine()
        {
            ToggleTanLine();
        }
        void OnOpenStgBook()
        {
            OpenStgBook();
        }
        void OnModifyBlu()
        {
            ModifyBlu();
        }
        void OnCancelBlu()
        {
            CancelBlu();
        }
        /// <summary>
        /// CancelManualFill is async void, so this handler returns once it reaches its first await
        /// and does not wait for the cancel tasks.
        /// </summary>
        void OnCancelManualFill()
        {
            CancelManualFill();
        }
        /// <summary>
        /// The command always calls LoadManualLineForBasket with true, so the false path is reached
        /// only through a direct call.
        /// </summary>
        void OnLoadManualLineForBasket()
        {
            LoadManualLineForBasket(true);
        }
        void OnModifyLineUnderline()
        {
            ModifyLineUnderline();
        }
        void OnModifySubLine()
        {
            ModifySubLine();
        }
        void OnViewOnlyUndOrd()
        {
            ViewOnlyUndOrd();
        }
        void OnBluHistory()
        {
            BluHistory();
        }
        void OnAggregatedBluFills()
        {
            AggregatedBluFills();
        }
    }
}
