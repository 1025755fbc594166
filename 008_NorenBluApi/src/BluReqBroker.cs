/*
 * Builds and sends Blu requests and subscriptions through the shared m_NorenApiMain of the current
 * NorenBluApiMain. A method that expects a reply first registers the caller's OnResponse under a
 * request-name constant, wrapped in a NorenApiResponse typed to the reply message. It then
 * serializes a proto payload with UFT_Convertor and sends it under the same request name, along
 * with a message or key string and optional echoback or target bytes. Subscription methods instead
 * pass a topic, key parts and an On*Inst handler of the current holder to
 * NorenApi_AddSubscription. MilaBex is read afresh on every access, so each call reaches whichever
 * holder is current at that moment. Methods return true once they complete; the few wrapped in
 * try/catch return false on any exception, and the rest let exceptions propagate.
 */
using System;
using System.Text;

using MilaBex;
using OmsProtos;
using ApiConstants = NorenBluApi.NorenBluConstants;


namespace NorenBluApi
{
    /// <summary>
    /// Request Brokers
    /// </summary>
    public static class BluReqBroker
    {
        // The NorenBluApiMain built most recently; its m_NorenApiMain and On*Inst handlers serve every call here.
        static NorenBluApiMain MilaBex => BluApiHolder.Current;

        #region Subscription

        /// <summary>
        /// Subscribes to the Blu line broadcast topic with key parts made of the line bucket
        /// followed by the session's srcUserId. Matching messages are decoded as BluBroadcastParams
        /// and passed to OnBluLineUpatesInst. The result of the subscription call is not checked,
        /// so true is returned in every case that does not throw.
        /// </summary>
        public static bool AddBluLineSubscription()
        {
            MilaBex.m_NorenApiMain.NorenApi_AddSubscription(ApiConstants.sBluLineBrdcstTopic,
                MilaBex.m_NorenApiMain._req_endpoint,
                new string[] { ApiConstants.sBluLineBrdcstBkt,
                    MilaBex.m_NorenApiMain.srcUserId },
                new NorenApiSubscription<BluBroadcastParams>(MilaBex.OnBluLineUpatesInst));

            return true;
        }

        /// <summary>
        /// Unlike the line and alert subscriptions, the key here is the global-pause bucket alone
        /// with no user id appended. Messages are decoded as AlgoExecutorStatus, the same type that
        /// BluGetGlobalPauseRequest registers for its one-off reply.
        /// </summary>
        public static bool AddBluLineGlobalPauseSubscription()
        {
            MilaBex.m_NorenApiMain.NorenApi_AddSubscription(ApiConstants.sGlobalPauseBroadcast,
                MilaBex.m_NorenApiMain._req_endpoint,
                new string[] { ApiConstants.sGlobalPauseBkt },
                new NorenApiSubscription<AlgoExecutorStatus>(MilaBex.OnBluGlobalPauseInst));

            return true;
        }

        /// <summary>
        /// Subscribes to line alerts with the alert key and srcUserId as key parts; messages are
        /// decoded as BluAlert and handed to OnAlertUpdatesInst.
        /// </summary>
        public static bool AddAlertSubscription()
        {
            MilaBex.m_NorenApiMain.NorenApi_AddSubscription(ApiConstants.sLineAlertTopic,
                MilaBex.m_NorenApiMain._req_endpoint,
                new string[] { ApiConstants.sLineAlertKey,
                    MilaBex.m_NorenApiMain.srcUserId },
                new NorenApiSubscription<BluAlert>(MilaBex.OnAlertUpdatesInst));

            return true;
        }

        #endregion

