/*
 * Keeps fill, line-row and algo-request state for the basket store and drives the user actions
 * taken on selected line rows. Aggregated fills are upserted by fill id into the PositionsInSymbol
 * dictionary and the CollectionOfFwdFillItems list, which hold the same item objects and are
 * cleared together. Row lookups go through GetBluBkLines for account-level items and GetBluBkLine
 * for line items, chosen by whether a quantity or basket id string parses to a positive number.
 * Validation methods return a message or a flag, while the action methods end in message boxes,
 * log lines, broker requests or OpenWindow commands that hand filtered rows to other windows.
 */
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Upserts one aggregated fill keyed by AggrFillId: an existing non-null item is
        /// overwritten in place and its child list rebuilt, while an unknown key gets a new item
        /// added to both the list and the dictionary. Both branches use the same field mapping, so
        /// a mapping change must be made in both. Money fields go from paisa to rupees, quantities
        /// through GetDisplayQty, and times from Unix time to INDIAN_ZONE text.
        /// </summary>
        public void UpdateAggrFills(BluAggrFillsInfo aggrFillsInfo)
        {
            AggFillsInfoItem item;
            AggrExchFillitem exchItem, aggItm;
            string PK = aggrFillsInfo.AggrFillId;
            item = null;
            if (PositionsInSymbol.ContainsKey(PK))
            {
                item = PositionsInSymbol[PK];

                // A key that maps to null is left unchanged, and no replacement item is created
                // for it.
                if (item != null)
                {
                    item.FillId = aggrFillsInfo.AggrFillId;
                    item.AcctId = aggrFillsInfo.AcctId;
                    item.BluOrdId = aggrFillsInfo.BasketOrderId.ToString();
                    item.AggrFillQty = UFT_Convertor.GetDisplayQty(aggrFillsInfo.AggrFillQty, null);
                    item.AggrFillAmt = PriceConvertor.ConvertPaisaToRupees(aggrFillsInfo.AggrFillAmount, null);
                    item.AggrFillExch = aggrFillsInfo.AggrFillExchseg;
                    // The raw time is cast to ulong, read as Unix time, moved from UTC into
                    // INDIAN_ZONE, and stored as text in the current culture's DateTime format.
                    item.AggrFillTime = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime((ulong)aggrFillsInfo.AggrFillTime), MilaBex.UFT_Convertor.INDIAN_ZONE).ToString();
                    item.AggrFillAvgPrice = PriceConvertor.ConvertPaisaToRupees(aggrFillsInfo.AggrFillAvgPrice, null);
                    item.TransType = UFT_Convertor.GetUITransType(aggrFillsInfo.AggrFillTransType, aggrFillsInfo.AggrFillExchseg);
                    // The aggregate's bust marker is always written, to "Cancel" or to empty, so a
                    // fill that stops being busted is cleared on the next update.
                    if (aggrFillsInfo.AggrTrdbustInd)
                    {
                        item.TrdBustInd = "Cancel";
                    }
                    else
                    {
                        item.TrdBustInd = string.Empty;
                    }

                    // The old children are dropped first so the child list mirrors the incoming
                    // AggrFillsDatas exactly, with no repeats across updates.
                    item.AggrExchFillsList.Clear();
                    foreach (var aggregatedFill in aggrFillsInfo.AggrFillsDatas)
                    {
                        exchItem = new AggrExchFillitem();
                        exchItem.FillId = aggregatedFill.FillId;
                        exchItem.FillPrice = PriceConvertor.ConvertPaisaToRupees(aggregatedFill.FillPrice, null);
                        exchItem.FillQty = UFT_Convertor.GetDisplayQty(aggregatedFill.FillQty, null);
                        exchItem.FillTime = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime((ulong)aggregatedFill.FillTime), MilaBex.UFT_Convertor.INDIAN_ZONE).ToString();
                        exchItem.TotalFillAmt = PriceConvertor.ConvertPaisaToRupees(aggregatedFill.TotalFillAmt, null);
                        exchItem.TotalFillQty = UFT_Convertor.GetDisplayQty(aggregatedFill.TotalFillQty, null);
                        exchItem.NorenOrdNum = aggregatedFill.NorenOrdNum.ToString();
                        // There is no else branch here, so a child row keeps the TrdBustInd value
                        // that a fresh AggrExchFillitem starts with unless the fill is busted.
                        if (aggregatedFill.TrdbustInd)
                        {
                            exchItem.TrdBustInd = "Cancel";
                        }
                        item.AggrExchFillsList.Add(exchItem);
                    }
                }
            }
            else
            {
                // The key is known to be absent here, so the item is built from scratch with the
                // same mapping as the update branch.
                item = new AggFillsInfoItem();
                item.FillId = aggrFillsInfo.AggrFillId;
                item.AcctId = aggrFillsInfo.AcctId;
                item.BluOrdId = aggrFillsInfo.BasketOrderId.ToString();
                item.AggrFillQty = UFT_Convertor.GetDisplayQty(aggrFillsInfo.AggrFillQty, null);
                item.AggrFillAmt = PriceConvertor.ConvertPaisaToRupees(aggrFillsInfo.AggrFillAmount, null);
                item.AggrFillExch = aggrFillsInfo.AggrFillExchseg;
                item.AggrFillTime = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime((ulong)aggrFillsInfo.AggrFillTime), MilaBex.UFT_Convertor.INDIAN_ZONE).ToString();
                item.AggrFillAvgPrice = PriceConvertor.ConvertPaisaToRupees(aggrFillsInfo.AggrFillAvgPrice, null);
                item.TransType = UFT_Convertor.GetUITransType(aggrFillsInfo.AggrFillTransType, aggrFillsInfo.AggrFillExchseg);
                if (aggrFillsInfo.AggrTrdbustInd)
                {
                    item.TrdBustInd = "Cancel";
                }
                else
                {
                    item.TrdBustInd = string.Empty;
                }

                foreach (var aggregatedFill in aggrFillsInfo.AggrFillsDatas)
                {

                    aggItm = new AggrExchFillitem();
                    aggItm.FillId = aggregatedFill.FillId;
                    aggItm.FillPrice = PriceConvertor.ConvertPaisaToRupees(aggregatedFill.FillPrice, null);
                    aggItm.FillQty = UFT_Convertor.GetDisplayQty(aggregatedFill.FillQty, null);
                    aggItm.FillTime = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime((ulong)aggregatedFill.FillTime), MilaBex.UFT_Convertor.INDIAN_ZONE).ToString();
                    aggItm.TotalFillAmt = PriceConvertor.ConvertPaisaToRupees(aggregatedFill.TotalFillAmt, null);
                    aggItm.TotalFillQty = UFT_Convertor.GetDisplayQty(aggregatedFill.TotalFillQty, null);
                    aggItm.NorenOrdNum = aggregatedFill.NorenOrdNum.ToString();
                    if (aggregatedFill.TrdbustInd)
                    {
                        aggItm.TrdBustInd = "Cancel";
                    }
                    item.AggrExchFillsList.Add(aggItm);
                }

                // Update reference lists.
                CollectionOfFwdFillItems.Add(item);

                // ContainsKey was false above, so Add cannot hit a duplicate key, and the same
                // object now sits in both collections, so later in-place updates show in each.
                PositionsInSymbol.Add(PK, item);
            }
        }

        /// <summary>
        /// Clears the aggregated fill collections.
        /// </summary>
        public void ClearAggrFills()
        {
            // Both collections are cleared together so the dictionary never points at items
            // missing from the list, and later updates start by creating new items.
            CollectionOfFwdFillItems.Clear();
            PositionsInSymbol.Clear();
        }

        /// <summary>
        /// Clears the collection when it holds any items.
        /// </summary>
        public void ClearBluItems()
        {
            if (BasketItems.Count > 0)
            {
                BasketItems.Clear();
            }
        }

        /// <summary>
        /// It adjusts the input LineBook rows list to incorporate the matching underline rows.
        /// </summary>
        /// <param name="bookItemLinesrows"></param>
        internal void AddMatchingUnderlineRows(List<LineBookItem> bookItemLinesrows)
        {
            // A null or empty list has nothing to expand, so it is returned untouched.
            if (bookItemLinesrows == null || bookItemLinesrows.Count == 0)
            {
                return;
            }

            // Candidates are gathered in a separate list because adding to bookItemLinesrows while
            // it is being enumerated would make the foreach throw InvalidOperationException.
            List<LineBookItem> listNeworders = new List<LineBookItem>();
            foreach (LineBookItem item in bookItemLinesrows)
            {
                // Only rows whose Pid reads as a positive number are expanded, so rows with a
                // blank, zero or non-numeric Pid add nothing.
                if (GeneralConvertor.GetLongValue(item.Pid) > 0)
                {
                    // The trailing colon keeps the prefix match exact: Pid "12" gives "12:", which
                    // matches keys "12:1" and "12:2" but not "123:1".
                    string pID = item.Pid + ":";

                    foreach (var match in PidLegLines)
                    {
                        if (match.Key.StartsWith(pID))
                        {
                            // Contains uses LineBookItem's Equals, so a different object for the
                            // same row can pass here, and the second pass below screens such rows
                            // by Pid and leg id.
                            if (!bookItemLinesrows.Contains(match.Value))
                            {
                                listNeworders.Add(match.Value);
                            }
                        }
                    }
                }
            }

            // The duplicate test compares "Pid:iLegId" text against the list as it grows, so a
            // candidate gathered twice (for example from two input rows sharing Pid 12) is
            // appended only once.
            foreach (var item in listNeworders)
            {
                bool bContains = false;
                var sPid = item.Pid + ":" + item.iLegId;

                // This is a linear scan for each candidate, so the cost grows with candidates
                // times rows.
                foreach (LineBookItem item2 in bookItemLinesrows)
                {
                    var item2Pid = item2.Pid + ":" + item2.iLegId;
                    if (item2Pid.Equals(sPid))
                    {
                        bContains = true;
                        break;
                    }
                }
                if (!bContains)
                {
                    bookItemLinesrows.Add(item);
                }
            }
        }

        /// <summary>
        /// duplicate rows will be deleted
        /// </summary>
        /// <param name="bookItemLinesrows"></param>
        internal void RemoveDuplicateRows(List<LineBookItem> bookItemLinesrows)
        {
            // Keeps the first row for each non-blank Pid and removes later ones, while rows with a
            // blank Pid are always kept. Only Pid is compared, not iLegId, so legs that share a
            // Pid are also removed. Example: Pids 5, 5, blank, 7, 5 leave 5, blank, 7.
            if (bookItemLinesrows == null || bookItemLinesrows.Count == 0)
            {
                return;
            }
            // Rows to delete are collected first and removed after the loop, because removing
            // during the foreach would throw.
            List<LineBookItem> listRemove = new List<LineBookItem>();
            List<string> listPID = new List<string>();
            foreach (LineBookItem item in bookItemLinesrows)
            {
                if (!string.IsNullOrWhiteSpace(item.Pid))
                {
                    if (listPID.Contains(item.Pid))
                    {
                        listRemove.Add(item);
                    }
                    else
                    {
                        listPID.Add(item.Pid);
                    }
                }
            }
            foreach (var item in listRemove)
            {
                bookItemLinesrows.Remove(item);
            }
        }

        /// <summary>
        /// Returns algo order info for an account: when strAlgoQty is not positive it uses the
        /// account-level BluBookItem, and otherwise a LineBookItem found by account, that value and
        /// sSubOrderNum. A blank account or a missing item returns null, so callers must handle
        /// null.
        /// </summary>
        internal AlgoBasketOrderInfo GetAlgoBasketOrderInfo(string sAcctId, string strAlgoQty, string sSubOrderNum)
        {
            if (string.IsNullOrWhiteSpace(sAcctId))
            {
                return null;
            }
            BluBookItem bty = null;
            if (GeneralConvertor.GetLongValue(strAlgoQty) <= 0)
            {
                bty = GetBluBkLines(sAcctId);

                if (bty == null)
                {
                    return null;
                }
                return convertItemToAlgoOrderInfoForBluBlock(bty, null);
            }
            else
            {
                LineBookItem lty = GetBluBkLine(sAcctId, strAlgoQty, sSubOrderNum);
                if (lty == null)
                {
                    return null;
                }
                return convertItemToAlgoOrderInfoForBluBlock(lty, null);
            }
        }

        /// <summary>
        /// Reads HoldOnCall from the same item GetAlgoBasketOrderInfo would choose, and returns
        /// false for a blank account or a missing item rather than throwing.
        /// </summary>
        internal bool IsHoldOnCall(string sAcctId, string strAlgoQty, string subOrdNum)
        {
            if (string.IsNullOrWhiteSpace(sAcctId))
            {
                return false;
            }
            BluBookItem bty = null;
            if (GeneralConvertor.GetLongValue(strAlgoQty) <= 0)
            {
                bty = GetBluBkLines(sAcctId);
                if (bty == null)
                {
                    return false;
                }

                return bty.HoldOnCall;
            }
            else
            {
                // A sub-order number that is not positive, such as "0", becomes empty, so the
                // lookup targets the parent line the way ValidateAlgoRequest's parent lookup does.
                if (GeneralConvertor.GetLongValue(subOrdNum) <= 0)
                {
                    subOrdNum = string.Empty;
                }

                LineBookItem lty = GetBluBkLine(sAcctId, strAlgoQty, subOrdNum);
                if (lty == null)
                {
                    return false;
                }
                return lty.HoldOnCall;
            }
        }

        /// <summary>
        /// Returns an empty string when the request passes and otherwise the first failing reason
        /// as text. It checks the account first, then quantity limits when strAlgoQty is given,
        /// then the pending reason when strPendBlu is given. The item checked is the account-level
        /// item when sBaskOrdID is not positive, and otherwise the line item for sBaskOrdID and
        /// sLineOrdID.
        /// </summary>
        internal string ValidateAlgoRequest(string strOrdSrc, string strAlgoQty, string strPendBlu, string sAcctId, string sBaskOrdID, string sLineOrdID)
        {
            if (string.IsNullOrWhiteSpace(sAcctId))
            {
                return "Account ID is null or white space";
            }
            BluBookItem bty = null;
            LineBookItem lty = null;
            // ldQty is the largest quantity allowed, lRemainQty is the parent line's unallocated
            // quantity, and lTotalQty is the quantity requested.
            long ldQty = 0, lRemainQty = 0, lTotalQty = 0;
            bool HasSubLines = false;
            lty = null;
            bty = null;
            lTotalQty = GeneralConvertor.GetLongValue(strAlgoQty);
            if (GeneralConvertor.GetLongValue(sBaskOrdID) <= 0)
            {
                bty = GetBluBkLines(sAcctId);
            }
            else
            {
                lty = GetBluBkLine(sAcctId, sBaskOrdID, sLineOrdID);
            }

            // If neither item is found, no quantity rule runs, and only the pending check below
            // can still reject the request.
            if (!string.IsNullOrWhiteSpace(strAlgoQty))
            {
                if (bty != null)
                {
                    ldQty = 0;
                    // The limit is the unallocated quantity plus the display quantity already
                    // ordered by a running algo, with algoExeInfo taking precedence over
                    // algoTeaExeInfo. Example: unallocated 400 plus an algo total of 600 allows up
                    // to 1000, so 1200 is rejected.
                    if (bty.algoExeInfo != null)
                    {
                        ldQty = bty.UnAllocatedQty + SyreVex.GeneralConvertor.GetDisplayQty(bty.algoExeInfo.TotalOrdQty, bty.ScripInfo?.ScripInfo);
                    }
                    else if (bty.algoTeaExeInfo != null)
                    {
                        ldQty = bty.UnAllocatedQty + SyreVex.GeneralConvertor.GetDisplayQty(bty.algoTeaExeInfo.TotalOrdQty, bty.ScripInfo?.ScripInfo);
                    }
                    else
                    {
                        ldQty = bty.UnAllocatedQty;
                    }

                    // A request equal to the limit passes; only a larger one is rejected.
                    if (lTotalQty > ldQty)
                    {
                        return $"Quantity should be less than Quantity : {ldQty}";
                    }
                }
                else if (lty != null)
                {
                    ldQty = 0;
                    lRemainQty = 0;
                    // The line counts as a sub line when its SubLineOrdId reads as a positive
                    // number.
                    HasSubLines = GeneralConvertor.GetLongValue(lty.SubLineOrdId) > 0;

                    // The parent line is looked up with an empty sub-line id, and its unallocated
                    // quantity counts only when it is positive, so a missing parent adds 0.
                    var parentLine = NorenStores.bluStore.GetBluBkLine(sAcctId, sBaskOrdID, string.Empty);
                    lRemainQty = parentLine != null && parentLine.UnAllocatedQty > 0 ? parentLine.UnAllocatedQty : 0;
                    if (lty.algoExeInfo != null)
                    {
                        ldQty = lRemainQty + SyreVex.GeneralConvertor.GetDisplayQty(lty.algoExeInfo.TotalOrdQty, lty.ScripInfo?.ScripInfo);
                    }
                    else if (lty.algoTeaExeInfo != null)
                    {
                        ldQty = lRemainQty + SyreVex.GeneralConvertor.GetDisplayQty(lty.algoTeaExeInfo.TotalOrdQty, lty.ScripInfo?.ScripInfo);
                    }
                    else
                    {
                        // Without algo info the limit is the line's own UnAllocatedQty, and the
                        // parent's remainder is not used.
                        ldQty = lty.UnAllocatedQty;
                    }

                    if (lTotalQty > ldQty)
                    {
                        return $"Quantity should be less than Quantity : {ldQty}";
                    }

                    // For a sub line, any source other than UpdateAlgoQty must ask for exactly the
                    // limit. Example: with a limit of 500, a request for 300 is rejected.
                    if (HasSubLines && strOrdSrc != BluHandler.UpdateAlgoQty)
                    {
                        if (lTotalQty != ldQty)
                            return "The coming qty cannot be the different from the existing order qty";
                    }

                    // An UpdateAlgoQty request may not drop below what is already placed. Example:
                    // PlacedQty 200 rejects 150 but accepts 200.
                    if (strOrdSrc == BluHandler.UpdateAlgoQty && lTotalQty < lty.PlacedQty)
                    {
                        return $"Quantity should be more than PlacedQty: {lty.PlacedQty}";
                    }
                }
            }

            // The pending check runs on the parent line and lets DataValidator supply the reason,
            // and when no parent line exists the request passes with an empty string.
            if (!string.IsNullOrWhiteSpace(strPendBlu))
            {
                LineBookItem parentLine = NorenStores.bluStore.GetBluBkLine(sAcctId, sBaskOrdID, string.Empty);
                if (parentLine != null)
                {
                    return DataValidator.GetInactiveLineReason(strPendBlu, parentLine);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// SImilar to UFT_Helper Cancel Algo Request Methods
        /// </summary>
        public void CancelFixLine(LineBookItem liB)
        {
            // Cancels the open orders under one line: it gathers the cancellable orders, asks for
            // confirmation when there are any, sends one cancel request per order, then shows
            // success and writes a log entry. It ends after a warning when nothing is cancellable.
            string sCapOrdID;
            string blockInfo = string.Empty;
            List<string> listOrders = new List<string>();
            List<OrderBookItem> Ords = null;
            // Open orders come from the multi-leg order book view model, filtered by the line's
            // basket, line and sub-line ids.
            if (NorenStores.multiLegOrderBookViewModel != null)
            {
                Ords = NorenStores.multiLegOrderBookViewModel.GetBasketOpenOrders(liB.BasketOrdId, liB.LineOrdId, liB.SubLineOrdId);
            }

            string strFinalPromptMsg;
            foreach (OrderBookItem item in Ords)
            {
                // A null entry ends the method at once, with no prompt and no cancels, even for
                // orders already collected.
                if (item == null)
                {
                    return;
                }
                // Only orders that CanCancelOrder accepts are kept, and blockInfo is shared by ref
                // across every check.
                if (DataValidator.CanCancelOrder(item, ref blockInfo, false, true))
                {
                    listOrders.Add(item.OrderNum);
                }
            }

            // The caption is "basket:line", or "basket:line:subline" when a sub-line id is set,
            // for example "10:3" or "10:3:1".
            if (string.IsNullOrEmpty(liB.SubLineOrdId))
            {
                sCapOrdID = liB.BasketOrdId + ":" + liB.LineOrdId;
                strFinalPromptMsg = "Are you sure you want to cancel the Fix Line -BaskOrdLineID-" + sCapOrdID;
            }
            else
            {
                sCapOrdID = liB.BasketOrdId + ":" + liB.LineOrdId + ":" + liB.SubLineOrdId;
                strFinalPromptMsg = "Are you sure you want to cancel the Fix Line -BaskOrdLineID-" + sCapOrdID;
            }
            if (listOrders.Count != 0)
            {
                // Any dialog result other than 1 aborts before a single cancel is sent.
                if (UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_BLU_Title, strFinalPromptMsg, MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) != 1)
                    return;
            }
            else
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "You dont have any orders under this Bluid" + sCapOrdID,
                    IconType.Warning);
                return;
            }

            {
                // bMandate is true only when more than one order is being cancelled, and the same
                // value goes with every request.
                bool bMandate = listOrders.Count > 1;
                foreach (var item in listOrders)
                {
                    CancelOrderParams orDtl = new CancelOrderParams();
                    orDtl.NorenOrdNum = UFT_Convertor.GetULongValue(item);
                    orDtl.OrdSrc = BluHandler.uft_ast;
                    orDtl.SrcUserId = NorenStores.userData.LoggedInUser;
                    NorenStores.norenBroker.CancelOrder(orDtl, bMandate, string.Empty);
                }

                // The success box is shown once every CancelOrder call has returned, and their
                // outcomes are not read here.
                UFT_Helper.ShowMessageBox(App.MainWindow, sCapOrdID, "Successfully cancelled your Fix Line :", IconType.Ok);
                UFT_Helper.ShowLogMessage("Cancel Fix Blu Requested Time" + sCapOrdID, string.Empty, NorenConstants.LogMsgType.Info);
            }
        }

        /// <summary>
        /// Resets the row color scheme: it creates the color view model when missing, writes a
        /// fixed pair of color strings under each row-type label and ColorCustomize slot, and then
        /// raises the "Color-FileHasChanged" window command so open windows can pick up the change.
        /// Each label gets the same string for both color arguments.
        /// </summary>
        public void LoadDefaultBluColors()
        {
            if (NorenStores.bluColorCustViewModel == null)
            {
                NorenStores.bluColorCustViewModel = new BluColorCustViewModel();
            }

            NorenStores.bluColorCustViewModel.SetAtIndex("Buying Fix Line", "#FFD4FFDD", "#FFD4FFDD", ColorCustomize.BuyBlu);
            NorenStores.bluColorCustViewModel.SetAtIndex("Selling Fix Line", "#FFFFE8DE", "#FFFFE8DE", ColorCustomize.SellBlu);
            NorenStores.bluColorCustViewModel.SetAtIndex("Buying Fix Line Child Row", "#FFF9FFFA", "#FFF9FFFA", ColorCustomize.FixBuy);
            NorenStores.bluColorCustViewModel.SetAtIndex("Selling Fix Line Child Row", "#FFFFFDFB", "#FFFFFDFB", ColorCustomize.FixSell);
            NorenStores.bluColorCustViewModel.SetAtIndex("Buying Line Child Row", "#FFFCFFFC", "#FFFCFFFC", ColorCustomize.LineBuy);
            NorenStores.bluColorCustViewModel.SetAtIndex("Selling Line Child Row", "#FFFFFDFD", "#FFFFFDFD", ColorCustomize.LineSell);
            NorenStores.bluColorCustViewModel.SetAtIndex("Buying Under-Line Child Row", "#FFF9FFF9", "#FFF9FFF9", ColorCustomize.UnderLineBuy);
            NorenStores.bluColorCustViewModel.SetAtIndex("Selling Under-Line Child Row", "#FFFFFEFA", "#FFFFFEFA", ColorCustomize.UnderLineSell);
            NorenStores.bluColorCustViewModel.SetAtIndex("Buying Fix Line Child Row - PendBlu", "#FFF9FFF9", "#FFF9FFF9", ColorCustomize.FixBuyPending);
            NorenStores.bluColorCustViewModel.SetAtIndex("Selling Fix Line Child Row - PendBlu", "#FFFDFFEF", "#FFFDFFEF", ColorCustomize.FixSellPending);
            NorenStores.bluColorCustViewModel.SetAtIndex("SuspendedLine", "#FFFFEFEF", "#FFFFEFEF", ColorCustomize.SuspendedLine);
            NorenStores.bluColorCustViewModel.SetAtIndex("SuspendedUnderLine", "#FFFFFCE4", "#FFFFFCE4", ColorCustomize.SuspendedUnderline);
            NorenStores.bluColorCustViewModel.SetAtIndex("BluAlert", "#FFE8FFE8", "#FFE8FFE8", ColorCustomize.BluAlert);
            NorenStores.bluColorCustViewModel.SetAtIndex("BluHoldOnCall", "#FFFFF5E3", "#FFFFF5E3", ColorCustomize.BluHold);
            NorenStores.uft_GCommands.OpenWindow("Color-FileHasChanged", null);
        }

        /// <summary>
        /// For each line with scrip data, sends a request that sets the logged-in user as the
        /// sub-line owner, with the line's quantity, price, ids and price type. Null lines are
        /// skipped, and lines without ScripInfo are only logged. Replies arrive through
        /// OnSubLineActionReply.
        /// </summary>
        public void AssignSubLineOwner(List<LineBookItem> listLineBookItems)
        {
            BasketOrderParams bParams;
            ScripData scrip;
            long nsecs, timestamp;

            foreach (var line in listLineBookItems)
            {
                if (line != null)
                {
                    scrip = null;
                    timestamp = 0; nsecs = 0;
                    if (line.ScripInfo == null)
                    {
                        UFT_Helper.ShowLogMessage($"No Symbol defined in existing out-standing orders with Inst: {line.ExchSeg}, Symbol: {line.TradSym} !\nPlease assign many symbol for the below selected rows to avoid future processing issues.", string.Empty, NorenConstants.LogMsgType.Info);
                    }
                    else
                    {
                        scrip = line?.ScripInfo?.ScripInfo;
                        if (scrip != null)
                        {
                            bParams = new BasketOrderParams();
                            // Seconds and milliseconds come from two separate reads of
                            // DateTime.Now and feed NorenTimeStamp and NorenNsecs.
                            timestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();
                            nsecs = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
                            // The millisecond count's text, less its leading seconds digits,
                            // leaves the millisecond part, which is scaled to nanoseconds.
                            // Example: seconds 1234567890 and milliseconds 1234567890456 leave
                            // "456", giving 456000000.
                            nsecs = (long.Parse(nsecs.ToString().
                                Substring(timestamp.ToString().Length))) * 1000000;

                            bParams.OrdSrc = BluHandler.uft_ast;
                            bParams.QtyToFill = line.Qtytofill;
                            bParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(line.PriceTofill, scrip);
                            bParams.AcctId = line.AccId;
                            bParams.UserId = line.UserId;
                            // Each id must be numeric text, because ulong.Parse throws
                            // FormatException on anything else, including an empty SubLineOrdId.
                            bParams.BasketOrderId = ulong.Parse(line.BasketOrdId);
                            bParams.LineOrderId = ulong.Parse(line.LineOrdId);
                            bParams.SubLineOrderId = ulong.Parse(line.SubLineOrdId);
                            bParams.SubLineOwnerUserId = NorenStores.userData.LoggedInUser;
                            bParams.ExecutionMode = "F2F";
                            bParams.PriceType = line.PriceType;
                            bParams.NorenTimeStamp = (ulong)timestamp;
                            bParams.NorenNsecs = (ulong)nsecs;
                            BluOrdBroker.BluModifyBasketSubLineAssignedUser(NorenStores.NorenBlu_Handler.OnSubLineActionReply, bParams);
                            // After each request is sent, a status text naming the basket and line
                            // ids is passed to SetQtyPriceForNextOrder.
                            NorenStores.bluStore.SetQtyPriceForNextOrder($"Sent Notification for BluId:{line.BasketOrdId}:{line.LineOrdId}", false, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the order page for a line once CanAllocateLine accepts it. Lines with
        /// bAllowAlgoOperation set get only a notice. Otherwise Equities go to
        /// InvokeOrderPage1_BLU, interop equity exchanges to InvokeBLOrderPage, and any other
        /// exchange gets a warning.
        /// </summary>
        public void InvokeLineExecution(LineBookItem lineBookItem)
        {
            if (lineBookItem == null) { return; };
            if (!DataValidator.CanAllocateLine(lineBookItem, true, true, false, false, true))
            {
                return;
            }
            if (!lineBookItem.bAllowAlgoOperation)
            {
                if (lineBookItem.ExchSeg == BluHandler.Equities)
                {
                    // Only TransType equal to Buy opens the buy side, and every other value opens
                    // the sell side.
                    if (lineBookItem.TransType == BluHandler.Buy)
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(lineBookItem, true, false, true);
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(lineBookItem, false, false, true);
                    }
                }
                else if (ExchangePref.IsEqtInteropExch(lineBookItem.ExchSeg))
                {
                    if (lineBookItem.TransType == BluHandler.Buy)
                    {
                        UFT_Invoker.InvokeBLOrderPage(lineBookItem, true);
                    }
                    else
                    {
                        UFT_Invoker.InvokeBLOrderPage(lineBookItem, false);
                    }
                }
                else
                {
                    //For Exempted EXCH Send a flat error message
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", $"LE operation is supported only for equity instruments as of now.Selected exchange is {lineBookItem.ExchSeg}", IconType.Warning);
                    return;
                }
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Algo Operations", "Algo operations are not allowed during stock floor!", IconType.Ok);
            }
        }

        /// <summary>
        /// Filters the selected rows for a pending request, then opens the AlgoPendRequest window
        /// with the rows kept. Hold rows and EXEOPTS rows are skipped. The first kept row fixes the
        /// mode, cash or non-cash, and any row that breaks that mode aborts the whole request with
        /// a warning.
        /// </summary>
        public void RequestPendBlu(ObservableCollection<LineBookItem> lineBookItems)
        {
            if (lineBookItems == null) { return; };
            string sRejInfo = string.Empty;
            string sSymbol, strCaption;
            List<LineBookItem> linebookitems = new List<LineBookItem>();
            sSymbol = string.Empty;
            bool? bCashExch = null;
            foreach (var l in lineBookItems)
            {
                strCaption = $"{l.BasketOrdId}:{l.LineOrdId}:{l.SubLineOrdId}-->";
                if (l.HoldOnCall)
                {
                    // sRejInfo keeps only the latest rejection, which is later shown for a
                    // single-row selection and marks a partial selection.
                    sRejInfo = strCaption + "This order is already in PendingBlu Fixline with Id Hold.";
                    UFT_Helper.ShowLogMessage(sRejInfo, string.Empty, NorenConstants.LogMsgType.Info);
                    continue;
                }
                else if (l?.ScripInfo?.ScripInfo?.InstrumentName == "EXEOPTS")
                {
                    // EXEOPTS rows are recorded in sRejInfo but not logged, unlike hold rows.
                    sRejInfo = strCaption + "Fixline Feature is not available for EXEOPTS instrument as of now.";
                    continue;
                }
                // The first row to get here decides the mode: ExchSeg Nse, nse or Equities means
                // cash, and otherwise the row's trading symbol is kept for later rows.
                if (!bCashExch.HasValue)
                {
                    bCashExch = false;
                    if (l.ExchSeg == BluHandler.Nse || l.ExchSeg == BluHandler.nse || l.ExchSeg == BluHandler.Equities)
                    {
                        bCashExch = true;
                    }
                    else if (string.IsNullOrEmpty(sSymbol))
                    {
                        sSymbol = l.ScripInfo.Trading_Symbol;
                    }
                }
                else
                {
                    // In cash mode any non-cash row aborts, and in non-cash mode a row whose
                    // trading symbol differs from the first aborts. Example: a first symbol "X"
                    // followed by "Y" stops the request.
                    if (bCashExch.GetValueOrDefault())
                    {
                        if (l.ExchSeg != BluHandler.Nse && l.ExchSeg != BluHandler.nse && l.ExchSeg != BluHandler.Equities)
                        {
                            sRejInfo = strCaption + "Fixline order is not allowed for Cash/Non-cash combination rows.";
                            UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(sSymbol) && !sSymbol.Equals(l.ScripInfo.Trading_Symbol))
                    {
                        sRejInfo = strCaption + "Fixline order is not allowed for Cash/Non-cash combination rows.";
                        UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                        return;
                    }
                }
                linebookitems.Add(l);
            }

            // When no row is kept, one selected row shows its own reason and several show a
            // general warning; when some rows are kept but others were skipped, a warning appears
            // and the kept rows still go forward.
            if (linebookitems.Count == 0)
            {
                if (lineBookItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "All selected rows are already in PendingBlu", IconType.Warning);
                }
                return;
            }
            else if (!string.IsNullOrEmpty(sRejInfo))
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Few Symbol are already in PendingBlu", IconType.Warning);
            }
            // The window receives only the filtered list, while the break variant adds true as a
            // second argument.
            NorenStores.uft_GCommands.OpenWindow("Blu Operation:AlgoPendRequest", new object[] { linebookitems });
        }

        /// <summary>
        /// Non PendBLu opertaion : no conv required, so skipped to avoid dependency on csc
        /// </summary>
        /// <param name="lineBookItems"></param>
        public void RequestPendBluBreak(ObservableCollection<LineBookItem> lineBookItems)
        {
            // Filters the selected rows for a PendingBlu break, then opens the same request window
            // with true as a second argument. Rows already split into sub lines, hold rows and
            // zero-quantity rows are logged and skipped. A non-cash row or a change of SymbolName
            // aborts everything, and rows with an algo name are logged and skipped.
            if (lineBookItems == null) { return; };
            string sRejInfo = string.Empty, sSymbol, strCaption;
            List<LineBookItem> linebookitems = new List<LineBookItem>();
            sSymbol = string.Empty;
            foreach (var l in lineBookItems)
            {
                strCaption = $"{l.BasketOrdId}:{l.LineOrdId}:{l.SubLineOrdId}-->";
                if (GeneralConvertor.GetLongValue(l.SubLineOrdId) > 0)
                {
                    sRejInfo = strCaption + "This order is already broken to PendingBlu";
                    UFT_Helper.ShowLogMessage(sRejInfo, string.Empty, NorenConstants.LogMsgType.Info);
                    continue;
                }
                else if (l.HoldOnCall)
                {
                    sRejInfo = strCaption + "Hold order break from PendingBlu is not supported now!";
                    UFT_Helper.ShowLogMessage(sRejInfo, string.Empty, NorenConstants.LogMsgType.Info);
                    continue;
                }
                else if (l.UnAllocatedQty == 0)
                {
                    sRejInfo = strCaption + "Zero qty order cannot be permitted for PendingBlu break!";
                    UFT_Helper.ShowLogMessage(sRejInfo, string.Empty, NorenConstants.LogMsgType.Info);
                    continue;
                }

                if (l.ExchSeg != BluHandler.Nse && l.ExchSeg != BluHandler.nse && l.ExchSeg != BluHandler.Equities)
                {
                    sRejInfo = strCaption + "PendingBlu break is supported only for cash exchanges. Selected exchange is " + l.ExchSeg;
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                    return;
                }

                // The symbol is taken from the first row that reaches this point, even if that row
                // is skipped just below for an algo name.
                if (string.IsNullOrEmpty(sSymbol))
                {
                    sSymbol = l.ScripInfo.SymbolName;
                }
                else if (!sSymbol.Equals(l.ScripInfo.SymbolName))
                {
                    sRejInfo = strCaption + "PendingBlu break is not allowed for multiple symbol rows.";
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                    return;
                }

                // The algo check comes after the symbol check, so algo rows still set or compare
                // the symbol before being skipped.
                if (!string.IsNullOrWhiteSpace(l.AlgoName))
                {
                    sRejInfo = strCaption + "Algo order cannot be broken to PendingBlu.";
                    UFT_Helper.ShowLogMessage(sRejInfo, string.Empty, NorenConstants.LogMsgType.Info);
                }
                else
                {
                    linebookitems.Add(l);
                }
            }

            if (linebookitems.Count == 0)
            {
                if (lineBookItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Exchange Not Supported", sRejInfo, IconType.Warning);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "None of the selected rows can be broken to PendingBlu", IconType.Warning);
                }
                return;
            }
            else if (!string.IsNullOrEmpty(sRejInfo))
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Few selected rows cannot be broken to PendingBlu", IconType.Warning);
            }
            NorenStores.uft_GCommands.OpenWindow("Blu Operation:AlgoPendRequest", new object[] { linebookitems, true });
        }

        /// <summary>
        /// Routes a line to the right order entry page. EXEOPTS lines go to InvokeLineExecution,
        /// and other lines must pass CanAllocateLine. The branch order matters: equity lines that
        /// allow algo and have venue Nse or nse get a venue copy, then other equity lines, then any
        /// line that allows algo, and finally the plain order page.
        /// </summary>
        public void OpenLineOrderEntry(LineBookItem lineBookItem)
        {
            if (lineBookItem == null) { return; };
            // venueItem is used only in the venue branches, where CopyForVenue fills it from the
            // line, so the original row is not handed to the page there.
            LineBookItem venueItem = new LineBookItem();
            if (lineBookItem?.ScripInfo?.ScripInfo?.InstrumentName == "EXEOPTS")
            {
                InvokeLineExecution(lineBookItem);
                return;
            }
            // The final CanAllocateLine flag is false here but true in InvokeLineExecution, so the
            // two paths can validate the same line differently.
            if (!DataValidator.CanAllocateLine(lineBookItem, true, true, false, false, false))
            {
                return;
            }
            bool isBuy = lineBookItem.TransType == BluHandler.Buy;
            if (lineBookItem.ExchSeg == BluHandler.Equities && lineBookItem.bAllowAlgoOperation && lineBookItem.ExeVenue == BluHandler.Nse)
            {
                venueItem.CopyForVenue(lineBookItem, BluHandler.Nse);
                UFT_Invoker.InvokeOrderPage1_BLU(venueItem, isBuy, false);
                return;
            }
            if (lineBookItem.ExchSeg == BluHandler.Equities && lineBookItem.bAllowAlgoOperation && lineBookItem.ExeVenue == BluHandler.nse)
            {
                venueItem.CopyForVenue(lineBookItem, BluHandler.nse);
                UFT_Invoker.InvokeOrderPage1_BLU(venueItem, isBuy, false);
                return;
            }
            if (lineBookItem.ExchSeg == BluHandler.Equities)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(lineBookItem, isBuy, false, false);
                return;
            }
            if (lineBookItem.bAllowAlgoOperation)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(lineBookItem, isBuy, false);
                return;
            }
            UFT_Invoker.InvokeOrderPage1(lineBookItem, isBuy, false);
        }

        /// <summary>
        /// Drops null entries from the selection and passes the rest, with operationType, to
        /// CancelLinesBulk.
        /// </summary>
        public void ProcessSelectedLines(ObservableCollection<LineBookItem> lineBookItems, int operationType)
        {
            List<LineBookItem> selectedItems = new List<LineBookItem>();
            if (lineBookItems == null || lineBookItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Please select at least one row", IconType.Warning);
                return;
            }
            foreach (var item in lineBookItems)
            {
                if (item != null)
                {
                    selectedItems.Add(item);
                }
            }
            // A selection made only of nulls gets the same warning as an empty one.
            if (selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Please select at least one row", IconType.Warning);
                return;
            }
            CancelLinesBulk(selectedItems, null, operationType);
        }

        /// <summary>
        /// Same filtering as the overload above, but CancelLinesBulk is called without an operation
        /// type.
        /// </summary>
        public void ProcessSelectedLines(ObservableCollection<LineBookItem> lineBookItems)
        {
            List<LineBookItem> selectedItems = new List<LineBookItem>();
            if (lineBookItems == null || lineBookItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Please select at least one row", IconType.Warning);
                return;
            }
            foreach (var item in lineBookItems)
            {
                if (item != null)
                {
                    selectedItems.Add(item);
                }
            }
            if (selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, UFT_Helper.Cancel_Algo_Title, "Please select at least one row", IconType.Warning);
                return;
            }
            CancelLinesBulk(selectedItems, null);
        }
    }
}
