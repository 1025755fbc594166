/*
 * Backs a window with three grids (blu book, line book and basket book), all bound to one view
 * model kept in NorenStores, which is created on first use and reused by later windows. The
 * constructor attaches that shared view model, calls sendBasket_Csm with this window and registers
 * each grid with LayoutManager. Mouse-down handlers toggle row check flags, a double-click on the
 * blu book loads the selected item as the accept or reject target, and Space in the line book
 * passes on to the view model. OnShowWindow selects the first blu book row and focuses a button,
 * and WindowClosing resets state left on the shared view model.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ModifyAcceptOrRejectOrderWin.xaml
    /// </summary>
    public sealed partial class ModifyAcceptRejectWin : WindowBase
    {
        /// <summary>
        /// The invoke-list key of the script pad, which opens this window.
        /// </summary>
        private const string ScriptPadInvokeKey = nameof(ScriptPadInvokeKey);

        public ModifyAcceptRejectWin()
        {
            InitializeComponent();

            // The view model outlives this window, so a reopened window sees whatever state the
            // previous one left, apart from what WindowClosing resets.
            if (NorenStores.modifyAcceptRejectViewModel == null)
            {
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
            }

            DataContext = NorenStores.modifyAcceptRejectViewModel;
            NorenStores.modifyAcceptRejectViewModel.sendBasket_Csm(this);

            // Each grid gets its own StringTable key, so the three layouts are stored separately.
            LayoutManager.Register(StringTable.Get(-184447520), bluBookDataGrid);
            LayoutManager.Register(StringTable.Get(-184447607), lineBookDataGrid);
            LayoutManager.Register(StringTable.Get(-184447599), basketBookDateGrid);
        }

        /// <summary>
        /// A mouse-down on the first visible column of a data row flips the check state of that
        /// row. This fires before the grid moves the selection, so the row is taken from the hit
        /// and not from SelectedItem.
        /// </summary>
        private void bluBookDataGridOnPreviewMouseDownEvent(object sender, MouseButtonEventArgs e)
        {
            if (((UFT_DataGrid)sender).View is not TableView view)
            {
                return;
            }


            // The hit test works from the element under the pointer, because the row is not yet
            // selected at preview time.
            TableViewHitInfo hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);


            // ActualVisibleIndex counts columns as currently shown, so if the user reorders
            // columns the toggle follows whichever column sits leftmost.
            if (hitInfo.HitTest == TableViewHitTest.RowCell && hitInfo.Column.ActualVisibleIndex == 0)
            {
                // Rows whose item is not a BluBookItem are left alone.
                if (((UFT_DataGrid)sender).GetRow(hitInfo.RowHandle) is BluBookItem item)
                {
                    item.CheckState = !item.CheckState;
                }


            }


        }
        private void bluBookMouseDoubleClickEvent(object sender, MouseButtonEventArgs e)
        {
            // A double-click with nothing selected does nothing.
            if (NorenStores.modifyAcceptRejectViewModel.SelectedItem == null) { return; }

            NorenStores.modifyAcceptRejectViewModel.AcceptRejectBluParams = NorenStores.modifyAcceptRejectViewModel.SelectedItem;

            // The buy image is used only when TransType equals the StringTable value. Any other
            // value, including a null TransType, gets the sell image.
            NorenStores.modifyAcceptRejectViewModel.AcceptRejectBack = NorenStores.modifyAcceptRejectViewModel.AcceptRejectBluParams?.TransType == StringTable.Get(-184318925) ? NorenStores.modifyAcceptRejectViewModel?.BuyAcceptImageSource : NorenStores.modifyAcceptRejectViewModel?.SellAcceptImageSource;

        }
        public override void OnShowWindow(object[] paramList)
        {
            base.OnShowWindow(paramList);

            // When the window was not opened from the blu book, the script pad key is taken off
            // the focus invoke list.
            if (!NorenStores.modifyAcceptRejectViewModel.IsBluBookInvoke)
            {
                UFTFocusAssist.RemoveFrmInvokeList(ScriptPadInvokeKey);
            }

            if (bluBookDataGrid != null && bluBookDataGrid.VisibleItems.Count > 0)
            {
                // Selection is deferred by 100 through the STA helper. The first visible row is
                // cast straight to BluBookItem.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, () => {
                    SelectFirstBluBookItem();
                });
            }




            // Focus is set at once, before the deferred selection runs.
            fstModBtn.Focus();
        }
        private void DisplayFirstRow(GridControl grid)
        {
            // Expands each visible row and recurses into its detail grid. The whole walk stops at
            // the first row that has no detail GridControl.
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                var rowHandle = grid.GetRowHandleByVisibleIndex(i);
                grid.ExpandMasterRow(rowHandle);
                var dg = grid.GetDetail(rowHandle) as GridControl;

                if(dg == null) { return; }//exit the loop
                   
                DisplayFirstRow(dg);
            }
        }

        private void SelectFirstBluBookItem()
        {
            NorenStores.modifyAcceptRejectViewModel.SelectedItem = (BluBookItem)bluBookDataGrid.VisibleItems[0];
        }


        public override void WindowClosing()
        {
            base.WindowClosing();

            // Clearing these lets the next window start without the flag or the basket ids of this
            // session.
            NorenStores.modifyAcceptRejectViewModel.IsBluBookInvoke = false;
            NorenStores.modifyAcceptRejectViewModel.CurrentBasketOrdsIds.Clear();
        }

        private void BasketBookItemSelectAsCheckMark(object sender, RoutedEventArgs e)
        { }
        /// <summary>
        /// Same first-column toggle as the top grid, applied to LineModifyCheckState of the
        /// clicked line item.
        /// </summary>
        private void lineBookDataGridOnPreviewMouseDownEvent(object sender, MouseButtonEventArgs e)
        {
            if (((UFT_DataGrid)sender).View is not TableView view)
            {
                return;
            }


            TableViewHitInfo hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hitInfo.HitTest == TableViewHitTest.RowCell && hitInfo.Column.ActualVisibleIndex == 0)
            {
                if (((UFT_DataGrid)sender).GetRow(hitInfo.RowHandle) is LineBookItem item)
                {
                    item.LineModifyCheckState = !item.LineModifyCheckState;
                }


            }
        }
        private void lineBookDataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare Space triggers the reject choice; Shift+Space and other combinations are
            // ignored. The event is not marked handled, so the grid still receives the key.
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.None)
            {
                NorenStores.modifyAcceptRejectViewModel.ChooseToRejectMod_LINEBOOK();
            }
        }
    }
}
