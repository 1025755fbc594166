/*
 * Code-behind for the close-trigger order book. It builds its view model, makes it the DataContext
 * and registers itself with it. A plain Tab jumps to the open order book dock panel and then
 * focuses its OrdView.
 */
using System.Windows;
using System.Windows.Input;

namespace SyvaDex;
public sealed partial class CloseTriggerOrderBook
{

    private CloseTriggerOBViewModel viewModel;
    public CloseTriggerOrderBook()
    {
        InitializeComponent();
        viewModel = new CloseTriggerOBViewModel();
        DataContext = viewModel;
        // Runs after the DataContext is assigned, so OrderBook is null until construction
        // finishes.
        viewModel.AttachOrderBook(this);
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
        {
            // Tab with Shift, Ctrl or Alt held is left to normal handling.
            NorenStores.triggerOrderBookViewModel.win?.dockLayoutManager.DockController.Activate(NorenStores.triggerOrderBookViewModel.OpenOrdBook, true);
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => NorenStores.triggerOrderBookViewModel.OpenOrdBook.OrdView.Focus());
        }
    }
}
