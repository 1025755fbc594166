/*
 * Binds the panel to a single order-book view model held in the static NorenStores, creating it
 * only on first use so later panels reuse the same instance. A row double-click looks up an order
 * number for the selected row and asks ReqBroker for that order's history, with
 * OrderHistoryViewModel.OnOrderHistory as the reply handler.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class MLCompOrdBook : UFT_DocumentPanel
    {
        #region Local Vars
        public MLCompOrdBookViewModel vm;
        #endregion Local Vars

        #region Constructor
        public MLCompOrdBook()
        {
            InitializeComponent();
            // The view model is created only when the store slot is empty, so every later panel
            // binds to the same object and its state.
            if (NorenStores.mlCompOrdBookViewModel == null)
            {
                NorenStores.mlCompOrdBookViewModel = new MLCompOrdBookViewModel();
            }
            vm = NorenStores.mlCompOrdBookViewModel;

            DataContext = vm;
            // Runs after DataContext is set, so the view model is already bound to this panel when
            // it is handed the panel.
            vm.OnOrdEntryInvoked(this);
        }
        #endregion Constructor

        #region Internal Methods

        void logGrid_MouseDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            string ordNumber = string.Empty;
            if (vm.SelectedItem == null)
                return;
            ordNumber = vm.SelectedItem.OrderNum;
            // Rows with no order number fall back to ParentID, where 0 means there is nothing to
            // ask for; for example, OrderNum "" with ParentID 4521 requests history for "4521".
            if (string.IsNullOrEmpty(ordNumber))
            {
                if (vm.SelectedItem.ParentID == 0)
                    return;
                ordNumber = vm.SelectedItem.ParentID.ToString();
            }
            // The shared history list is emptied before the request, so the previous order's rows
            // are gone before OnOrderHistory receives the reply.
            NorenStores.orderHistoryViewModel.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, ordNumber, null);
        }

        #endregion


    }
}
