/*
 * Turns broadcast messages into the rows of the order, fill and risk views. An order message
 * either builds a new OrderBookItem or refreshes one already held. A second pair does the same for
 * multi-leg orders, building a parent row with up to four leg rows whose IDs come from a counter
 * the caller passes by ref. Fill messages fill a FillBookItem, and risk messages fill a
 * RiskViewItems. The two order builders also file basket orders in the shared static
 * _keyValuePairs map under a basket|line key, which FormEntries reads back, and the order
 * refreshers return whether the item's OrderState changed.
 */
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Stores.Data.Model;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using static MilaBex.PriceConvertor;
using static System.Net.Mime.MediaTypeNames;

namespace SyvaDex
{
    /// <summary>
    /// Represents a parser for UFT class-related data.
    /// </summary>
    public static class UFTClassParser
    {
        /// <summary>
        /// Order status of a fill whose account was changed; the original account is shown for it.
        /// </summary>
        private const int ModifiedTradeStatus = 56;

        /// <summary>
        /// Represents a dictionary of combined order IDs and their corresponding order book items.
        /// </summary>
        public static Dictionary<string, ObservableCollection<OrderBookItem>> _keyValuePairs = new Dictionary<string, ObservableCollection<OrderBookItem>>();

        /// <summary>
        /// Converts an instance of the <see cref="SafBroadcastParams"/> class to an instance of the <see cref="OrderBookItem"/> class.
        /// </summary>
        /// <param name="safBroadcastParams">The source instance to convert.</param>
        /// <returns>An instance of the <see cref="OrderBookItem"/> class.</returns>
        internal static OrderBookItem Convert(SafBroadcastParams safBroadcastParams)
        {
            // A null message returns null rather than an empty row. This overload guards its
            // input, unlike the multi-leg builder further down, so its result has to be checked
            // before it is added anywhere.
            if (safBroadcastParams == null)
            {
                return null;
            }
            OrderBookItem orderBookItem;
            // scripInfo stays null unless the scrip lookup below succeeds. Every quantity and
            // price conversion in this method receives it, so when no scrip is found GetDisplayQty
            // and ConvertPaisaToRupees run without scrip data for the whole row.
            ScripData scripInfo = null;
            orderBookItem = new OrderBookItem();
            OrderBookItem.NormalizeFromVector(safBroadcastParams.NorenTimeStamp, safBroadcastParams.NorenNsecs);
            

            orderBookItem.OrderNum = safBroadcastParams.NorenOrdNum.ToString();
            orderBookItem.KidId = safBroadcastParams.NorenKidId;
            orderBookItem.TradingSymbol = safBroadcastParams.TradingSymbol;
            orderBookItem.SpreadTrdSymbol = safBroadcastParams.SpreadTradingSymbol;
            orderBookItem.Exchange = safBroadcastParams.ExchSeg;
            orderBookItem.Token = safBroadcastParams.Token;
            // The product code is stored in the long form that ExchProd_Data.ConvertProduct
            // returns for it, not as it arrives in the message.
            orderBookItem.Product = ExchProd_Data.ConvertProduct(safBroadcastParams.Product, MilaBex.NorenConstants.UFTDataForm.LongForm);
            orderBookItem.PriceType = safBroadcastParams.PriceType;
            orderBookItem.CustFirm = safBroadcastParams.CustFirm;
            orderBookItem.PCode = safBroadcastParams.ParticId;
            orderBookItem.OrdDuration = safBroadcastParams.OrdDuration;
            orderBookItem.Account = safBroadcastParams.AcctId;
            // Client names are looked up in the entity store only outside client-only mode. In
            // client-only mode AccountName is not set here and keeps whatever the new item starts
            // with.
            if (!UFTConfig.ClientOnly)
            {
                orderBookItem.AccountName = NorenStores.entityStore.GetClientName(safBroadcastParams.AcctId);
            }
            // The raw integer status is cast to the OrderStatus enum and stored as its description
            // text. C# accepts any integer in such a cast, so a code with no enum member still
            // reaches GetDescription. ReportType, GuiStatus and NoOfInstalments below are cast to
            // the same enum.
            orderBookItem.OrderStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)safBroadcastParams.OrdStatus);
            orderBookItem.User = safBroadcastParams.UserId;
            // CreatedBy starts as the submitting user and is replaced by SrcUserId further down
            // when the message carries one, so the value left at the end depends on that later
            // check.
            orderBookItem.CreatedBy = safBroadcastParams.UserId;
            // Each optional field is copied only when its ShouldSerialize method reports it
            // present in the message. An absent field leaves the row's property untouched instead
            // of writing a zero or empty value into it. The same pattern runs through every
            // converter in this class, so absent fields never clear earlier data.
            if (safBroadcastParams.ShouldSerializeFixRemarks())
            {
                orderBookItem.FixRemarks = safBroadcastParams.FixRemarks;
            }
            if (safBroadcastParams.ShouldSerializeSpreadToken())
            {
                orderBookItem.DSToken = safBroadcastParams.SpreadToken;
            }
            if (safBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                orderBookItem.ExchAcId = safBroadcastParams.ExchSegAcctId;
            }
            // The scrip is looked up only when the item has none, by price type, exchange, symbol,
            // token and spread token. DSToken has to be copied before this step because the lookup
            // reads it, which is why the spread token is handled above.
            if (orderBookItem.mwItem == null)
            {
                orderBookItem.mwItem = ScripsStore.FindScrip(orderBookItem.PriceType, orderBookItem.Exchange, orderBookItem.TradingSymbol, orderBookItem.Token, orderBookItem.DSToken);
            }
            // On a hit, the scrip's precision and token replace the token taken from the message.
            // On a miss the message token stays, PreciPoints is not set and scripInfo remains
            // null.
            if (orderBookItem.mwItem != null)
            {
                scripInfo = orderBookItem.mwItem.ScripInfo;
                orderBookItem.PreciPoints = orderBookItem.mwItem.ScripInfo.PreciPoints;
                orderBookItem.Token = orderBookItem.mwItem.ScripInfo.Token;
            }
            // Quantities go through GetDisplayQty with the scrip, so the value shown can differ
            // from the raw QtyToFill. The same conversion is applied below to disclosed, filled,
            // cancelled and total filled quantities, keeping all of them in one unit.
            orderBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFill, scripInfo);
          
            // For the NSEOP segment PriceToFill is divided by QtyToFill before conversion: a
            // PriceToFill of 50000 with a QtyToFill of 100 passes 500 to ConvertPaisaToRupees. The
            // zero check avoids dividing by zero, and with a zero quantity Price is left unset.
            // Every other segment converts PriceToFill directly.
            if (safBroadcastParams.ExchSeg == APP_Global.EXCHANGE.NSEOP)
            {
                if (safBroadcastParams.QtyToFill != 0)
                {
                    orderBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill / safBroadcastParams.QtyToFill, scripInfo);
                }
            }
            else
            {
                orderBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill, scripInfo);
            }
            orderBookItem.ReportType = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.ReportType);
            // The transaction type is turned into UI text per exchange, and TransTypeCode is
            // derived from that text: 1 when IsBuyTransaction accepts it, -1 for anything else,
            // sells and unrecognised text included.
            orderBookItem.TransactionType = GetUITransType(safBroadcastParams.TransType, orderBookItem.Exchange);
            orderBookItem.TransTypeCode = IsBuyTransaction(orderBookItem.TransactionType) ? 1 : -1;

            // lNorenTimeStamp is filled from the same converted value as NorenTimeStamp, so the
            // two agree when this method returns.
            orderBookItem.NorenTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenTimeStamp, string.Empty);
            orderBookItem.lNorenTimeStamp = orderBookItem.NorenTimeStamp;

            orderBookItem.NorenNSec = safBroadcastParams.NorenNsecs.ToString();

            orderBookItem.BrokerId = safBroadcastParams.BrokerId;
            orderBookItem.RegionId = safBroadcastParams.Region;
            // The PAN is passed through MaskSensitiveText before it reaches the row, so the item
            // holds only the masked text.
            orderBookItem.PanNum = DataValidator.MaskSensitiveText(safBroadcastParams.PanNum);
            orderBookItem.OrdSrc = safBroadcastParams.OrdSrc;
            // curOrderText takes RejReason whether or not the field is present, while OrderText
            // below is set only when it is present. IsRejected at the end is derived from
            // OrderText alone.
            orderBookItem.curOrderText = safBroadcastParams.RejReason;
            if (safBroadcastParams.ShouldSerializeOrgOrdSrc())
            {
                orderBookItem.OrgOrdSrc = safBroadcastParams.OrgOrdSrc;
            }
            if (safBroadcastParams.ShouldSerializeFillTime())
            {
                orderBookItem.FillTime = safBroadcastParams.FillTime;
            }
            // ExchTimeStamp is converted like NorenTimeStamp and mirrored into lExchTimeStamp;
            // both stay unset when the message has no exchange time.
            if (safBroadcastParams.ShouldSerializeExchTimeStamp())
            {
                orderBookItem.ExchTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.ExchTimeStamp, string.Empty);
                orderBookItem.lExchTimeStamp = orderBookItem.ExchTimeStamp;
            }
            if (safBroadcastParams.ShouldSerializeRejReason())
            {
                orderBookItem.OrderText = safBroadcastParams.RejReason;
            }
            if (safBroadcastParams.ShouldSerializeGuiStatus())
            {
                orderBookItem.UIStatus = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.GuiStatus);
            }
            if (safBroadcastParams.ShouldSerializeExchOrdNum())
            {
                orderBookItem.ExchOrderNumber = safBroadcastParams.ExchOrdNum;
            }
            if (safBroadcastParams.ShouldSerializeDiscQty())
            {
                orderBookItem.DiscQty = GetDisplayQty(safBroadcastParams.DiscQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeMktProtection())
            {
                orderBookItem.MktProtPerc = safBroadcastParams.MktProtection;
            }
            // BlPrice feeds StopPrice and BpPrice feeds ProfitPrice. These four optional prices
            // use the same scrip-aware converter as Price, but without the NSEOP division by
            // quantity.
            if (safBroadcastParams.ShouldSerializeTriggerPrice())
            {
                orderBookItem.TriggerPrice = ConvertPaisaToRupees(safBroadcastParams.TriggerPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeBlPrice())
            {
                orderBookItem.StopPrice = ConvertPaisaToRupees(safBroadcastParams.BlPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeBpPrice())
            {
                orderBookItem.ProfitPrice = ConvertPaisaToRupees(safBroadcastParams.BpPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeTrailingPrice())
            {
                orderBookItem.TrailingPrice = ConvertPaisaToRupees(safBroadcastParams.TrailingPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeExchUserId())
            {
                orderBookItem.ExchUserId = safBroadcastParams.ExchUserId;
            }
            if (safBroadcastParams.ShouldSerializeFillQty())
            {
                orderBookItem.FillQty = GetDisplayQty(safBroadcastParams.FillQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeCancelledQty())
            {
                orderBookItem.CancelQty = GetDisplayQty(safBroadcastParams.CancelledQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeFillAvgPrice())
            {
                orderBookItem.FillAvgPrice = ConvertPaisaToRupees(safBroadcastParams.FillAvgPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeFillPrice())
            {
                orderBookItem.FillPrice = ConvertPaisaToRupees(safBroadcastParams.FillPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeExchNsecs())
            {
                orderBookItem.NorenExchNSec = safBroadcastParams.ExchNsecs.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSnoNorenOrdNum())
            {
                orderBookItem.SnoNorenOrdNum = safBroadcastParams.SnoNorenOrdNum.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSnoOrdType())
            {
                orderBookItem.SnoOrderType = safBroadcastParams.SnoOrdType.ToString();
            }
            if (safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                orderBookItem.OrdRemarks = safBroadcastParams.OrdRemarks;
            }
            if (safBroadcastParams.ShouldSerializeInteropExchSeg())
            {
                orderBookItem.InteropExchSeg = safBroadcastParams.InteropExchSeg;
            }
            if (safBroadcastParams.ShouldSerializeRejBy())
            {
                orderBookItem.RejBy = safBroadcastParams.RejBy;
            }
            // SrcUserId, when present, overwrites both ModifiedBy and the CreatedBy set from
            // UserId above, so the two end equal for such messages.
            if (safBroadcastParams.ShouldSerializeSrcUserId())
            {
                orderBookItem.ModifiedBy = safBroadcastParams.SrcUserId;
                orderBookItem.CreatedBy = safBroadcastParams.SrcUserId;
            }
            // IsAmoOrder is written twice in sequence. With Amo present it becomes "OF" when Amo
            // is true; then, if MinRedemFlag is present, it is overwritten with "MR" when both
            // flags are true and with an empty string otherwise. Trace: Amo true with MinRedemFlag
            // present and false gives "OF", then "". The multi-leg converters mark Amo with "MR"
            // instead.
            if (safBroadcastParams.ShouldSerializeAmo())
            {
                orderBookItem.IsAmoOrder = safBroadcastParams.Amo ? "OF" : string.Empty;
            }
            if (safBroadcastParams.ShouldSerializeMinRedemFlag())
            {
                orderBookItem.IsAmoOrder = (safBroadcastParams.MinRedemFlag && safBroadcastParams.Amo) ? "MR" : string.Empty;
            }
            if (safBroadcastParams.ShouldSerializeTotalFillQty())
            {
                orderBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeExchUserInfo())
            {
                orderBookItem.ExchUserInfo = safBroadcastParams.ExchUserInfo.ToString();
            }
            if (safBroadcastParams.ShouldSerializeClOrdId())
            {
                orderBookItem.GuiID = safBroadcastParams.ClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeOrgClOrdId())
            {
                orderBookItem.OrgGuiID = safBroadcastParams.OrgClOrdId;
            }

            // For API_GTT orders the basket ID is stored as GTTOrdId and BasketOrdId is not set
            // from the message, so the basket check below does not see this message's
            // BasketOrderId for such orders.
            if (safBroadcastParams.OrdSrc == "API_GTT")
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    orderBookItem.GTTOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            else
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    orderBookItem.BasketOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            if (safBroadcastParams.ShouldSerializeLineOrderId())
            {
                orderBookItem.LineOrdId = safBroadcastParams.LineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSubLineOrderId())
            {
                orderBookItem.SubLineOrdId = safBroadcastParams.SubLineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAuNum())
            {
                orderBookItem.auctionNum = safBroadcastParams.AuNum.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAlgoId())
            {
                orderBookItem.AlgoId = safBroadcastParams.AlgoId;
            }
            if (safBroadcastParams.ShouldSerializeAlgoCategory())
            {
                orderBookItem.AlgoCat = safBroadcastParams.AlgoCategory;
            }
            if (safBroadcastParams.ShouldSerializeLocId())
            {
                orderBookItem.LocationId = safBroadcastParams.LocId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAlgoName())
            {
                orderBookItem.AlgoName = safBroadcastParams.AlgoName;
            }
            if (safBroadcastParams.ShouldSerializeNorenOrgTimeStamp())
            {
                // The original order timestamp is converted like NorenTimeStamp but gets no
                // l-prefixed mirror.
                orderBookItem.NorenOrgTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenOrgTimeStamp, string.Empty);
            }
            if (safBroadcastParams.ShouldSerializeUiDevCode())
            {
                orderBookItem.uiDevcode = safBroadcastParams.UiDevCode;
            }
            // An item counts as a basket order when BasketOrdId is non-empty and not the text "0",
            // which is what a zero BasketOrderId becomes. Basket orders are then filed by
            // FormEntriesForDE. That call has to follow the AlgoName, OrdRemarks and LineOrdId
            // copies above, because its filter and key read them, and it sees OrdRemarks before
            // the PId split further down rewrites it.
            if (!string.IsNullOrEmpty(orderBookItem.BasketOrdId) && orderBookItem.BasketOrdId != "0")
            {
                orderBookItem.IsBasketOrder = true;
                FormEntriesForDE(orderBookItem);
            }
            else
            {
                orderBookItem.IsBasketOrder = false;
            }
            // UnfilledSize is Quantity minus TotalFillQty: 100 ordered with 40 filled gives 60.
            // When TotalFillQty is absent it keeps the new item's initial value and the
            // subtraction uses that.
            orderBookItem.UnfilledSize = orderBookItem.Quantity - orderBookItem.TotalFillQty;
            // The instalment count is rendered through the OrderStatus description table, like the
            // status fields above.
            if (safBroadcastParams.ShouldSerializeNoOfInstalments())
            {
                orderBookItem.NoOfinst = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.NoOfInstalments);
            }
            {
                // Algo orders with a positive LineOrderId get a PId. Inside a basket
                // (BasketOrderId above zero) the remarks are split on '|': "P7|hedge" gives PId
                // "P7" and OrdRemarks "hedge", "A|B|C" keeps only "A" and "B", and "|x" gives an
                // empty PId. Remarks without '|' leave PId unset. Outside a basket the line ID
                // itself becomes the PId, when present.
                if (safBroadcastParams.LineOrderId > 0 && DataValidator.IsAlgo(safBroadcastParams.OrgOrdSrc))
                {
                    if (safBroadcastParams.BasketOrderId > 0)
                    {
                        if (!string.IsNullOrEmpty(safBroadcastParams.OrdRemarks) && safBroadcastParams.OrdRemarks.Contains("|"))
                        {
                            string[] array = safBroadcastParams.OrdRemarks.Split('|');
                            if (array != null && array.Length > 1)
                            {
                                orderBookItem.PId = array[0];
                                orderBookItem.OrdRemarks = array[1];
                            }
                        }
                    }
                    else if (safBroadcastParams.ShouldSerializeLineOrderId())
                    {
                        orderBookItem.PId = safBroadcastParams.LineOrderId.ToString();
                    }
                }
                // OrderState is computed from whatever UIStatus holds, which was set above only
                // when GuiStatus is present. IsRejected is true whenever OrderText holds any
                // non-blank reject reason.
                orderBookItem.OrderState = DataValidator.ValidateOrderState(orderBookItem.UIStatus);
                orderBookItem.IsRejected = !string.IsNullOrWhiteSpace(orderBookItem.OrderText);
                // BlockDeal is copied only by this creating converter; the refresh methods leave
                // IsBlockDeal as it was.
                if (safBroadcastParams.ShouldSerializeBlockDeal())
                {
                    orderBookItem.IsBlockDeal= safBroadcastParams.BlockDeal;
                }
                return orderBookItem;
            }
        }

        /// <summary>
        /// Converts an instance of the <see cref="SafBroadcastParams"/> class to an instance of the <see cref="OrderBookItem"/> class.
        /// </summary>
        /// <param name="orderBookItem">The destination instance of the <see cref="OrderBookItem"/> class.</param>
        /// <param name="safBroadcastParams">The source instance of the <see cref="SafBroadcastParams"/> class.</param>
        /// <returns>True if the conversion is successful; otherwise, false.</returns>
        internal static bool Convert(ref OrderBookItem orderBookItem, SafBroadcastParams safBroadcastParams)
        {
            ScripData scripInfo = null;
            bool result = false;
            // Either argument null returns false without touching the item, so a false result
            // means both nothing applied and state unchanged.
            if (orderBookItem == null || safBroadcastParams == null)
            {
                return result;
            }

            OrderBookItem.NormalizeFromVector(safBroadcastParams.NorenTimeStamp, safBroadcastParams.NorenNsecs);

            // Only fields that can change during an order's life are refreshed. OrderNum,
            // Exchange, Token, Account, TradingSymbol and Product keep the values set when the
            // item was created.
            orderBookItem.KidId = safBroadcastParams.NorenKidId;
            orderBookItem.PriceType = safBroadcastParams.PriceType;
            orderBookItem.OrdDuration = safBroadcastParams.OrdDuration;
            orderBookItem.OrderStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)safBroadcastParams.OrdStatus);
            // No scrip lookup happens here: the item's existing mwItem supplies scripInfo, and an
            // item created without a scrip keeps converting with null scrip data.
            if (orderBookItem.mwItem != null)
            {
                scripInfo = orderBookItem.mwItem.ScripInfo;
            }
            orderBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFill, scripInfo);
            
            // The NSEOP rule matches the creating overload but is decided from the message's
            // ExchSeg rather than the item's Exchange. Price is PriceToFill divided by QtyToFill,
            // and with a zero quantity the step is skipped, so the previous Price remains.
            if (safBroadcastParams.ExchSeg == APP_Global.EXCHANGE.NSEOP)
            {
                if (safBroadcastParams.QtyToFill != 0)
                {
                    orderBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill / safBroadcastParams.QtyToFill, scripInfo);
                }
            }
            else
            {
                orderBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill, scripInfo);
            }
            orderBookItem.ReportType = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.ReportType);
            orderBookItem.NorenTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenTimeStamp, string.Empty);
            orderBookItem.lNorenTimeStamp = orderBookItem.NorenTimeStamp;
            orderBookItem.NorenNSec = safBroadcastParams.NorenNsecs.ToString();
            // OrdSrc and curOrderText are overwritten on every message, even when RejReason is
            // absent. OrderText changes only when a reject reason is present, so an earlier
            // OrderText survives a message without one.
            orderBookItem.OrdSrc = safBroadcastParams.OrdSrc;
            orderBookItem.curOrderText = safBroadcastParams.RejReason;
            if (safBroadcastParams.ShouldSerializeFixRemarks())
            {
                orderBookItem.FixRemarks = safBroadcastParams.FixRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                orderBookItem.ExchAcId = safBroadcastParams.ExchSegAcctId;
            }
            if (safBroadcastParams.ShouldSerializeExchTimeStamp())
            {
                orderBookItem.ExchTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.ExchTimeStamp, string.Empty);
                orderBookItem.lExchTimeStamp = orderBookItem.ExchTimeStamp;
            }
            if (safBroadcastParams.ShouldSerializeSpreadTradingSymbol())
            {
                orderBookItem.SpreadTrdSymbol = safBroadcastParams.SpreadTradingSymbol;
            }
            if (safBroadcastParams.ShouldSerializeRejReason())
            {
                orderBookItem.OrderText = safBroadcastParams.RejReason;
            }
            if (safBroadcastParams.ShouldSerializeGuiStatus())
            {
                orderBookItem.UIStatus = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.GuiStatus);
            }
            if (safBroadcastParams.ShouldSerializeExchOrdNum())
            {
                orderBookItem.ExchOrderNumber = safBroadcastParams.ExchOrdNum;
            }
            if (safBroadcastParams.ShouldSerializeDiscQty())
            {
                orderBookItem.DiscQty = GetDisplayQty(safBroadcastParams.DiscQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeMktProtection())
            {
                orderBookItem.MktProtPerc = safBroadcastParams.MktProtection;
            }
            if (safBroadcastParams.ShouldSerializeTriggerPrice())
            {
                orderBookItem.TriggerPrice = ConvertPaisaToRupees(safBroadcastParams.TriggerPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeBlPrice())
            {
                orderBookItem.StopPrice = ConvertPaisaToRupees(safBroadcastParams.BlPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeBpPrice())
            {
                orderBookItem.ProfitPrice = ConvertPaisaToRupees(safBroadcastParams.BpPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeTrailingPrice())
            {
                orderBookItem.TrailingPrice = ConvertPaisaToRupees(safBroadcastParams.TrailingPrice, scripInfo);
            }
           
            if (safBroadcastParams.ShouldSerializeFillQty())
            {
                orderBookItem.FillQty = GetDisplayQty(safBroadcastParams.FillQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeCancelledQty())
            {
                orderBookItem.CancelQty = GetDisplayQty(safBroadcastParams.CancelledQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeFillPrice())
            {
                orderBookItem.FillPrice = ConvertPaisaToRupees(safBroadcastParams.FillPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeFillAvgPrice())
            {
                orderBookItem.FillAvgPrice = ConvertPaisaToRupees(safBroadcastParams.FillAvgPrice, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeExchNsecs())
            {
                orderBookItem.NorenExchNSec = safBroadcastParams.ExchNsecs.ToString();
            }
            if (safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                orderBookItem.OrdRemarks = safBroadcastParams.OrdRemarks;
            }
            if (safBroadcastParams.ShouldSerializeRejBy())
            {
                orderBookItem.RejBy = safBroadcastParams.RejBy;
            }
            if (safBroadcastParams.ShouldSerializeSrcUserId())
            {
               
                orderBookItem.ModifiedBy = safBroadcastParams.SrcUserId;
                orderBookItem.CreatedBy = safBroadcastParams.SrcUserId;
            }

            if (safBroadcastParams.ShouldSerializeTotalFillQty())
            {
                orderBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQty, scripInfo);
            }
            // GTT orders store the basket ID as GTTOrdId, as in the creating overload, so their
            // BasketOrdId is not refreshed from the message.
            if (safBroadcastParams.OrdSrc == "API_GTT")
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    orderBookItem.GTTOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            else
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    orderBookItem.BasketOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            if (safBroadcastParams.ShouldSerializeLineOrderId())
            {
                orderBookItem.LineOrdId = safBroadcastParams.LineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSubLineOrderId())
            {
                orderBookItem.SubLineOrdId = safBroadcastParams.SubLineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAuNum())
            {
                orderBookItem.auctionNum = safBroadcastParams.AuNum.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAlgoId())
            {
                orderBookItem.AlgoId = safBroadcastParams.AlgoId;
            }
            if (safBroadcastParams.ShouldSerializeAlgoCategory())
            {
                orderBookItem.AlgoCat = safBroadcastParams.AlgoCategory;
            }
            if (safBroadcastParams.ShouldSerializeLocId())
            {
                orderBookItem.LocationId = safBroadcastParams.LocId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAlgoName())
            {
                orderBookItem.AlgoName = safBroadcastParams.AlgoName;
            }
            if (safBroadcastParams.ShouldSerializeClOrdId())
            {
                orderBookItem.GuiID = safBroadcastParams.ClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeOrgClOrdId())
            {
                orderBookItem.OrgGuiID = safBroadcastParams.OrgClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeNoOfInstalments())
            {
                orderBookItem.NoOfinst = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.NoOfInstalments);
            }
            if (safBroadcastParams.ShouldSerializeNorenOrgTimeStamp())
            {
                orderBookItem.NorenOrgTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenOrgTimeStamp, string.Empty);
            }
            if (safBroadcastParams.ShouldSerializeUiDevCode())
            {
                orderBookItem.uiDevcode = safBroadcastParams.UiDevCode;
            }
            // The basket flag is recomputed from BasketOrdId, but this refresh does not call
            // FormEntriesForDE, so the order is not filed in _keyValuePairs again here.
            if (!string.IsNullOrEmpty(orderBookItem.BasketOrdId) && orderBookItem.BasketOrdId != "0")
            {
                orderBookItem.IsBasketOrder = true;
            }
            else
            {
                orderBookItem.IsBasketOrder = false;
            }
            orderBookItem.UnfilledSize = orderBookItem.Quantity - orderBookItem.TotalFillQty;
            // The remarks are split again only if the item already has a PId and the message
            // carries OrdRemarks. OrdRemarks was overwritten with the raw text above, so the split
            // puts the note part back: "P7|hedge" sets PId "P7" and OrdRemarks "hedge". Unlike the
            // creating overload, the algo source and LineOrderId are not checked here.
            if (!string.IsNullOrEmpty(orderBookItem.PId) && safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                if (safBroadcastParams.BasketOrderId > 0 && !string.IsNullOrEmpty(safBroadcastParams.OrdRemarks) && safBroadcastParams.OrdRemarks.Contains("|"))
                {
                    string[] array = safBroadcastParams.OrdRemarks.Split('|');
                    if (array != null && array.Length > 1)
                    {
                        orderBookItem.PId = array[0];
                        orderBookItem.OrdRemarks = array[1];
                    }
                }
            }
            {
                // The state held before this message is kept so that the return value reports a
                // change: true only when ValidateOrderState maps the refreshed UIStatus to a
                // different OrderState than the item had before.
                var orderState = orderBookItem.OrderState;
                orderBookItem.OrderState = DataValidator.ValidateOrderState(orderBookItem.UIStatus);
                result = orderState != orderBookItem.OrderState;

                orderBookItem.IsRejected = !string.IsNullOrWhiteSpace(orderBookItem.OrderText);
                return result;

            }
        }


        /// <summary>
        /// Converts a SafBroadcastParams object to an OrderBookItem object.
        /// </summary>
        /// <param name="safBroadcastParams">The SafBroadcastParams object to convert.</param>
        /// <param name="nodeID">The node ID.</param>
        /// <returns>An OrderBookItem object.</returns>
        internal static OrderBookItem Convert(SafBroadcastParams safBroadcastParams, ref int nodeID)
        {
            // This overload has no null guard, so safBroadcastParams is read at once and must not
            // be null. nodeID is a running counter owned by the caller: each leg row built below
            // increments it and takes the new value as its ID.
            ScripData scripInfo = null;
            OrderBookItem childs;
            childs = null;
            var orderBookItem = new OrderBookItem();
            OrderBookItem.NormalizeFromVector(safBroadcastParams.NorenTimeStamp, safBroadcastParams.NorenNsecs);
            int Id = nodeID;
            // The parent row's ID is the order number itself and its ParentID is 0. Each leg row
            // takes the order number as ParentID, so legs and parent are tied by NorenOrdNum while
            // leg IDs come from nodeID. Trace: order 5001 with three legs and nodeID 10 gives legs
            // 11, 12 and 13 under parent 5001, and nodeID is left at 13.
            long parentNodeId = (long)safBroadcastParams.NorenOrdNum;
            // legCount decides how many leg rows are built. legVisible is true only for the SPD
            // price type, where the legs share the spread scrip and the parent mirrors leg 1's
            // quantities.
            var legCount = GetLegCount(safBroadcastParams.PriceType);
            var legVisible = (safBroadcastParams.PriceType == Price_Type.SPD) ? true : false;
            string[] remarks;
            orderBookItem.ID = parentNodeId;
            orderBookItem.ParentID = 0;
            orderBookItem.OrderNum = safBroadcastParams.NorenOrdNum.ToString();
            orderBookItem.KidId = safBroadcastParams.NorenKidId;
            orderBookItem.Token = safBroadcastParams.Token;
            orderBookItem.Exchange = safBroadcastParams.ExchSeg;
            orderBookItem.legCount = legCount;
            orderBookItem.Product = ExchProd_Data.ConvertProduct(safBroadcastParams.Product, MilaBex.NorenConstants.UFTDataForm.LongForm);
            orderBookItem.PriceType = safBroadcastParams.PriceType;
            orderBookItem.OrdDuration = safBroadcastParams.OrdDuration;
            orderBookItem.CustFirm = safBroadcastParams.CustFirm;
            orderBookItem.PCode = safBroadcastParams.ParticId;
            orderBookItem.Account = safBroadcastParams.AcctId;
            if (!UFTConfig.ClientOnly)
            {
                orderBookItem.AccountName = NorenStores.entityStore.GetClientName(safBroadcastParams.AcctId);
            }
            orderBookItem.OrderStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)safBroadcastParams.OrdStatus);
            orderBookItem.User = safBroadcastParams.UserId;
            orderBookItem.CreatedBy = safBroadcastParams.UserId;
            orderBookItem.ReportType = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.ReportType);
            orderBookItem.NorenNSec = safBroadcastParams.NorenNsecs.ToString();
            orderBookItem.NorenTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenTimeStamp, string.Empty);
            orderBookItem.lNorenTimeStamp = orderBookItem.NorenTimeStamp;
            orderBookItem.BrokerId = safBroadcastParams.BrokerId;
            orderBookItem.PanNum = DataValidator.MaskSensitiveText(safBroadcastParams.PanNum);
            orderBookItem.OrdSrc = safBroadcastParams.OrdSrc;
            orderBookItem.curOrderText = safBroadcastParams.RejReason;
            // MLNorenTimeStamp holds the timestamp as text; the null-conditional call leaves it
            // null when no timestamp was produced.
            orderBookItem.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
            if (safBroadcastParams.ShouldSerializeFixRemarks())
            {
                orderBookItem.FixRemarks = safBroadcastParams.FixRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                orderBookItem.ExchAcId = safBroadcastParams.ExchSegAcctId;
            }
            if (safBroadcastParams.ShouldSerializeExchTimeStamp())
            {
                orderBookItem.ExchTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.ExchTimeStamp, string.Empty);
                orderBookItem.lExchTimeStamp = orderBookItem.ExchTimeStamp;
            }
            if (safBroadcastParams.ShouldSerializeExchUserId())
            {
                orderBookItem.ExchUserId = safBroadcastParams.ExchUserId;
            }
            if (safBroadcastParams.ShouldSerializeSpreadToken())
            {
                orderBookItem.DSToken = safBroadcastParams.SpreadToken;
            }
           
            if (safBroadcastParams.ShouldSerializeExchOrdNum())
            {
                orderBookItem.ExchOrderNumber = safBroadcastParams.ExchOrdNum;
            }
            if (safBroadcastParams.ShouldSerializeRejBy())
            {
                orderBookItem.RejBy = safBroadcastParams.RejBy;
            }
            // Here an Amo flag is marked "MR", not "OF" as in the flat creating converter, and
            // MinRedemFlag is not read.
            if (safBroadcastParams.ShouldSerializeAmo())
            {
                orderBookItem.IsAmoOrder = safBroadcastParams.Amo ? "MR" : string.Empty;
            }
            
            if (safBroadcastParams.ShouldSerializeRejReason())
            {
                orderBookItem.OrderText = safBroadcastParams.RejReason;
            }
            if (safBroadcastParams.ShouldSerializeGuiStatus())
            {
                orderBookItem.UIStatus = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.GuiStatus);
            }
            if (safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                orderBookItem.OrdRemarks = safBroadcastParams.OrdRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchUserInfo())
            {
                orderBookItem.ExchUserInfo = safBroadcastParams.ExchUserInfo.ToString();
            }
            if (safBroadcastParams.ShouldSerializeOrgOrdSrc())
            {
                orderBookItem.OrgOrdSrc = safBroadcastParams.OrgOrdSrc;
            }
            if (safBroadcastParams.ShouldSerializeSrcUserId())
            {
                orderBookItem.ModifiedBy = safBroadcastParams.SrcUserId;
                orderBookItem.CreatedBy = safBroadcastParams.SrcUserId;

            }
            if (safBroadcastParams.ShouldSerializeAlgoId())
            {
                orderBookItem.AlgoId = safBroadcastParams.AlgoId;
            }
            if (safBroadcastParams.ShouldSerializeAlgoCategory())
            {
                orderBookItem.AlgoCat = safBroadcastParams.AlgoCategory;
            }
            if (safBroadcastParams.ShouldSerializeAlgoName())
            {
                orderBookItem.AlgoName = safBroadcastParams.AlgoName;
            }
            if (safBroadcastParams.ShouldSerializeClOrdId())
            {
                orderBookItem.GuiID = safBroadcastParams.ClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeOrgClOrdId())
            {
                orderBookItem.OrgGuiID = safBroadcastParams.OrgClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeUiDevCode())
            {
                orderBookItem.uiDevcode = safBroadcastParams.UiDevCode;
            }
            // Unlike the flat converters, BasketOrderId is stored as BasketOrdId for every order
            // source, API_GTT included, so this method never sets GTTOrdId.
            if (safBroadcastParams.ShouldSerializeBasketOrderId())
            {
                orderBookItem.BasketOrdId = safBroadcastParams.BasketOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeLineOrderId())
            {
                orderBookItem.LineOrdId = safBroadcastParams.LineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSubLineOrderId())
            {
                orderBookItem.SubLineOrdId = safBroadcastParams.SubLineOrderId.ToString();
            }
            
            if (safBroadcastParams.ShouldSerializeNorenOrgTimeStamp())
            {
                orderBookItem.NorenOrgTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenOrgTimeStamp, string.Empty);
            }
            if (safBroadcastParams.ShouldSerializeNoOfInstalments())
            {
                orderBookItem.NoOfinst = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.NoOfInstalments);
            }
            // The parent row shows the spread trading symbol when the message has one. Otherwise
            // it shows the literal "NoSymbol", and each leg row below carries its own leg symbol.
            if (safBroadcastParams.ShouldSerializeSpreadTradingSymbol())
            {
                orderBookItem.TradingSymbol = safBroadcastParams.SpreadTradingSymbol;
                orderBookItem.SpreadTrdSymbol = safBroadcastParams.SpreadTradingSymbol;
            }
            else
            {
                orderBookItem.TradingSymbol = "NoSymbol";
            }
            if (safBroadcastParams.ShouldSerializeFillTime())
            {
                orderBookItem.FillTime = safBroadcastParams.FillTime;
            }
            // Basket orders are filed through FormEntriesForDE here too. The call comes before the
            // PId split below changes OrdRemarks, so the filter sees the raw remarks.
            if (!string.IsNullOrEmpty(orderBookItem.BasketOrdId) && orderBookItem.BasketOrdId != "0")
            {
                orderBookItem.IsBasketOrder = true;
                FormEntriesForDE(orderBookItem); 
            }
            else
            {
                orderBookItem.IsBasketOrder = false;
            }

            // PId handling matches the flat creating converter except that LineOrderId need not be
            // positive. Any algo order inside a basket splits "P7|hedge" into PId and remarks, and
            // one outside a basket takes the line ID when it is present.
            if (DataValidator.IsAlgo(safBroadcastParams.OrgOrdSrc))
            {
                if (safBroadcastParams.BasketOrderId > 0)
                {
                    if (!string.IsNullOrEmpty(safBroadcastParams.OrdRemarks) && safBroadcastParams.OrdRemarks.Contains("|"))
                    {
                        remarks = safBroadcastParams.OrdRemarks.Split('|');
                        if (remarks != null && remarks.Length > 1)
                        {
                            orderBookItem.PId = remarks[0];
                            orderBookItem.OrdRemarks = remarks[1];
                        }
                    }

                }
                else if (safBroadcastParams.ShouldSerializeLineOrderId())
                {
                    orderBookItem.PId = safBroadcastParams.LineOrderId.ToString();
                }
            }
            // Leg rows exist only for price types with more than one leg. For a one-leg price type
            // this method builds no children and sets no Quantity, Price or PreciPoints on the
            // row.
            if (legCount > 1)
            {
                orderBookItem.bHasChildren = true;
                childs = new OrderBookItem();
                childs.ID = Id = ++nodeID;
                childs.ParentID = parentNodeId;
                childs.LegName = "LEG 1 : ";
                childs.Token = safBroadcastParams.Token;
                childs.TradingSymbol = safBroadcastParams.TradingSymbol;
                childs.TransactionType = GetUITransType(safBroadcastParams.TransType, orderBookItem.Exchange);
                childs.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                childs.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                childs.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                // For SPD the scrip is looked up once by the spread token (DSToken, set above only
                // when SpreadToken is present) and shared by the parent, leg 1 and leg 2. Other
                // multi-leg types look leg 1 up by its own token and leave the parent's mwItem
                // unset.
                if (legVisible)
                {
                    orderBookItem.mwItem = ScripsStore.GetByToken(orderBookItem.Exchange, orderBookItem.DSToken);
                    if (orderBookItem.mwItem != null)
                    {
                        scripInfo = orderBookItem.mwItem.ScripInfo;
                    }
                    childs.mwItem = orderBookItem.mwItem;
                }
                else
                {
                    childs.mwItem = ScripsStore.GetByToken(orderBookItem.Exchange, childs.Token);
                    if (childs.mwItem != null)
                    {
                        scripInfo = childs.mwItem.ScripInfo;
                    }
                }
                // The parent's precision comes from this first resolved scrip; when no scrip is
                // found, PreciPoints is not set.
                if (scripInfo != null)
                {
                    orderBookItem.PreciPoints = scripInfo.PreciPoints;
                }
                // Leg 1 uses the message's base fields (QtyToFill, PriceToFill, DiscQty,
                // TotalFillQty), and legs 2 to 4 use their Leg2 to Leg4 counterparts. Leg 1's
                // price is converted without the NSEOP division that single-leg orders get.
                childs.Quantity = GetDisplayQty(safBroadcastParams.QtyToFill, scripInfo);
                childs.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill, scripInfo);
                if (safBroadcastParams.ShouldSerializeDiscQty())
                {
                    childs.DiscQty = GetDisplayQty(safBroadcastParams.DiscQty, scripInfo);
                }
                
                if (safBroadcastParams.ShouldSerializeTotalFillQty())
                {
                    childs.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQty, scripInfo);
                }
                childs.UnfilledSize = childs.Quantity - childs.TotalFillQty;
                orderBookItem.Leg1Info = childs;
                // Only SPD parents copy leg 1's Quantity, Price, TotalFillQty and UnfilledSize:
                // leg 1 with 50 ordered and 20 filled gives the parent 50, 20 and 30. Three- and
                // four-leg parents get no totals of their own from this method.
                if (legVisible)
                {
                    orderBookItem.Quantity = childs.Quantity;
                    orderBookItem.Price = childs.Price;
                    orderBookItem.TotalFillQty = childs.TotalFillQty;
                    orderBookItem.UnfilledSize = childs.UnfilledSize;
                }

                childs = new OrderBookItem();
                childs.ID = Id = ++nodeID;
                childs.ParentID = parentNodeId;
                childs.LegName = "LEG 2 : ";
                childs.Token = safBroadcastParams.TokenLeg2;
                childs.TradingSymbol = safBroadcastParams.TradingSymbolLeg2;
                childs.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg2, orderBookItem.Exchange);
                childs.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                childs.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                childs.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                // For SPD, leg 2 reuses the spread scrip and the parent's TransactionType is taken
                // from leg 2; no other step in this method sets the parent's TransactionType.
                if (legVisible)
                {
                    childs.mwItem = orderBookItem.mwItem;
                    orderBookItem.TransactionType = childs.TransactionType;
                }
                else
                {
                    // When a leg's own lookup finds nothing, scripInfo is not reset and still
                    // holds the previous leg's scrip, so this leg's quantities and prices are
                    // converted with that scrip. Legs 3 and 4 carry the value over in the same
                    // way.
                    childs.mwItem = ScripsStore.GetByToken(orderBookItem.Exchange, childs.Token);
                    if (childs.mwItem != null)
                    {
                        scripInfo = childs.mwItem.ScripInfo;
                    }
                }
                
                childs.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg2, scripInfo);
               
                if (safBroadcastParams.ShouldSerializeDiscQtyLeg2())
                {
                    childs.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg2, scripInfo);
                }
                // Leg 2's price is set only when PriceToFillLeg2 is present, while leg 1 and legs
                // 3 and 4 convert their price unconditionally.
                if (safBroadcastParams.ShouldSerializePriceToFillLeg2())
                {
                    childs.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg2, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg2())
                {
                    childs.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg2, scripInfo);
                }
                childs.UnfilledSize = childs.Quantity - childs.TotalFillQty;
                orderBookItem.Leg2Info = childs;
                // Leg rows nest: leg 3 is built only when legCount exceeds 2, and leg 4 only
                // inside that when it exceeds 3. GetLegCount's 3 and 4 therefore produce exactly
                // three or four leg rows.
                if (legCount > 2)
                {
                    childs = new OrderBookItem();
                    childs.ID = Id = ++nodeID;
                    childs.ParentID = parentNodeId;
                    childs.LegName = "LEG 3 : ";
                    childs.Token = safBroadcastParams.TokenLeg3;
                    childs.TradingSymbol = safBroadcastParams.TradingSymbolLeg3;
                    childs.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg3, orderBookItem.Exchange);
                    childs.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                    childs.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                    childs.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                    childs.mwItem = ScripsStore.GetByToken(orderBookItem.Exchange, childs.Token);
                    if (childs.mwItem != null)
                    {
                        scripInfo = childs.mwItem.ScripInfo;
                    }
                    childs.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg3, scripInfo);
                    
                    childs.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg3, scripInfo);
                    if (safBroadcastParams.ShouldSerializeDiscQtyLeg3())
                    {
                        childs.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg3, scripInfo);
                    }
                    if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg3())
                    {
                        childs.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg3, scripInfo);
                    }
                    childs.UnfilledSize = childs.Quantity - childs.TotalFillQty;
                    orderBookItem.Leg3Info = childs;

                    if (legCount > 3)
                    {
                        childs = new OrderBookItem();
                        childs.ID = Id = ++nodeID;
                        childs.ParentID = parentNodeId;
                        childs.LegName = "LEG 4 : ";
                        childs.Token = safBroadcastParams.TokenLeg4;
                        childs.TradingSymbol = safBroadcastParams.TradingSymbolLeg4;
                        childs.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg4, orderBookItem.Exchange);
                        // Leg 4 takes NorenTimeStamp only; its lNorenTimeStamp and
                        // MLNorenTimeStamp are first filled when Convert1 refreshes the row.
                        childs.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                        childs.mwItem = ScripsStore.GetByToken(orderBookItem.Exchange, childs.Token);
                        if (childs.mwItem != null)
                        {
                            scripInfo = childs.mwItem.ScripInfo;
                        }
                        childs.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg4, scripInfo);
                        childs.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg4, scripInfo);
                        if (safBroadcastParams.ShouldSerializeDiscQtyLeg4())
                        {
                            childs.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg4, scripInfo);
                        }
                        if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg4())
                        {
                            childs.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg4, scripInfo);
                        }
                        childs.UnfilledSize = childs.Quantity - childs.TotalFillQty;
                        orderBookItem.Leg4Info = childs;
                    }
                }
            }
            // The state comes from UIStatus as in the other converters. This builder does not set
            // IsRejected, and it returns the parent, with the leg rows reachable through Leg1Info
            // to Leg4Info.
            orderBookItem.OrderState = DataValidator.ValidateOrderState(orderBookItem.UIStatus);
            return orderBookItem;
        }

        /// <summary>
        /// Converts a SafBroadcastParams object to an updated OrderBookItem object.
        /// </summary>
        /// <param name="orderBookItem">The OrderBookItem object to be updated.</param>
        /// <param name="safBroadcastParams">The SafBroadcastParams object to convert.</param>
        /// <returns>True if the order state of the OrderBookItem object changed; otherwise, false.</returns>
        internal static bool Convert1(ref OrderBookItem orderBookItem, SafBroadcastParams safBroadcastParams)
        {
            ScripData scripInfo = null;
            // legCount comes from the incoming price type. legVisible is computed from the item's
            // PriceType before the lines below overwrite it with the message's, so the SPD
            // mirroring follows the price type the item already had.
            var legCount = GetLegCount(safBroadcastParams.PriceType);
            var legVisible = (orderBookItem.PriceType == Price_Type.SPD) ? true : false;
            OrderBookItem.NormalizeFromVector(safBroadcastParams.NorenTimeStamp, safBroadcastParams.NorenNsecs);
            orderBookItem.KidId = safBroadcastParams.NorenKidId;
            orderBookItem.PriceType = safBroadcastParams.PriceType;
            orderBookItem.OrdDuration = safBroadcastParams.OrdDuration;
            orderBookItem.OrderStatus = MilaBex.NorenConstants.GetDescription((OrderStatus)safBroadcastParams.OrdStatus);
            // The timestamp, its mirrors and OrdSrc are overwritten on every message. The parent's
            // MLNorenTimeStamp is refreshed here, and each leg copies the new timestamp again
            // below.
            orderBookItem.NorenTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenTimeStamp, string.Empty);
            orderBookItem.lNorenTimeStamp = orderBookItem.NorenTimeStamp;
            orderBookItem.NorenNSec = safBroadcastParams.NorenNsecs.ToString();
            orderBookItem.OrdSrc = safBroadcastParams.OrdSrc;
            orderBookItem.curOrderText = safBroadcastParams.RejReason;
            orderBookItem.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
            if (safBroadcastParams.ShouldSerializeFixRemarks())
            {
                orderBookItem.FixRemarks = safBroadcastParams.FixRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                orderBookItem.ExchAcId = safBroadcastParams.ExchSegAcctId;
            }
            if (safBroadcastParams.ShouldSerializeExchTimeStamp())
            {
                orderBookItem.ExchTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.ExchTimeStamp, string.Empty);
                orderBookItem.lExchTimeStamp = orderBookItem.ExchTimeStamp;
            }
            if (safBroadcastParams.ShouldSerializeExchOrdNum())
            {
                orderBookItem.ExchOrderNumber = safBroadcastParams.ExchOrdNum;
            }
            if (safBroadcastParams.ShouldSerializeRejBy())
            {
                orderBookItem.RejBy = safBroadcastParams.RejBy;
            }
            // An Amo flag is marked "MR" here, as in the multi-leg builder, and MinRedemFlag is
            // not read.
            if (safBroadcastParams.ShouldSerializeAmo())
            {
                orderBookItem.IsAmoOrder = safBroadcastParams.Amo ? "MR" : string.Empty;
            }
            
            if (safBroadcastParams.ShouldSerializeRejReason())
            {
                orderBookItem.OrderText = safBroadcastParams.RejReason;
            }
            if (safBroadcastParams.ShouldSerializeGuiStatus())
            {
                orderBookItem.UIStatus = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.GuiStatus);
            }
            if (safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                orderBookItem.OrdRemarks = safBroadcastParams.OrdRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchNsecs())
            {
                orderBookItem.NorenExchNSec = safBroadcastParams.ExchNsecs.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSrcUserId())
            {
                orderBookItem.ModifiedBy = safBroadcastParams.SrcUserId;
                orderBookItem.CreatedBy = safBroadcastParams.SrcUserId;
            }
            // ReportType is refreshed on every message, after the optional fields above.
            orderBookItem.ReportType = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.ReportType);
           
            if (safBroadcastParams.ShouldSerializeAlgoId())
            {
                orderBookItem.AlgoId = safBroadcastParams.AlgoId;
            }
            if (safBroadcastParams.ShouldSerializeAlgoCategory())
            {
                orderBookItem.AlgoCat = safBroadcastParams.AlgoCategory;
            }
            if (safBroadcastParams.ShouldSerializeAlgoName())
            {
                orderBookItem.AlgoName = safBroadcastParams.AlgoName;
            }
            if (safBroadcastParams.ShouldSerializeClOrdId())
            {
                orderBookItem.GuiID = safBroadcastParams.ClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeOrgClOrdId())
            {
                orderBookItem.OrgGuiID = safBroadcastParams.OrgClOrdId;
            }

            // BasketOrdId is updated for every order source, as in the multi-leg builder, and the
            // order is not filed in _keyValuePairs again.
            if (safBroadcastParams.ShouldSerializeBasketOrderId())
            {
                orderBookItem.BasketOrdId = safBroadcastParams.BasketOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeLineOrderId())
            {
                orderBookItem.LineOrdId = safBroadcastParams.LineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSubLineOrderId())
            {
                orderBookItem.SubLineOrdId = safBroadcastParams.SubLineOrderId.ToString();
            }
           
            // The parent's symbol changes only when a spread symbol is present, so a row built
            // with "NoSymbol" keeps it until one arrives.
            if (safBroadcastParams.ShouldSerializeSpreadTradingSymbol())
            {
                orderBookItem.TradingSymbol = safBroadcastParams.SpreadTradingSymbol;
            }
            if (safBroadcastParams.ShouldSerializeNorenOrgTimeStamp())
            {
                orderBookItem.NorenOrgTimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenOrgTimeStamp, string.Empty);
            }
            if (safBroadcastParams.ShouldSerializeNoOfInstalments())
            {
                orderBookItem.NoOfinst = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.NoOfInstalments);
            }
            if (safBroadcastParams.ShouldSerializeUiDevCode())
            {
                orderBookItem.uiDevcode = safBroadcastParams.UiDevCode;
            }

            // Same re-split rule as the flat refresh. It runs only when the item already has a PId
            // and the message carries OrdRemarks, whose raw text was written just above.
            if (!string.IsNullOrEmpty(orderBookItem.PId) && safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                if (safBroadcastParams.BasketOrderId > 0 && !string.IsNullOrEmpty(safBroadcastParams.OrdRemarks) && safBroadcastParams.OrdRemarks.Contains("|"))
                {
                    var remarks = safBroadcastParams.OrdRemarks.Split('|');
                    if (remarks != null && remarks.Length > 1)
                    {
                        orderBookItem.PId = remarks[0];
                        orderBookItem.OrdRemarks = remarks[1];
                    }
                }
            }

            if (!string.IsNullOrEmpty(orderBookItem.BasketOrdId) && orderBookItem.BasketOrdId != "0")
            {
                orderBookItem.IsBasketOrder = true;
            }
            else
            {
                orderBookItem.IsBasketOrder = false;
            }
            // Precondition: for a message with two or more legs, Leg1Info and Leg2Info must exist,
            // plus Leg3Info and Leg4Info for three- and four-leg types, as the multi-leg Convert
            // builds them; they are dereferenced without null checks. Leg 1's price, quantity and
            // symbol are overwritten on every message, while the other legs change only the fields
            // present.
            if (legCount > 1)
            {
                // scripInfo is taken from each leg's stored scrip. If a leg has none, its
                // conversions use the previous leg's scrip, or null for leg 1.
                if (orderBookItem.Leg1Info.mwItem != null)
                {
                    scripInfo = orderBookItem.Leg1Info.mwItem.ScripInfo;
                }
                orderBookItem.Leg1Info.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill, scripInfo);
                orderBookItem.Leg1Info.Quantity = GetDisplayQty(safBroadcastParams.QtyToFill, scripInfo);
                orderBookItem.Leg1Info.TradingSymbol = safBroadcastParams.TradingSymbol;
                if (safBroadcastParams.ShouldSerializeDiscQty())
                {
                    orderBookItem.Leg1Info.DiscQty = GetDisplayQty(safBroadcastParams.DiscQty, scripInfo);
                }
                 if (safBroadcastParams.ShouldSerializeTotalFillQty())
                {
                    orderBookItem.Leg1Info.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQty, scripInfo);
                }
                 orderBookItem.Leg1Info.UnfilledSize = orderBookItem.Leg1Info.Quantity - orderBookItem.Leg1Info.TotalFillQty;
                orderBookItem.Leg1Info.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                orderBookItem.Leg1Info.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                orderBookItem.Leg1Info.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                // With legVisible, the parent again mirrors leg 1's quantity, price, fills and
                // unfilled size after they are refreshed, so an SPD parent stays equal to its
                // first leg.
                if (legVisible)
                {
                    orderBookItem.Quantity = orderBookItem.Leg1Info.Quantity;
                    orderBookItem.Price = orderBookItem.Leg1Info.Price;
                    orderBookItem.TotalFillQty = orderBookItem.Leg1Info.TotalFillQty;
                    orderBookItem.UnfilledSize = orderBookItem.Leg1Info.UnfilledSize;
                }
                if (orderBookItem.Leg2Info.mwItem != null)
                {
                    scripInfo = orderBookItem.Leg2Info.mwItem.ScripInfo;
                }
                if (safBroadcastParams.ShouldSerializeTradingSymbolLeg2())
                {
                    orderBookItem.Leg2Info.TradingSymbol = safBroadcastParams.TradingSymbolLeg2;
                }
                if (safBroadcastParams.ShouldSerializePriceToFillLeg2())
                {
                    orderBookItem.Leg2Info.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg2, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeQtyToFillLeg2())
                {
                    orderBookItem.Leg2Info.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg2, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeDiscQtyLeg2())
                {
                    orderBookItem.Leg2Info.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg2, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg2())
                {
                    orderBookItem.Leg2Info.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg2, scripInfo);
                }
                // Each leg's UnfilledSize is recomputed from its current Quantity and
                // TotalFillQty, so a field absent from this message takes part with its earlier
                // value: a Quantity of 80 kept from before and a TotalFillQtyLeg2 of 50 now gives
                // 30.
                orderBookItem.Leg2Info.UnfilledSize = orderBookItem.Leg2Info.Quantity - orderBookItem.Leg2Info.TotalFillQty;
                orderBookItem.Leg2Info.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                orderBookItem.Leg2Info.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                orderBookItem.Leg2Info.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                if (legCount > 2)
                {
                    if (orderBookItem.Leg3Info.mwItem != null)
                    {
                        scripInfo = orderBookItem.Leg3Info.mwItem.ScripInfo;
                    }
                    if (safBroadcastParams.ShouldSerializeTradingSymbolLeg3())
                    {
                        orderBookItem.Leg3Info.TradingSymbol = safBroadcastParams.TradingSymbolLeg3;
                    }
                    if (safBroadcastParams.ShouldSerializePriceToFillLeg3())
                    {
                        orderBookItem.Leg3Info.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg3, scripInfo);
                    }
                    if (safBroadcastParams.ShouldSerializeQtyToFillLeg3())
                    {
                        orderBookItem.Leg3Info.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg3, scripInfo);
                    }
                    if (safBroadcastParams.ShouldSerializeDiscQtyLeg3())
                    {
                        orderBookItem.Leg3Info.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg3, scripInfo);
                    }
                    if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg3())
                    {
                        orderBookItem.Leg3Info.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg3, scripInfo);
                    }
                    orderBookItem.Leg3Info.UnfilledSize = orderBookItem.Leg3Info.Quantity - orderBookItem.Leg3Info.TotalFillQty;
                    orderBookItem.Leg3Info.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                    orderBookItem.Leg3Info.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                    orderBookItem.Leg3Info.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                    if (legCount > 3)
                    {
                        if (orderBookItem.Leg4Info.mwItem != null)
                        {
                            scripInfo = orderBookItem.Leg4Info.mwItem.ScripInfo;
                        }
                        if (safBroadcastParams.ShouldSerializeTradingSymbolLeg4())
                        {
                            orderBookItem.Leg4Info.TradingSymbol = safBroadcastParams.TradingSymbolLeg4;
                        }
                        if (safBroadcastParams.ShouldSerializePriceToFillLeg4())
                        {
                            orderBookItem.Leg4Info.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg4, scripInfo);
                        }
                        if (safBroadcastParams.ShouldSerializeQtyToFillLeg4())
                        {
                            orderBookItem.Leg4Info.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg4, scripInfo);
                        }
                        if (safBroadcastParams.ShouldSerializeDiscQtyLeg4())
                        {
                            orderBookItem.Leg4Info.DiscQty = GetDisplayQty(safBroadcastParams.DiscQtyLeg4, scripInfo);
                        }
                        if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg4())
                        {
                            orderBookItem.Leg4Info.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg4, scripInfo);
                        }
                        orderBookItem.Leg4Info.UnfilledSize = orderBookItem.Leg4Info.Quantity - orderBookItem.Leg4Info.TotalFillQty;
                        orderBookItem.Leg4Info.NorenTimeStamp = orderBookItem.NorenTimeStamp;
                        orderBookItem.Leg4Info.lNorenTimeStamp = orderBookItem.lNorenTimeStamp;
                        orderBookItem.Leg4Info.MLNorenTimeStamp = orderBookItem.NorenTimeStamp?.ToString();
                    }
                }
            }
            // Same change test as the flat refresh: the earlier OrderState is compared with the
            // one derived from the refreshed UIStatus, and IsRejected follows OrderText.
            var orderState = orderBookItem.OrderState;
            orderBookItem.OrderState = DataValidator.ValidateOrderState(orderBookItem.UIStatus);
            var result = orderState != orderBookItem.OrderState;
            orderBookItem.IsRejected = !string.IsNullOrWhiteSpace(orderBookItem.OrderText);
            return result;
        }

        /// <summary>
        /// Method for Converting FILLS object to FILL BOOK ITEM! 
        /// </summary>
        /// <param name="fillBookItem"></param>
        /// <param name="safBroadcastParams"></param>
        /// <param name="isSubscribed"></param>
        public static void Convert(FillBookItem fillBookItem, SafBroadcastParams safBroadcastParams, bool isSubscribed)
        {
            // scripInfo stays null until the fill's scrip is found below. Every quantity and price
            // conversion in this method uses it.
            ScripData scripInfo = null;
            FillBookItem.NormalizeFromVector(safBroadcastParams.NorenTimeStamp, safBroadcastParams.NorenNsecs);
            fillBookItem.OrderNumber = safBroadcastParams.NorenOrdNum.ToString();
            fillBookItem.Exchange = safBroadcastParams.ExchSeg;
            fillBookItem.PriceType = safBroadcastParams.PriceType;
            fillBookItem.Product = ExchProd_Data.ConvertProduct(safBroadcastParams.Product, MilaBex.NorenConstants.UFTDataForm.LongForm);
            // RejReason is copied only when present, while CurRejReason takes the message's value
            // on every call.
            if (safBroadcastParams.ShouldSerializeRejReason())
            {
                fillBookItem.RejReason = safBroadcastParams.RejReason;
            }
            fillBookItem.CurRejReason = safBroadcastParams.RejReason;
            fillBookItem.Account = safBroadcastParams.AcctId;
            if (!UFTConfig.ClientOnly)
            {
                fillBookItem.AccountName = NorenStores.entityStore.GetClientName(safBroadcastParams.AcctId);
            }
            fillBookItem.CustFirm = safBroadcastParams.CustFirm;
            fillBookItem.PCode = safBroadcastParams.ParticId;
            fillBookItem.User = safBroadcastParams.UserId;
            fillBookItem.OrdSrc = safBroadcastParams.OrdSrc;
            fillBookItem.TimeStamp = GetDateAndTimeFromLongV(safBroadcastParams.NorenTimeStamp, string.Empty);
            fillBookItem.lTimeStamp = fillBookItem.TimeStamp;
            // ReportType is described through the TradeStatus enum here, unlike the order
            // converters, which use OrderStatus.
            fillBookItem.ReportType = NorenConstants.GetDescription((TradeStatus)safBroadcastParams.ReportType);
            fillBookItem.RegionId = safBroadcastParams.Region;

            // BUST and MOD_BUST are kept only when isSubscribed is false and the message carries a
            // BustInd field; otherwise the fill is shown as TRADED. Trace: a BUST status with
            // isSubscribed true becomes TRADED, and the same status with isSubscribed false and
            // BustInd present stays BUST. Any other status is shown as received.
            NorenConstants.TradeStatus tstatus = (TradeStatus)safBroadcastParams.OrdStatus;
            if (tstatus == TradeStatus.BUST || tstatus == TradeStatus.MOD_BUST)
            {
                tstatus = (!isSubscribed && safBroadcastParams.ShouldSerializeBustInd()) ? tstatus : TradeStatus.TRADED;
            }

            fillBookItem.OrderStatus = NorenConstants.GetDescription(tstatus);
            if (safBroadcastParams.ShouldSerializeGuiStatus())
            {
                fillBookItem.UIStatus = NorenConstants.GetDescription((OrderStatus)safBroadcastParams.GuiStatus);
            }
            if (safBroadcastParams.ShouldSerializeSpreadToken())
            {
                fillBookItem.DSToken = safBroadcastParams.SpreadToken;
            }
            if (safBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                fillBookItem.ExchAcId = safBroadcastParams.ExchSegAcctId;
            }
            if (safBroadcastParams.ShouldSerializeFixRemarks())
            {
                fillBookItem.FixRemarks = safBroadcastParams.FixRemarks;
            }
            if (safBroadcastParams.ShouldSerializeAuNum())
            {
                fillBookItem.auctionNum = safBroadcastParams.AuNum.ToString();
            }
            // FillLeg picks the leg the fill belongs to. Leg 1 takes the base token and the
            // Scripupdate symbol. Legs 2 to 4 take their leg token when it is present and the
            // symbol of scripupdateLEG2 to LEG4 when that is not null. Without a FillLeg field the
            // base token is used with the Scripupdate symbol, or with the base TradingSymbol when
            // Scripupdate is null.
            if (safBroadcastParams.ShouldSerializeFillLeg())
            {
                if (safBroadcastParams.FillLeg == 1)
                {
                    fillBookItem.Token = safBroadcastParams.Token;
                    if (safBroadcastParams.Scripupdate != null)
                    {
                        fillBookItem.TradingSymbol = safBroadcastParams.Scripupdate.TradingSymbol;
                    }
                }
                else if (safBroadcastParams.FillLeg == 2)
                {
                    if (safBroadcastParams.scripupdateLEG2 != null)
                    {
                        fillBookItem.TradingSymbol = safBroadcastParams.scripupdateLEG2.TradingSymbol;
                    }
                    if (safBroadcastParams.ShouldSerializeTokenLeg2())
                    {
                        fillBookItem.Token = safBroadcastParams.TokenLeg2;
                    }
                }
                else if (safBroadcastParams.FillLeg == 3)
                {
                    if (safBroadcastParams.ShouldSerializeTokenLeg3())
                    {
                        fillBookItem.Token = safBroadcastParams.TokenLeg3;
                    }
                    if (safBroadcastParams.scripupdateLEG3 != null)
                    {
                        fillBookItem.TradingSymbol = safBroadcastParams.scripupdateLEG3.TradingSymbol;
                    }
                }
                else if (safBroadcastParams.FillLeg == 4)
                {
                    if (safBroadcastParams.ShouldSerializeTokenLeg4())
                    {
                        fillBookItem.Token = safBroadcastParams.TokenLeg4;
                    }
                    if (safBroadcastParams.scripupdateLEG4 != null)
                    {
                        fillBookItem.TradingSymbol = safBroadcastParams.scripupdateLEG4.TradingSymbol;
                    }
                }
                else
                {
                    // A FillLeg other than 1 to 4 uses the base token and the message's own
                    // TradingSymbol, not the Scripupdate symbol.
                    fillBookItem.Token = safBroadcastParams.Token;
                    fillBookItem.TradingSymbol = safBroadcastParams.TradingSymbol;
                }
            }
            else
            {
                fillBookItem.Token = safBroadcastParams.Token;
                if (safBroadcastParams.Scripupdate != null)
                {
                    fillBookItem.TradingSymbol = safBroadcastParams.Scripupdate.TradingSymbol;
                }
                else
                {
                    fillBookItem.TradingSymbol = safBroadcastParams.TradingSymbol;
                }
            }
            // The scrip is looked up by exchange, symbol and token only when the row has none. A
            // hit replaces the token with the scrip's and supplies precision; a miss leaves
            // scripInfo null for the conversions below.
            if (fillBookItem.ScripInfo == null)
            {
                fillBookItem.ScripInfo = ScripsStore.FindScrip(fillBookItem.Exchange, fillBookItem.TradingSymbol, fillBookItem.Token);
            }
            if (fillBookItem.ScripInfo != null)
            {
                scripInfo = fillBookItem.ScripInfo.ScripInfo;
                fillBookItem.PreciPoints = fillBookItem.ScripInfo.ScripInfo.PreciPoints;
                fillBookItem.Token = fillBookItem.ScripInfo.ScripInfo.Token;
            }
            // For legs 2 to 4 each leg field is copied only when present, so missing ones keep
            // earlier values. Any other FillLeg value, 1 included, uses the base fields and always
            // sets transaction type, quantity and price.
            if (safBroadcastParams.FillLeg == 2)
            {
                if (safBroadcastParams.ShouldSerializeTransTypeLeg2())
                {
                    fillBookItem.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg2, fillBookItem.Exchange);
                }
                if (safBroadcastParams.ShouldSerializeQtyToFillLeg2())
                {
                    fillBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg2, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializePriceToFillLeg2())
                {
                    fillBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg2, scripInfo);
                }
                 if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg2())
                {
                    fillBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg2, scripInfo);
                }
            }
            else if (safBroadcastParams.FillLeg == 3)
            {
                if (safBroadcastParams.ShouldSerializeTransTypeLeg3())
                {
                    fillBookItem.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg3, fillBookItem.Exchange);
                }
                if (safBroadcastParams.ShouldSerializeQtyToFillLeg3())
                {
                    fillBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg3, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializePriceToFillLeg3())
                {
                    fillBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg3, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg3())
                {
                    fillBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg3, scripInfo);
                }
            }
            else if (safBroadcastParams.FillLeg == 4)
            {
                if (safBroadcastParams.ShouldSerializeTransTypeLeg4())
                {
                    fillBookItem.TransactionType = GetUITransType(safBroadcastParams.TransTypeLeg4, fillBookItem.Exchange);
                }
                if (safBroadcastParams.ShouldSerializeQtyToFillLeg4())
                {
                    fillBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFillLeg4, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializePriceToFillLeg4())
                {
                    fillBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFillLeg4, scripInfo);
                }
                if (safBroadcastParams.ShouldSerializeTotalFillQtyLeg4())
                {
                    fillBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQtyLeg4, scripInfo);
                }
            }
            else
            {
                fillBookItem.TransactionType = GetUITransType(safBroadcastParams.TransType, fillBookItem.Exchange);
                fillBookItem.Quantity = GetDisplayQty(safBroadcastParams.QtyToFill, scripInfo);
                fillBookItem.Price = ConvertPaisaToRupees(safBroadcastParams.PriceToFill, scripInfo);
                if (safBroadcastParams.ShouldSerializeTotalFillQty())
                {
                    fillBookItem.TotalFillQty = GetDisplayQty(safBroadcastParams.TotalFillQty, scripInfo);
                }
            }
            if (safBroadcastParams.ShouldSerializeFillTime())
            {
                // FillTime is passed through GetUnixTime first and only then formatted like the
                // other timestamps. TradeTime and lTradeTime stay unset when the message has no
                // fill time.
                fillBookItem.TradeTime = GetDateAndTimeFromLongV(GetUnixTime(safBroadcastParams.FillTime), string.Empty);
                fillBookItem.lTradeTime = fillBookItem.TradeTime;
            }
            if (safBroadcastParams.ShouldSerializeFillId())
            {
                fillBookItem.FillId = safBroadcastParams.FillId;
            }
            if (safBroadcastParams.ShouldSerializeExchOrdNum())
            {
                fillBookItem.ExchOrderNumber = safBroadcastParams.ExchOrdNum;
            }
            if (safBroadcastParams.ShouldSerializeFillQty())
            {
                // The filled quantity is stored twice, scaled for display and as a lot count from
                // GetQtyinLots, both converted with the same scrip.
                fillBookItem.FillQty = GetDisplayQty(safBroadcastParams.FillQty, scripInfo);
                fillBookItem.QtyLots = GetQtyinLots(safBroadcastParams.FillQty, scripInfo);
            }
            if (safBroadcastParams.ShouldSerializeFillPrice())
            {
                fillBookItem.FillPrice = ConvertPaisaToRupees(safBroadcastParams.FillPrice, scripInfo);
            }
            // GTT fills store the basket ID as GTTOrdId, like the order converters, so BasketOrdId
            // stays unset for them and the basket label below cannot apply.
            if (safBroadcastParams.OrdSrc == "API_GTT")
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    fillBookItem.GTTOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            else
            {
                if (safBroadcastParams.ShouldSerializeBasketOrderId())
                {
                    fillBookItem.BasketOrdId = safBroadcastParams.BasketOrderId.ToString();
                }
            }
            if (safBroadcastParams.ShouldSerializeLineOrderId())
            {
                fillBookItem.LineOrdId = safBroadcastParams.LineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeSubLineOrderId())
            {
                fillBookItem.SubLineOrdId = safBroadcastParams.SubLineOrderId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeAlgoId())
            {
                fillBookItem.AlgoId = safBroadcastParams.AlgoId;
            }
            if (safBroadcastParams.ShouldSerializeAlgoCategory())
            {
                fillBookItem.AlgoCat = safBroadcastParams.AlgoCategory;
            }
            if (safBroadcastParams.ShouldSerializeAlgoName())
            {
                fillBookItem.AlgoName = safBroadcastParams.AlgoName;
            }
            if (safBroadcastParams.ShouldSerializeOrdRemarks())
            {
                fillBookItem.Remarks = safBroadcastParams.OrdRemarks;
            }
            if (safBroadcastParams.ShouldSerializeExchUserInfo())
            {
                fillBookItem.ExchUserInfo = safBroadcastParams.ExchUserInfo.ToString();
            }
            if (safBroadcastParams.ShouldSerializeStreamId())
            {
                fillBookItem.StreamId = safBroadcastParams.StreamId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeLocId())
            {
                fillBookItem.LocationId = safBroadcastParams.LocId.ToString();
            }
            if (safBroadcastParams.ShouldSerializeClOrdId())
            {
                fillBookItem.GuiID = safBroadcastParams.ClOrdId;
            }
            if (safBroadcastParams.ShouldSerializeOrgClOrdId())
            {
                fillBookItem.OrgGuiID = safBroadcastParams.OrgClOrdId;
            }
            // Giveup shows "T" when the give-up flag is set and empty text when it is present but
            // false; when it is absent the property is untouched.
            if (safBroadcastParams.ShouldSerializeGiveupInd())
            {
                fillBookItem.Giveup = safBroadcastParams.GiveupInd ? "T" : string.Empty;
            }
            // ModBustInd reads "BUST" only when BustInd is present and true. Otherwise it is
            // cleared, so a later message on the same row without the flag removes an earlier
            // mark.
            if (safBroadcastParams.ShouldSerializeBustInd() && safBroadcastParams.BustInd)
            {
                fillBookItem.ModBustInd = "BUST";
            }
            else
            {
                fillBookItem.ModBustInd = string.Empty;
            }
            // The row is labelled "Basket Order" when OrdSrc is API_Basket, or API_BASKET_LINE
            // with Remarks exactly "Mis-Trade", and BasketOrdId is non-empty. Remarks is tested
            // before the PId split below can rewrite it, so the raw remarks text decides the
            // label.
            if ((fillBookItem.OrdSrc == "API_Basket" || (fillBookItem.OrdSrc == "API_BASKET_LINE" && fillBookItem.Remarks == "Mis-Trade")) && !string.IsNullOrEmpty(fillBookItem.BasketOrdId))
            {
                fillBookItem.ManualOrders = "Basket Order";
            }
            else
            {
                fillBookItem.ManualOrders = string.Empty;
            }
            // Same PId rule as the flat order converter, writing the note part into Remarks: an
            // algo fill with a positive line ID inside a basket splits "P7|hedge", and one outside
            // a basket takes the line ID.
            if (safBroadcastParams.LineOrderId > 0 && DataValidator.IsAlgo(safBroadcastParams.OrgOrdSrc))
            {
                if (safBroadcastParams.BasketOrderId > 0)
                {
                    if (!string.IsNullOrEmpty(safBroadcastParams.OrdRemarks) && safBroadcastParams.OrdRemarks.Contains("|"))
                    {
                        string[] array = safBroadcastParams.OrdRemarks.Split('|');
                        if (array != null && array.Length > 1)
                        {
                            fillBookItem.PId = array[0];
                            fillBookItem.Remarks = array[1];
                        }
                    }
                }
                else if (safBroadcastParams.ShouldSerializeLineOrderId())
                {
                    fillBookItem.PId = safBroadcastParams.LineOrderId.ToString();
                }


            }
            // The finished row is handed to TradesStore.ProcessTradeFillsForMIS last, after every
            // field, PId and Remarks included, has been set.
            TradesStore.ProcessTradeFillsForMIS(fillBookItem);
        }

        /// <summary>
        /// Converts a FillBroadcastParams object to a FillBookItem object and updates the specified fillBookItem.
        /// </summary>
        /// <param name="fillBookItem">The FillBookItem object to be updated.</param>
        /// <param name="fillBroadcastParams">The FillBroadcastParams object to be converted.</param>
        public static void Convert(FillBookItem fillBookItem, FillBroadcastParams fillBroadcastParams)
        {
            // Either argument null returns quietly. Only reject reason, remarks, exchange account,
            // account, participant, user, status and the give-up and bust marks are refreshed;
            // token, prices and quantities keep their earlier values.
            if (fillBookItem == null)
            {
                return;
            }
            if (fillBroadcastParams == null)
            {
                return;
            }
            FillBookItem.NormalizeFromVector(fillBroadcastParams.NorenTimeStamp, fillBroadcastParams.NorenNsecs);
            if (fillBroadcastParams.ShouldSerializeRejReason())
            {
                fillBookItem.RejReason = fillBroadcastParams.RejReason;
            }
            if (fillBroadcastParams.ShouldSerializeOrdRemarks())
            {
                fillBookItem.Remarks = fillBroadcastParams.OrdRemarks;
            }
            if (fillBroadcastParams.ShouldSerializeExchSegAcctId())
            {
                fillBookItem.ExchAcId = fillBroadcastParams.ExchSegAcctId;
            }
            fillBookItem.CurRejReason = fillBroadcastParams.RejReason;
            // The account number and the client-name lookup follow the same branch, so AccountName
            // always belongs to the account stored, except that client-only mode skips the lookup.
            if (fillBroadcastParams.OrdStatus == ModifiedTradeStatus)
            {
                fillBookItem.Account = fillBroadcastParams.OrgAcctId;
                if (!UFTConfig.ClientOnly)
                {
                    fillBookItem.AccountName = NorenStores.entityStore.GetClientName(fillBroadcastParams.OrgAcctId);
                }

            }
            else
            {
                fillBookItem.Account = fillBroadcastParams.AcctId;
                if (!UFTConfig.ClientOnly)
                {
                    fillBookItem.AccountName = NorenStores.entityStore.GetClientName(fillBroadcastParams.AcctId);
                }
            }
            fillBookItem.PCode = fillBroadcastParams.ParticId;
            fillBookItem.User = fillBroadcastParams.UserId;
            // The status is cast to TradeStatus and shown as is. Unlike the SafBroadcastParams
            // fill converter, BUST and MOD_BUST are not turned into TRADED here.
            fillBookItem.OrderStatus = NorenConstants.GetDescription((TradeStatus)fillBroadcastParams.OrdStatus);
            if (fillBroadcastParams.ShouldSerializeGiveupInd())
            {
                fillBookItem.Giveup = fillBroadcastParams.GiveupInd ? "T" : string.Empty;
            }
            if (fillBroadcastParams.ShouldSerializeBustInd() && fillBroadcastParams.BustInd)
            {
                fillBookItem.ModBustInd = "BUST";
            }
            else
            {
                fillBookItem.ModBustInd = string.Empty;
            }
        }

        /// <summary>
        /// Converts an OrderBookItem object by forming entries for DE.
        /// </summary>
        /// <param name="order">The OrderBookItem object to convert.</param>
        public static void FormEntriesForDE(OrderBookItem order)
        {
            // A null order, or one with no basket ID, is ignored, so only basket orders are filed.
            if (order == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(order.BasketOrdId))
            {
                return;
            }
            // The condition skips an order only when it has an AlgoName but no OrdRemarks. An
            // order with no AlgoName, or with both values set, is filed.
            if (string.IsNullOrEmpty(order.AlgoName) || (!string.IsNullOrEmpty(order.AlgoName) && !string.IsNullOrEmpty(order.OrdRemarks)))
            {
                // The key joins basket and line IDs with '|': basket "1001" and line "2" give
                // "1001|2", and an empty or null LineOrdId gives "1001|". FormEntries builds its
                // key the same way, so both must stay in step.
                var combinedId = order.BasketOrdId + "|" + order.LineOrdId;
                {
                    // An existing collection for the key receives the order; otherwise a new one
                    // is created and stored. Nothing here checks whether the item is already
                    // present, so filing the same order twice adds it twice, and nothing in this
                    // class removes entries.
                    if (_keyValuePairs.TryGetValue(combinedId, out var collection))
                    {
                        collection.Add(order);
                    }
                    else
                    {
                        var builtCollection = new ObservableCollection<OrderBookItem>();
                        builtCollection.Add(order);

                        _keyValuePairs.Add(combinedId, builtCollection);
                    }
                }
            }
        }
        /// <summary>
        /// Looks up the same basket|line key and returns the stored collection instance itself, so
        /// changes the caller makes to it show in the map. It returns null when no order was filed
        /// under that key.
        /// </summary>
        public static ObservableCollection<OrderBookItem> FormEntries(string basketnid, string lineid)
        {
            var combinedId = basketnid + "|" + lineid;

            if (_keyValuePairs.ContainsKey(combinedId))
            {
                return _keyValuePairs[combinedId];
            }
            return null;
        }
        public static void Convert(RiskViewItems RiskViewItems, RedGetParamInput redGetParamInput)
        {
            // FormEntityTypeName returns an array: element 0 is read as the entity type and
            // element 1 as the entity, so login entities need at least two elements.
            RiskViewItems.EntityInfo = UFT_Convertor.FormEntityTypeName(redGetParamInput.EntityId);
            RiskViewItems.EntityType = RiskViewItems.EntityInfo[0];
            // Only LOGIN entities are converted. For any other type the method returns after
            // setting EntityInfo and EntityType, leaving every amount as it was.
            if (RiskViewItems.EntityType!= "LOGIN")
            {
                return;
            }
            
            RiskViewItems.Entity = RiskViewItems.EntityInfo[1];
            // With client info, name, broker, region and family are filled first. A login without
            // client info is converted only in master admin mode; otherwise the method returns
            // with Entity set but no amounts.
            var accInfo=NorenStores.entityStore.GetClientInfo(RiskViewItems.EntityInfo[1]);
            if (accInfo!=null)
            {
                RiskViewItems.AccountName = accInfo.AcName;
                RiskViewItems.BrokerId = accInfo.BrokerId;
                RiskViewItems.RegionId= accInfo.RegionId;
                RiskViewItems.Family = accInfo.AcFamily;
            }
            else if (!NorenStores.obavvaStore.bMasterAdminMode)
            {
                return;
            }
            // ConvertLimitType derives the level text from the message; an empty result keeps the
            // previous Level.
            string remarks = RiskViewItems.ConvertLimitType(redGetParamInput);
            if (!string.IsNullOrEmpty(remarks))
            {
                RiskViewItems.Level = remarks;
            }
            if (redGetParamInput.ShouldSerializeMtomCurrentPerc())
            {
                // Math.Round with two digits uses the default midpoint-to-even rounding of .NET,
                // while MarginCurrentPerc below goes through GetInPreci instead.
                RiskViewItems.MtomCurrentPerc = Math.Round(redGetParamInput.MtomCurrentPerc, 2);
            }
            if (redGetParamInput.ShouldSerializeNorenTimeStamp())
            {
                // The Unix timestamp is turned into UTC, shifted into INDIAN_ZONE and stored as
                // text in the current culture's default date format.
                RiskViewItems.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(redGetParamInput.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

            }
            if (redGetParamInput.ShouldSerializeRemarksAmt())
            {
                // Every money field is converted with dConvertPaisaToRupees and written only when
                // present, so an absent field keeps its value from an earlier message.
                RiskViewItems.RemarksAmt = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.RemarksAmt);
            }
            if (redGetParamInput.ShouldSerializeProfileName())
            {
                RiskViewItems.ProfileName = redGetParamInput.ProfileName;
            }
            if (redGetParamInput.ShouldSerializeCash())
            {
                RiskViewItems.Cash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Cash);
            }
            if (redGetParamInput.ShouldSerializeMarginCurrentPerc())
            {
                RiskViewItems.MarginCurrentPerc = UFT_Convertor.GetInPreci(redGetParamInput.MarginCurrentPerc, 2);
            }
            if (redGetParamInput.ShouldSerializePayin())
            {
                RiskViewItems.Payin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Payin);
            }
            if (redGetParamInput.ShouldSerializePayout())
            {
                RiskViewItems.Payout = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Payout);
            }
            if (redGetParamInput.ShouldSerializeDaylongCash())
            {
                RiskViewItems.DaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.DaylongCash);
            }
            if (redGetParamInput.ShouldSerializeUnclearedCash())
            {
                RiskViewItems.UnclearedCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.UnclearedCash);
            }

            if (redGetParamInput.ShouldSerializeBrokerCollateral())
            {
                RiskViewItems.BrokerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.BrokerCollateral);
            }
            if (redGetParamInput.ShouldSerializeAuxDaylongCash())
            {
                RiskViewItems.AuxDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxDaylongCash);
            }
            if (redGetParamInput.ShouldSerializeAuxBrokerCollateral())
            {
                RiskViewItems.AuxBrokerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxBrokerCollateral);
            }
            if (redGetParamInput.ShouldSerializeAuxUnclearedCash())
            {
                RiskViewItems.AuxUnclearedCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxUnclearedCash);
            }
            if (redGetParamInput.ShouldSerializeCacDaylongCash())
            {
                RiskViewItems.CacDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.CacDaylongCash);
            }
            if (redGetParamInput.ShouldSerializeMtfDaylongCash())
            {
                RiskViewItems.MtfDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.MtfDaylongCash);
            }
            if (redGetParamInput.ShouldSerializeEqtCollateral())
            {
                RiskViewItems.EqtCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.EqtCollateral);
            }
            if (redGetParamInput.ShouldSerializeDerCollateral())
            {
                RiskViewItems.DerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.DerCollateral);
            }
            if (redGetParamInput.ShouldSerializeComCollateral())
            {
                RiskViewItems.ComCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.ComCollateral);
            }
            if (redGetParamInput.ShouldSerializeFxCollateral())
            {
                RiskViewItems.FxCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.FxCollateral);
            }

            // Margin fields, available margin and the collateral breakdown are computed only when
            // the message carries a Margins block; without one they keep their earlier values.
            if (redGetParamInput.Margins != null)
            {
                if (redGetParamInput.Margins.ShouldSerializeMarginUsed())
                {
                    RiskViewItems.MarginUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MarginUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeCacSellCredit())
                {
                    RiskViewItems.CacSellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CacSellCredit);
                }

                if (redGetParamInput.Margins.ShouldSerializeCacBuyUsed())
                {
                    RiskViewItems.CacBuyUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CacBuyUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeRealized())
                {
                    RiskViewItems.Realized = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Realized);
                }
                if (redGetParamInput.Margins.ShouldSerializeUnrealized())
                {
                    RiskViewItems.Unrealized = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Unrealized);
                }
                if (redGetParamInput.Margins.ShouldSerializeCollateral())
                {
                    RiskViewItems.Collateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Collateral);
                }
                if (redGetParamInput.Margins.ShouldSerializeGrossCollateral())
                {
                    RiskViewItems.GrossCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossCollateral);
                }
                if (redGetParamInput.Margins.ShouldSerializeSpan())
                {
                    RiskViewItems.Span = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Span);
                }
                if (redGetParamInput.Margins.ShouldSerializeVarElm())
                {
                    RiskViewItems.VarElm = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.VarElm);
                }
                if (redGetParamInput.Margins.ShouldSerializeExposure())
                {
                    RiskViewItems.Exposure = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Exposure);
                }
                if (redGetParamInput.Margins.ShouldSerializeGrossExposure())
                {
                    RiskViewItems.GrossExposure = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossExposure);
                }
                if (redGetParamInput.Margins.ShouldSerializeGrossExposureDer())
                {
                    RiskViewItems.GrossExposureDer = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossExposureDer);
                }
                if (redGetParamInput.Margins.ShouldSerializeMarginProtection())
                {
                    RiskViewItems.MarginProtection = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MarginProtection);
                }
                if (redGetParamInput.Margins.ShouldSerializeScripBasket())
                {
                    RiskViewItems.ScripBasket = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.ScripBasket);
                }
                if (redGetParamInput.Margins.ShouldSerializeAdditionalScripBasket())
                {
                    RiskViewItems.AdditionalScripBasket = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.AdditionalScripBasket);
                }
                if (redGetParamInput.Margins.ShouldSerializeBrokerage())
                {
                    RiskViewItems.Brokerage = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Brokerage);
                }
                if (redGetParamInput.Margins.ShouldSerializeAdditionalMargin())
                {
                    RiskViewItems.AdditionalMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.AdditionalMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeTenderMargin())
                {
                    RiskViewItems.TenderMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.TenderMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeDeliveryMargin())
                {
                    RiskViewItems.DeliveryMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.DeliveryMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeSpanComMargin())
                {
                    RiskViewItems.SpanComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.SpanComMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializePremiumComMargin())
                {
                    RiskViewItems.PremiumComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.PremiumComMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializePeakMargin())
                {
                    RiskViewItems.PeakMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.PeakMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeExpiryMargin())
                {
                    RiskViewItems.ExpiryMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.ExpiryMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializePremium())
                {
                    RiskViewItems.Premium = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Premium);
                }
                // Available margin is Cash, Payin, Payout, DaylongCash, UnclearedCash,
                // BrokerCollateral, AuxBrokerCollateral, Collateral, AuxDaylongCash and
                // AuxUnclearedCash, minus MarginUsed, rounded to two places. Trace: Cash 1000,
                // Payin 200, Collateral 500 and MarginUsed 300, others 0, give 1400. It reads the
                // item's properties, so fields absent from this message contribute earlier values,
                // and Collateral and MarginUsed must be set first.
                double availMargin = RiskViewItems.Cash + RiskViewItems.Payin + RiskViewItems.Payout + RiskViewItems.DaylongCash + RiskViewItems.UnclearedCash + RiskViewItems.BrokerCollateral + RiskViewItems.AuxBrokerCollateral + RiskViewItems.Collateral + RiskViewItems.AuxDaylongCash + RiskViewItems.AuxUnclearedCash - RiskViewItems.MarginUsed;
                RiskViewItems.AvailableMargin = UFT_Convertor.GetInPreci(availMargin, 2);
                if (redGetParamInput.Margins.ShouldSerializeMrEqtUsed())
                {
                    RiskViewItems.MrEqtUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrEqtUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrDerUsed())
                {
                    RiskViewItems.MrDerUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrDerUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrFxUsed())
                {
                    RiskViewItems.MrFxUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrFxUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrComUsed())
                {
                    RiskViewItems.MrComUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrComUsed);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrSellCredit())
                {
                    RiskViewItems.MrSellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrSellCredit);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrT1SellCredit())
                {
                    RiskViewItems.MrT1SellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrT1SellCredit);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrEqtAlloc())
                {
                    RiskViewItems.MrEqtAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrEqtAlloc);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrDerAlloc())
                {
                    RiskViewItems.MrDerAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrDerAlloc);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrFxAlloc())
                {
                    RiskViewItems.MrFxAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrFxAlloc);
                }
                if (redGetParamInput.Margins.ShouldSerializeUnrealizedEqMargin())
                {
                    RiskViewItems.UnrealizedEqMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedEqMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeRealizedEqMargin())
                {
                    RiskViewItems.RealizedEqMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedEqMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeMrComAlloc())
                {
                    RiskViewItems.MrComAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrComAlloc);
                }
                if (redGetParamInput.Margins.ShouldSerializeCashCollateral())
                {
                    RiskViewItems.CashCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CashCollateral);
                }
                // CollateralTotal and Collateral both come from Margins.Collateral.
                if (redGetParamInput.Margins.ShouldSerializeCollateral())
                {
                    RiskViewItems.CollateralTotal = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Collateral);
                }
                if (redGetParamInput.Margins.ShouldSerializeMfCollateral())
                {
                    RiskViewItems.MfCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MfCollateral);
                }
                if (redGetParamInput.Margins.ShouldSerializeMfCashCollateral())
                {
                    RiskViewItems.MfCashCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MfCashCollateral);
                }
                if (redGetParamInput.Margins.ShouldSerializeFutMtom())
                {
                    RiskViewItems.FutMtom = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.FutMtom);
                }
                if (redGetParamInput.Margins.ShouldSerializeNov())
                {
                    RiskViewItems.Nov = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Nov);
                }
                if (redGetParamInput.Margins.ShouldSerializeRealizedDerMargin())
                {
                    RiskViewItems.RealizedDerMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedDerMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeRealizedComMargin())
                {
                    RiskViewItems.RealizedComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedComMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeUnrealizedDerMargin())
                {
                    RiskViewItems.UnrealizedDerMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedDerMargin);
                }
                if (redGetParamInput.Margins.ShouldSerializeUnrealizedComMargin())
                {
                    RiskViewItems.UnrealizedComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedComMargin);
                }
                // The collateral breakdown is derived from the values now on the item. Trace:
                // Collateral 1000, MfCollateral 300, MfCashCollateral 100 and CashCollateral 250
                // give EQT_MFCollateral 200, LiquidCollateral 150 and EQTCollateral 1000 - 300 -
                // 150 = 550. LiquidCollateral must be computed before EQTCollateral, which
                // subtracts it.
                RiskViewItems.EQT_MFCollateral = RiskViewItems.MfCollateral - RiskViewItems.MfCashCollateral;
                RiskViewItems.LiquidCollateral = RiskViewItems.CashCollateral - RiskViewItems.MfCashCollateral;
                RiskViewItems.EQTCollateral = RiskViewItems.Collateral - RiskViewItems.MfCollateral - RiskViewItems.LiquidCollateral;
            }
        }
        public static void Convert1(RiskViewItems RiskViewItems, RedGetParamInput redGetParamInput)
        {
            // Unlike the other risk converter, this overload converts every entity type and does
            // not stop for a missing account or outside master admin mode. Element 1 of EntityInfo
            // must still exist.
            RiskViewItems.EntityInfo = UFT_Convertor.FormEntityTypeName(redGetParamInput.EntityId);
            RiskViewItems.EntityType = RiskViewItems.EntityInfo[0];
            RiskViewItems.Entity = RiskViewItems.EntityInfo[1];
            // The account's name comes from the accounts the user holds, as in the partial converter;
            // the row of an account the user does not hold keeps none.
            var accInfo = NorenStores.entityStore.GetClientInfo(RiskViewItems.Entity);
            if (accInfo != null)
            {
                RiskViewItems.AccountName = accInfo.AcName;
                RiskViewItems.BrokerId = accInfo.BrokerId;
                RiskViewItems.RegionId = accInfo.RegionId;
                RiskViewItems.Family = accInfo.AcFamily;
            }
            string remarks = RiskViewItems.ConvertLimitType(redGetParamInput);
            if (!string.IsNullOrEmpty(remarks))
            {
                RiskViewItems.Level = remarks;
            }
            // Most fields here are assigned whether or not the message carries them, so each
            // absent field overwrites the row with the value the message returns for it. Only the
            // collateral parts, FutMtom and Nov further down are presence-checked.
            RiskViewItems.RemarksAmt = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.RemarksAmt);
            RiskViewItems.MtomCurrentPerc = Math.Round(redGetParamInput.MtomCurrentPerc, 2);
            RiskViewItems.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(redGetParamInput.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

        RiskViewItems.ProfileName = redGetParamInput.ProfileName;
            RiskViewItems.Cash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Cash);
            // MarginCurrentPerc is rounded with Math.Round here, not with GetInPreci as in the
            // other risk converter.
            RiskViewItems.MarginCurrentPerc = Math.Round(redGetParamInput.MarginCurrentPerc, 2);
             RiskViewItems.Payin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Payin);
            RiskViewItems.Payout = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Payout);
            RiskViewItems.DaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.DaylongCash);
            RiskViewItems.UnclearedCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.UnclearedCash);
            RiskViewItems.BrokerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.BrokerCollateral);
            RiskViewItems.AuxDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxDaylongCash);
            RiskViewItems.AuxBrokerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxBrokerCollateral);
            RiskViewItems.AuxUnclearedCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.AuxUnclearedCash);
            RiskViewItems.CacDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.CacDaylongCash);
            RiskViewItems.MtfDaylongCash = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.MtfDaylongCash);
            RiskViewItems.EqtCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.EqtCollateral);
            RiskViewItems.DerCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.DerCollateral);
            RiskViewItems.ComCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.ComCollateral);
            RiskViewItems.FxCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.FxCollateral);

            if (redGetParamInput.Margins != null)
            {
                {

                    RiskViewItems.MarginUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MarginUsed);
                    RiskViewItems.CacSellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CacSellCredit);
                    RiskViewItems.CacBuyUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CacBuyUsed);
                    RiskViewItems.Realized = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Realized);
                    RiskViewItems.Unrealized = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Unrealized);
                    RiskViewItems.Collateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Collateral);
                    RiskViewItems.GrossCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossCollateral);
                    RiskViewItems.Span = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Span);
                    RiskViewItems.VarElm = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.VarElm);
                    RiskViewItems.Exposure = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Exposure);
                    RiskViewItems.GrossExposure = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossExposure);
                    RiskViewItems.GrossExposureDer = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.GrossExposureDer);
                    RiskViewItems.MarginProtection = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MarginProtection);
                    RiskViewItems.ScripBasket = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.ScripBasket);
                    RiskViewItems.AdditionalScripBasket = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.AdditionalScripBasket);
                    RiskViewItems.Brokerage = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Brokerage);
                    RiskViewItems.AdditionalMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.AdditionalMargin);
                    RiskViewItems.TenderMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.TenderMargin);
                    RiskViewItems.DeliveryMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.DeliveryMargin);
                    RiskViewItems.SpanComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.SpanComMargin);
                    RiskViewItems.PremiumComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.PremiumComMargin);
                    RiskViewItems.PeakMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.PeakMargin);
                    RiskViewItems.ExpiryMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.ExpiryMargin);
                    RiskViewItems.Premium = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Premium);
                    // Same ten addends and MarginUsed as in the other risk converter, listed in a
                    // different order. Every input was just assigned from this message, so the
                    // total reflects this message alone.
                    double availMargin = RiskViewItems.Cash + RiskViewItems.Payin + RiskViewItems.Payout + RiskViewItems.DaylongCash + RiskViewItems.UnclearedCash + RiskViewItems.BrokerCollateral + RiskViewItems.AuxBrokerCollateral + RiskViewItems.Collateral + RiskViewItems.AuxUnclearedCash + RiskViewItems.AuxDaylongCash - RiskViewItems.MarginUsed;
                    RiskViewItems.AvailableMargin = UFT_Convertor.GetInPreci(availMargin, 2);
                    RiskViewItems.MrEqtUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrEqtUsed);
                    RiskViewItems.MrDerUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrDerUsed);
                    RiskViewItems.MrFxUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrFxUsed);
                    RiskViewItems.MrComUsed = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrComUsed);
                    RiskViewItems.MrSellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrSellCredit);
                    RiskViewItems.MrT1SellCredit = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrT1SellCredit);

                    RiskViewItems.MrEqtAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrEqtAlloc);
                    RiskViewItems.MrDerAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrDerAlloc);
                    RiskViewItems.MrFxAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrFxAlloc);
                    RiskViewItems.UnrealizedEqMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedEqMargin);
                    RiskViewItems.RealizedEqMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedEqMargin);
                    RiskViewItems.MrComAlloc = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MrComAlloc);
                    // CashCollateral, MfCollateral and MfCashCollateral are presence-checked, so
                    // the breakdown at the end can combine this message's Collateral with
                    // collateral parts kept from an earlier message.
                    if (redGetParamInput.Margins.ShouldSerializeCashCollateral())
                    {
                        RiskViewItems.CashCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.CashCollateral);
                    }
                    if (redGetParamInput.Margins.ShouldSerializeCollateral())
                    {
                        RiskViewItems.CollateralTotal = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Collateral);
                    }
                    if (redGetParamInput.Margins.ShouldSerializeMfCollateral())
                    {
                        RiskViewItems.MfCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MfCollateral);
                    }
                    if (redGetParamInput.Margins.ShouldSerializeMfCashCollateral())
                    {
                        RiskViewItems.MfCashCollateral = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.MfCashCollateral);
                    }
                    if (redGetParamInput.Margins.ShouldSerializeFutMtom())
                    {
                        RiskViewItems.FutMtom = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.FutMtom);
                    }
                    if (redGetParamInput.Margins.ShouldSerializeNov())
                    {
                        RiskViewItems.Nov = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.Nov);
                    }

                    RiskViewItems.RealizedComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedComMargin);
                    RiskViewItems.RealizedDerMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.RealizedDerMargin);
                    RiskViewItems.UnrealizedDerMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedDerMargin);
                    RiskViewItems.UnrealizedComMargin = PriceConvertor.dConvertPaisaToRupees(redGetParamInput.Margins.UnrealizedComMargin);
                    // Same derivation as in the other risk converter: Collateral 1000,
                    // MfCollateral 300, MfCashCollateral 100 and CashCollateral 250 give 200, 150
                    // and 550.
                    RiskViewItems.EQT_MFCollateral = RiskViewItems.MfCollateral - RiskViewItems.MfCashCollateral;
                    RiskViewItems.LiquidCollateral = RiskViewItems.CashCollateral - RiskViewItems.MfCashCollateral;
                    RiskViewItems.EQTCollateral = RiskViewItems.Collateral - RiskViewItems.MfCollateral - RiskViewItems.LiquidCollateral;
                }
            }
        }

        /// <summary>
        /// The number of legs an order of the price type has: a spread (SPD) two, the three- and
        /// four-leg price types three and four, any other order one.
        /// </summary>
        private static int GetLegCount(string priceType)
        {
            // String equality makes these checks exact and case-sensitive. Any other value, null
            // included, counts as one leg, and the multi-leg converters then build or refresh no
            // leg rows.
            if (priceType == Price_Type.SPD) return 2;
            if (priceType == UFTConstants.ThreeLeg) return 3;
            if (priceType == UFTConstants.FourLeg) return 4;
            return 1;
        }
    }
}
