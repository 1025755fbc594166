/*
 * Hosts the positions grid in a dock window and passes grid, keyboard and activation events to the
 * shared PositionsViewModel kept in NorenStores. The constructor binds that view model, hands it
 * this window, and captures the type selector's foreground once as a static theme background. Each
 * time the window is invoked it reloads a setting, focuses the type filter and refreshes the view,
 * while becoming active refreshes all items unless bRefreshAll is set. Grid handlers set selection
 * flags before the context menu shows, open order or square-off windows, sort the time column by
 * converted value, and pass filter changes back to the view model.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    ///------------------------------
    /// <summary>
    /// <para> PositionsWindow.xaml </para>
    /// <para> Positions grid window view </para>
    /// </summary>
    /// ------------------------------
    public sealed partial class PositionsWindow : UFT_DockWindow
    {
        /// <summary>
        /// Holds the store's view model as it was at construction. OnInvokeDockWindow and
        /// OnIsActiveChangedCore read NorenStores again instead of using this field.
        /// </summary>
        private PositionsViewModel positionsViewModel;

        /// <summary>
        /// Decoded anew on every read. Nothing is cached.
        /// </summary>
        public static string RoleKey => Securitykeydecoder.b(852, '-');

        /// <summary>
        /// The grid's set-up hook (this window): the view model registers on it the handler that
        /// takes the replies to the grid's positions requests.
        /// </summary>
        public PositionsWindow GridControl_Init => this;

        /// <summary>The handler of the grid's positions replies (PositionsViewModel.PosGridScriptErrors).</summary>
        public OnResponse GridReplyHandler { get; private set; }

        /// <summary>
        /// A later call replaces the earlier handler, and null is stored as given.
        /// </summary>
        public void OnScriptEvent(OnResponse handler)
        {
            GridReplyHandler = handler;
        }

        /// ------------------------------
        /// <summary>
        /// <para> Constructor </para>
        /// </summary>
        /// ------------------------------
        public PositionsWindow()
        {
            InitializeComponent();

            // The window does not own this view model. It is shared through the store, and
            // AssignPositionsWindow gives it a reference back to this window.
            positionsViewModel = NorenStores.positionsViewModel;
            DataContext = positionsViewModel;
            positionsViewModel.AssignPositionsWindow(this);

            //Type Selector related
            typesViewer.OnlyEmptyCustomer();

            // The value is static, so only the first window built sets it. Later windows keep that
            // first foreground.
            if (PositionsViewModel.ThemeBackground == null)
            {
                PositionsViewModel.ThemeBackground = typesViewer.Foreground;
            }

            statusBar.SetHostComponent(this);
        }

        public override void OnInvokeDockWindow(object[] ParamsArray)
        {
            base.OnInvokeDockWindow(ParamsArray);

            //Type Selector related
            string SelType = string.Empty;
            // With no parameters SelType stays empty. If the first element is not a string, the
            // 'as' cast makes it null, and either value goes to SetFilterFocus as is.
            if (ParamsArray != null && ParamsArray.Length > 0)
            {
                SelType = ParamsArray[0] as string;
            }
            // Reloaded on every invoke, with false as the default when the setting is absent.
            positionsViewModel.IsSqrPercQty = NorenStores.settingsStore.GetValue(UFTConstants.BorL, false);
            typesViewer.SetFilterFocus(SelType);
            NorenStores.positionsViewModel?.RefreshView();
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();

            // Runs RefreshAllItems only when the window becomes active, and skips it while bRefreshAll is
            // set.
            if (!IsActive)
                return;

            if (NorenStores.positionsViewModel == null)
                return;

            if (NorenStores.positionsViewModel.bRefreshAll)
                return;

            NorenStores.positionsViewModel.RefreshAllItems();
        }

        /// ------------------------------
        /// <summary>
        /// <para> Dock window close event handler </para>
        /// </summary>
        /// ------------------------------
        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Runs after the base close, so the summary is cleared only once the window has shut.
            positionsViewModel.ClearSummary();
        }

        #region Grid event handlers

        /// ------------------------------
        /// <summary>
        /// <para> Occurs when copy to clipboard event is raised </para>
        /// </summary>
        /// ------------------------------
        private void OnGridCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            positionsViewModel.CopyScrips();
        }

        /// ------------------------------
        /// <summary>
        /// <para> Occurs when context menu opening event is raised </para>
        /// </summary>
        /// ------------------------------
        private void OnGridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu item needs square-off to be allowed and no wrong data selected. Both
            // conditions are checked each time the menu opens.
            positionsViewModel.SquareOffMenuEnabled = positionsViewModel.SquareOffEnabled && !positionsViewModel.IsWrongDataSelected;

            // Resetting both values first keeps a target from an earlier menu from carrying over
            // when the checks below fail.
            positionsViewModel.IsInteropSelected = false;

            positionsViewModel.sqrOffPosItem = null;

            // A single target is set only when the command can run and at most one row is
            // selected. IsInteropSelected is true only when that row's UniqueKey has
            // non-whitespace text.
            if (positionsViewModel.cmdClickSquareOff.MayCommandExecute() && positionsViewModel.SelectedPositionItems.Count <= 1)
            {
                if (positionsViewModel.SelectedPositionItem != null)
                {
                    positionsViewModel.sqrOffPosItem = positionsViewModel.SelectedPositionItem;

                    positionsViewModel.IsInteropSelected = !string.IsNullOrWhiteSpace(positionsViewModel.SelectedPositionItem.UniqueKey);
                }
            }
        }

        private void OnTableViewRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (positionsViewModel.SelectedPositionItem == null)
                return;

            // The order screen opens only for enabled segments, and then only if
            // ValidateBasketRequest(true) returns true.
            if (NorenStores.userData.IsExchSegEnabled(positionsViewModel.SelectedPositionItem.ExchSeg))
            {
                if (!PositionsViewModel.ValidateBasketRequest(true))
                    return;
                UFT_Invoker.InvokeWindow_PositionsView(positionsViewModel.SelectedPositionItem, false, true, false);
            }
        }

        private void OnGridGotFocus(object sender, RoutedEventArgs e)
        {
            // When rows exist but none is selected, focusing the grid selects the first row. This
            // is skipped when the focused row handle holds the value tested below.
            if (positionsViewModel.PositionsList.Count > 0)
            {
                if (positionsViewModel.SelectedPositionItem == null)
                {
                    if (positionsTableView.FocusedRowHandle == -2147483645)
                        return;
                    positionsViewModel.SelectFirstRow();
                }
            }
        }
        #endregion

        #region Searching

        /// ------------------------------
        /// <summary>
        /// <para> Clears filter when data refresh </para>
        /// </summary>
        /// ------------------------------
        internal void ClearFilter()
        {
            // An empty value forces BeginsWith in SetColumnFilter. Clearing FilterString as well
            // removes any other grid filter, not just this column's.
            SetColumnFilter(Securitykeydecoder.b(807, '-'), string.Empty, false);
            positionsGrid.FilterString = string.Empty;
        }

        /// ------------------------------
        /// <summary>
        /// <para> Method to set filter </para>
        /// </summary>
        /// ------------------------------
        internal void SetFilter(string filterText)
        {
            // Uses an exact match unless filterText is null or empty, in which case
            // SetColumnFilter falls back to BeginsWith.
            SetColumnFilter(Securitykeydecoder.b(807, '-'), filterText, true);
        }

        /// ------------------------------
        /// <summary>
        /// <para> Method to set filter for a specific column </para>
        /// </summary>
        /// ------------------------------
        private void SetColumnFilter(string columnName, string filterValue, bool exactMatch)
        {
            // For example, ("ABC", true) gives Equals, ("ABC", false) gives BeginsWith, and ("",
            // true) is changed to BeginsWith below.
            var clauseType = exactMatch ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(filterValue))
                clauseType = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            // The column is looked up by name on each call, so both assignments below need that
            // column to exist in the grid.
            positionsGrid.Columns[columnName].AutoFilterCriteria = clauseType;
            positionsGrid.Columns[columnName].AutoFilterValue = filterValue;
        }
        #endregion

        #region Misc
        private void OnWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain F6 is acted on. Shift+F6 or Ctrl+F6 pass through untouched.
            if (e.Key != Key.F6 || e.KeyboardDevice.Modifiers != ModifierKeys.None)
                return;
            var positionItem = positionsViewModel.SelectedPositionItem;
            //If nothing is selected, the first position is used.
            if (positionItem == null && positionsViewModel.PositionsList.Count > 0)
            {
                positionItem = positionsViewModel.PositionsList[0];
            }
            if (positionItem == null)
            {
                return;
            }

            // The key is marked handled only when a position exists. With an empty list, F6
            // reaches other handlers.
            e.Handled = true;

            NorenStores.uft_GCommands.OpenWindow(UFT_MenuKeys.SquareOffFullMenuKey, new object[] { positionItem });
        }

        private void OnGridCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == NorenConstants.UFT_ColumnKey_TIME)
            {
                // Time cells are compared as converted long values, not as text, so ordering
                // follows the converted time. A null cell passes null to the converter.
                e.Result = Comparer.Default.Compare(UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()), UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
                e.Handled = true;
            }
        }
        #endregion

        #region Filter editor

        private void OnGridFilterChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Errors are logged and not rethrown, so a failing entity filter does not
                // interrupt the grid's own filter change.
                positionsViewModel.ApplyEntityFilter();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
        #endregion
    }
}
