/*
 * Recomputes basket order quantities when a total amount has to be taken off a set of lines. The
 * cut is spread first across the lines and then across each line's sublines. bluOrderQtyLeave
 * keeps only top-level lines and hands them to DistributeMulSubLineLeave. That method splits the
 * cut in proportion to each checked line's open quantity, rounded to lot sizes, and lets
 * SpreadDownAllowance_Leave place whatever the rounding left over or overshot. A line that must
 * shed more than its original unallocated quantity pushes the excess down to its sublines through
 * DistributeMulLineLeave, which repeats the split and rebuilds the line's allocated and
 * unallocated totals, while SetNormalLineStatus derives each item's status from its new target.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CozyMQ;
using DevExpress.Xpf.Grid;
using MilaBex;
using NorenBluApi;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BluDistributionUtil
    {
        /// <summary>
        /// While true, bluOrderQtyLeave returns at once and every quantity and status stays as it
        /// was; being static, the flag is shared by all callers.
        /// </summary>
        public static bool IsDistPrinting = false;

        public BluDistributionUtil()
        {
        }

        /// <summary>
        /// Takes socilized off the sublines of one line. Unchecked sublines go back to
        /// OrgQtyToFill, and checked aelo sublines drop to 0. The remaining sublines lose a
        /// lot-rounded share of the cut, never more than their open quantity. Each subline's
        /// UnAllocatedQty and status are then reset, and the parent's AllocatedQty and
        /// UnAllocatedQty are rebuilt from them.
        /// </summary>
        private static void DistributeMulLineLeave ( long socilized , LineBookItem lineBook )
        {
            if (socilized <= 0 || lineBook == null)
            {
                return;
            }

            long totalUnFile = 0;
            int        lotSize;
            long totalLineFill = 0, allocatedFQty = 0;
            int unFill = 0;
            totalUnFile = 0;
            totalLineFill = 0;
            long totalPlaced = 0;
            long actualQty = 0;
            double fqty = 0;
            List<LineBookItem> unprocessed = new List<LineBookItem> ();

            //Get Sublines Unfill and ToFill
            foreach (LineBookItem sLine in lineBook.SubLineData)
            {
                // Only checked sublines count toward the open total and toward the number of lines
                // taking part in the split.
                if (!sLine.LineModifyCheckState)
                {
                    continue;
                }

                allocatedFQty = 0;
                // Open quantity is measured against fills for Algo orders and against placed
                // quantity for every other source, so a line only gives up what is not yet filled
                // or placed.
                if (sLine.OrdSrc == BluOrderSrc.Algo)
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.TotFillQty;
                }
                else
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.PlacedQty;
                }

                // Lines with nothing open add nothing; unFill counts only the lines that can
                // absorb part of the cut.
                if (allocatedFQty > 0)
                {
                    totalUnFile += allocatedFQty;
                    unFill++;
                }
            }

            if (totalUnFile == 0)
            {
                return;
            }

            // The cut can never exceed what is open overall, e.g. 300 open against a request of
            // 500 takes off 300.
            if (totalUnFile < socilized)
            {
                socilized = totalUnFile;
            }

            // With at most one open line there is no proportion to compute, so each checked line
            // takes the whole cut directly, capped at its open quantity and without lot rounding.
            bool leastFone = unFill <= 1;

            // Do Iteration
            foreach (LineBookItem sLine in lineBook.SubLineData)
            {
                // A subline without scrip details has no lot size, so it is reported and skipped,
                // keeping its current Qtytofill.
                if (sLine.ScripInfo == null || sLine.ScripInfo.ScripInfo == null)
                {
                    UFT_Helper.ShowMessageBox(null, "Scrip Details Not Found", "Unable to Find " + sLine.ExchSeg + " " + sLine.TradSym, NorenConstants.IconType.Error);
                    continue;
                }
                allocatedFQty = 0;
                actualQty = 0;
                lotSize = sLine.ScripInfo.ScripInfo.LotSize;
                // Targets are rebuilt from OrgQtyToFill on every call, so running the distribution
                // again replaces the earlier result rather than compounding it.
                if (!sLine.LineModifyCheckState)
                {
                    sLine.Qtytofill = sLine.OrgQtyToFill;
                    continue;
                }
                // A checked aelo subline is cut to zero and kept out of both the proportional
                // split and the spread pass.
                if (sLine.aelo)
                {
                    sLine.Qtytofill = 0;
                    continue;
                }
                if (sLine.OrdSrc == BluOrderSrc.Algo)
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.TotFillQty;
                }
                else
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.PlacedQty;
                }

                if (leastFone)
                {
                    // The line loses min(open, cut): e.g. OrgQtyToFill 500 with 200 placed and a
                    // cut of 100 gives Qtytofill 400.
                    if (allocatedFQty >= socilized)
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - socilized;
                    }
                    else
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - allocatedFQty;
                    }
                }
                else
                {
                    // Share = open / totalOpen * cut, expressed in lots; whole lots are kept, and
                    // one more lot is added only when the fraction is above one half. Example with
                    // lot 25: lines open 250 and 150 of 400, cut 100, give 2.5 lots rounded to 2
                    // (50) and 1.5 rounded to 1 (25). That removes 75 and leaves 25 for the spread
                    // pass.
                    long temp_legqty = allocatedFQty;
                    fqty = ((double)temp_legqty / (double)totalUnFile) * socilized / lotSize;
                    long lotqty = ((long)((double)temp_legqty / (double)totalUnFile * socilized / lotSize));
                    if (fqty - lotqty > 0.5)
                        actualQty = (lotqty * lotSize + lotSize);
                    else
                        actualQty = lotqty * lotSize;
                    // A rounded-up share larger than the open quantity is capped, so the line
                    // never drops below what it has placed or filled.
                    if (allocatedFQty >= actualQty)
                        sLine.Qtytofill = sLine.OrgQtyToFill - actualQty;
                    else
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - allocatedFQty;
                    }

                    // Only proportionally sized lines reach the spread pass; there, the parent's
                    // Qtytofill is used as quantity with isLineLevel false.
                    unprocessed.Add(sLine);
                }
            }

            // Again, iterate in spread down fashion for eLeg positions
            SpreadDownAllowance_Leave ( unprocessed , socilized , lineBook.Qtytofill , false );

            // Each subline's UnAllocatedQty is its target minus placed quantity, floored at zero,
            // and the totals feed the parent below.
            foreach (LineBookItem sLine in lineBook.SubLineData)
            {
                SetNormalLineStatus(sLine);

                sLine.UnAllocatedQty = sLine.Qtytofill - sLine.PlacedQty;
                if (sLine.UnAllocatedQty < 0)
                {
                    sLine.UnAllocatedQty = 0;
                }
                totalLineFill += sLine.Qtytofill;
                totalPlaced += sLine.PlacedQty;
            }

            // AllocatedQty is the sum of subline targets plus the parent's placed quantity not
            // carried by any subline. Example: targets 100 + 50, sublines placed 80 and parent
            // placed 100 give 150 + 20 = 170, and a parent Qtytofill of 200 then leaves 30
            // unallocated. When every target is zero, AllocatedQty keeps its previous value.
            if (totalLineFill != 0)
            {
                lineBook.AllocatedQty = totalLineFill + (lineBook.PlacedQty - totalPlaced);
            }

            if (lineBook.Qtytofill - lineBook.AllocatedQty < 0)
            {
                lineBook.UnAllocatedQty = 0;
            }
            else
            {
                lineBook.UnAllocatedQty = lineBook.Qtytofill - lineBook.AllocatedQty;
            }

            if (lineBook.UnAllocatedQty < 0)
            {
                lineBook.UnAllocatedQty = 0;
            }
        }

        /// <summary>
        /// Runs the same proportional split over top-level lines. Afterwards, any line whose drop
        /// exceeds its original unallocated quantity has the excess cut from its own sublines.
        /// </summary>
        private static void DistributeMulSubLineLeave ( List<LineBookItem> subLineData , long socilized , long quantity )
        {
            if (subLineData.Count == 0 || socilized <= 0)
            {
                return;
            }

            long totalUnFile = 0;
            int        lotSize;
            long allocatedFQty = 0;
            int unFill = 0;
            totalUnFile = 0;
            double fqty = 0;
            long actualQty = 0;

            List<LineBookItem> unprocessed = new List<LineBookItem> ();

            //Get Sublines Unfill and ToFill
            foreach (LineBookItem sLine in subLineData)
            {
                if (!sLine.LineModifyCheckState)
                {
                    continue;
                }

                allocatedFQty = 0;
                if (sLine.OrdSrc == BluOrderSrc.Algo)
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.TotFillQty;
                }
                else
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.PlacedQty;
                }

                if (allocatedFQty > 0)
                {
                    totalUnFile += allocatedFQty;
                    unFill++;
                }
            }

            if (totalUnFile == 0)
            {
                return;
            }

            if (totalUnFile < socilized)
            {
                socilized = totalUnFile;
            }

            bool  leastFone = unFill <= 1;

            // Do Iteration
            foreach (LineBookItem sLine in subLineData)
            {
                if (sLine.ScripInfo == null || sLine.ScripInfo.ScripInfo == null)
                {
                    UFT_Helper.ShowMessageBox(null, "Scrip Details Not Found", "Unable to Find " + sLine.ExchSeg + " " + sLine.TradSym, NorenConstants.IconType.Error);
                    continue;
                }

                allocatedFQty = 0;
                actualQty = 0;
                lotSize = sLine.ScripInfo.ScripInfo.LotSize;
                // An unchecked line is restored to its original target and takes no share of the
                // cut.
                if (!sLine.LineModifyCheckState)
                {
                    sLine.Qtytofill = sLine.OrgQtyToFill;
                    continue;
                }


                if (sLine.OrdSrc == BluOrderSrc.Algo)
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.TotFillQty;
                }
                else
                {
                    allocatedFQty = sLine.OrgQtyToFill - sLine.PlacedQty;
                }
                if (leastFone)
                {
                    if (allocatedFQty >= socilized)
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - socilized;
                    }
                    else
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - allocatedFQty;
                    }
                }
                else
                {
                    long temp_legqty = allocatedFQty;
                    fqty = ((double)temp_legqty / (double)totalUnFile) * socilized / lotSize;
                    long lotqty = ((long)((double)temp_legqty / (double)totalUnFile * socilized / lotSize));
                    if (fqty - lotqty > 0.5)
                        actualQty = (lotqty * lotSize + lotSize);
                    else
                        actualQty = lotqty * lotSize;
                    // If rounding up pushes the share past the open quantity, the line drops
                    // only its open part rather than going below what it has placed or filled.
                    if (allocatedFQty >= actualQty)
                        sLine.Qtytofill = sLine.OrgQtyToFill - actualQty;
                    else
                    {
                        sLine.Qtytofill = sLine.OrgQtyToFill - allocatedFQty;
                    }

                    unprocessed.Add(sLine);
                }
             }

            // Again, iterate in spread down fashion for eLeg positions
            SpreadDownAllowance_Leave(unprocessed, socilized, quantity, true);

            // Now, check OrgUnAlocQty and subtract if needed
            long leaveQty;
            // leaveQty is how much a line dropped in this pass. A drop covered by the line's
            // original unallocated quantity comes out of that alone, and its sublines return to
            // their original targets. Otherwise, only the excess goes down: a drop of 200 against
            // 50 unallocated sends 150 to the sublines.
            foreach (LineBookItem sLine in subLineData)
            {
                // Starting from OrgUnAlocQty keeps repeated calls from compounding earlier
                // reductions.
                sLine.UnAllocatedQty = sLine.OrgUnAlocQty;
                SetNormalLineStatus(sLine);
                if (sLine.SubLineData.Count > 0)
                {
                    leaveQty = sLine.OrgQtyToFill - sLine.Qtytofill;
                    // A line that kept or raised its target restores every subline to its original
                    // target.
                    if (leaveQty <= 0)
                    {
                        foreach (LineBookItem elegLine in sLine.SubLineData)
                        {
                            elegLine.Qtytofill = elegLine.OrgQtyToFill;
                        }
                        continue;
                    }

                    if (sLine.OrgUnAlocQty >= leaveQty)
                    {
                        sLine.UnAllocatedQty = sLine.OrgUnAlocQty - leaveQty;
                        if (sLine.UnAllocatedQty < 0)
                        {
                            sLine.UnAllocatedQty = 0;
                        }

                        foreach (LineBookItem elegLine in sLine.SubLineData)
                        {
                            // Checked aelo sublines still drop to zero even when the parent's
                            // unallocated quantity absorbs the whole cut.
                            if (elegLine.LineModifyCheckState && elegLine.aelo)
                            {
                                elegLine.Qtytofill = 0;
                            }
                            else
                            {
                                elegLine.Qtytofill = elegLine.OrgQtyToFill;
                                elegLine.UnAllocatedQty = elegLine.Qtytofill - elegLine.PlacedQty;
                                // Type 'A' sublines never carry unallocated quantity.
                                if (elegLine.UnAllocatedQty < 0 || elegLine.Type == 'A')
                                {
                                    elegLine.UnAllocatedQty = 0;
                                }
                            }
                            SetNormalLineStatus(elegLine);
                        }
                    }
                    else
                    {
                        // Only the part of the drop beyond the original unallocated quantity is
                        // cut from the sublines.
                        DistributeMulLineLeave(leaveQty - sLine.OrgUnAlocQty, sLine);
                    }

                    SetNormalLineStatus(sLine);
                }
            }
        }

        /// <summary>
        /// Corrects the gap between what the proportional pass removed and what should have been
        /// removed, walking lines in list order. diff is the amount removed so far. An overshoot is
        /// added back with modify set to true, and a shortfall is taken off with modify set to
        /// false. Example: if 75 of 100 was removed, 25 more comes off the first line with room
        /// above its placed quantity, then the next.
        /// </summary>
        private static void SpreadDownAllowance_Leave ( List<LineBookItem> subLineData ,long socilized , long quantity , bool isLineLevel=false)
        {
            if(subLineData == null || subLineData.Count == 0 || socilized <= 0)
            {
                return;
            }

            long tempAllocatedFQty = 0, orgTotalSubLineAlloc = 0, totalFillQty = 0;
            bool  modify;
            foreach (LineBookItem v in subLineData)
            {
                orgTotalSubLineAlloc += v.OrgQtyToFill;
                totalFillQty += v.Qtytofill;
            }

            long diff = orgTotalSubLineAlloc - totalFillQty;
            if (diff == socilized)
            {
                return;
            }

            if (diff > socilized)
            {
                socilized = diff - socilized;
                modify = true;
            }
            else
            {
                socilized = socilized - diff;
                modify = false;
            }

            foreach (LineBookItem sLine in subLineData)
            {
                // When isLineLevel is false and the lines' targets together exceed quantity, a
                // line with no room still takes the whole remaining amount, so the first line
                // reached absorbs it.
                if (totalFillQty > quantity && !isLineLevel)
                {
                    tempAllocatedFQty = SpreadDownAllowanceLastCondition_Leave(sLine, modify, socilized);
                    if (tempAllocatedFQty <= 0)
                    {
                        tempAllocatedFQty = socilized;
                    }
                }
                else
                {
                    // Otherwise, lines with nothing open by fill or by placement are passed over,
                    // as are lines with no room.
                    if (sLine.OrgQtyToFill - sLine.TotFillQty == 0 || sLine.OrgQtyToFill - sLine.PlacedQty == 0)
                    {
                        continue;
                    }
                    tempAllocatedFQty = SpreadDownAllowanceLastCondition_Leave(sLine, modify, socilized);
                    if(tempAllocatedFQty <= 0)
                    {
                        continue;
                    }
                }

                if (modify)
                {
                    sLine.Qtytofill += tempAllocatedFQty;
                }
                else
                {
                    sLine.Qtytofill -= tempAllocatedFQty;
                }

                socilized -= tempAllocatedFQty;
                // The walk stops once nothing remains; any amount left after the last line is not
                // placed anywhere.
                if (socilized <= 0)
                {
                    break;
                }
            }
        }

       
        /// <summary>
        /// Returns how much of the correction a line can take, capped at the amount still to place.
        /// When adding back, that is what was already removed from the line (OrgQtyToFill -
        /// Qtytofill). When cutting, it is the target above placed quantity, and it is 0 when there
        /// is no room. Example: Qtytofill 350 with 300 placed returns 25 for a cut of 25 and 50 for
        /// a cut of 80.
        /// </summary>
        private static long SpreadDownAllowanceLastCondition_Leave(LineBookItem sLine, bool modify, long socilized)
        {
            long tempAllocatedFQty = 0;
            if(sLine == null)
            {
                return tempAllocatedFQty;
            }

            if (modify)
            {
                tempAllocatedFQty = sLine.OrgQtyToFill - sLine.Qtytofill;
            }
            else
            {
                tempAllocatedFQty = sLine.Qtytofill - sLine.PlacedQty;
            }

            if (tempAllocatedFQty <= 0)
            {
                return 0;
            }
            if (socilized <= tempAllocatedFQty)
            {
                return socilized;
            }
            return tempAllocatedFQty;
        }

        /// <summary>
        /// Only items with an empty or blank SubLineOrdId are distributed. Sub-line items in the
        /// list are reached only through their parent's SubLineData.
        /// </summary>
        public static void bluOrderQtyLeave(List<LineBookItem> subLineData , long socilized , long quantity)
        {
            
            if (IsDistPrinting)
                return;
            if (subLineData == null || socilized <= 0 || subLineData.Count == 0)
            {
                return;
            }

            List<LineBookItem> normalLineBooks = new List<LineBookItem>();
            foreach(LineBookItem lineBook in subLineData)
            {
                if(!string.IsNullOrWhiteSpace(lineBook.SubLineOrdId))
                {
                    continue;
                }
                normalLineBooks.Add(lineBook);
            }

            // From above we should get list of only single lines and no sublines

            DistributeMulSubLineLeave(normalLineBooks, socilized, quantity);
        }

        /// <summary>
        /// Sets status by comparing the new target with filled quantity. A target of 0 gives
        /// Cancelled, equal to filled gives Completed, and above filled gives PartiallyCompleted.
        /// Below filled, the previous status is kept, except that a previous Cancelled becomes
        /// PartiallyCompleted. Example: target 100 with 40 filled gives PartiallyCompleted.
        /// </summary>
        public static void SetNormalLineStatus(LineBookItem lineBook)
        {
            if(lineBook == null)
            {
                return;
            }
            if(lineBook.Qtytofill == 0)
            {
                lineBook.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.Cancelled);
                return;
            }
            if(lineBook.Qtytofill == lineBook.TotFillQty)
            {
                lineBook.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.Completed);
                return;
            }
            if(lineBook.Qtytofill > lineBook.TotFillQty)
            {
                lineBook.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.PartiallyCompleted);
                return;
            }
            if(lineBook.PrevLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.Cancelled))
            {
                lineBook.Status = lineBook.PrevLineStatus;
                return;
            }
            lineBook.Status = NorenConstants.GetDescription(NorenConstants.OrderStatus.PartiallyCompleted);
        }
    }
}
