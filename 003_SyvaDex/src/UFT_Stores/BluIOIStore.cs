/*
 * Maintains the in-memory book of IOI basket rows built from broadcast messages. Each broadcast is
 * keyed by its basket order id. The first broadcast for an id creates a row, fills it fully and
 * adds it to both the lookup dictionary and the shared observable collection. Later broadcasts for
 * that id only refresh the quantity, price, fill, rejection and status fields of the existing row.
 * Optional message fields are copied only when their ShouldSerialize check reports them present,
 * so absent fields keep earlier values. A separate table remembers the side of the user's reply
 * per basket, and BluRiskData holds two totals that notify bindings when they change.
 */
using OmsProtos;
using MilaBex;
using SyreVex;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using SyvaDex;

namespace SyvaDex.UFT_Stores
{
  /// <summary>
  /// Rows live in two places that must stay in step: the dictionary for lookup by basket order id
  /// and the observable collection for display. BluBookItemUpdate adds to both together, and
  /// nothing here removes from either.
  /// </summary>
  internal sealed class BluIOIStore
  {
    /// <summary>
    /// Keyed by BasketOrderId as a string, it holds the same item instances that are in
    /// m_ObBluBook, so an edit made through either is seen in both.
    /// </summary>
    public Dictionary<string, BluBookItem> m_dictBluBook;
    /// <summary>
    /// Static, so all instances and the static accessors share one collection.
    /// </summary>
    private static ObservableCollectionCore<BluBookItem> m_ObBluBook; //MarketOrder Data   

    public BluIOIStore()
    {
      m_dictBluBook = new Dictionary<string, BluBookItem>();
      // Constructing a store replaces the shared collection that any earlier instance filled,
      // while that earlier instance keeps its own dictionary.
      m_ObBluBook = new ObservableCollectionCore<BluBookItem>();
    }
    public static ObservableCollectionCore<BluBookItem> getBluBook()
    {
      return m_ObBluBook;
    }
    /// <summary>
    /// Swaps the collection without touching m_dictBluBook, so items added later go to the new
    /// collection while lookups still find earlier rows.
    /// </summary>
    public static void setBluBook(ObservableCollectionCore<BluBookItem> value)
    {    
      m_ObBluBook = value;
    }

    /// <summary>
    /// Entry point for a broadcast. For the IOINew event the charms refresh is skipped; for any
    /// other event it runs with true on a new row and false on an existing one. Example: a
    /// broadcast with basket id 42 not yet seen creates row "42", and a second broadcast for 42
    /// only updates that row.
    /// </summary>
    public void BluBookItemUpdate(BluBroadcastParams e,string ev)
    {
      BluBookItem Item = null;
      string uniqueId = string.Empty;
      uniqueId = e.BasketOrderId.ToString();
      if (m_dictBluBook.ContainsKey(uniqueId))
      {
        Item = m_dictBluBook[uniqueId];
        // A null stored under the key makes the broadcast a no-op, and the row is not recreated.
        if (Item == null) return;
        // Only the changing fields are refreshed here, and the return value is not used.
        BluBookItemValueChange(Item, e);
        if(ev != nameof(UFTEnums.IOIEvents.IOINew))
        {
          UFT_Helper.InvokeIOIRowGetCharms(Item, false);
        }
        return;
      }
      else
      {
        Item = new BluBookItem();
        // The full fill runs before the item is added, so the collection never holds a half-filled
        // row.
        this.BluBookItemUpdate(Item, e);
        m_ObBluBook.Add(Item);
        // Because of the ContainsKey check above, this Add cannot meet a duplicate key on this
        // path.
        m_dictBluBook.Add(uniqueId, Item);
        if(ev != nameof(UFTEnums.IOIEvents.IOINew))
        {
          UFT_Helper.InvokeIOIRowGetCharms(Item, true);
        }
      }

      return;
    }

