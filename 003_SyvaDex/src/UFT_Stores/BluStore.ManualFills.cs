/*
 * Turns operator-entered manual fill values into basket or basket-line fill requests and sends
 * them through BluOrdBroker. The list-based ManualFill overloads parse the quantity and price text
 * and choose one or two exchange legs. They run ValidatePriceFilledByMaxLP and the DataValidator
 * checks, convert the units, then pass a BasketOrderParams to the matching params-based overload.
 * That overload sets the identity, side, price type and time fields, calls the broker and then
 * calls SetQtyPriceForNextOrder. ValidateLoginID gates both paths, and the remaining members map
 * codes to display text, query logged-in users and accounts, build CSV fragments and expose the
 * fill collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Concurrent;

using OmsProtos;
using SyreVex;
using MilaBex;
using NorenBluApi;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {


        #region Public Methods

        #region Private Order fill methods

        /// <summary>
        /// Reads the fill from stringList: index 1 is the quantity and index 2 the price, with
        /// optional indexes 3 and 4 for a second quantity and price. Index 0 is not read here, and
        /// a list with fewer than three entries throws when it is indexed. Nothing happens for a
        /// null item or one that fails ValidateLoginID. An "NSX" item can send two fills, one on
        /// "NSE" and one on "BSE". Any other segment sends one fill on the item's own segment,
        /// using only indexes 1 and 2.
        /// </summary>
        public void ManualFill(BluBookItem? basketItem, List<string> stringList)
        {

            BasketOrderParams basketOrderParams;

            // Zero stands for "not given" in both pairs, and the NSX branch skips a leg whose
            // quantity or price is still zero.
            long quantityFilled = 0; double priceFilled = 0;
            long marketQtyFilled = 0; double marketPriceFilled = 0;

            if (basketItem != null && ValidateLoginID(basketItem))
            {
                quantityFilled = UFT_Convertor.GetLongValue(stringList[1]);
                priceFilled = UFT_Convertor.GetDoubleValue(stringList[2]);

                // The count guards make the second pair optional. With exactly four entries only
                // the second quantity is read and the second price stays 0, so the BSE leg below
                // is skipped.
                if (stringList.Count > 3)
                {
                    marketQtyFilled = UFT_Convertor.GetLongValue(stringList[3]);
                }

                if (stringList.Count > 4)
                {
                    marketPriceFilled = UFT_Convertor.GetDoubleValue(stringList[4]);
                }

                // One params object serves every leg. The BSE leg overwrites the exchange, symbol,
                // quantity and price fields that the NSE leg set on this same instance.
                basketOrderParams = new BasketOrderParams();

                if (basketItem.ExchSeg == "NSX")
                {

                    // Each leg that runs replaces this unique-key symbol, so it survives only when
                    // neither leg runs, and then nothing is sent. Segment taken from the item is
                    // kept for both legs.
                    basketOrderParams.TradingSymbol = basketItem.ScripInfo.ScripInfo.UniqueKey;
                    basketOrderParams.Segment = basketItem.Segment;

                    // First leg: the primary quantity and price fill on "NSE" with the scrip's
                    // trading symbol. A failed check returns from the whole method, so the BSE leg
                    // is skipped as well.
                    if (quantityFilled != 0 && priceFilled != 0)
                    {
                        basketOrderParams.ExchSeg = "NSE";
                        basketOrderParams.TradingSymbol = basketItem.ScripInfo.Trading_Symbol;

                        if (!ValidatePriceFilledByMaxLP(priceFilled, basketItem)) { return; }

                        if (!DataValidator.IsValidQty(quantityFilled.ToString()))
                        {
                            UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + " is invalid.");
                            return;
                        }

                        // This leg checks the quantity with ValidateActualQtyToFill, while the BSE
                        // leg and the non-NSX path use CheckLotSize.
                        if (!DataValidator.ValidateActualQtyToFill(quantityFilled.ToString(), basketItem.ScripInfo.ScripInfo))
                        {
                            UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + ", Valid quantity is " + quantityFilled.ToString() + ", and multiple of " + basketItem.ScripInfo.LotSize);
                            return;
                        }

                        if (!DataValidator.IsValidPrice(priceFilled.ToString(), basketItem.ScripInfo.ScripInfo))
                        {
                            UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                            return;
                        }


                        // Quantity and price are put into exchange form by
                        // UFT_Convertor.GetActualQty and PriceConvertor.ConvertRupeesToPaisa, both
                        // of which use the scrip info.
                        basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(quantityFilled, basketItem.ScripInfo.ScripInfo);
                        basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(priceFilled, basketItem.ScripInfo.ScripInfo);

                        // Precision is the number of characters after the first '.' in the price
                        // text, and FillAvgPrice is the price scaled by 10 to that power, so
                        // "101.25" gives precision 2 and 10125. With no '.', IndexOf returns -1
                        // and the whole text is counted: "100" gives precision 3 and 100000, which
                        // still reads back as 100.
                        int priceFilledPrecesion = priceFilled.ToString().Substring(priceFilled.ToString().IndexOf(".") + 1).Length;
                        basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(priceFilled * Math.Pow(10, priceFilledPrecesion));
                        basketOrderParams.FillAvgPricePrecision = priceFilledPrecesion;

                        // This leg is sent at once, before the BSE leg is prepared.
                        ManualFill(basketOrderParams, basketItem);
                    }

                    // Second leg: the market quantity and price fill on "BSE" with the item's
                    // TradSym. It runs whether or not the NSE leg ran, provided that leg did not
                    // fail a check, so a BSE-only fill needs zeros at indexes 1 and 2.
                    if (marketQtyFilled != 0 && marketPriceFilled != 0)
                    {
                        if (!ValidatePriceFilledByMaxLP(marketPriceFilled, basketItem)) { return; }

                        basketOrderParams.ExchSeg = "BSE";
                        basketOrderParams.TradingSymbol = basketItem.TradSym;

                        if (!DataValidator.IsValidQty(marketQtyFilled.ToString()))
                        {
                            UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + " is invalid.");
                            return;
                        }

                        if (!DataValidator.CheckLotSize(marketQtyFilled.ToString(), basketItem.ScripInfo.ScripInfo, string.Empty, false))
                        {
                            UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + ", Valid quantity is " + marketQtyFilled.ToString() + ", and multiple of " + basketItem.ScripInfo.LotSize);
                            return;
                        }

                        if (!DataValidator.IsValidPrice(marketPriceFilled.ToString(), basketItem.ScripInfo.ScripInfo))
                        {
                            UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                            return;
                        }

                        basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(marketQtyFilled, basketItem.ScripInfo.ScripInfo);
                        basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(marketPriceFilled, basketItem.ScripInfo.ScripInfo);

                        int fillAvgPricePricMarket = marketPriceFilled.ToString().Substring(marketPriceFilled.ToString().IndexOf(".") + 1).Length;
                        basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(marketPriceFilled * Math.Pow(10, fillAvgPricePricMarket));
                        basketOrderParams.FillAvgPricePrecision = fillAvgPricePricMarket;

                        ManualFill(basketOrderParams, basketItem);
                    }

                    // The NSX path ends here, so the single-fill path below never handles NSX
                    // items.
                    return;
                }


                // Non-NSX path: one fill from indexes 1 and 2 on the item's own exchange segment,
                // with the price bound checked before the quantity. A zero quantity or price is
                // not skipped here; it is left to the validators.
                if (!ValidatePriceFilledByMaxLP(priceFilled, basketItem)) { return; }

                basketOrderParams.TradingSymbol = basketItem.TradSym;
                // Segment comes from the nested scrip info here, not from the item's Segment as on
                // the NSX path. The ?. leaves it null when the inner scrip info is null.
                basketOrderParams.Segment = basketItem.ScripInfo.ScripInfo?.Segment;

                if (!DataValidator.IsValidQty(quantityFilled.ToString()))
                {
                    UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + " is invalid.");
                    return;
                }

                if (!DataValidator.CheckLotSize(quantityFilled.ToString(), basketItem.ScripInfo.ScripInfo, string.Empty, false))
                {
                    UFT_Helper.ShowLogMessage("Basket: " + basketItem.BasketOrdId + ", Valid quantity is " + quantityFilled.ToString() + ", and multiple of " + basketItem.ScripInfo.LotSize);
                    return;
                }

                if (!DataValidator.IsValidPrice(priceFilled.ToString(), basketItem.ScripInfo.ScripInfo))
                {
                    UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                    return;
                }

                basketOrderParams.ExchSeg = basketItem.ExchSeg;
                basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(quantityFilled, basketItem.ScripInfo.ScripInfo);
                basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(priceFilled, basketItem.ScripInfo.ScripInfo);

                // Same precision rule as the NSE leg, so "99.5" gives precision 1 and FillAvgPrice
                // 995.
                int priceFilledPrecesion1 = priceFilled.ToString().Substring(priceFilled.ToString().IndexOf(".") + 1).Length;
                basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(priceFilled * Math.Pow(10, priceFilledPrecesion1));
                basketOrderParams.FillAvgPricePrecision = priceFilledPrecesion1;

                ManualFill(basketOrderParams, basketItem);
            }

        }

        /// <summary>
        /// Same flow as the basket overload, applied to a basket line, with messages naming both
        /// the basket ID and the line ID. The quantity checks are reversed relative to that
        /// overload: here the NSE leg uses CheckLotSize and the non-NSX path uses
        /// ValidateActualQtyToFill.
        /// </summary>
        public void ManualFill(LineBookItem? basketLineItem, List<string> stringList)
        {
            BasketOrderParams basketOrderParams;

            long quantityFilled = 0; double priceFilled = 0;
            long marketQtyFilled = 0; double marketPriceFilled = 0;

            if (basketLineItem != null && ValidateLoginID(basketLineItem))
            {
                quantityFilled = UFT_Convertor.GetLongValue(stringList[1]);
                priceFilled = UFT_Convertor.GetDoubleValue(stringList[2]);

                if (stringList.Count > 3)
                {
                    marketQtyFilled = UFT_Convertor.GetLongValue(stringList[3]);
                }

                if (stringList.Count > 4)
                {
                    marketPriceFilled = UFT_Convertor.GetDoubleValue(stringList[4]);
                }

                basketOrderParams = new BasketOrderParams();

                if (basketLineItem.ExchSeg == "NSX")
                {

                    basketOrderParams.TradingSymbol = basketLineItem.ScripInfo.ScripInfo.UniqueKey;
                    basketOrderParams.Segment = basketLineItem.Segment;

                    // The NSE leg runs only when both the primary quantity and price are non-zero,
                    // and a failed check ends the method before the BSE leg.
                    if (quantityFilled != 0 && priceFilled != 0)
                    {
                        basketOrderParams.ExchSeg = "NSE";
                        basketOrderParams.TradingSymbol = basketLineItem.ScripInfo.Trading_Symbol;

                        if (!ValidatePriceFilledByMaxLP(priceFilled, basketLineItem)) { return; }

                        if (!DataValidator.IsValidQty(quantityFilled.ToString()))
                        {
                            UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+basketLineItem.LineOrdId + " is invalid.");
                            return;
                        }

                        if (!DataValidator.CheckLotSize(quantityFilled.ToString(), basketLineItem.ScripInfo.ScripInfo, string.Empty, false))
                        {
                            UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+ basketLineItem.LineOrdId + ", Valid quantity is " + quantityFilled.ToString() + ", and multiple of " + basketLineItem.ScripInfo.LotSize);
                            return;
                        }

                        if (!DataValidator.IsValidPrice(priceFilled.ToString(), basketLineItem.ScripInfo.ScripInfo))
                        {
                            UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                            return;
                        }


                        basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(quantityFilled, basketLineItem.ScripInfo.ScripInfo);
                        basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(priceFilled, basketLineItem.ScripInfo.ScripInfo);

                        int priceFilledPrecesion = priceFilled.ToString().Substring(priceFilled.ToString().IndexOf(".") + 1).Length;
                        basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(priceFilled * Math.Pow(10, priceFilledPrecesion));
                        basketOrderParams.FillAvgPricePrecision = priceFilledPrecesion;

                        ManualFill(basketOrderParams, basketLineItem);
                    }

                    // The BSE leg reuses the same params instance, overwriting the NSE leg's
                    // exchange, symbol, quantity and price.
                    if (marketQtyFilled != 0 && marketPriceFilled != 0)
                    {
                        if (!ValidatePriceFilledByMaxLP(marketPriceFilled, basketLineItem)) { return; }

                        basketOrderParams.ExchSeg = "BSE";
                        basketOrderParams.TradingSymbol = basketLineItem.TradSym;

                        if (!DataValidator.IsValidQty(marketQtyFilled.ToString()))
                        {
                            UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+basketLineItem.LineOrdId + " is invalid.");
                            return;
                        }

                        if (!DataValidator.CheckLotSize(marketQtyFilled.ToString(), basketLineItem.ScripInfo.ScripInfo, string.Empty, false))
                        {
                            UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+ basketLineItem.LineOrdId + ", Valid quantity is " + marketQtyFilled.ToString() + ", and multiple of " + basketLineItem.ScripInfo.LotSize);
                            return;
                        }

                        if (!DataValidator.IsValidPrice(marketPriceFilled.ToString(), basketLineItem.ScripInfo.ScripInfo))
                        {
                            UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                            return;
                        }

                        basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(marketQtyFilled, basketLineItem.ScripInfo.ScripInfo);
                        basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(marketPriceFilled, basketLineItem.ScripInfo.ScripInfo);

                        // Same precision rule as above, so "250.75" gives precision 2 and
                        // FillAvgPrice 25075.
                        int fillAvgPricePricMarket = marketPriceFilled.ToString().Substring(marketPriceFilled.ToString().IndexOf(".") + 1).Length;
                        basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(marketPriceFilled * Math.Pow(10, fillAvgPricePricMarket));
                        basketOrderParams.FillAvgPricePrecision = fillAvgPricePricMarket;

                        ManualFill(basketOrderParams, basketLineItem);
                    }

                    return;
                }


                // Single-fill path for non-NSX line items, using only indexes 1 and 2; any market
                // values that were parsed are ignored.
                if (!ValidatePriceFilledByMaxLP(priceFilled, basketLineItem)) { return; }

                basketOrderParams.TradingSymbol = basketLineItem.TradSym;
                basketOrderParams.Segment = basketLineItem.ScripInfo.ScripInfo?.Segment;

                if (!DataValidator.IsValidQty(quantityFilled.ToString()))
                {
                    UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+basketLineItem.LineOrdId + " is invalid.");
                    return;
                }

                if (!DataValidator.ValidateActualQtyToFill(quantityFilled.ToString(), basketLineItem.ScripInfo.ScripInfo))
                {
                    UFT_Helper.ShowLogMessage("Basket order: " + basketLineItem.BasketOrdId + " line: "+ basketLineItem.LineOrdId + ", Valid quantity is " + quantityFilled.ToString() + ", and multiple of " + basketLineItem.ScripInfo.LotSize);
                    return;
                }

                if (!DataValidator.IsValidPrice(priceFilled.ToString(), basketLineItem.ScripInfo.ScripInfo))
                {
                    UFT_Helper.ShowLogMessage(null, "Invalid Price...!");
                    return;
                }

                basketOrderParams.ExchSeg = basketLineItem.ExchSeg;
                basketOrderParams.QtyToFill = UFT_Convertor.GetActualQty(quantityFilled, basketLineItem.ScripInfo.ScripInfo);
                basketOrderParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(priceFilled, basketLineItem.ScripInfo.ScripInfo);

                int priceFilledPrecesion1 = priceFilled.ToString().Substring(priceFilled.ToString().IndexOf(".") + 1).Length;
                basketOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(priceFilled * Math.Pow(10, priceFilledPrecesion1));
                basketOrderParams.FillAvgPricePrecision = priceFilledPrecesion1;

                ManualFill(basketOrderParams, basketLineItem);
            }

        }
        /// <summary>
        /// Completes a basket fill request from the book item and submits it. The item's side,
        /// identity fields and client order IDs are copied, and the current time is split into Unix
        /// seconds plus a nanosecond part.
        /// </summary>
        public void ManualFill(BasketOrderParams basketOrderParams, BluBookItem bluOrd)
        {
            long timeStamp = 0;
            long remark = 0;


            timeStamp = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            remark = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            // NorenTimeStamp takes whole Unix seconds. NorenNsecs takes the sub-second part in
            // nanoseconds, found by reading Unix milliseconds and cutting off as many leading
            // digits as the seconds value has. With a 10-digit seconds value and a 13-digit
            // millisecond value ending in "045", the rest parses to 45 and becomes 45,000,000.
            remark = (Int64.Parse(remark.ToString().Substring(timeStamp.ToString().Length))) * 1000000;


            #region TransType sell or buy corresponds to market data
            // Any side other than "BUY", including empty or unexpected text, is sent as sell "S".
            basketOrderParams.TransType = bluOrd.TransType == "BUY" ? "B" : "S";
            #endregion

            #region PriceType corresponds to market data
            // Market versus limit is chosen from the scrip's OptionType, not from the book item's
            // PriceType. Any other value, or a null anywhere in the chain, gives "LMT".
            if (bluOrd?.ScripInfo?.ScripInfo?.OptionType == "MKT")
            {
                basketOrderParams.PriceType = "MKT";
            }
            else
            {
                basketOrderParams.PriceType = "LMT";
            }
            #endregion



            basketOrderParams.OrdSrc = "I/R";
            // UInt64.Parse throws when the basket ID text is null or is not an unsigned 64-bit
            // number, so nothing is sent for such an item.
            basketOrderParams.BasketOrderId = UInt64.Parse(bluOrd.BasketOrdId);
            basketOrderParams.BasketInitiatorUserId = bluOrd.BktInitiatorUserId;
            basketOrderParams.AcctId = bluOrd.AccId;
            basketOrderParams.UserId = bluOrd.UserId;
            basketOrderParams.BasketOwnerUserId = bluOrd.BktOwnUserId.ToString();
            basketOrderParams.OrdRemarks = bluOrd.OrdRemarks;
            basketOrderParams.ClOrdId = bluOrd.ClOrdId;
            basketOrderParams.OrgClOrdId = bluOrd.OrgClOrdId;

            basketOrderParams.NorenTimeStamp = (ulong)timeStamp;
            basketOrderParams.NorenNsecs = (ulong)remark;

            // The create/modify accept handler is passed as the response callback.
            // SetQtyPriceForNextOrder is called next in this method and is not triggered by that
            // callback.
            BluOrdBroker.BluManualFillBasket(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateModifyBlueLog_Action_Accepted), basketOrderParams);

            NorenStores.bluStore.SetQtyPriceForNextOrder("BsktOrdID: " + bluOrd.BasketOrdId, true, false);
        }

        /// <summary>
        /// Line version of the submit step. It adds the line owner, the line order ID and execution
        /// mode "R+I", leaves out the order remarks and client order IDs, and passes the
        /// create-line accept handler as the callback.
        /// </summary>
        public void ManualFill(BasketOrderParams basketOrderParams, LineBookItem bluOrd)
        {
            long timeStamp = 0;
            long remark = 0;


            timeStamp = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            remark = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            remark = (Int64.Parse(remark.ToString().Substring(timeStamp.ToString().Length))) * 1000000;


            #region TransType sell or buy corresponds to market data
            basketOrderParams.TransType = bluOrd.TransType == "BUY" ? "B" : "S";
            #endregion

            #region PriceType corresponds to market data
            if (bluOrd?.ScripInfo?.ScripInfo?.OptionType == "MKT")
            {
                basketOrderParams.PriceType = "MKT";
            }
            else
            {
                basketOrderParams.PriceType = "LMT";
            }
            #endregion



            basketOrderParams.OrdSrc = "I/R";
            basketOrderParams.BasketOrderId = UInt64.Parse(bluOrd.BasketOrdId);
            basketOrderParams.BasketInitiatorUserId = bluOrd.BktInitiatorUserId;
            basketOrderParams.AcctId = bluOrd.AccId;
            basketOrderParams.UserId = bluOrd.UserId;
            basketOrderParams.BasketOwnerUserId = bluOrd.BktOwnUserId.ToString();
            basketOrderParams.LineOwnerUserId = bluOrd.LineOwnUserId.ToString();
            // The line ID follows the same parse rule as the basket ID: text that is not numeric
            // throws before anything is sent.
            basketOrderParams.LineOrderId = UInt64.Parse(bluOrd.LineOrdId);
            basketOrderParams.ExecutionMode = "R+I";

            basketOrderParams.NorenTimeStamp = (ulong)timeStamp;
            basketOrderParams.NorenNsecs = (ulong)remark;

            BluOrdBroker.BluManualFillBasketLine(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateLine_Action_Accepted), basketOrderParams);

            // The label names both IDs, and the first flag is false here, where the basket
            // overload passes true.
            NorenStores.bluStore.SetQtyPriceForNextOrder("BsktOrdID: " + bluOrd.BasketOrdId + ", LineOrdID: " + bluOrd.LineOrdId , false, false);
        }

        /// <summary>
        /// Bounds a fill price by the item's PriceTofill only for price types other than "LMT",
        /// "SL-LMT" and "STOPLOSS"; for those three it returns true. A BUY fails when the fill is
        /// above PriceTofill and a SELL fails when it is below, while an equal price passes. For
        /// example, a BUY with PriceTofill 100 rejects 100.5 and accepts 100. TransType values
        /// other than "BUY" and "SELL" pass.
        /// </summary>
        public bool ValidatePriceFilledByMaxLP(double priceFilled, BluBookItem basketItem)
        {
            // BUY
            if (basketItem.PriceType != "LMT" && basketItem.PriceType != "SL-LMT" && basketItem.PriceType != "STOPLOSS")
            {
                if (basketItem.TransType == "BUY")
                {
                    if (priceFilled > basketItem.PriceTofill)
                    {
                        // The message shows the bound, PriceTofill, rather than the rejected fill
                        // price.
                        UFT_Helper.ShowMsgInFeedStatus("Order Placing Price " + basketItem.PriceTofill.ToString() + " exceeded Max Price for BsktID: " + basketItem.BasketOrdId, "Order placing.", 0);
                        return false;
                    }
                }
            }

            // SELL
            if (basketItem.PriceType != "LMT" && basketItem.PriceType != "SL-LMT" && basketItem.PriceType != "STOPLOSS")
            {
                if (basketItem.TransType == "SELL")
                {
                    if (priceFilled < basketItem.PriceTofill)
                    {
                        UFT_Helper.ShowMsgInFeedStatus("Order Placing Price " + basketItem.PriceTofill.ToString() + " exceeded Min Price for BsktID: " + basketItem.BasketOrdId, "Order placing.", 0);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule for a line item, with messages that add the line ID.
        /// </summary>
        public bool ValidatePriceFilledByMaxLP(double priceFilled, LineBookItem basketItem)
        {
            // BUY
            if (basketItem.PriceType != "LMT" && basketItem.PriceType != "SL-LMT" && basketItem.PriceType != "STOPLOSS")
            {
                if (basketItem.TransType == "BUY")
                {
                    if (priceFilled > basketItem.PriceTofill)
                    {
                        UFT_Helper.ShowMsgInFeedStatus("Order Placing Price " + basketItem.PriceTofill.ToString() + " exceeded Max Price for BsktID: " + basketItem.BasketOrdId + ", LineID: " + basketItem.LineOrdId, "Order placing.", 0);
                        return false;
                    }
                }
            }

            // SELL
            if (basketItem.PriceType != "LMT" && basketItem.PriceType != "SL-LMT" && basketItem.PriceType != "STOPLOSS")
            {
                if (basketItem.TransType == "SELL")
                {
                    if (priceFilled < basketItem.PriceTofill)
                    {
                        UFT_Helper.ShowMsgInFeedStatus("Order Placing Price " + basketItem.PriceTofill.ToString() + " exceeded Min Price for BsktID: " + basketItem.BasketOrdId + ", LineID: " + basketItem.LineOrdId, "Order placing.", 0);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// check whether bookitem Account code is valid for Login.  If valid, return true
        /// </summary>
        /// <param name="bookItem"></param>
        /// <returns></returns>
        public bool ValidateLoginID(BluBookItem? bookItem)
        {
            // The owner comparison below dereferences bookItem, so it is reached only after
            // ValidateBookItem accepts the item.
            if (!DataValidator.ValidateBookItem(bookItem, false)) { return false; }

            // The check passes only when the basket owner is the logged-in user; a matching
            // initiator alone still fails. The inner test only picks the message: an initiator
            // mismatch names the initiator ID, and otherwise the owner ID is named.
            if (bookItem.BktOwnUserId != NorenStores.userData.LoggedInUser)
            {
                if (bookItem.BktInitiatorUserId != NorenStores.userData.LoggedInUser)
                {
                    UFT_Helper.ShowLogMessage("Logged in BktInitatorUser ID is not correct. ID is: " + bookItem.BktInitiatorUserId, "Order placing.", NorenConstants.LogMsgType.Error);
                    return false;
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Logged in BktOwner UserID is not correct. BktOwnerID is: " + bookItem.BktOwnUserId, "Order placing.", NorenConstants.LogMsgType.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// check whether bookitem is valid.  If valid, return true
        /// </summary>
        /// <param name="bookItem"></param>
        /// <returns></returns>
        public bool ValidateLoginID(LineBookItem? bookItem)
        {
            // The whole check is delegated to ValidateLineBookItem with true as its flag. Lines
            // get no owner or initiator comparison against the logged-in user.
            if (!DataValidator.ValidateLineBookItem(bookItem, true)) { return false; }

            return true;
        }

        /// <summary>
        /// Maps a menu index to a status string: 0 gives "Complete", 1 gives "rejected" and 2 gives
        /// "reject". Any other index, negatives included, gives null, so callers must handle a null
        /// result.
        /// </summary>
        public string TransactionStatusMenu(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0: return "Complete";
                case 1: return "rejected";
                case 2: return "reject";
                default: return null;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "CANCELED" gives "Cancelled" and "rejected" gives
        /// "Rejected". Anything else, including null and empty, gives an empty string.
        /// </summary>
        public string TransactionStatusComboBox(string tranStatus)
        {
            if (!String.IsNullOrEmpty(tranStatus))
            {
                switch (tranStatus)
                {
                    case "CANCELED":
                        {
                            return "Cancelled";
                        }
                    case "rejected":
                        {
                            return "Rejected";
                        }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds a "Market" label. "MKT:NSE" gives "Market (NSE)" because every "MKT:" occurrence
        /// is removed. Otherwise the GetExchLoginType result is shown in parentheses, unless it is
        /// "Stock" or empty, which give plain "Market".
        /// </summary>
        public string TransactionSegment(string segmentType)
        {
            if (!string.IsNullOrEmpty(segmentType) && segmentType.StartsWith("MKT:"))
            {
                segmentType = segmentType.Replace("MKT:", string.Empty);
                return "Market (" + segmentType + ")";
            }

            // Null or empty input also reaches this call and is passed on unchanged.
            string exchangeSeg = ExchangePref.GetExchLoginType(segmentType);

            if (exchangeSeg != "Stock" && exchangeSeg != string.Empty)
            {
                return "Market (" + exchangeSeg + ")";
            }

            return "Market";
        }
        #endregion


        public List<string>? GetLoggedInUserIDs()
        {
            // ToList builds a new list, so changes to the returned list do not affect the login
            // list itself.
            return NorenStores.userData.get_LoginUserList().ToList();
        }

        public bool InCollectionOfLoggedInUserIDs(string userID)
        {
            // Null or empty IDs are rejected before the lookup; otherwise membership is decided by
            // the login list's Contains.
            if (string.IsNullOrEmpty(userID)) { return false; }

            return NorenStores.userData.get_LoginUserList().Contains(userID);
        }

        public bool InCollectionOfLoggedInAcctIDsForUserID(string acctID, string withUserID)
        {
            if (string.IsNullOrEmpty(withUserID) || string.IsNullOrEmpty(acctID)) { return false; }

            // The cache lookup may return null, and the "== true" turns both a null result and a
            // missing account into false.
            var acctIDs = NorenStores.entityStore.CheckAndGetCacheCollectionOfLoggedInAcctsByUserID(withUserID);

            return acctIDs?.Contains(acctID) == true;
        }

        public void UpdateFillCells(string basketOrdID)
        {
            this.UpdateOrderFillStatus(basketOrdID);
        }

        /// <summary>
        /// Every field, the first included, is preceded by a comma, so the text starts with "," and
        /// has no trailing comma. The price field carries UFTConstants.STRING_PRICE before its
        /// value, and a null book gives an empty string.
        /// </summary>
        public string Get_Csv(BluBookItem? book)
        {
            StringBuilder text = new StringBuilder();

            if (book == null) { return string.Empty; }

            text.Append("," + book.ExchSeg);
            text.Append("," + book.TradSym);
            text.Append("," + book.TransType);
            text.Append("," + book.AccId);
            text.Append("," + book.Qtytofill.ToString());
            text.Append("," + UFTConstants.STRING_PRICE + book.PriceTofill.ToString());

            return text.ToString();
        }

        /// <summary>
        /// Same layout for a line item: six comma-led fields, or an empty string for null.
        /// </summary>
        public string Get_Csv(LineBookItem? book)
        {
            StringBuilder text = new StringBuilder();

            if (book == null) { return string.Empty; }

            text.Append("," + book.ExchSeg);
            text.Append("," + book.TradSym);
            text.Append("," + book.TransType);
            text.Append("," + book.AccId);
            text.Append("," + book.Qtytofill.ToString());
            text.Append("," + UFTConstants.STRING_PRICE + book.PriceTofill.ToString());

            return text.ToString();
        }
        #endregion



        /// <summary>
        /// Returns the collection instance stored in _AggFillsInfoItemLinebyOrderId, so a caller
        /// that changes it changes the store's own collection.
        /// </summary>
        public ObservableCollection<AggFillsInfoItem> CollectionOfFwdFillItems
        {
            get { return _AggFillsInfoItemLinebyOrderId; }
        }
        
        /// <summary>
        /// Replaces the reference rather than copying the items. Holders of the previous instance
        /// keep it, and no change notification is raised here.
        /// </summary>
        public void SetCollectionOfFwdFillItems(ObservableCollection<AggFillsInfoItem> value)
        {
            this._AggFillsInfoItemLinebyOrderId = value;
        }

        /// <summary>
        /// Returns the dictionary stored in _AggFillsInfoItemLinebyUniqueId, so edits by callers go
        /// straight into the store's state.
        /// </summary>
        public Dictionary<string, AggFillsInfoItem> PositionsInSymbol
        {
            get { return _AggFillsInfoItemLinebyUniqueId; }
        }
        /// <summary>
        /// Swaps in the given dictionary by reference, with no copying of entries.
        /// </summary>
        public void SetPositionsInSymbol(Dictionary<string, AggFillsInfoItem> value)
        {
            this._AggFillsInfoItemLinebyUniqueId = value;
        }
    }
}