        #region Alert Operations
        /// <summary>
        /// Places an alert by sending the caller's BluAlert under sBluSetAlertReq, with strmsg as
        /// the message string and no echoback. The reply is decoded as OiStatus, not as BluAlert.
        /// </summary>
        public static bool BluSendAlertReq(string strmsg, BluAlert blualertinfo, OnResponse onPlaceALertResponse)
        {
            
            // Registration precedes the send here, as in every method of this class that expects a
            // reply, so the handler is registered under the request name before the request goes
            // out.
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluSetAlertReq,
                new NorenApiResponse<OiStatus>(onPlaceALertResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BluAlert>(blualertinfo);


            MilaBex.m_NorenApiMain.NorenApi_SendRequest(strmsg, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sBluSetAlertReq, byCarrier, null);

            return true;
        }

        /// <summary>
        /// Requests every alert for the session user; each reply is decoded as BluAlert for the
        /// callback.
        /// </summary>
        public static bool GetAllBluAlert(string strmsg, OnResponse OnGetAllAlertResponse)
        {
            KeyFields fields = new KeyFields();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluGetAlertReq,
                new NorenApiResponse<BluAlert>(OnGetAllAlertResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            // The only field set on the KeyFields payload is SrcUserId, copied from the session;
            // strmsg travels separately as the message string.
            fields.SrcUserId = MilaBex.m_NorenApiMain.srcUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<KeyFields>(fields);


            MilaBex.m_NorenApiMain.NorenApi_SendRequest(strmsg, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sBluGetAlertReq, byCarrier, null);


            return true;
        }

        /// <summary>
        /// Has the same shape as BluSendAlertReq: the caller's BluAlert is sent whole, the reply is
        /// decoded as OiStatus, and only the request name sBluModifyAlertReq differs.
        /// </summary>
        public static bool SendModifyBluAlert(string strmsg, BluAlert blualertinfo, OnResponse OnModifyAlertResponse)
        {          
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluModifyAlertReq,
                new NorenApiResponse<OiStatus>(OnModifyAlertResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BluAlert>(blualertinfo);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(strmsg, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sBluModifyAlertReq, byCarrier, null);

            return true;
        }
        #endregion

        /// <summary>
        /// Sends an AlgoExecutorStatus under sGTBluExeStatusReq and registers the reply as
        /// AlgoExecutor, a different type from the request. The message string is always
        /// String.Empty.
        /// </summary>
        public static bool SendGtBluAlgoExeRequest(AlgoExecutorStatus algoExecutor, OnResponse OnModifyAlertResponse,string strechoback ="")
        {
            byte[] byCarrier;
            // byEchoback stays null when strechoback is null or empty, which includes the default
            // "", so no echoback is sent. Otherwise the string is ASCII-encoded, so "ab1" becomes
            // the three bytes 0x61 0x62 0x31, and non-ASCII characters become '?'.
            byte[] byEchoback=null;
            if (!string.IsNullOrEmpty(strechoback))
            {
                 byEchoback = Encoding.ASCII.GetBytes(strechoback);
            }
            
            // Writes the session's user id into the caller's own object, replacing any SrcUserId
            // the caller had set before the object is serialized.
            algoExecutor.SrcUserId = MilaBex.m_NorenApiMain.srcUserId;

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGTBluExeStatusReq,
                new NorenApiResponse<AlgoExecutor>(OnModifyAlertResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            byCarrier= UFT_Convertor.ProtoSerialize<AlgoExecutorStatus>(algoExecutor);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(String.Empty, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sGTBluExeStatusReq, byCarrier, byEchoback);

            return true;
        }

        /// <summary>
        /// Deletes the OI with the given id. The callback comes first in the parameter list and the
        /// id second. The message string is the fixed sDeleteOiSdr constant. Any exception thrown
        /// while registering, serializing or sending is swallowed and reported as false.
        /// </summary>
        public static bool SendDeleteOIReq( OnResponse OnDeleteOiResponse, string OiId)
        {
            try
            {
                OiDeletion oiDel = new OiDeletion();

                MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sDeleteOiReq,
                    new NorenApiResponse<OiStatus>(OnDeleteOiResponse),
                    MilaBex.m_NorenApiMain._req_endpoint);

                // OiId is the only field set on the deletion payload.
                oiDel.OiId = OiId;

                byte[] byCarrier = UFT_Convertor.ProtoSerialize<OiDeletion>(oiDel);

                MilaBex.m_NorenApiMain.NorenApi_SendRequest(ApiConstants.sDeleteOiSdr, MilaBex.m_NorenApiMain._req_endpoint,
                    ApiConstants.sDeleteOiReq, byCarrier, null);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a BasketOrderParams whose only set field is LineOwnerUserId. bTarget is passed as
        /// the final send argument, the slot other methods use for echoback, and the message string
        /// is null.
        /// </summary>
        public static bool BluGetLineUserDetails( OnResponse OnGetLineUserDetails, BasketOrderAck oBaskOrdAck, byte[] bTarget, string sLineOwnerUserId)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketLineReq,
                new NorenApiResponse<BluBroadcastParams>(OnGetLineUserDetails),
                MilaBex.m_NorenApiMain._req_endpoint);
          
            oBaskOrdParam.LineOwnerUserId = sLineOwnerUserId;
            
            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sGetBasketLineReq, byCarrier, bTarget);

            return true;

        }

        /// <summary>
        /// Requests details for one basket order, setting only BasketOrderId in the payload. The
        /// key passed as the message string is sGetBasketOrderKeyBcastPrefix followed by the id in
        /// decimal.
        /// </summary>
        public static bool BluGetLineDetails(OnResponse OnGetLineDetails, UInt64 BasketOrderId, byte[] bTarget)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketLineDetailsReq,
                new NorenApiResponse<BluBroadcastParams>(OnGetLineDetails),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.BasketOrderId = BasketOrderId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            // For BasketOrderId 1001 the key is the prefix followed by "1001", with no separator
            // added between them.
            string BaksetOrderIdKey = ApiConstants.sGetBasketOrderKeyBcastPrefix + BasketOrderId.ToString();

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(BaksetOrderIdKey, MilaBex.m_NorenApiMain._req_endpoint,
                ApiConstants.sGetBasketLineDetailsReq, byCarrier, bTarget);

            return true;
        }

        /// <summary>
        /// Shares the request name sGetBasketOrderReq with BluGetBasketOrderUpdateForUser. This
        /// variant identifies the basket by BasketOrderId, sends no message string, and passes
        /// Echoback through unchanged, null by default.
        /// </summary>
        public static bool BluGetBasketOrderUpdate(OnResponse GetBaksetOrderUpdate, UInt64 BasketOrderId, byte[] Echoback=null)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketOrderReq,
                new NorenApiResponse<BluBroadcastParams>(GetBaksetOrderUpdate),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.BasketOrderId = BasketOrderId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            string BaksetOrderIdKey = BasketOrderId.ToString();

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sGetBasketOrderReq, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// Uses the same request name as BluGetBasketOrderUpdate, but the payload carries the
        /// session's UserId instead of a BasketOrderId. Echoback is passed through as given.
        /// </summary>
        public static bool BluGetBasketOrderUpdateForUser(OnResponse GetBasketsForUser, byte[] Echoback)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketOrderReq,
                new NorenApiResponse<BluBroadcastParams>(GetBasketsForUser),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.UserId = MilaBex.m_NorenApiMain.srcUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            string UserIdKey = MilaBex.m_NorenApiMain.srcUserId;

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sGetBasketOrderReq, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// The only request in this class sent with no payload at all: both the message string and
        /// the carrier are null, and only Echoback is supplied. Replies are decoded as
        /// BluBroadcastParams.
        /// </summary>
        public static bool BluGetAllBasketOrderUpdateForUser(OnResponse GetBasketsForUser, byte[] Echoback)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetAllBasketOrderRequest,
                new NorenApiResponse<BluBroadcastParams>(GetBasketsForUser),
                MilaBex.m_NorenApiMain._req_endpoint);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sGetAllBasketOrderRequest, null, Echoback);

