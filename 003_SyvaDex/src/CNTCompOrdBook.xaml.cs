/*
 * Document panel that creates its view model, publishes it through NorenStores and binds it.
 * Double-clicking a row asks the shared order book view model for the selected order's history.
 * Nothing happens when no row is selected or that shared view model is absent.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace SyvaDex
{
    public sealed partial class CNTCompOrdBook: UFT_DocumentPanel
    {
        public CNTCompOrdBookViewModel viewModel;

        public CNTCompOrdBook()
        {
            this.InitializeComponent();
            this.viewModel= new CNTCompOrdBookViewModel();
            // Publishes this view model through NorenStores.cntCompOrdBookViewModel so other parts of the app can
            // reach the completed-orders book.
            NorenStores.cntCompOrdBookViewModel =  this.viewModel;
            ((FrameworkElement)this).DataContext =  this.viewModel;
        }

        private void butChart_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts on the view model's SelectedItem, not on the row given in the event arguments.
        /// </summary>
        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (this.viewModel.SelectedItem == null)
                return;
            NorenStores.orderBookViewModel?.OrderHistoryCmd(this.viewModel.SelectedItem);
        }
    }
}
