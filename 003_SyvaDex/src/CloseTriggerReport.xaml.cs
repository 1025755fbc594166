/*
 * Code-behind for the close-trigger report. A plain Tab activates the open trigger report panel
 * and focuses its RecView. A mouse press on a row cell of the grid's first visible column flips
 * CheckState on the view model's SelectedItem.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex;

public sealed partial class CloseTriggerReport
{

    private CloseTriggerReportViewModel viewModel;
    public CloseTriggerReport()
    {
        InitializeComponent();
        viewModel = new CloseTriggerReportViewModel();
        DataContext = viewModel;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
        {
            // The null-conditional skips activation when the report window is unset, but the
            // deferred focus call below still runs.
            NorenStores.triggerOrderReportViewModel._triggerOrdReportWin?.dockLayoutManager.DockController.Activate(NorenStores.triggerOrderReportViewModel._openTriggerReport, true);
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => NorenStores.triggerOrderReportViewModel._openTriggerReport.RecView.Focus());
        }
    }

    private void OnGridPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Requires the sender to be a UFT_DataGrid whose View is a TableView; otherwise the cast
        // fails.
        TableViewHitInfo hitInfo = ((TableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as DependencyObject);

        // Presses on headers, empty space or other grid parts fall outside RowCell and change
        // nothing.
        if (hitInfo.HitTest == TableViewHitTest.RowCell)
        {
            // Only presses on a cell of the first visible column toggle the check; the
            // selected item is the one toggled.
            if (hitInfo.Column != null && hitInfo.Column.ActualVisibleIndex == 0 && this.viewModel.SelectedItem != null)
            {
                this.viewModel.SelectedItem.CheckState = !this.viewModel.SelectedItem.CheckState;
            }
        }

    }
}
