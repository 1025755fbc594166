/*
 * Hosts the line book as a dock window backed by one LineBookViewModel kept in
 * NorenStores.lineBookViewModel. The first construction creates that view model and later ones
 * reuse it. The constructor binds the window and has the view model dock its open and closed
 * panels into it. Activation and invocation re-show those panels and focus the open panel's grid;
 * invocation also refreshes last traded prices.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Utils;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class LineBook : UFT_DockWindow
    {
        private LineBookViewModel pLineBookVM;

        public LineBook()
        {
            this.InitializeComponent();

            // The view model is shared across instances; SetLineBookWindow points it at this
            // newest window and builds fresh panels.
            if (NorenStores.lineBookViewModel == null)
            {
                NorenStores.lineBookViewModel = new LineBookViewModel();
            }
            this.pLineBookVM = NorenStores.lineBookViewModel;
            this.DataContext = pLineBookVM;
            this.pLineBookVM.SetLineBookWindow(this);

            string pCloseOnEsc = UFTConfig.GetConfigValue("LINEBOOK_ESC_KEY")?.ToString().Trim();

            // Escape closes the window unless LINEBOOK_ESC_KEY holds a value that GetBoolValue
            // reads as true. A missing or blank value also means close on Escape.
            if (string.IsNullOrWhiteSpace(pCloseOnEsc) || !GeneralConvertor.GetBoolValue(pCloseOnEsc))
            {
                this.CloseOnEsc = true;
            }
            else
            {
                this.CloseOnEsc = false;
            }
        }

        public static string RoleKey { get => "LineBook"; }

        /// <summary>
        /// Raises the IsActiveChanged event. Marks the dock window which is active.
        /// </summary>
        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();

            this.pLineBookVM?.showToolBar();

            // Focus moves to the grid only when the window becomes active, not when it is
            // deactivated.
            if (this.IsActive) { this.ActivateLineWindow(); }
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            this.pLineBookVM.showToolBar();

            this.ActivateLineWindow();

            MarketWatchStore.UpdateLTP();
            NorenStores.bluStore.ltp_upd();
        }

        public void ActivateLineWindow()
        {
            // With no open panel nothing is activated. Otherwise the panel is activated and the
            // focused cell of its grid receives keyboard focus.
            if (this.pLineBookVM.OpenLineBook != null)
            {
                this.DockLayoutManager.DockController.Activate(this.pLineBookVM.OpenLineBook, true);

                this.pLineBookVM.OpenLineBook?.lineTableView.Focus();
                this.pLineBookVM.OpenLineBook?.lineGrid.SetFocusedCell();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        private void HideShowLineItemSB(object sender, RoutedEventArgs e)
        {
            // Delegates the toggle to the view model's command, passing no parameter.
            this.pLineBookVM?.cmdShowHideToolBar.Execute(null);
        }
    }
}
