/*
 * Turns selected basket, line and multi-line items into AlgoBasketOrderInfo records and opens an
 * algo message window plugin for them. It also sends algo suspend/resume, algo-execution queries
 * and line or subline create/modify requests through the broker classes. Each public entry point
 * first checks the selection, the user's role and the order's algo state. It then converts each
 * item with one of the convertItemToAlgoOrderInfo methods, stamps the window mode and bluType, and
 * passes the result to an openAlgoMsgWindowInRegion overload, which picks the plugin.
 * bluModifyLineOrder stores args on the info record, and bluModifyNonBluSubline later reads those
 * args back in the same shape. The class's shared collections (PidLegLines, ProOrderTokens,
 * CreatedSublineParents and the line-to-basket map) are read or filled here.
 */
using CozyMQ.LoadBalancing.Request;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using static SyreVex.ApiConstants;

namespace SyvaDex.UFT_Stores;

internal sealed partial class BluStore
{
    /// <summary>
    /// Opens the algo modify window for basket orders. msgMode is passed on as the price multiplier
    /// pick of each converted record. A null or empty list does nothing. The role check runs after
    /// the empty-list check, so an empty selection shows no error.
    /// </summary>
    public void bluModifyBasketOrders(List<BluBookItem> itemsToUpdate, string msgMode)
    {
        if (itemsToUpdate == null)
        {
            return;
        }

        if (itemsToUpdate.Count == 0)
        {
            return;
        }

        // bResponse is true only for a single-item selection. A single item gets its errors as
        // message boxes. A larger selection only logs per-item problems and shows one summary box
        // if no item qualifies.
        bool bResponse = itemsToUpdate.Count == 1;

        if (!UFT_Helper.IsRoleEnabled(ScreenId.ALLOCATION_SCREEN))
        {
            UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_AlgoNotAvail, MilaBex.NorenConstants.IconType.Error);
            return;
        }

        List<AlgoBasketOrderInfo> algoBasketOrderInfos = new List<AlgoBasketOrderInfo>();
        foreach (BluBookItem item in itemsToUpdate)
        {
            bool isMarketMakingOrder = DataValidator.IsMarketMakingOrder(item);
            if (DataValidator.CanBlockBasketOrder(item, bResponse, isMarketMakingOrder, true))
            {
                // Market-making orders skip the unallocated-quantity check, because their
                // conversion uses Qtytofill as the quantity to place. Other orders with nothing
                // unallocated (for example UnAllocatedQty 0) are logged and skipped.
                if (!isMarketMakingOrder && item.UnAllocatedQty <= 0)
                {
                    string strMessage = string.Format(string.Concat(StrMessages.UFT_BLU_Order, item.BasketOrdId));
                    if (bResponse)
                    {
                        UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, strMessage, MilaBex.NorenConstants.IconType.Error);
                    }

                    UFT_Helper.ShowLogMessage(strMessage, string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                    continue;
                }

                AlgoBasketOrderInfo algoBasketOrderInfo = NorenStores.bluStore.convertItemToAlgoOrderInfoForBluBlock(item, msgMode);
                if (algoBasketOrderInfo != null)
                {
                    // Every record built here is stamped as a basket-level modify before all of
                    // them go to the window together.
                    algoBasketOrderInfo.algoWinMode = AlgoEntryMode.ModifyAlgoMsg;
                    algoBasketOrderInfo.bluType = BluType.BasketOrder;
                    algoBasketOrderInfos.Add(algoBasketOrderInfo);
                }
            }
        }

