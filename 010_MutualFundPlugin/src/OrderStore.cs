/*
 * Keeps the plugin's order book. Each broadcast order message becomes a display item, indexed by
 * order number in a shared map and placed in the open-order or SIP-order grid. The first message
 * for an order builds a new item, and later ones update that same item in place. Every add or
 * update opens a batch on the observable collections, and a one-second dispatcher timer closes it,
 * so grid notifications are grouped per tick. All collections are static and created by the
 * constructor, so an instance must exist before the static members are used.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using System;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using SyreVex;


namespace MutualFundPlugin
{
    public class OrderStore
    {
        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher of the thread that created it, so the batches
        /// are closed on that thread.
        /// </summary>
        private DispatcherTimer timerOrdUpdate;

        public static ObservableCollectionCore<MFOrderBookItem> OpenOrders { get; set; }
        public static ObservableCollectionCore<MFOrderBookItem> CompOrders { get; set; }
        public static ObservableCollectionCore<MFOrderBookItem> SipOrders { get; set; }

        /// <summary>
        /// Maps each order number to its single display item. Both add paths share this map, so an
        /// order first seen by one path is updated in place by the other and stays in whichever
        /// grid it was first placed in.
        /// </summary>
        public static Dictionary<ulong, MFOrderBookItem> OrdersMap;
        /// <summary>
        /// Holds tokens already requested from the scrip service. Only the key matters: it stops
        /// the same token being requested again, both while its reply is pending and after it has
        /// arrived.
        /// </summary>
        public static Dictionary<string, int> scripsmap;

        /// <summary>
        /// Each construction replaces every static collection created here, discarding the orders
        /// held by an earlier instance.
        /// </summary>
        public OrderStore()
        {
            OrdersMap = new Dictionary<ulong, MFOrderBookItem>();
            OpenOrders = new ObservableCollectionCore<MFOrderBookItem>();
            SipOrders = new ObservableCollectionCore<MFOrderBookItem>();
            scripsmap = new Dictionary<string, int>();

            timerOrdUpdate = new DispatcherTimer();
            // This interval bounds how long a burst of order updates waits before the grids are
            // notified.
            timerOrdUpdate.Interval = TimeSpan.FromMilliseconds(1000);
            timerOrdUpdate.Tick += OnOrderStoreUpdate;
            timerOrdUpdate.Start();
        }

        /// <summary>
        /// Closes any open batch so that changes queued since the last tick reach the grids
        /// together. When no broadcast has arrived, the collections are not locked and the tick
        /// does nothing.
        /// </summary>
        private void OnOrderStoreUpdate(object sender, EventArgs e)
        {
            if (OpenOrders.IsLockUpdate)
            {
                OpenOrders.EndUpdate();
            }
            if (SipOrders.IsLockUpdate)
            {
                SipOrders.EndUpdate();
            }
        }

        /// <summary>
        /// Handles a regular order broadcast. It requests missing scrip data once per token, then
        /// updates the known item or creates a new one. A new item always goes into OpenOrders,
        /// whatever its SIP fields hold.
        /// </summary>
        public void AddUpdateOrderStore(OmsProtos.SafBroadcastParams safOrdItem, bool logNoOrderMsg = false)
        {
            MFOrderBookItem orditem = null;

            // Locks both grids for batching. Only the timer tick unlocks them, so a change made
            // here shows up on the next tick, within about a second.
            if (!OpenOrders.IsLockUpdate) OpenOrders.BeginUpdate();
            if (!SipOrders.IsLockUpdate) SipOrders.BeginUpdate();

			//send ScripInfo Request
            var ScripInf = MutualFundStores.scripstore.GetScripInfo(safOrdItem.ExchSeg + "|" + safOrdItem.Token);
            // Example: the first message for a token not yet in the scrip store sends one request
            // and records the token. A second message for that token, arriving before the reply,
            // finds the token recorded and sends nothing.
            if (ScripInf == null && !scripsmap.ContainsKey(safOrdItem.Token))
            {
                ReqHandler.Send_GetScripsInfoRequest(MutualFundStores.scripstore.OnScripStoreInfoResponse, safOrdItem.ExchSeg, safOrdItem.Token);
                scripsmap.Add(safOrdItem.Token, 0);
            }


            //get Item in order map
            if (OrdersMap.ContainsKey(safOrdItem.NorenOrdNum))
            {
				//Get Item from ordermap
                orditem = OrdersMap[safOrdItem.NorenOrdNum];

                if (orditem == null) return;
                // The grid already holds this same object, so a known order is refreshed in place
                // and not added again.
                UpdateOrderItem(ref orditem, safOrdItem);
            }
            else
            {
                // The item is built once, and the same object is put in both the grid and the map.
                orditem = AddOrderItem(safOrdItem);
                OpenOrders.Add(orditem);
                OrdersMap.Add(safOrdItem.NorenOrdNum, orditem);
            }
        }
        /// <summary>
        /// Follows the same flow as AddUpdateOrderStore but for SIP broadcasts. Only SipOrders is
        /// batched, and a new item is shown only when it carries a SIP start date.
        /// </summary>
        public void AddUpdateXsipOrderStore(OmsProtos.SafBroadcastParams safOrdItem, bool logNoOrderMsg = false)
        {
            MFOrderBookItem orditem = null;

            if (!SipOrders.IsLockUpdate) SipOrders.BeginUpdate();

			//send ScripInfo Request
            var ScripInf = MutualFundStores.scripstore.GetScripInfo(safOrdItem.ExchSeg + "|" + safOrdItem.Token);
            if (ScripInf == null && !scripsmap.ContainsKey(safOrdItem.Token))
            {
                ReqHandler.Send_GetScripsInfoRequest(MutualFundStores.scripstore.OnScripStoreInfoResponse, safOrdItem.ExchSeg, safOrdItem.Token);
                scripsmap.Add(safOrdItem.Token, 0);
            }

            //get Item in order map
            if (OrdersMap.ContainsKey(safOrdItem.NorenOrdNum))
            {
				//Get Item from ordermap
                orditem = OrdersMap[safOrdItem.NorenOrdNum];

                if (orditem == null) return;
                UpdateOrderItem(ref orditem, safOrdItem);
            }
            else
            {
                // An item without a start date is still put in OrdersMap below, so later messages
                // update it, but neither path adds it to a grid afterwards.
                orditem = AddOrderItem(safOrdItem);
                //add the ordereditem to collections
                if (!string.IsNullOrEmpty(orditem.sipstartdate))
                    SipOrders.Add(orditem); 

                OrdersMap.Add(safOrdItem.NorenOrdNum, orditem);
            }
        }

        /// <summary>
        /// Builds a fresh display item from a broadcast and returns null for a null message.
        /// Identity fields are copied unconditionally. Each ShouldSerializeX check reports whether
        /// that optional field was set in the message, so absent fields keep the item's defaults.
        /// </summary>
        internal static MFOrderBookItem AddOrderItem(OmsProtos.SafBroadcastParams orderParams)
        {

            if (orderParams == null) return null;

            ScripData scripInfo = null;
            MFOrderBookItem item = new MFOrderBookItem();
            item.OrderNum = orderParams.NorenOrdNum.ToString();
            item.KidId = orderParams.NorenKidId;
            item.TradingSymbol = orderParams.TradingSymbol;
            item.SpreadTrdSymbol = orderParams.SpreadTradingSymbol;
            item.Exchange = orderParams.ExchSeg;
            item.Token = orderParams.Token;
            item.Product = MutualFundStores.uftactions.GetProdUiAliasName(orderParams.Product);
            item.PriceType = orderParams.PriceType;
            item.CustFirm = orderParams.CustFirm;
            item.PCode = orderParams.ParticId;
            item.OrdDuration = orderParams.OrdDuration;
            item.Account = orderParams.AcctId;
            item.OrderStatus = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.OrdStatus);
            item.User = orderParams.UserId;

            // The spread token is set before the scrip lookup below because GetScripData takes it
            // as an argument.
            if (orderParams.ShouldSerializeSpreadToken())
                item.DSToken = orderParams.SpreadToken;
            
            // The lookup may still yield null for an unknown scrip. The price and quantity
            // conversions below then receive a null scripInfo.
            if (item.ScripInfo == null)
                item.ScripInfo = MutualFundStores.uftactions.GetScripData(item.PriceType, item.Exchange, item.TradingSymbol, item.Token, item.DSToken);
            
            //Set scrip values to item, For Conversions
            if (item.ScripInfo != null)
            {
                scripInfo = item.ScripInfo;
                item.PreciPoints = item.ScripInfo.PreciPoints;
            }
            // Prices arrive in paisa and are converted using the scrip's data. The main quantity
            // goes through the plugin's own conversion, not the scrip-based display conversion
            // used for the other quantities.
            item.Quantity = MutualFundUtils.GetActualQty(orderParams.QtyToFill);
            item.Price = GeneralConvertor.ConvertPaisaToRupees(orderParams.PriceToFill, scripInfo);
            item.ReportType = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.ReportType);
            item.TransactionType = GeneralConvertor.GetUITransType(orderParams.TransType);

            // Only "BUY" becomes "PURCHASE"; every other value, including an empty one, becomes
            // "REDEEM".
            if (item.TransactionType == "BUY")
                item.TransactionType = "PURCHASE";
            else
                item.TransactionType = "REDEEM";


            item.NorenTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime((long)orderParams.NorenTimeStamp);
            item.NorenNSec = orderParams.NorenNsecs.ToString();
            item.BrokerId = orderParams.BrokerId;
            item.PanNum = orderParams.PanNum;
            item.OrdSrc = orderParams.OrdSrc;
            // curOrderText always mirrors the latest reject reason field. OrderText, set below,
            // changes only when that field is present, and IsRejected is derived from OrderText.
            item.curOrderText = orderParams.RejReason;

            if (orderParams.ShouldSerializeExchTimeStamp())
                item.ExchTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime((long)orderParams.ExchTimeStamp, "NA");

            if (orderParams.ShouldSerializeRejReason())
                item.OrderText = orderParams.RejReason;

            if (orderParams.ShouldSerializeGuiStatus())
                item.UIStatus = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.GuiStatus);
            
            // The trigger-pending status is shown to fund users as "Payment Pending".
            if (item.UIStatus == ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eTRIGGER_AWAITING))
                item.UIStatus = "Payment Pending";

            if (orderParams.ShouldSerializeExchOrdNum())
                item.ExchOrderNumber = orderParams.ExchOrdNum;

            if (orderParams.ShouldSerializeDiscQty())
                item.DiscQty = GeneralConvertor.GetDisplayQty(orderParams.DiscQty, scripInfo);

            if (orderParams.ShouldSerializeMktProtection())
                item.MktProtPerc = orderParams.MktProtection;

            if (orderParams.ShouldSerializeTriggerPrice())
                item.TriggerPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TriggerPrice, scripInfo);

            if (orderParams.ShouldSerializeBlPrice())
                item.StopPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BlPrice, scripInfo);

            if (orderParams.ShouldSerializeBpPrice())
                item.ProfitPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BpPrice, scripInfo);

            if (orderParams.ShouldSerializeTrailingPrice())
                item.TrailingPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TrailingPrice, scripInfo);

            if (orderParams.ShouldSerializeExchUserId())
                item.ExchUserId = orderParams.ExchUserId;

            if (orderParams.ShouldSerializeFillQty())
                item.FillQty = GeneralConvertor.GetDisplayQty(orderParams.FillQty, scripInfo);

            if (orderParams.ShouldSerializeCancelledQty())
                item.CancelQty = GeneralConvertor.GetDisplayQty(orderParams.CancelledQty, scripInfo);

            if (orderParams.ShouldSerializeFillAvgPrice())
                item.FillAvgPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillAvgPrice, scripInfo);

            if (orderParams.ShouldSerializeFillPrice())
                item.FillPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillPrice, scripInfo);

            if (orderParams.ShouldSerializeExchNsecs())
                item.NorenExchNSec = orderParams.ExchNsecs.ToString();

            if (orderParams.ShouldSerializeSnoNorenOrdNum())
                item.SnoNorenOrdNum = orderParams.SnoNorenOrdNum.ToString();

            if (orderParams.ShouldSerializeSnoOrdType())
                item.SnoOrderType = orderParams.SnoOrdType.ToString();


            if (orderParams.ShouldSerializeOrdRemarks())
                item.OrdRemarks = orderParams.OrdRemarks;

            if (orderParams.ShouldSerializeInteropExchSeg())
                item.InteropExchSeg = orderParams.InteropExchSeg;

            if (orderParams.ShouldSerializeRejBy())
                item.RejBy = orderParams.RejBy;


            if (orderParams.ShouldSerializeSrcUserId())
                item.ModifiedBy = orderParams.SrcUserId;

            // Example: Amo true gives "AMO" and false gives an empty string. If the field is
            // absent, IsAmoOrder keeps its default.
            if (orderParams.ShouldSerializeAmo())
                item.IsAmoOrder = orderParams.Amo ? "AMO" : string.Empty;

            if (orderParams.ShouldSerializeTotalFillQty())
                item.TotalFillQty = GeneralConvertor.GetDisplayQty(orderParams.TotalFillQty, scripInfo);

            if (orderParams.ShouldSerializeExchUserInfo())
                item.ExchUserInfo = orderParams.ExchUserInfo.ToString();

            if (orderParams.ShouldSerializeDpTrans())
                item.DpTrans = orderParams.DpTrans;

            if (orderParams.ShouldSerializePurchseType())
                item.PurchaseType = orderParams.PurchseType;

            if (orderParams.ShouldSerializeFoliono())
                item.FolioNo = orderParams.Foliono;

            if (orderParams.ShouldSerializeEuin())
                item.EUIN = orderParams.Euin;

            if (orderParams.ShouldSerializeKycStatus())
                item.kycstatus = orderParams.KycStatus.ToString();

            if (orderParams.ShouldSerializeIpAddr())
                item.IpAddress = orderParams.IpAddr;

            if (orderParams.ShouldSerializeXsipMandateId())
                item.xsipmandateid = orderParams.XsipMandateId;

            if (orderParams.ShouldSerializeSipStartDate())
                item.sipstartdate = orderParams.SipStartDate;

            if (orderParams.ShouldSerializeSipEndDate())
                item.sipenddate = orderParams.SipEndDate;

            if (orderParams.ShouldSerializeSipFrequencyType())
                item.sipFreqType = orderParams.SipFrequencyType;

            if (orderParams.ShouldSerializeBrokerage())
                item.brokerage = orderParams.Brokerage;

            if (orderParams.ShouldSerializeFirstorderflag())
                item.firstordflag = orderParams.Firstorderflag.ToString();

            // The instalment count, ExchUserId, DSToken, interop segment, SNO fields, AMO flag and
            // ExchUserInfo are set only here. UpdateOrderItem leaves them as first received.
            if (orderParams.ShouldSerializeNoOfInstalments())
                item.Duration = orderParams.NoOfInstalments;

            if (orderParams.ShouldSerializeStreamId())
                item.StreamIdUrl = orderParams.StreamId;

            // A non-blank reject text marks the item rejected. With no RejReason field, OrderText
            // stays at its default and the item is not marked rejected.
            item.IsRejected = (string.IsNullOrWhiteSpace(item.OrderText)) ? false : true;
            return item;
        }

        /// <summary>
        /// Empties the grids and the order map. scripsmap is kept, so tokens already requested are
        /// not requested again. Requires a constructed OrderStore, because the collections are null
        /// until then.
        /// </summary>
        public static void ClearMap()
        {
            OpenOrders.Clear();
            SipOrders.Clear();
            OrdersMap.Clear();
        }

        /// <summary>
        /// Maps a one-letter depository code to its display name by exact, case-sensitive match.
        /// "C" gives "CDSL", while "c", null or any other code gives an empty string.
        /// </summary>
        public static string GetDPTrans(string dptrans)
        {
            if (dptrans == "C")
            {
                return "CDSL";
            }
            if(dptrans == "N")
            {
                return "NSDL";
            }
            if(dptrans == "P")
            {
                return "PHYSICAL";
            }
            return string.Empty;
        }

        /// <summary>
        /// Refreshes the changing fields of an existing item from a later broadcast. The order
        /// number, symbol, token, exchange, account and other identity fields keep their creation
        /// values. Conversions use the scrip data saved on the item at creation, which is not
        /// looked up again here, so a null saved then stays null. Neither caller in this class uses
        /// the returned value.
        /// </summary>
        internal static bool UpdateOrderItem(ref MFOrderBookItem item, OmsProtos.SafBroadcastParams orderParams)
        {
            ScripData scripInfo = null;
            bool bIsFilled = false;

            // A null item or message leaves everything untouched and returns false.
            if (item == null || orderParams == null) return bIsFilled;

            item.KidId = orderParams.NorenKidId;
            item.PriceType = orderParams.PriceType;
            item.OrdDuration = orderParams.OrdDuration;
            item.OrderStatus = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.OrdStatus);

            if (item.ScripInfo != null)
                scripInfo = item.ScripInfo;

            item.Quantity = MutualFundUtils.GetActualQty(orderParams.QtyToFill);
            item.Price = GeneralConvertor.ConvertPaisaToRupees(orderParams.PriceToFill, scripInfo);
            item.ReportType = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.ReportType);
            item.NorenTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime((long)orderParams.NorenTimeStamp);
            item.NorenNSec = orderParams.NorenNsecs.ToString();
            item.OrdSrc = orderParams.OrdSrc;
            item.curOrderText = orderParams.RejReason;

            if (orderParams.ShouldSerializeExchTimeStamp())
                item.ExchTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime((long)orderParams.ExchTimeStamp, "NA");

            if (orderParams.ShouldSerializeSpreadTradingSymbol())
                item.SpreadTrdSymbol = orderParams.SpreadTradingSymbol;

            if (orderParams.ShouldSerializeRejReason())
                item.OrderText = orderParams.RejReason;

            if (orderParams.ShouldSerializeGuiStatus())
                item.UIStatus = ApiConstants.GetPluginDescription((ApiConstants.OrderStatus)orderParams.GuiStatus);
            
            // This check runs even when GuiStatus is absent. In that case the previous UIStatus is
            // kept, and it was already mapped when it was set.
            if (item.UIStatus == ApiConstants.GetPluginDescription(ApiConstants.OrderStatus.eTRIGGER_AWAITING))
                item.UIStatus = "Payment Pending";

            if (orderParams.ShouldSerializeExchOrdNum())
                item.ExchOrderNumber = orderParams.ExchOrdNum;

            if (orderParams.ShouldSerializeDiscQty())
                item.DiscQty = GeneralConvertor.GetDisplayQty(orderParams.DiscQty, scripInfo);

            if (orderParams.ShouldSerializeMktProtection())
                item.MktProtPerc = orderParams.MktProtection;

            if (orderParams.ShouldSerializeTriggerPrice())
                item.TriggerPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TriggerPrice, scripInfo);

            if (orderParams.ShouldSerializeBlPrice())
                item.StopPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BlPrice, scripInfo);

            if (orderParams.ShouldSerializeBpPrice())
                item.ProfitPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BpPrice, scripInfo);

            if (orderParams.ShouldSerializeTrailingPrice())
                item.TrailingPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TrailingPrice, scripInfo);

            if (orderParams.ShouldSerializeFillQty())
                item.FillQty = GeneralConvertor.GetDisplayQty(orderParams.FillQty, scripInfo);

            if (orderParams.ShouldSerializeCancelledQty())
                item.CancelQty = GeneralConvertor.GetDisplayQty(orderParams.CancelledQty, scripInfo);

            if (orderParams.ShouldSerializeFillPrice())
                item.FillPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillPrice, scripInfo);

            if (orderParams.ShouldSerializeFillAvgPrice())
                item.FillAvgPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillAvgPrice, scripInfo);

            if (orderParams.ShouldSerializeExchNsecs())
                item.NorenExchNSec = orderParams.ExchNsecs.ToString();

            if (orderParams.ShouldSerializeOrdRemarks())
                item.OrdRemarks = orderParams.OrdRemarks;

            if (orderParams.ShouldSerializeRejBy())
                item.RejBy = orderParams.RejBy;

            if (orderParams.ShouldSerializeSrcUserId())
                item.ModifiedBy = orderParams.SrcUserId;

            if (orderParams.ShouldSerializeTotalFillQty())
                item.TotalFillQty = GeneralConvertor.GetDisplayQty(orderParams.TotalFillQty, scripInfo);

            // The auction number is copied only on updates; AddOrderItem does not set it.
            if (orderParams.ShouldSerializeAuNum())
                item.auctionNum = orderParams.AuNum.ToString();

            if (orderParams.ShouldSerializeDpTrans())
                item.DpTrans = orderParams.DpTrans;

            if (orderParams.ShouldSerializePurchseType())
                item.PurchaseType = orderParams.PurchseType;

            if (orderParams.ShouldSerializeFoliono())
                item.FolioNo = orderParams.Foliono;

            if (orderParams.ShouldSerializeEuin())
                item.EUIN = orderParams.Euin;

            if (orderParams.ShouldSerializeKycStatus())
                item.kycstatus = orderParams.KycStatus.ToString();

                if (orderParams.ShouldSerializeIpAddr())
                item.IpAddress = orderParams.IpAddr;

            if (orderParams.ShouldSerializeXsipMandateId())
                item.xsipmandateid = orderParams.XsipMandateId;

            if (orderParams.ShouldSerializeSipStartDate())
                item.sipstartdate = orderParams.SipStartDate;

            if (orderParams.ShouldSerializeSipEndDate())
                item.sipenddate = orderParams.SipEndDate;

            if (orderParams.ShouldSerializeSipFrequencyType())
                item.sipFreqType = orderParams.SipFrequencyType;

            if (orderParams.ShouldSerializeBrokerage())
                item.brokerage = orderParams.Brokerage;

            if (orderParams.ShouldSerializeFirstorderflag())
                item.firstordflag = orderParams.Firstorderflag.ToString();


            if (item.OrderState != item.OrderState)
                bIsFilled = true;

            item.IsRejected = (string.IsNullOrWhiteSpace(item.OrderText)) ? false : true;

            if (orderParams.ShouldSerializeStreamId())
                item.StreamIdUrl = orderParams.StreamId;

            return bIsFilled;
        }
    }
}
