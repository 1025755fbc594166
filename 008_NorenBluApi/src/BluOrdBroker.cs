/*
 * Sends basket-order (BLU) requests and replies over the order endpoint of the shared
 * NorenBluApiMain, and registers the subscriptions that feed its update handlers. Most request
 * methods follow one pattern: register an OnResponse callback under a request-type constant with
 * RegisterRequest, serialize a protobuf message with UFT_Convertor.ProtoSerialize, then pass the
 * bytes, a message label and the same request-type constant to NorenApi_SendRequest. Because the
 * same constant is used at registration and at send, a reply of that type can find the callback.
 * Subscription methods build a string filter array, often chosen by the user's privilege level,
 * and attach a typed handler owned by NorenBluApiMain. This class keeps no state of its own;
 * everything is read through NorenApiBLU at call time.
 */
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using CozyMQFramework;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Resources;
using CozyMQSpace.Core.Utils;
using MilaBex;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO.Compression;
using ProtoBuf;
using System.Runtime.InteropServices;
using OmsProtos;
using NorenBluApi;
using NorenConstants = NorenBluApi.NorenBluConstants;


namespace NorenBluApi
{
    /// <summary>
    /// Has no fields, and every method is static, so an instance made with the empty constructor
    /// adds nothing; all calls act on whatever BluApiHolder.Current returns when they run.
    /// </summary>
    public class  BluOrdBroker
    {

        public BluOrdBroker()
        { }

        // The NorenBluApiMain built most recently; its m_NorenApiMain and On*Inst handlers serve every call here.
        static NorenBluApiMain NorenApiBLU => BluApiHolder.Current;

        # region EXCHANGE_SUBSCRIBE_APIS
        /// <summary>
        /// Subscribes to "Blu_Notification" with a fixed five-element filter, a leading literal
        /// followed by the user id four times, whatever the privilege level; BluBroadcastParams
        /// updates go to OnBluUpatesInst. Returns true without checking the result of
        /// NorenApi_AddSubscription.
        /// </summary>
        public static bool AddBluSubscription() {
            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_Notification", NorenApiBLU.m_NorenApiMain._order_endpoint, new string [5]{"user,",NorenApiBLU.m_NorenApiMain.srcUserId,
                NorenApiBLU.m_NorenApiMain.srcUserId,NorenApiBLU.m_NorenApiMain.srcUserId,NorenApiBLU.m_NorenApiMain.srcUserId},
                new NorenApiSubscription<OmsProtos.BluBroadcastParams>(NorenApiBLU.OnBluUpatesInst));

