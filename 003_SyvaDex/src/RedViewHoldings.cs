/*
 * Docked holdings window that binds to the shared REDViewHoldingsViewModel and registers itself
 * with it through SetIView. Holdings refresh once the main window finishes loading, and clipboard
 * copies let the model prepare its data first.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class RedViewHoldings : UFT_DockWindow
    {
        private REDViewHoldingsViewModel viewModel;

        public RedViewHoldings()
        {
            InitializeComponent();
            viewModel = NorenStores.redViewHoldingsViewModel;
            DataContext = viewModel;
            viewModel.SetIView(this);
        }

        public static string RoleKey
        {
            get => "RED_VIEW_HOLDING_ROLE";
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
        }

        public override void OnMainWinLoadedComplete()
        {
            // If RefreshHoldings throws, the exception is swallowed and the base completion call
            // is skipped.
            try
            {
                viewModel?.RefreshHoldings();
                base.OnMainWinLoadedComplete();
            }
            catch { }
        }

        private void OnHoldingsGridCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            // Runs when the grid starts copying, before the copied data is taken.
            viewModel.PrepareClipboard();
        }
    }
}
