/*
 * Code-behind for a positions grid window that binds to the shared
 * NorenStores.posAlertInteropViewModel and saves its grid layout under "PosInt". Showing the
 * window enables the square-off menu. A double-click opens the positions view, but only for
 * derivative-classified exchanges. Clicking the leftmost visible column toggles a row's
 * CheckState. Opening the context menu recomputes which single position square-off and the interop
 * option apply to.
 */
#region References

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using SyreVex;

#endregion

namespace SyvaDex
{
    #region Code Behind
 
    public sealed partial class PositionAlertInterop {
        private PosAlertInteropViewModel _viewModel;
        #region Constructor

        public PositionAlertInterop()
        {
            InitializeComponent();
            _viewModel
                = NorenStores.posAlertInteropViewModel;
            DataContext = _viewModel;
            // Gives the shared view model a reference back to this window, right after DataContext
            // is set.
            _viewModel.SetWindow(this);
            LayoutManager.Register("PosInt", gridControl);
        }

        public override void OnShowWindow(params object[] data)
        {
            base.OnShowWindow(data);
            // Re-enabled on every show; gridControl_ContextMenuOpening overrides it each time the
            // menu opens.
            _viewModel.SquareOffMenuEnabled = true;
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
        }

        #endregion

        #region Event Handlers

        private void onRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (NorenStores.posAlertInteropViewModel?.SelectedItem == null)
                return;

            // Only exchange segments classified as derivative open the positions view; other rows
            // ignore the double-click.
            if (NorenStores.userData.IsExchClassificationDer(NorenStores.posAlertInteropViewModel?.SelectedItem.ExchSeg))
                UFT_Invoker.InvokeWindow_PositionsView(NorenStores.posAlertInteropViewModel.SelectedItem, false, false, false);
        }

        

        /// <summary>
        /// A click in the first visible column toggles the check state of the row that was hit.
        /// </summary>
        private void onPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The cast assumes the sender is a UFT_DataGrid whose view is a UFT_DgTableView.
            DevExpress.Xpf.Grid.TableViewHitInfo info = ((UFT_DgTableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (info.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell)
            {
                // ActualVisibleIndex 0 is the leftmost column as displayed, so reordering columns
                // changes which column toggles the check.
                if (info.Column != null && info.Column.ActualVisibleIndex == 0)
                {
                    if ((sender as UFT_DataGrid).GetRow(info.RowHandle) is PositionsItem item)
                    {
                        item.CheckState = !item.CheckState;
                    }
                    
                }
            }

        }

        #endregion

        #region Menu and Keyboard Event

        
        private void gridControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The item and the interop flag are reset first so a value from an earlier menu
            // opening cannot carry over. They are set again only when square-off can execute, at
            // most one row is selected, and a current item exists.
            _viewModel.SquareOffMenuEnabled = (!_viewModel.IsWrongDataSelected);
            _viewModel.IsInteropSelected = false;
            _viewModel.sqrOffPosItem = null;
                if (_viewModel.cmdClickSquareOff.CanExecute(null) && _viewModel.SelectedPositionItems.Count<=1 && _viewModel.SelectedItem!=null)
                {
                    _viewModel.sqrOffPosItem = _viewModel.SelectedItem;
                // Interop is offered only when the selected row has a non-blank UniqueKey.
                _viewModel.IsInteropSelected = !string.IsNullOrWhiteSpace(_viewModel.SelectedItem.UniqueKey);
                }
                    
        }


       
        #endregion
    }


    #endregion
}
