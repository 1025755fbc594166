/*
 * Drives the open-orders window: the order list is the shared collection from OrdersStore, and the
 * window's selection and grid contents are turned into order actions sent through
 * MilaBex.OrderBroker, NorenStores.norenBroker and other view models kept on NorenStores. Accept,
 * reject, regenerate, exit and risk actions work on SelectedItem and return when it is null, while
 * price modification uses SelectedItems. Filtered cancel, link, unlink, first-row selection and
 * CSV export read rows from the OpenOrdBook window handed to SetView, so that call has to come
 * before them. Modify and cancel commands, order history and the iOpenOrd count are shared with
 * NorenStores.orderBookViewModel.
 */
using OmsProtos;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyvaDex.UFT_Stores;
using System.Windows;
using Microsoft.Win32;
using DevExpress.Xpf.Grid;
using System.Collections.ObjectModel;
using System.Text;

namespace SyvaDex
{
    public sealed class OpenOrdBookViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Each command only forwards its parameter to the matching method, except cmdBasketExport,
        /// which takes none. SelectedItems starts as an empty collection, so ModifyPrice1 reports
        /// an empty selection instead of meeting null.
        /// </summary>
        public OpenOrdBookViewModel()
        {
            this.cmdOrderHistory = new(null, (x) => { ShowOrderHistory(x); });
            this.cmdBasketExport = new(() => { BasketExport(); });
            this.cmdAcceptOrder = new(null, (x) => { AcceptOrder(x); });
            this.cmdRejectOrder = new(null, (x) => { RejectOrder(x); });
            this.cmdReGenerateOrder = new(null, (x) => { GenerateOrder(x); });
            this.cmdExitOrder = new(null, (x) => { ExitOrder(x); });
            this.cmdOrderLinkBlu = new(null, (x) => { OrderLinkBlu(x); });
            this.cmdOrderUnlinkBlu = new(null, (x) => { OrderUnlinkBlu(x); });

            this.cmdModifyPrice = new(null, (x) => { ModifyPrice1(x); });

            this.cmdRiskViolations = new(null, (x) => { RiskViolations(x); });
            this.cmdBuyOrdEntry = new(null, (x) => { this.BuyOrderEntry(x); });
            this.cmdSellOrdEntry = new(null, (x) => { this.SellOrderEntry(x); });
            this.cmdCancelFilteredOrds = new(null, (x) => { this.CancelFilteredOrds(x); });
            this.SelectedItems = new();
        }
        /// <summary>
        /// Opens the buy ticket for this window's selection or, when nothing is selected here, for
        /// the selection of the main order book view model, which may itself be null. The method
        /// returns without opening anything when UFT_Helper.IsRoleEnabled reports true for the
        /// decrypted role.
        /// </summary>
        private void BuyOrderEntry(object _parm)
        {
            if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
            {
                return;
            }

            if (this.SelectedItem is null)
            {
                NorenStores.uft_GCommands.OpenBuyOrder(NorenStores.orderBookViewModel?.objCompOrdBook.viewModel.SelectedItem);
            }
            else
            {
                NorenStores.uft_GCommands.OpenBuyOrder(this.SelectedItem);
            }
        }

        /// <summary>
        /// Same flow as BuyOrderEntry, with the same role check and the same fallback to the main
        /// order book selection, but opens the sell ticket.
        /// </summary>
        private void SellOrderEntry(object _parm)
        {
            if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
            {
                return;
            }

            if (this.SelectedItem is null)
            {
                NorenStores.uft_GCommands.OpenSellOrder(NorenStores.orderBookViewModel?.objCompOrdBook.viewModel.SelectedItem);
            }
            else
            {
                NorenStores.uft_GCommands.OpenSellOrder(this.SelectedItem);
            }
        }