            return true;
        }

        public static bool AddBluLinkingSub()
        {
            // Single-element filter "user"; BluLinkOrdnum messages are routed to OnBluLinkUpdate.
            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_Linking", NorenApiBLU.m_NorenApiMain._order_endpoint, new string[1] { "user" },
                new NorenApiSubscription<OmsProtos.BluLinkOrdnum>(NorenApiBLU.OnBluLinkUpdate));
            return true;
        }

        public static bool AddBluUnLinkingSub()
        {
            // Same filter and message type as the linking subscription; only the subscription name
            // and the handler, OnBluUnlinkUpdate, differ.
            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_UnLinking", NorenApiBLU.m_NorenApiMain._order_endpoint, new string[1] { "user" },
                new NorenApiSubscription<OmsProtos.BluLinkOrdnum>(NorenApiBLU.OnBluUnlinkUpdate));
            return true;
        }



        /// <summary>
        /// Widens the "Blu_Notification" filter with the privilege level: user gets one element,
        /// branch adds the broker id, group adds broker id and region, and region and admin get
        /// s_SUBNAME_USER followed by the user id four times.
        /// </summary>
        public static bool AddAllBluSubscription()
        {
            // Stays null when srcUserPrev matches none of the five cases, and null is then passed
            // as the filter to NorenApi_AddSubscription.
            string[] strSubString=null;
            switch (NorenApiBLU.m_NorenApiMain.srcUserPrev)
            {
                case(MilaBex.NorenConstants.UserPrev.srcUSER):
                    strSubString= new string[1]{MilaBex.NorenConstants.s_SUBNAME_USER};                
                    break;
                case(MilaBex.NorenConstants.UserPrev.srcBRANCH):
                    strSubString= new string[2]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcBrokerId};

                    break;
                case(MilaBex.NorenConstants.UserPrev.srcGROUP):
                    strSubString= new string[3]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcBrokerId,
                        NorenApiBLU.m_NorenApiMain.srcRegion};
                    break;
                case(MilaBex.NorenConstants.UserPrev.srcREGION):
                    strSubString= new string[5]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId};
                    break;
                case(MilaBex.NorenConstants.UserPrev.srcADMIN):
                    strSubString= new string[5]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId};
                    break;
            }
             // Uses the same subscription name, endpoint and handler as AddBluSubscription; only
             // the filter array differs.
             NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_Notification", NorenApiBLU.m_NorenApiMain._order_endpoint, strSubString,
            new NorenApiSubscription<OmsProtos.BluBroadcastParams>(NorenApiBLU.OnBluUpatesInst));

            return true;
        }



        /// <summary>
        /// Only branch and group privilege produce a "Blu_WebLogin" subscription, both with
        /// s_SUBNAME_USER plus the user id four times; every other level subscribes to nothing, yet
        /// the method still returns true.
        /// </summary>
        public static bool AddAllBluSubscriptionAdminRegion()
        {
            string[] strSubString = null;
            switch (NorenApiBLU.m_NorenApiMain.srcUserPrev)
            {
                case (MilaBex.NorenConstants.UserPrev.srcBRANCH):                   
                case (MilaBex.NorenConstants.UserPrev.srcGROUP):
                    strSubString = new string[5]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId};
                    break;          
            }
            // This guard keeps a null filter from being sent, unlike AddAllBluSubscription and
            // AddBluAllFixRejSubscription, which pass it on.
            if (strSubString != null)
            {
                NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_WebLogin", NorenApiBLU.m_NorenApiMain._order_endpoint, strSubString,
                    new NorenApiSubscription<OmsProtos.BluBroadcastParams>(NorenApiBLU.OnBluUpatesInst));
            }
            return true;
        }
        /// <summary>
        /// Subscribes to fix rejections for this user alone, filter ["user", user id];
        /// FixRejectionParams messages go to OnBluFixRejUpdateInst.
        /// </summary>
        public static bool AddBluFixRejSubscription()
        {
            string UserDN = NorenApiBLU.m_NorenApiMain.srcUserId;
            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_FixReject", NorenApiBLU.m_NorenApiMain._order_endpoint, new string[2]{"user",UserDN},
                new NorenApiSubscription<OmsProtos.FixRejectionParams>(NorenApiBLU.OnBluFixRejUpdateInst));
            return true;
        }
        
        /// <summary>
        /// Uses the same privilege ladder as AddAllBluSubscription, under the "Blu_FixReject" name
        /// and handler; an unmatched privilege again leaves the filter null.
        /// </summary>
        public static bool AddBluAllFixRejSubscription() 
        {
            string[] strSubString=null;
            switch (NorenApiBLU.m_NorenApiMain.srcUserPrev)
            {
                case (MilaBex.NorenConstants.UserPrev.srcUSER):
                    strSubString = new string[1] { MilaBex.NorenConstants.s_SUBNAME_USER };
                    break;
                case (MilaBex.NorenConstants.UserPrev.srcBRANCH):
                    strSubString = new string[2]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcBrokerId};

                    break;
                case (MilaBex.NorenConstants.UserPrev.srcGROUP):
                    strSubString = new string[3]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcBrokerId,
                        NorenApiBLU.m_NorenApiMain.srcRegion};
                    break;
                case (MilaBex.NorenConstants.UserPrev.srcREGION):
                    strSubString = new string[5]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId};
                    break;
                case (MilaBex.NorenConstants.UserPrev.srcADMIN):
                    strSubString = new string[5]{MilaBex.NorenConstants.s_SUBNAME_USER,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId};
                    break;
            }
            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription("Blu_FixReject", NorenApiBLU.m_NorenApiMain._order_endpoint, strSubString,
                new NorenApiSubscription<OmsProtos.FixRejectionParams>(NorenApiBLU.OnBluFixRejUpdateInst));
            return true;
        }

        /// <summary>
        /// Adds the basket id as the fourth filter element while the subscription name stays the
        /// fixed "Blu_Grab_". For example, BasketOrdId "B7" gives the filter [s_SUBNAME_USER, user
        /// id, user id, "B7"]. Updates go to the same OnBluUpatesInst handler as the notification
        /// feed.
        /// </summary>
        public static bool AddGrabSubscription(string BasketOrdId)
        {
            string strBasketOrderId = "Blu_Grab_";
            string[] strSubString = new string[4] { MilaBex.NorenConstants.s_SUBNAME_USER, NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId,BasketOrdId};

            NorenApiBLU.m_NorenApiMain.NorenApi_AddSubscription(strBasketOrderId, NorenApiBLU.m_NorenApiMain._order_endpoint, strSubString,
                new NorenApiSubscription<OmsProtos.BluBroadcastParams>(NorenApiBLU.OnBluUpatesInst));
            return true;
        }

        public static bool RemoveGrabSubscription(string BasketOrdId)
        {
            string strBasketOrderId = "Blu_Grab_";
            // Builds the same array as AddGrabSubscription element for element, so the remove call
            // names the same name, endpoint and filter that were added.
            string[] strSubString = new string[4] { MilaBex.NorenConstants.s_SUBNAME_USER, NorenApiBLU.m_NorenApiMain.srcUserId,
                        NorenApiBLU.m_NorenApiMain.srcUserId, BasketOrdId };
            NorenApiBLU.m_NorenApiMain.NorenApi_RemoveSubscription(strBasketOrderId, NorenApiBLU.m_NorenApiMain._order_endpoint, strSubString, true);
            return true;
        }

        # endregion


        # region BLU_Methods


        /// <summary>
        /// Asks for baskets by owner. The request carries a BasketOrderParams with only
        /// BasketOwnerUserId set, and the reply is decoded as BasketOrderParams, not as an ack.
        /// </summary>
        public static bool BluGetPendingAssignBakset(OnResponse PendingBasket,string sBasketowner)
        {
            OmsProtos.BasketOrderParams oBasketParam = new OmsProtos.BasketOrderParams();

            // BluRefreshPendingBlu registers under the same REQ_BLUBASKDWLD type, so both methods
            // put their callbacks under one request key.
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKDWLD,
                new NorenApiResponse<OmsProtos.BasketOrderParams>(PendingBasket),
                NorenApiBLU.m_NorenApiMain._order_endpoint);
         
            // Setting the owner after registration is harmless, since the only ordering that
            // matters is that registration comes before the send.
            oBasketParam.BasketOwnerUserId = sBasketowner;

            byte[] bpBasketParams = UFT_Convertor.ProtoSerialize(oBasketParam);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUBASKDWLD_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKDWLD, bpBasketParams);
            return true;
        }

        /// <summary>
        /// Resends a caller-filled BasketOrderParams under the basket download request type. The
        /// label adds the basket id, so basket 105 is sent as REQ_BLUBASKDWLD_MSG followed by
        /// "105".
        /// </summary>
        public static bool BluRefreshPendingBlu(OnResponse RefreshPendingBlu, OmsProtos.BasketOrderParams basketOrderParams)
        {            
            // The only input check in this class. Without it, reading BasketOrderId for the label
            // would throw a NullReferenceException after the callback was already registered.
            if (basketOrderParams == null)
                return false;

            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKDWLD,
               new NorenApiResponse<OmsProtos.BasketOrderParams>(RefreshPendingBlu),
               NorenApiBLU.m_NorenApiMain._order_endpoint);


            byte[] bpBasketParams = UFT_Convertor.ProtoSerialize(basketOrderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUBASKDWLD_MSG+ basketOrderParams.BasketOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKDWLD, bpBasketParams);

            return true;
        }

        /// <summary>
        /// Line-level counterpart of BluGetPendingAssignBakset; only LineOwnerUserId is set, and
        /// the request type is REQ_BLULINEDWLD.
        /// </summary>
        public static bool BluGetPendingAssignBaksetLine(OnResponse PendingBasketLine, string sLineOwner)
        {
              OmsProtos.BasketOrderParams oBasketParam=new OmsProtos.BasketOrderParams() ;

            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLULINEDWLD,
                new NorenApiResponse<OmsProtos.BasketOrderParams>(PendingBasketLine),
                NorenApiBLU.m_NorenApiMain._order_endpoint);
                     
            oBasketParam.LineOwnerUserId = sLineOwner;

            byte[] bpBasketParams = UFT_Convertor.ProtoSerialize(oBasketParam);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLULINEDWLD_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLULINEDWLD, bpBasketParams);
            return true;
        }



     

        /// <summary>
        /// Sub-line-level counterpart; only SubLineOwnerUserId is set, and the request type is
        /// REQ_BLUSUBLINEDWLD.
        /// </summary>
        public static bool BluGetPendingAssignBaksetSubLine(OnResponse PendingSubLine, string sSubLineOwner)
        {
           OmsProtos.BasketOrderParams oBasketParam=new OmsProtos.BasketOrderParams() ;

            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUSUBLINEDWLD,
                new NorenApiResponse<OmsProtos.BasketOrderParams>(PendingSubLine),
                NorenApiBLU.m_NorenApiMain._order_endpoint);
 
            oBasketParam.SubLineOwnerUserId = sSubLineOwner;

            byte[] bpBasketParams = UFT_Convertor.ProtoSerialize(oBasketParam);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUSUBLINEDWLD_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUSUBLINEDWLD, bpBasketParams);
            return true;
        }


        /// <summary>
        /// Registers an ack callback, then sends the basket with the caller's label (default
        /// "Create Blu") and the caller's Echoback bytes, passed unchanged as the extra argument to
        /// NorenApi_SendRequest.
        /// </summary>
        public static bool BluCreateBasket(OnResponse OnCreateBasket, OmsProtos.BasketOrderParams BasketorderParams, byte[] Echoback,string Msg ="Create Blu")
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKCREAT,
              new NorenApiResponse<OmsProtos.BasketOrderAck>(OnCreateBasket),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(Msg,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKCREAT, bpBasketorderParams, Echoback);
            return true;
         }

        /// <summary>
        /// Answers an incoming request instead of starting one. No callback is registered; the
        /// BasketOrderAck is serialized and sent with the caller's strAbout, sRegString and lMsg
        /// through NorenApi_SendResponse.
        /// </summary>
        public static bool SendAssignBasketResponse(string strAbout,OmsProtos.BasketOrderAck oBaskOrdAck, List<CozyMQSpace.Core.Utils.Msg> lMsg,string sRegString)
        {

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderAck>(oBaskOrdAck);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendResponse(strAbout,
                NorenApiBLU.m_NorenApiMain._order_endpoint,sRegString ,  bpBasketorderParams,lMsg );

            return true;
        }


        /// <summary>
        /// The label is REQ_BLUBASKCANCEL_MSG plus the basket id; the reply is decoded as
        /// BasketOrderAck.
        /// </summary>
        public static bool BluCancelBasket(OnResponse CancelBasket, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKCANCEL,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(CancelBasket),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUBASKCANCEL_MSG +
                                    BasketorderParams.BasketOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKCANCEL, bpBasketorderParams);
            return true;
        }

        /// <summary>
        /// The label is the caller's strMsg, default "Modify Blu", with no id appended.
        /// </summary>
        public static bool BluModifyBasket(OnResponse ModifyBasketResponse, OmsProtos.BasketOrderParams BasketorderParams, string strMsg = "Modify Blu")
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKMODIFY,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(ModifyBasketResponse),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(strMsg,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKMODIFY, bpBasketorderParams);

            return true;
        }

        /// <summary>
        /// Basket-level reassignment: the label is the fixed REQ_BLUBASKMODIFYUSER_MSG with no id,
        /// and which user is assigned travels in BasketorderParams.
        /// </summary>
        public static bool BluModifyBasketAssignedUser(OnResponse OnModifyUser, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUBASKMODIFYUSER,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(OnModifyUser),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUBASKMODIFYUSER_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUBASKMODIFYUSER, bpBasketorderParams);
            
            
            return true;
        }

        /// <summary>
        /// Line-level reassignment, with the same shape as the basket-level one under
        /// REQ_BLULINEMODIFYUSER.
        /// </summary>
        public static bool BluModifyBasketLineAssignedUser(OnResponse OnModifyLineUser, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLULINEMODIFYUSER,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(OnModifyLineUser),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLULINEMODIFYUSER_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLULINEMODIFYUSER, bpBasketorderParams);


            return true;
        }

        /// <summary>
        /// Sub-line-level reassignment under REQ_BLUSUBLINEMODIFYUSER, again with a fixed label.
        /// </summary>
        public static bool BluModifyBasketSubLineAssignedUser(OnResponse OnModifySublineUser, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUSUBLINEMODIFYUSER,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(OnModifySublineUser),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUSUBLINEMODIFYUSER_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUSUBLINEMODIFYUSER, bpBasketorderParams);


            return true;
        }


        /// <summary>
        /// The label carries only the basket id, one level above the line that this request
        /// creates.
        /// </summary>
        public static bool BluCreateLine(OnResponse OnCreateLine, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLULINECREAT,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(OnCreateLine),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLULINECREAT_MSG +
                                    BasketorderParams.BasketOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLULINECREAT, bpBasketorderParams);
            return true;
        }






        public static bool BluModifyLine(OnResponse OnModifyLine, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLULINEMODIFY,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(OnModifyLine),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLULINEMODIFY_MSG +
                                    BasketorderParams.BasketOrderId.ToString()+ "_"+BasketorderParams.LineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLULINEMODIFY, bpBasketorderParams);

            return true;
        }


        /// <summary>
        /// Registers no callback and takes none; it only serializes and sends, with the same
        /// "basket_line" label suffix as BluModifyLine.
        /// </summary>
        public static bool BluCancelLine(OmsProtos.BasketOrderParams BasketorderParams)
        {

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLULINECNCL_MSG +
                                    BasketorderParams.BasketOrderId.ToString()+ "_"+BasketorderParams.LineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLULINECNCL, bpBasketorderParams);
            return true;
        }

        /// <summary>
        /// Like BluCreateLine, the label stops one level above what is created, so it carries
        /// basket and line ids but no sub-line id.
        /// </summary>
        public static bool BluCreateSubLine(OnResponse CreateSubline, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUSUBLINECREAT,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(CreateSubline),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUSUBLINECREAT_MSG +
                                    BasketorderParams.BasketOrderId.ToString()+ "_"+BasketorderParams.LineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUSUBLINECREAT, bpBasketorderParams);
            return true;
        }


        public static bool BluModifySubLine(OnResponse ModifySubline, OmsProtos.BasketOrderParams BasketorderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUSUBLINEMODIFY,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(ModifySubline),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUSUBLINEMODIFY_MSG +
                                    BasketorderParams.BasketOrderId.ToString()+ "_" + BasketorderParams.LineOrderId.ToString()+ "_"+BasketorderParams.SubLineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUSUBLINEMODIFY, bpBasketorderParams);

            return true;
        }


        /// <summary>
        /// bEcho picks the echo payload. True becomes the ASCII bytes of bool.ToString(), that is
        /// "True" (four bytes); false sends a null echo.
        /// </summary>
        public static bool BluCancelSubLine(OmsProtos.BasketOrderParams BasketorderParams, OnResponse CacelSubline,bool bEcho=false)
        {
            byte[] bpBasketorderParams;
            byte[] bEchoPl=null;
            if (bEcho)
                bEchoPl = System.Text.Encoding.ASCII.GetBytes(bEcho.ToString());
            else
                bEchoPl = null;

            // Here serialization runs before registration, unlike the other methods; both steps
            // still come before the send.
            bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketorderParams);
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUSUBLINECNCL,
              new NorenApiResponse<OmsProtos.BasketOrderAck>(CacelSubline),
               NorenApiBLU.m_NorenApiMain._order_endpoint);

            // The label takes the same three-id form as BluModifySubLine.
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUSUBLINECNCL_MSG +
                                    BasketorderParams.BasketOrderId.ToString() + "_" + BasketorderParams.LineOrderId.ToString() + "_" + BasketorderParams.SubLineOrderId.ToString(),
               NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUSUBLINECNCL, bpBasketorderParams, bEchoPl);

            return true;
        }



        /// <summary>
        /// The IOI methods pass a null label, so nothing identifying the basket is added to the
        /// label; only the request type and payload identify the request.
        /// </summary>
        public static bool BluCreateIOIBasket(OnResponse CreateIOI, OmsProtos.BasketOrderParams BasketOrderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUIOIBASKCREAT,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(CreateIOI),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketOrderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(null,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUIOIBASKCREAT, bpBasketorderParams);

            return true;
        }

        /// <summary>
        /// Same shape as BluCreateIOIBasket, with request type REQ_BLUIOIBASKMODIFY.
        /// </summary>
        public static bool BluModifyIOIBasket(OnResponse ModifyIOI, OmsProtos.BasketOrderParams BasketOrderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUIOIBASKMODIFY,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(ModifyIOI),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketOrderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(null,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUIOIBASKMODIFY, bpBasketorderParams);
            return true;
        }


        /// <summary>
        /// Same shape again, with request type REQ_BLUIOIBASKCANCEL.
        /// </summary>
        public static bool BluCancelIOIBasket(OnResponse CancelIOI, OmsProtos.BasketOrderParams BasketOrderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_BLUIOIBASKCANCEL,
               new NorenApiResponse<OmsProtos.BasketOrderAck>(CancelIOI),
                NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(BasketOrderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(null,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUIOIBASKCANCEL, bpBasketorderParams);

          
            return true;
        }



        /// <summary>
        /// Registers no callback. The label is REQ_BLUDFDCNCL_MSG plus the basket id, and the
        /// request type is REQ_BLUDFDCNCL.
        /// </summary>
        public static bool BluDoneFortheday(OmsProtos.BasketOrderParams oDFDParams)
        {
            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(oDFDParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_BLUDFDCNCL_MSG +
                                    oDFDParams.BasketOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_BLUDFDCNCL, bpBasketorderParams);
            return true;
        }



       

        /// <summary>
        /// Basket-level manual fill. The label adds the basket id; the three manual-fill methods
        /// differ only in request type and in how many ids the label carries.
        /// </summary>
        public static bool BluManualFillBasket(OnResponse OnManualFillBasket, OmsProtos.BasketOrderParams orderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_MANUALFILLORD,
                new NorenApiResponse<OmsProtos.BasketOrderAck>(OnManualFillBasket),
                 NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpManulFillParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(orderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_MANUALFILLORD_MSG +
                orderParams.BasketOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_MANUALFILLORD, bpManulFillParams);
            return true;
        }

        /// <summary>
        /// Line-level manual fill; the label suffix is "basket_line".
        /// </summary>
        public static bool BluManualFillBasketLine(OnResponse OnManualFillBasketLine, OmsProtos.BasketOrderParams orderParams)
        {
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_MANUALFILLORDLINE,
                new NorenApiResponse<OmsProtos.BasketOrderAck>(OnManualFillBasketLine),
                 NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpManulFillParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(orderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_MANUALFILLORDLINE_MSG +
                orderParams.BasketOrderId.ToString()+"_"+orderParams.LineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_MANUALFILLORDLINE, bpManulFillParams);

            return true;
        }
        /// <summary>
        /// Sub-line-level manual fill; the label suffix is "basket_line_subline".
        /// </summary>
        public static bool BluManualFillBasketUnderLine(OnResponse OnManualFillBasketUnderLine, OmsProtos.BasketOrderParams orderParams)
        {
         
            NorenApiBLU.m_NorenApiMain.RegisterRequest(NorenConstants.REQ_MANUALFILLORDUNDERLINE,
                new NorenApiResponse<OmsProtos.BasketOrderAck>(OnManualFillBasketUnderLine),
            NorenApiBLU.m_NorenApiMain._order_endpoint);

            byte[] bpManulFillParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderParams>(orderParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_MANUALFILLORDUNDERLINE_MSG +
                orderParams.BasketOrderId.ToString() + "_" + orderParams.LineOrderId.ToString() + "_" + orderParams.SubLineOrderId.ToString(),
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_MANUALFILLORDUNDERLINE, bpManulFillParams);

            return true;

        }




      

        /// <summary>
        /// Any exception from serialization or the send is caught and turned into false, so callers
        /// get no exception detail. The label is REQ_RESENDFIXORD_BROADCAST plus ClOrdId, and no
        /// response callback is registered.
        /// </summary>
        public static bool SendFixRejectionOrder(OmsProtos.FixRejectionParams FixParams)
        {
          try 
          {  
            
            byte[] bpManulFillParams = UFT_Convertor.ProtoSerialize<OmsProtos.FixRejectionParams>(FixParams);
            // Same label form as ResendFixOrders; the two methods differ only in the request type,
            // REQ_SENDFIXORD here.
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_RESENDFIXORD_BROADCAST + FixParams.ClOrdId,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_SENDFIXORD, bpManulFillParams);
            return true;
           }
           catch
           {
               return false;

           }
           
        }

        /// <summary>
        /// Same body as SendFixRejectionOrder except for the request type REQ_RESENDFIXORD, with
        /// the same catch-all returning false.
        /// </summary>
        public static bool ResendFixOrders(OmsProtos.FixRejectionParams FixParams)
        {
          try 
          {  
            
            byte[] bpManulFillParams = UFT_Convertor.ProtoSerialize<OmsProtos.FixRejectionParams>(FixParams);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_RESENDFIXORD_BROADCAST + FixParams.ClOrdId,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_RESENDFIXORD, bpManulFillParams);
            return true;
           }
           catch
           {
               return false;
           }
           
        }



        

    /// <summary>
    /// Same body as SendAssignBasketResponse: serializes the BasketOrderAck and replies through
    /// NorenApi_SendResponse with the caller's strAbout, sRegString and lMsg.
    /// </summary>
    public static bool SendCancelBasketApproveResponse(string strAbout,OmsProtos.BasketOrderAck oBaskOrdAck, List<CozyMQSpace.Core.Utils.Msg> lMsg,string sRegString)
        {
            byte[] bpBasketorderParams = UFT_Convertor.ProtoSerialize<OmsProtos.BasketOrderAck>(oBaskOrdAck);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendResponse(strAbout,
                NorenApiBLU.m_NorenApiMain._order_endpoint,sRegString ,  bpBasketorderParams,lMsg );
            return true;
        }

 /// <summary>
 /// Same reply path, but the payload is a BluBroadcastInfo instead of an ack.
 /// </summary>
 public static bool SendModifyBasketApproveResponse(string strAbout,OmsProtos.BluBroadcastInfo oBluInfo, List<CozyMQSpace.Core.Utils.Msg> lMsg,string sRegString)
        {
            byte[] bpAggrFillsInfo = UFT_Convertor.ProtoSerialize<OmsProtos.BluBroadcastInfo>(oBluInfo);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendResponse(strAbout,
                NorenApiBLU.m_NorenApiMain._order_endpoint,sRegString ,  bpAggrFillsInfo,lMsg );
            return true;
        }

        /// <summary>
        /// Registers a BluAggrFillsInfo callback and sends a fill-account change. IsTradeBust picks
        /// which request-type and label pair is used, and the chosen type is used both for
        /// registration and for the send. Any exception ends in false.
        /// </summary>
        public static bool SendAggrFillAccountModify(OnResponse fillModifyResponse, OmsProtos.BluAggrFillsInfo oModifyFillParams, bool IsTradeBust=false)
        {
            
            try
            {

            // Default pair, kept when IsTradeBust is false.
            string strFillType= NorenConstants.REQ_UPDATEBROKERPAY;
            string strFillMsg= NorenConstants.REQ_UPDATEBROKERPAY_MSG;

            if (IsTradeBust)
            {
                // Both the type and the label are swapped together, so the label always matches
                // the request type.
                strFillType = NorenConstants.REQ_BUSTACCTMODIFY;
                strFillMsg = NorenConstants.REQ_BUSTACCTMODIFY_MSG;
            }

                NorenApiBLU.m_NorenApiMain.RegisterRequest(strFillType,
                    new NorenApiResponse<OmsProtos.BluAggrFillsInfo>(fillModifyResponse),
                    NorenApiBLU.m_NorenApiMain._order_endpoint);

                byte[] bpAggrFillsInfo = UFT_Convertor.ProtoSerialize<OmsProtos.BluAggrFillsInfo>(oModifyFillParams);
                // The echo is the basket id as ASCII text; BasketOrderId 42 gives the two bytes of
                // "42".
                byte[] sBlckid = System.Text.Encoding.ASCII.GetBytes(oModifyFillParams.BasketOrderId.ToString());
                NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(strFillMsg, NorenApiBLU.m_NorenApiMain._order_endpoint,strFillType, bpAggrFillsInfo, sBlckid);
               
                
                   
               
                return true;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fire-and-forget: serializes the AlgoExecutorStatus and sends it under REQ_ALGODISCRORD
        /// with a fixed label. No callback is registered and there is no error handling.
        /// </summary>
        public static bool BluPlaceAlgoDiscrOrder(OmsProtos.AlgoExecutorStatus algoExecutor)
        {
            byte[] bpAlgoExecutor = UFT_Convertor.ProtoSerialize<OmsProtos.AlgoExecutorStatus>(algoExecutor);
            NorenApiBLU.m_NorenApiMain.NorenApi_SendRequest(NorenConstants.REQ_ALGODISCRORD_MSG,
                NorenApiBLU.m_NorenApiMain._order_endpoint, NorenConstants.REQ_ALGODISCRORD, bpAlgoExecutor);
            return true;
        }



        #endregion BLU_Methods







    }//End of BLU Main

}//End of namespace
