/*
 * Serves the OFS order book window: SetView attaches the host, and CreatePanels then builds the
 * open-orders and completed-orders panels and docks them into the host's document group.
 * RestorePanels shows the panels again, and ApplyLiveDataShaping turns on live data shaping for
 * both grids for OFS admins. The modify and cancel commands are built in the constructor and act
 * on the open panel's selection. Modify validates the selected order and opens the order entry on
 * it. Cancel keeps each selected row that passes validation, asks for confirmation if the settings
 * want it, and sends one cancel request per order. SetView must come before CreatePanels, because
 * docking is skipped while no host is attached.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the OFS order book window (OFSBook), whose document group holds the OFS
    /// completed-orders and open-orders panels.
    /// </summary>
    public sealed class OFSOBViewModel : BaseWinViewModel
    {
        public OFSBook OfsBookView;
        public OFSOpenOrdBook OpenOrdBook;
        public OFSCompOrdBook CompOrdBook;
        RCommand<object> _cmdModifyOrder;
        RCommand<object> _cmdCancelOrder;
        int _iOpenOrd;
        int _iCompOrd;

        public OFSOBViewModel()
        {
            // Both commands are created once here; their setters raise a change notification only
            // when a different instance is assigned.
            cmdModifyOrder = new(BrineLor.intro_mnMdfOrd, ModifyOrderWindow);
            cmdCancelOrder = new(BrineLor.intro_mnCanFlOrd, CancelOrderCmd);
        }

        public RCommand<object> cmdModifyOrder
        {
            get { return _cmdModifyOrder; }
            set
            {
                if (object.Equals(_cmdModifyOrder, value)) return;
                _cmdModifyOrder = value;
                OnPropertyChanged(nameof(cmdModifyOrder));
            }
        }
        public RCommand<object> cmdCancelOrder
        {
            get { return _cmdCancelOrder; }
            set
            {
                if (object.Equals(_cmdCancelOrder, value)) return;
                _cmdCancelOrder = value;
                OnPropertyChanged(nameof(cmdCancelOrder));
            }
        }
        /// <summary>Rows of the OFS open-orders panel (its view model writes it).</summary>
        public int iOpenOrd
        {
            get { return _iOpenOrd; }
            set
            {
                if (_iOpenOrd == value) return;
                _iOpenOrd = value;
                OnPropertyChanged(nameof(iOpenOrd));
            }
        }
        /// <summary>Rows of the OFS completed-orders panel (its view model writes it).</summary>
        public int iCompOrd
        {
            get { return _iCompOrd; }
            set
            {
                if (_iCompOrd == value) return;
                _iCompOrd = value;
                OnPropertyChanged(nameof(iCompOrd));
            }
        }

        /// <summary>Attaches the host window.</summary>
        public void SetView(OFSBook ofsBook)
        {
            OfsBookView = ofsBook;
        }

        /// <summary>
        /// Builds the open and completed panels: open fills the document group and completed docks
        /// to its right, as in the order book.
        /// </summary>
        public void CreatePanels()
        {
            OpenOrdBook = new OFSOpenOrdBook();
            // Without an attached host the panels are still created and their grid colours still
            // load, but neither panel is docked.
            OfsBookView?.dockManager.DockController.Dock(OpenOrdBook, OfsBookView.docGroup, DockType.Fill);
            CompOrdBook = new OFSCompOrdBook();
            OfsBookView?.dockManager.DockController.Dock(CompOrdBook, OfsBookView.docGroup, DockType.Right);
            OpenOrdBook.grid.LoadColorSettings();
            CompOrdBook.gridCompOrders.LoadColorSettings();
        }

        /// <summary>
        /// Does nothing until CreatePanels has built both panels, and does nothing for users
        /// without the OFS admin privilege.
        /// </summary>
        public void ApplyLiveDataShaping()
        {
            if (OpenOrdBook != null && CompOrdBook != null && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OfsAdmin)
            {
                OpenOrdBook.grid.AllowLiveDataShaping = true;
                CompOrdBook.gridCompOrders.AllowLiveDataShaping = true;
            }
        }

        /// <summary>
        /// Makes both panels visible and docks back the ones left undefined, docked or floating.
        /// </summary>
        public void RestorePanels()
        {
            if (OpenOrdBook != null)
            {
                OpenOrdBook.Visibility = Visibility.Visible;
                // Panels in any other dock state keep their place and are only made visible again.
                if (OpenOrdBook.DockItemState == DockItemState.Undefined || OpenOrdBook.DockItemState == DockItemState.Docked || OpenOrdBook.DockItemState == DockItemState.Floating)
                {
                    OfsBookView?.dockManager.DockController.Dock(OpenOrdBook, OfsBookView.docGroup, DockType.Fill);
                }
            }
            if (CompOrdBook != null)
            {
                CompOrdBook.Visibility = Visibility.Visible;
                if (CompOrdBook.DockItemState == DockItemState.Undefined || CompOrdBook.DockItemState == DockItemState.Docked || CompOrdBook.DockItemState == DockItemState.Floating)
                {
                    OfsBookView?.dockManager.DockController.Dock(CompOrdBook, OfsBookView.docGroup, DockType.Right);
                }
            }
        }

        /// <summary>Asks the history of the order; the history window shows it.</summary>
        public void OrderHistoryCmd(OrderBookItem sel)
        {
            if (sel == null || string.IsNullOrEmpty(sel.OrderNum)) return;
            // The old entries are cleared before the request goes out, so the history window does
            // not mix the previous order's rows with this order's replies.
            NorenStores.orderHistoryViewModel?.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, sel.OrderNum, null);
        }

        /// <summary>Opens the OFS order entry on the selected open order.</summary>
        public void ModifyOrderWindow(object obj)
        {
            OrderBookItem s = OpenOrdBook?.ViewModel.SelectedItem;
            if (s == null)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, BrineLor.NoSel, NorenConstants.IconType.Information);
                return;
            }
            // CanModifyOrder decides whether the order may be modified; when it refuses, this
            // method just returns.
            if (!DataValidator.CanModifyOrder(s, true)) return;
            // The buy flag is true only when the order's transaction type code equals the Buy
            // code; every other code opens the sell side.
            UFT_Invoker.InvokeOrderPage1(s, s.TransTypeCode == (int)NorenConstants.TransType.Buy, false, true);
        }

        /// <summary>
        /// Cancels the selected open OFS orders that may be cancelled, after the confirmation the
        /// settings ask for.
        /// </summary>
        public void CancelOrderCmd(object obj)
        {
            if (OpenOrdBook == null) return;
            // CanCancelOrder writes the refusal text here. When exactly one row was selected and
            // refused, that text is shown. With several rows, for example three that are all
            // refused, the generic valid-order message appears instead.
            string reason = string.Empty;
            List<OrderBookItem> orders = new List<OrderBookItem>();
            IList<GridRowInfo> rows = OpenOrdBook.tableView.GetSelectedRows();
            if (rows == null || rows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, BrineLor.intro_mnOrdSel, NorenConstants.IconType.Information);
                return;
            }
            foreach (GridRowInfo row in rows)
            {
                // Rows that are not OrderBookItem objects are skipped silently, just like rows
                // refused by validation.
                if (row.Row is OrderBookItem item && DataValidator.CanCancelOrder(item, ref reason, false, true))
                {
                    orders.Add(item);
                }
            }
            if (orders.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Info, rows.Count == 1 ? reason : BrineLor.intro_mnValidOrd, NorenConstants.IconType.Information);
                return;
            }
            // Confirmation is on by default when the setting is missing. The question names the
            // order number for a single order, and gives the count in parentheses for several, for
            // example "(4)".
            if (NorenStores.settingsStore.GetValue(UFTConstants.ShCanConf, true))
            {
                string question = orders.Count == 1
                    ? BrineLor.CaptCanConOr + "' " + orders[0].OrderNum + " '?"
                    : BrineLor.CaptCanConOrs1 + "(" + orders.Count + ")" + BrineLor.CaptCanConOrs2;
                if (UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.CAPTION_Question, question, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true) != (int)NorenConstants.ResMessageBox.Yes)
                    return;
            }
            // multi is true when more than one cancel goes out, and the same value is passed with
            // every request of the batch.
            bool multi = orders.Count > 1;
            foreach (OrderBookItem item in orders)
            {
                OmsProtos.CancelOrderParams param = new OmsProtos.CancelOrderParams();
                // The order number is kept as a string in the book and is converted to the
                // unsigned numeric form that the cancel request carries.
                param.NorenOrdNum = UFT_Convertor.GetULongValue(item.OrderNum);
                param.OrdSrc = "OrdBook";
                param.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(param, multi, item.Exchange);
            }
            // The sound plays once after all cancel requests have been handed to the broker, not
            // once per order.
            UFT_Helper.PlaySound();
        }
    }
}