            return true;
        }

        /// <summary>
        /// Fills the payload with the session's broker id and region, and builds the key from
        /// sGetBasketOrderForBklrKeyBcastPrefix plus srcRegion. For example, region "R1" gives the
        /// prefix followed by "R1".
        /// </summary>
        public static bool BluGetBasketOrderUpdateForRegion(OnResponse GetBasketsForUser, byte[] Echoback)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketOrderReqForBklr,
                new NorenApiResponse<BluBroadcastParams>(GetBasketsForUser),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.BrokerId = MilaBex.m_NorenApiMain.srcBrokerId;
            oBaskOrdParam.Region = MilaBex.m_NorenApiMain.srcRegion;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            string RegionKey = ApiConstants.sGetBasketOrderForBklrKeyBcastPrefix + MilaBex.m_NorenApiMain.srcRegion;

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(RegionKey, MilaBex.m_NorenApiMain._req_endpoint,
              ApiConstants.sGetBasketOrderReqForBklr, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// Registers and sends under the same sGetBasketOrderReqForBklr name as the region variant.
        /// Only BrokerId is set, and the key uses the broker prefix plus srcBrokerId, so the two
        /// calls differ only in payload and key.
        /// </summary>
        public static bool BluGetBasketOrderUpdateForBroker(OnResponse GetBasketsForUser, byte[] Echoback)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketOrderReqForBklr,
               new NorenApiResponse<BluBroadcastParams>(GetBasketsForUser),
               MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.BrokerId = MilaBex.m_NorenApiMain.srcBrokerId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            string BrokerKey = ApiConstants.sGetBasketOrderForBrokerKeyBcastPrefix + MilaBex.m_NorenApiMain.srcBrokerId;

         
            MilaBex.m_NorenApiMain.NorenApi_SendRequest(BrokerKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sGetBasketOrderReqForBklr, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// Sends the session UserId under sGetBasketLineForUserReq with a null message string and
        /// no echoback.
        /// </summary>
        public static bool BluGetSubLineUserDetails(OnResponse OnGetBasketUnderlineforUserResponse)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketLineForUserReq,
                new NorenApiResponse<BluBroadcastParams>(OnGetBasketUnderlineforUserResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.UserId = MilaBex.m_NorenApiMain.srcUserId;
           

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
              ApiConstants.sGetBasketLineForUserReq, byCarrier, null);

            return true;
        }

        /// <summary>
        /// Builds the same payload and arguments as BluGetLineUserDetails, including bTarget in the
        /// final slot, and differs only in registering and sending under sGetBasketLineByTimerReq.
        /// </summary>
        public static bool BluGetLineUserDetailsOnTimer(OnResponse OnGetLineUserDetails, 
            BasketOrderAck oBaskOrdAck, byte[] bTarget, string sLineOwnerUserId)
        {
            BasketOrderParams oBaskOrdParam =new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketLineByTimerReq,
           new NorenApiResponse<BluBroadcastParams>(OnGetLineUserDetails),
           MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.LineOwnerUserId = sLineOwnerUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
                       ApiConstants.sGetBasketLineByTimerReq, byCarrier, bTarget);

            return true;
        }

        /// <summary>
        /// Timer counterpart of BluGetSubLineUserDetails. It has the same UserId payload and no
        /// echoback, but is registered and sent under sGetBasketLineForUserbyTimerReq.
        /// </summary>
        public static bool BluGetSubLineUserDetailsOnTimer(OnResponse OnGetBasketUnderlineforUserResponse)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketLineForUserbyTimerReq,
                new NorenApiResponse<BluBroadcastParams>(OnGetBasketUnderlineforUserResponse),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.UserId = MilaBex.m_NorenApiMain.srcUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
              ApiConstants.sGetBasketLineForUserbyTimerReq, byCarrier, null);

            return true;
        }

        /// <summary>
        /// Timer counterpart of BluGetBasketOrderUpdateForUser, sending the same UserId payload and
        /// Echoback under sGetBasketTotalByTimerReq.
        /// </summary>
        public static bool BluGetBasketOrderUpdateForUserOnTimer(OnResponse GetBasketsForUser, byte[] Echoback)
        {
            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sGetBasketTotalByTimerReq,
                new NorenApiResponse<BluBroadcastParams>(GetBasketsForUser),
                MilaBex.m_NorenApiMain._req_endpoint);

            oBaskOrdParam.UserId = MilaBex.m_NorenApiMain.srcUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);

            string UserIdKey = MilaBex.m_NorenApiMain.srcUserId;

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(null, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sGetBasketTotalByTimerReq, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// Subscribes to updates for a single basket with three key parts: the line bucket,
        /// sBkrHeader and the basket order id string. Messages go to OnBluUpatesInst rather than
        /// OnBluLineUpatesInst, and the call passes false as its extra final argument.
        /// </summary>
        public static bool AddBluIdLineSubscription(string BasketOrdId)
        {
            MilaBex.m_NorenApiMain.NorenApi_AddSubscription(ApiConstants.sBluIdLineBrdcstTopic,
                MilaBex.m_NorenApiMain._req_endpoint,
                new string[] { ApiConstants.sBluLineBrdcstBkt, ApiConstants.sBkrHeader, BasketOrdId },
                new NorenApiSubscription<BluBroadcastParams>(MilaBex.OnBluUpatesInst), false);

            return true;
        }

        /// <summary>
        /// Repeats the key parts of AddBluIdLineSubscription element for element, along with the
        /// same false flag, so the removal addresses the same basket subscription. A change to the
        /// key in one method needs the same change in the other.
        /// </summary>
        public static bool RemoveBluIdLineSubscription(string BasketOrdId)
        {
            MilaBex.m_NorenApiMain.NorenApi_RemoveSubscription(ApiConstants.sBluIdLineBrdcstTopic,
                MilaBex.m_NorenApiMain._req_endpoint,
                new string[] { ApiConstants.sBluLineBrdcstBkt, ApiConstants.sBkrHeader, BasketOrdId },false);
               

            return true;
        }

        /// <summary>
        /// Queries the global pause state once, sending only the fixed key with no payload and no
        /// echoback. The reply is decoded as AlgoExecutorStatus, the type the global-pause
        /// subscription also uses.
        /// </summary>
        public static bool BluGetGlobalPauseRequest(OnResponse OnGetGlobalPause)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluGetGlobalPauseReq,
                new NorenApiResponse<AlgoExecutorStatus>(OnGetGlobalPause),
                MilaBex.m_NorenApiMain._req_endpoint);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(ApiConstants.sGetGlobalPauseKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sBluGetGlobalPauseReq, null, null);

            return true;
        }

        /// <summary>
        /// Sends the caller's BluTotBsktLmt unchanged under a fixed key and passes Echoback
        /// through. The reply is decoded as the same BluTotBsktLmt type.
        /// </summary>
        public static bool BluCheckBasketLimit(OnResponse OnChkBluBskLmt, BluTotBsktLmt bluTotBskt, byte[] Echoback)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluChkBasketLimitReq,
                new NorenApiResponse<BluTotBsktLmt>(OnChkBluBskLmt),
                MilaBex.m_NorenApiMain._req_endpoint);

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BluTotBsktLmt>(bluTotBskt);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(ApiConstants.sBluGetChkBasketLimitKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sBluChkBasketLimitReq, byCarrier, Echoback);

            return true;
        }

        /// <summary>
        /// Requests IOI orders with a BasketOrderParams holding only the session UserId, under the
        /// fixed sBluGetIoiOrdersKey and with no echoback.
        /// </summary>
        public static bool BluGetIoiOrders(OnResponse OnGetIOIOrder)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluGetIoiOrdersReq,
                new NorenApiResponse<BluBroadcastParams>(OnGetIOIOrder),
                MilaBex.m_NorenApiMain._req_endpoint);

            BasketOrderParams oBaskOrdParam = new BasketOrderParams();

            oBaskOrdParam.UserId = MilaBex.m_NorenApiMain.srcUserId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oBaskOrdParam);


            MilaBex.m_NorenApiMain.NorenApi_SendRequest(ApiConstants.sBluGetIoiOrdersKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sBluGetIoiOrdersReq, byCarrier, null);

            return true;
        }


        /// <summary>
        /// Registers through NorenApi_RegisterRequest rather than RegisterRequest, as
        /// LinkOrderToBlu and UnLinkOrderToBlu also do, and sends no payload. Any exception is
        /// caught and turned into false.
        /// </summary>
        public static bool GetFixRejectedOrders(OnResponse OnGetFixRjectedOrders)
        {
            try
            {
                MilaBex.m_NorenApiMain.NorenApi_RegisterRequest(ApiConstants.sBluGetFixRejectedOrdersReq,
                    new NorenApiResponse<FixRejectionParams>(OnGetFixRjectedOrders),
                    MilaBex.m_NorenApiMain._req_endpoint);

                MilaBex.m_NorenApiMain.NorenApi_SendRequest(ApiConstants.sBluGetFixRejectedOrdersKey, MilaBex.m_NorenApiMain._req_endpoint,
                   ApiConstants.sBluGetFixRejectedOrdersReq, null, null);

                return true;
            }
            catch
            {
                return false;
            }


        }

        /// <summary>
        /// Links an order using the caller-built BasketOrderParams, with sMsg as the message
        /// string. The reply is decoded as BasketOrderAck. Any exception during registration,
        /// serialization or sending yields false.
        /// </summary>
        public static bool LinkOrderToBlu(BasketOrderParams oParams, OnResponse OnOrderLink, string sMsg)
        {
            try
            {

                MilaBex.m_NorenApiMain.NorenApi_RegisterRequest(ApiConstants.sBluLinkNorenOrderReq,
                    new NorenApiResponse<BasketOrderAck>(OnOrderLink),
                    MilaBex.m_NorenApiMain._req_endpoint);

                byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oParams);

                // The echoback is the ASCII decimal text of NorenOrdNum. For example, order number
                // 98765 gives the five bytes of "98765". NorenOrdNum must therefore be readable on
                // oParams, which has to be non-null.
                byte[] byEchoback = Encoding.ASCII.GetBytes(oParams.NorenOrdNum.ToString());

                MilaBex.m_NorenApiMain.NorenApi_SendRequest(sMsg, MilaBex.m_NorenApiMain._req_endpoint,
                   ApiConstants.sBluLinkNorenOrderReq, byCarrier, byEchoback);

                return true;
            }
            catch
            {
                return false;
            }


        }

        /// <summary>
        /// Mirror of LinkOrderToBlu under sBluUnLinkNorenOrderReq. It uses the same payload, the
        /// same NorenOrdNum echoback and the same false-on-exception handling.
        /// </summary>
        public static bool UnLinkOrderToBlu(BasketOrderParams oParams, OnResponse OnOrderUnLink, string sMsg)
        {
            try
            {

                MilaBex.m_NorenApiMain.NorenApi_RegisterRequest(ApiConstants.sBluUnLinkNorenOrderReq,
                    new NorenApiResponse<BasketOrderAck>(OnOrderUnLink),
                    MilaBex.m_NorenApiMain._req_endpoint);

                byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(oParams);

                byte[] byEchoback = Encoding.ASCII.GetBytes(oParams.NorenOrdNum.ToString());

                MilaBex.m_NorenApiMain.NorenApi_SendRequest(sMsg, MilaBex.m_NorenApiMain._req_endpoint,
                   ApiConstants.sBluUnLinkNorenOrderReq, byCarrier, byEchoback);

                return true;
            }
            catch
            {
                return false;
            }


        }

        /// <summary>
        /// Checks aggregated fills for one basket, sending a BluAggrFillsInfo with only
        /// BasketOrderId set. The reply is decoded as the same type.
        /// </summary>
        public static bool BluCheckAggregatedFills(OnResponse OnAggreFillsCheck, UInt64 BasketOrdId)
        {
            BluAggrFillsInfo bluAggrFillsInfo = new BluAggrFillsInfo();

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluAggreFillsCheckReq,
                new NorenApiResponse<BluAggrFillsInfo>(OnAggreFillsCheck),
                MilaBex.m_NorenApiMain._req_endpoint);

            bluAggrFillsInfo.BasketOrderId = BasketOrdId;

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BluAggrFillsInfo>(bluAggrFillsInfo);

            // The key and the echoback both come from the decimal id. For BasketOrdId 7 the key is
            // sBluAggreFillsCheckPrefix followed by "7", and the echoback is the single byte 0x37.
            string BaksetOrderIdKey = ApiConstants.sBluAggreFillsCheckPrefix + BasketOrdId.ToString();

            byte[] byEchoback = Encoding.ASCII.GetBytes(BasketOrdId.ToString());

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(BaksetOrderIdKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sBluAggreFillsCheckReq, byCarrier, byEchoback);

            return true;
        }
        /// <summary>
        /// Unlike BluCheckAggregatedFills, this sends the caller's BasketOrderParams as the
        /// payload, though the reply is still decoded as BluAggrFillsInfo.
        /// </summary>
        public static bool BluGetAggregatedFills(OnResponse OnAggreFillsCheck,BasketOrderParams orderparams)
        {

            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluGetAggreFillsReq,
                new NorenApiResponse<BluAggrFillsInfo>(OnAggreFillsCheck),
                MilaBex.m_NorenApiMain._req_endpoint);

            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(orderparams);

            // orderparams is dereferenced here to build the key, so a null argument throws; by
            // this point the reply handler has already been registered.
            string BaksetOrderIdKey = ApiConstants.sBluGetAggreFillsPrefix + orderparams.BasketOrderId.ToString();

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(BaksetOrderIdKey, MilaBex.m_NorenApiMain._req_endpoint,
               ApiConstants.sBluGetAggreFillsReq, byCarrier, null);

            return true;
        }
        /// <summary>
        /// The request name comes from the caller and is used for both registration and sending, so
        /// the callback is registered under whatever name is passed. Replies are decoded as
        /// BluBroadcastParams.
        /// </summary>
        public static bool SendGetBluHistoryReq(OnResponse OnBluHistoryResponse, BasketOrderParams orderparams, string Message, string RequestName)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(RequestName,
                new NorenApiResponse<BluBroadcastParams>(OnBluHistoryResponse),
                MilaBex.m_NorenApiMain._req_endpoint);
            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(orderparams);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(Message, MilaBex.m_NorenApiMain._req_endpoint,
               RequestName, byCarrier, null);
            return true;
        }

        /// <summary>
        /// The one request in this class sent without registering any response handler. It
        /// serializes the caller's params and sends them under sBluHoldUnholdReq with no echoback.
        /// </summary>
        public static bool SendHoldUnholdReq(BasketOrderParams orderparams, string Message)
        {
            byte[] byCarrier = UFT_Convertor.ProtoSerialize<BasketOrderParams>(orderparams);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(Message, MilaBex.m_NorenApiMain._req_endpoint,
              ApiConstants.sBluHoldUnholdReq, byCarrier, null);
            return true;
        }
        /// <summary>
        /// Sends a VWAPMultiRequestList and registers the reply as VWAPMultiSummaryList, with
        /// Message as the message string and null in the final send slot.
        /// </summary>
        public static bool SendGetVWAPSummaryReq(OnResponse onGetVWAPSummaryResp, VWAPMultiRequestList requestlist, string Message, string echoback)
        {
            MilaBex.m_NorenApiMain.RegisterRequest(ApiConstants.sBluGetVWAPSummaryReq,
              new NorenApiResponse<VWAPMultiSummaryList>(onGetVWAPSummaryResp),
              MilaBex.m_NorenApiMain._req_endpoint);
            byte[] byCarrier = UFT_Convertor.ProtoSerialize<VWAPMultiRequestList>(requestlist);

            MilaBex.m_NorenApiMain.NorenApi_SendRequest(Message, MilaBex.m_NorenApiMain._req_endpoint,
              ApiConstants.sBluGetVWAPSummaryReq, byCarrier, null);

            return true;
        }



    }
}