    /// <summary>
    /// Full copy used when a row is first created. Optional fields are set only when present in the
    /// message, so missing ones stay at the item's defaults.
    /// </summary>
    public void BluBookItemUpdate(BluBookItem item, BluBroadcastParams e)
    {
      if (item == null || e == null) return;
      ScripData scripData = null;
      item.TradSym = e.TradingSymbol;
      item.ExchSeg = e.ExchSeg;
      item.TransType = UFT_Convertor.GetUITransType(e.TransType, e.ExchSeg);
      item.PriceType = e.PriceType;
      // CDS-CUR scrips are looked up under the NFO segment rather than their own. The lookup runs
      // only while ScripInfo is still null, so a scrip once found stays cached on the item.
      if (item.ExchSeg == "CDS-CUR")
      {
        string segment = "NFO";
        if (item.ScripInfo == null)
          item.ScripInfo = GetWatchItemInfo(segment, item.TradSym);
      }
      else if (item.ScripInfo == null)
        item.ScripInfo = GetWatchItemInfo(item.ExchSeg, item.TradSym);
      // When no scrip was found, scripData stays null and the quantity and price converters below
      // receive null.
      if (item.ScripInfo != null) scripData = item.ScripInfo.ScripInfo;
      item.Qtytofill = UFT_Convertor.GetDisplayQty(e.QtyToFill, scripData);
      item.UserId = e.UserId;
      item.AccId = e.AcctId;
      item.BasketOrdId = e.BasketOrderId.ToString();
      item.BasketKidId = e.BasketKidId.ToString();
      item.BktOwnUserId = e.BasketOwnerUserId.ToString();
      // The raw status number is cast to IOIStatus and turned into its description text; the order
      // state is then derived from that text.
      item.BasketStatus = NorenConstants.GetDescription(((NorenConstants.IOIStatus)e.BasketStatus));
      item.BasketOrderState = DataValidator.AssignBluOrderStateIfNull(item.BasketStatus);
      if (e.ShouldSerializeSenderCompId())
        item.SenderCompId = e.SenderCompId;

      if (e.ShouldSerializeTargetCompId())
        item.TargetCompId = e.TargetCompId;

      if (e.ShouldSerializeClOrdId())
        item.ClOrdId = e.ClOrdId;

      if (e.ShouldSerializeOrgClOrdId())
        item.OrgClOrdId = e.OrgClOrdId;

      // The Unix timestamp is converted from UTC to the India zone and stored as text. The raw
      // value is kept separately in uNorenTimeStamp below.
      if (e.ShouldSerializeNorenTimeStamp())
        item.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(e.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

      if (e.ShouldSerializeNorenNsecs())
        item.NorenNSec = e.NorenNsecs.ToString();

      if (e.ShouldSerializeNorenTimeStamp())
        item.uNorenTimeStamp = e.NorenTimeStamp;

      if (e.ShouldSerializeBasketInitiatorUserId())
        item.BktInitiatorUserId = e.BasketInitiatorUserId.ToString();

      item.OrdSrc = e.OrdSrc;

      if (e.ShouldSerializeExecType())
        item.ExecType = NorenConstants.GetDescription((NorenConstants.OrderStatus)e.ExecType);

      if (e.ShouldSerializeOrdRemarks())
        item.OrdRemarks = e.OrdRemarks;

      if (e.ShouldSerializeOrgQtyToFill())
        item.OrgQtyToFill = UFT_Convertor.GetDisplayQty(e.OrgQtyToFill, scripData);

      if (e.ShouldSerializePriceToFill())
        item.PriceTofill = PriceConvertor.ConvertPaisaToRupees(e.PriceToFill, scripData);

      if (e.ShouldSerializeOrgPriceToFill())
        item.OrgPriceToFill = PriceConvertor.ConvertPaisaToRupees(e.OrgPriceToFill, scripData);

      if (e.ShouldSerializeAllocatedQty())
        item.AllocatedQty = UFT_Convertor.GetDisplayQty(e.AllocatedQty, scripData);

      if (e.ShouldSerializeUnallocatedQty())
        item.UnAllocatedQty = UFT_Convertor.GetDisplayQty(e.UnallocatedQty, scripData);

      if (e.ShouldSerializePlacedQty())
        item.PlacedQty = UFT_Convertor.GetDisplayQty(e.PlacedQty, scripData);

      if (e.ShouldSerializeUnplacedQty())
        item.UnPlacedQty = UFT_Convertor.GetDisplayQty(e.UnplacedQty, scripData);

      if (e.ShouldSerializeFillId())
        item.FillId = e.FillId;

      if (e.ShouldSerializeFillTime())
        item.FillTime = e.FillTime;

      if (e.ShouldSerializeFillQty())
        item.FillQty = UFT_Convertor.GetDisplayQty(e.FillQty, scripData);

      if (e.ShouldSerializeFillPrice())
        item.FillPrice = PriceConvertor.ConvertPaisaToRupees(e.FillPrice, scripData);

      if (e.ShouldSerializeTotalFillQty())
        item.TotFillQty = UFT_Convertor.GetDisplayQty(e.TotalFillQty, scripData);

      if (e.ShouldSerializeFillAvgPrice())
        item.FillAvgPrice = PriceConvertor.ConvertPaisaToRupees(e.FillAvgPrice, scripData);

      // The total fill amount is divided by 100 directly, while the other prices go through
      // ConvertPaisaToRupees with scrip data.
      if (e.ShouldSerializeTotalFillAmt())
        item.TotFillAmt = e.TotalFillAmt / 100;

      if (e.ShouldSerializeRejReason())
        item.RejReason = e.RejReason;

      if (e.ShouldSerializeRejBy())
        item.RejBy = e.RejBy;

      if (e.ShouldSerializeRejQty())
        item.RejQty = UFT_Convertor.GetDisplayQty(e.RejQty, scripData);

      if (e.ShouldSerializeRejPrice())
        item.RejPrice = PriceConvertor.ConvertPaisaToRupees(e.RejPrice, scripData);

      if (e.ShouldSerializeRejPriceType())
        item.RejPriceType = e.RejPriceType;

      if (e.ShouldSerializeCancelledQty())
        item.CanQty = UFT_Convertor.GetDisplayQty(e.CancelledQty, scripData);

      if (e.ShouldSerializeCancelPendingQty())
        item.CanPendingQty = UFT_Convertor.GetDisplayQty(e.CancelPendingQty, scripData);

      if (e.ShouldSerializeNorenOrgTimeStamp())
        item.OrgNorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(e.NorenOrgTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

      if (e.ShouldSerializeNorenOrgNsecs())
        item.OrgNSec = e.NorenOrgNsecs.ToString();

      if (e.ShouldSerializeNoticeExec())
        item.NOE = e.NoticeExec.ToString();

      // The percentage is recalculated only when both quantities are positive. A zero quantity to
      // fill therefore never reaches GetPercentageValue, and in that case the previous value is
      // kept.
      if (item.TotFillQty > 0 && item.Qtytofill > 0)
        item.PercComplete = NorenStores.bluStore.GetPercentageValue(item.TotFillQty, item.Qtytofill, 2);

      // Every row built here is marked with this fixed basket state text.
      item.BasketState = "Bluibasket";
    }
    /// <summary>
    /// Refresh for a row that already exists; it returns false only when item or e is null. Symbol,
    /// segment, side, account, user ids other than the owner, comp ids, ClOrdIds, remarks, original
    /// quantity and price, order source and uNorenTimeStamp all keep the values set at creation.
    /// </summary>
    public bool BluBookItemValueChange(BluBookItem item, BluBroadcastParams e)
    {
      ScripData scripData = null;
      if (item == null || e == null) return false;
      // ScripInfo is not looked up again here, so a row whose first lookup failed keeps converting
      // with null scrip data.
      if (item.ScripInfo != null) scripData = item.ScripInfo.ScripInfo;
      item.PriceType = e.PriceType;
      // Unlike the optional fields, price type and quantity to fill are overwritten on every
      // update.
      item.Qtytofill = UFT_Convertor.GetDisplayQty(e.QtyToFill, scripData);
      if (e.ShouldSerializePriceToFill())
        item.PriceTofill = PriceConvertor.ConvertPaisaToRupees(e.PriceToFill, scripData);

      if (e.ShouldSerializeAllocatedQty())      
        item.AllocatedQty = UFT_Convertor.GetDisplayQty(e.AllocatedQty, scripData);

      if(e.ShouldSerializeUnallocatedQty())      
        item.UnAllocatedQty = UFT_Convertor.GetDisplayQty(e.UnallocatedQty, scripData);

      if (e.ShouldSerializePlacedQty())
        item.PlacedQty = UFT_Convertor.GetDisplayQty(e.PlacedQty, scripData);

      if (e.ShouldSerializeUnplacedQty())      
        item.UnPlacedQty = UFT_Convertor.GetDisplayQty(e.UnplacedQty, scripData);

      if (e.ShouldSerializeFillId())
        item.FillId = e.FillId;

      if (e.ShouldSerializeFillTime())
        item.FillTime = e.FillTime;

      if (e.ShouldSerializeFillQty())
        item.FillQty = UFT_Convertor.GetDisplayQty(e.FillQty, scripData);

      if (e.ShouldSerializeFillPrice())
        item.FillPrice = PriceConvertor.ConvertPaisaToRupees(e.FillPrice, scripData);

      if (e.ShouldSerializeTotalFillQty())
        item.TotFillQty = UFT_Convertor.GetDisplayQty(e.TotalFillQty, scripData);

      if (e.ShouldSerializeFillAvgPrice())
        item.FillAvgPrice = PriceConvertor.ConvertPaisaToRupees(e.FillAvgPrice, scripData);

      if (e.ShouldSerializeTotalFillAmt())
        item.TotFillAmt = e.TotalFillAmt / 100;

      if (e.ShouldSerializeRejReason())
        item.RejReason = e.RejReason;

      if (e.ShouldSerializeRejBy())
        item.RejBy = e.RejBy;

      if (e.ShouldSerializeRejQty())
        item.RejQty = UFT_Convertor.GetDisplayQty(e.RejQty, scripData);

      if (e.ShouldSerializeRejPrice())
        item.RejPrice = PriceConvertor.ConvertPaisaToRupees(e.RejPrice, scripData);

      if (e.ShouldSerializeRejPriceType())
        item.RejPriceType = e.RejPriceType;

      if (e.ShouldSerializeCancelledQty())
        item.CanQty = UFT_Convertor.GetDisplayQty(e.CancelledQty, scripData);

      if (e.ShouldSerializeCancelPendingQty())
        item.CanPendingQty = UFT_Convertor.GetDisplayQty(e.CancelPendingQty, scripData);

      if (e.ShouldSerializeNorenOrgTimeStamp())
        item.OrgNorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(e.NorenOrgTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

      if (e.ShouldSerializeNorenOrgNsecs())
        item.OrgNSec = e.NorenOrgNsecs.ToString();

      if (e.ShouldSerializeNoticeExec())
        item.NOE = e.NoticeExec.ToString();

      if (e.ShouldSerializeExecType())
        item.ExecType = NorenConstants.GetDescription((NorenConstants.OrderStatus)e.ExecType);

      // Owner and basket status are always taken from the message, and the order state is
      // re-derived from the new status text.
      item.BktOwnUserId = e.BasketOwnerUserId.ToString();
      item.BasketStatus = NorenConstants.GetDescription(((NorenConstants.IOIStatus)e.BasketStatus));
      item.BasketOrderState = DataValidator.AssignBluOrderStateIfNull(item.BasketStatus);

      if (e.ShouldSerializeNorenTimeStamp())
        item.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(e.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();

      if (e.ShouldSerializeNorenNsecs())
        item.NorenNSec = e.NorenNsecs.ToString();

      if (item.TotFillQty > 0 && item.Qtytofill > 0)
        item.PercComplete = NorenStores.bluStore.GetPercentageValue(item.TotFillQty, item.Qtytofill, 2);

      return true;
    }
    /// <summary>
    /// Sides of the IOI baskets the user replied to (true for buy), by basket id; a later reply
    /// to the same basket replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, bool> m_dictReplies = new Dictionary<string, bool>();

    /// <summary>
    /// The user replies to an IOI basket on the given side: the reply is kept and logged before
    /// the order window opens.
    /// </summary>
    public void ReplyBasketOrder(BluBookItem item, bool isBuy)
    {
      // Replies with no basket id are ignored. Otherwise the side is stored under the id,
      // overwriting any earlier reply, and a log line with the id, side and symbol is written.
      if (item == null || string.IsNullOrEmpty(item.BasketOrdId)) return;
      m_dictReplies[item.BasketOrdId] = isBuy;
      UFT_Helper.ShowLogMessage("IOI reply " + item.BasketOrdId + " " + (isBuy ? "BUY" : "SELL") + " " + item.TradSym, string.Empty);
    }
    /// <summary>
    /// Looks up the scrip by segment and trading symbol; the result may be null, which the caller
    /// checks.
    /// </summary>
    private MarketWatchItem GetWatchItemInfo(string seg, string tradingSymbol)
    {
      return ScripsStore.GetByTradingSymbol(seg, tradingSymbol);
    }
  }
  /// <summary>
  /// Holds two running totals exposed for UI binding.
  /// </summary>
  public sealed class BluRiskData : ObservableObject
  {
    private long m_TotalQty = 0;
    private long m_TotalVal = 0;

    public BluRiskData()
    {
    }
    public long lTotalQty
    {
      get { return m_TotalQty; }
      set
      {
        // Setting the same value raises no PropertyChanged, so bindings refresh only on a real
        // change.
        if (m_TotalQty != value)
        {
          m_TotalQty = value;
          this.RaisePropertyChanged(nameof(lTotalQty));
        }
      }
    }
    public long lTotalVal
    {
      get { return m_TotalVal; }
      set
      {
        // Same guard as lTotalQty: an unchanged total sends no notification.
        if (m_TotalVal != value)
        {
          m_TotalVal = value;
          this.RaisePropertyChanged(nameof(lTotalVal));
        }
      }
    }
  }
}
