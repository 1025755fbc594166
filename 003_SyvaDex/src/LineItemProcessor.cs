/*
 * Recomputes how much each line of an order keeps to fill after a quantity is taken away, then
 * derives each line's status and allocation figures from the result.
 * LinteItemProcessor_ModifyLineItemByMainQty is the entry point. Its first pass reduces Type 'M'
 * lines greedily from OrgQtyToFill and splits the rest evenly over Type 'A' lines. If quantity is
 * still left, a second pass works from the already reduced Qtytofill. A line whose new Qtytofill
 * falls below its sub-lines' total OrgQtyToFill passes the reduction down through
 * LineItemProcessor_ModifyLineItemBySpiltQty, and the shared static strUFT_Symbol_BuySell must be
 * set before the passes run.
 */
using DevExpress.Xpf.Core.Native;
using DocumentFormat.OpenXml.Math;
using MilaBex;
using SyreVex;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection.PortableExecutable;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class LineItemProcessor
    {
        /// <summary>
        /// Compared against the description of OrderSource.U in every pass except
        /// LineItemProcessor_ModifyLineItemBySpiltQty. When equal, open quantity is measured
        /// against TotFillQty, otherwise against PlacedQty. Being static, one value serves all
        /// callers until it is set again.
        /// </summary>
        public static string strUFT_Symbol_BuySell = "";

        public LineItemProcessor() { }

        /// <summary>
        /// Sets the shared mode read by the passes; call it before
        /// LinteItemProcessor_ModifyLineItemByMainQty so open quantity is measured the intended
        /// way.
        /// </summary>
        public static void LineItemProcessor_SetStrUFTBuySell(string BuySell)
        {
            strUFT_Symbol_BuySell = BuySell;

        }

        /// <summary>
        /// Spreads BasketLotSize, the quantity to remove, over pPair's sub-lines that are both
        /// checked (LineModifyCheckState) and present in lstlineBook, lowering each one's Qtytofill
        /// from its OrgQtyToFill. It then refreshes status and allocation for every sub-line and
        /// for pPair, and returns the part of BasketLotSize no sub-line could absorb. Unlike the
        /// other passes, it chooses filled or placed quantity per sub-line from its own OrdSrc.
        /// </summary>
        public static long LineItemProcessor_ModifyLineItemBySpiltQty(List<LineBookItem> lstlineBook, long BasketLotSize, LineBookItem pPair)
        {
            long org_allocatedQty = 0, newAllocatedQty = 0, checkLessThanMinLotSize = 0;
            long MarketOrderCount = 0;
            long Org_pairAllocatedQty = 0;
            long cur_pairAllocatedQty = 0, basketQtyToBeFilled;
            double qtyAllocated = 0.0;
            cur_pairAllocatedQty = 0;
            // First pass totals OrgQtyToFill of eligible sub-lines that still have open quantity;
            // this total is the denominator of each proportional share below.
            foreach (LineBookItem curChild in pPair.SubLineData)
            {
                if (curChild.LineModifyCheckState && lstlineBook.Contains(curChild))
                {
                    long fillQty = 0;
                    if (curChild.OrdSrc == NorenConstants.GetDescription(NorenConstants.OrderSource.U))
                    {
                        fillQty = (curChild.OrgQtyToFill - curChild.TotFillQty);
                    }
                    else
                    {
                        fillQty = curChild.OrgQtyToFill - curChild.PlacedQty;
                    }
                    if (fillQty > 0)
                    {
                        MarketOrderCount += 1;
                        cur_pairAllocatedQty = cur_pairAllocatedQty + curChild.OrgQtyToFill;
                    }
                }
            }

            basketQtyToBeFilled = BasketLotSize;

            // With nothing to remove, it returns before any sub-line or pPair is touched.
            if (basketQtyToBeFilled == 0)
            {
                return 0;
            }

            // A lone sub-line takes the whole quantity directly, with no lot rounding.
            bool isSingleChildOfBasket = (pPair.SubLineData.Count == 1) ? true : false;
            long actualfillQty = 0;
            foreach (LineBookItem children in pPair.SubLineData)
            {
                long cur_childQtyToFill = 0;
                actualfillQty = 0;

                if (children.LineModifyCheckState && lstlineBook.Contains(children))
                {

                    if (children.OrdSrc == NorenConstants.GetDescription(NorenConstants.OrderSource.U))
                    {
                        cur_childQtyToFill = children.OrgQtyToFill - children.TotFillQty;
                    }
                    else
                    {
                        cur_childQtyToFill = children.OrgQtyToFill - children.PlacedQty;
                    }
                    if (isSingleChildOfBasket)
                    {
                        actualfillQty = BasketLotSize <= cur_childQtyToFill ? BasketLotSize : cur_childQtyToFill;
                        children.Qtytofill = children.OrgQtyToFill - actualfillQty;
                        basketQtyToBeFilled = basketQtyToBeFilled - actualfillQty;

                        // The sub-line never keeps more than its parent line does.
                        if (children.Qtytofill > pPair.Qtytofill)
                            children.Qtytofill = pPair.Qtytofill;
                    }
                    else
                    {
                        Org_pairAllocatedQty = cur_childQtyToFill;
                        // The share in lots is the sub-line's open quantity over the first-pass
                        // total, times BasketLotSize, over its lot size. Example: open 30 and 70
                        // with nothing placed gives a total of 100; with BasketLotSize 50 and lot
                        // 10 the shares are 1.5 and 3.5 lots.
                        qtyAllocated = cur_pairAllocatedQty == 0 ? 0.0 : (((double)Org_pairAllocatedQty / (double)cur_pairAllocatedQty) * (double)BasketLotSize) / children.ScripInfo.ScripInfo.LotSize;
                        checkLessThanMinLotSize = cur_pairAllocatedQty == 0 ? 0 : (long)((((double)Org_pairAllocatedQty / (double)cur_pairAllocatedQty) * (double)BasketLotSize) / children.ScripInfo.ScripInfo.LotSize);
                        // Exactly half rounds down and anything above half rounds up. So 1.5 lots
                        // becomes 1 (10) and 3.5 becomes 3 (30): 40 is removed and 10 is returned
                        // as leftover.
                        if ((qtyAllocated - checkLessThanMinLotSize) > 0.5)
                        {
                            actualfillQty = (checkLessThanMinLotSize * children.ScripInfo.ScripInfo.LotSize) + children.ScripInfo.ScripInfo.LotSize;
                        }
                        else
                        {
                            actualfillQty = checkLessThanMinLotSize * children.ScripInfo.ScripInfo.LotSize;
                        }
                        // If the rounded share is more than the child's open quantity, the
                        // child keeps only what is already placed or filled.
                        if (cur_childQtyToFill >= actualfillQty)
                            children.Qtytofill = children.OrgQtyToFill - actualfillQty;
                        else
                        {
                            children.Qtytofill = children.OrgQtyToFill - cur_childQtyToFill;
                            actualfillQty = cur_childQtyToFill;
                        }
                        MarketOrderCount--;
                        basketQtyToBeFilled = basketQtyToBeFilled - actualfillQty;
                    }
                }
                else if (!children.LineModifyCheckState)
                {
                    // An unchecked sub-line gets back its full original quantity; a checked one
                    // absent from lstlineBook keeps its current Qtytofill.
                    children.Qtytofill = children.OrgQtyToFill;
                }
                // Runs for every sub-line, changed or not, so all statuses and totals match the
                // new quantities. UnAllocatedQty is not clamped here and can go negative.
                SetUpdateForChildren(children);
                children.UnAllocatedQty = children.Qtytofill - children.PlacedQty;
                newAllocatedQty = newAllocatedQty + children.Qtytofill;
                org_allocatedQty = org_allocatedQty + children.PlacedQty;
            }
            // Parent allocation is the sub-lines' new total plus what the parent placed beyond its
            // sub-lines' placed total. It stays unchanged when that total is zero.
            if (newAllocatedQty != 0)
                pPair.AllocatedQty = newAllocatedQty + (pPair.PlacedQty - org_allocatedQty);
            if ((pPair.Qtytofill - pPair.AllocatedQty) < 0)
                pPair.UnAllocatedQty = 0;
            else
                pPair.UnAllocatedQty = pPair.Qtytofill - pPair.AllocatedQty;

            return basketQtyToBeFilled;
        }

        /// <summary>
        /// LineSyvaDex is the quantity to remove across LineOrders; null, empty or non-positive
        /// input changes nothing.
        /// </summary>
        public static void LinteItemProcessor_ModifyLineItemByMainQty(List<LineBookItem> LineOrders, long LineSyvaDex)
        {
            if (LineOrders == null || LineSyvaDex <= 0 || LineOrders.Count == 0)
            {
                return;
            }
            long lot_size = LineSyvaDex;

            // Lines of any other Type take part only through the single-group path below.
            var MainOrders = LineOrders.Where(item => (char)item.Type == 'M').ToList();
            var AlternateOrders = LineOrders.Where(item => (char)item.Type == 'A').ToList();

            // When both groups exist, main lines absorb the quantity greedily first, and only
            // their leftover is split evenly among alternate lines.
            if (AlternateOrders.Count > 0 && MainOrders.Count > 0)
            {
                lot_size = UpdateLineItem_MainQty_Size(MainOrders, lot_size);
                lot_size = UpdateLineItem_SplitQty_Size(AlternateOrders, lot_size);
            }
            else
            {
                // With only one kind present, all lines share the full quantity evenly.
                lot_size = UpdateLineItem_SplitQty_Size(LineOrders, LineSyvaDex);
            }
            // Quantity still left, for example from lot rounding or capped lines, is taken from
            // the already reduced Qtytofill: main lines first, then alternates.
            if (lot_size > 0)
            {
                lot_size = UpdateLineItem_AlternateQty_Size(MainOrders, lot_size);
                lot_size = UpdateLineItem_AlternateQty_Split(AlternateOrders, lot_size);
            }
        }

        /// <summary>
        /// Splits LineSyvaDex evenly over lines, taking from each line's current Qtytofill, and
        /// returns what could not be taken. Each share is recomputed from what remains over the
        /// lines still to go, so rounding left by early lines falls to later ones.
        /// </summary>
        public static long UpdateLineItem_AlternateQty_Split(List<LineBookItem> LineOrders, long LineSyvaDex)
        {
            if (LineOrders.Count == 0)
            {
                return LineSyvaDex;
            }
            long TempLineUFT_Qty = 0;
            long RemainingQty = LineSyvaDex;
            long RemainingOrders = LineOrders.Count;
            long curQty = 0;
            long LotSize = 1;
            double shareQty = 0.0;
            long childCurQty;
            List<LineBookItem> childItem;
            foreach (var item in LineOrders)
            {
                if (item.ScripInfo == null || item.ScripInfo.ScripInfo == null)
                {
                    UFT_Helper.ShowMessageBox(null, "Line Item", "Scrip details not found for " + item.ExchSeg + " | " + item.TradSym, NorenConstants.IconType.Error);
                }
                else
                {
                    // Exchanges that count in lots step by 1; others round to the scrip's lot
                    // size.
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo?.Exchange))
                    {
                        LotSize = 1;
                    }
                    else
                    {
                        LotSize = item.ScripInfo.ScripInfo.LotSize;
                    }

                    if (strUFT_Symbol_BuySell == NorenConstants.GetDescription(NorenConstants.OrderSource.U))
                    {
                        curQty = item.Qtytofill - item.TotFillQty;
                    }
                    else
                    {
                        curQty = item.Qtytofill - item.PlacedQty;
                    }

                    // Example with enough open quantity: 100 left over 3 lines with lot 25 gives
                    // 100/3 = 33 in integer division, floored to 25. Then 75/2 gives 37, floored
                    // to 25, and the last line takes all 50. When less remains than there are
                    // lines, the current line is offered all of it.
                    if (RemainingQty < RemainingOrders)
                    {
                        shareQty = RemainingQty;
                    }
                    else
                    {
                        shareQty = RemainingQty / RemainingOrders;
                    }
                    TempLineUFT_Qty = (long)Math.Floor(shareQty / LotSize) * LotSize;
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);
                    item.Qtytofill = item.Qtytofill - TempLineUFT_Qty;
                    RemainingOrders--;
                    RemainingQty = RemainingQty - TempLineUFT_Qty;

                    // UnAllocatedQty is kept only for lines with a SubLineOrdId; it is floored at
                    // zero and here is always zero for Type 'A' lines.
                    if (!string.IsNullOrEmpty(item.SubLineOrdId))
                    {
                        item.UnAllocatedQty = item.Qtytofill - item.PlacedQty;
                        if (item.UnAllocatedQty < 0 || (char)item.Type == 'A')
                            item.UnAllocatedQty = 0;
                    }

                    SetUpdateForChildren(item);

                    // All sub-lines are passed on, checked or not;
                    // LineItemProcessor_ModifyLineItemBySpiltQty filters by LineModifyCheckState
                    // itself and restores unchecked ones.
                    childCurQty = 0;
                    childItem = new List<LineBookItem>();
                    foreach (var item1 in item.SubLineData)
                    {
                        childCurQty = childCurQty + item1.OrgQtyToFill;
                        childItem.Add(item1);
                    }
                    // The sub-lines receive the whole leftover RemainingQty, and the call's return
                    // value does not change RemainingQty.
                    if (item.Qtytofill < childCurQty)
                        LineItemProcessor_ModifyLineItemBySpiltQty(childItem, RemainingQty, item);
                }
            }
            return RemainingQty;
        }

        /// <summary>
        /// Greedy first pass for main lines. Each line in turn takes as much of LineSyvaDex as lot
        /// rounding and its open quantity allow, measured from OrgQtyToFill, so earlier lines are
        /// reduced before later ones. Returns the quantity left over.
        /// </summary>
        public static long UpdateLineItem_MainQty_Size(List<LineBookItem> LineOrders, long LineSyvaDex)
        {
            if (LineOrders.Count == 0)
            {
                return LineSyvaDex;
            }
            long curQty = 0;
            long LotSize = 1;
            long TempLineUFT_Qty;
            foreach (var item in LineOrders)
            {
                if (item.ScripInfo == null || item.ScripInfo.ScripInfo == null)
                {
                    UFT_Helper.ShowMessageBox(null, "Line Item", "Scrip details not found for " + item.ExchSeg + " | " + item.TradSym, NorenConstants.IconType.Error);
                    // Lines without scrip details are reported and left unchanged.
                    continue;
                }
                if (SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo?.Exchange))
                {
                    LotSize = 1;
                }
                else
                {
                    LotSize = item.ScripInfo.ScripInfo.LotSize;
                }

                if (strUFT_Symbol_BuySell == NorenConstants.GetDescription(NorenConstants.OrderSource.U))
                {
                    curQty = item.OrgQtyToFill - item.TotFillQty;
                    // Rounds the remaining quantity down to a whole lot, capped at the line's open
                    // quantity. With 130 left and lot 50 this gives 100, and the next line then
                    // sees 30.
                    TempLineUFT_Qty = LineSyvaDex - (LineSyvaDex % LotSize);
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);
                    item.Qtytofill = item.OrgQtyToFill - TempLineUFT_Qty;
                    LineSyvaDex = LineSyvaDex - TempLineUFT_Qty;
                }
                else
                {
                    curQty = item.OrgQtyToFill - item.PlacedQty;
                    TempLineUFT_Qty = LineSyvaDex - (LineSyvaDex % LotSize);
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);

                    item.Qtytofill = item.OrgQtyToFill - TempLineUFT_Qty;
                    LineSyvaDex = LineSyvaDex - TempLineUFT_Qty;
                }
                // Same status rules as SetUpdateForChildren, applied inline.
                if (item.Qtytofill == 0)
                {
                    item.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.canceled);
                }
                else if (item.Qtytofill == item.TotFillQty)
                {
                    item.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.complete);
                }
                else if (item.Qtytofill > item.TotFillQty)
                {
                    item.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.open);
                }
                else
                {
                    if (item.PrevLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.canceled))
                    {
                        item.Status = item.PrevLineStatus;
                    }
                    else
                    {
                        item.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.open);
                    }
                }
                if (!string.IsNullOrEmpty(item.SubLineOrdId))
                {
                    item.UnAllocatedQty = item.Qtytofill - item.PlacedQty;
                    if (item.UnAllocatedQty < 0)
                        item.UnAllocatedQty = 0;
                }
                long childCurQty = 0;
                List<LineBookItem> childItem = new List<LineBookItem>();
                foreach (var item1 in item.SubLineData)
                {
                    childCurQty = childCurQty + item1.OrgQtyToFill;
                    if (item1.LineModifyCheckState)
                        childItem.Add(item1);
                }
                // Only checked sub-lines are passed down, but the trigger compares against all
                // sub-lines' OrgQtyToFill. The quantity passed is what remains after this line's
                // own deduction.
                if (item.Qtytofill < childCurQty)
                    LineItemProcessor_ModifyLineItemBySpiltQty(childItem, LineSyvaDex, item);
            }
            return LineSyvaDex;

        }

        /// <summary>
        /// Second greedy pass over main lines, working from the already reduced Qtytofill; it stops
        /// as soon as nothing is left to remove.
        /// </summary>
        private static long UpdateLineItem_AlternateQty_Size(List<LineBookItem> LineOrders, long LineSyvaDex)
        {
            if (LineOrders.Count == 0)
            {
                return LineSyvaDex;
            }
            long TempLineUFT_Qty = 0;
            long curQty;
            long LotSize = 1;
            long childCurQty;
            List<LineBookItem> childItem;
            foreach (var item in LineOrders)
            {
                if (LineSyvaDex == 0)
                {
                    break;
                }
                // A line without scrip details is skipped here; the first pass reports it.
                if (item.ScripInfo == null || item.ScripInfo.ScripInfo == null)
                    continue;
                LotSize = SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo?.Exchange) ? 1 : item.ScripInfo.ScripInfo.LotSize;

                if (strUFT_Symbol_BuySell == NorenConstants.GetDescription(NorenConstants.OrderSource.U))
                {
                    // A line already down to its filled quantity has nothing more to give.
                    if (item.Qtytofill == item.TotFillQty)
                        continue;
                    curQty = item.Qtytofill - item.TotFillQty;
                    TempLineUFT_Qty = LineSyvaDex - (LineSyvaDex % LotSize);
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);
                    if (item.Qtytofill > item.TotFillQty)
                        item.Qtytofill = item.Qtytofill - TempLineUFT_Qty;
                    LineSyvaDex = LineSyvaDex - TempLineUFT_Qty;
                }
                else
                {
                    if (item.Qtytofill == item.PlacedQty)
                        continue;
                    curQty = item.Qtytofill - item.PlacedQty;
                    TempLineUFT_Qty = LineSyvaDex - (LineSyvaDex % LotSize);
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);
                    if (item.Qtytofill > item.PlacedQty)
                        item.Qtytofill = item.Qtytofill - TempLineUFT_Qty;
                    LineSyvaDex = LineSyvaDex - TempLineUFT_Qty;
                }

                // Unlike the first pass, status is refreshed here through SetUpdateForChildren.
                SetUpdateForChildren(item);

                if (!string.IsNullOrEmpty(item.SubLineOrdId))
                {
                    item.UnAllocatedQty = item.Qtytofill - item.PlacedQty;
                    if (item.UnAllocatedQty < 0)
                        item.UnAllocatedQty = 0;
                }
                childCurQty = 0;
                childItem = new List<LineBookItem>();
                foreach (var item1 in item.SubLineData)
                {
                    childCurQty = childCurQty + item1.OrgQtyToFill;
                    if (item1.LineModifyCheckState)
                        childItem.Add(item1);
                }
                if (item.Qtytofill < childCurQty)
                    LineItemProcessor_ModifyLineItemBySpiltQty(childItem, LineSyvaDex, item);
            }
            return LineSyvaDex;
        }

        /// <summary>
        /// Even-split first pass, measured from OrgQtyToFill. For a line with sub-lines, it also
        /// redistributes that line's reduction among the checked sub-lines, running its own first
        /// and second passes on them.
        /// </summary>
        private static long UpdateLineItem_SplitQty_Size(List<LineBookItem> LineOrders, long LineSyvaDex)
        {
            long RemainingQty = LineSyvaDex;
            long RemainingOrders = LineOrders.Count;
            long LotSize = 1;
            long curQty = 0;
            long TempLineUFT_Qty;
            // Empty input or nothing to remove restores every line to its original quantity and
            // returns the input unchanged.
            if (LineOrders.Count == 0 || LineSyvaDex == 0)
            {
                foreach (var item in LineOrders)
                {
                    item.Qtytofill = item.OrgQtyToFill;
                }
                return LineSyvaDex;
            }
            foreach (var item in LineOrders)
            {
                if (item.ScripInfo == null || item.ScripInfo.ScripInfo == null)
                {
                    UFT_Helper.ShowMessageBox(null, "Line Item", "Scrip details not found for " + item.ExchSeg + " | " + item.TradSym, NorenConstants.IconType.Error);
                }
                else
                {
                    LotSize = SyreVex.ExchangePref.IsExchLoggedInLots(item.ScripInfo?.Exchange) ? 1 : item.ScripInfo.ScripInfo.LotSize;
                    curQty = strUFT_Symbol_BuySell == NorenConstants.GetDescription(NorenConstants.OrderSource.U) ? item.OrgQtyToFill - item.TotFillQty : item.OrgQtyToFill - item.PlacedQty;
                    // Integer division comes before lot rounding: 100 over 3 lines with lot 10
                    // gives 33, then 30.
                    TempLineUFT_Qty = (long)Math.Floor((double)(RemainingQty / RemainingOrders) / (double)LotSize) * LotSize;
                    TempLineUFT_Qty = Math.Min(TempLineUFT_Qty, curQty);
                    item.Qtytofill = item.OrgQtyToFill - TempLineUFT_Qty;
                    RemainingOrders--;
                    RemainingQty = RemainingQty - TempLineUFT_Qty;

                    SetUpdateForChildren(item);

                    long childOrgQty = 0;
                    long childQtyToFill = 0;
                    long childPlacedQty = 0;
                    List<LineBookItem> childItem = new List<LineBookItem>();
                    foreach (var item1 in item.SubLineData)
                    {
                        childOrgQty = childOrgQty + item1.OrgQtyToFill;
                        childQtyToFill = childQtyToFill + item1.Qtytofill;
                        childPlacedQty = childPlacedQty + item1.PlacedQty;
                        if (item1.LineModifyCheckState)
                            childItem.Add(item1);
                    }
                    // Sub-lines are touched only when the line now keeps less than they were
                    // originally given.
                    if (item.Qtytofill < childOrgQty)
                    {
                        var MainChildren = childItem.Where(child => (char)child.Type == 'M').ToList();
                        var AlternateChildren = childItem.Where(child => (char)child.Type == 'A').ToList();
                        // The sub-lines must lose the gap between OrgAllocatedQty and the line's
                        // new Qtytofill.
                        long childQty = item.OrgAllocatedQty - item.Qtytofill;
                        // Mirrors the top-level order: main sub-lines are reduced greedily first
                        // and alternates share the leftover. With only one kind, all checked
                        // sub-lines share it proportionally.
                        if (MainChildren.Count > 0 && AlternateChildren.Count > 0)
                        {
                            childQty = UpdateLineItem_MainQty_Size(MainChildren, childQty);
                            childQty = LineItemProcessor_ModifyLineItemBySpiltQty(AlternateChildren, childQty, item);
                        }
                        else
                        {
                            childQty = LineItemProcessor_ModifyLineItemBySpiltQty(childItem, childQty, item);
                        }
                        long totQtyToFill = childItem.Sum(child => child.Qtytofill);
                        long totPlacedQty = childItem.Sum(child => child.PlacedQty);
                        long totFillQty = childItem.Sum(child => child.TotFillQty);
                        long limitQty = strUFT_Symbol_BuySell == NorenConstants.GetDescription(NorenConstants.OrderSource.U) ? totFillQty : totPlacedQty;
                        // Repeats second passes while quantity is left and the sub-lines' total
                        // Qtytofill is still above their filled (or placed) total. The loop also
                        // ends once a round removes nothing, and an empty group passes the
                        // quantity through unchanged.
                        while (childQty > 0 && totQtyToFill > limitQty)
                        {
                            long prevChildQty = childQty;
                            childQty = UpdateLineItem_AlternateQty_Size(MainChildren, childQty);
                            childQty = UpdateLineItem_AlternateQty_Split(AlternateChildren, childQty);
                            totQtyToFill = childItem.Sum(child => child.Qtytofill);
                            if (childQty == prevChildQty)
                                break;
                        }
                    }
                    else
                    {
                        // When the sub-lines need no cut, AllocatedQty is rebuilt from their
                        // current totals and UnAllocatedQty is floored at zero.
                        if (childQtyToFill != 0)
                            item.AllocatedQty = childQtyToFill + (item.PlacedQty - childPlacedQty);
                        if ((item.Qtytofill - item.AllocatedQty) < 0)
                            item.UnAllocatedQty = 0;
                        else
                            item.UnAllocatedQty = item.Qtytofill - item.AllocatedQty;
                    }
                }
            }
            return RemainingQty;
        }

        /// <summary>
        /// Derives Status from Qtytofill against TotFillQty; null input is ignored.
        /// </summary>
        private static void SetUpdateForChildren(LineBookItem orderBookItem)
        {
            if (orderBookItem == null)
            {
                return;
            }
            // Order matters: a line with Qtytofill 0 is canceled even when nothing was filled. A
            // line left below its filled quantity returns to PrevLineStatus, or to open if that
            // status was canceled.
            if (orderBookItem.Qtytofill == 0)
            {
                orderBookItem.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.canceled);
            }
            else if (orderBookItem.Qtytofill == orderBookItem.TotFillQty)
            {
                orderBookItem.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.complete);
            }
            else if (orderBookItem.Qtytofill > orderBookItem.TotFillQty)
            {
                orderBookItem.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.open);
            }
            else
            {
                if (orderBookItem.PrevLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.canceled))
                {
                    orderBookItem.Status = orderBookItem.PrevLineStatus;
                }
                else
                {
                    orderBookItem.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.open);
                }
            }
        }
    }
}
