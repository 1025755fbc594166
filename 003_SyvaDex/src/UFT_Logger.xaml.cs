/*
 * Shows the shared log view model in a DevExpress grid and keeps the grid's source filter, a
 * multi-select log combo and a set of checkboxes in step with a value persisted in the settings
 * store under UFTConstants.LogsFilter. On first load the saved filter string is applied to the
 * grid and read back into combo selections. Changing the combo rebuilds an OR of [Source] equality
 * clauses, applies it and saves it. ClearLogsFilter resets everything and saves an empty filter,
 * and vm.IsFilterSet tracks whether a non-empty filter is in force.
 */
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for UFT_Logger.xaml
    /// </summary>
    public sealed partial class UFT_Logger : UserControl
    {
        /// <summary>
        /// The same instance held in NorenStores.logsViewModel; the constructor also registers this
        /// control with it through SetLogger, so the view model and the grid's DataContext are one
        /// shared object.
        /// </summary>
        private LogsViewModel vm;
        /// <summary>
        /// Once true, later Loaded events return at once; it is set by the first Loaded that runs
        /// while the app is not closing, so the saved filter is restored only once per control.
        /// </summary>
        private bool _isContextMenuOpen = false;
        public UFT_Logger()
        {
            InitializeComponent();
            vm = NorenStores.logsViewModel;
            NorenStores.logsViewModel.SetLogger(this);
            this.DataContext = vm;
        }

        private void UFT_Logger_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isContextMenuOpen) return;
            // While the app is closing nothing is restored and the flag stays false.
            if (NorenStores.AppStatus == NorenConstants.AppStatus.closing) return;

            _isContextMenuOpen = true;
            // Falls back to an empty string when no filter was saved; the string is applied to the
            // grid as it is, before any mapping to combo items.
            string filter = NorenStores.settingsStore.GetValue(UFTConstants.LogsFilter, string.Empty);
            uftDataGrid.FilterString = filter;
            // Combo and flag are reset first, so an empty or whitespace saved filter leaves the
            // control unfiltered with nothing selected.
            vm.IsFilterSet = false;
            cmb_SelectLogs.UnselectAllItems();
            if (string.IsNullOrWhiteSpace(filter)) return;

            vm.IsFilterSet = true;
            // Each log type is tested on its own by substring, so a saved filter such as "[Source]
            // = 'A' OR [Source] = 'B'" reselects every matching item; the selection only mirrors
            // the grid filter already applied above.
            if (filter.Contains(StringConstants.UserLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.UserLog);
            if (filter.Contains(StringConstants.OTSLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.OTSLog);
            if (filter.Contains(StringConstants.InfoLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.InformationLog);
            if (filter.Contains(StringConstants.DebugLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.DebugLog);
            if (filter.Contains(StringConstants.SocketLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.SocketLog);
            if (filter.Contains(StringConstants.WarnLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.WarnLog);
            if (filter.Contains(StringConstants.SystemTradeLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.SystemtradeLog);
            if (filter.Contains(StringConstants.TLLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.TechnicalLog);
            if (filter.Contains(StringConstants.FEDLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.FiidiiLog);
            if (filter.Contains(StringConstants.NSELogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.NseLog);
            if (filter.Contains(StringConstants.MWSELogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.MwseLog);
            if (filter.Contains(StringConstants.ICEXLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.IcexLog);
            if (filter.Contains(StringConstants.PauseLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.PauseLog);
            if (filter.Contains(StringConstants.NYMXLogFilter))
                cmb_SelectLogs.SelectedItems.Add(StringConstants.NymxLog);
        }

        /// <summary>
        /// Forwards to the shared view model with module passed through unchanged.
        /// </summary>
        public void ClearLogs(string module)
        {
            vm.ClearLogs(module);
        }

        public void BestFitColumns()
        {
            tv_Logs.BestFitColumns();
        }

        /// <summary>
        /// Writes a line to the session log, the log this control shows.
        /// </summary>
        public void LogN(string message)
        {
            UFT_Helper.ShowLogMessage(message);
        }

        /// <summary>
        /// Brings the newest log row into view by focusing the grid's last visible row (the
        /// floating log calls it once the log is shown).
        /// </summary>
        public void ScrollToEnd()
        {
            // With 5 visible rows the focused handle becomes 4; with none, lastRow is -1 and focus
            // is left alone.
            int lastRow = uftDataGrid.VisibleRowCount - 1;
            if (lastRow >= 0)
            {
                tv_Logs.FocusedRowHandle = lastRow;
            }
        }

        /// <summary>
        /// A non-empty selectedLog gives one clause for that source after resetting all filters;
        /// otherwise each selected combo item gives a clause, joined by OR, e.g. A and B give
        /// "[Source] = 'A' OR [Source] = 'B'", and no selection gives an empty string. The caller
        /// applies the result.
        /// </summary>
        public string BuildFilterString(string selectedLog)
        {
            List<string> filterParts = new List<string>();

            if (!string.IsNullOrEmpty(selectedLog))
            {
                // Clears combo, checkboxes and grid filter and saves an empty filter before the
                // single-source clause is built.
                ClearLogsFilter();
                filterParts.Add("[Source] = '" + selectedLog + "'");
                // Only the technical log is put back into the combo; other named sources are
                // filtered without a combo item.
                if (selectedLog == StringConstants.TechnicalLog)
                {
                    cmb_SelectLogs.SelectedItems.Add(StringConstants.TechnicalLog);
                }
            }
            else
            {
                foreach (object item in cmb_SelectLogs.SelectedItems)
                {
                    filterParts.Add("[Source] = '" + item?.ToString() + "'");
                }
            }
            return string.Join(" OR ", filterParts);
        }

        /// <summary>
        /// Resets the combo, every listed checkbox and the grid filter, then writes the empty
        /// filter back so the next load restores nothing.
        /// </summary>
        public void ClearLogsFilter()
        {
            cmb_SelectLogs.UnselectAllItems();
            chk_UserLog.IsChecked = false;
            chk_Socket.IsChecked = false;
            chk_infologs.IsChecked = false;
            chk_Marketwatch.IsChecked = false;
            chk_AutoScrollTick.IsChecked = false;
            chk_AutoTrade_ScrollTick.IsChecked = false;
            chk_StatistsLog.IsChecked = false;
            chk_NseMktWatch.IsChecked = false;
            chk_OptionChainTick.IsChecked = false;
            chk_BSETick.IsChecked = false;
            chk_NSETick.IsChecked = false;
            chk_NYMXTick.IsChecked = false;
            chk_MWSETick.IsChecked = false;
            uftDataGrid.FilterString = string.Empty;
            vm.IsFilterSet = false;
            NorenStores.settingsStore.SetValue(UFTConstants.LogsFilter, uftDataGrid.FilterString, string.Empty);
        }

        private void cmb_SelectLogs_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            string filterStr = BuildFilterString(string.Empty);
            uftDataGrid.FilterString = filterStr;
            // An empty result means no log type is selected, so the checkboxes are reset as in
            // ClearLogsFilter.
            if (string.IsNullOrEmpty(uftDataGrid.FilterString))
            {
                vm.IsFilterSet = false;
                chk_UserLog.IsChecked = false;
                chk_Socket.IsChecked = false;
                chk_infologs.IsChecked = false;
                chk_Marketwatch.IsChecked = false;
                chk_AutoScrollTick.IsChecked = false;
                chk_AutoTrade_ScrollTick.IsChecked = false;
                chk_StatistsLog.IsChecked = false;
                chk_NseMktWatch.IsChecked = false;
                chk_OptionChainTick.IsChecked = false;
                chk_BSETick.IsChecked = false;
                chk_NSETick.IsChecked = false;
                chk_NYMXTick.IsChecked = false;
                chk_MWSETick.IsChecked = false;
            }
            else
                vm.IsFilterSet = true;

            // Saved in both branches, so emptying the selection also clears the stored filter.
            NorenStores.settingsStore.SetValue(UFTConstants.LogsFilter, uftDataGrid.FilterString, string.Empty);
        }
    }
}
