/*
 * A dock window hosting the OFS order book panels, bound to the single OFSOBViewModel kept in
 * NorenStores. Invoking the window is deferred through RunOnStaThreadWhenReady with 100. The
 * deferred call restores the panels and activates the open-orders panel. Activation changes
 * restore the panels again, and once the main window has finished loading, live data shaping is
 * applied.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SyreVex;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using Color = System.Windows.Media.Color;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OFSBook.xaml
    /// </summary>
    public sealed partial class OFSBook : UFT_DockWindow
    {


        private OFSOBViewModel viewModel;
        public OFSBook()
        {
            InitializeComponent();

            if (NorenStores.ofsOrderBookViewModel == null)
            {
                NorenStores.ofsOrderBookViewModel = new OFSOBViewModel();
            }

            // The same instance is reused by later windows, and SetView points it at this window.
            viewModel = NorenStores.ofsOrderBookViewModel;
            DataContext = viewModel;
            viewModel.SetView(this);

            dockManager.ShowFloatWindowsInTaskbar = UFTConfig.FloatWindowsInTaskbar;
        }

        public static string RoleKey => "OrderBook";

        private void OnToolBarButtonClick(object sender, RoutedEventArgs e)
        {
            viewModel?.cmdShowHideToolBar.Execute(null);
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            UFT_Helper.RunOnStaThreadWhenReady(100, () => { InvokeDockWindow(args); });
        }

        /// <summary>
        /// Runs the base invoke first, then restores panels before activating, so the panel being
        /// activated exists in its restored layout.
        /// </summary>
        public void InvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            viewModel.RestorePanels();

            // With or without arguments, the result is the same: the open-order book panel is
            // activated.
            if (args == null || (args != null && args.Length == 0))
            {
                ActivateOpenOrderBook();
                return;
            }

            object pArg = args[0];

            ActivateOpenOrderBook();
        }
        protected override void OnIsActiveChangedCore()
        {

            base.OnIsActiveChangedCore();
            viewModel?.RestorePanels();
        }

        /// <summary>
        /// Does nothing when there is no open-order panel. Otherwise it resets the completed book's
        /// selection, activates the open panel, focuses its table and calls sethandle, in that
        /// order.
        /// </summary>
        public void ActivateOpenOrderBook()
        {
            if (viewModel.OpenOrdBook != null)
            {
                viewModel.CompOrdBook?.ViewModel.SetSelected_Or_Reset();

                dockManager.DockController.Activate(viewModel.OpenOrdBook, true);

                viewModel.OpenOrdBook?.tableView.Focus();
                viewModel.OpenOrdBook?.ViewModel.sethandle();
            }

        }
        public override void OnMainWinLoadedComplete()
        {
            viewModel?.ApplyLiveDataShaping();
            base.OnMainWinLoadedComplete();
        }

    }
}
