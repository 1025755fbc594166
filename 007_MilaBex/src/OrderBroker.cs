using System.Collections.Generic;
using System.Text;

using CozyMQFramework;
using CozyMQSpace.Core.Utils;
using OmsProtos;
using ProtoBuf;
using SyreVex;

using static MilaBex.NorenConstants;

namespace MilaBex
{
    /// <summary>
    /// The request layer of the order endpoint: orders placed, modified and cancelled (the
    /// acknowledgement, an OrderAck, reaches NorenApiNotify.OnPlaceOrderResponse with the echo
    /// tag), and the subscriptions of the order and fill updates (OSW_UPD, OSW_USO, OSW_FILL,
    /// OSW_ANC, keyed [topic, entity]) that the order endpoint's routing hands to the notifier.
    /// The terminal holds one instance for the orders (also the plug-ins' IOrderApi); the
    /// subscriptions are static.
    /// </summary>
    public class OrderBroker : IOrderApi
    {
        const string CntOrderTopic = "CNT_ORD";
        const string CntTradeTopic = "CNT_TRD";
        const string DlrNetPosTopic = "DLR_NETPOS";
        const string PositionConversionKey = "swPosConv";
        const string AcceptRejectKey = "swAccRejOrd";
        const string SnoCloseKey = "swSnoClsOrd";
        const string ReGenerateKey = "swRgnOrd";
        const string FillAccountModifyKey = "swMdfyFllAcct";
        const string TradeBustKey = "swTrdBst";

        /// <summary>The terminal sends its location id with the orders (a setting of the broker).</summary>
        public static bool bEnblLocId;

        static NorenApiMain Api => NorenStore.m_NorenApiMain;

        static byte[] Echo(string tag)
        {
            return string.IsNullOrEmpty(tag) ? null : Encoding.ASCII.GetBytes(tag);
        }

        #region Orders

        /// <summary>
        /// Places an order. The order is stamped with this user when it names none; an order on an
        /// account the terminal does not allow the action on is not sent. echoTag comes back with
        /// the acknowledgement; iOrdWindow and the instrument name go to the log.
        /// </summary>
        public bool PlaceNewOrder(PlaceOrderParams order, int iOrdWindow = 0, string echoTag = null, string instrumentName = null)
        {
            NorenApiMain api = Api;
            if (api == null || order == null)
                return false;
            if (!NorenUtils.IsActionAllowed(order.AcctId, "PlaceOrder"))
            {
                NorenUtils.AddToLog("Order not allowed on account " + order.AcctId, api._order_endpoint, LogMsgType.Error);
                return false;
            }
            if (string.IsNullOrEmpty(order.UserId))
                order.UserId = api.srcUserId;

            string about = "Place order " + order.TransType + " " + order.QtyToFill + " " + order.TradingSymbol + " " + instrumentName + " (" + iOrdWindow + ")";
            return api.NorenApi_SendRequest(about, api._order_endpoint, NOREN_REQ_PLACE_ORDER, UFT_Convertor.ProtoSerialize(order), Echo(echoTag));
        }

        /// <summary>Modifies an open order; its acknowledgement reaches the notifier as a placement's does.</summary>
        public bool SendReqToModifyOrder(ModifyOrderParams order, bool bModifyFlag = false, string exchange = "")
        {
            NorenApiMain api = Api;
            if (api == null || order == null)
                return false;
            if (string.IsNullOrEmpty(order.SrcUserId))
                order.SrcUserId = api.srcUserId;

            api.RegisterRequest(NOREN_REQ_MODIFY_ORDER, new NorenPlaceOrderRequest(), api._order_endpoint);
            return api.NorenApi_SendRequest("Modify order " + order.NorenOrdNum + " " + exchange, api._order_endpoint,
                NOREN_REQ_MODIFY_ORDER, UFT_Convertor.ProtoSerialize(order), Echo(order.NorenOrdNum.ToString()));
        }

