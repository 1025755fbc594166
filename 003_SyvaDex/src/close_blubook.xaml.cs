/*
 * Code-behind for a document panel bound to a view model held in NorenStores. The constructor
 * attaches the panel to that view model. A row double-click with a selection is forwarded to the
 * view model, and Shift+Tab moves focus to another docked panel.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows;
using System.Windows.Input;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for close_blubook.xaml
    /// </summary>
    public sealed partial class CloseBluBook : UFT_DocumentPanel
    {
        public CloseBluBookViewModel cloBooDocumentModel;

        public CloseBluBook()
        {
            InitializeComponent();

            // ??= creates the view model only once, so every instance of this panel shares the
            // same view model and its state.
            NorenStores.closeBluBookViewModel ??= new CloseBluBookViewModel();
            cloBooDocumentModel = NorenStores.closeBluBookViewModel;
            DataContext = cloBooDocumentModel;
            cloBooDocumentModel.Set_Events(this);
        }

        private void Grid_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (cloBooDocumentModel.SelectedItem == null)
            {
                return;
            }
            // DoubleClick is called on the shared store field, which is the same object as
            // cloBooDocumentModel.
            NorenStores.closeBluBookViewModel.DoubleClick(false);
        }

        private void ContextLayoutControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab sends focus back to the open basket panel's grid.
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
            {
                NorenStores.bluBookViewModel.BluBookWindow?.uFT_DockLayoutManager1.DockController.Activate(NorenStores.bluBookViewModel.OpenBluBookPanel, true);
                // Focus is set through the helper after the panel activation above, rather than
                // immediately.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => { NorenStores.bluBookViewModel.OpenBluBookPanel.bookView.Focus(); });
            }
        }
    }
}
