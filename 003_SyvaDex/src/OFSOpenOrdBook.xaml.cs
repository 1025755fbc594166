/*
 * Code-behind for a document panel whose view model is stored in NorenStores and reused by later
 * instances; double-clicking a row opens order history, and a plain Tab press moves focus to the
 * completed-orders grid.
 */
using System.Windows.Input;
using SyreVex;

namespace SyvaDex;

/// <summary>
/// Interaction logic for OFSOpenOrdBook.xaml
/// </summary>
public sealed partial class OFSOpenOrdBook : UFT_DocumentPanel
{
    public OFSOpenOrdBookViewModel ViewModel;

    public OFSOpenOrdBook()
    {
        this.InitializeComponent();
        // The view model is created only when none is stored, so a reopened panel keeps the
        // existing one's state.
        if (NorenStores.ofsOpenOrdBookViewModel == null)
        {
            NorenStores.ofsOpenOrdBookViewModel = new OFSOpenOrdBookViewModel();
        }

        this.DataContext = NorenStores.ofsOpenOrdBookViewModel;
        ViewModel = NorenStores.ofsOpenOrdBookViewModel;
        ViewModel.Initialise(this);
    }

    private void OnRowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
    {
        // If no order-book view model is stored, the null-conditional skips the history call.
        NorenStores.ofsOrderBookViewModel?.OrderHistoryCmd(ViewModel.SelectedItem);
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Only Tab with no modifiers is handled here, so Shift+Tab and other combinations keep
        // their default behaviour.
        if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
        {
            NorenStores.ofsOrderBookViewModel.OfsBookView?.dockManager.DockController.Activate(NorenStores.ofsOrderBookViewModel.CompOrdBook, true);
            // Focus is deferred through the helper with a value of 200, so the grid is focused
            // after the dock activation has run.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, delegate
            {
                NorenStores.ofsOrderBookViewModel.CompOrdBook.viewCompOrders.Focus();
            });
        }
    }
}