        // If nothing qualified, a single selection gets no further box here; only a multi-item
        // selection gets the summary error.
        if (algoBasketOrderInfos.Count == 0)
        {
            if (!bResponse)
            {
                UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoAlgoOrders, MilaBex.NorenConstants.IconType.Error);
            }
        }
        else
        {
            // This list overload has no window-mode argument, so it routes to the ALGO-MSG-REGION
            // plugin, not the BLU-ALGO-MSG-REGION one.
            openAlgoMsgWindowInRegion(algoBasketOrderInfos);
        }
    }

    /// <summary>
    /// Opens the algo window for one multi-line item. The item itself is stored in args, and
    /// bluModifyNonBluSubline later finds it there as a MultiLU_ItemData.
    /// </summary>
    internal void bluModifyLineOrder(MultiLU_ItemData itemData, UFTConstants.WindowMode windowMode)
    {
        if (itemData == null)
        {
            return;
        }

        AlgoBasketOrderInfo algoBasketOrderInfo = convertItemToAlgoOrderInfoForBluModifyLU(itemData);
        if (algoBasketOrderInfo == null)
        {
            return;
        }

        // Edit mode maps to EditLineUnder; any other window mode maps to TradeLineUnder.
        algoBasketOrderInfo.algoWinMode = ((windowMode == UFTConstants.WindowMode.Edit) ? AlgoEntryMode.EditLineUnder : AlgoEntryMode.TradeLineUnder);
        algoBasketOrderInfo.bluType = ((itemData.BluType == ApiConstants.BluType.Mixed) ? BluType.Mixed : BluType.LineOrder);
        algoBasketOrderInfo.args = itemData;
        openAlgoMsgWindowInRegion(algoBasketOrderInfo);
    }

    /// <summary>
    /// Opens the algo window in edit mode for an item that has both a parent and a child parameter
    /// set. All three arguments must be non-null, or nothing happens.
    /// </summary>
    internal void bluModifyLineOrder(MultiLU_ItemData itemData, BasketOrderParams ParentOrderUpdate, BasketOrderParams ChildOrderUpdate)
    {
        if (itemData == null || ParentOrderUpdate == null || ChildOrderUpdate == null)
        {
            return;
        }

        AlgoBasketOrderInfo algoBasketOrderInfo = convertItemToAlgoOrderInfoForBluModifyLU(itemData);
        if (algoBasketOrderInfo == null)
        {
            return;
        }

        algoBasketOrderInfo.algoWinMode = AlgoEntryMode.EditLineUnder;
        algoBasketOrderInfo.bluType = ((itemData.BluType == ApiConstants.BluType.Mixed) ? BluType.Mixed : BluType.LineOrder);
        // The element order is relied on by bluModifyNonBluSubline: index 0 is the item, 1 is the
        // parent params (used for the create request) and 2 is the child params (used for the
        // modify request).
        algoBasketOrderInfo.args = new List<object> { itemData, ParentOrderUpdate, ChildOrderUpdate };
        openAlgoMsgWindowInRegion(algoBasketOrderInfo);
    }

    /// <summary>
    /// Receives the chosen executor back for an item opened by one of the bluModifyLineOrder
    /// overloads. args is either the MultiLU_ItemData stored by the first overload or the
    /// three-element list stored by the second. Any other type is ignored.
    /// </summary>
    public void bluModifyNonBluSubline(AlgoExecutor executor, object args)
    {
        if (executor == null || args == null)
        {
            return;
        }

        if (!(args is MultiLU_ItemData itemData))
        {
            if (!(args is List<object> list))
            {
                return;
            }

            // The first list element is read and discarded. The list must hold at least three
            // elements, or indexing throws. The "as" casts yield null for elements of the wrong
            // type.
            _ = list[0];
            BasketOrderParams basketOrderParams = list[1] as BasketOrderParams;
            BasketOrderParams basketOrderParams2 = list[2] as BasketOrderParams;
            // The child subline is modified first. A basket-book request is then made with a
            // filter string built like "BasketOrdId=7_3_2" from the child's basket, line and
            // subline IDs.
            BluOrdBroker.BluModifySubLine(NorenStores.NorenBlu_Handler.OnSubLineActionReply, basketOrderParams2);
            NorenStores.bluStore.bluModifyBasketOrders("BasketOrdId=" + basketOrderParams2.BasketOrderId + "_" + basketOrderParams2.LineOrderId + "_" + basketOrderParams2.SubLineOrderId, false, false);
            // The calling thread is blocked for one second, so the subline create below is sent a
            // second after the modify and refresh requests.
            Thread.Sleep(1000);
            basketOrderParams.Algoexec = executor;
            // AlertInd is set only when the executor's Passthrough text contains "Selling"; a null
            // or empty Passthrough leaves it unchanged.
            if (!string.IsNullOrEmpty(executor.Passthrough) && executor.Passthrough.Contains("Selling"))
            {
                basketOrderParams.AlertInd = true;
            }

            // The parent params, now carrying the executor, create a new subline, and the subline
            // create window is closed if one is open.
            BluOrdBroker.BluCreateSubLine(NorenStores.NorenBlu_Handler.FHandle_Blu_Subline_Action_Rejected, basketOrderParams);
            NorenStores.NorenWindows.bluCreateSubLineWindow?.Close();
        }
        else
        {
            if (itemData == null)
            {
                return;
            }

            // For a plain item, only the executor and the first token of its algo name are stored
            // on the item; no request is sent.
            itemData.algoExe = executor;
            (string strAlgoName, string _) = DataValidator.GetTokenizedString(executor.AlgoName);
            itemData.strAlgoName = strAlgoName;
        }
    }

    /// <summary>
    /// Suspends or resumes algo orders for a line. msgFlag is passed through to the request; in
    /// this class, 1 means pause and any other value means resume. A line without a positive Pid is
    /// handled alone. For a line with a Pid, every leg in PidLegLines is handled instead.
    /// </summary>
    public void suspendOrResumeAlgoOrder(LineBookItem lineOrderItem, int msgFlag)
    {
        if (lineOrderItem == null)
        {
            return;
        }

        if (GeneralConvertor.GetLongValue(lineOrderItem.Pid) <= 0)
        {
            suspendOrResumeAlgoOrder(lineOrderItem, msgFlag, bOnTea: false);
            return;
        }

        // The trailing underscore keeps prefixes exact. For Pid 42, the keys "42_1" and "42_2"
        // match, but "420_1" does not.
        string text = lineOrderItem.Pid + "_";
        foreach (KeyValuePair<string, LineBookItem> singlePIDOrder in PidLegLines)
        {
            if (singlePIDOrder.Key.StartsWith(text))
            {
                suspendOrResumeAlgoOrder(singlePIDOrder.Value, msgFlag, bOnTea: true);
            }
        }
    }

    /// <summary>
    /// Builds and sends one AlgoExecutorStatus for a single line or leg. bOnTea adds the Pid and
    /// leg ID to the request.
    /// </summary>
    private void suspendOrResumeAlgoOrder(LineBookItem lineOrderItem, int msgFlag, bool bOnTea)
    {
        bool bIsAlgoLineIdPresent = true;
        if (lineOrderItem == null)
        {
            return;
        }

        // When algoExeInfo is null, the lifted comparison is false, so only a missing algo name
        // blocks the order. A non-null info with TotalOrdQty 0 also blocks it.
        if (string.IsNullOrEmpty(lineOrderItem.AlgoName) || lineOrderItem.algoExeInfo?.TotalOrdQty <= 0L)
        {
            UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoAlgoOrders, MilaBex.NorenConstants.IconType.Error);
            return;
        }

        // An order on hold gets only an error box. A pause request (flag 1) reports it as running,
        // and a resume request reports it as paused. Nothing is sent.
        if (lineOrderItem.HoldOnCall)
        {
            if (msgFlag == 1)
            {
                UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_Running, MilaBex.NorenConstants.IconType.Error);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_Paused, MilaBex.NorenConstants.IconType.Error);
            }

            return;
        }

        string str = ((msgFlag == 1) ? StrMessages.UFT_BLU_Pause : StrMessages.UFT_BLU_Resume);
        AlgoExecutorStatus algoExecutorStatus = new AlgoExecutorStatus();
        algoExecutorStatus.BasketOrderIds = new ulong[1];
        algoExecutorStatus.LineOrderIds = new ulong[1];
        algoExecutorStatus.BasketOrderIds[0] = UFT_Convertor.GetULongValue(lineOrderItem.BasketOrdId);
        algoExecutorStatus.LineOrderIds[0] = UFT_Convertor.GetULongValue(lineOrderItem.LineOrdId);
        // A subline ID of "NA" or an empty one counts as no subline, so the request then targets
        // the line itself.
        if (!string.IsNullOrEmpty(lineOrderItem.SubLineOrdId) && lineOrderItem.SubLineOrdId != "NA")
        {
            bIsAlgoLineIdPresent = false;
            algoExecutorStatus.SubLineOrderIds = new ulong[1];
            algoExecutorStatus.SubLineOrderIds[0] = UFT_Convertor.GetULongValue(lineOrderItem.SubLineOrdId);
        }

        if (bOnTea)
        {
            algoExecutorStatus.Pid = GeneralConvertor.GetULongValue(lineOrderItem.Pid);
            algoExecutorStatus.Legid = lineOrderItem.iLegId;
        }

        algoExecutorStatus.MsgFlag = msgFlag;
        // The status text names the action and the logged-in user. The same user is also sent as
        // the source user.
        algoExecutorStatus.AlgoStatus = str + " by " + NorenStores.userData.LoggedInUser;
        algoExecutorStatus.SrcUserId = NorenStores.userData.LoggedInUser;
        BluOrdBroker.BluPlaceAlgoDiscrOrder(algoExecutorStatus);
    }

    /// <summary>
    /// Requests the current algo execution state for a basket line, or a subline when one is given.
    /// Either a missing basket ID or a missing line ID stops the request.
    /// </summary>
    public void getCurAlgoExeInfoOrder(string basketOrdId, string lineOrdId, string subLineOrdId)
    {
        string algoInfoTag = string.Empty;
        if (string.IsNullOrEmpty(basketOrdId) || string.IsNullOrEmpty(lineOrdId))
        {
            return;
        }

        AlgoExecutorStatus algoExecutorStatus = new AlgoExecutorStatus();
        algoExecutorStatus.BasketOrderIds = new ulong[1];
        algoExecutorStatus.BasketOrderIds[0] = GeneralConvertor.GetULongValue(basketOrdId);
        algoExecutorStatus.LineOrderIds = new ulong[1];
        algoExecutorStatus.LineOrderIds[0] = GeneralConvertor.GetULongValue(lineOrdId);
        // The tag goes with the request to the bluAlertStore response handler. It is
        // "basket_line", for example "7_3", or "7_3_2" when a real subline ID is present.
        algoInfoTag = string.Format(basketOrdId + "_" + lineOrdId, new object[0]);
        if (!string.IsNullOrEmpty(subLineOrdId) && subLineOrdId != "NA")
        {
            algoInfoTag = algoInfoTag + "_" + subLineOrdId;
            algoExecutorStatus.SubLineOrderIds = new ulong[1];
            algoExecutorStatus.SubLineOrderIds[0] = GeneralConvertor.GetULongValue(subLineOrdId);
        }

        algoExecutorStatus.SrcUserId = NorenStores.userData.LoggedInUser;
        BluReqBroker.SendGtBluAlgoExeRequest(algoExecutorStatus, NorenStores.bluAlertStore.OnGetBluAlgoExecutionResponse, algoInfoTag);
    }

    /// <summary>
    /// Opens the algo modify window for line orders that already carry an algo. The ORDERING_SCREEN
    /// role is checked before the list, so a user without the role sees the error even for a null
    /// or empty list.
    /// </summary>
    public void openAlgoMsgWindowInRegion(List<LineBookItem> itemsToUpdate)
    {
        if (!UFT_Helper.IsRoleEnabled(ScreenId.ORDERING_SCREEN))
        {
            UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_AlgoNotAvail, MilaBex.NorenConstants.IconType.Error);
            return;
        }

        if (itemsToUpdate == null)
        {
            return;
        }

        if (itemsToUpdate.Count == 0)
        {
            return;
        }

        bool bResponse = itemsToUpdate.Count == 1;
        List<AlgoBasketOrderInfo> algoBasketOrderInfos = new List<AlgoBasketOrderInfo>();
        string algoName = string.Empty;
        foreach (LineBookItem item in itemsToUpdate)
        {
            if (!DataValidator.CanBlockLineOrder(item, bResponse, true))
            {
                continue;
            }

            // As in the single-line suspend path, a null algoExeInfo does not block an item; only
            // a missing algo name or a non-positive total order quantity does.
            if (string.IsNullOrEmpty(item.AlgoName) || item.algoExeInfo?.TotalOrdQty <= 0L)
            {
                if (bResponse)
                {
                    UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoAlgoOrders, MilaBex.NorenConstants.IconType.Error);
                }

                UFT_Helper.ShowLogMessage($"Cannot open Algo Window Normal since no Algo is assigned for the order {item.BasketOrdId}_{item.LineOrdId}_{item.SubLineOrdId}", string.Empty, MilaBex.NorenConstants.LogMsgType.Alert);
                continue;
            }

            if (string.IsNullOrEmpty(algoName))
            {
                algoName = item.AlgoName;
            }

            AlgoBasketOrderInfo algoBasketOrderInfo = convertItemToAlgoOrderInfoForBluBlock(item);
            if (algoBasketOrderInfo != null)
            {
                algoBasketOrderInfo.algoWinMode = AlgoEntryMode.ModifyLineOrders;
                // Items with a real subline ID are marked Mixed; all others are marked
                // BasketOrder.
                algoBasketOrderInfo.bluType = ((!string.IsNullOrEmpty(item.SubLineOrdId) && item.SubLineOrdId != "NA") ? BluType.Mixed : BluType.BasketOrder);
                algoBasketOrderInfos.Add(algoBasketOrderInfo);
            }
        }

        if (algoBasketOrderInfos.Count == 0)
        {
            if (!bResponse)
            {
                UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoValidLineOrders, MilaBex.NorenConstants.IconType.Error);
            }
        }
        else
        {
            // The -1 mode value routes the records to the BLU-ALGO-MSG-REGION plugin.
            openAlgoMsgWindowInRegion(algoBasketOrderInfos, -1);
        }
    }

    /// <summary>
    /// Opens the algo window for one line order. The line must allow algo operations and have an
    /// algo name. An existing algoExeInfo must show a positive total quantity.
    /// </summary>
    public void openNormalAlgoMsgWindow(LineBookItem lineOrder)
    {
        if (lineOrder == null)
        {
            return;
        }

        if (!lineOrder.bAllowAlgoOperation || string.IsNullOrEmpty(lineOrder.AlgoName) || lineOrder.algoExeInfo?.TotalOrdQty <= 0L)
        {
            UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoAlgoOrders, MilaBex.NorenConstants.IconType.Error);
            return;
        }

        AlgoBasketOrderInfo algoBasketOrderInfo = convertItemToAlgoOrderInfoForBluBlock(lineOrder);
        if (algoBasketOrderInfo == null)
        {
            return;
        }

        algoBasketOrderInfo.algoWinMode = AlgoEntryMode.ModifyOneLineOrder;
        algoBasketOrderInfo.bluType = ((!string.IsNullOrEmpty(lineOrder.SubLineOrdId) && lineOrder.SubLineOrdId != "NA") ? BluType.Mixed : BluType.BasketOrder);
        openAlgoMsgWindowInRegion(algoBasketOrderInfo);
    }

    /// <summary>
    /// Copies a line-book item into a new algo info record. The item must be non-null. A missing
    /// ScripInfo makes this return null, and every caller in this file treats that null as "skip".
    /// </summary>
    public AlgoBasketOrderInfo convertItemToAlgoOrderInfoForBluBlock(LineBookItem lineOrderItem, string strPriceMultiplier = null)
    {
        if (lineOrderItem.ScripInfo == null)
        {
            return null;
        }

        // A blank or whitespace-only CustFirm falls back to the local machine name.
        string custFirm = (string.IsNullOrWhiteSpace(lineOrderItem.CustFirm) ? Environment.MachineName : lineOrderItem.CustFirm);
        AlgoBasketOrderInfo algoBasketOrderInfo = new AlgoBasketOrderInfo();
        algoBasketOrderInfo.CustFirm = custFirm;
        algoBasketOrderInfo.Exchange = lineOrderItem.ExchSeg;
        algoBasketOrderInfo.AcctId = lineOrderItem.AccId;
        algoBasketOrderInfo.BasketId = lineOrderItem.BasketOrdId;
        algoBasketOrderInfo.LineId = lineOrderItem.LineOrdId;
        algoBasketOrderInfo.SubLineId = lineOrderItem.SubLineOrdId;
        algoBasketOrderInfo.TotQty = lineOrderItem.Qtytofill;
        algoBasketOrderInfo.UnAlocQty = lineOrderItem.UnAllocatedQty;
        algoBasketOrderInfo.UnPlacedQty = lineOrderItem.UnPlacedQty;
        algoBasketOrderInfo.BluQty = lineOrderItem.BluQty;
        algoBasketOrderInfo.BluPrice = lineOrderItem.BluPrice;
        // For a subline, meaning a numeric subline ID above 0, the parent line is looked up with
        // an empty subline ID. Its unallocated quantity is copied only if it is positive: a parent
        // with 500 unallocated gives 500, while a negative value or a missing parent gives 0.
        if (GeneralConvertor.GetLongValue(lineOrderItem.SubLineOrdId) > 0)
        {
            long num = 0L;
            num = ((!(NorenStores.bluStore.GetBluBkLine(lineOrderItem.BasketOrdId, lineOrderItem.LineOrdId, string.Empty) is LineBookItem lineBookItem) || lineBookItem.UnAllocatedQty <= 0) ? 0 : lineBookItem.UnAllocatedQty);
            algoBasketOrderInfo.ParentUnAlocQty = num;
        }

        // The maximum quantity to place comes from the algo execution total in display units
        // first, then from the TEA execution total. If neither exists, it falls back to the
        // unallocated quantity.
        if (lineOrderItem.algoExeInfo != null)
        {
            algoBasketOrderInfo.MaxQtyToPlace = GeneralConvertor.GetDisplayQty(lineOrderItem.algoExeInfo.TotalOrdQty, lineOrderItem.ScripInfo?.ScripInfo);
        }
        else if (lineOrderItem.algoTeaExeInfo != null)
        {
            algoBasketOrderInfo.MaxQtyToPlace = GeneralConvertor.GetDisplayQty(lineOrderItem.algoTeaExeInfo.TotalOrdQty, lineOrderItem.ScripInfo?.ScripInfo);
        }
        else
        {
            algoBasketOrderInfo.MaxQtyToPlace = lineOrderItem.UnAllocatedQty;
        }

        algoBasketOrderInfo.PriceToFill = lineOrderItem.PriceTofill;
        algoBasketOrderInfo.SoftPrice = lineOrderItem.SoftLimitPrice;
        algoBasketOrderInfo.PriceType = lineOrderItem.PriceType;
        algoBasketOrderInfo.OrdDur = lineOrderItem.OrdDur;
        algoBasketOrderInfo.TransType = lineOrderItem.TransType;
        algoBasketOrderInfo.UserId = lineOrderItem.UserId;
        // The owner is the subline owner for a real subline and the line owner otherwise.
        algoBasketOrderInfo.OwnerId = ((!string.IsNullOrEmpty(lineOrderItem.SubLineOrdId) && lineOrderItem.SubLineOrdId != "NA") ? lineOrderItem.SubLineOwnUserId : lineOrderItem.LineOwnUserId);
        algoBasketOrderInfo.scripInfo = lineOrderItem.ScripInfo.ScripInfo;
        algoBasketOrderInfo.AlgoVariant = lineOrderItem.AlgoCategory;
        algoBasketOrderInfo.AlgoExeInfo = lineOrderItem.algoExeInfo;
        // The TEA execution info rides in args and may be null.
        algoBasketOrderInfo.args = lineOrderItem.algoTeaExeInfo;
        algoBasketOrderInfo.OrdSrc = lineOrderItem.OrdSrc;
        algoBasketOrderInfo.BasketLogic = lineOrderItem.BasketLogic;
        algoBasketOrderInfo.defPick = strPriceMultiplier;
        algoBasketOrderInfo.OrdRemarks = lineOrderItem.OrdRemarks;
        algoBasketOrderInfo.FixRemarks = lineOrderItem.FixRemarks;
        return algoBasketOrderInfo;
    }

    /// <summary>
    /// Copies a basket-book item into a new algo info record at basket level, with line and subline
    /// set to "NA". A missing ScripInfo returns null.
    /// </summary>
    public AlgoBasketOrderInfo convertItemToAlgoOrderInfoForBluBlock(BluBookItem basketOrderItem, string strPriceMultiplier)
    {
        if (basketOrderItem.ScripInfo == null)
        {
            return null;
        }

        string custFirm = (string.IsNullOrWhiteSpace(basketOrderItem.CustFirm) ? Environment.MachineName : basketOrderItem.CustFirm);
        AlgoBasketOrderInfo algoBasketOrderInfo = new AlgoBasketOrderInfo();
        algoBasketOrderInfo.CustFirm = custFirm;
        algoBasketOrderInfo.Exchange = basketOrderItem.ExchSeg;
        algoBasketOrderInfo.AcctId = basketOrderItem.AccId;
        algoBasketOrderInfo.BasketId = basketOrderItem.BasketOrdId;
        algoBasketOrderInfo.LineId = "NA";
        algoBasketOrderInfo.SubLineId = "NA";
        // A normal order places up to its unallocated quantity. A market-making order uses
        // Qtytofill for all three quantities. With Qtytofill 1000 and UnAllocatedQty 200, a normal
        // order gets 1000/200/200 and a market-making one gets 1000/1000/1000.
        if (!DataValidator.IsMarketMakingOrder(basketOrderItem))
        {
            algoBasketOrderInfo.TotQty = basketOrderItem.Qtytofill;
            algoBasketOrderInfo.UnAlocQty = basketOrderItem.UnAllocatedQty;
            algoBasketOrderInfo.MaxQtyToPlace = basketOrderItem.UnAllocatedQty;
        }
        else
        {
            algoBasketOrderInfo.TotQty = basketOrderItem.Qtytofill;
            algoBasketOrderInfo.UnAlocQty = basketOrderItem.Qtytofill;
            algoBasketOrderInfo.MaxQtyToPlace = basketOrderItem.Qtytofill;
        }

        algoBasketOrderInfo.UnPlacedQty = basketOrderItem.UnPlacedQty;
        algoBasketOrderInfo.PriceToFill = basketOrderItem.PriceTofill;
        algoBasketOrderInfo.SoftPrice = basketOrderItem.SoftLimitPrice;
        algoBasketOrderInfo.PriceType = basketOrderItem.PriceType;
        algoBasketOrderInfo.OrdDur = basketOrderItem.OrderDur;
        algoBasketOrderInfo.TransType = basketOrderItem.TransType;
        algoBasketOrderInfo.UserId = basketOrderItem.UserId;
        algoBasketOrderInfo.OwnerId = basketOrderItem.BktOwnUserId;
        algoBasketOrderInfo.scripInfo = basketOrderItem.ScripInfo.ScripInfo;
        algoBasketOrderInfo.AlgoVariant = basketOrderItem.AlgoCategory;
        algoBasketOrderInfo.OrdSrc = basketOrderItem.OrdSrc;
        algoBasketOrderInfo.BasketLogic = basketOrderItem.BasketLogic;
        algoBasketOrderInfo.defPick = strPriceMultiplier;
        algoBasketOrderInfo.OrdRemarks = basketOrderItem.OrdRemarks;
        algoBasketOrderInfo.FixRemarks = basketOrderItem.FixRemarks;
        return algoBasketOrderInfo;
    }

    /// <summary>
    /// Builds an algo info record from a multi-line item. All three quantities equal QtyToFill, and
    /// no subline ID is set. A missing ScripInfo returns null.
    /// </summary>
    public AlgoBasketOrderInfo convertItemToAlgoOrderInfoForBluModifyLU(MultiLU_ItemData itemData)
    {
        if (itemData.ScripInfo == null)
        {
            return null;
        }

        string custFirm = (string.IsNullOrWhiteSpace(itemData.CustFirm) ? Environment.MachineName : itemData.CustFirm);
        AlgoBasketOrderInfo algoBasketOrderInfo = new AlgoBasketOrderInfo();
        algoBasketOrderInfo.CustFirm = custFirm;
        algoBasketOrderInfo.Exchange = itemData.Exchange;
        algoBasketOrderInfo.AcctId = itemData.AccountId;
        algoBasketOrderInfo.TotQty = itemData.QtyToFill;
        algoBasketOrderInfo.UnAlocQty = algoBasketOrderInfo.TotQty;
        algoBasketOrderInfo.MaxQtyToPlace = algoBasketOrderInfo.TotQty;
        algoBasketOrderInfo.PriceToFill = itemData.PriceToFill;
        algoBasketOrderInfo.SoftPrice = itemData.SoftPrice;
        algoBasketOrderInfo.PriceType = itemData.PriceType;
        algoBasketOrderInfo.TransType = itemData.TransType;
        algoBasketOrderInfo.UserId = itemData.UserId;
        algoBasketOrderInfo.scripInfo = itemData.ScripInfo;
        algoBasketOrderInfo.BasketId = itemData.BasketOrdId;
        algoBasketOrderInfo.LineId = itemData.LineOrdId;
        algoBasketOrderInfo.OwnerId = itemData.LineOwnerId;
        algoBasketOrderInfo.OrdRemarks = itemData.Remarks;
        algoBasketOrderInfo.FixRemarks = itemData.FixRemarks;
        // Only when an executor is attached does the record get the second token of its algo name
        // as the variant. bluModifyNonBluSubline keeps the first token as the item's algo name.
        if (itemData.algoExe != null)
        {
            (_, string algoType) = DataValidator.GetTokenizedString(itemData.algoExe.AlgoName);
            algoBasketOrderInfo.AlgoVariant = algoType;
            algoBasketOrderInfo.AlgoExeInfo = itemData.algoExe;
        }

        return algoBasketOrderInfo;
    }

    /// <summary>
    /// Sends the records to the BLU-ALGO-MSG-REGION plugin. The list goes under "BluIfos" and the
    /// mode flag under "IfIsNormalOrBLockAlgoWindow"; callers in this file pass -1. A null or empty
    /// list sends nothing.
    /// </summary>
    private void openAlgoMsgWindowInRegion(List<AlgoBasketOrderInfo> algoBasketOrderInfos, int noramlOrBlockAlgoWindow)
    {
        if (algoBasketOrderInfos == null)
        {
            return;
        }

        if (algoBasketOrderInfos.Count == 0)
        {
            return;
        }

        PluginParameters pluginParameters = new PluginParameters();
        pluginParameters.Add("BluIfos", algoBasketOrderInfos);
        pluginParameters.Add("IfIsNormalOrBLockAlgoWindow", noramlOrBlockAlgoWindow);
        UFT_Invoker.InvokePlugin("BLU-ALGO-MSG-REGION", pluginParameters);
    }

    /// <summary>
    /// Wraps a single record in a list, so single-item paths reach BLU-ALGO-MSG-REGION, while
    /// bluModifyBasketOrders reaches ALGO-MSG-REGION. A null record is ignored.
    /// </summary>
    private void openAlgoMsgWindowInRegion(AlgoBasketOrderInfo algoBasketOrderInfo)
    {
        if (algoBasketOrderInfo == null)
        {
            return;
        }

        List<AlgoBasketOrderInfo> list = new List<AlgoBasketOrderInfo>();
        list.Add(algoBasketOrderInfo);
        openAlgoMsgWindowInRegion(list, -1);
    }

    /// <summary>
    /// Sends the records under "AlgoMsgInfo" to the ALGO-MSG-REGION plugin. A null or empty list
    /// sends nothing.
    /// </summary>
    private void openAlgoMsgWindowInRegion(List<AlgoBasketOrderInfo> algoBasketOrderInfos)
    {
        if (algoBasketOrderInfos == null)
        {
            return;
        }

        if (algoBasketOrderInfos.Count == 0)
        {
            return;
        }

        PluginParameters pluginParameters = new PluginParameters();
        pluginParameters.Add("AlgoMsgInfo", algoBasketOrderInfos);
        UFT_Invoker.InvokePlugin("ALGO-MSG-REGION", pluginParameters);
    }

    /// <summary>
    /// Applies only to TEA orders that have an algo name. The plugin receives "AlgoName_Pid" under
    /// the variant-specific key.
    /// </summary>
    public void openTEA_StratVariantSpecificAlgoMsgWindow(LineBookItem lineOrder)
    {
        if (lineOrder == null || !lineOrder.bIsUnderTea || string.IsNullOrWhiteSpace(lineOrder.AlgoName))
        {
            return;
        }

        PluginParameters pluginParameters = new PluginParameters();
        pluginParameters.Add("TEA-SHOW-SUBGROUP-ALGO-SPECIFIC-VARIANT", lineOrder.AlgoName + "_" + lineOrder.Pid);
        UFT_Invoker.InvokePlugin("ALGO-MSG-REGION", pluginParameters);
    }

    /// <summary>
    /// Applies only to TEA orders that have an algo name. The plugin receives "Pid_SUSPEND" or
    /// "Pid_RESUME". Resuming an order on hold only shows an information box and sends nothing.
    /// </summary>
    public void suspendResumeAlgoOrdersForPID(LineBookItem lineOrder, bool bSuspend)
    {
        if (lineOrder == null || !lineOrder.bIsUnderTea || string.IsNullOrWhiteSpace(lineOrder.AlgoName))
        {
            return;
        }

        if (lineOrder.HoldOnCall && !bSuspend)
        {
            UFT_Helper.ShowMessageBox(null, "TBI", "TBI", MilaBex.NorenConstants.IconType.Information);
            return;
        }

        string text = (bSuspend ? "SUSPEND" : "RESUME");
        PluginParameters pluginParameters = new PluginParameters();
        pluginParameters.Add("TEA-PID-SUSP-RESUME-ALGO-ORDERS", lineOrder.Pid + "_" + text);
        UFT_Invoker.InvokePlugin("ALGO-MSG-REGION", pluginParameters);
    }

    /// <summary>
    /// Forwards updated scrips to the ALGO-MSG-REGION plugin; a null or empty list is ignored.
    /// </summary>
    public void forceUpdatedTEA_Params(List<ScripData> scripData)
    {
        if (scripData == null || scripData.Count == 0)
        {
            return;
        }

        PluginParameters pluginParameters = new PluginParameters();
        pluginParameters.Add("TEA-UPDATE-SCRIPS", scripData);
        UFT_Invoker.InvokePlugin("ALGO-MSG-REGION", pluginParameters);
    }

    /// <summary>
    /// Null or empty tokens are not cached.
    /// </summary>
    public void cacheTokensForProOrders(string token)
    {
        if (!string.IsNullOrEmpty(token))
        {
            ProOrderTokens.Add(token);
        }
    }

    /// <summary>
    /// The map is keyed by order ID and maps to basket ID. TryAdd leaves the value of an existing
    /// key in place.
    /// </summary>
    public void AddOrderToLineMap(string basketId, string orderId)
    {
        getLineToBasketMap().TryAdd(orderId, basketId);
    }

    /// <summary>
    /// Records the parent of a newly created subline, keyed by the subline ID. An existing entry
    /// for the same subline is kept.
    /// </summary>
    public void StoreCreatedBluSublineForModify(string subLineOrdId, string parentOrdId)
    {
        CreatedSublineParents.TryAdd(subLineOrdId, parentOrdId);
    }

    /// <summary>
    /// Sends a voice-mode line creation for a basket item, with custFrm as the line owner. An empty
    /// custFrm does nothing. A missing ScripInfo shows an error naming the exchange and symbol.
    /// </summary>
    public void updateLogHistoryInAlgoECCountdown(BluBookItem item, string custFrm)
    {
        if (string.IsNullOrEmpty(custFrm))
        {
            return;
        }

        if (item.ScripInfo == null)
        {
            UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, "Invalid scrip details in the basket order " + item.ExchSeg + " " + item.TradSym + " . Kindly try again!", MilaBex.NorenConstants.IconType.Error);
            return;
        }

        long num = 0L;
        long num2 = 0L;
        if (item != null)
        {
            num = DateTimeOffset.Now.ToUnixTimeSeconds();
            num2 = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            // Keeps the millisecond digits that come after the seconds digits and scales them to
            // nanoseconds. For a 10-digit seconds value and a 13-digit milliseconds value ending
            // in 123, the substring is "123", which gives 123000000.
            num2 = long.Parse(num2.ToString().Substring(num.ToString().Length)) * 1000000;
            BasketOrderParams basketOrderParams = new BasketOrderParams();
            basketOrderParams.TradingSymbol = item.TradSym;
            basketOrderParams.ExchSeg = item.ExchSeg;
            // "B" maps to "BUY"; any other code, including null, maps to "SELL".
            basketOrderParams.TransType = ((item.TransType == "B") ? "BUY" : "SELL");
            basketOrderParams.PriceType = item.PriceType;
            basketOrderParams.Token = item.ScripInfo?.Token;
            basketOrderParams.OrdSrc = "MSG";
            // Quantity and price are converted from display units to actual quantity and paisa
            // using the scrip info before sending.
            basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(item.Qtytofill, item.ScripInfo.ScripInfo);
            basketOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceTofill, item.ScripInfo.ScripInfo);
            basketOrderParams.AcctId = item.AccId;
            basketOrderParams.UserId = item.UserId;
            basketOrderParams.BasketOrderId = UFT_Convertor.GetULongValue(item.BasketOrdId);
            basketOrderParams.LineOwnerUserId = custFrm.ToString();
            basketOrderParams.ExecutionMode = "Voice";
            basketOrderParams.NorenTimeStamp = (ulong)num;
            basketOrderParams.NorenNsecs = (ulong)num2;
            // The INDICES exchange segment is sent as segment "CM"; others take the segment from
            // the scrip info.
            if (item.ExchSeg == "INDICES")
            {
                basketOrderParams.Segment = "CM";
            }
            else
            {
                basketOrderParams.Segment = item.ScripInfo.ScripInfo.Segment;
            }

            BluOrdBroker.BluCreateLine(NorenStores.NorenBlu_Handler.FHandle_BlueLine_MakeMultiline_Action_Denied, basketOrderParams);
        }
    }

    public void bluClear(BasketAcceptItemData itemData)
    {
    }
}
