/*
 * Hosts the basket book in a dock window backed by the shared BluBookViewModel, which docks an
 * open-basket panel and a closed-basket panel into it. Whenever the window is invoked or its
 * active state changes, hidden panels are docked back and the open panel's grid can take focus.
 * Invoking it also refreshes prices and basket fills through NorenStores.bluStore. Esc behaviour
 * and the layout file name come from UFTConfig.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluBook.xaml
    /// </summary>
    public sealed partial class BluBook : UFT_DockWindow
    {
        string layoutFile = string.Empty;
        BluBookViewModel viewModel;

        public BluBook()
        {
            InitializeComponent();

            // The view model is shared through NorenStores.bluBookViewModel, so reopening the window reuses the
            // same panels and state.
            if (NorenStores.bluBookViewModel == null)
                NorenStores.bluBookViewModel = new BluBookViewModel();

            viewModel = NorenStores.bluBookViewModel;

            DataContext = viewModel;

            // SetView stores this window and creates and docks a new pair of panels into it, so it
            // must run after InitializeComponent has built the dock manager and document group.
            viewModel.SetView(this);

            layoutFile = UFTConfig.GetConfigValue("BluBookLayout");

            // Fallback name when BluBookLayout is empty or missing.
            if (string.IsNullOrEmpty(layoutFile)) layoutFile = "BluBook-Default-Layout.xml";

            string autoCloseOnEsc = UFTConfig.GetConfigValue("AutoCloseOnEsc")?.ToString().Trim();

            // Esc closes the window when AutoCloseOnEsc is set to a true value; an empty or
            // missing tag keeps closing on Esc.
            CloseOnEsc = string.IsNullOrWhiteSpace(autoCloseOnEsc) || GeneralConvertor.GetBoolValue(autoCloseOnEsc);
        }

        public static string RoleKey => "BluBook";

        /// <summary>
        /// Activates the open panel's dock item, then focuses the view and then the grid, so the
        /// grid ends up with keyboard focus.
        /// </summary>
        public void FocusOpenBook()
        {
            if (viewModel.OpenBluBookPanel != null)
            {
                uFT_DockLayoutManager1.DockController.Activate(viewModel.OpenBluBookPanel, true);

                viewModel.OpenBluBookPanel?.bookView.Focus();

                viewModel.OpenBluBookPanel?.bookGrid.Focus();
            }
        }

        public override void OnInvokeDockWindow(object[] parameter)
        {
            base.OnInvokeDockWindow(parameter);

            viewModel.ShowPanels();

            FocusOpenBook();

            // After the panels are shown and focused, prices and basket fills are refreshed
            // through the shared basket store.
            NorenStores.bluStore.ltp_upd();

            NorenStores.bluStore.RefreshBasketFills();
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();

            viewModel?.ShowPanels();

            // Panels are re-shown on any active-state change, but focus moves only when the window
            // becomes active.
            if (IsActive)
                FocusOpenBook();
        }

        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        void uFT_TableView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys are ignored unless this view has focus and a data row is focused; a negative
            // row handle means none is.
            if (!(sender as TableView).IsFocusedView)
                return;

            if ((sender as TableView).FocusedRowHandle < 0)
                return;
        }

        private void uFT_Button8_Click(object sender, RoutedEventArgs e)
        {
            viewModel?.cmdShowHideToolBar.Execute(null);
        }
    }
}
