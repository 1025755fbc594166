/*
 * Sends mutual fund order placement, modification and cancellation requests, and subscribes to
 * order updates. Each send method first registers the caller's callback for its message type on
 * the order endpoint, typed to decode an OrderAck. It then serialises the parameters with
 * MutualFundUtils.ProtoSerialize and sends them under the same type. The subscription method
 * builds its key list from the user's privilege level. The send methods return true no matter what
 * the API calls do, because none of their results are checked.
 */
namespace MutualFundPlugin
{
	public static class OrderHandler
    {
        #region PlaceOrder
        /// <summary>
        /// The callback is registered before the request is sent, so a handler is already in place
        /// when the acknowledgement arrives. sMsg is passed as the first argument of the send and
        /// defaults to an empty string.
        /// </summary>
        public static bool PlaceMFOrder(SyreVex.OnResponse OnGetPlceBasketResponse, OmsProtos.PlaceOrderParams orderparams, string sMsg = "")
        {
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.PLACE_MF_ORDER, new SyreVex.NorenApiResponse<OmsProtos.OrderAck>(OnGetPlceBasketResponse), MutualFundStores.NorenApi.GetOrderEndPoint());
            byte[] reqdata = MutualFundUtils.ProtoSerialize(orderparams);
            MutualFundStores.NorenApi.NorenApi_SendRequest(sMsg, MutualFundStores.NorenApi.GetOrderEndPoint(), MutualFundConstants.PLACE_MF_ORDER, reqdata);
            return true;
        }
        #endregion
        #region ModifyOrder
        public static bool ModifyMFOrder(SyreVex.OnResponse OnGetModifyOrderResponse, OmsProtos.ModifyOrderParams orderparams, string sMsg = "")
        {
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.MODIFY_MF_ORDER, new SyreVex.NorenApiResponse<OmsProtos.OrderAck>(OnGetModifyOrderResponse), MutualFundStores.NorenApi.GetOrderEndPoint());
            byte[] reqdata = MutualFundUtils.ProtoSerialize(orderparams);

            MutualFundStores.NorenApi.NorenApi_SendRequest(sMsg, MutualFundStores.NorenApi.GetOrderEndPoint(), MutualFundConstants.MODIFY_MF_ORDER, reqdata);
            return true;
        }
        #endregion
        #region CancelOrder
        /// <summary>
        /// Unlike place and modify, cancel sends a fixed text as the first argument of the send.
        /// </summary>
        public static bool CancelMFOrder(SyreVex.OnResponse OnGetcancelOrderResponse, OmsProtos.CancelOrderParams orderparams)
        {
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.CANCEL_MF_ORDER, new SyreVex.NorenApiResponse<OmsProtos.OrderAck>(OnGetcancelOrderResponse), MutualFundStores.NorenApi.GetOrderEndPoint());
            byte[] reqdata = MutualFundUtils.ProtoSerialize(orderparams);

            MutualFundStores.NorenApi.NorenApi_SendRequest("Cancel MF Order", MutualFundStores.NorenApi.GetOrderEndPoint(), MutualFundConstants.CANCEL_MF_ORDER, reqdata);
            return true;
        }
        #endregion
        #region Subscription
        /// <summary>
        /// The keys are built by privilege level. A user gets only the update message type. A
        /// broker adds the broker id, a region adds the broker and region ids, and a branch sends
        /// broker id, "*", user id. For example, broker privilege with broker id "B1" gives
        /// {ANC_UPD, "B1"}.
        /// </summary>
        public static bool AddOrderSubscription(SyreVex.OnElseMessage OnElseUpdate)
        {
            string[] combine = null;

            switch (MutualFundStores.uftactions.GetUserPrivilege())
            {
                case ((int)SyreVex.ApiConstants.RequestPrivilege.REQ_USER):
                    combine = new string[] { MutualFundConstants.NOREN_MF_ORD_SUB };
                    break;
                case ((int)SyreVex.ApiConstants.RequestPrivilege.REQ_BROKER):
                    combine = new string[] { MutualFundConstants.NOREN_MF_ORD_SUB, MutualFundStores.NorenApi.GetBrokerId() };
                    break;
                case ((int)SyreVex.ApiConstants.RequestPrivilege.REQ_REGION):
                    combine = new string[] { MutualFundConstants.NOREN_MF_ORD_SUB, MutualFundStores.NorenApi.GetBrokerId(), MutualFundStores.NorenApi.GetRegionId() };
                    break;
                case ((int)SyreVex.ApiConstants.RequestPrivilege.REQ_BRANCH):
                    combine = new string[] { MutualFundConstants.NOREN_MF_ORD_SUB, MutualFundStores.NorenApi.GetBrokerId(), "*", MutualFundStores.NorenApi.GetUserId() };
                    break;
            }
            // A client subscribes once per account id, using five keys with wildcards in slots 1
            // to 3. For accounts ["A1","A2"], the keys are [ANC_UPD,"*","*","*","A1"] and then the
            // same with "A2". A client with no accounts adds no subscription but still logs and
            // returns true.
            if (MutualFundStores.uftactions.GetUserPrivilege() == (int)SyreVex.ApiConstants.RequestPrivilege.REQ_CLIENT)
            {
                combine = new string[] { MutualFundConstants.NOREN_MF_ORD_SUB, "*", "*", "*", null };
                if (MutualFundStores.uftactions.GetAccountIds() != null && MutualFundStores.uftactions.GetAccountIds().Count > 0)
                {
                    for (int i = 0; i < MutualFundStores.uftactions.GetAccountIds().Count; i++)
                    {
                        combine[4] = MutualFundStores.uftactions.GetAccountIds()[i];
                        MutualFundStores.NorenApi.NorenApi_AddSubscription("MF Order Updates", MutualFundStores.NorenApi.GetOrderEndPoint(), combine, new SyreVex.NorenApiSubscription<OmsProtos.SafBroadcastParams>(OnElseUpdate));
                    }
                }
            }
            else
            {
                // A privilege level that matches none of the cases leaves combine null. The method
                // then returns false without subscribing or logging.
                if(combine == null) { return false; }
                MutualFundStores.NorenApi.NorenApi_AddSubscription("MF Order Updates", MutualFundStores.NorenApi.GetOrderEndPoint(), combine, new SyreVex.NorenApiSubscription<OmsProtos.SafBroadcastParams>(OnElseUpdate));
            }

            MutualFundStores.uftactions.AddLog("Subscribed for MF Order Updates", "ORDER", SyreVex.ApiConstants.LogMsgType.INFO);
            return true;
        }
        #endregion
    }
}
