/*
 * Hosts the multi-leg open-orders grid panel, binds it to one shared MLOpenOrdBookViewModel kept
 * in NorenStores, and asks for order history when a row is double-clicked.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Data.Filtering;
using DevExpress.Export;
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using System.Windows.Markup;
using SyreVex;
using OmsProtos;
using static MilaBex.UFT_Convertor;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MLOpenOrdBook.xaml
    /// </summary>
    public sealed partial class MLOpenOrdBook : UFT_DocumentPanel
    {
        /// <summary>
        /// Same instance as NorenStores.mlOpenOrdBookViewModel, created by whichever panel is built
        /// first.
        /// </summary>
        public MLOpenOrdBookViewModel vwA;
        public MLOpenOrdBook()
        {
            InitializeComponent();
            if (NorenStores.mlOpenOrdBookViewModel == null) NorenStores.mlOpenOrdBookViewModel = new MLOpenOrdBookViewModel();
            vwA = NorenStores.mlOpenOrdBookViewModel;
            this.DataContext = vwA;
            // Registers this panel with the view model after DataContext is set.
            vwA.RegisterOrdBook(this);
        }

        /// <summary>
        /// Uses the selected row's OrderNum, or its ParentID when the number is empty; a row with
        /// neither is ignored. The history is cleared before the request is sent.
        /// </summary>
        private void treeListView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            string ordId = string.Empty;
            if (vwA.SelectedItem == null) return;
            ordId = vwA.SelectedItem.OrderNum;
            if (string.IsNullOrEmpty(ordId))
            {
                if (vwA.SelectedItem.ParentID == 0) return;
                ordId = vwA.SelectedItem.ParentID.ToString();
            }
            NorenStores.orderHistoryViewModel.ClearHistory();
            ReqBroker.SendGetOrdHistory(new OnResponse(NorenStores.orderHistoryViewModel.OnOrderHistory), ordId, null);
        }
    }
}
