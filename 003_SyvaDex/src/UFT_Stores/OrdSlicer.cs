/*
 * Cuts an order's quantity into several orders when it is above the scrip's freeze quantity or
 * above the quantity the user's order value limit allows, and splits orders into a chosen number
 * or size of pieces. The CheckSlicing overloads bring each order shape (place-order params, basket
 * item, algo order) to actual units and rupee prices, then report whether slicing is needed,
 * whether the freeze quantity caused it, and the value-limit quantity. SliceQty builds the
 * numbered piece list that PlaceSlicedOrder places after confirmation and that SliceBasketItem and
 * SliceBasket turn into basket rows. PlaceSplitOrders builds order lists through SplitByQty and
 * AddOrder, can pair each piece with a counter order, and hands the lists to SendOrders.
 * SliceLimit and IsSliceLimitSet are shared static state written by LoadSliceLimit and read by
 * SliceQty, so the piece cap applies only after a matching config entry has been loaded.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Microsoft.Web.WebView2.Wpf;

namespace SyvaDex.UFT_Stores
{
  internal static partial class OrdSlicer
  {
    /// <summary>
    /// Largest number of pieces one order may be cut into; SliceQty enforces it only once
    /// IsSliceLimitSet is true, so the default of 10 does not cap anything on its own.
    /// </summary>
    public static int SliceLimit = 10;
    public static bool IsSliceLimitSet = false;

    /// <summary>
    /// Takes the slice limit from a config entry whose name matches the description of the user's
    /// privilege; a null config, any other entry or empty data leaves both fields unchanged.
    /// </summary>
    internal static void LoadSliceLimit(OmsProtos.ConfigData config)
    {
      if (config == null)
        return;
      if (config.Name != NorenConstants.GetDescription((Enum) NorenStores.userData.UserPrivilege))
        return;
      if (string.IsNullOrEmpty(config.Data))
        return;
      OrdSlicer.SliceLimit = UFT_Convertor.GetIntValue(config.Data);
      // A parsed value of zero or less puts the limit back to 10 and leaves IsSliceLimitSet as it
      // was; only a positive value turns the cap on.
      if (OrdSlicer.SliceLimit <= 0)
      {
        OrdSlicer.SliceLimit = 10;
      }
      else
      {
        OrdSlicer.IsSliceLimitSet = true;
        UFT_Helper.ShowLogMessage($"{n.cor(-184058464)}{(object) OrdSlicer.SliceLimit}");
      }
    }

    /// <summary>
    /// Gives each piece a RefNo built from its 1-based position and the total count, so the second
    /// of three pieces carries 2 and 3; SliceQty calls it only after the slice-limit check has kept
    /// the list.
    /// </summary>
    private static void SetSliceRemarks(List<SliceInfo> slices, long sliceCount)
    {
      if (slices == null)
        return;
      for (int index = 0; index < slices.Count; ++index)
      {
        SliceInfo sliceInfo = slices[index];
        sliceInfo.RefNo = $"{n.cor(-184504522)}{(object) (index + 1)}{n.cor(-184505147)}{sliceCount.ToString(n.cor(-184303009))}";
      }
    }

    /// <summary>
    /// Generate List of Orders for the passed Parameter Place Order
    /// </summary>
    public static List<SliceInfo> GetSlices(MarketWatchItem mwItem, ref OmsProtos.PlaceOrderParams order)
    {
      // Null inputs give an empty list rather than null, so callers such as PlaceSplitOrders can
      // loop over the result directly.
      if (mwItem == null || order == null)
        return new List<SliceInfo>();
      // Prices are held in paisa on the order and are turned into rupees here because the
      // value-limit check in SliceQty works in rupees.
      double price = GeneralConvertor.ConvertPaisaToRupees(order.PriceToFill, mwItem.ScripInfo);
      double triggerPrice = GeneralConvertor.ConvertPaisaToRupees(order.TriggerPrice, mwItem.ScripInfo);
      bool isBuy = order.TransType == n.cor(-184309645);
      List<SliceInfo> ordList;
      // QtyToFill is passed unchanged, so it must already be in actual units; GetSlices does not
      // write back into the order despite the ref.
      OrdSlicer.SliceQty(order.QtyToFill, price, triggerPrice, order.PriceType, order.MktProtection, isBuy, mwItem, out ordList);
      return ordList;
    }

    public static (bool, bool, long) CheckSlicing(
      long qty,
      double price,
      double triggerPrice,
      string priceType,
      double mktProtection,
      bool isBuy,
      MarketWatchItem mwItem)
    {
      // Returns (needs slicing, freeze quantity caused it, value-limit quantity). For example qty
      // 1000 with freeze 1800 and a value limit of 600 units gives (true, false, 600); qty 5000
      // with freeze 1800, lot 50 and a limit of 2000 gives (true, true, 0) because the 1800 freeze
      // pieces already fit under the limit.
      bool exceedsFreezeQty = OrdSlicer.ExceedsFreezeQty(qty, priceType, mktProtection, mwItem);
      long lastSlice = OrdSlicer.GetLastSliceQty(exceedsFreezeQty, qty, price, triggerPrice, priceType, mktProtection, isBuy, mwItem);
      return (exceedsFreezeQty || lastSlice > 0L, exceedsFreezeQty, lastSlice);
    }

    /// <summary>
    /// Places the pieces by reusing the caller's order object, overwriting QtyToFill and OrdRemarks
    /// for each piece, so after a true result the caller's order holds the last piece's quantity
    /// and remarks; false means null input, a cancelled prompt or no pieces.
    /// </summary>
    public static bool PlaceSlicedOrder(
      ref OmsProtos.PlaceOrderParams order,
      MarketWatchItem mwItem,
      bool exceedsFreezeQty,
      long qtyLimit,
      bool skipConfirmation)
    {
      if (order == null || mwItem == null)
        return false;
      bool confirmed;
      // The non-short-circuit | evaluates SkipOrderConfirmation even when skipConfirmation is
      // already true; either one skips the prompt.
      if (UFT_Helper.SkipOrderConfirmation() | skipConfirmation)
      {
        confirmed = true;
      }
      else
      {
        // The role check result is handed to the message box as its action-confirmation flag.
        bool actionConfirmation = UFT_Helper.IsRoleEnabled(n.cor(-184535556));
        string message = string.Empty;
        if (exceedsFreezeQty)
          message = message + n.cor(-184058624) + mwItem.FreezQty.ToString(n.cor(-184303009)) + n.cor(-184064272);
        // A positive qtyLimit means the value limit cuts the order; the message shows the
        // configured value limit, picked with the same precedence as GetValueLimitQty (the
        // user-wide value first, then the exchange entry).
        if (qtyLimit > 0L)
        {
          long limit = 0;
          if (NorenStores.userData.LimitRaisingValue > 0L)
            limit = NorenStores.userData.LimitRaisingValue;
          else if (NorenStores.userData.LimitRaising.ContainsKey(mwItem.Exchange))
            limit = NorenStores.userData.LimitRaising[mwItem.Exchange];
          message = message + n.cor(-184058575) + limit.ToString(n.cor(-184303009)) + n.cor(-184064272);
        }
        message += n.cor(-184057111);
        // Only a result of 1 from the message box counts as confirmation; any other button
        // cancels.
        confirmed = UFT_Helper.ShowMessageBox((Window) null, n.cor(-184321279), message, NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, actionConfirmation, string.Empty) == 1;
      }
      if (!confirmed)
        return false;
      // A separator is appended only to non-empty remarks, so an order with no remarks gets the
      // piece RefNo alone.
      string remarks = order.OrdRemarks;
      if (!string.IsNullOrEmpty(remarks))
        remarks += n.cor(-184317131);
      double price = GeneralConvertor.ConvertPaisaToRupees(order.PriceToFill, mwItem.ScripInfo);
      double triggerPrice = GeneralConvertor.ConvertPaisaToRupees(order.TriggerPrice, mwItem.ScripInfo);
      bool isBuy = order.TransType == n.cor(-184309645);
      // The full quantity is saved here because the loop below overwrites order.QtyToFill; the log
      // line needs the original.
      long qtyToFill = order.QtyToFill;
      List<SliceInfo> ordList;
      OrdSlicer.SliceQty(order.QtyToFill, price, triggerPrice, order.PriceType, order.MktProtection, isBuy, mwItem, out ordList);
      // An empty piece list, as when the count is above an active slice limit, places nothing and
      // returns false even though the user confirmed.
      if (ordList.Count == 0)
        return false;
      foreach (SliceInfo sliceInfo in ordList)
      {
        order.QtyToFill = sliceInfo.QuantityLimit;
        order.OrdRemarks = string.Format(remarks + sliceInfo.RefNo, Array.Empty<object>());
        // Each piece goes out as its own new order, in list order, with the same order object
        // carrying that piece's quantity.
        NorenStores.norenBroker.PlaceNewOrder(order, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
      }
      UFT_Helper.ShowLogMessage($"{n.cor(-184057191)}{qtyToFill}{n.cor(-184057169)}{(object) ordList.Count}{n.cor(-184057167)}");
      return true;
    }

    public static (bool, bool, long) CheckSlicing(
      ref OmsProtos.PlaceOrderParams order,
      MarketWatchItem mwItem)
    {
      // Null inputs report no slicing, so callers can treat (false, false, 0) as "place as is".
      if (order == null || mwItem == null)
        return (false, false, 0L);
      double price = GeneralConvertor.ConvertPaisaToRupees(order.PriceToFill, mwItem.ScripInfo);
      double triggerPrice = GeneralConvertor.ConvertPaisaToRupees(order.TriggerPrice, mwItem.ScripInfo);
      bool isBuy = order.TransType == n.cor(-184309645);
      // QtyToFill is taken as actual units here, unlike the basket overload which converts from
      // display units first.
      return OrdSlicer.CheckSlicing(order.QtyToFill, price, triggerPrice, order.PriceType, order.MktProtection, isBuy, mwItem);
    }

    private static (bool, bool, long) CheckSlicing(BasketItemData item)
    {
      // A null item or scrip reports no slicing; SliceBasket relies on this before it calls
      // SliceBasketItem.
      if (item == null || item.mwScripInfo == null)
        return (false, false, 0L);
      // Basket quantities are held in display units and are turned into actual units, while basket
      // prices are already rupees and go through unchanged.
      long actualQty = UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);
      double priceToFill = item.PriceToFill;
      double triggerPrice = item.TriggerPrice;
      bool isBuy = item.TransType == n.cor(-184318925);
      return OrdSlicer.CheckSlicing(actualQty, priceToFill, triggerPrice, item.PriceType, item.MktProtPerc, isBuy, item.mwScripInfo);
    }

    /// <summary>
    /// Expects item and its mwScripInfo to be non-null; SliceBasket calls it only after
    /// CheckSlicing has returned true, which needs both.
    /// </summary>
    public static List<BasketItemData> SliceBasketItem(BasketItemData item)
    {
      List<BasketItemData> basketItemDataList = new List<BasketItemData>();
      MarketWatchItem mwScripInfo = item.mwScripInfo;
      long actualQty = UFT_Convertor.GetActualQty(item.QtyToFill, mwScripInfo.ScripInfo);
      bool isBuy = item.TransType == n.cor(-184318925);
      List<SliceInfo> ordList;
      OrdSlicer.SliceQty(actualQty, item.PriceToFill, item.TriggerPrice, item.PriceType, item.MktProtPerc, isBuy, mwScripInfo, out ordList);
      foreach (SliceInfo sliceInfo in ordList)
      {
        // Each piece becomes a copy of the original row built with the copy constructor, differing
        // only in quantity and lot count.
        BasketItemData basketItemData = new BasketItemData(item);
        // Piece quantities come back from SliceQty in actual units and are converted to display
        // units and to lots for the basket row.
        basketItemData.QtyToFill = UFT_Convertor.GetDisplayQty(sliceInfo.QuantityLimit, mwScripInfo.ScripInfo);
        basketItemData.QtyLots = UFT_Convertor.GetQtyinLots(sliceInfo.QuantityLimit, mwScripInfo.ScripInfo);
        basketItemDataList.Add(basketItemData);
      }
      UFT_Helper.ShowLogMessage($"{n.cor(-184057265)}{item.QtyToFill}{n.cor(-184057260)}{(ordList.Count).ToString()}");
      return basketItemDataList;
    }

    /// <summary>
    /// Slicer Function works for Basket. Based on Quantity and Limit calculates the No of Orders required.
    /// Based on that adjust the order list
    /// </summary>
    public static bool SliceBasket(ref ObservableCollectionCore<BasketItemData> items)
    {
      // Returns false only for a null collection; a cancelled prompt still returns true with the
      // basket untouched.
      if (items == null)
        return false;
      List<BasketItemData> basketItemDataList = new List<BasketItemData>();
      bool confirmed = false;
      string message = n.cor(-184057224);
      // Builds a new list in the basket's order, with each sliced item replaced in place by its
      // pieces and other items copied through as they are.
      foreach (BasketItemData basketItemData in (Collection<BasketItemData>) items)
      {
        if (OrdSlicer.CheckSlicing(basketItemData).Item1)
        {
          // The prompt is shown once, at the first item that needs slicing; cancelling returns
          // before items is changed, and later items reuse the first answer.
          if (!confirmed && UFT_Helper.ShowMessageBox((Window) null, n.cor(-184321279), message, NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, false, string.Empty) != 1)
            return true;
          confirmed = true;
          List<BasketItemData> collection = OrdSlicer.SliceBasketItem(basketItemData);
          basketItemDataList.AddRange((IEnumerable<BasketItemData>) collection);
        }
        else
          basketItemDataList.Add(basketItemData);
      }
      // The collection is rebuilt only when the row count changed; Clear then Add keeps the same
      // collection instance, so bindings to it stay attached.
      if (basketItemDataList.Count > 0 && basketItemDataList.Count != items.Count)
      {
        items.Clear();
        foreach (BasketItemData basketItemData in basketItemDataList)
          items.Add(basketItemData);
      }
      return true;
    }

    /// <summary>
    /// Checks whether a basket item needs slicing and asks the user to confirm it.
    /// </summary>
    public static (bool, bool) ConfirmBasketItemSlicing(BasketItemData item)
    {
      // Returns (needs slicing, user confirmed); the second value only matters when the first is
      // true.
      if (item == null || item.mwScripInfo == null)
        return (false, false);
      MarketWatchItem mwScripInfo = item.mwScripInfo;
      (bool, bool, long) tuple = OrdSlicer.CheckSlicing(item);
      // No slicing needed means no prompt and (false, false).
      if (!tuple.Item1)
        return (false, false);
      bool actionConfirmation = UFT_Helper.IsRoleEnabled(n.cor(-184535556));
      string message = string.Empty;
      if (tuple.Item2)
        message = message + n.cor(-184058624) + mwScripInfo.FreezQty.ToString(n.cor(-184303009)) + n.cor(-184064272);
      // Item3 is the value-limit quantity from CheckSlicing; when positive the message adds the
      // configured value limit, chosen with the same precedence as elsewhere.
      if (tuple.Item3 > 0L)
      {
        long limit = 0;
        if (NorenStores.userData.LimitRaisingValue > 0L)
          limit = NorenStores.userData.LimitRaisingValue;
        else if (NorenStores.userData.LimitRaising.ContainsKey(mwScripInfo.Exchange))
          limit = NorenStores.userData.LimitRaising[mwScripInfo.Exchange];
        message = message + n.cor(-184058575) + limit.ToString(n.cor(-184303009)) + n.cor(-184064272);
      }
      string messageText = message + n.cor(-184056879);
      // The first value is true whenever slicing is needed, whatever the user answered; only a
      // result of 1 sets the second.
      bool confirmed = UFT_Helper.ShowMessageBox((Window) null, n.cor(-184321279), messageText, NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, actionConfirmation, string.Empty) == 1;
      return (true, confirmed);
    }

    /// <summary>
    /// Get Confimation to Slice Algo Order
    /// </summary>
    public static bool ConfirmAlgoSlicing(
      ref OmsProtos.AlgoQuicks algo,
      MarketWatchItem mwItem,
      bool exceedsFreezeQty,
      long qtyLimit)
    {
      // Only asks for confirmation and slices nothing; unlike PlaceSlicedOrder there is no caller
      // flag to skip the prompt, only SkipOrderConfirmation.
      if (algo == null || mwItem == null)
        return false;
      bool confirmed;
      if (UFT_Helper.SkipOrderConfirmation())
      {
        confirmed = true;
      }
      else
      {
        bool actionConfirmation = UFT_Helper.IsRoleEnabled(n.cor(-184535556));
        // Per-leg quantity: the total divided by IbLegsTrailingPrice, which must be non-zero; for
        // example 3600 over 2 legs shows 1800 in the freeze message.
        long legQty = algo._PlaceOrder.QtyToFill / algo.IbLegsTrailingPrice;
        string message = string.Empty;
        if (exceedsFreezeQty)
          message += $"{n.cor(-184303414)}{(object) legQty}{n.cor(-184056951)}{mwItem.FreezQty.ToString(n.cor(-184303009))}{n.cor(-184064272)}";
        if (qtyLimit > 0L)
        {
          long limit = 0;
          if (NorenStores.userData.LimitRaisingValue > 0L)
            limit = NorenStores.userData.LimitRaisingValue;
          else if (NorenStores.userData.LimitRaising.ContainsKey(mwItem.Exchange))
            limit = NorenStores.userData.LimitRaising[mwItem.Exchange];
          message = message + n.cor(-184058575) + limit.ToString(n.cor(-184303009)) + n.cor(-184064272);
        }
        message += n.cor(-184056913);
        // Only a result of 1 counts as confirmation.
        confirmed = UFT_Helper.ShowMessageBox((Window) null, n.cor(-184321279), message, NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, actionConfirmation, string.Empty) == 1;
      }
      return confirmed;
    }

    public static (bool, bool, long) CheckSlicing(
      ref OmsProtos.AlgoQuicks algo,
      MarketWatchItem mwItem)
    {
      if (algo == null || mwItem == null)
        return (false, false, 0L);
      // Slicing is judged on the per-leg quantity, not on the algo's total, using the same
      // division as ConfirmAlgoSlicing; IbLegsTrailingPrice must be non-zero.
      long legQty = algo._PlaceOrder.QtyToFill / algo.IbLegsTrailingPrice;
      double price = GeneralConvertor.ConvertPaisaToRupees(algo._PlaceOrder.PriceToFill, mwItem.ScripInfo);
      double triggerPrice = GeneralConvertor.ConvertPaisaToRupees(algo._PlaceOrder.TriggerPrice, mwItem.ScripInfo);
      bool isBuy = algo._PlaceOrder.TransType == n.cor(-184309645);
      return OrdSlicer.CheckSlicing(legQty, price, triggerPrice, algo._PlaceOrder.PriceType, algo._PlaceOrder.MktProtection, isBuy, mwItem);
    }

    /// <summary>
    /// Splits an order either into pieces of a given size (splitByQty) or into a given number of
    /// pieces, then sends them; with a counterOrder each piece gets a matching counter piece.
    /// </summary>
    public static void PlaceSplitOrders(
      bool splitByQty,
      MarketWatchItem mwItem,
      ref OmsProtos.PlaceOrderParams order,
      string splitValue,
      bool alternateOrders,
      OmsProtos.PlaceOrderParams counterOrder,
      string tag)
    {
      if (mwItem == null)
        return;
      if (order == null)
        return;
      // Alternating sends need a counter list, so without a counterOrder they are turned off.
      if (counterOrder == null)
        alternateOrders = false;
      ExchangePref.IsExchLoggedInLots(order.ExchSeg);
      long totalQty = order.QtyToFill;
      // splitValue is read twice: as a piece size in display units converted to actual units, and
      // as a raw piece count; only one of the two is used, depending on splitByQty.
      long splitQty = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(splitValue), mwItem.ScripInfo);
      long sliceCount = UFT_Convertor.GetLongValue(splitValue);
      List<OmsProtos.PlaceOrderParams> orders = new List<OmsProtos.PlaceOrderParams>();
      List<OmsProtos.PlaceOrderParams> counterOrders = new List<OmsProtos.PlaceOrderParams>();
      if (splitByQty)
      {
        OrdSlicer.SplitByQty(totalQty, splitQty, mwItem, ref order, ref orders, ref counterOrder, ref counterOrders, alternateOrders);
      }
      else
      {
        // Remarks for the pieces come from the market watch item, not from the order's own
        // remarks.
        string remarks = mwItem.Remarks;
        if (!string.IsNullOrEmpty(remarks))
          remarks += n.cor(-184317131);
        // sliceCount must be non-zero; for example 1000 over 3 gives 333 per piece before lot
        // rounding.
        long sliceQty = totalQty / sliceCount;
        bool isBuy = UFT_Convertor.IsBuyTransaction(order.TransType, true);
        double price = PriceConvertor.ConvertPaisaToRupees(order.PriceToFill, mwItem.ScripInfo);
        double triggerPrice = PriceConvertor.ConvertPaisaToRupees(order.TriggerPrice, mwItem.ScripInfo);
        long allowedQty = sliceQty;
        // When the value limit is below the even share, the count split turns into a size split at
        // the limit; for example a share of 3000 with a limit of 2000 goes to SplitByQty with
        // 2000.
        long qtyLimit = OrdSlicer.GetValueLimitQty(price, triggerPrice, order.PriceType, order.MktProtection, isBuy, mwItem);
        if (qtyLimit > 0L && allowedQty > qtyLimit)
          allowedQty = qtyLimit;
        // With no value limit, qtyLimit takes the even share so the remainder checks below compare
        // against the piece size instead.
        if (qtyLimit == 0L)
          qtyLimit = sliceQty;
        if (sliceQty != allowedQty)
        {
          OrdSlicer.SplitByQty(totalQty, allowedQty, mwItem, ref order, ref orders, ref counterOrder, ref counterOrders, alternateOrders);
        }
        else
        {
          // Pieces are rounded down to whole lots, so 333 with lot 50 becomes 300; a share below
          // one lot shows an error and sends nothing.
          if (sliceQty >= mwItem.ScripInfo.LotSize)
          {
            if (sliceQty % mwItem.ScripInfo.LotSize != 0L)
              sliceQty -= sliceQty % mwItem.ScripInfo.LotSize;
          }
          else
          {
            UFT_Helper.ShowMessageBox((Window) null, n.cor(-184319985), n.cor(-184504572), NorenConstants.IconType.Error);
            return;
          }
          // Each piece is converted to display units for the disclosed-quantity check and back to
          // actual units for the order; a failed check returns before anything is sent, dropping
          // the pieces built so far.
          for (int index = 0; index < sliceCount; ++index)
          {
            OmsProtos.PlaceOrderParams slice = new OmsProtos.PlaceOrderParams();
            slice.OrdRemarks = string.Format($"{remarks}{n.cor(-184504522)}{(object) (index + 1)}{n.cor(-184505147)}{sliceCount}", Array.Empty<object>());
            slice.QtyToFill = UFT_Convertor.GetDisplayQty(sliceQty, mwItem.ScripInfo);
            if (!OrdSlicer.ValidateDiscQty(slice.QtyToFill, order.DiscQty, mwItem))
              return;
            if (counterOrder != null)
            {
              slice.QtyToFill = UFT_Convertor.GetActualQty(slice.QtyToFill, mwItem.ScripInfo);
              OrdSlicer.AddOrder(ref slice, ref order, ref orders, ref counterOrder, ref counterOrders, true);
            }
            else
            {
              slice.QtyToFill = UFT_Convertor.GetActualQty(slice.QtyToFill, mwItem.ScripInfo);
              OrdSlicer.AddOrder(ref slice, ref order, ref orders, ref counterOrder, ref counterOrders, false);
            }
          }
          splitValue = sliceQty.ToString();
          // What is left after the whole-lot pieces, so 1000 minus 3 pieces of 300 leaves 100; a
          // remainder that is not a whole number of lots is not placed.
          long remainingQty = totalQty - sliceQty * sliceCount;
          if (remainingQty > 0L && remainingQty % mwItem.ScripInfo.LotSize == 0L)
          {
            // If adding the remainder to the last piece would pass qtyLimit, it goes out as its
            // own order or orders; otherwise it is merged into the last piece. With share 333
            // rounded to 300 and remainder 100, 400 is above 333, so 100 goes out separately.
            if (sliceQty + remainingQty > qtyLimit || remainingQty > qtyLimit)
            {
              OmsProtos.PlaceOrderParams remainingOrder = new OmsProtos.PlaceOrderParams();
              long displayQty = UFT_Convertor.GetDisplayQty(remainingQty, mwItem.ScripInfo);
              remainingOrder.QtyToFill = remainingQty;
              if (remainingQty > qtyLimit)
              {
                // The remainder is above the limit, so it is cut again through GetSlices;
                // remainingOrder carries only QtyToFill, so GetSlices gets none of the original
                // order's prices or side.
                List<SliceInfo> ordList = OrdSlicer.GetSlices(mwItem, ref remainingOrder);
                for (int index = 0; index < ordList.Count; ++index)
                {
                  if (ordList[index] != null)
                  {
                    SliceInfo sliceInfo = ordList[index];
                    OmsProtos.PlaceOrderParams slicedOrder = new OmsProtos.PlaceOrderParams();
                    slicedOrder.QtyToFill = sliceInfo.QuantityLimit;
                    // The disclosed quantity is checked against the whole remainder in display
                    // units, not against each piece.
                    if (!OrdSlicer.ValidateDiscQty(displayQty, order.DiscQty, mwItem))
                      return;
                    if (counterOrder != null)
                      OrdSlicer.AddOrder(ref slicedOrder, ref order, ref orders, ref counterOrder, ref counterOrders, true);
                    else
                      OrdSlicer.AddOrder(ref slicedOrder, ref order, ref orders, ref counterOrder, ref counterOrders, false);
                  }
                }
              }
              else
              {
                if (!OrdSlicer.ValidateDiscQty(displayQty, order.DiscQty, mwItem))
                  return;
                if (counterOrder != null)
                  OrdSlicer.AddOrder(ref remainingOrder, ref order, ref orders, ref counterOrder, ref counterOrders, true);
                else
                  OrdSlicer.AddOrder(ref remainingOrder, ref order, ref orders, ref counterOrder, ref counterOrders, false);
              }
            }
            else
            {
              // Merge branch: the last piece, and its counter piece when there is one, takes the
              // remainder on top of its own quantity; the loop above has added at least one piece.
              if (counterOrder != null)
              {
                counterOrders[counterOrders.Count - 1].UserId = NorenStores.userData.LoggedInUser;
                counterOrders[counterOrders.Count - 1].OrdSrc = n.cor(-184317505);
                counterOrders[counterOrders.Count - 1].QtyToFill = sliceQty + remainingQty;
              }
              orders[orders.Count - 1].UserId = NorenStores.userData.LoggedInUser;
              orders[orders.Count - 1].OrdSrc = n.cor(-184317505);
              orders[orders.Count - 1].QtyToFill = sliceQty + remainingQty;
            }
          }
          // alternateOrders reaches SendOrders only when a counter order exists.
          if (counterOrder != null)
            OrdSlicer.SendOrders(mwItem, ref order, ref orders, ref counterOrder, ref counterOrders, alternateOrders, true);
          else
            OrdSlicer.SendOrders(mwItem, ref order, ref orders, ref counterOrder, ref counterOrders, false, false);
        }
      }
    }

    private static void SendOrders(
      MarketWatchItem mwItem,
      ref OmsProtos.PlaceOrderParams order,
      ref List<OmsProtos.PlaceOrderParams> orders,
      ref OmsProtos.PlaceOrderParams counterOrder,
      ref List<OmsProtos.PlaceOrderParams> counterOrders,
      bool alternateOrders,
      bool hasCounterOrder)
    {
      // Stamps the current user and order source on the template order before anything is placed.
      order.UserId = NorenStores.userData.LoggedInUser;
      order.OrdSrc = n.cor(-184317505);
      bool overridePriceType = false;
      // When the scrip's OptionType matches this value, every placed piece, counter pieces
      // included, gets the same fixed PriceType.
      if (mwItem != null && mwItem.OptionType == n.cor(-184312585))
        overridePriceType = true;
      if (hasCounterOrder && counterOrder != null)
      {
        counterOrder.UserId = NorenStores.userData.LoggedInUser;
        counterOrder.OrdSrc = n.cor(-184317505);
        if (alternateOrders)
        {
          // Alternating sends place orders and counter orders as pairs by index, so counterOrders
          // needs at least as many entries as orders; AddOrder adds to both lists together, which
          // keeps them aligned.
          int count = orders.Count;
          // The order's TransType decides which side of each pair goes first.
          if (order.TransType == n.cor(-184309645))
          {
            for (int index = 0; index < count; ++index)
            {
              orders[index].TransType = n.cor(-184309645);
              if (overridePriceType)
                orders[index].PriceType = n.cor(-184312585);
              NorenStores.norenBroker.PlaceNewOrder(orders[index], 12, string.Empty, mwItem.ScripInfo.InstrumentName);
              counterOrders[index].TransType = n.cor(-184309637);
              if (overridePriceType)
                counterOrders[index].PriceType = n.cor(-184312585);
              NorenStores.norenBroker.PlaceNewOrder(counterOrders[index], 12, string.Empty, mwItem.ScripInfo.InstrumentName);
            }
          }
          else
          {
            for (int index = 0; index < count; ++index)
            {
              counterOrders[index].TransType = n.cor(-184309637);
              if (overridePriceType)
                counterOrders[index].PriceType = n.cor(-184312585);
              NorenStores.norenBroker.PlaceNewOrder(counterOrders[index], 12, string.Empty, mwItem.ScripInfo.InstrumentName);
              orders[index].TransType = n.cor(-184309645);
              if (overridePriceType)
                orders[index].PriceType = n.cor(-184312585);
              NorenStores.norenBroker.PlaceNewOrder(orders[index], 12, string.Empty, mwItem.ScripInfo.InstrumentName);
            }
          }
        }
        else if (order.TransType == n.cor(-184309645))
        {
          foreach (OmsProtos.PlaceOrderParams placeOrderParams in orders)
          {
            placeOrderParams.TransType = n.cor(-184309645);
            if (overridePriceType)
              placeOrderParams.PriceType = n.cor(-184312585);
            NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
          }
          foreach (OmsProtos.PlaceOrderParams placeOrderParams in counterOrders)
          {
            placeOrderParams.TransType = n.cor(-184309637);
            if (overridePriceType)
              placeOrderParams.PriceType = n.cor(-184312585);
            NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
          }
        }
        else
        {
          foreach (OmsProtos.PlaceOrderParams placeOrderParams in counterOrders)
          {
            placeOrderParams.TransType = n.cor(-184309637);
            if (overridePriceType)
              placeOrderParams.PriceType = n.cor(-184312585);
            NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
          }
          foreach (OmsProtos.PlaceOrderParams placeOrderParams in orders)
          {
            placeOrderParams.TransType = n.cor(-184309645);
            if (overridePriceType)
              placeOrderParams.PriceType = n.cor(-184312585);
            NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
          }
        }
      }
      else
      {
        // Without a counter order, every piece takes the template order's TransType.
        foreach (OmsProtos.PlaceOrderParams placeOrderParams in orders)
        {
          placeOrderParams.TransType = order.TransType;
          if (overridePriceType)
            placeOrderParams.PriceType = n.cor(-184312585);
          NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 12, string.Empty, mwItem.ScripInfo.InstrumentName);
        }
      }
    }

    /// <summary>
    /// Builds a fresh order from the template, taking only quantity and remarks from slice, and
    /// adds it to orders (and a matching counter piece to counterOrders when withCounterOrder and
    /// counterOrder are both set).
    /// </summary>
    private static void AddOrder(
      ref OmsProtos.PlaceOrderParams slice,
      ref OmsProtos.PlaceOrderParams order,
      ref List<OmsProtos.PlaceOrderParams> orders,
      ref OmsProtos.PlaceOrderParams counterOrder,
      ref List<OmsProtos.PlaceOrderParams> counterOrders,
      bool withCounterOrder)
    {
      OmsProtos.PlaceOrderParams newOrder = new OmsProtos.PlaceOrderParams();
      newOrder.Product = order.Product;
      newOrder.TradingSymbol = order.TradingSymbol;
      newOrder.ExchSeg = order.ExchSeg;
      newOrder.PriceToFill = order.PriceToFill;
      newOrder.OrdDuration = order.OrdDuration;
      newOrder.UserId = NorenStores.userData.LoggedInUser;
      newOrder.OrdSrc = n.cor(-184317505);
      newOrder.QtyToFill = slice.QtyToFill;
      newOrder.PriceType = order.PriceType;
      newOrder.OrdRemarks = slice.OrdRemarks;
      // && binds tighter than ||, so MktProtection is copied for the first price type always and
      // for the second only when it is non-zero.
      if (newOrder.PriceType == n.cor(-184307793) || newOrder.PriceType == n.cor(-184309673) && order.MktProtection != 0.0)
        newOrder.MktProtection = order.MktProtection;
      newOrder.DiscQty = order.DiscQty;
      // Both pieces are built and added in the same call so the two lists stay index-aligned for
      // SendOrders.
      if (withCounterOrder && counterOrder != null)
      {
        OmsProtos.PlaceOrderParams newCounterOrder = new OmsProtos.PlaceOrderParams();
        newCounterOrder.Product = order.Product;
        newCounterOrder.TradingSymbol = order.TradingSymbol;
        newCounterOrder.ExchSeg = order.ExchSeg;
        newCounterOrder.PriceToFill = order.PriceToFill;
        newCounterOrder.OrdDuration = order.OrdDuration;
        newCounterOrder.UserId = NorenStores.userData.LoggedInUser;
        newCounterOrder.OrdSrc = n.cor(-184317505);
        newCounterOrder.QtyToFill = slice.QtyToFill;
        newCounterOrder.PriceType = order.PriceType;
        if (newCounterOrder.PriceType == n.cor(-184307793) || newCounterOrder.PriceType == n.cor(-184309673) && order.MktProtection != 0.0)
          newCounterOrder.MktProtection = order.MktProtection;
        newCounterOrder.DiscQty = order.DiscQty;
        newCounterOrder.OrdRemarks = slice.OrdRemarks;
        // The account fields (CustFirm, AcctId, ParticId) follow the template's TransType: in this
        // branch order's fields go to the orders entry and counterOrder's to the counter entry, in
        // the other branch they are swapped, while the TransType values written are the same in
        // both.
        if (order.TransType == n.cor(-184309645))
        {
          newOrder.TransType = n.cor(-184309645);
          newOrder.CustFirm = order.CustFirm;
          newOrder.AcctId = order.AcctId;
          newOrder.ParticId = order.ParticId;
          orders.Add(newOrder);
          newCounterOrder.CustFirm = counterOrder.CustFirm;
          newCounterOrder.AcctId = counterOrder.AcctId;
          newCounterOrder.ParticId = counterOrder.ParticId;
          newCounterOrder.TransType = n.cor(-184309637);
          counterOrders.Add(newCounterOrder);
        }
        else
        {
          newOrder.TransType = n.cor(-184309645);
          newOrder.CustFirm = counterOrder.CustFirm;
          newOrder.AcctId = counterOrder.AcctId;
          newOrder.ParticId = counterOrder.ParticId;
          orders.Add(newOrder);
          newCounterOrder.CustFirm = order.CustFirm;
          newCounterOrder.AcctId = order.AcctId;
          newCounterOrder.ParticId = order.ParticId;
          newCounterOrder.TransType = n.cor(-184309637);
          counterOrders.Add(newCounterOrder);
        }
      }
      else
      {
        // Without a counter, the piece copies the template's side and account fields directly.
        newOrder.TransType = order.TransType;
        newOrder.CustFirm = order.CustFirm;
        newOrder.AcctId = order.AcctId;
        newOrder.ParticId = order.ParticId;
        orders.Add(newOrder);
      }
    }

    /// <summary>
    /// Whether the quantity (actual units) is above the scrip's freeze quantity; a freeze quantity
    /// of 0 means no limit and an order equal to it is allowed (as AlgoQuickStore.IsWithinFreezeQty).
    /// </summary>
    private static bool ExceedsFreezeQty(long qty, string priceType, double mktProtection, MarketWatchItem mwItem)
    {
      return mwItem != null && mwItem.FreezQty > 0L && qty > mwItem.FreezQty;
    }

    /// <summary>
    /// The largest quantity (actual units, whole lots) one order may carry under the user's order
    /// value limit: LimitRaisingValue when positive, else the exchange's entry in LimitRaising,
    /// divided by the value of one unit. The unit price is the limit price, else the trigger price,
    /// else the market price moved by the protection percent (DataValidator.GetProtectedPrice).
    /// 0 means no limit applies (no limit set, or no price to value the order with); a limit
    /// below one lot still allows one lot.
    /// </summary>
    private static long GetValueLimitQty(double price, double triggerPrice, string priceType, double mktProtection, bool isBuy, MarketWatchItem mwItem)
    {
      if (mwItem == null || mwItem.ScripInfo == null)
        return 0L;
      long limit = 0L;
      if (NorenStores.userData.LimitRaisingValue > 0L)
        limit = NorenStores.userData.LimitRaisingValue;
      else if (NorenStores.userData.LimitRaising != null && NorenStores.userData.LimitRaising.ContainsKey(mwItem.Exchange))
        limit = NorenStores.userData.LimitRaising[mwItem.Exchange];
      if (limit <= 0L)
        return 0L;
      // The unit price falls back in order: limit price, then trigger price, then the protected
      // market price.
      double unitPrice = price > 0d ? price : triggerPrice > 0d ? triggerPrice : DataValidator.GetProtectedPrice(mwItem, mktProtection, isBuy, false, 0L);
      if (unitPrice <= 0d)
        return 0L;
      // A non-positive multiplier or lot size is treated as 1 so the division and the modulo below
      // stay defined.
      long multiplier = mwItem.ScripInfo.Multiplier > 0 ? mwItem.ScripInfo.Multiplier : 1L;
      long lotSize = mwItem.ScripInfo.LotSize > 0 ? mwItem.ScripInfo.LotSize : 1L;
      // The cast truncates. For example a limit of 100000, unit price 250, multiplier 1 and lot 75
      // gives 400, rounded down to 375; at price 2000 it gives 50, which rounds to 0, so one lot
      // of 75 is returned.
      long qtyLimit = (long) (limit / (unitPrice * multiplier));
      qtyLimit -= qtyLimit % lotSize;
      return qtyLimit > 0L ? qtyLimit : lotSize;
    }

    /// <summary>
    /// The value-limit quantity when it cuts the order (CheckSlicing's Item3), else 0. With
    /// exceedsFreezeQty the pieces are already freeze-sized, so the limit counts only when it is
    /// below the freeze piece.
    /// </summary>
    private static long GetLastSliceQty(bool exceedsFreezeQty, long qty, double price, double triggerPrice, string priceType, double mktProtection, bool isBuy, MarketWatchItem mwItem)
    {
      long qtyLimit = OrdSlicer.GetValueLimitQty(price, triggerPrice, priceType, mktProtection, isBuy, mwItem);
      if (qtyLimit <= 0L)
        return 0L;
      // With freeze slicing active, the freeze-sized piece is what the limit is compared with;
      // otherwise the whole quantity is.
      long pieceQty = exceedsFreezeQty ? OrdSlicer.FreezePieceQty(mwItem) : qty;
      return pieceQty > qtyLimit ? qtyLimit : 0L;
    }

    /// <summary>
    /// Cuts the quantity (actual units) into pieces no larger than the freeze quantity (in whole
    /// lots) and the value-limit quantity; the last piece takes what is left. Each piece's remark
    /// carries its number and the piece count (SetSliceRemarks). For example 5000 with freeze 1800
    /// and lot 50 gives 1800, 1800 and 1400. More pieces than the slice limit give none.
    /// </summary>
    private static void SliceQty(long qty, double price, double triggerPrice, string priceType, double mktProtection, bool isBuy, MarketWatchItem mwItem, out List<SliceInfo> slices)
    {
      // The list is created before the checks, so the out value is never null, only empty.
      slices = new List<SliceInfo>();
      if (mwItem == null || mwItem.ScripInfo == null || qty <= 0L)
        return;
      // The piece size is the freeze piece when the freeze quantity is passed, else the whole
      // quantity, then cut further to the value limit; for example 1000 with a limit of 375 gives
      // 375, 375 and 250.
      long pieceQty = OrdSlicer.ExceedsFreezeQty(qty, priceType, mktProtection, mwItem) ? OrdSlicer.FreezePieceQty(mwItem) : qty;
      long qtyLimit = OrdSlicer.GetValueLimitQty(price, triggerPrice, priceType, mktProtection, isBuy, mwItem);
      if (qtyLimit > 0L && pieceQty > qtyLimit)
        pieceQty = qtyLimit;
      for (long remaining = qty; remaining > 0L; remaining -= pieceQty)
        slices.Add(new SliceInfo(Math.Min(pieceQty, remaining)));
      // A configured slice limit (LoadSliceLimit) caps the number of pieces: an order that needs
      // more is not sliced at all (no pieces).
      if (OrdSlicer.IsSliceLimitSet && slices.Count > OrdSlicer.SliceLimit)
      {
        UFT_Helper.ShowLogMessage($"Order of {qty} needs {slices.Count} slices, more than the slice limit {OrdSlicer.SliceLimit}");
        slices.Clear();
        return;
      }
      // Remarks are written only to a list that survived the slice-limit check.
      OrdSlicer.SetSliceRemarks(slices, slices.Count);
    }

    /// <summary>
    /// The freeze quantity rounded down to whole lots (at least one lot), the size of a
    /// freeze-sliced piece.
    /// </summary>
    private static long FreezePieceQty(MarketWatchItem mwItem)
    {
      // For example freeze 1801 with lot 50 gives 1800, and freeze 30 with lot 50 rounds to 0 and
      // returns one lot of 50; callers reach it only after ScripInfo has been checked and FreezQty
      // is positive.
      long lotSize = mwItem.ScripInfo.LotSize > 0 ? mwItem.ScripInfo.LotSize : 1L;
      long pieceQty = mwItem.FreezQty - mwItem.FreezQty % lotSize;
      return pieceQty > 0L ? pieceQty : lotSize;
    }

    /// <summary>
    /// Callers pass qty in display units, and the disclosed quantity is converted to display units
    /// before comparing; a disclosed quantity equal to qty passes.
    /// </summary>
    private static bool ValidateDiscQty(long qty, long discQty, MarketWatchItem mwItem)
    {
      // A missing scrip fails the check without showing a message.
      if (mwItem == null || mwItem.ScripInfo == null)
        return false;
      long displayQty = UFT_Convertor.GetDisplayQty(discQty, mwItem.ScripInfo);
      if (displayQty <= qty)
        return true;
      // The error box shows both the disclosed and the order quantity; the caller then stops
      // building pieces.
      UFT_Helper.ShowMessageBox((Window) null, n.cor(-184319985), $"{n.cor(-184057009)}{displayQty.ToString()}{n.cor(-184057007)}{qty.ToString()}", NorenConstants.IconType.Error);
      return false;
    }

    private static void SplitByQty(
      long totalQty,
      long sliceQty,
      MarketWatchItem mwItem,
      ref OmsProtos.PlaceOrderParams order,
      ref List<OmsProtos.PlaceOrderParams> orders,
      ref OmsProtos.PlaceOrderParams counterOrder,
      ref List<OmsProtos.PlaceOrderParams> counterOrders,
      bool alternateOrders)
    {
      bool hasCounterOrder = counterOrder != null;
      // sliceQty must be non-zero. For example 1000 with pieces of 300 gives 3 pieces and 100 left
      // over.
      long sliceCount = totalQty / sliceQty;
      long remainingQty = totalQty % sliceQty;
      bool hasRemainder = false;
      string remarks = mwItem.Remarks;
      if (!string.IsNullOrEmpty(remarks))
        remarks += n.cor(-184317131);
      if (remainingQty != 0L)
      {
        // A remainder that is not a whole number of lots is only logged and not placed; with lot
        // 50, a remainder of 100 becomes a fourth piece, while 120 is left out.
        if (remainingQty % (long) mwItem.ScripInfo.LotSize != 0L)
          UFT_Helper.ShowLogMessage($"{n.cor(-184505122)}{(object) remainingQty}{n.cor(-184505117)}");
        else
        {
          hasRemainder = true;
          ++sliceCount;
        }
      }
      for (int index = 0; (long) index < sliceCount; ++index)
      {
        OmsProtos.PlaceOrderParams slice = new OmsProtos.PlaceOrderParams();
        // sliceCount already includes the remainder piece, so the remarks number pieces out of the
        // full count, such as 4 of 4.
        slice.OrdRemarks = string.Format($"{remarks}{n.cor(-184504522)}{(object) (index + 1)}{n.cor(-184505147)}{sliceCount}", Array.Empty<object>());
        if ((long) (index + 1) == sliceCount & hasRemainder)
          slice.QtyToFill = UFT_Convertor.GetDisplayQty(remainingQty, mwItem.ScripInfo);
        else
          slice.QtyToFill = UFT_Convertor.GetDisplayQty(sliceQty, mwItem.ScripInfo);
        // The display-unit round trip leaves the piece quantity in actual units for AddOrder.
        slice.QtyToFill = UFT_Convertor.GetActualQty(slice.QtyToFill, mwItem.ScripInfo);
        OrdSlicer.AddOrder(ref slice, ref order, ref orders, ref counterOrder, ref counterOrders, hasCounterOrder);
      }
      // The pieces are sent at once, so PlaceSplitOrders must not call SendOrders again after
      // calling this.
      OrdSlicer.SendOrders(mwItem, ref order, ref orders, ref counterOrder, ref counterOrders, alternateOrders, hasCounterOrder);
    }
  }
}
