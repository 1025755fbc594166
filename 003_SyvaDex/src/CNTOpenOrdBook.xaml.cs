/*
 * Creates the open order book's view model, publishes it in the shared store, binds it as data
 * context and passes this view to it. A row double-click asks the order book view model for the
 * selected order's history.
 */
using OmsProtos;
using SyreVex;
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class CNTOpenOrdBook : UFT_DocumentPanel
    {
        public CNTOpenOrdBookViewModel ViewModel;

        public CNTOpenOrdBook()
        {
            InitializeComponent();

            ViewModel = new CNTOpenOrdBookViewModel();
            NorenStores.cntOpenOrdBookViewModel = ViewModel;

            DataContext = ViewModel;
            ViewModel.SetView(this);
        }

        #region Events

        private void OnGridEvent(object sender, EventArgs e)
        {

        }

        #endregion

        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Nothing happens without a selection, and the null-conditional call also skips it
            // when no order book view model exists.
            if(ViewModel.SelectedItem == null) return;

            NorenStores.orderBookViewModel?.OrderHistoryCmd(ViewModel.SelectedItem);
        }

    }
}
