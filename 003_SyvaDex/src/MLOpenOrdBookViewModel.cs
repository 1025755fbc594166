/*
 * Backs a tree-shaped view of open multi-leg orders and turns user commands on the chosen rows
 * into broker requests or order-entry screens. Orders are read live from the shared multi-leg
 * order book store. The view writes the clicked row to ActualSelectedItem, which lifts a leg row
 * up to its parent order in SelectedItem; most commands then act on SelectedItem, while cancel,
 * link and unlink walk the multi-row SelectedItems. The view must call RegisterOrdBook before
 * expand and collapse can reach its tree control. The file also holds a value converter that maps
 * 1, -1 and other integers to colours, and an observable record describing a basket and its
 * constituent items.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using static MilaBex.NorenConstants;

using static SyvaDex.NorenStores;
using OmsProtos;

namespace SyvaDex
{
    public sealed class MLOpenOrdBookViewModel : BaseWinViewModel
    {

        /// <summary>
        /// Stays null until RegisterOrdBook runs; the expand and collapse helpers use
        /// null-conditional calls, so they do nothing before registration.
        /// </summary>
        MLOpenOrdBook ParentUserControl = null;
        public int RecordCount = 0;
        /// <summary>
        /// Keyed by a parent order ID written as a string; ModifyOrder_Click looks up the parent of
        /// a leg row here, not in the shared store.
        /// </summary>
        Dictionary<string, UFT_Stores.OrderBookItem> OrdBasketHash = null;
        ObservableCollection<UFT_Stores.OrderBookItem> _OrderBookList;
        ObservableCollection<UFT_Stores.OrderBookItem> _SelectedItems;
        UFT_Stores.OrderBookItem _SelectedItem;
        /// <summary>
        /// Public field alongside the ActualSelectedItem property; writing the field directly skips
        /// change notification and the leg-to-parent mapping that the setter performs.
        /// </summary>
        public UFT_Stores.OrderBookItem _ActualSelectedItem;
        RCommand<object> _cmdModifyOrder;
        RCommand<object> _cmdCancelOrder;
        RelayCommand _cmdExpandAll;
        RelayCommand _cmdCollapseAll;
        RCommand<object> _cmdAcceptOrder;
        RCommand<object> _cmdRejectOrder;
        RCommand<object> _cmdOrderLinkBlu;
        RCommand<object> _cmdOrderUnlinkBlu;
        RCommand<object> _cmdBuyOrdEntry;
        RCommand<object> _cmdSellOrdEntry;
        UFT_Stores.OrderBookItem _prevSelectedItem;
        RCommand<object> _cmdReGenerateOrder;
        RCommand<object> _cmdExitOrder;
        RCommand<object> _cmdUpdateLimits;
        RCommand<object> _cmdOrderHistory;
        RCommand<object> _cmdRiskViolations;

        /// <summary>
        /// Creates empty collections so bindings and the commands that read SelectedItems.Count
        /// never start on null, then wires each command to its handler.
        /// </summary>
        public MLOpenOrdBookViewModel()
        {
            RecordCount = 0;
            OrderBookList = new ObservableCollection<UFT_Stores.OrderBookItem>();
            SelectedItems = new ObservableCollection<UFT_Stores.OrderBookItem>();
            OrdBasketHash = new Dictionary<string, UFT_Stores.OrderBookItem>();

            cmdModifyOrder = new RCommand<object>(ModifyOrder_Click);
            cmdCancelOrder = new RCommand<object>(cmdCancelOrder_Click);
            cmdExpandAll = new RelayCommand(cmdExpandAll_click);
            cmdCollapseAll = new RelayCommand(cmdCollapseAll_click);
            cmdAcceptOrder = new RCommand<object>(cmdAcceptOrder_click);
            cmdRejectOrder = new RCommand<object>(cmdRejectOrder_click);
            cmdOrderLinkBlu = new RCommand<object>(cmdBLUOrderLinking_click);
            cmdOrderUnlinkBlu = new RCommand<object>(cmdBLUOrderUnLinking_click);
            cmdBuyOrdEntry = new RCommand<object>(OrderBookBuyOrder_Click);
            cmdSellOrdEntry = new RCommand<object>(OrderBookSellOrder_Click);
            cmdReGenerateOrder = new RCommand<object>(cmdReGenerateOrder_Click);
            cmdExitOrder = new RCommand<object>(cmdExitOrder_Click);
            cmdUpdateLimits = new RCommand<object>(cmdUpdateLimits_Click);

        }


        /// <summary>
        /// Replacing the collection raises a change only when the new reference differs; changes
        /// inside the collection are reported by the collection itself.
        /// </summary>
        public ObservableCollection<UFT_Stores.OrderBookItem> OrderBookList
        {
            get { return _OrderBookList; }
            set
            {
                if (object.Equals(_OrderBookList, value)) return;
                _OrderBookList = value;
                RaisePropertyChanged("OrderBookList");
            }
        }

        public ObservableCollection<UFT_Stores.OrderBookItem> SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                if (object.Equals(_SelectedItems, value)) return;
                _SelectedItems = value;
                RaisePropertyChanged("SelectedItems");
            }
        }
        /// <summary>
        /// Computed on every read from the shared multi-leg order book view model, so it is null
        /// until that view model exists; no change notification is raised here for it.
        /// </summary>
        public ObservableCollection<UFT_Stores.OrderBookItem> OrdersList
        {
            get
            {
                return NorenStores.multiLegOrderBookViewModel?.MLOpenOrders;
            }
        }

        /// <summary>
        /// Holds the order that single-order commands act on, normally set through
        /// ActualSelectedItem rather than by the view directly.
        /// </summary>
        public UFT_Stores.OrderBookItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (object.Equals(_SelectedItem, value)) return;
                _SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// The row the user actually clicked. A leg row (ParentID not 0 and bHasChildren false) is
        /// replaced by its parent in SelectedItem; a top-level row or a row with children is used
        /// as is.
        /// </summary>
        public UFT_Stores.OrderBookItem ActualSelectedItem
        {
            get { return _ActualSelectedItem; }
            set
            {
                if (object.Equals(_ActualSelectedItem, value)) return;
                _ActualSelectedItem = value;
                RaisePropertyChanged("ActualSelectedItem");
                if (_ActualSelectedItem != null)
                {
                    // Example: a leg with ParentID 42 sets SelectedItem to order 42 when GetOrder
                    // finds it; when GetOrder returns null, SelectedItem keeps its previous value
                    // rather than becoming null.
                    if (_ActualSelectedItem.ParentID != 0 &&
                        _ActualSelectedItem.bHasChildren == false)
                    {
                        UFT_Stores.OrderBookItem ordBook = NorenStores.multiLegOrderBookViewModel.GetOrder(_ActualSelectedItem.ParentID);
                        if (ordBook != null)
                        {
                            this.SelectedItem = ordBook;
                        }
                    }
                    else
                    {
                        this.SelectedItem = _ActualSelectedItem;
                    }
                }
                else
                    this.SelectedItem = _ActualSelectedItem;
            }
        }

        #region cmdFuntions
        /// <summary>
        /// Each command property follows the same pattern: it stores the instance and raises a
        /// change only when the reference differs.
        /// </summary>
        public RCommand<object> cmdModifyOrder { get => _cmdModifyOrder; set { if (object.Equals(_cmdModifyOrder, value)) return; _cmdModifyOrder = value; RaisePropertyChanged("cmdModifyOrder"); } }
        public RCommand<object> cmdCancelOrder { get => _cmdCancelOrder; set { if (object.Equals(_cmdCancelOrder, value)) return; _cmdCancelOrder = value; RaisePropertyChanged("cmdCancelOrder"); } }
        public RelayCommand cmdExpandAll { get => _cmdExpandAll; set { if (object.Equals(_cmdExpandAll, value)) return; _cmdExpandAll = value; RaisePropertyChanged("cmdExpandAll"); } }
        public RelayCommand cmdCollapseAll { get => _cmdCollapseAll; set { if (object.Equals(_cmdCollapseAll, value)) return; _cmdCollapseAll = value; RaisePropertyChanged("cmdCollapseAll"); } }
        public RCommand<object> cmdAcceptOrder { get => _cmdAcceptOrder; set { if (object.Equals(_cmdAcceptOrder, value)) return; _cmdAcceptOrder = value; RaisePropertyChanged("cmdAcceptOrder"); } }
        public RCommand<object> cmdRejectOrder { get => _cmdRejectOrder; set { if (object.Equals(_cmdRejectOrder, value)) return; _cmdRejectOrder = value; RaisePropertyChanged("cmdRejectOrder"); } }
        public RCommand<object> cmdOrderLinkBlu { get => _cmdOrderLinkBlu; set { if (object.Equals(_cmdOrderLinkBlu, value)) return; _cmdOrderLinkBlu = value; RaisePropertyChanged("cmdOrderLinkBlu"); } }
        public RCommand<object> cmdOrderUnlinkBlu { get => _cmdOrderUnlinkBlu; set { if (object.Equals(_cmdOrderUnlinkBlu, value)) return; _cmdOrderUnlinkBlu = value; RaisePropertyChanged("cmdOrderUnlinkBlu"); } }
        public RCommand<object> cmdBuyOrdEntry { get => _cmdBuyOrdEntry; set { if (object.Equals(_cmdBuyOrdEntry, value)) return; _cmdBuyOrdEntry = value; RaisePropertyChanged("cmdBuyOrdEntry"); } }
        public RCommand<object> cmdSellOrdEntry { get => _cmdSellOrdEntry; set { if (object.Equals(_cmdSellOrdEntry, value)) return; _cmdSellOrdEntry = value; RaisePropertyChanged("cmdSellOrdEntry"); } }

        /// <summary>
        /// Called by the view to hand over itself, giving the expand and collapse commands access
        /// to its treeListView.
        /// </summary>
        internal void RegisterOrdBook(MLOpenOrdBook ordBook)

        {
            ParentUserControl = ordBook;
        }
        public UFT_Stores.OrderBookItem prevSelectedItem { get => _prevSelectedItem; set { if (object.Equals(_prevSelectedItem, value)) return; _prevSelectedItem = value; RaisePropertyChanged("prevSelectedItem"); } }
        public RCommand<object> cmdReGenerateOrder { get => _cmdReGenerateOrder; set { if (object.Equals(_cmdReGenerateOrder, value)) return; _cmdReGenerateOrder = value; RaisePropertyChanged("cmdReGenerateOrder"); } }
        public RCommand<object> cmdExitOrder { get => _cmdExitOrder; set { if (object.Equals(_cmdExitOrder, value)) return; _cmdExitOrder = value; RaisePropertyChanged("cmdExitOrder"); } }
        public RCommand<object> cmdUpdateLimits { get => _cmdUpdateLimits; set { if (object.Equals(_cmdUpdateLimits, value)) return; _cmdUpdateLimits = value; RaisePropertyChanged("cmdUpdateLimits"); } }
        public RCommand<object> cmdOrderHistory { get => _cmdOrderHistory; set { if (object.Equals(_cmdOrderHistory, value)) return; _cmdOrderHistory = value; RaisePropertyChanged("cmdOrderHistory"); } }
        public RCommand<object> cmdRiskViolations { get => _cmdRiskViolations; set { if (object.Equals(_cmdRiskViolations, value)) return; _cmdRiskViolations = value; RaisePropertyChanged("cmdRiskViolations"); } }

       

        /// <summary>
        /// Opens the shared buy entry screen. It returns early when the role check reports true,
        /// and with nothing selected it falls back to the market watch selection, which may be
        /// null.
        /// </summary>
        void OrderBookBuyOrder_Click(object obj)
        {
            if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
                return;
            if (SelectedItem == null)
            {
                NorenStores.uft_GCommands.OpenBuyOrder(NorenStores.mktWatchViewModel?.SelectedItem);
                return;
            }
            NorenStores.uft_GCommands.OpenBuyOrder(SelectedItem);
        }

        /// <summary>
        /// Sell counterpart of OrderBookBuyOrder_Click, with the same role check and the same
        /// fallback to the market watch selection.
        /// </summary>
        void OrderBookSellOrder_Click(object obj)
        {
            if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
                return;
            if (SelectedItem == null)
            {
                NorenStores.uft_GCommands.OpenSellOrder(NorenStores.mktWatchViewModel?.SelectedItem);
                return;
            }
            NorenStores.uft_GCommands.OpenSellOrder(SelectedItem);
        }

        /// <summary>
        /// Sends a VIEW request for the details of the user who placed the selected order; the
        /// reply is delivered to OnRqLoginDetails.
        /// </summary>
        void UserId_Click(object obj)
        {
            if (SelectedItem == null)
                return;
            ReqBroker.SendGetUserDetails(NorenStores.NorenUFT_Handler.OnRqLoginDetails, SelectedItem.User, ReqType.VIEW.ToString());
            return;
        }

        /// <summary>
        /// Relies on the view registered through RegisterOrdBook; it is a silent no-op when either
        /// the view or its tree control is missing.
        /// </summary>
        void ExpandAllNodes()
        {
            ParentUserControl?.treeListView?.ExpandAllNodes();
        }

        void CollapseAllNodes()
        {
            ParentUserControl?.treeListView?.CollapseAllNodes();
        }

        /// <summary>
        /// Sends a square-off (regenerate) request for the selected order. It refuses with a
        /// message when the order is neither an SNO order nor filled, meaning SnoOrderType is null
        /// and TotalFillQty is 0.
        /// </summary>
        public void cmdReGenerateOrder_Click(object obj)
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
            {
                UFT_Helper.ShowMessageBox(null, App.GetAppString(ResKey.MsgID_Order_Book), App.GetAppString(ResKey.Sqroff_Not_Allowed), IconType.Information);
                return;
            }

            RedSqroff redSqroff = new RedSqroff();
            // Converts the product code into the form the broker expects before it is placed in
            // the request.
            redSqroff.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, UFTDataForm.eNoren);

            // SNO close and reverse orders refer back to the SNO order through SnoNorenOrdNum;
            // every other order uses its own OrderNum. Example: SnoOrderType null and TotalFillQty
            // 5 passes the check and sends OrderNum. ulong.Parse throws on a null or non-numeric
            // number.
            if (SelectedItem.SnoOrderType == UFTConstants.SNO_CLOSE || SelectedItem.SnoOrderType == UFTConstants.SNO_REVERSE)
                redSqroff.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
            else
                redSqroff.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);

            // Logged through the message-box channel before the request goes out.
            UFT_Helper.ShowLogMessage("Sqroff Order Called " + redSqroff.NorenOrdNum.ToString(), "", LogMsgType.MsgBox);
            MilaBex.OrderBroker.SendReGenerateOrders(redSqroff);
        }

        /// <summary>
        /// Same flow as cmdReGenerateOrder_Click but sends an SNO close request, and it first
        /// requires DataValidator.IsProductAllowed to accept the order.
        /// </summary>
        public void cmdExitOrder_Click(object obj)
        {
            if (SelectedItem == null)
                return;

            if (DataValidator.IsProductAllowed(SelectedItem) == false)
                return;

            if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
            {
                UFT_Helper.ShowMessageBox(null, App.GetAppString(ResKey.MsgID_Order_Book), App.GetAppString(ResKey.Sqroff_Not_Allowed), IconType.Information);
                return;
            }
            RedSqroff redSqroff = new RedSqroff();
            redSqroff.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, UFTDataForm.eNoren);

            if (SelectedItem.SnoOrderType == UFTConstants.SNO_CLOSE || SelectedItem.SnoOrderType == UFTConstants.SNO_REVERSE)
                redSqroff.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
            else
                redSqroff.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);

            UFT_Helper.ShowLogMessage("SnoClose Order Called " + redSqroff.NorenOrdNum.ToString(), "", LogMsgType.MsgBox);
            MilaBex.OrderBroker.SendSnoCloseOrders(redSqroff);
        }

        /// <summary>
        /// Asks the server for the current limits of an entity so they can be edited. Pass a
        /// LvlInfoFormat as obj, or null to parse one from the selected order's text; any other
        /// type gives null through 'as' and the method returns without a message.
        /// </summary>
        public void cmdUpdateLimits_Click(object obj)
        {
            LvlInfoFormat lvlInfo = null;
            if (obj != null)
            {
                lvlInfo = obj as LvlInfoFormat;
            }
            else
            {
                // Else obj is null, then we will try to fetch lvl_info from hirarchy command.
                lvlInfo = this.GetLvlInfoFromHirarchyOrderText(true);
            }

            if (lvlInfo == null)
                return;

            RedGetParamInput getParamInput = new RedGetParamInput();
            // The entity ID is the level-specific prefix from GetPropNameForLevel followed by the
            // raw entity ID.
            getParamInput.EntityId = UFT_Helper.GetPropNameForLevel(lvlInfo.entityType) + lvlInfo.strEntityId;

            // Only one of Segment or ExchSeg is set: a non-empty segment takes priority, and the
            // exchange is used only when the segment is empty.
            if (!string.IsNullOrEmpty(lvlInfo.strSegment))
                getParamInput.Segment = lvlInfo.strSegment;
            else if (!string.IsNullOrEmpty(lvlInfo.strExchange))
                getParamInput.ExchSeg = lvlInfo.strExchange;

            if (!string.IsNullOrEmpty(lvlInfo.strProduct))
                getParamInput.Product = ExchProd_Data.ConvertProduct(lvlInfo.strProduct, UFTDataForm.eNoren);

            // The reply is routed to OnGetRedParam; the request is tagged as primary user limits,
            // with the flag set to true.
            MilaBex.ReqBroker.ReqGetEntityLimitsToSet(
                NorenStores.NorenUFT_Handler.OnGetRedParam,
                getParamInput,
                true,
                UFTConstants.PRIMARY_USER_LIMITS);
        }


        /// <summary>
        /// Pulls level information out of a hierarchy-command order text. It returns null when
        /// nothing is selected, when the text is blank, when it holds none of the four hierarchy
        /// markers, when parsing fails or when the entity ID is empty.
        /// </summary>
        public LvlInfoFormat GetLvlInfoFromHirarchyOrderText(bool bShowMessage)
        {
            if (SelectedItem == null)
                return null;

            //Yes we found selected item, But it has blank OrderText
            // it has not the string of type Hirarchy command
            if (string.IsNullOrWhiteSpace(SelectedItem.OrderText))
            {
                // Only the blank-text and missing-marker cases can show a message, and only when
                // bShowMessage is true; parse failures return null silently.
                if (bShowMessage)
                    UFT_Helper.ShowMessageBox(null, App.GetAppString(ResKey.MsgID_Order_Book), App.GetAppString(ResKey.Limit_Change_Rejected), IconType.Warning);

                return null;
            }
            // A match on any one marker, in either its normal or its upper-case form, is enough to
            // go on to parsing.
            if (!SelectedItem.OrderText.Contains(UFTConstants.HARCHY_CMD_LIMIT_CHANGE) &&
                !SelectedItem.OrderText.Contains(UFTConstants.HARCHY_CMD_LIMIT_CHANGE_UPPER) &&
                !SelectedItem.OrderText.Contains(UFTConstants.HARCHY_CMD_PARENT_SET) &&
                !SelectedItem.OrderText.Contains(UFTConstants.HARCHY_CMD_PARENT_SET_Upper))
            {
                if (bShowMessage)
                    UFT_Helper.ShowMessageBox(null, App.GetAppString(ResKey.MsgID_Order_Book), App.GetAppString(ResKey.Invalid_Hirarchy_Order_Info), IconType.Warning);

                return null;
            }

            // Now Selected item is correct, and it has valid Hirarchy command, Go for this.
            LvlInfoFormat lvlInfo = UFT_Helper.GetEntityInfoFromObject(SelectedItem.OrderText);
            if (lvlInfo == null)
                return null;

            if (string.IsNullOrEmpty(lvlInfo.strEntityId))
                return null;

            return lvlInfo;
        }

        /// <summary>
        /// Gathers the distinct parent orders behind the selected rows and passes them to the order
        /// link view model, which is created on first use.
        /// </summary>
        public void cmdBLUOrderLinking_click(object obj)
        {
            ObservableCollection<UFT_Stores.OrderBookItem> lstOrders = new ObservableCollection<UFT_Stores.OrderBookItem>();
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                   App.GetAppString(ResKey.MSG_link_orders), IconType.Information);

                return;
            }
            UFT_Stores.OrderBookItem selectedOrder = null;

            foreach (UFT_Stores.OrderBookItem item in SelectedItems)
            {
                // Leg rows are resolved to their parent, so selecting two legs of the same order
                // adds that order once; parents that GetOrder cannot find are skipped.
                if (item.ParentID == 0)
                {
                    selectedOrder = item;
                }
                else
                {
                    selectedOrder = NorenStores.multiLegOrderBookViewModel.GetOrder(item.ParentID);
                }
                if (selectedOrder != null)
                {
                    if (!lstOrders.Contains(selectedOrder))
                    {
                        lstOrders.Add(selectedOrder);
                    }
                }
            }
            if (NorenStores.orderLinkViewModel == null)
                NorenStores.orderLinkViewModel = new OrderLinkViewModel();
            NorenStores.orderLinkViewModel.LinkOrder(lstOrders);
        }

        /// <summary>
        /// Unlinks basket orders behind the selected rows. Rows that are not basket orders are
        /// ignored, and basket orders with an AlgoName are reported and left linked.
        /// </summary>
        public void cmdBLUOrderUnLinking_click(object obj)
        {
            UFT_Stores.OrderBookItem selectedOrder;
            // Default text shown when nothing can be unlinked; each algo order found replaces it,
            // so it ends up holding the last such message.
            string errorMsg = "BLU";
            ObservableCollection<UFT_Stores.OrderBookItem> lstBlus = new ObservableCollection<UFT_Stores.OrderBookItem>();
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                   App.GetAppString(ResKey.MSG_unlink_orders), IconType.Information);

                return;
            }

            selectedOrder = null;
            foreach (UFT_Stores.OrderBookItem item in SelectedItems)
            {
                // Null rows are skipped, so a selection that contains gaps still works.
                if (item == null)
                    continue;
                if (item.ParentID == 0)
                {
                    selectedOrder = item;
                }
                else
                {
                    selectedOrder = NorenStores.multiLegOrderBookViewModel.GetOrder(item.ParentID);
                }
                if (selectedOrder != null)
                {
                    if ((selectedOrder.IsBasketOrder) && (!lstBlus.Contains(selectedOrder)))
                    {
                        if (!string.IsNullOrEmpty(selectedOrder.AlgoName))
                        {
                            errorMsg = "Vwap  : " + selectedOrder.OrderNum;
                            UFT_Helper.ShowLogMessage(errorMsg, "", LogMsgType.MsgBox);
                        }
                        else
                        {
                            lstBlus.Add(selectedOrder);
                        }
                    }
                }
            }
            // With nothing to unlink, a single selection shows errorMsg, which is either the
            // default or the last algo message; a multi-row selection always shows the default.
            if (lstBlus.Count == 0)
            {
                if (SelectedItems?.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                 errorMsg, IconType.Information);
                }
                else
                    UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                 "BLU", IconType.Information);
                return;
            }

            NorenStores.bluActions.UnlinkOrders(lstBlus);
        }

        /// <summary>
        /// Cancels every selected order that has an order number and passes
        /// DataValidator.CanModifyOrder, after an optional confirmation, then plays a sound once.
        /// </summary>
        public void cmdCancelOrder_Click(object obj)
        {
            string strOrdernum = string.Empty;
            string strErrDetails = string.Empty;
            List<string> lstStr = new List<string>();
            // Reads Count directly, so SelectedItems must not be null here, unlike in the link and
            // unlink handlers.
            if (SelectedItems.Count == 0)
                return;

            foreach (UFT_Stores.OrderBookItem item in SelectedItems)
            {
                if (item != null)
                {
                    if (!String.IsNullOrEmpty(item.OrderNum))
                    {
                        // strErrDetails is passed by ref and shared across the loop, so after it
                        // ends it holds the text from the last check that wrote it.
                        if (DataValidator.CanModifyOrder(item, ref strErrDetails, false, true))
                        {
                            lstStr.Add(item.OrderNum);
                        }
                    }
                }
            }
            // When nothing is cancellable, a single selection shows that validator text, while
            // several rows get a generic message.
            if (lstStr.Count == 0)
            {
                if (SelectedItems.Count == 1)
                    UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                        strErrDetails, IconType.Information);
                else
                    UFT_Helper.ShowMessageBox(App.MainWindow, App.GetAppString(ResKey.MsgID_Order_Book),
                        App.GetAppString(ResKey.MSG0019), IconType.Information);
                return;
            }
            bool bResult;
            // The confirmation preference defaults to true when it is unset. One order is named in
            // the prompt; several are counted, for example 3 orders give the format string filled
            // with 3.
            if (NorenStores.settingsStore.GetValue(UFTConstants.PREF_CANCEL_CONFIRM_ORD, true))
            {
                if (lstStr.Count == 1)
                    strOrdernum = App.GetAppString(ResKey.MsgID_Cancel_Order_Confirmation) + lstStr[0] + App.GetAppString(ResKey.MSG_CLOSING_BRACKET);
                else
                    strOrdernum = string.Format(App.GetAppString(ResKey.MSG_Cancel_Order_Confirn), lstStr.Count);


                if (UFT_Helper.ShowMessageBox(App.MainWindow,
                        App.GetAppString(ResKey.MsgID_Order_Book),
                        strOrdernum,
                        MsgBoxButtons.OKCancel, IconType.Question) != (int)MessageBoxResult.OK)
                {
                    return;
                }
            }
            // True only for a batch of more than one; it is passed unchanged to every CancelOrder
            // call in the loop below.
            bResult = (lstStr.Count > 1);

            foreach (string strNum in lstStr)
            {
                OmsProtos.CancelOrderParams coParams = new OmsProtos.CancelOrderParams();
                // The order number is converted from its string form; each order goes out as its
                // own request with this terminal's order source and the logged-in user.
                coParams.NorenOrdNum = UFT_Convertor.GetULongValue(strNum);
                coParams.OrdSrc = UFTConstants.ORDER_SOURCE;
                coParams.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(coParams, bResult, string.Empty);
            }

            UFT_Helper.PlaySound();

        }

        /// <summary>
        /// Opens the shared order entry window in modify mode for the selected order, or for its
        /// parent when a leg row is selected.
        /// </summary>
        public void ModifyOrder_Click(object obj)
        {
            if (SelectedItem == null)
                return;
            if (DataValidator.CanModifyOrder(SelectedItem, true) == false)
                return;

            // Allowed only when either PriceType or OpType equals the limit value; otherwise it
            // shows an informational message and stops.
            if (SelectedItem.PriceType != UFTConstants.ORDER_PRICE_LIMIT &&
                SelectedItem.OpType != UFTConstants.ORDER_PRICE_LIMIT)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow,
                    App.GetAppString(ResKey.Invalid_Orders_To_Modify),
                    App.GetAppString(ResKey.MSG_ONLYLIMIT),
                    IconType.Information);
                return;
            }
            OrderEntryWindow ordEntryWindow = NorenStores.NorenWindows.orderEntryWindow;
            bool bBuySell = false;
            UFT_Stores.OrderBookItem oItem = null;

            // Top-level orders are used directly, while leg rows need their parent in
            // OrdBasketHash; if the parent is missing, the method returns without a message.
            if (SelectedItem.ParentID == 0)
            {
                oItem = SelectedItem;
            }
            else if (OrdBasketHash.ContainsKey(SelectedItem.ParentID.ToString()) == true)
            {
                oItem = OrdBasketHash[SelectedItem.ParentID.ToString()];
            }

            if (oItem == null)
            {
                return;
            }

            if (oItem.Leg2Info == null) // without Leg2Info the modify screen cannot be filled.
            {
                return;
            }

            // The side flag handed to FillOrderEntry is true only when the second leg's
            // transaction type equals Mktby.
            bBuySell = (oItem.Leg2Info.TransactionType == UFTConstants.Mktby) ? true : false;

            // The shared entry model is reset before filling so nothing from a previous entry
            // carries over, then it is made current and loaded into the window before focus is set
            // and the window is shown.
            NorenStores.orderEntryViewModel.ResetOrderEntry(false);
            NorenStores.orderEntryViewModel.FillOrderEntry(oItem, bBuySell);
            NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
            ordEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);

            DataValidator.FocusPriceOrQtyForModify(NorenStores.NorenWindows.orderEntry.txtPrice,
                                                 NorenStores.NorenWindows.orderEntry.txtLeg1Qty,
                                                 ordEntryWindow);
            UFT_Invoker.InvokeWindow(ordEntryWindow, false, null);

        }

        /// <summary>
        /// Sends an accept request for an order that DataValidator.CanReleaseOrder allows. There is
        /// no confirmation, and the success message is shown straight after sending, not on a
        /// server reply.
        /// </summary>
        public void cmdAcceptOrder_click(object obj)
        {
            if (SelectedItem == null)
                return;
            if (DataValidator.CanReleaseOrder(SelectedItem) == false)
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, true);
            UFT_Helper.ShowMessageBox(App.MainWindow,
                                      App.GetAppString(ResKey.MsgID_Order_Book),
                                      App.GetAppString(ResKey.MsgID_Accepted_Order) + SelectedItem.OrderNum,
                                      IconType.Checkmark);
        }

        /// <summary>
        /// Reject mirrors accept but asks for OK first; cancelling the prompt sends nothing.
        /// </summary>
        public void cmdRejectOrder_click(object obj)
        {
            if (SelectedItem == null)
                return;
            if (DataValidator.CanReleaseOrder(SelectedItem) == false)
                return;

            if (UFT_Helper.ShowMessageBox(App.MainWindow,
                                         App.GetAppString(ResKey.MsgID_Order_Book),
                                         App.GetAppString(ResKey.MSG_REJECT_ORD_CONFIRM) + SelectedItem.OrderNum + ") ?",
                                         MsgBoxButtons.OKCancel,
                                         IconType.Question
                                         ) != (int)MessageBoxResult.OK)
                return;

            MilaBex.OrderBroker.SendReqToAcceptRejOrder(SelectedItem.OrderNum, false);
            UFT_Helper.ShowMessageBox(App.MainWindow,
                                      App.GetAppString(ResKey.MsgID_Order_Book),
                                      App.GetAppString(ResKey.MSG_REJECTED_ORDER) + SelectedItem.OrderNum,
                                      IconType.Checkmark);
        }
        #endregion

        internal void UpdateMWOrdBookFilters()
        {
        }

        void cmdExpandAll_click()
        {
            ExpandAllNodes();
        }

        void cmdCollapseAll_click()
        {
            CollapseAllNodes();
        }
    }

    /// <summary>
    /// Maps an integer direction to a brush: 1 gives RateColor, -1 gives RedColor, and any other
    /// value, for example 0, gives the theme background. The value must be a boxed int, because the
    /// cast throws on null or on any other type.
    /// </summary>
    public sealed class MToMForegroundConverter : IValueConverter
    {
        public MToMForegroundConverter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((int)value == 1)
                return UFT_Stores.PositionsViewModel.RateColor;
            else if ((int)value == -1)
                return UFT_Stores.PositionsViewModel.RedColor;
            else
                return UFT_Stores.PositionsViewModel.ThemeBackground;
        }

        /// <summary>
        /// One-way binding only; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    // mag preference item
    public sealed class MagBasketItem : ObservableObject
    {
        /// <summary>
        /// Every field is a string, including the cash amounts, so values are shown as supplied and
        /// not computed here.
        /// </summary>
        string _magnumber;
        string _magname;
        string _magstatus;
        string _totalmagcash;
        string _totalUtilizedCash;
        string _accountid;
        string _custfirm;
        string _userid;

        /// <summary>
        /// Starts as an empty collection so bindings see a list before any constituents are added;
        /// it becomes null only if null is assigned.
        /// </summary>
        ObservableCollection<ConstituentItem> _orderitem = new ObservableCollection<ConstituentItem>();

        public MagBasketItem()
        {

        }

        /// <summary>
        /// Every string setter compares with string.Equals and raises a change only when the text
        /// actually differs, so setting the same value again is silent.
        /// </summary>
        public string MagNumber
        {
            get { return _magnumber; }
            set
            {
                if (string.Equals(_magnumber, value)) return;
                _magnumber = value;
                RaisePropertyChanged(nameof(MagNumber));
            }
        }
        public string MagName
        {
            get { return _magname; }
            set
            {
                if (string.Equals(_magname, value)) return;
                _magname = value;
                RaisePropertyChanged(nameof(MagName));
            }
        }
        public string MagStatus
        {
            get { return _magstatus; }
            set
            {
                if (string.Equals(_magstatus, value)) return;
                _magstatus = value;
                RaisePropertyChanged(nameof(MagStatus));
            }
        }
        /// <summary>
        /// Backed by _totalmagcash; the property name and the field name differ in order.
        /// </summary>
        public string MagTotalCash
        {
            get { return _totalmagcash; }
            set
            {
                if (string.Equals(_totalmagcash, value)) return;
                _totalmagcash = value;
                RaisePropertyChanged(nameof(MagTotalCash));
            }
        }
        public string TotalUtilizedCash
        {
            get { return _totalUtilizedCash; }
            set
            {
                if (string.Equals(_totalUtilizedCash, value)) return;
                _totalUtilizedCash = value;
                RaisePropertyChanged(nameof(TotalUtilizedCash));
            }
        }
        public string AccountId
        {
            get { return _accountid; }
            set
            {
                if (string.Equals(_accountid, value)) return;
                _accountid = value;
                RaisePropertyChanged(nameof(AccountId));
            }
        }
        public string CustFirm
        {
            get { return _custfirm; }
            set
            {
                if (string.Equals(_custfirm, value)) return;
                _custfirm = value;
                RaisePropertyChanged(nameof(CustFirm));
            }
        }
        public string UserId
        {
            get { return _userid; }
            set
            {
                if (string.Equals(_userid, value)) return;
                _userid = value;
                RaisePropertyChanged(nameof(UserId));
            }
        }
        /// <summary>
        /// Replacing the collection raises a change only when the reference differs; adding items
        /// to the existing collection is reported by the collection itself.
        /// </summary>
        public ObservableCollection<ConstituentItem> OrderItem
        {
            get { return _orderitem; }
            set
            {
                if (object.Equals(_orderitem, value)) return;
                _orderitem = value;
                RaisePropertyChanged(nameof(OrderItem));
            }
        }
    }

}
