/*
 * Shows dealer net positions in a DevExpress grid bound to the shared DlrNetPosViewModel from
 * NorenStores. The first invocation refreshes the data, and each "DealerNetPositions" event
 * refreshes it again. View-model events are registered on each invocation and unregistered on
 * close. The Symbol and Account column auto-filters decide which rows are shown: an item passed
 * from market watch, the order book or the fill book filters by its symbol. Choosing an account
 * filters by account, sets the square-off mode and retrieves the filtered list.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for DealerNetPositionsWindow.xaml
    /// </summary>
    public sealed partial class DealerNetPositionsWindow : UFT_DockWindow
    {
        public static string RoleKey { get; } = UFT_Theme.DEALER_NET_POSITIONS;

        private UFT_Stores.DlrNetPosViewModel vm;
        /// <summary>
        /// Makes the first refresh and the privilege setup in OnInvokeDockWindow run once, so later
        /// invocations of the same window skip them.
        /// </summary>
        private bool isFirstTime = true;

        public DealerNetPositionsWindow()
        {
            InitializeComponent();
            vm = NorenStores.dlrNetPosViewModel;
            DataContext = vm;
            vm.AttachView(this);

            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.TRADER_DESK)
                UFT_DataGrid.Focus();
            vm.InitializeView();

            NorenStores.Events.Subscribe(OnRefreshPositions, "DealerNetPositions");
            statusBar.SetHostComponent(this);
        }
        private void ucDealerGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            // The filtered list is retrieved on focus only when rows exist and none is selected. A
            // focused row handle of -2147483645 returns before that.
            if (vm.PositionsList.Count > 0 && vm.SelectedPositionItem == null)
            {
                if (tableView.FocusedRowHandle == -2147483645)
                    return;
                vm.RetreiveFilteredList();
            }
        }

        public override void OnInvokeDockWindow(object[] p)
        {
            base.OnInvokeDockWindow(p);
            // Registration happens on every invocation and is undone in OnDockWindowClose, which
            // keeps each open and close pair balanced.
            vm.ReginsterForViewModelEvents(true);
            if (isFirstTime)
            {
                isFirstTime = false;
                vm.cmdRefresh.Execute(null);
                vm.IsDealerPriv = NorenStores.userData.UserPrivilege == UserPrev.Dealer;
                ucToggleSwitchPendingLmtOrders.Focusable = vm.IsPendingLmtOrdersVisible;
            }
            // This is read on every invocation, not just the first, so a changed
            // MENU_ENABLE_SQROFF setting (default false) takes effect the next time the window
            // opens.
            vm.IsUserHasSqrOffPrivilege = NorenStores.settingsStore.GetValue(UFTConstants.MENU_ENABLE_SQROFF, false);
            // Clears the Symbol filter first (Like with an empty value). A plain invocation then
            // shows every symbol, and a passed item narrows it to an exact match.
            UpdateTreeFilter();
            UFT_Helper.THREAD_TIMER.Invoke(200, () => UFT_DataGrid.Focus());
            // With a null or empty array the filter stays cleared. Only the first element is
            // checked, and any other type leaves the filter as it is.
            if (p == null || (p != null && p.Length == 0)) return;
            object p0 = p[0];
            if (p0 is UFT_Stores.MarketWatchItem mw)
                UpdateTreeFilter(mw.Trading_Symbol);
            else if (p0 is UFT_Stores.OrderBookItem ob)
                UpdateTreeFilter(ob.TradingSymbol);
            else if (p0 is UFT_Stores.FillBookItem fb)
                UpdateTreeFilter(fb.TradingSymbol);
        }


        private void UpdateTreeFilter()
        {
            UpdateTreeFilter("Symbol", string.Empty, false);
        }

        internal void UpdateTreeFilter(string symbol)
        {
            // A null or empty symbol leaves the current filter untouched instead of clearing it.
            if (string.IsNullOrEmpty(symbol)) return;
            UpdateTreeFilter("Symbol", symbol);
        }
        private void UpdateTreeFilter(string column, string symbol, bool exactMatch = true)
        {
            // An empty value always uses Like, whatever exactMatch says. For example, ("Symbol",
            // "ABC") uses Equals, while ("Account", "", false) uses Like with an empty value.
            ClauseType filterCriteria = exactMatch ? ClauseType.Equals : ClauseType.Like;
            if (string.IsNullOrEmpty(symbol))
                filterCriteria = ClauseType.Like;
            UFT_DataGrid.Columns[column].AutoFilterCriteria = filterCriteria;
            UFT_DataGrid.Columns[column].AutoFilterValue = symbol;
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            vm.ReginsterForViewModelEvents(false);
        }

        public override bool BeforeInvokeDockWindow(object[] arg)
        {
            // Any privilege other than TRADER_DESK or Dealer gets a warning box and returns false,
            // so the window does not open.
            if (NorenStores.userData.UserPrivilege != UserPrev.TRADER_DESK && NorenStores.userData.UserPrivilege != UserPrev.Dealer)
            {
                UFT_Helper.ShowMessageBox(null, "Only for Dealer accounts.",
                    "Dealer Positions Window", IconType.Warning);
                return false;
            }
            return base.BeforeInvokeDockWindow(arg);
        }

        private void TreeListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                FillAllAccount();
        }


        private void UFT_DataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            vm.IsNetPosInteropSelected = false;
            vm.sqrOffPosItem = null;
            // Square-off state is reset first. It is set again only when the command can execute
            // and at most one net position is selected. Interop is flagged only if that item has a
            // non-blank UniqueKey.
            if (vm.cmdClickSquareOffNetPos.CanExecute() && vm.SelectedNetPositionItems.Count <= 1)
            {
                if (vm.SelectedPositionItem != null)
                {
                    vm.sqrOffPosItem = vm.SelectedPositionItem;
                    vm.IsNetPosInteropSelected = !string.IsNullOrWhiteSpace(vm.SelectedPositionItem.UniqueKey);
                }
            }
        }
        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (vm.SelectedPositionItem == null) return;

            // The order page opens only when the item's exchange segment is enabled for the user.
            // Otherwise the double-click does nothing.
            if (NorenStores.userData.IsExchSegEnabled(vm.SelectedPositionItem.ExchSeg))
                UFT_Invoker.InvokeOrderPage1(vm.SelectedPositionItem, true, string.Empty);
        }


        private void UFT_DataGrid_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            FillAllAccount();
        }


        private void tableView_RowDoubleClick_1(object sender, RowDoubleClickEventArgs e)
        {
            FillAllAccount();
        }

        private void FillAllAccount()
        {
            if (UFT_DataGrid == null || vm.SelectedAccountId == null) return;
            // Each matching branch overwrites this criteria through UpdateTreeFilter. If no branch
            // matches, it stays Equals with the previous filter value.
            UFT_DataGrid.Columns["Account"].AutoFilterCriteria = ClauseType.Equals;
            // Selecting ID 1 or 2 clears the Account filter. Selecting an entry whose ParentID is
            // 1 or 2 filters to its exact AcctID. Group 1 passes true to SetTiSqrOff and group 2
            // passes false.
            if (vm.SelectedAccountId.ID == 1)
            {
                UpdateTreeFilter("Account", string.Empty, false);
                vm.SetTiSqrOff(true);
            }
            else if (vm.SelectedAccountId.ID == 2)
            {
                UpdateTreeFilter("Account", string.Empty, false);
                vm.SetTiSqrOff(false);
            }
            else if (vm.SelectedAccountId.ParentID == 1)
            {
                UpdateTreeFilter("Account", vm.SelectedAccountId.AcctID);
                vm.SetTiSqrOff(true);
            }
            else if (vm.SelectedAccountId.ParentID == 2)
            {
                UpdateTreeFilter("Account", vm.SelectedAccountId.AcctID);
                vm.SetTiSqrOff(false);
            }
            vm.RetreiveFilteredList();
        }

        private void DockWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F6 && e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.None)
            {
                UFT_Stores.PositionsItem item = vm.SelectedPositionItem;
                // F6 with no modifiers charts the selected position, or the first row if none is
                // selected. Handled is set only when an item is found.
                if (item == null && vm.PositionsList.Count > 0)
                    item = vm.PositionsList[0];

                if (item == null) return;
                e.Handled = true;
                UFT_Invoker.InvokeChart(item.mwItem);
            }
        }

        private void OrderDate_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "OrderDate")
            {
                // Convert values to DateTime objects 
                // and perform a custom comparison
                e.Result = System.Collections.Comparer.Default.Compare(
                    MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()),
                    MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
                // The values are compared as converted long date-times rather than as strings.
                // Other columns keep the default sort because Handled stays false for them.
                e.Handled = true;
            }
        }

        private void OnRefreshPositions()
        {
            vm.RefreshPositions();
        }
    }
}