        /// <summary>
        /// Opens the window named by the decrypted key for the selected order; nothing happens
        /// without a selection.
        /// </summary>
        private void RiskViolations(object _parm)
        {
            if (this.SelectedItem is null)
            { return; }
            NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), this.SelectedItem);
        }

        private int iOpenOrd_ = 0;

        /// <summary>
        /// Writing this also pushes the value into NorenStores.orderBookViewModel, whose reference is used without
        /// a null check, so qxs has to exist before this setter runs.
        /// </summary>
        public int iOpenOrd
        {
            get { return this.iOpenOrd_; }
            set
            {
                if (this.iOpenOrd_ == value)
                    return;

                this.iOpenOrd_ = value;
                this.OnPropertyChanged("iOpenOrd");

                NorenStores.orderBookViewModel.iOpenOrd = this.iOpenOrd_;
            }
        }
        /// <summary>
        /// Null until SetView runs. CancelFilteredOrds and GetVisibleItems tolerate null through
        /// null checks, whereas OrderLinkBlu, OrderUnlinkBlu and SelectFirstVisibleOrder
        /// dereference it directly.
        /// </summary>
        OpenOrdBook orderBookView;

        internal void SetView(OpenOrdBook w)
        {
            orderBookView = w;
        }

        /// <summary>
        /// Fetched from OrdersStore on every read rather than cached; SelectFirstVisibleOrder calls
        /// the same method to map a visible row back to its display index.
        /// </summary>
        public SyreVex.NorenCollection<OrderBookItem> OrdersList
        {
            get
            {
                return OrdersStore.BookNorenCollection();
            }
        }

        private OrderBookItem? _SelectedItem = null;

        /// <summary>
        /// The equality check keeps assigning the same order from raising a second change
        /// notification; SelectFirstVisibleOrder sets this and the grid's own selection together.
        /// </summary>
        public OrderBookItem? SelectedItem
        {
            get { return this._SelectedItem; }
            set
            {
                if (Object.Equals(this._SelectedItem, value))
                    return;

                this._SelectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }
        ObservableCollection<OrderBookItem>? _SelectedItems = null;

        public ObservableCollection<OrderBookItem>? SelectedItems
        {
            get { return this._SelectedItems; }
            set
            {
                if (Object.Equals(this._SelectedItems, value))
                    return;

                this._SelectedItems = value;
                this.OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// Both this and cmdCancelOrder come from NorenStores.orderBookViewModel, so they are null
        /// while that store is null and otherwise are the main order book's own commands.
        /// </summary>
        public RCommand<object>? cmdModifyOrder
        {
            get
            {
                return NorenStores.orderBookViewModel?.cmdModifyOrder;
            }
        }

        public RCommand<object>? cmdCancelOrder
        {
            get
            {
                return NorenStores.orderBookViewModel?.cmdCancelOrder;
            }
        }

        private RCommand<object>? _cmdCancelFilteredOrds = null;

        public RCommand<object>? cmdCancelFilteredOrds
        {
            get { return this._cmdCancelFilteredOrds; }
            set
            {
                if (Object.Equals(this._cmdCancelFilteredOrds, value))
                    return;

                this._cmdCancelFilteredOrds = value;
                this.OnPropertyChanged("cmdCancelFilteredOrds");
            }
        }

        private RCommand<object>? _cmdAcceptOrder = null;

        public RCommand<object>? cmdAcceptOrder
        {
            get { return this._cmdAcceptOrder; }
            set
            {
                if (Object.Equals(this._cmdAcceptOrder, value))
                    return;

                this._cmdAcceptOrder = value;
                this.OnPropertyChanged("cmdAcceptOrder");
            }
        }

        private RCommand<object>? _cmdOrderHistory = null;

        public RCommand<object>? cmdOrderHistory
        {
            get { return this._cmdOrderHistory; }
            set
            {
                if (Object.Equals(this._cmdOrderHistory, value))
                    return;

                this._cmdOrderHistory = value;
                this.OnPropertyChanged("cmdOrderHistory");
            }
        }

        private RelayCommand? _cmdBasketExport = null;

        public RelayCommand? cmdBasketExport
        {
            get { return this._cmdBasketExport; }
            set
            {
                if (Object.Equals(this._cmdBasketExport, value))
                    return;

                this._cmdBasketExport = value;
                this.OnPropertyChanged("cmdBasketExport");
            }
        }

        private RCommand<object>? _cmdRejectOrder = null;

        public RCommand<object>? cmdRejectOrder
        {
            get { return this._cmdRejectOrder; }
            set
            {
                if (Object.Equals(this._cmdRejectOrder, value))
                    return;

                this._cmdRejectOrder = value;
                this.OnPropertyChanged("cmdRejectOrder");
            }
        }

        private RCommand<object>? _cmdReGenerateOrder = null;

        public RCommand<object>? cmdReGenerateOrder
        {
            get { return this._cmdReGenerateOrder; }
            set
            {
                if (Object.Equals(this._cmdReGenerateOrder, value))
                    return;

                this._cmdReGenerateOrder = value;
                this.OnPropertyChanged("cmdReGenerateOrder");
            }
        }

        private RCommand<object>? _cmdExitOrder = null;

        public RCommand<object>? cmdExitOrder
        {
            get { return this._cmdExitOrder; }
            set
            {
                if (Object.Equals(this._cmdExitOrder, value))
                    return;

                this._cmdExitOrder = value;
                this.OnPropertyChanged("cmdExitOrder");
            }
        }

        private RCommand<object>? _cmdOrderLinkBlu = null;

        public RCommand<object>? cmdOrderLinkBlu
        {
            get { return this._cmdOrderLinkBlu; }
            set
            {
                if (Object.Equals(this._cmdOrderLinkBlu, value))
                    return;

                this._cmdOrderLinkBlu = value;
                this.OnPropertyChanged("cmdOrderLinkBlu");
            }
        }

        private RCommand<object>? _cmdOrderUnlinkBlu = null;

        public RCommand<object>? cmdOrderUnlinkBlu
        {
            get { return this._cmdOrderUnlinkBlu; }
            set
            {
                if (Object.Equals(this._cmdOrderUnlinkBlu, value))
                    return;

                this._cmdOrderUnlinkBlu = value;
                this.OnPropertyChanged("cmdOrderUnlinkBlu");
            }
        }

        private RCommand<object>? _cmdModifyPrice = null;

        public RCommand<object>? cmdModifyPrice
        {
            get
            { return this._cmdModifyPrice; }
            set
            {
                if (Object.Equals(this._cmdModifyPrice, value))
                    return;

                this._cmdModifyPrice = value;
                this.OnPropertyChanged("cmdModifyPrice");
            }
        }

        private RCommand<object>? _cmdRiskViolations = null;

        public RCommand<object>? cmdRiskViolations
        {
            get { return this._cmdRiskViolations; }
            set
            {
                if (Object.Equals(this._cmdRiskViolations, value))
                    return;

                this._cmdRiskViolations = value;
                this.OnPropertyChanged("cmdRiskViolations");
            }
        }
        /// <summary>
        /// Only read by GetVisibleItems, which returns it when there is no view, when the grid
        /// returns no row list, or after an exception.
        /// </summary>
        private ObservableCollection<OrderBookItem>? _ReportSource = null;

        public ObservableCollection<OrderBookItem>? ReportSource
        {
            get { return this._ReportSource; }
            set
            {
                if (Object.Equals(this._ReportSource, value))
                    return;

                this._ReportSource = value;
                this.OnPropertyChanged("ReportSource");
            }
        }
        private RCommand<object>? _cmdBuyOrdEntry = null;

        public RCommand<object>? cmdBuyOrdEntry
        {
            get { return this._cmdBuyOrdEntry; }
            set
            {
                if (Object.Equals(this._cmdBuyOrdEntry, value))
                    return;

                this._cmdBuyOrdEntry = value;
                this.OnPropertyChanged("cmdBuyOrdEntry");
            }
        }

        private RCommand<object>? _cmdSellOrdEntry = null;

        public RCommand<object>? cmdSellOrdEntry
        {
            get { return this._cmdSellOrdEntry; }
            set
            {
                if (Object.Equals(this._cmdSellOrdEntry, value))
                    return;

                this._cmdSellOrdEntry = value;
                this.OnPropertyChanged("cmdSellOrdEntry");
            }
        }

        /// <summary>
        /// Needs a selection that DataValidator.CanReleaseOrder accepts; the accept request goes
        /// out with true, then a status box shows the order number. No confirmation is asked,
        /// unlike RejectOrder.
        /// </summary>
        public void AcceptOrder(object _parm = null)
        {
            if (this.SelectedItem == null)
                return;

            if (!DataValidator.CanReleaseOrder(this.SelectedItem))
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(this.SelectedItem.OrderNum, true);

            UFT_Helper.ShowMessageBox(App.MainWindow, "Status", WpfFuncns.Decrypt("Jvj0z2KS7eah7+2+SI4DlniPOXZ2+arg3so8tR4asKg=") + this.SelectedItem.OrderNum, MilaBex.NorenConstants.IconType.NotifySubscribe);
        }

        /// <summary>
        /// Same checks as AcceptOrder plus a Yes/No confirmation; the request is sent with false
        /// only when the box returns 1, and any other result leaves the order untouched.
        /// </summary>
        public void RejectOrder(object _parm = null)
        {
            if (this.SelectedItem == null)
                return;

            if (!DataValidator.CanReleaseOrder(this.SelectedItem))
                return;

            if (UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("1acWLUPq8MaddOeDTakPyw=="), WpfFuncns.Decrypt("Jvj0z2KS7eaSIvRcXeIxGtGJyA7UZqHx3J+kMWcIdao=") + this.SelectedItem.OrderNum + WpfFuncns.Decrypt("ZNEcI0Is8R6HkzYDM2O4iQ=="), MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Error, true, string.Empty) != 1)
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(this.SelectedItem.OrderNum, false);

            UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("Jvj0z2KS7eah7+2+SI4DlniPOXZ2+arg3so8tR4asKg="), WpfFuncns.Decrypt("GOwffkSkehf1x+HooWQIZXOqZcE5xC8Bv/uniGhZUgc=") + this.SelectedItem.OrderNum, MilaBex.NorenConstants.IconType.NotifySubscribe);
        }

        /// <summary>
        /// Builds a RedSqroff from the selected order, logs its number and sends it for
        /// regeneration. The product is converted in the Orderbook data form before sending.
        /// </summary>
        public void GenerateOrder(object _parm = null)
        {
            if (this.SelectedItem == null)
                return;

            RedSqroff order = new RedSqroff();
            order.Product = ExchProd_Data.ConvertProduct(this.SelectedItem.Product, MilaBex.NorenConstants.UFTDataForm.Orderbook);

            // For the two order types abfb and abfc the number in SnoNorenOrdNum is sent; all
            // others use OrderNum. ulong.Parse throws FormatException if the chosen string is not
            // a whole number, and then no request is sent.
            if (this.SelectedItem.SnoOrderType == UFTConstants.abfb || this.SelectedItem.SnoOrderType == UFTConstants.abfc)
                order.NorenOrdNum = ulong.Parse(this.SelectedItem.SnoNorenOrdNum);
            else
                order.NorenOrdNum = ulong.Parse(this.SelectedItem.OrderNum);

            UFT_Helper.ShowLogMessage(WpfFuncns.Decrypt("N2MTUbQ36K7ODCQIRvXgWmeFSWTHF1S3qPwksWOv0nQ=") + order.NorenOrdNum.ToString(), string.Empty);

            MilaBex.OrderBroker.SendReGenerateOrders(order);
        }

        /// <summary>
        /// Same RedSqroff construction and number choice as GenerateOrder, but first requires
        /// DataValidator.IsProductAllowed and sends the order to SendSnoCloseOrders instead.
        /// </summary>
        public void ExitOrder(object _parm = null)
        {
            if (this.SelectedItem == null)
                return;

            if (!DataValidator.IsProductAllowed(this.SelectedItem))
                return;

            RedSqroff order = new RedSqroff();
            order.Product = ExchProd_Data.ConvertProduct(this.SelectedItem.Product, MilaBex.NorenConstants.UFTDataForm.Orderbook);

            if (this.SelectedItem.SnoOrderType == UFTConstants.abfb || this.SelectedItem.SnoOrderType == UFTConstants.abfc)
                order.NorenOrdNum = ulong.Parse(this.SelectedItem.SnoNorenOrdNum);
            else
                order.NorenOrdNum = ulong.Parse(this.SelectedItem.OrderNum);

            UFT_Helper.ShowLogMessage(WpfFuncns.Decrypt("/8GXy9O4jJ7Lz2BQSgQT8VeFSWTHF1S3qPwksWOv0nQ=") + order.NorenOrdNum.ToString(), string.Empty);

            MilaBex.OrderBroker.SendSnoCloseOrders(order);
        }
        /// <summary>
        /// Cancels every order the grid currently shows under an active filter, after validating
        /// each one and asking once for confirmation. Steps run in order: role check, non-empty
        /// visible rows, non-empty filter string, per-order validation, confirmation, then one
        /// cancel request per order and a single sound at the end.
        /// </summary>
        public void CancelFilteredOrds(object _parm)
        {
            // The required role only has to be one of the user's role items.
            if (!UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("7wo14tR8L68qHfRbBqz7dA==")))
            {
                return;
            }

            // If orderBookView or its grid is null, the count compares as null, not 0, so this
            // check passes and the empty FilterString check below stops the command instead.
            if (this.orderBookView?.OrderGrid?.VisibleItems?.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("edRr1a4DshCzLJX8N4Im/LbkM0KSvVrP+TnwtdZtqa8="), MilaBex.NorenConstants.IconType.Stop);
                return;
            }
            // With no filter set the command stops here, so it never acts on an unfiltered grid.
            if (string.IsNullOrEmpty(this.orderBookView?.OrderGrid?.FilterString))
            {
                UFT_Helper.ShowMessageBox(null, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("2YBvg6gvyF969Kg4R8y9v1WYl4YIY7pVaHr2WYbl+Eg="), MilaBex.NorenConstants.IconType.Stop);
                return;
            }


            string sMsgShow = string.Empty;
            var lstToCancel = new List<string>();

            // sMsgShow is passed by ref to every CanModifyOrder call, so after the loop it holds
            // whatever the last call left in it.
            foreach (OrderBookItem item1 in orderBookView.OrderGrid.VisibleItems)
            {
                if (DataValidator.CanModifyOrder(item1, ref sMsgShow, false, true))
                {
                    lstToCancel.Add(item1.OrderNum);
                }
            }

            // When nothing can be cancelled and exactly one row is visible, that row's validation
            // text from sMsgShow is shown; with several visible rows a generic message is used
            // instead.
            if (lstToCancel.Count == 0)
            {
                if (this.orderBookView?.OrderGrid?.VisibleItems?.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), sMsgShow, MilaBex.NorenConstants.IconType.Stop);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("3lr3GYurWh5S12j98/TJIHZ3X4aZ1MV65Pk+cSs9CTZB+qmhaRvkDA=="), MilaBex.NorenConstants.IconType.Stop);
                }

                return;
            }
            string sMsg = string.Format(WpfFuncns.Decrypt("2uuzkVj8djoLtqLBW12yCrzT9rV+o11dTwjuQVMog/glrqLnVPWzmR)9CSnGG1ErXYs8ri7A4r9Dk+tW42aXlBOF/9J1EQ=="), lstToCancel.Count);

            if (UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("1acWLUPq8MaddOeDTakPyw=="), sMsg, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Error) != 1)
                return;

            // With 4 cancellable orders NotifySubscribe is true for every request; with exactly 1
            // it is false. The same flag is passed to each CancelOrder call.
            bool NotifySubscribe = lstToCancel.Count > 1;

            foreach (var item in lstToCancel)
            {
                // Each request carries the order number converted to ulong, a fixed source tag and
                // the logged-in user as SrcUserId.
                CancelOrderParams cOrdParams = new CancelOrderParams();
                cOrdParams.NorenOrdNum = MilaBex.UFT_Convertor.GetULongValue(item);
                cOrdParams.OrdSrc = WpfFuncns.Decrypt("F1KPqu4a7sR1QAa4MLR9Lw==");
                cOrdParams.SrcUserId = NorenStores.userData.LoggedInUser;

                NorenStores.norenBroker.CancelOrder(cOrdParams, NotifySubscribe);
            }

            // Played once after all requests have been handed to the broker, not per order.
            UFT_Helper.PlaySound();
        }

        /// <summary>
        /// Delegates to the main order book view model with this window's selection, which may be
        /// null; nothing happens when that store is null.
        /// </summary>
        public void ShowOrderHistory(object _parm)
        {
            NorenStores.orderBookViewModel?.OrderHistoryCmd(this.SelectedItem);
        }

        /// <summary>
        /// Collects the OrderBookItem rows selected in the grid view and passes them to the order
        /// link view model as one list. Rows of other types are skipped; an empty selection stops
        /// with a message before the link view model is touched.
        /// </summary>
        public void OrderLinkBlu(object _parm)
        {
            ObservableCollection<OrderBookItem> lstBlu = new ObservableCollection<OrderBookItem>();
            IList<GridRowInfo>? irows = this.orderBookView.OrderView.GetSelectedRows();

            if (irows == null || irows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("iOw4s1EIkJ44ysgdxsWPtDzdIvv0GeATn+Gul8GtdCw="), MilaBex.NorenConstants.IconType.Stop);
                return;
            }

            // The link view model is created here on first use and kept on NorenStores, so later
            // calls reuse the same instance.
            if (NorenStores.orderLinkViewModel == null)
            {
                NorenStores.orderLinkViewModel = new OrderLinkViewModel();
            }

            foreach (GridRowInfo rInfo in irows)
            {
                if (rInfo.Row is OrderBookItem lBlu)
                {
                    lstBlu.Add(lBlu);
                }
            }

            NorenStores.orderLinkViewModel.LinkOrder(lstBlu);
        }

        /// <summary>
        /// Sends selected basket orders to NorenStores.bluActions.UnlinkOrders. Non-basket rows are
        /// dropped silently, and basket rows with an AlgoName are logged and skipped.
        /// </summary>
        public void OrderUnlinkBlu(object _parm)
        {
            IList<GridRowInfo>? irows = this.orderBookView.OrderView.GetSelectedRows();
            ObservableCollection<OrderBookItem> lstNoblu = new();
            string sMsg = WpfFuncns.Decrypt("VZPPb2eE0E5msjWCzpK44hmmPFwHQ7UDzLz1dvhZqsbww7AnrTvZ5A==");

            if (irows == null || irows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("iOw4s1EIkJ44ysgdxsWPtDzdIvv0GeATn+Gul8GtdCw="), MilaBex.NorenConstants.IconType.Stop);
                return;
            }

            foreach (GridRowInfo rInfo in irows)
            {
                if (rInfo.Row is OrderBookItem lBlu && lBlu.IsBasketOrder)
                {
                    if (!string.IsNullOrEmpty(lBlu.AlgoName))
                    {
                        // sMsg is overwritten with this order's text, so the message shown later
                        // for a single selection names the skipped order.
                        sMsg = WpfFuncns.Decrypt("Vo0EpzBRv/KduP0/GJo9ZeKqVJTnXCIifsI5l0uAHvGNsGez6c8ldw==") + lBlu.OrderNum;

                        UFT_Helper.ShowLogMessage(sMsg, string.Empty);
                        continue;
                    }

                    lstNoblu.Add(lBlu);
                }
            }

            // Example: one selected basket row with an AlgoName leaves the list empty and shows
            // its specific sMsg; one selected non-basket row shows the initial sMsg; two or more
            // rows always get the generic text.
            if (lstNoblu.Count == 0)
            {
                if (irows != null && irows.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), sMsg, MilaBex.NorenConstants.IconType.Stop);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("VZPPb2eE0E5msjWCzpK44hmmPFwHQ7UDzLz1dvhZqsbww7AnrTvZ5A=="), MilaBex.NorenConstants.IconType.Stop);
                }

                return;
            }

            NorenStores.bluActions.UnlinkOrders(lstNoblu);
        }

        /// <summary>
        /// Gathers the selected orders that share the first selected order's symbol, can be
        /// modified and are not of two excluded products, loads them into the shared modify-price
        /// view model and opens its window. The first entry of SelectedItems fixes the symbol every
        /// other item is compared with, even if that entry is itself rejected.
        /// </summary>
        public void ModifyPrice1(object _parm)
        {
            List<OrderBookItem> ltModify = new List<OrderBookItem>();
            string sSym = string.Empty;

            if (this.SelectedItems == null || this.SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("+jPWXp0lYn4waqsDlN810yJvluRyMifBdsx2FpcbrGjU078NkPxYWRGg82Cmgmkb"), MilaBex.NorenConstants.IconType.Stop);
                return;
            }

            // The comparison key is the bare TradingSymbol when the first item's segment matches
            // the decrypted value, otherwise Exchange, a decrypted string and TradingSymbol joined
            // together.
            if (this.SelectedItems[0]?.mwItem?.ScripInfo?.Segment == WpfFuncns.Decrypt("DEuTvL82o3V7P35Gd0NwTA"))
            {
                sSym = this.SelectedItems[0].TradingSymbol;
            }
            else
            {
                sSym = this.SelectedItems[0].Exchange + WpfFuncns.Decrypt("YWMYcJ6Rhq/KQnpvpoKQkA==") + this.SelectedItems[0].TradingSymbol;
            }

            foreach (var item in this.SelectedItems)
            {
                string sItemSym = string.Empty;

                if (item != null && DataValidator.CanModifyOrder(item, false))
                {
                    // Each item's key is built the same way as sSym so the two can be compared
                    // directly.
                    if (item?.mwItem?.ScripInfo?.Segment == WpfFuncns.Decrypt("DEuTvL82o3V7P35Gd0NwTA"))
                    {
                        sItemSym = item.TradingSymbol;
                    }
                    else
                    {
                        sItemSym = item.Exchange + WpfFuncns.Decrypt("YWMYcJ6Rhq/KQnpvpoKQkA==") + item.TradingSymbol;
                    }

                    // Orders whose Product equals either of the two converted product values are
                    // left out even when modifiable.
                    if (item != null && item.Product != ExchProd_Data.ConvertProduct(WpfFuncns.Decrypt("x0zBBPRpnnOL5m7/7zidrA=="), default(MilaBex.NorenConstants.UFTDataForm)) && item.Product != ExchProd_Data.ConvertProduct(WpfFuncns.Decrypt("kNwcvmvNJk8cvPD8fl51Fw=="), default(MilaBex.NorenConstants.UFTDataForm)))
                    {
                        // An item matches when its key equals sSym or when sSym equals the item's
                        // UniqueKey; failing that, if the first item's Exchange equals the
                        // decrypted string, the item's key is compared with the first item's
                        // UniqueKey.
                        if (sSym == sItemSym || sSym == item?.mwItem?.ScripInfo?.UniqueKey)
                        {
                            ltModify.Add(item);
                        }
                        else if (this.SelectedItems[0].Exchange == WpfFuncns.Decrypt("YWMYcJ6Rhq/KQnpvpoKQkA=="))
                        {
                            if (sItemSym == this.SelectedItems[0]?.mwItem?.ScripInfo?.UniqueKey)
                            {
                                ltModify.Add(item);
                            }
                        }
                    }
                }
            }

            // Nothing matched: the message names the first item's key, and no window is opened.
            if (ltModify.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("0Cc1lloXSqZz53LSmfdG+3bcqDCjEx5gvw+GaBfu8N/71Qbg8q8ItX2dfWz2o66g") + sSym, MilaBex.NorenConstants.IconType.Stop);
                return;
            }

            // The modify-price view model is created once and kept on NorenStores; ClearItems
            // empties it before the new batch is added.
            if (NorenStores.obModifyPriceViewModel == null)
            {
                NorenStores.obModifyPriceViewModel = new OBModifyPriceViewModel();
            }

            NorenStores.obModifyPriceViewModel.ClearItems();

            foreach (var item in ltModify)
            {
                // In this loop bIsSLLmt only goes from false to true, once an order has one of two
                // decrypted price types; the check is skipped after that.
                if (!NorenStores.obModifyPriceViewModel.bIsSLLmt)
                {
                    if (item.PriceType == WpfFuncns.Decrypt("evDGIQ/AwmMwx4UQ07fSHQ==") || item.PriceType == WpfFuncns.Decrypt("rzgmr4ZK6nrre6v5p4sTDA=="))
                    {
                        NorenStores.obModifyPriceViewModel.bIsSLLmt = true;
                    }
                }

                NorenStores.obModifyPriceViewModel.AddOrderItem(item);
            }
            // The window is opened before SetScrip, which receives the first matched order's
            // mwItem, possibly null.
            NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("1vxMNIImbSuHp7g60yTgEA=="), null);
            NorenStores.obModifyPriceViewModel.SetScrip(ltModify[0]?.mwItem);
        }

        /// <summary>
        /// Selects and focuses the first row the grid currently shows. The row is set as
        /// SelectedItem and on the grid, then its position in OrdersStore's collection is converted
        /// to a grid row handle for focus; it returns early on a null or empty visible list, a
        /// non-OrderBookItem row, or a negative index.
        /// </summary>
        public void SelectFirstVisibleOrder()
        {
            if (this.orderBookView.OrderView.DataControl.VisibleItems == null)
            {
                return;
            }

            if (this.orderBookView.OrderView.DataControl.VisibleItems.Count == 0)
            {
                return;
            }

            var item = this.orderBookView.OrderView.DataControl.VisibleItems[0] as OrderBookItem;

            if (item == null)
                return;

            this.SelectedItem = item;
            this.orderBookView.OrderGrid.SelectedItem = item;
            // GetDisplayIndex gives the item's list index; a negative value stops before focusing,
            // leaving the selection set but the focused row unchanged.
            int source_index = OrdersStore.BookNorenCollection().GetDisplayIndex(item);
            if (source_index < 0)
            {
                return;
            }

            int row_handle = this.orderBookView.OrderGrid.GetRowHandleByListIndex(source_index);
            this.orderBookView.OrderView.FocusedRowHandle = row_handle;
        }
        void BasketExport()
        {
            ExportBasketCsv();
        }

        /// <summary>
        /// Writes the orders the grid shows, in its filtered and sorted order, to a basket CSV file
        /// chosen by the user. Each row becomes an array of COL_CNT_NORML slots indexed by
        /// BasketOrderViewModel's INDEX_ constants, the rows are joined under the header line, and
        /// the save dialog appears only when at least one row was exported.
        /// </summary>
        void ExportBasketCsv()
        {
            string[] narr;
            int iCount = 0;
            narr = null;

            ObservableCollection<OrderBookItem>? olist = GetVisibleItems();

            if (olist == null)
            {
                UFT_Helper.ShowLogMessage(WpfFuncns.Decrypt("HGQAa0D7W3BV2nuGHKWs9ugwggu+yl1wn+eZ9LLqTA0="), string.Empty);
                return;
            }

            List<string> lsHeader = BasketOrderViewModel.GetHeaderItems(false, false);

            // PortfolioCode is appended after the standard basket headers; each row fills slot INDEX_PCODE
            // with PCode.
            string colHeaders = string.Join(',', lsHeader) + ",PortfolioCode";

            StringBuilder sBscCsv = new StringBuilder();

            foreach (OrderBookItem row in olist)
            {
                // Orders with either of these two Product values are left out of the file and not
                // counted.
                if (row.Product == WpfFuncns.Decrypt("BoaQQc/UUWy3adBX8WzeEg=="))
                {
                    continue;
                }
                if (row.Product == WpfFuncns.Decrypt("//+irhR38aSEeQJb+ztfXw=="))
                {
                    continue;
                }

                // A fresh array per row; slots not assigned below, such as the expiry when ExpDate
                // is empty, stay null and AppendJoin writes them as empty fields.
                narr = new string[BasketOrderViewModel.COL_CNT_NORML];

                narr[BasketOrderViewModel.INDEX_EXCHANGE] = row.Exchange;
                narr[BasketOrderViewModel.INDEX_INSTRUMENT] = row.Instr;
                narr[BasketOrderViewModel.INDEX_SYMBOL] = row.SymName;
                narr[BasketOrderViewModel.INDEX_OPTYPE] = row.OpType;
                narr[BasketOrderViewModel.INDEX_STRIKE] = row.StrikePrice.ToString();

                if (!string.IsNullOrEmpty(row.ExpDate))
                {
                    narr[BasketOrderViewModel.INDEX_EXPIRY] = WpfFuncns.Decrypt("uyUe1FjD3InXp8zZqB0Yzg==") + row.ExpDate;
                }

                narr[BasketOrderViewModel.INDEX_ACCOUNT] = row.Account;
                narr[BasketOrderViewModel.INDEX_TRANSTYPE] = row.TransactionType;

                // CustFirm is remapped only when it equals the decrypted value and PCode matches
                // one of two decrypted codes; any other combination exports CustFirm unchanged.
                if (row.CustFirm == WpfFuncns.Decrypt("W/WEyDeXLM14z8KW8r7OKO9RC1HFgjIIzByxPz9H3s4=") && row.PCode == WpfFuncns.Decrypt("5wRw/ewMFbjvA/oau5fB+g=="))
                {
                    narr[BasketOrderViewModel.INDEX_CUSTFIRM] = WpfFuncns.Decrypt("DW7yiUFk8hgVKWFG+yLS4FDFnK9TXPq/7tA+PVGzNuU=");
                }
                else if (row.CustFirm == WpfFuncns.Decrypt("W/WEyDeXLM14z8KW8r7OKO9RC1HFgjIIzByxPz9H3s4=") && row.PCode == WpfFuncns.Decrypt("JttYGnXMFhlodVzQPtQwww=="))
                {
                    narr[BasketOrderViewModel.INDEX_CUSTFIRM] = WpfFuncns.Decrypt("iN/7Eevkt5WWnZj1/C96Zw==");
                }
                else
                {
                    narr[BasketOrderViewModel.INDEX_CUSTFIRM] = row.CustFirm;
                }

                narr[BasketOrderViewModel.INDEX_PRODTYPE] = row.Product;
                narr[BasketOrderViewModel.INDEX_ORDTYPE] = row.PriceType;
                narr[BasketOrderViewModel.INDEX_ORDDUR] = row.OrdDuration;
                narr[BasketOrderViewModel.INDEX_PRICE] = row.Price.ToString();
                narr[BasketOrderViewModel.INDEX_QTY] = row.UnfilledSize.ToString();
                narr[BasketOrderViewModel.INDEX_TRIGPRICE] = row.TriggerPrice.ToString();
                narr[BasketOrderViewModel.INDEX_DISCLOSEQTY] = row.DiscQty.ToString();
                narr[BasketOrderViewModel.INDEX_REMARKS] = string.IsNullOrEmpty(row.OrdRemarks) ? string.Empty : row.OrdRemarks;
                narr[BasketOrderViewModel.INDEX_PRODPROT] = row.MktProtPerc.ToString();
                narr[BasketOrderViewModel.INDEX_PCODE] = row.PCode;

                // Fields are joined with a decrypted separator while the header line is joined
                // with ',' above; each row ends with '\n'.
                sBscCsv.AppendJoin(WpfFuncns.Decrypt("fVt4TQEku89pMT5jEm5jiQ=="), narr);

                sBscCsv.Append('\n');

                iCount += 1;
            }

            // A newline separates the header text from the first data row.
            colHeaders += "\n" + sBscCsv.ToString();

            try
            {
                // colHeaders always holds at least the header text, so this branch depends on
                // iCount: when every row was skipped, only a log message is written and no dialog
                // opens.
                if (!string.IsNullOrEmpty(colHeaders) && iCount != 0)
                {
                    var dlg = new Microsoft.Win32.SaveFileDialog();
                    dlg.FileName = WpfFuncns.Decrypt("WtJH9PumjYwAm7wmkbN02Q=="); // Default file name
                    dlg.DefaultExt = WpfFuncns.Decrypt("RFA6tj8V1Hz1nUdasKV0mg=="); // Default file extension
                    dlg.Title = WpfFuncns.Decrypt("FGrnx0o8HbQ/HGzPVWwkP1oHrnxC4BzVTG5ltyB1ixU=");
                    dlg.Filter = WpfFuncns.Decrypt("Fyrr2mO1IW+zYrxBDQ77+9U266E2Ba5gOJogqd2/l+Q=");
                    // Filter files by extension

                    // Show save file dialog box
                    Nullable<bool> result = dlg.ShowDialog();

                    // Process save file dialog box results
                    if (result == true)
                    {
                        // Save document
                        File.WriteAllText(dlg.FileName, colHeaders);
                        // The confirmation reports iCount, the number of exported data rows,
                        // header excluded; cancelling the dialog writes nothing and shows nothing.
                        UFT_Helper.ShowMessageBox(null, WpfFuncns.Decrypt("2Qq3u/sdh8+/5A1MaNuWsA=="), WpfFuncns.Decrypt("uJLH2p2XCWxPE1jFOG1d0A==") + iCount.ToString());
                    }
                }

                else
                {
                    UFT_Helper.ShowLogMessage(WpfFuncns.Decrypt("HGQAa0D7W3BV2nuGHKWs9ugwggu+yl1wn+eZ9LLqTA0="), string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or File.WriteAllText is reduced to a stop message;
                // the exception itself is not logged.
                UFT_Helper.ShowMessageBox(null, WpfFuncns.Decrypt("xpy51Q7+7/N5rHgC/zLD4w=="), WpfFuncns.Decrypt("u7X/kAE9X8nBDVG3mO3KYkH/4ot6pETfKhDlxgW2DdU="), MilaBex.NorenConstants.IconType.Stop);
            }
        }

        /// <summary>
        /// Returns the rows the grid currently shows in its filtered and sorted order, or
        /// ReportSource when there is no view, the grid returns no row list, or reading fails.
        /// </summary>
        ObservableCollection<OrderBookItem>? GetVisibleItems()
        {
            if (this.orderBookView == null)
            {
                return this.ReportSource;
            }

            try
            {
                ObservableCollection<OrderBookItem> olist = new ObservableCollection<OrderBookItem>();

                this.orderBookView.OrderGrid.BeginDataUpdate();

                var idx = this.orderBookView.OrderGrid.DataController.GetAllFilteredAndSortedRows();

                if (idx == null)
                    return this.ReportSource;

                foreach (var i in idx)
                {
                    // Rows are added through an as cast, so a row that is not an OrderBookItem is
                    // added as null.
                    olist.Add(i as OrderBookItem);
                }

                this.orderBookView.OrderGrid.EndDataUpdate();
                return olist;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(WpfFuncns.Decrypt("PXt4DlRmmtkVrUtAAMClgA=="), string.Empty);
                this.orderBookView.OrderGrid.EndDataUpdate();

            }
            return this.ReportSource;
        }

    }

}
