/*
 * Code-behind for a position alerts window that binds to the shared
 * NorenStores.positionAlertsViewModel and saves its grid layout under "PosAlert". On a
 * double-click it takes the position from NorenStores.redLimitsViewModel.SelectedPositionItem and
 * opens the positions view only for derivative-classified exchange segments.
 */
#region References

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using SyreVex;

#endregion

namespace SyvaDex
{
    #region Code Behind
 
    public sealed partial class PositionAlerts {
        private PositionAlertsViewModel _viewModel;
        #region Constructor

        public PositionAlerts()
        {
            InitializeComponent();
            _viewModel
                = NorenStores.positionAlertsViewModel;
            DataContext = _viewModel;
            _viewModel.SetWindow(this);
            // The "PosAlert" key ties the saved column layout to this grid and keeps it apart from
            // the "PosInt" layout.
            LayoutManager.Register("PosAlert", gridControl);
        }

        #endregion

        #region Event Handlers
        
        private void onRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // If no position is selected, the double-click does nothing.
            if (NorenStores.redLimitsViewModel?.SelectedPositionItem == null)
                return;

            if (NorenStores.userData.IsExchClassificationDer(NorenStores.redLimitsViewModel?.SelectedPositionItem.ExchSeg))
                UFT_Invoker.InvokeWindow_PositionsView(NorenStores.redLimitsViewModel.SelectedPositionItem, false, false, false);
        }

        #endregion


        #region Override Methods

        public override void OnShowWindow(params object[] data)
        {
            base.OnShowWindow(data);
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
        }

        #endregion
    }


    #endregion
}
