/*
 * Backs a tree view of leg orders. It exposes the store's shared order grid collection, tracks the
 * single and multiple selection, and wires four commands to cancel, modify, expand and collapse
 * actions. The constructor creates the commands. SetView must be called with the owning view
 * before expand or collapse have any effect, because both return quietly while that reference is
 * null. Cancel works on the multi-selection: it validates each order, optionally asks for
 * confirmation, then sends one broker request per order. Modify works on the single selected item
 * and hands it to the order entry window.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class CNTLegOrdBookViewModel : BaseWinViewModel
	{
        /// <summary>
        /// View set by SetView; until then ExpandAll and CollapseAll do nothing.
        /// </summary>
        CNTLegOrdBook legOrdBook;
        /// <summary>
        /// Replaced in the constructor through the SelectedItems setter, which raises a change
        /// notification for bindings.
        /// </summary>
        ObservableCollection<OrderBookItem> selectedItems = new ObservableCollection<OrderBookItem>();
        OrderBookItem selectedItem = null;

        RCommand<object> modifyOrderCmd = null;
        RCommand<object> cancelOrderCmd = null;
        RelayCommand expandAllCmd = null;
        RelayCommand collapseAllCmd = null;
        
        #region "Constructors"
        public CNTLegOrdBookViewModel()
        {
            SelectedItems = new ObservableCollection<OrderBookItem>();
            // Commands are assigned through their properties so bindings are notified; the two
            // order commands forward the command parameter to their handlers.
            cmdModifyOrder = new RCommand<object>(UFTLabels.ModifyOrder, new Action<object>((p) => ModifyOrder(p)));
            cmdCancelOrder = new RCommand<object>(UFTLabels.CancelOrder, new Action<object>((p) => CancelOrders(p)));
            cmdExpandAll = new RelayCommand(new Action(() => OnExpandAll()));
            cmdCollapseAll = new RelayCommand(new Action(() => OnCollapseAll()));
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Not owned here: it returns the store's collection, so grid changes appear through that
        /// collection's own notifications rather than through this class.
        /// </summary>
        public ObservableCollection<OrderBookItem> OrderBookList => CNTOrdersStore.grdOrders;
        public ObservableCollection<OrderBookItem> SelectedItems
        {
            get => selectedItems;
            set
            {
                // Skips the notification when the same instance is assigned again; the other
                // properties below follow the same pattern.
                if (object.Equals(selectedItems, value))
                    return;

                selectedItems = value;
                NotifyPropertyChanged("SelectedItems");
            }
        }
        public OrderBookItem SelectedItem
        {
            get => selectedItem;
            set
            {
                if (object.Equals(selectedItem, value))
                    return;

                selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }
        public RCommand<object> cmdModifyOrder
        {
            get => modifyOrderCmd;
            set
            {
                if (object.Equals(modifyOrderCmd, value))
                    return;

                modifyOrderCmd = value;
                NotifyPropertyChanged("cmdModifyOrder");
            }
        }
        public RCommand<object> cmdCancelOrder
        {
            get => cancelOrderCmd;
            set
            {
                if (object.Equals(cancelOrderCmd, value))
                    return;

                cancelOrderCmd = value;
                NotifyPropertyChanged("cmdCancelOrder");
            }
        }
        public RelayCommand cmdExpandAll
        {
            get => expandAllCmd;
            set
            {
                if (object.Equals(expandAllCmd, value))
                    return;

                expandAllCmd = value;
                NotifyPropertyChanged("cmdExpandAll");
            }
        }
        public RelayCommand cmdCollapseAll
        {
            get => collapseAllCmd;
            set
            {
                if (object.Equals(collapseAllCmd, value))
                    return;

                collapseAllCmd = value;
                NotifyPropertyChanged("cmdCollapseAll");
            }
        }
        #endregion

        public void SetView(CNTLegOrdBook VwClsTreeList)
        {
            this.legOrdBook = VwClsTreeList;
        }
        private void ExpandAll()
        {
            var tbl = this.legOrdBook;
            if(tbl == null) return;

            tbl.tlvLegOrders.ExpandAllNodes();
        }
        private void CollapseAll()
        {
            var tbl = this.legOrdBook;
            if (tbl == null) return;

            tbl.tlvLegOrders.CollapseAllNodes();
        }

        /// <summary>
        /// Collects cancellable order numbers from the multi-selection, reports why nothing can be
        /// cancelled, and confirms if the setting asks for it, then sends one request per order.
        /// Example: with three items selected and one failing validation, the confirmation text
        /// shows the count 2, two requests go out, and trim is true.
        /// </summary>
        public void CancelOrders(object p)
        {
            // Filled by reference by the validator; it is the text shown when a single selected
            // item cannot be cancelled.
            var sTextMsg = string.Empty;
            List<string> lstOrdNum = [];

            if (SelectedItems.Count == 0)
                return;

            // add all selected items
            foreach (var selItem in SelectedItems)
            {
                // Null rows and rows without an order number are skipped without any validator
                // message.
                if (selItem == null) continue;
                if (string.IsNullOrEmpty(selItem.OrderNum)) continue;

                if (DataValidator.CanCancelOrder(selItem, ref sTextMsg, false, true))
                    lstOrdNum.Add(selItem.OrderNum);
            }

            // Nothing passed validation: a single selection shows the validator's reason, and
            // several show one generic message.
            if (lstOrdNum.Count == 0)
            {
                if (SelectedItems.Count == 1)
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFTLabels.SyvaDex, sTextMsg, NorenConstants.IconType.Warning);
                else
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFTLabels.SyvaDex, UFT_Display.msg_251001, NorenConstants.IconType.Warning);
                return;
            }

            // The second argument is the fallback, so confirmation is asked when the setting has
            // no stored value.
            if (NorenStores.settingsStore.GetValue(UFTConstants.ConfirmCancelOrder, true))
            {
                if (lstOrdNum.Count == 1)
                    sTextMsg = $"{UFT_Display.msg_251002}{lstOrdNum[0]}{UFT_Display.msg_251003}";
                else
                    sTextMsg = $"{UFT_Display.msg_251004}{lstOrdNum.Count}{UFT_Display.msg_251003}";

                int nAns = UFT_Helper.ShowMessageBox(App.MainWindow, UFTLabels.SyvaDex, sTextMsg, NorenConstants.MsgBoxButtons.YesNoCancel, NorenConstants.IconType.Question, true);
                // Any answer other than 1 abandons the whole batch before any request is sent.
                if (nAns != 1)
                    return;
            }

            // True only when more than one order is cancelled; the same value goes with every
            // request in the batch.
            bool trim = lstOrdNum.Count > 1;

            foreach (var ordNum in lstOrdNum)
            {
                var cnl = new CancelOrderParams();

                // The grid holds order numbers as strings, but the request carries them converted
                // to an unsigned long.
                cnl.NorenOrdNum = UFT_Convertor.GetULongValue(ordNum);
                cnl.OrdSrc = UFTLabels.SyvaDex;
                cnl.SrcUserId = NorenStores.userData.LoggedInUser;

                NorenStores.norenBroker.CancelOrder(cnl, trim, string.Empty);
            }

            // The log note is raised only when the orders store has toasts enabled.
            if (OrdersStore.ShowToasts == true)
                NotifyManager.NotifyLog("Order Cancel request sent..", false);

            UFT_Helper.RestoreFocus();
        }

        /// <summary>
        /// Uses SelectedItem, not the multi-selection, and only opens the entry window; nothing is
        /// sent to the broker here.
        /// </summary>
        public void ModifyOrder(object p)
        {
            if (SelectedItem == null)
                return;
            if (!DataValidator.CanModifyOrder(SelectedItem, true)) 
                return;

            // Only limit-priced orders can be modified from this book; any other price type gets a
            // warning and stops.
            if (SelectedItem.PriceType != NorenConstants.PriceTypeLimit)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFTLabels.SyvaDex, UFT_Display.msg_251005, NorenConstants.IconType.Warning);
                return;
            }

            var win = NorenStores.NorenWindows.orderEntryWindow;

            // Any transaction type other than the BUY display text yields false.
            bool buy = SelectedItem.TransactionType == UFT_Display.BUY ? true : false;
            // Order matters: the entry view model is filled and made current, and its control
            // loaded, before the window is shown.
            NorenStores.orderEntryViewModel.FillOrderEntry(SelectedItem, buy);
            NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
            win.LoadControl(NorenStores.NorenWindows.orderEntry);

            UFT_Invoker.InvokeWindow(win, false, null);
        }

        private void OnExpandAll()
        {
            this.ExpandAll();
        }
        private void OnCollapseAll()
        {
            this.CollapseAll();
        }
    }

	
}
