/*
 * Shows a grid of records bound to one accept/reject view model kept in NorenStores, so every
 * instance of the window works on the same rows and flags. Grid clicks toggle or process the
 * model's selected item. Showing the window adjusts the invoke list, focuses search and picks a
 * user. Closing the window resets the model's invoke flags and asks the blu store for pending
 * baskets.
 */
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AcceptRejectWindow.xaml
    /// </summary>
    public sealed partial class AcceptRejectWindow : WindowBase
    {
        /// <summary>
        /// The invoke-list key of the RMS positions form, which opens this window.
        /// </summary>
        private const string frmRMSPos = nameof(frmRMSPos);

        /// <summary>
        /// The view model is shared through NorenStores and created only once, so reopening the
        /// window keeps the earlier rows, selection and flags.
        /// </summary>
        public AcceptRejectWindow()
        {
            InitializeComponent();
            if (NorenStores.acceptRejectViewModel == null)
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            DataContext = NorenStores.acceptRejectViewModel;
            // The model outlives any one window, so each new window hands itself to it again.
            NorenStores.acceptRejectViewModel.SetWindow(this);
            LayoutManager.Register("MarginCall", gridControl);
        }

        private void gridControl_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var info = ((DevExpress.Xpf.Grid.TableView)((UFT_DataGrid)sender).View).CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);
            // Only a click on the header of the first visible column counts, and it flips just the
            // selected row. For example, a selected row with CheckState true becomes false, while
            // other rows stay unchanged.
            if (info.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeaderPanel && info.Column != null && info.Column.ActualVisibleIndex == 0)
            {
                if (NorenStores.acceptRejectViewModel.SelectedItem != null)
                    NorenStores.acceptRejectViewModel.SelectedItem.CheckState = !NorenStores.acceptRejectViewModel.SelectedItem.CheckState;
            }
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Nothing happens when no row is selected, so the model's processing always has a
            // record to work on.
            if (NorenStores.acceptRejectViewModel.SelectedItem != null)
                NorenStores.acceptRejectViewModel.ProcessSeletedBookRecord();
        }

        public override void OnShowWindow(object[] data)
        {
            base.OnShowWindow(data);

            // The RMS positions form stays in the invoke list only when the window came from the
            // blu book or the outstanding list is already invoked.
            if (!NorenStores.acceptRejectViewModel.IsBluBookInvoke && !NorenStores.userData.InvokeFromList.Contains(UFTConstants.Nrl_Outstanding))
            {
                UFTFocusAssist.RemoveFrmInvokeList(frmRMSPos);
            }
            __btnSearch.Focus();
            // Uses the "All" entry when the user list offers it, otherwise falls back to
            // the logged-in user.
            if (NorenStores.acceptRejectViewModel.EnabledUser.Contains(UFTConstants.All))
            {
                NorenStores.acceptRejectViewModel.SelectedUser = UFTConstants.All;
            }
            else
            {
                NorenStores.acceptRejectViewModel.SelectedUser = NorenStores.userData.LoggedInUser;
            }
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
            // Both flags are cleared so the next opening of the shared model does not inherit this
            // session's invoke state.
            NorenStores.acceptRejectViewModel.IsBluBookInvoke = false;
            NorenStores.acceptRejectViewModel._windowRequested = false;
            NorenStores.bluStore.BluOrdPendingBaskGet();
        }

        private void radioButtonUserSelected_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsUserEnabled mirrors the radio button's checked state, and the unchecked handler
            // sets it back to false.
            NorenStores.acceptRejectViewModel.IsUserEnabled = true;
        }

        private void radioButtonUserSelected_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            NorenStores.acceptRejectViewModel.IsUserEnabled = false;
        }
    }
}
