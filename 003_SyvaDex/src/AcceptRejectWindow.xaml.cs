using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AcceptRejectWindow.xaml
    /// </summary>
    public sealed partial class AcceptRejectWindow : WindowBase
    {
        /// <summary>
        /// The view model is shared through EvleriaStores and created only once, so reopening the
        /// window keeps the earlier rows, selection and flags.
        /// </summary>
        public AcceptRejectWindow()
        {
            InitializeComponent();
            if (EvleriaStores.MarginCallVM == null)
                EvleriaStores.MarginCallVM = new AcceptRejectViewModel();
            DataContext = EvleriaStores.MarginCallVM;
            EvleriaStores.MarginCallVM.LinkWindow(this);
            LayoutManager.Register("MarginCall", gridControl);
        }

        private void gridControl_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks on the header panel are caught in the preview phase, before the grid handles
            // them.
            var info = ((DevExpress.Xpf.Grid.TableView)((UFT_DataGrid)sender).View).CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);
            // Only a click on the header of the leftmost visible column toggles; moving that
            // column elsewhere changes which header does this.
            if (info.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeaderPanel && info.Column.ActualVisibleIndex == 0)
            {
                // Only the selected row's CheckState is flipped, and nothing happens when no row
                // is selected.
                if (EvleriaStores.MarginCallVM.SelectedItem != null)
                    EvleriaStores.MarginCallVM.SelectedItem.CheckState = !EvleriaStores.MarginCallVM.SelectedItem.CheckState;
            }
        }

        private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (EvleriaStores.MarginCallVM.SelectedItem != null)
                EvleriaStores.MarginCallVM.OpenOrderWindow();
        }

        public override void OnShowWindow(object[] data)
        {
            base.OnShowWindow(data);

            // The frmRMSPos form stays in the invoke list when the window was opened from BluBook
            // or from the outstanding list.
            if (!EvleriaStores.MarginCallVM.IsBluBookInvoke && !EvleriaStores.Cust.InvokeFromList.Contains(UFTConstants.Nrl_Outstanding))
            {
                UFTFocusAssist.RemoveFrmInvokeList(EvleriaStores.FormIds.frmRMSPos);
            }
            __btnSearch.Focus();
            // Uses the localized "All" entry when the user list offers it, otherwise falls back to
            // the logged-in user.
            if (EvleriaStores.MarginCallVM.EnabledUser.Contains(EvleriaStores.Localizer.GetPlugInLocalName(UFTConstants.All, EvleriaStores.Cust.LoggedInUser)))
            {
                EvleriaStores.MarginCallVM.SelectedUser = EvleriaStores.Localizer.GetPlugInLocalName(UFTConstants.All, EvleriaStores.Cust.LoggedInUser);
            }
            else
            {
                EvleriaStores.MarginCallVM.SelectedUser = EvleriaStores.Cust.LoggedInUser;
            }
        }

        /// <summary>
        /// The flags are reset so the next opening starts from a plain invoke, then pending alerts
        /// are refilled.
        /// </summary>
        public override void WindowClosing()
        {
            base.WindowClosing();
            EvleriaStores.MarginCallVM.IsBluBookInvoke = false;
            EvleriaStores.MarginCallVM._windowRequested = false;
            EvleriaStores.PendingAlertVM.FillPendingAlerts(false);
        }

        private void radioButtonUserSelected_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            EvleriaStores.MarginCallVM.IsUserEnabled = true;
        }

        private void radioButtonUserSelected_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            EvleriaStores.MarginCallVM.IsUserEnabled = false;
        }
    }
}
