/*
 * Hosts a block/unblock funds window that, unlike the basket window, creates its own view model
 * per instance and hands itself to it through PageLoad. The entity selector is limited to customer
 * search. Pressing Enter or double-clicking the selector refreshes the available cash for the
 * chosen account. A first argument passed on show preselects that account and triggers the same
 * refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed partial class BlockFundsWin : SyreVex.WindowBase
    {
        public BlockFundsWinVM viewModel;
        
        public BlockFundsWin()
        {
            InitializeComponent();
            viewModel = new BlockFundsWinVM();
            DataContext = viewModel;
            // PageLoad must run before any command or refresh, because the view model reads the
            // selector and shows messages through this window.
            viewModel.PageLoad(this);
            eTypesSelector.OnlyCustSearch();
            eTypesSelector.PreviewKeyDown += ETypesSelector_PreviewKeyDown;
            this.eTypesSelector.MouseDoubleClick += ETypesSelector_MouseDoubleClick;
        }
        public static string RoleKey { get; } = nameof(BlockFundsWin);

        private void ETypesSelector_MouseDoubleClick(object? sender, MouseButtonEventArgs e)
        {
            viewModel.RefreshAvailableCash();
        }

        /// <summary>
        /// Previewing the key lets Enter trigger a refresh before the selector itself handles the
        /// key.
        /// </summary>
        private void ETypesSelector_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter)
            {
                viewModel.RefreshAvailableCash();
            }
        }

        public override void OnShowWindow(params object[] values)
        {
            base.OnShowWindow(values);
            // With no account argument, the current selection and the shown cash stay as they
            // were.
            if (values == null || values.Length == 0 || values[0] == null)
                return;

            eTypesSelector.SelectEntity(values[0].ToString());
            viewModel.SelectedAcc = values[0].ToString();
            viewModel.RefreshAvailableCash();
        }
    }
}
