/*
 * Backs the composite order book grid. It exposes the shared trade collection from OrdersStore,
 * tracks the selected row, and binds RCommand handlers that turn that selection into requests.
 * Regenerate and exit build a RedSqroff with the product and an order number and send it through
 * OrderBroker. Update-limits reads an RMS level out of the order text and asks ReqBroker for
 * entity limits. Link and unlink read the selected rows directly from the view's grid, so setup
 * must have been called before they run. Several actions read or write
 * NorenStores.orderBookViewModel, so that shared view model is state this class depends on.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed class CompOrdBookViewModel : BaseWinViewModel
{
    /// <summary>
    /// Set only by setup; the link and unlink handlers dereference it to reach the grid's selected
    /// rows.
    /// </summary>
    private CompOrdBook? view;
    private OrderBookItem? _selectedItem;
    private ObservableCollection<OrderBookItem>? _selectedItems;

    private RCommand<object>? _cmdReGenerateOrder;
    private RCommand<object>? _cmdExitOrder;
    private RCommand<object>? _cmdUpdateLimits;
    private RCommand<object>? _cmdOrderHistory;
    private RCommand<object>? _cmdRiskViolations;
    private RCommand<object>? _cmdOrderLinkBlu;
    private RCommand<object>? _cmdOrderUnlinkBlu;
    private RCommand<object>? _cmdBuyOrdEntry;
    private RCommand<object>? _cmdSellOrdEntry;
    /// <summary>
    /// Backing value for iCompOrd, which is also pushed into the shared order book view model
    /// whenever it changes.
    /// </summary>
    private int _iCompOrd;

    /// <summary>
    /// Each command is bound to its handler here. SelectedItems starts as an empty collection, so
    /// it is not null until someone assigns null.
    /// </summary>
    public CompOrdBookViewModel()
    {
        cmdOrderHistory = new RCommand<object>("CmdOrderHistory", OnCmdOrderHistory);
        cmdReGenerateOrder = new RCommand<object>("CmdReGenerateOrder", cmdReGenerateOrder_onClick);
        cmdExitOrder = new RCommand<object>("CmdExitOrder", cmdExitOrder_onClick);
        cmdUpdateLimits = new RCommand<object>("CmdUpdateLimits", cmdUpdateLimits_onClick);
        cmdOrderLinkBlu = new RCommand<object>("CmdOrderLinkBlu", cmdOrderLinkBlu_onClick);
        cmdRiskViolations = new RCommand<object>("CmdRiskViolations", RiskViolations_onClick);
        cmdOrderUnlinkBlu = new RCommand<object>("CmdOrderUnlinkBlu", cmdOrderUnlinkBlu_onClick);
        cmdBuyOrdEntry = new RCommand<object>("CmdBuyOrderEntry", cmdBuyOrdrEntry_onClick);
        cmdSellOrdEntry = new RCommand<object>("CmdBuyOrderEntry", cmdSellOrdrEntry_onClick);
        SelectedItems = new ObservableCollection<OrderBookItem>();
    }
    private void cmdBuyOrdrEntry_onClick(object h)
    {
        // The role check runs first, so no buy or sell entry starts for a user without the right.
        if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
            return;
        // With no row selected here, the selection of the open order book is used instead; if
        // NorenStores.orderBookViewModel is null, the null-conditional passes null to
        // OpenBuyOrder.
        if (SelectedItem == null)
            NorenStores.uft_GCommands.OpenBuyOrder(NorenStores.orderBookViewModel?.objOpenOrdBook.ViewModel.SelectedItem);
        else
            NorenStores.uft_GCommands.OpenBuyOrder(SelectedItem);
    }
    /// <summary>
    /// Mirrors the buy handler: the same role check, then this grid's selection, falling back to
    /// the open order book's selected row.
    /// </summary>
    private void cmdSellOrdrEntry_onClick(object h)
    {
        if (UFT_Helper.IsRoleEnabled(WpfFuncns.Decrypt("9sjJ8sXFuLqnpwAo1cj7uw==")))
            return;
        if (SelectedItem == null)
            NorenStores.uft_GCommands.OpenSellOrder(NorenStores.orderBookViewModel?.objOpenOrdBook.ViewModel.SelectedItem);
        else
            NorenStores.uft_GCommands.OpenSellOrder(SelectedItem);
    }

    internal void setup(CompOrdBook value) { view = value; }

    /// <summary>
    /// Each read calls OrdersStore.TradeNorenCollection again; this class keeps no copy of the
    /// collection.
    /// </summary>
    public NorenCollection<OrderBookItem> OrdersList => OrdersStore.TradeNorenCollection();
    public OrderBookItem? SelectedItem
    {
        get => _selectedItem;
        set
        {
            // Equal values return early, so bindings see a change notification only on a real
            // change.
            if (Equals(_selectedItem, value))
                return;
            _selectedItem = value;
            RaisePropertyChanged();
        }
    }
    public ObservableCollection<OrderBookItem>? SelectedItems
    {
        get => _selectedItems;
        set
        {
            if (Equals(_selectedItems, value))
                return;
            _selectedItems = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdReGenerateOrder
    {
        get => _cmdReGenerateOrder;
        set
        {
            if (Equals(_cmdReGenerateOrder, value))
                return;
            _cmdReGenerateOrder = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdExitOrder
    {
        get => _cmdExitOrder;
        set
        {
            if (Equals(_cmdExitOrder, value))
                return;
            _cmdExitOrder = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdUpdateLimits
    {
        get => _cmdUpdateLimits;
        set
        {
            if (Equals(_cmdUpdateLimits, value))
                return;
            _cmdUpdateLimits = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdOrderHistory
    {
        get => _cmdOrderHistory;
        set
        {
            if (Equals(_cmdOrderHistory, value))
                return;
            _cmdOrderHistory = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdRiskViolations
    {
        get => _cmdRiskViolations;
        set
        {
            if (Equals(_cmdRiskViolations, value))
                return;
            _cmdRiskViolations = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdOrderLinkBlu
    {
        get => _cmdOrderLinkBlu;
        set
        {
            if (Equals(_cmdOrderLinkBlu, value))
                return;
            _cmdOrderLinkBlu = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdOrderUnlinkBlu
    {
        get => _cmdOrderUnlinkBlu;
        set
        {
            if (Equals(_cmdOrderUnlinkBlu, value))
                return;
            _cmdOrderUnlinkBlu = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdBuyOrdEntry
    {
        get => _cmdBuyOrdEntry;
        set
        {
            if (Equals(_cmdBuyOrdEntry, value))
                return;
            _cmdBuyOrdEntry = value;
            RaisePropertyChanged();
        }
    }
    public RCommand<object>? cmdSellOrdEntry
    {
        get => _cmdSellOrdEntry;
        set
        {
            if (Equals(_cmdSellOrdEntry, value))
                return;
            _cmdSellOrdEntry = value;
            RaisePropertyChanged();
        }
    }

    public int iCompOrd
    {
        get => _iCompOrd;
        set
        {
            if (_iCompOrd == value) return; _iCompOrd = value;
            RaisePropertyChanged();
            // The value is forwarded only after the early return has filtered out an unchanged
            // value, so repeated writes of the same number do not reach the shared view model.
            NorenStores.orderBookViewModel.iCompOrd = _iCompOrd;
        }
    }

    private void RiskViolations_onClick(object h)
    {
        // Without a selection the command does nothing; otherwise the window is opened with the
        // selected row passed as its data.
        if (SelectedItem == null) return;
        NorenStores.uft_GCommands.OpenWindow(WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), SelectedItem);
    }

    public void cmdReGenerateOrder_onClick(object h)
    {
        if (SelectedItem == null) return;
        // A row with no smart-order type and zero filled quantity is a plain pending order; it is
        // refused with a message, and no request is sent.
        if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
        {
            UFT_Helper.ShowMessageBox(null, "Order Book", "Generate Forming smart order from actual pending order is not supported", NorenConstants.IconType.Information);
            return;
        }
        RedSqroff omsRegen = new RedSqroff();
        // The row's product is converted into the OrderBook form before it goes into the request.
        omsRegen.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, NorenConstants.UFTDataForm.OrderBook);
        // For rows whose SnoOrderType is SOrdRef or SOrdChild, the request carries the row's
        // SnoNorenOrdNum instead of its own OrderNum. ulong.Parse throws if the chosen text is
        // empty or not a number.
        if (SelectedItem.SnoOrderType == UFTConstants.SOrdRef || SelectedItem.SnoOrderType == UFTConstants.SOrdChild)
            omsRegen.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
        else
            omsRegen.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
        UFT_Helper.ShowLogMessage("Reran Gen Forming Order: " + omsRegen.NorenOrdNum.ToString(), string.Empty, NorenConstants.LogMsgType.Log);
        // The order number is logged before sending, so the log holds the exact number that was
        // requested.
        OrderBroker.SendReGenerateOrders(omsRegen);
    }
    /// <summary>
    /// Follows the regenerate flow, but first checks DataValidator.IsProductAllowed and then sends
    /// a close request through SendSnoCloseOrders.
    /// </summary>
    public void cmdExitOrder_onClick(object h)
    {
        if (SelectedItem == null) return;
        // A disallowed product returns silently here, before the pending-order message could
        // appear.
        if (!DataValidator.IsProductAllowed(SelectedItem)) return;
        if (SelectedItem.SnoOrderType == null && SelectedItem.TotalFillQty == 0)
        {
            UFT_Helper.ShowMessageBox(null, "Order Book", "Generate Forming smart order from actual pending order is not supported", NorenConstants.IconType.Information);
            return;
        }
        RedSqroff omsMsg = new RedSqroff();
        omsMsg.Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, NorenConstants.UFTDataForm.OrderBook);
        if (SelectedItem.SnoOrderType == UFTConstants.SOrdRef || SelectedItem.SnoOrderType == UFTConstants.SOrdChild)
            omsMsg.NorenOrdNum = ulong.Parse(SelectedItem.SnoNorenOrdNum);
        else
            omsMsg.NorenOrdNum = ulong.Parse(SelectedItem.OrderNum);
        UFT_Helper.ShowLogMessage("Exited Forming Order: " + omsMsg.NorenOrdNum.ToString(), string.Empty, NorenConstants.LogMsgType.Log);
        OrderBroker.SendSnoCloseOrders(omsMsg);
    }
    public void cmdUpdateLimits_onClick(object h)
    {
        LvlInfoFormat? rmsLvl = null;

        // A non-null argument that is not an LvlInfoFormat becomes null through the as cast, so
        // the method returns without falling back to the selected row.
        if (h != null)
            rmsLvl = h as LvlInfoFormat;
        else
            rmsLvl = GetRMSLvl(true);
        if (rmsLvl == null) return;

        RedGetParamInput paramInp = new RedGetParamInput();
        // EntityId is the level's property-name prefix joined directly to the entity id. For
        // example, a prefix of "P" and an id of "42" give "P42".
        paramInp.EntityId = UFT_Helper.GetPropNameForLevel(rmsLvl.entityType) + rmsLvl.strEntityId;
        // Segment takes precedence: ExchSeg is set only when the segment is empty, so a request
        // never carries both.
        if (!string.IsNullOrEmpty(rmsLvl.strSegment))
            paramInp.Segment = rmsLvl.strSegment;
        else if (!string.IsNullOrEmpty(rmsLvl.strExchange))
            paramInp.ExchSeg = rmsLvl.strExchange;
        if (!string.IsNullOrEmpty(rmsLvl.strProduct))
            paramInp.Product = ExchProd_Data.ConvertProduct(rmsLvl.strProduct, NorenConstants.UFTDataForm.OrderBook);
        // The reply is handled by NorenUFT_Handler.OnGetRedParam; the SetLimits tag goes with the
        // request.
        ReqBroker.ReqGetEntityLimitsToSet(NorenStores.NorenUFT_Handler.OnGetRedParam, paramInp, true, UFTConstants.SetLimits);
    }
    /// <summary>
    /// Returns null in any of these cases: no selection, blank order text, text without any of the
    /// four markers, a failed parse, or an empty entity id. bShowMsg controls only the two text
    /// warnings.
    /// </summary>
    public LvlInfoFormat? GetRMSLvl(bool bShowMsg)
    {
        if (SelectedItem == null) return null;
        if (string.IsNullOrWhiteSpace(SelectedItem.OrderText))
        {
            if (bShowMsg) UFT_Helper.ShowMessageBox(null, "Order Book", "Order Text missing to get Turnover Details", NorenConstants.IconType.Warning);
            return null;
        }
        // One marker is enough: the text is rejected only when it contains none of RMSLvl,
        // RMSRejLvl, ChgInLmt or BluHalt.
        if (!SelectedItem.OrderText.Contains(UFTConstants.RMSLvl) && !SelectedItem.OrderText.Contains(UFTConstants.RMSRejLvl)
            && !SelectedItem.OrderText.Contains(UFTConstants.ChgInLmt) && !SelectedItem.OrderText.Contains(UFTConstants.BluHalt))
        {
            if (bShowMsg) UFT_Helper.ShowMessageBox(null, "Order Book", "Order Text info do not match to get Turnover Details", NorenConstants.IconType.Warning);
            return null;
        }

        LvlInfoFormat? rmsLvl = UFT_Helper.GetEntityInfoFromObject(SelectedItem.OrderText);
        if (rmsLvl == null) return null;
        if (string.IsNullOrEmpty(rmsLvl.strEntityId)) return null;
        return rmsLvl;
    }
    /// <summary>
    /// Delegates to the shared order book view model with this grid's selection; if that view model
    /// is null, nothing happens.
    /// </summary>
    public void OnCmdOrderHistory(object h) { NorenStores.orderBookViewModel?.OrderHistoryCmd(SelectedItem); }
    public void cmdOrderLinkBlu_onClick(object h)
    {
        ObservableCollection<OrderBookItem> userOrders = new ObservableCollection<OrderBookItem>();
        // Reads the grid's own multi-selection instead of SelectedItems, so only the rows
        // highlighted in the control are linked.
        IList<GridRowInfo>? selectedOrders = view.orderListCtrl.GetSelectedRows();
        if (selectedOrders == null || selectedOrders.Count == 0)
        {
            UFT_Helper.ShowMessageBox(App.Current.MainWindow, "Order Book", "Please select Inprogress BLU orders to be Linked", NorenConstants.IconType.Information);
            return;
        }

        // The shared link view model is created on first use and then reused through NorenStores.
        if (NorenStores.orderLinkViewModel == null)
            NorenStores.orderLinkViewModel = new OrderLinkViewModel();

        foreach (GridRowInfo iRows in selectedOrders)
        {
            OrderBookItem? iOrder = iRows.Row as OrderBookItem;
            // Rows whose data is not an OrderBookItem are skipped, so the linked collection may be
            // smaller than the selection.
            if (iOrder != null) userOrders.Add(iOrder);
        }

        NorenStores.orderLinkViewModel.LinkOrder(userOrders);
    }
    public void cmdOrderUnlinkBlu_onClick(object h)
    {
        IList<GridRowInfo>? selectedOrders = view.orderListCtrl.GetSelectedRows();
        ObservableCollection<OrderBookItem> userOrders = new ObservableCollection<OrderBookItem>();
        string msg2echopback = "Following BLU Orders are not Unlinked as they are user's own orders: \n";
        if (selectedOrders == null || selectedOrders.Count == 0)
        {
            UFT_Helper.ShowMessageBox(App.Current.MainWindow, "Order Book", "Please select Inprogress BLU orders to be Unlinked", NorenConstants.IconType.Information);
            return;
        }

        // Only basket orders are considered. A basket order with an AlgoName is logged and left
        // out, one without an AlgoName is queued for unlinking, and non-basket rows are skipped
        // with no message.
        foreach (GridRowInfo iRows in selectedOrders)
        {
            OrderBookItem? iOrder = iRows.Row as OrderBookItem;
            if (iOrder == null) continue;
            if (iOrder.IsBasketOrder)
            {
                if (!string.IsNullOrEmpty(iOrder.AlgoName))
                {
                    msg2echopback = "Order number " + iOrder.OrderNum;
                    UFT_Helper.ShowLogMessage(msg2echopback, string.Empty, NorenConstants.LogMsgType.Log);
                }
                else
                    userOrders.Add(iOrder);
            }
        }
        // When nothing was queued and one row was selected, the message shows msg2echopback. For a
        // single basket row with an AlgoName and OrderNum "101", that is "Order number 101";
        // otherwise it is still the heading text.
        if (userOrders.Count == 0)
        {
            if (selectedOrders != null && selectedOrders.Count == 1)
                UFT_Helper.ShowMessageBox(App.Current.MainWindow, "Order Book", msg2echopback, NorenConstants.IconType.Information);
            else
                UFT_Helper.ShowMessageBox(App.Current.MainWindow, "Order Book", "Following BLU Orders are not Unlinked as they are user's own orders: \n", NorenConstants.IconType.Information);
            return;
        }
        // Only the filtered basket orders reach bluActions.UnlinkOrders.
        NorenStores.bluActions.UnlinkOrders(userOrders);
    }
}
