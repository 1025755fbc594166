/*
 * Two window code-behinds for multi-leg orders. MultiLegOrderBook binds to the shared view model
 * from NorenStores and narrows the grids of its open-orders and completed-orders panels. Every
 * search path ends in SearchBluLineOrderId, which sets a column's auto-filter on whichever panels
 * exist. When the window is invoked, the order-id filters are reset first and then rebuilt from
 * the argument's type. MultiLegOrderEntry creates a fresh entry view model and publishes it in
 * NorenStores, wires the scrip and client search boxes, and shows or hides leg rows to match the
 * chosen leg count.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MultiLegOrderBook.xaml
    /// </summary>
    public sealed partial class MultiLegOrderBook : UFT_DockWindow
    {
        private MultiLegOrderBookViewModel viewModel;

        public static string RoleKey
        {
            get { return "MultiLegOrderBook"; }
        }

        public MultiLegOrderBook()
        {
            InitializeComponent();
            // SetView gives the shared view model a reference back to this window before it
            // becomes the DataContext, so the view model can reach the panels used below.
            viewModel = NorenStores.multiLegOrderBookViewModel;
            viewModel.SetView(this);
            this.DataContext = viewModel;
        }

        // On select any order in blu-order book show the basket trade detail
        // If BasketOrderId is available then use that otherwise use Line order id.
        private void GridNone_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            string ordNo = string.Empty;

            if (viewModel.SelectedItem == null)
                return;

            // Basket Order No
            ordNo = viewModel.SelectedItem.OrderNum;
            // An empty basket order number falls back to the parent (line) order id; a ParentID of
            // 0 means there is nothing to look up. Example: OrderNum "" and ParentID 1234 request
            // history for "1234".
            if (string.IsNullOrEmpty(ordNo))
            {
                // if empty then use parentid => blu line order
                if (viewModel.SelectedItem.ParentID == 0)
                    return;

                ordNo = viewModel.SelectedItem.ParentID.ToString();
            }

            // The history window's list is emptied before the history request is sent.
            NorenStores.orderHistoryViewModel.ClearHistory();
            // The results are delivered to the history view model's OnOrderHistory callback, not
            // to this window.
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, ordNo, null);
        }

        #region Search Context

        /// <summary>
        /// A null or empty order number becomes an empty BeginsWith filter, which every value
        /// matches.
        /// </summary>
        internal void SearchByContext(string orderNo)
        {
            if (string.IsNullOrEmpty(orderNo))
                orderNo = string.Empty;

            SearchBluLineOrderId("OrdId", orderNo, true);
        }

        /// <summary>
        /// OrdId, BasketOrdId and LineOrdId are always set, and a null or empty value turns into an
        /// empty BeginsWith filter. SubLineOrdId is touched only when a value is given, so without
        /// one any earlier SubLineOrdId filter stays unless a reload ran first.
        /// </summary>
        internal void SearchByContext(string orderNo, string blulineOrderNo, string blu_child_ordid, string underteaParentId)
        {
            if (string.IsNullOrEmpty(orderNo))
                orderNo = string.Empty;

            SearchBluLineOrderId("OrdId", orderNo, true);
            SearchBluLineOrderId("BasketOrdId", blulineOrderNo, true);
            SearchBluLineOrderId("LineOrdId", blu_child_ordid, true);

            if (!string.IsNullOrEmpty(underteaParentId))
                SearchBluLineOrderId("SubLineOrdId", underteaParentId, true);
        }

        internal void SearchByContext(LineBookItem? mq)
        {
            if (mq == null)
                return;

            // Items that are not UnderTea filter on the basket, line and optional sub-line ids.
            // UnderTea items filter on Pid alone.
            if (mq.bIsUnderTea == false)
            {
                SearchBluLineOrderId("BasketOrdId", mq.BasketOrdId, true);
                SearchBluLineOrderId("LineOrdId", mq.LineOrdId, true);
                if (!string.IsNullOrEmpty(mq.SubLineOrdId))
                {
                    SearchBluLineOrderId("SubLineOrdId", mq.SubLineOrdId, true);
                }
            }
            else
            {
                SearchBluLineOrderId("Pid", mq.Pid, true);
            }
        }

        /// <summary>
        /// Resets the five order-id columns to an empty BeginsWith filter. UserId is not in this
        /// list, so the user filter set by the Loaded handlers survives a reload.
        /// </summary>
        internal void SearchByContextReload()
        {
            SearchBluLineOrderId("OrdId", string.Empty, false);
            SearchBluLineOrderId("BasketOrdId", string.Empty, false);
            SearchBluLineOrderId("LineOrdId", string.Empty, false);
            SearchBluLineOrderId("SubLineOrdId", string.Empty, false);
            SearchBluLineOrderId("Pid", string.Empty, false);
        }

        private void SearchBluLineOrderId(string columnName, string searchText, bool appendFilter)
        {
            // appendFilter selects an exact Equals match; otherwise BeginsWith is used. Empty text
            // always forces BeginsWith. Example: ("OrdId", "123", true) gives Equals "123", while
            // ("OrdId", "", true) gives BeginsWith "".
            ClauseType filterType = (appendFilter) ? ClauseType.Equals : ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(searchText))
                filterType = ClauseType.BeginsWith;

            // The same filter goes to each panel that exists. Both grids must have a column with
            // this name, because the indexer is not checked.
            if (viewModel?.openOrdersPanel != null)
            {
                viewModel.openOrdersPanel.OrderBookTreeGrid.Columns[columnName].AutoFilterCriteria = filterType;
                viewModel.openOrdersPanel.OrderBookTreeGrid.Columns[columnName].AutoFilterValue = searchText;
            }
            if (viewModel?.completedOrdersPanel != null)
            {
                viewModel.completedOrdersPanel.ordBookGrid.Columns[columnName].AutoFilterCriteria = filterType;
                viewModel.completedOrdersPanel.ordBookGrid.Columns[columnName].AutoFilterValue = searchText;
            }
        }

        #endregion Search Context

        // The following code is for dockWindow internal loader
        private void Loaded_AlignUser(object sender, RoutedEventArgs e)
        {
            // Both panels must exist. The grids are then limited to rows whose UserId exactly
            // equals the logged-in user.
            if (viewModel.openOrdersPanel != null && viewModel.completedOrdersPanel != null)
                SearchBluLineOrderId("UserId", NorenStores.userData.LoggedInUser, true);
        }

        private void Loaded_AlignAll(object sender, RoutedEventArgs e)
        {
            // Clears the UserId filter by setting an empty BeginsWith value.
            if (viewModel.openOrdersPanel != null && viewModel.completedOrdersPanel != null)
                SearchBluLineOrderId("UserId", String.Empty, false);
        }

        #region BaseClass Override

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            // Order-id filters from the previous invocation are cleared before the new arguments
            // are applied, so filters from different calls never add up.
            SearchByContextReload();

            if (args != null && args.Length > 0)
            {
                if (args[0] is MarketWatchItem item)
                {
                    // A market-watch item filters by its trading symbol on OrdId only when its
                    // OptionType is "XX". Any other market-watch item leaves just the reset.
                    if (item.ScripInfo.OptionType == "XX")
                    {
                        SearchByContext(item.Trading_Symbol);
                        return;
                    }
                }
                else if (args[0] is LineBookItem mqbook)
                {
                    if (mqbook != null)
                    {
                        SearchByContext(mqbook);
                        return;
                    }
                }
                else if (args[0] is BluBookItem item1)
                {
                    if (item1 != null)
                    {
                        // A basket item filters only on its BasketOrdId; the other passed columns
                        // get empty BeginsWith filters.
                        SearchByContext(string.Empty, item1.BasketOrdId, null, null);
                        return;
                    }
                }
                else if (args[0] is Dictionary<string, string> dictItem)
                {
                    if (dictItem != null && dictItem.Count > 0)
                    {
                        // Each dictionary key is used as a column name and each value as an exact
                        // Equals filter.
                        foreach (var entry in dictItem)
                        {
                            SearchBluLineOrderId(entry.Key, entry.Value, true);
                        }
                    }
                }
                else
                {
                    return;
                }
            }
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            // On every activation change the view model is asked to redock its panels.
            viewModel?.RedockPanels();
        }

        public void OrderForm_Open()
        {
            // Does nothing until the open-orders panel exists. Otherwise it clears the
            // completed-orders selection, activates the open panel and focuses its first row.
            if (viewModel.openOrdersPanel == null)
                return;

            viewModel.completedOrdersPanel?.ordBookView.ClearSelection();
            DockLayout.DockController.Activate(viewModel.openOrdersPanel, true);
            viewModel.openOrdersPanel?.treeListView.Focus();
            viewModel.openOrdersPanel?.treeListView.SelectFirstRow();
        }

        public override void OnMainWinLoadedComplete()
        {
            // Live data shaping is enabled before the base class finishes its main-window-loaded
            // handling.
            viewModel?.EnableLiveDataShaping();

            base.OnMainWinLoadedComplete();
        }

        #endregion
    }

    /// <summary>
    /// Interaction logic for MultiLegOrderEntry.xaml
    /// </summary>
    public sealed partial class MultiLegOrderEntry : WindowBase
    {
        public MultiLegOrderEntry()
        {
            InitializeComponent();
            // Each construction replaces the view model stored in NorenStores, unlike the order
            // book, which reuses the shared one.
            NorenStores.multiLegOrderEntryViewModel = new MultiLegOrderEntryViewModel();
            this.DataContext = NorenStores.multiLegOrderEntryViewModel;
            NorenStores.multiLegOrderEntryViewModel.AttachView(this);

            // Line 1
            ScripSearchBox_1.SetOkName(NorenStores.scripsDb);
            // Line 2
            ScripSearchBox_2.SetOkName(NorenStores.scripsDb);
            // Line 3
            ScripSearchBox_3.SetOkName(NorenStores.scripsDb);
            // Line 4
            ScripSearchBox_4.SetOkName(NorenStores.scripsDb);

            // Client ID
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            // Changes to the client box are pushed to the view model's ProcessAccUidChange.
            clientSearchBox.RegisterValueChangedAction(NorenStores.multiLegOrderEntryViewModel.ProcessAccUidChange);
        }

        private void exchSelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            string selText = string.Empty;
            if (exch_1.SelectedItem == null)
                return;

            selText = exch_1.SelectedItem.ToString();

            // reset all bocomes - bcz of null code
            ScripSearchBox_1.ResetWatchScrip();
            ScripSearchBox_2.ResetWatchScrip();
            ScripSearchBox_3.ResetWatchScrip();
            ScripSearchBox_4.ResetWatchScrip();

            // All four search boxes are limited to the newly selected exchange.
            ScripSearchBox_1.SetExchangeFilter(selText);
            ScripSearchBox_2.SetExchangeFilter(selText);
            ScripSearchBox_3.SetExchangeFilter(selText);
            ScripSearchBox_4.SetExchangeFilter(selText);
        }

        private void exchSelectionChanged_2(object sender, SelectionChangedEventArgs e)
        {
            string selText = string.Empty;
            if (exch_2.SelectedItem == null)
                return;

            selText = exch_2.SelectedItem.ToString();
            // The selected leg count decides which rows are visible. "1 LEG" resets search boxes 3
            // and 4, and "2 LEG" resets box 4, so legs that are hidden keep no scrip. "3 LEG"
            // shows every row and resets nothing. Any other text leaves the rows unchanged.
            switch (selText)
            {
                case "1 LEG":
                    {
                        row_2.Visibility = Visibility.Visible;
                        row_3.Visibility = Visibility.Visible;
                        row_4.Visibility = Visibility.Collapsed;
                        row_5.Visibility = Visibility.Collapsed;
                        ScripSearchBox_3.ResetWatchScrip();
                        ScripSearchBox_4.ResetWatchScrip();
                    }
                    break;
                case "2 LEG":
                    {
                        row_2.Visibility = Visibility.Visible;
                        row_3.Visibility = Visibility.Visible;
                        row_4.Visibility = Visibility.Visible;
                        row_5.Visibility = Visibility.Collapsed;
                        ScripSearchBox_4.ResetWatchScrip();
                    }
                    break;
                case "3 LEG":
                    {
                        row_2.Visibility = Visibility.Visible;
                        row_3.Visibility = Visibility.Visible;
                        row_4.Visibility = Visibility.Visible;
                        row_5.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        public override void WindowClosing()
        {
            // The view model is told the window is closing before the base class closes it.
            NorenStores.multiLegOrderEntryViewModel?.WindowClosing();
            base.WindowClosing();
        }
    }
}