        /// <summary>Cancels an order (bMultiOrd: one of several cancelled together, only logged).</summary>
        public bool CancelOrder(CancelOrderParams order, bool bMultiOrd = false, string exchange = "")
        {
            NorenApiMain api = Api;
            if (api == null || order == null)
                return false;
            if (string.IsNullOrEmpty(order.SrcUserId))
                order.SrcUserId = api.srcUserId;

            api.RegisterRequest(NOREN_REQ_CANCEL_ORDER, new NorenPlaceOrderRequest(), api._order_endpoint);
            return api.NorenApi_SendRequest("Cancel order " + order.NorenOrdNum + " " + exchange + (bMultiOrd ? " (multi)" : string.Empty),
                api._order_endpoint, NOREN_REQ_CANCEL_ORDER, UFT_Convertor.ProtoSerialize(order), Echo(order.NorenOrdNum.ToString()));
        }

        /// <summary>Accepts or rejects an order that waits for the dealer's approval.</summary>
        public static bool SendReqToAcceptRejOrder(string orderNum, bool bAccept)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            KeyFields fields = new KeyFields { SrcUserId = api.srcUserId };
            fields.Keys.Add(orderNum ?? string.Empty);
            fields.Keys.Add(bAccept ? "ACCEPT" : "REJECT");
            api.RegisterRequest(AcceptRejectKey, new NorenPlaceOrderRequest(), api._order_endpoint);
            return api.NorenApi_SendRequest((bAccept ? "Accept order " : "Reject order ") + orderNum, api._order_endpoint,
                AcceptRejectKey, UFT_Convertor.ProtoSerialize(fields), Echo(orderNum));
        }

        /// <summary>
        /// Converts a position to another product; the server answers with an Ack. The message
        /// names no user, so it goes on the request endpoint, the logged-in session's.
        /// </summary>
        public static bool SendPositionConversion(OraProductConversion conversion, OnResponse callback, string tag)
        {
            return ReqBroker.Request<Ack>("Position conversion " + conversion?.TradingSymbol, PositionConversionKey, conversion, callback, tag);
        }

        /// <summary>Squares off the positions given (swSqrOff; expiring ones by NavDate), on the session's request endpoint as the conversion.</summary>
        public static bool SendExpirySquareOff(OnResponse callback, RedSqroff squareOff)
        {
            return ReqBroker.Request<OrderAck>("Expiry square-off " + squareOff?.AcctId, NOREN_REQ_AUTO_SQUARE_OFF, squareOff, callback, squareOff?.AcctId);
        }

        /// <summary>Closes the bracket/cover (SNO) order the message names (the screens send the order's own message).</summary>
        public static bool SendSnoCloseOrders(IExtensible order)
        {
            return ReqBroker.Request("Close SNO order", SnoCloseKey, order, null, Api?._order_endpoint);
        }

        /// <summary>Sends the order the message names to the exchange again (one rejected or stuck at the OMS).</summary>
        public static bool SendReGenerateOrders(IExtensible order)
        {
            return ReqBroker.Request("Regenerate order", ReGenerateKey, order, null, Api?._order_endpoint);
        }

        /// <summary>
        /// Moves a fill to another account (AcctId: the new one), or with bTradeBust busts it and
        /// allocates it there; the server answers with an OrderAck, the order number as the echo.
        /// </summary>
        public static bool SendFillAccountModify(OnResponse callback, OraFillModCanParams fill, bool bTradeBust)
        {
            return ReqBroker.Request<OrderAck>((bTradeBust ? "Trade bust " : "Modify fill account ") + fill?.FillId + " -> " + fill?.AcctId,
                bTradeBust ? TradeBustKey : FillAccountModifyKey, fill, callback, fill?.NorenOrdNum.ToString(), Api?._order_endpoint);
        }

        #endregion

        #region Subscriptions

        static readonly string[] OrderTopics = { SUB_ORDER_UPDATE, SUB_ORDER_UNSOL, SUB_FILL_UPDATE, SUB_OFS_ORDER_UPDATE };

