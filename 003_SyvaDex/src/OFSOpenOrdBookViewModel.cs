/*
 * Backs an open-order grid: it holds the single and multiple row selection, exposes commands that
 * act on the selected order, and either sends requests through MilaBex.OrderBroker or forwards
 * them to shared view models in NorenStores. The constructor wires each command to its Exec method
 * and registers OFSOrdersStore_GetGridRowHandle with the order store, which uses true to snapshot
 * the selection and false to restore it by display index. Initialise must supply the view before
 * the restore path or sethandle runs, since both dereference open_ord_book. The open-order count
 * and the modify and cancel commands are shared with NorenStores.ofsOrderBookViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyreVex;

namespace SyvaDex
{
    public sealed class OFSOpenOrdBookViewModel : BaseWinViewModel
    {
        /// <summary>
        /// View set by Initialise; it stays null until then, so grid restore and sethandle depend
        /// on that call.
        /// </summary>
        OFSOpenOrdBook open_ord_book;
        int _iOpenOrd;

        /// <summary>
        /// Selection saved by the snapshot branch of OFSOrdersStore_GetGridRowHandle and used later
        /// to reselect the same item.
        /// </summary>
        UFT_Stores.OrderBookItem _prevSelectedItem = null;
        UFT_Stores.OrderBookItem _selectedItem = null;
        ObservableCollection<UFT_Stores.OrderBookItem> _selectedItems = null;

        /// <summary>
        /// Copy of SelectedItems taken at snapshot time, so the multi-selection can be handed back
        /// to the grid after the live collection changes.
        /// </summary>
        public List<object> AllSelectedItems = new List<object>();
        RCommand<object> _cmdAcceptOrder;
        RCommand<object> _cmdOrderHistory;
        RCommand<object> _cmdRejectOrder;
        RCommand<object> _cmdReGenerateOrder;
        RCommand<object> _cmdExitOrder;
        RCommand<object> _cmdOrderLinkBlu;
        RCommand<object> _cmdModifyPrice;
        RCommand<object> _cmdRiskViolations;


        public OFSOpenOrdBookViewModel()
        {
            // Commands are assigned through their property setters, so each assignment also raises
            // a change notification.
            cmdOrderHistory = new(method: ExecOrderHistory);
            cmdAcceptOrder = new(method: ExecAcceptOrder);
            cmdRejectOrder = new(method: ExecRejectOrder);
            cmdReGenerateOrder = new(method: ExecReGenerateOrder);
            cmdExitOrder = new(method: ExecOrderExit);
            cmdOrderLinkBlu = new(method: ExecuteOrderLinkBlu);
            cmdModifyPrice = new(method: ExecuteModifyPrice);
            cmdRiskViolations = new(method: ExecuteRiskViolations);

            SelectedItems = new ObservableCollection<UFT_Stores.OrderBookItem>();

            // Hooks this instance into the order store's selection save and restore; a later
            // instance registering here replaces this one.
            UFT_Stores.OFSOrdersStore.getGridRowHandle = OFSOrdersStore_GetGridRowHandle;
        }

        /// <summary>
        /// Does nothing without a selection; otherwise the selected order is passed as the argument
        /// to the window being opened.
        /// </summary>
        void ExecuteRiskViolations(object obj)
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), SelectedItem);
        }


        /// <summary>
        /// With true, it records the current single and multiple selection. With false, it looks up
        /// where the saved item now sits in display order and asks the grid to reselect it along
        /// with the saved set. It returns false only when nothing was saved.
        /// </summary>
        bool OFSOrdersStore_GetGridRowHandle(bool isolate)
        {
            if (isolate)
            {
                prevSelectedItem = SelectedItem;

                if (SelectedItems != null)
                {
                    // Clear then AddRange replaces the snapshot instead of adding to it, so
                    // repeated snapshots never accumulate duplicates.
                    AllSelectedItems.Clear();
                    AllSelectedItems.AddRange(SelectedItems);
                }
            }
            else
            {
                if (prevSelectedItem == null)
                    return false;

                // The index is looked up again because the saved item's display position can
                // differ from where it was when the snapshot was taken.
                var new_idx = SyvaDex.UFT_Stores.OFSOrdersStore.OrdersList.GetDisplayIndex(prevSelectedItem);

                open_ord_book.grid.UpdateSelectedRow(prevSelectedItem, new_idx, AllSelectedItems);
            }
            return true;
        }

        /// <summary>
        /// Count of open orders; an unchanged value returns early, so neither a notification nor
        /// the mirror below fires.
        /// </summary>
        public int iOpenOrd
        {
            get => _iOpenOrd;
            set
            {
                if (_iOpenOrd == value)
                    return;

                _iOpenOrd = value;

                RaisePropertyChanged();

                // Unlike the null-conditional command getters, this access requires
                // NorenStores.ofsOrderBookViewModel to exist whenever the value changes.
                NorenStores.ofsOrderBookViewModel.iOpenOrd = _iOpenOrd;
            }
        }

        internal void Initialise(OFSOpenOrdBook ext_ord)
        {
            open_ord_book = ext_ord;
        }

        /// <summary>
        /// Exposes the store's shared list directly, so every reader sees the same collection
        /// instance.
        /// </summary>
        public NorenCollection<UFT_Stores.OrderBookItem> OrdersList => UFT_Stores.OFSOrdersStore.OrdersList;
        public UFT_Stores.OrderBookItem prevSelectedItem
        {
            get => _prevSelectedItem;
            set
            {
                if (object.Equals(_prevSelectedItem, value))
                    return;
                _prevSelectedItem = value;
                RaisePropertyChanged();
            }
        }
        public UFT_Stores.OrderBookItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Skipping equal values keeps bound controls from receiving redundant
                // notifications when the grid reassigns the same row.
                if (object.Equals(_selectedItem, value))
                    return;

                _selectedItem = value;

                RaisePropertyChanged();
            }
        }
        public ObservableCollection<UFT_Stores.OrderBookItem> SelectedItems
        {
            get => _selectedItems;
            set
            {
                if (object.Equals(_selectedItems, value))
                    return;
                _selectedItems = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Both commands come from the shared order book view model and are null until it exists.
        /// </summary>
        public RCommand<object> cmdModifyOrder => NorenStores.ofsOrderBookViewModel?.cmdModifyOrder;
        public RCommand<object> cmdCancelOrder => NorenStores.ofsOrderBookViewModel?.cmdCancelOrder;
        public RCommand<object> cmdAcceptOrder
        {
            get => _cmdAcceptOrder;
            set
            {
                if (object.Equals(_cmdAcceptOrder, value))
                    return;
                _cmdAcceptOrder = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdOrderHistory
        {
            get => _cmdOrderHistory;
            set
            {
                if (object.Equals(_cmdOrderHistory, value))
                    return;
                _cmdOrderHistory = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdRejectOrder
        {
            get => _cmdRejectOrder;
            set
            {
                if (object.Equals(_cmdRejectOrder, value))
                    return;
                _cmdRejectOrder = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdReGenerateOrder
        {
            get => _cmdReGenerateOrder;
            set
            {
                if (object.Equals(_cmdReGenerateOrder, value))
                    return;
                _cmdReGenerateOrder = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdExitOrder
        {
            get => _cmdExitOrder;
            set
            {
                if (object.Equals(_cmdExitOrder, value))
                    return;
                _cmdExitOrder = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdOrderLinkBlu
        {
            get => _cmdOrderLinkBlu;
            set
            {
                if (object.Equals(_cmdOrderLinkBlu, value))
                    return;
                _cmdOrderLinkBlu = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdModifyPrice
        {
            get => _cmdModifyPrice;
            set
            {
                if (object.Equals(_cmdModifyPrice, value))
                    return;
                _cmdModifyPrice = value;
                RaisePropertyChanged();
            }
        }
        public RCommand<object> cmdRiskViolations
        {
            get => _cmdRiskViolations;
            set
            {
                if (object.Equals(_cmdRiskViolations, value))
                    return;
                _cmdRiskViolations = value;
                RaisePropertyChanged();
            }
        }

        #region commands
        /// <summary>
        /// Sends an accept request only for a selected order whose AllowAcceptOrder check passes;
        /// the true argument marks it as accept.
        /// </summary>
        public void ExecAcceptOrder(object obj)
        {
            if (SelectedItem == null)
                return;

            if (!SelectedItem.AllowAcceptOrder())
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, true);

            UFT_Helper.ShowMessageBox(App.MainWindow, "Trader Web", $"Accept Request placed for order number { SelectedItem.OrderNum }",
                             MilaBex.NorenConstants.IconType.Success);
        }

        public void ExecRejectOrder(object obj)
        {
            if (SelectedItem == null)
                return;

            if (!SelectedItem.AllowAcceptOrder())
                return;

            // The request is sent only when the confirmation dialog returns 1; any other result
            // abandons the rejection.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, title: "Order Rejection", body:
                $"This action will reject the order no [ { SelectedItem.OrderNum } ].\n\nProceed ?",
                MilaBex.NorenConstants.MsgBoxButtons.OkCancel, MilaBex.NorenConstants.IconType.Warning) != 1)
                return;

            // The false argument to the same broker call marks the request as a rejection.
            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, false);

            UFT_Helper.ShowMessageBox(App.MainWindow, "Trader Web", $"Reject Request placed for order number { SelectedItem.OrderNum }",
                             MilaBex.NorenConstants.IconType.Success);
        }

        /// <summary>
        /// Builds a RedSqroff message with the product converted to its ProdCode form and sends it
        /// as a regenerate request.
        /// </summary>
        public void ExecReGenerateOrder(object obj)
        {
            if (SelectedItem == null)
                return;

            OmsProtos.RedSqroff trade = new OmsProtos.RedSqroff()
            {
                Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, MilaBex.NorenConstants.UFTDataForm.ProdCode)
            };
            // Orders of the 9PM or ris type are identified by SnoNorenOrdNum, while others use
            // OrderNum; for example, a ris order with SnoNorenOrdNum "123" is sent with
            // NorenOrdNum 123. UInt64.Parse throws if the chosen string is not an unsigned
            // integer.
            if (SelectedItem.SnoOrderType == UFTConstants.SnoOrderTypes_9PM || SelectedItem.SnoOrderType == UFTConstants.SnoOrderTypes_ris)
            {
                trade.NorenOrdNum = UInt64.Parse(SelectedItem.SnoNorenOrdNum);
            }
            else
            {
                trade.NorenOrdNum = UInt64.Parse(SelectedItem.OrderNum);
            }

            UFT_Helper.ShowLogMessage($"OFSOpenOrdBookViewModel_ExecReGenerateOrder :: NorenOrdNum = {trade.NorenOrdNum.ToString()} ");

            MilaBex.OrderBroker.SendReGenerateOrders(trade);
        }
        /// <summary>
        /// Same message construction as regeneration, but gated by AllowExitOrder and sent with
        /// SendSnoCloseOrders.
        /// </summary>
        public void ExecOrderExit(object obj)
        {
            if (SelectedItem == null)
                return;

            if (!SelectedItem.AllowExitOrder())
                return;


            OmsProtos.RedSqroff trade = new OmsProtos.RedSqroff()
            {
                Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, MilaBex.NorenConstants.UFTDataForm.ProdCode)
            };
            if (SelectedItem.SnoOrderType == UFTConstants.SnoOrderTypes_9PM || SelectedItem.SnoOrderType == UFTConstants.SnoOrderTypes_ris)
            {
                trade.NorenOrdNum = UInt64.Parse(SelectedItem.SnoNorenOrdNum);
            }
            else
            {
                trade.NorenOrdNum = UInt64.Parse(SelectedItem.OrderNum);
            }

            UFT_Helper.ShowLogMessage($"OFSOpenOrdBookViewModel_ExecOrderExit :: NorenOrdNum = {trade.NorenOrdNum.ToString()} ");

            MilaBex.OrderBroker.SendSnoCloseOrders(trade);
        }
        public void ExecOrderHistory(object obj)
        {
            // SelectedItem is forwarded even when null, and the call is skipped entirely when the
            // shared view model is absent.
            NorenStores.ofsOrderBookViewModel?.OrderHistoryCmd(SelectedItem);
        }
        public void ExecuteOrderLinkBlu(object obj)
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Order Book", UFT_Helper.CheckForSelection, MilaBex.NorenConstants.IconType.Info);

                return;
            }

            // Created lazily and stored in NorenStores, so later link actions reuse the same
            // instance.
            if (NorenStores.orderLinkViewModel == null)
                NorenStores.orderLinkViewModel = new OrderLinkViewModel();

            NorenStores.orderLinkViewModel.LinkOrder(SelectedItems);
        }
        /// <summary>
        /// Filters the selection down to orders that can share one price edit, validates each
        /// against its market watch item on the STA thread, and opens the modify window only if at
        /// least one passes.
        /// </summary>
        public void ExecuteModifyPrice(object obj)
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Order Book", UFT_Helper.CheckForSelection, MilaBex.NorenConstants.IconType.Info);

                return;
            }

            List <UFT_Stores.OrderBookItem> items = new List<UFT_Stores.OrderBookItem>();
            // True only for a single selection; DataIsValid_Expiry receives it below.
            bool flag = SelectedItems.Count == 1;

            // The first selected row sets the symbol every other row must match.
            string sym = SelectedItems[0].TradingSymbol;

            foreach (var item in SelectedItems)
            {
                // An item is kept when it is non-null, has the first row's symbol, is not an MTFBO
                // or TFBO product and is not priced SL_MKT. For example, with three rows for X, X
                // and Y, the two X rows are kept and flag is false.
                if (item != null &&
                    item.TradingSymbol == sym &&
                    item.Product != UFTConstants.UFT_ProdTypes_MTFBO &&
                    item.Product != UFTConstants.UFT_ProdTypes_TFBO &&
                    item.PriceType != UFTConstants.OrderType.SL_MKT)
                {
                    items.Add(item);
                }
            }

            // Reached when even the first row fails the product or price-type filter, since any
            // non-null first row matches its own symbol.
            if (items.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Order Book", $"Please select same Script { sym }", MilaBex.NorenConstants.IconType.Info);

                return;
            }

            if (NorenStores.obModifyPriceViewModel == null)
                NorenStores.obModifyPriceViewModel = new OBModifyPriceViewModel();

            // Clearing first stops orders from an earlier use of the shared view model from mixing
            // with this selection.
            NorenStores.obModifyPriceViewModel.ClearItems();

            UFT_Helper.RunOnStaThreadWhenReady(100, () =>
            {
                foreach (var item in items)
                {
                    var mw = ScripsStore.GetByToken(item.Exchange, item.Token);

                    // The subscription is keyed by this view model's hash code.
                    UFT_Stores.MarketWatchStore.UpdateSubscription(mw, GetHashCode(), true, false, false);

                    if (item.DataIsValid_Expiry(mw, flag))
                    {
                        NorenStores.obModifyPriceViewModel.AddOrderItem(item);
                    }
                }

                // If every order failed validation, the window is not opened.
                if (NorenStores.obModifyPriceViewModel.OrderItemsList.Count == 0)
                    return;

                NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("1vxMNIImbSuHp7g60yTgEA=="), null);

                // The window's scrip comes from the first accepted order's market watch item.
                NorenStores.obModifyPriceViewModel.SetScrip(NorenStores.obModifyPriceViewModel.OrderItemsList[0]?.mwItem);
            });
        }


        #endregion

        /// <summary>
        /// Selects the first visible row in the view model and the grid, then moves keyboard focus
        /// to it. It returns early when there are no visible rows or the first row is not an order
        /// item.
        /// </summary>
        public void sethandle()
        {
            if (open_ord_book.tableView.DataControl.VisibleItems == null)
                return;
            if (open_ord_book.tableView.DataControl.VisibleItems.Count == 0)
                return;

            if (open_ord_book.tableView.DataControl.VisibleItems[0] is not UFT_Stores.OrderBookItem item)
                return;

            SelectedItem = item;
            open_ord_book.grid.SelectedItem = item;
            int disp_idx = UFT_Stores.OFSOrdersStore.OrdersList.GetDisplayIndex(item);
            // A negative display index means the item is not in the shared orders list, so the
            // selection is set but focus stays where it was.
            if (disp_idx < 0)
                return;

            // The display index is converted to the grid's row handle because FocusedRowHandle
            // takes a handle, not a list position.
            var rh = open_ord_book.grid.GetRowHandleByListIndex(disp_idx);
            open_ord_book.tableView.FocusedRowHandle = rh;
        }
    }
}
