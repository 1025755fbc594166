/*
 * Panel that reuses one view model kept in a static store, binds it as data context and registers
 * itself with it, then on Shift+Tab activates and focuses the close-line panel that another stored
 * view model refers to.
 */
using System;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class CloseLineBook : UFT_DocumentPanel
    {
        public CloseLineBookViewModel viewModel;

        public CloseLineBook()
        {
            this.InitializeComponent();
            // Created lazily and kept statically, so every instance of this panel shares the same
            // view model and its state.
            if (NorenStores.closeLineBookViewModel == null)
                NorenStores.closeLineBookViewModel = new CloseLineBookViewModel();
            this.viewModel = NorenStores.closeLineBookViewModel;
            this.DataContext = (object)this.viewModel;
            this.viewModel.OnCmdScripAlert(this);
            this.LinesView.SetOnClearFilterCallBack(new Action(this.OnClearFilter));
        }

        private void OnClearFilter() { }

        private void kvv(object h, System.Windows.Input.KeyEventArgs l)
        {
            // Modifiers must equal Shift exactly, so Ctrl+Shift+Tab fails the comparison and is
            // ignored.
            if (l.Key == System.Windows.Input.Key.Tab && l.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Shift)
            {
                // When targetwin is null the activation is skipped, but the focus request below
                // still runs.
                NorenStores.lineBookViewModel.targetwin?.DockLayoutManager.DockController.Activate((BaseLayoutItem)NorenStores.lineBookViewModel.CloseLineBook, true);
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, (Action)(() => ((System.Windows.UIElement)NorenStores.lineBookViewModel.CloseLineBook.LinesView).Focus()));
            }
        }
    }
}