        /// <summary>
        /// The order and fill updates of the entity (a user, or an account) on the order endpoint.
        /// With bBlockStoplossSubscription the unsolicited updates (OSW_USO, e.g. stop-loss
        /// triggers) are left out.
        /// </summary>
        public static bool AddOrderSubscription(string entity, bool bBlockStoplossSubscription)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            bool ok = true;
            foreach (string topic in OrderTopics)
            {
                if (bBlockStoplossSubscription && topic == SUB_ORDER_UNSOL)
                    continue;
                ok &= api.NorenApi_AddSubscription(topic, api._order_endpoint, new[] { entity ?? api.srcUserId }, null);
            }
            return ok;
        }

        /// <summary>Makes the order subscriptions again for the entity (after its accounts changed).</summary>
        public static bool Refresh_OrdTrdSub_On_RefreshEntity(string entity)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            foreach (string topic in OrderTopics)
                api.NorenApi_RemoveSubscription(topic, api._order_endpoint, new[] { entity ?? api.srcUserId }, true);
            return AddOrderSubscription(entity, false);
        }

        /// <summary>The orders and trades of an account as the CNT book shows them (NorenApiNotify.OnGetCNT*Update).</summary>
        public static bool AddCNTOrderSubscription(string accountId)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            bool ok = api.NorenApi_AddSubscription(CntOrderTopic, api._order_endpoint, new[] { accountId }, new CntUpdateCallback(false));
            return api.NorenApi_AddSubscription(CntTradeTopic, api._order_endpoint, new[] { accountId }, new CntUpdateCallback(true)) && ok;
        }

        public static bool RemoveCNTOrderSubscription(string accountId)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            bool ok = api.NorenApi_RemoveSubscription(CntOrderTopic, api._order_endpoint, new[] { accountId }, true);
            return api.NorenApi_RemoveSubscription(CntTradeTopic, api._order_endpoint, new[] { accountId }, true) && ok;
        }

        /// <summary>The net positions of the dealer's investors (or of the entity given), to the callback.</summary>
        public static bool AddDlrNetPosSubscriptionForInvestor(CozyDeviceCallback callback, string entity, bool bStore)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            string[] key = { string.IsNullOrEmpty(entity) ? api.srcUserId : entity };
            return api.NorenApi_AddSubscription(DlrNetPosTopic, api._order_endpoint, key, callback);
        }

        /// <summary>Ends the dealer's net-position subscription of this user.</summary>
        public static bool RemoveMasterPosSub()
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_RemoveSubscription(DlrNetPosTopic, api._order_endpoint, new[] { api.srcUserId }, true);
        }

        /// <summary>Decodes the CNT pushes and hands them to the notifier.</summary>
        sealed class CntUpdateCallback : CozyDeviceCallback
        {
            readonly bool m_bTrades;

            public CntUpdateCallback(bool bTrades)
            {
                m_bTrades = bTrades;
            }

            public override void OnElseMsgNotify(string[] sSubScriptionKey, Msg Payload)
            {
                NorenApiNotify notifier = NorenStore.m_NorenApiMain?.m_NorenAppNotifier;
                if (notifier != null)
                {
                    if (m_bTrades)
                    {
                        FillBroadcastParams fill = UFT_Convertor.ProtoDeSerializer<FillBroadcastParams>(Payload.Data, Payload.Offset, Payload.Size, true);
                        if (fill != null)
                            notifier.OnGetCNTTradeUpdate(fill, sSubScriptionKey);
                    }
                    else
                    {
                        SafBroadcastParams order = UFT_Convertor.ProtoDeSerializer<SafBroadcastParams>(Payload.Data, Payload.Offset, Payload.Size, true);
                        if (order != null)
                            notifier.OnGetCNTOrderUpdate(order, sSubScriptionKey);
                    }
                }
                base.OnElseMsgNotify(sSubScriptionKey, Payload);
            }
        }

        #endregion
    }
}
