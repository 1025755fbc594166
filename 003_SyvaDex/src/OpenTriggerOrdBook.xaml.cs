/*
 * Hosts the open trigger order book panel. The constructor builds an OpenTriggerOBViewModel, binds
 * it as DataContext and gives it this view. A plain Tab key press moves the user to the close
 * trigger order book panel held in NorenStores.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows.Input;
using SyvaDex;
using Keyboard = System.Windows.Input.Keyboard;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OpenTriggerOrdBook.xaml
    /// </summary>
    public partial class OpenTriggerOrdBook : UFT_DocumentPanel
    {
        public OpenTriggerOBViewModel vm;
        public OpenTriggerOrdBook()
        {
            InitializeComponent();

            vm = new OpenTriggerOBViewModel();
            DataContext = vm;
            vm.SetView(this);
        }
        private void Panel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab, Ctrl+Tab and other modified presses do not match, so they are left to the
            // default handling.
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                NorenStores.triggerOrderBookViewModel.win.dockLayoutManager.DockController.Activate(NorenStores.triggerOrderBookViewModel.CloseOrdBook, true);
                // Focus is requested after Activate, through UFT_Helper.RunOnStaThreadWhenReady.Invoke rather than
                // directly.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => { NorenStores.triggerOrderBookViewModel.CloseOrdBook.tableView.Focus(); });
            }
        }
    }
}
