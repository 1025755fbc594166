/*
 * Copies one basket order broadcast onto the row objects the book shows, converting paisa prices
 * and raw quantities through the row's scrip data, and then raises store events based on the
 * outcome. The public LineBookItem overload is the main path: it resolves the scrip, copies each
 * field the broadcast carries, calls the private ref overload to attach algo execution details,
 * and then derives status, state, ID and lot counts. It also reports whether the row moved between
 * active and inactive status. The BluSubLineItem overload does a smaller copy for a child row and
 * uses its parent's scrip. The bSignalR and bSocketAPI flags decide which events fire: blotter,
 * algo-identified, quick-order and modification events need both flags false, while the alert
 * event needs bSocketAPI.
 */
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using System;
using System.Linq;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Updates h in place and returns 0, 1 or 2. It returns 1 when BasketOrderState changed and
        /// the status went from active to inactive, and 2 for the reverse. It returns 0 otherwise,
        /// including when either argument is null.
        /// </summary>
        public int UpdateBluItemC(LineBookItem h, OmsProtos.BluBroadcastParams l, bool bSignalR, bool bSocketAPI)
        {
            // Stays null when the scrip cannot be resolved. Every quantity and price conversion
            // below is still called, but with null scrip data.
            ScripData lineStore = null;
            int result = 0;
            if (h == null || l is null) return result;

            // Holds the account's master-map entry. Index 2 is the rounding precision and index 3
            // is the rounding, as read below.
            string[] accParams = null;

            // The row takes its scrip from the broadcast's exchange and symbol, as the basket row
            // and the accept/reject window's line rows do (an NFO line's symbol is the scrip's
            // unique key, a contract's trading symbol), before the quantities and prices below
            // convert with it.
            if (h.ScripInfo == null)
                h.ScripInfo = ScripsStore.GetByTradingSymbol(l.ExchSeg, l.TradingSymbol);

            // The row's LTP and close prices are refreshed from the scrip entry on every
            // broadcast. lineStore becomes the scrip data used by all later conversions.
            if (h.ScripInfo != null)
            {
                lineStore = h.ScripInfo.ScripInfo;
                h.LTP = h.ScripInfo.LTP;
                h.IndClosePrice = h.ScripInfo.IndClosePrice;
                h.CloseRefPrice = h.ScripInfo.CloseRefPrice;
            }

            string strTemp = string.Empty;

            // Ids are stored as strings. SubLineOrdId is set only when the broadcast carries a
            // non-zero sub-line id, so a line row keeps it null; the ID composition near the end
            // depends on that.
            h.BasketOrdId = l.BasketOrderId.ToString();
            h.LineOrdId = l.LineOrderId.ToString();
            if (l.SubLineOrderId != 0)
                h.SubLineOrdId = l.SubLineOrderId.ToString();
            h.TradSym = l.TradingSymbol;
            h.ExchSeg = l.ExchSeg;
            // The raw trans type is mapped to its UI form, and the mapping depends on the exchange
            // segment.
            h.TransType = UFT_Convertor.GetUITransType(l.TransType, l.ExchSeg);
            h.PriceType = l.PriceType;
            h.AccId = l.AcctId;
            // The master map supplies rounding for the account. A three-element entry supplies
            // only the precision from index 2; the rounding at index 3 is read when present.
            accParams = GetAcctIdMasterMap(h.ExchSeg, h.AccId);
            // When the map entry has fewer than three elements, the scrip's PreciPoints is used
            // instead. When neither source is available, RoundPreci keeps whatever value it
            // already had.
            if (null != accParams && accParams.Length > 2)
            {
                h.RoundPreci = UFT_Convertor.GetIntValue(accParams[2]);
                if (accParams.Length > 3) h.Round = accParams[3];
            }
            else if (lineStore != null)
            {
                h.RoundPreci = lineStore.PreciPoints;
            }

            // The status enums arrive as numbers and are stored as their description strings.
            // Later checks compare Status against those strings.
            h.BasketStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.BasketStatus);

            // Each ShouldSerialize check gates one field, so only fields carried by this broadcast
            // overwrite the row. Fields the broadcast omits keep the values left by earlier
            // broadcasts.
            if (l.ShouldSerializeLineStatus())
            {
                h.LineStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.LineStatus);
            }
            if (l.ShouldSerializeSubLineStatus())
            {
                h.SubLineStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.SubLineStatus);
            }

            if (l.ShouldSerializeArrivalPrice())
            {
                h.ArrivalPrice = PriceConvertor.ConvertPaisaToRupees(l.ArrivalPrice, lineStore);
            }

            h.PriceType = l.PriceType;
            // Unlike most fields, the quantity to fill is overwritten on every broadcast, with no
            // presence check.
            h.Qtytofill = UFT_Convertor.GetDisplayQty(l.QtyToFill, lineStore);

            // LIMIT orders convert prices through GetBluPriceAmount. Every other price type uses a
            // direct paisa-to-rupee conversion.
            if (h.PriceType == UFT_StaticConstants.LIMIT)
            {
                if (l.ShouldSerializePriceToFill())
                {
                    h.PriceTofill = GetBluPriceAmount(l.PriceToFill, lineStore);
                }
                if (l.ShouldSerializeOrgPriceToFill())
                {
                    h.OrgPriceToFill = GetBluPriceAmount(l.OrgPriceToFill, lineStore);
                }
            }
            else
            {
                if (l.ShouldSerializePriceToFill())
                {
                    h.PriceTofill = PriceConvertor.ConvertPaisaToRupees(l.PriceToFill, lineStore);
                }
                if (l.ShouldSerializeOrgPriceToFill())
                {
                    h.OrgPriceToFill = PriceConvertor.ConvertPaisaToRupees(l.OrgPriceToFill, lineStore);
                }
            }


            // A basket price of exactly long.MaxValue or long.MinValue is passed to
            // GetBluPriceAmount. Any other value goes through the plain paisa-to-rupee conversion.
            if (l.BasketPrice == long.MaxValue || l.BasketPrice == long.MinValue)
            {
                if (l.ShouldSerializeBasketPrice())
                {
                    h.BluPrice = GetBluPriceAmount(l.BasketPrice, lineStore);
                }
            }


            else if (l.ShouldSerializeBasketPrice())
            {
                h.BluPrice = PriceConvertor.ConvertPaisaToRupees(l.BasketPrice, lineStore);
            }

            // Both soft prices are converted with GetBluPriceValue rather than GetBluPriceAmount
            // or the paisa converter.
            if (l.ShouldSerializeBasketSoftPrice())
            {
                h.BluSoftPrice = GetBluPriceValue(l.BasketSoftPrice, lineStore);
            }

            if (l.ShouldSerializeSoftPrice())
            {
                h.SoftLimitPrice = GetBluPriceValue(l.SoftPrice, lineStore);
            }
            if (l.ShouldSerializeAllocatedQty())
            {
                h.AllocatedQty = UFT_Convertor.GetDisplayQty(l.AllocatedQty, lineStore);
            }

            // Receives the new display-converted unallocated quantity so it can be compared with
            // the stored one before the stored value is replaced.
            long ulTmpUnAlloc;
            if (l.ShouldSerializeUnallocatedQty())
            {
                ulTmpUnAlloc = UFT_Convertor.GetDisplayQty(l.UnallocatedQty, lineStore);
                // Applies only to a tranche line (not a sub-line) that still has unallocated
                // quantity. Its repeat sub-lines are created on the first such broadcast. The
                // sub-line block may grow whenever the unallocated quantity differs from the
                // previous value; that comparison works only because UnAllocatedQty is overwritten
                // afterwards.
                if (l.TrancheInd && l.SubLineOrderId == 0 && l.UnallocatedQty > 0)
                {
                    if (h.Children == null)
                    {
                        h.CreateRepeatSubLines();
                    }

                    if (h.UnAllocatedQty != ulTmpUnAlloc)
                    {
                        h.IncreaseSubLineBlockIfNecessary();
                    }
                }
                h.UnAllocatedQty = ulTmpUnAlloc;
            }

            if (l.ShouldSerializePlacedQty())
            {
                h.PlacedQty = UFT_Convertor.GetDisplayQty(l.PlacedQty, lineStore);
            }
            if (l.ShouldSerializeUnplacedQty())
            {
                h.UnPlacedQty = UFT_Convertor.GetDisplayQty(l.UnplacedQty, lineStore);
            }
            if (l.ShouldSerializeFillId())
            {
                h.FillId = l.FillId;
            }
            if (l.ShouldSerializeFillTime())
            {
                h.FillTime = l.FillTime;
            }
            if (l.ShouldSerializeFillQty())
            {
                h.FillQty = UFT_Convertor.GetDisplayQty(l.FillQty, lineStore);
            }
            if (l.ShouldSerializeFillPrice())
            {
                h.FillPrice = PriceConvertor.ConvertPaisaToRupees(l.FillPrice, lineStore);
            }
            if (l.ShouldSerializeTotalFillQty())
            {
                h.TotFillQty = UFT_Convertor.GetDisplayQty(l.TotalFillQty, lineStore);
            }
            if (l.ShouldSerializeTotalFillAmt())
            {
                h.TotFillAmt = PriceConvertor.ConvertPaisaToRupees(l.TotalFillAmt, lineStore);
            }
            if (l.ShouldSerializeRejReason())
            {
                h.RejReason = l.RejReason;
            }
            if (l.ShouldSerializeRejBy())
            {
                h.RejBy = l.RejBy;
            }
            if (l.ShouldSerializeRejQty())
            {
                // RejQty is copied as it arrives, without GetDisplayQty, while RejPrice is
                // converted and stored as a string.
                h.RejQty = l.RejQty;
            }
            if (l.ShouldSerializeRejPrice())
            {
                h.RejPrice = PriceConvertor.ConvertPaisaToRupees(l.RejPrice, lineStore).ToString();
            }
            if (l.ShouldSerializeRejPriceType())
            {
                h.RejPriceType = l.RejPriceType;
            }
            if (l.ShouldSerializeCancelledQty())
            {
                h.CanQty = UFT_Convertor.GetDisplayQty(l.CancelledQty, lineStore);
            }
            if (l.ShouldSerializeCancelPendingQty())
            {
                h.CanPendingQty = UFT_Convertor.GetDisplayQty(l.CancelPendingQty, lineStore);
            }
            // Unix timestamps are converted from UTC to INDIAN_ZONE and stored with the default
            // DateTime.ToString format of the current culture.
            if (l.ShouldSerializeNorenOrgTimeStamp())
            {
                h.OrgNorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.NorenOrgTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
            }
            if (l.ShouldSerializeNorenOrgNsecs())
            {
                h.OrgNSec = l.NorenOrgNsecs.ToString();
            }
            if (l.ShouldSerializeOrdDuration())
            {
                h.OrderDur = l.OrdDuration;
            }
            if (l.ShouldSerializeOrdRemarks())
            {
                h.OrdRemarks = l.OrdRemarks;
            }

            if (l.ShouldSerializeBasketQty())
            {
                h.BluQty = UFT_Convertor.GetDisplayQty(l.BasketQty, lineStore);
            }
            if (l.ShouldSerializeTotalUnfillQty())
            {
                h.Unfilledqty = UFT_Convertor.GetDisplayQty(l.TotalUnfillQty, lineStore);
            }

            if (l.ShouldSerializeSoftPrice())
            {
                h.SoftLimitPrice = GetBluPriceValue(l.SoftPrice, lineStore);
            }
            if (l.ShouldSerializeSecondaryArrivalPrice())
            {
                h.SecondaryArrivalPrice = PriceConvertor.ConvertPaisaToRupees(l.SecondaryArrivalPrice, lineStore);
            }
            if (l.ShouldSerializeClOrdId())
            {
                h.ClOrdId = l.ClOrdId;
            }
            if (l.ShouldSerializeOrgClOrdId())
            {
                h.OrgClOrdId = l.OrgClOrdId;
            }
            if (l.ShouldSerializeOrgQtyToFill())
            {
                h.OrgQtyToFill = UFT_Convertor.GetDisplayQty(l.OrgQtyToFill, lineStore);
            }
            // Hold mirrors HoldOnCall as "Y" or an empty string, for display.
            if (l.ShouldSerializeHoldOcInd())
            {
                h.HoldOnCall = l.HoldOcInd;
                if (h.HoldOnCall)
                {
                    h.Hold = "Y";
                }
                else
                {
                    h.Hold = string.Empty;
                }
            }

            if (l.ShouldSerializeBasketMultiplier())
            {
                h.BasketMultiplier = l.BasketMultiplier;
            }

            //If Custom Basket Identifier is available
            if (l.ShouldSerializeCustomBasketOrderId())
            {
                h.bIsThisCustom = true;
                h.strCspBsktId = l.CustomBasketOrderId.ToString();
            }
            else if (l.ShouldSerializeCustomBasketInd() && l.CustomBasketInd)
            {
                h.strCspBsktId = "CSP Basket";
            }

            if (l.ShouldSerializeAlertInd())
            {
                h.AlertInd = l.AlertInd;
            }
            // The ref overload fills the algo fields on the same object h refers to, because it
            // only sets properties and never reassigns the reference.
            LineBookItem bookItem = h;
            UpdateBluItemC(ref bookItem, l);

            h.BktOwnUserId = l.BasketOwnerUserId.ToString();

            h.BasketStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.BasketStatus);

            if (l.ShouldSerializeLineOwnerUserId())
            {
                h.LineOwnUserId = l.LineOwnerUserId.ToString();
            }
            if (l.ShouldSerializeSubLineOwnerUserId())
            {
                h.SubLineOwnUserId = l.SubLineOwnerUserId.ToString();
            }

            // The default state is "Auto" or "Manual" from the row's algo flags. A manual-fill
            // indicator in the broadcast then overrides it with "LIVE".
            if (h.bAllowAlgoOperation || h.bIsUnderTea)
            {
                h.BLUState = "Auto";
            }
            else
            {
                h.BLUState = "Manual";
            }

            if (l.ShouldSerializeMnlflsInd())
            {
                if (l.MnlflsInd)
                {
                    h.IsManualFill = true;
                    h.BLUState = "LIVE";
                }
                else
                {
                    h.IsManualFill = false;
                }

            }

            // For manual fills, the average price comes from MnlFillAvgPrice, truncated with the
            // account's Round and RoundPreci. Both branches still depend on the FillAvgPrice
            // presence flag.
            if (h.IsManualFill)
            {
                if (l.ShouldSerializeFillAvgPrice())
                {
                    h.FillAvgPrice = UFT_Convertor.GetInPreci_Trunc(l.MnlFillAvgPrice, h.Round, h.RoundPreci);
                }
            }
            else
            {
                if (l.ShouldSerializeFillAvgPrice())
                {
                    h.FillAvgPrice = PriceConvertor.ConvertPaisaToRupees(l.FillAvgPrice, lineStore);
                }
            }

            // The average fill price is the total amount divided by the quantity and by
            // PricePrecision times Multiplier. For example, an amount of 1,000,000 and a quantity
            // of 50, with precision 100 and multiplier 1, gives 200. A zero amount or quantity
            // gives 0. Without scrip data the previous value is kept.
            if (l.DblTotalFillAmt != 0 && l.TotalFillQty != 0)
            {
                if (lineStore != null)
                {
                    h.AvgFixPrice = l.DblTotalFillAmt / l.TotalFillQty / (lineStore.PricePrecision * lineStore.Multiplier);
                }
            }
            else
            {
                h.AvgFixPrice = 0;
            }


            // Captures the state and status before they are overwritten. The active/inactive
            // transition check near the end compares against these values.
            string tempOrderBasketState = h.BasketOrderState;

            string strOldTempStatus = h.Status;

            // Status follows the sub-line status for sub-line broadcasts and the line status for
            // line broadcasts. A basket-only broadcast leaves Status, BasketState and
            // BasketOrderState unchanged. BasketOrderState is derived from the stored description,
            // which keeps its earlier value when this broadcast omitted that status.
            if (l.SubLineOrderId != 0)
            {
                h.Status = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.SubLineStatus);
                h.BasketState = "LIVE";
                h.BasketOrderState = DataValidator.GetJSBasOrdState(h.SubLineStatus);
            }
            else if (l.SubLineOrderId == 0 && l.LineOrderId != 0)
            {
                h.Status = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.LineStatus);
                h.BasketState = "Manual";
                h.BasketOrderState = DataValidator.GetJSBasOrdState(h.LineStatus);
            }


            // The formatted timestamp is split on whitespace: the first token becomes Date and the
            // second becomes Time. This relies on the culture's format putting a space between the
            // date and time parts.
            if (l.ShouldSerializeNorenTimeStamp())
            {
                h.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
                string[] strArryOrign = h.NorenTimeStamp.Split();
                h.Date = strArryOrign[0];
                h.Time = strArryOrign[1];
            }
            if (l.ShouldSerializeNorenNsecs())
            {
                h.NorenNSec = l.NorenNsecs.ToString();
            }


            // The completion percentage uses the row's display quantities, rounded to 2 places.
            // The lot counts are computed from the raw broadcast quantities, including fields this
            // broadcast did not mark as present.
            h.PercComplete = GetPercentageValue(h.TotFillQty, h.Qtytofill, 2);
            h.QtyLots = UFT_Convertor.GetQtyinLots(l.QtyToFill, lineStore);
            h.OrgQtyLot = UFT_Convertor.GetQtyinLots(l.OrgQtyToFill, lineStore);
            h.UnfiledQtyLot = UFT_Convertor.GetQtyinLots(l.TotalUnfillQty, lineStore);
            h.AllocatedQtyLot = UFT_Convertor.GetQtyinLots(l.AllocatedQty, lineStore);
            h.UnAllocatedQtyLot = UFT_Convertor.GetQtyinLots(l.UnallocatedQty, lineStore);
            h.PlacedQTyLot = UFT_Convertor.GetQtyinLots(l.PlacedQty, lineStore);
            h.UnPlacedQtyLot = UFT_Convertor.GetQtyinLots(l.UnplacedQty, lineStore);
            h.CanQtyLot = UFT_Convertor.GetQtyinLots(l.CancelledQty, lineStore);
            h.CanPendingQtyLot = UFT_Convertor.GetQtyinLots(l.CancelPendingQty, lineStore);
            h.TotFillQtyLot = UFT_Convertor.GetQtyinLots(l.TotalFillQty, lineStore);
            h.BluQtyLot = UFT_Convertor.GetQtyinLots(l.BasketQty, lineStore);

            // The primary and secondary filled quantities go through a string round-trip into
            // GetLongValue before display conversion.
            if (l.ShouldSerializeTotalFillQtyPri())
            {
                h.NseTradeQty = UFT_Convertor.GetDisplayQty(UFT_Convertor.GetLongValue(l.TotalFillQtyPri.ToString()), lineStore);
            }
            if (l.ShouldSerializeTotalFillQtySec())
            {
                h.BseTradeQty = UFT_Convertor.GetDisplayQty(UFT_Convertor.GetLongValue(l.TotalFillQtySec.ToString()), lineStore);
            }
            // The primary and secondary average prices use the same formula as AvgFixPrice,
            // applied to each exchange's own amount and quantity. Each gives 0 when its amount or
            // quantity is zero.
            if (l.DblTotalFillAmtPri != 0 && l.TotalFillQtyPri != 0)
            {
                if (lineStore != null)
                {
                    h.NseAvgPrice = l.DblTotalFillAmtPri / l.TotalFillQtyPri / (lineStore.PricePrecision * lineStore.Multiplier);
                }
            }
            else
            {
                h.NseAvgPrice = 0;
            }
            if (l.DblTotalFillAmtSec != 0 && l.TotalFillQtySec != 0)
            {
                if (lineStore != null)
                {
                    h.BseAvgPrice = l.DblTotalFillAmtSec / l.TotalFillQtySec / (lineStore.PricePrecision * lineStore.Multiplier);
                }
            }
            else
            {
                h.BseAvgPrice = 0;
            }

            if (l.ShouldSerializePrimaryExchSeg())
            {
                h.PriExchange = l.PrimaryExchSeg;
            }
            if (l.ShouldSerializeSecondaryExchSeg())
            {
                h.SecExchange = l.SecondaryExchSeg;
            }
            if (l.ShouldSerializeOrdEntryTimeStamp())
            {
                h.OrderEntryStartTime = l.OrdEntryTimeStamp;
            }
            if (l.ShouldSerializeExecStartTimeStamp())
            {
                h.ExecStartTime = l.ExecStartTimeStamp;
            }
            if (l.ShouldSerializeExecEndTimeStamp())
            {
                h.ExecEndTime = l.ExecEndTimeStamp;
            }

            // A transition is reported only when BasketOrderState changed. It then compares the
            // old and new Status against DataValidator's active set. A change that stays within
            // the active set, or stays outside it, returns 0.
            if (tempOrderBasketState != h.BasketOrderState)
            {
                string strLatest = h.Status;
                if (DataValidator.IsActiveStatus(strOldTempStatus) && !DataValidator.IsActiveStatus(strLatest))
                {
                    result = 1;
                }
                else if (!DataValidator.IsActiveStatus(strOldTempStatus) && DataValidator.IsActiveStatus(strLatest))
                {
                    result = 2;
                }
            }

            if (h.SubLineOrdId == null && h.LineOrdId != null)
            {
                h.ID = h.BasketOrdId + '-' + h.LineOrdId;
            }
            else if (h.SubLineOrdId == null && h.LineOrdId == null)
            {
                h.ID = h.BasketOrdId;
            }
            else
            {
                h.ID = h.BasketOrdId + '-' + h.LineOrdId + '-' + h.SubLineOrdId;
            }

            // The row is removed from the table when neither the line owner nor the sub-line owner
            // is the logged-in user. Processing still continues, so the events below can fire for
            // a removed row.
            if (l.LineOwnerUserId != NorenStores.userData.LoggedInUser && l.SubLineOwnerUserId != NorenStores.userData.LoggedInUser)
            {
                RemoveLineFromTable(l);
            }


            strTemp = string.Empty;
            // This key is built from the broadcast ids rather than the row ids. It identifies the
            // row to the notify store and in the AlgoIdentifiedKeys set.
            if (l.SubLineOrderId != 0)
            {
                // The key includes the line part only when LineOrderId is positive, while the row
                // ID above checks whether LineOrdId is null.
                strTemp = h.BasketOrdId + '-' + h.LineOrdId + '-' + h.SubLineOrdId;
            }
            else if (l.SubLineOrderId == 0 && l.LineOrderId > 0)
            {
                strTemp = h.BasketOrdId + '-' + h.LineOrdId;
            }
            else
            {
                strTemp = h.BasketOrdId;
            }

            // Alert rows are raised only on the socket API path, and only for rows that carry algo
            // execution info.
            if (bSocketAPI && h.AlertInd && h.algoExeInfo != null)
            {
                this.RaiseAlertIdentifiedItem(strTemp, h);
            }

            // Order-book broadcasts raise their notifications only when they arrive through
            // neither SignalR nor the socket API.
            if (l.BcastInd == OmsProtos.BroadcastIndicator.Orderbook && !bSignalR && !bSocketAPI)
            {
                if (h.algoExeInfo != null)
                {
                    // Entries in AlgoIdentifiedKeys are never removed here, so the algo-identified event fires
                    // at most once per key, on the first pending-state broadcast.
                    if (!AlgoIdentifiedKeys.Contains(strTemp))
                    {
                        if (h.Status == "Order is in Pending State")
                        {
                            AlgoIdentifiedKeys.Add(strTemp);

                            this.RaiseAlgoIdentifiedItem(h);
                        }
                    }
                }
                // The blotter notification fires on every qualifying order-book broadcast, whether
                // or not the row is an algo row.
                this.RaiseBlotNotifyItem(strTemp, h);

                // Any IOC fill completes the quick-order tray signal, regardless of owner. The
                // logged message, toast, sound and popup additionally require the logged-in user
                // to own the line and the quick-order tray to have notification settings.
                if (h.Status == MilaBex.NorenConstants.GetDescription(OrderStatus.IOC_Fill))
                {
                    this.RaiseCompleteQuickOrderTraySignal();
                }
                if (h.Status == MilaBex.NorenConstants.GetDescription(OrderStatus.IOC_Fill) && h.LineOwnUserId == NorenStores.userData.LoggedInUser && UFT_SettingStore.Notifications.ContainsKey(UFT_StaticConstants.QuickOrders_TRAYNAME))
                {
                    string strmsg = string.Empty;
                    // The message names the sub-line when the row has one, and otherwise the line.
                    if (!string.IsNullOrEmpty(h.SubLineOrdId))
                    {
                        strmsg = $"QuickOrder Sub line OrderID {h.BasketOrdId}-{h.LineOrdId}-{h.SubLineOrdId} COMPLETE With {h.ExchSeg}-{h.TradSym}-{h.AccId}";
                    }
                    else
                    {
                        strmsg = $"QuickOrder Line OrderID {h.BasketOrdId}-{h.LineOrdId} COMPLETE With {h.ExchSeg}-{h.TradSym}-{h.AccId}";
                    }
                    UFT_Helper.ShowLogMessage(strmsg, "QuickOrder Detail!!", NorenConstants.LogMsgType.RESPONSE);

                    // Each notification channel is switched on separately by its flag in the
                    // tray's settings.
                    NotifyTabClass notify_settings = UFT_SettingStore.Notifications[UFT_StaticConstants.QuickOrders_TRAYNAME];
                    if (notify_settings.Toast)
                    {
                        NotifyManager.NotifyLog(strmsg, false);
                    }
                    if (notify_settings.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (notify_settings.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage(null, MultiPopUpCategory.QuickOrder, strmsg, IconType.QuickOrder);
                    }
                }
            }
            // A modification indicator raises the algo variant of the event when algo execution
            // info is attached, and the normal variant otherwise. Both use the same key as the
            // other events.
            if (l.LulModInd && !bSignalR && !bSocketAPI)
            {
                if (h.algoExeInfo != null)
                {
                    this.RaiseAlgoLulModIdentifiedItem(h, strTemp);
                }
                else
                {
                    this.RaiseNormalLulModIdentifiedItem(h, strTemp);
                }
            }

            return result;
        }
        /// <summary>
        /// Copies a broadcast onto a sub-line child row, converting with the parent row's scrip
        /// data (null when there is no parent or scrip). Returns false for null input and true
        /// otherwise. Unlike the line overload, PlacedQty, UnPlacedQty, FillQty, TotFillQty, RejQty
        /// and CanQty are copied raw, and several prices are stored as strings.
        /// </summary>
        public bool UpdateBluItemC(BluSubLineItem h, OmsProtos.BluBroadcastParams l)
        {
            ScripData lineStore = null;
            if (h == null || l is null) return false;
            if (h.ParentNode != null) lineStore = h.ParentNode.ScripInfo?.ScripInfo;

            if (l.ShouldSerializeSubLineStatus())
            {
                h.SubLineStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)l.SubLineStatus);
            }
            // The quantity to fill is overwritten on every call, with no presence check, as on
            // line rows.
            h.Qtytofill = UFT_Convertor.GetDisplayQty(l.QtyToFill, lineStore);

            if (l.ShouldSerializePriceToFill())
            {
                h.PriceTofill = PriceConvertor.ConvertPaisaToRupees(l.PriceToFill, lineStore).ToString();
            }

            if (l.ShouldSerializeAllocatedQty())
            {
                h.AllocatedQty = UFT_Convertor.GetDisplayQty(l.AllocatedQty, lineStore);
            }
            if (l.ShouldSerializeUnallocatedQty())
            {
                h.UnAllocatedQty = UFT_Convertor.GetDisplayQty(l.UnallocatedQty, lineStore);
            }
            if (l.ShouldSerializePlacedQty())
            {
                h.PlacedQty = l.PlacedQty;
            }
            if (l.ShouldSerializeUnplacedQty())
            {
                h.UnPlacedQty = l.UnplacedQty;
            }
            if (l.ShouldSerializeFillId())
            {
                h.FillId = l.FillId;
            }
            if (l.ShouldSerializeFillTime())
            {
                h.FillTime = l.FillTime;
            }
            if (l.ShouldSerializeFillQty())
            {
                h.FillQty = l.FillQty;
            }
            if (l.ShouldSerializeFillPrice())
            {
                h.FillPrice = PriceConvertor.ConvertPaisaToRupees(l.FillPrice, lineStore).ToString();
            }
            if (l.ShouldSerializeTotalFillQty())
            {
                h.TotFillQty = l.TotalFillQty;
            }
            if (l.ShouldSerializeFillAvgPrice())
            {
                h.FillAvgPrice = PriceConvertor.ConvertPaisaToRupees(l.FillAvgPrice, lineStore).ToString();
            }
            if (l.ShouldSerializeTotalFillAmt())
            {
                // The total fill amount is divided by 100 directly instead of going through the
                // scrip-aware paisa converter.
                h.TotFillAmt = l.TotalFillAmt / 100;
            }
            if (l.ShouldSerializeRejReason())
            {
                h.RejReason = l.RejReason;
            }
            if (l.ShouldSerializeRejBy())
            {
                h.RejBy = l.RejBy;
            }
            if (l.ShouldSerializeRejQty())
            {
                h.RejQty = l.RejQty;
            }
            if (l.ShouldSerializeRejPrice())
            {
                h.RejPrice = PriceConvertor.ConvertPaisaToRupees(l.RejPrice, lineStore).ToString();
            }
            if (l.ShouldSerializeRejPriceType())
            {
                h.RejPriceType = l.RejPriceType;
            }
            if (l.ShouldSerializeCancelledQty())
            {
                h.CanQty = l.CancelledQty;
            }
            if (l.ShouldSerializeCancelPendingQty())
            {
                h.CanPendingQty = UFT_Convertor.GetDisplayQty(l.CancelPendingQty, lineStore);
            }
            if (l.ShouldSerializeNorenOrgTimeStamp())
            {
                h.OrgNorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.NorenOrgTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
            }
            if (l.ShouldSerializeNorenOrgNsecs())
            {
                h.OrgNSec = l.NorenOrgNsecs.ToString();
            }

            if (l.ShouldSerializeNorenTimeStamp())
            {
                h.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
                string[] strArryOrign = h.NorenTimeStamp.Split();
                h.Date = strArryOrign[0];
                h.Time = strArryOrign[1];
            }
            if (l.ShouldSerializeNorenNsecs())
            {
                h.NorenNSec = l.NorenNsecs.ToString();
            }
            // A sub-line row is always marked "LIVE" in both state fields, so the manual-fill
            // branch below changes only IsManualFill.
            h.BasketState = "LIVE";
            h.BLUState = "LIVE";
            // Derived from the stored SubLineStatus. That value is the previous one when this
            // broadcast omitted the sub-line status.
            h.BasketOrderState = DataValidator.GetJSBasOrdState(h.SubLineStatus);

            if (l.ShouldSerializeMnlflsInd())
            {
                if (l.MnlflsInd)
                {
                    h.IsManualFill = true;
                    h.BLUState = "LIVE";
                }
                else
                {
                    h.IsManualFill = false;
                }

            }
            return true;
        }
        /// <summary>
        /// Attaches algo execution details. ECP algo info takes priority, and external algo info is
        /// read only when there is none. When neither is present, the algo fields keep their
        /// previous values.
        /// </summary>
        private void UpdateBluItemC(ref LineBookItem h, OmsProtos.BluBroadcastParams l)
        {
            if (h == null || l is null)
            {
                return;
            }

            if (l.Algoexec != null)
            {
                h.algoExeInfo = l.Algoexec;
                (string algo, string currAlgoProv) = DataValidator.GetTokenizedString(l.Algoexec.AlgoName);
                h.AlgoCategory = currAlgoProv;
                h.AlgoName = algo;
                h.ExeVenue = l.Algoexec.ExecVenue;
                // The algo price is converted with the row's scrip data, which may be null if no
                // scrip was resolved.
                h.AlgoPrice = PriceConvertor.ConvertPaisaToRupees(l.Algoexec.PriceToFill, h.ScripInfo?.ScripInfo);
                if (l.Algoexec.ShouldSerializeAlgoStatus())
                {
                    h.AlgoStatus = l.Algoexec.AlgoStatus;
                }
                if (l.Algoexec.ShouldSerializeStartTime())
                {
                    // Algo start and end times are formatted as "dd-MM-yy HH:mm:ss" in
                    // INDIAN_ZONE, unlike the culture-formatted order timestamps.
                    DateTime localDate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.Algoexec.StartTime), UFT_Convertor.INDIAN_ZONE);
                    h.StartTime = localDate.ToString("dd-MM-yy HH:mm:ss");
                }
                if (l.Algoexec.ShouldSerializeEndTime())
                {
                    DateTime localDate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(l.Algoexec.EndTime), UFT_Convertor.INDIAN_ZONE);
                    h.EndTime = localDate.ToString("dd-MM-yy HH:mm:ss");
                }
                if (l.Algoexec.ShouldSerializePovPerc())
                {
                    h.PercOfVol = PriceConvertor.DecimalRoundOff(l.Algoexec.PovPerc);
                }

                h.IsAlgo = true;
                h.IsNormalAlgo = true;
                h.AlgoSrc = "ECP";
            }
            else if (l.Extalgoexec != null)
            {
                h.algoTeaExeInfo = l.Extalgoexec;
                h.ExeVenue = l.Extalgoexec.ExecVenue;
                h.AlgoCategory = l.Extalgoexec.AlgoVariant.ToString();
                h.AlgoName = l.Extalgoexec.AlgoName;
                h.IsTeaAlgo = true;
                h.IsAlgo = true;
                h.AlgoSrc = "EXT";
                h.Pid = l.Extalgoexec.Pid.ToString();

                // An explicit algo status is preferred. Otherwise the status text is derived from
                // the message flag, and when neither is present the previous status is kept.
                if (l.Extalgoexec.ShouldSerializeAlgoStatus())
                {
                    h.AlgoStatus = l.Extalgoexec.AlgoStatus;
                }
                else if (l.Extalgoexec.ShouldSerializeMsgFlag())
                {
                    h.AlgoStatus = DataValidator.GetStatusText(l.Extalgoexec.MsgFlag);
                }
            }
        }
    }
}
