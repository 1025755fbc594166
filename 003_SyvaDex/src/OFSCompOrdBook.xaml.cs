/*
 * A panel for completed OFS orders, bound to the single OFSCompOrdBookViewModel kept in
 * NorenStores. A double-click opens the update-limits command for the selected row's level info
 * when that command is allowed, otherwise order history. Shift+Tab switches to the open-order
 * panel and focuses its table after a delay of 200.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.Printing;
using SyreVex;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public sealed partial class OFSCompOrdBook : UFT_DocumentPanel
    {
        public OFSCompOrdBookViewModel ViewModel;
        public OFSCompOrdBook()
        {
            InitializeComponent();

            if (NorenStores.ofsCompOrdBookViewModel == null)
            {
                NorenStores.ofsCompOrdBookViewModel = new OFSCompOrdBookViewModel();
            }

            ViewModel = NorenStores.ofsCompOrdBookViewModel;
            DataContext = ViewModel;

            ViewModel.SetFormObject(this);
        }

        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            LvlInfoFormat item = ViewModel.Get_LVLINFO_FromSelectedItem(false);

            // Update limits takes priority. Order history runs only when there is no level info
            // for the selection or the command cannot execute.
            if (item != null && ViewModel.cmdUpdateLimits.MayCommandExecute())
            {
                ViewModel.cmdUpdateLimits.FinalExecute(item);

                return;
            }

            ViewModel.cmdOrderHistory.FinalExecute(null);
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            // Both parts must match: plain Tab, or Shift combined with other modifiers, does
            // nothing here. The key event is not marked handled.
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
            {
                NorenStores.ofsOrderBookViewModel.OfsBookView?.dockManager.DockController.Activate(NorenStores.ofsOrderBookViewModel.OpenOrdBook, true);

                // Focus is requested through RunOnStaThreadWhenReady with 200, after the
                // activation call above.
                UFT_Helper.RunOnStaThreadWhenReady(200, () => NorenStores.ofsOrderBookViewModel.OpenOrdBook.tableView.Focus());
            }
        }
    }
}
