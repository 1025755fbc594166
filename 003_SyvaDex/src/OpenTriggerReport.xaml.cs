/*
 * Hosts the open trigger report panel, with its own OpenTriggerReportViewModel as DataContext. A
 * plain Tab activates the close trigger report panel held in NorenStores and focuses its grid
 * after a 200 delay. A mouse press on the row indicator area of the first visible column toggles
 * the selected row's CheckState.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows.Input;
using Keyboard = System.Windows.Input.Keyboard;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OpenTriggerReport.xaml
    /// </summary>
    public partial class OpenTriggerReport : UFT_DocumentPanel
    {
        OpenTriggerReportViewModel vm;
        public OpenTriggerReport()
        {
            InitializeComponent();

            vm = new OpenTriggerReportViewModel();
            DataContext = vm;
        }

        private void Panel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                NorenStores.triggerOrderReportViewModel._triggerOrdReportWin.dockLayoutManager.DockController.Activate(NorenStores.triggerOrderReportViewModel._closeTriggerReport, true);
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => { NorenStores.triggerOrderReportViewModel._closeTriggerReport.tableView.Focus(); });
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TableViewHitInfo hitInfo = RecView.CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);

            // The row that was hit is not used here: the toggle applies to vm.SelectedItem, and
            // nothing happens when that is null.
            if (hitInfo.HitTest == TableViewHitTest.RowIndicator && hitInfo.Column != null && hitInfo.Column.ActualVisibleIndex == 0)
            {
                //orderbook select CheckState toggle
                if (vm.SelectedItem != null)
                    vm.SelectedItem.CheckState = !vm.SelectedItem.CheckState;
            }

        }
    }
}
