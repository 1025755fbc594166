/*
 * Binds this window to a view model kept in NorenStores, created on first use and reused by later
 * windows, and routes grid row double-clicks to its assign and deassign actions.
 */
using SyreVex;
using System.Windows.Controls;

namespace SyvaDex
{
    public sealed partial class AssignScripGroupWin : WindowBase
    {
        public AssignScripGroupViewModel _viewModel;

        public AssignScripGroupWin()
        {
            InitializeComponent();
            // Only the first window creates the view model, so its state carries over when the
            // window is reopened.
            if (NorenStores.assignScripGroupViewModel == null)
            {
                NorenStores.assignScripGroupViewModel = new AssignScripGroupViewModel();
            }

            _viewModel = NorenStores.assignScripGroupViewModel;
            this.DataContext = NorenStores.assignScripGroupViewModel;
            // Hands the shared view model this window, so it works against the window now showing
            // it.
            NorenStores.assignScripGroupViewModel.SetWindowRef(this);
        }
        private void GrpCheckDgUpdate(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            NorenStores.assignScripGroupViewModel.OnBtnAssign();
        }
        private void RmvGrpCheckDgUpdate(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            NorenStores.assignScripGroupViewModel.OnBtnDeassign();
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
        }
    }
}
