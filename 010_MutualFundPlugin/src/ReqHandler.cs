/*
 * Builds and sends data requests on the request endpoint: account orders, XSIP orders, scrip
 * details, holdings, account details, config group data, and mandate registration. Most methods
 * follow one pattern. They register the caller's callback under a message type, with the response
 * type to decode. They serialise a protobuf request with MutualFundUtils.ProtoSerialize and send
 * it under the same type, with a log text. Some also attach an extra ASCII byte payload holding a
 * caller value such as the account id or group name. Account details are the exception and go
 * through ReqApi instead.
 */
using System;
using System.Text;

namespace MutualFundPlugin
{
    public static class ReqHandler
    {
        #region SendRequest
        public static bool SendGetAllMFOrders(SyreVex.OnResponse OnGetPlceBasketResponse, string AccountId)
        {
            OmsProtos.KeyFields keyuserid = new OmsProtos.KeyFields();
            // The account id is sent as the only key of a KeyFields message.
            keyuserid.Keys.Add(AccountId);

            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.GET_MF_ORDERS_ACCT, new SyreVex.NorenApiResponse<OmsProtos.SafBroadcastParams>(OnGetPlceBasketResponse), MutualFundStores.NorenApi.GetRequestEndPoint());

            byte[] reqdata = MutualFundUtils.ProtoSerialize(keyuserid);
            MutualFundStores.NorenApi.NorenApi_SendRequest("Get All MF Orders for Account " + AccountId, MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.GET_MF_ORDERS_ACCT, reqdata);
            return true;
        }
        public static bool SendGetAllMFXSipOrders(SyreVex.OnResponse OnGetPlceBasketResponse, string AccountId)
        {
            OmsProtos.GetOrderParams scrips = new OmsProtos.GetOrderParams();
            // The entity id is the account id prefixed with "C-"; for example, "A1" becomes
            // "C-A1".
            scrips.EntityId = "C-" + AccountId;
            
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.GET_MF_XSIP_ORDERS, new SyreVex.NorenApiResponse<OmsProtos.SafBroadcastParams>(OnGetPlceBasketResponse), MutualFundStores.NorenApi.GetRequestEndPoint());

            byte[] reqdata = MutualFundUtils.ProtoSerialize(scrips);
            MutualFundStores.NorenApi.NorenApi_SendRequest("Get All MF XSIP Orders for Account " + AccountId, MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.GET_MF_XSIP_ORDERS, reqdata);
            return true;
        }
        public static void Send_GetScripsInfoRequest(SyreVex.OnResponse OnScripInfo, string strExch, string strToken, string strEchBack = "" , bool bLog = true)
        {
            byte[] reqdata;
            byte[] exchback = null;

            // If the exchange or token is null or empty, the method returns before registering or
            // sending anything, so the callback is never called.
            if (String.IsNullOrEmpty(strExch) || String.IsNullOrEmpty(strToken))
            {
                return;
            }

            OmsProtos.GetScripInfo infoscrip = new OmsProtos.GetScripInfo { ExchSeg = strExch, Token = strToken};
            reqdata = MutualFundUtils.ProtoSerialize(infoscrip);

            // Extra bytes are attached only when strEchBack is non-empty; otherwise null is
            // passed.
            if (!String.IsNullOrEmpty(strEchBack))
            {
                exchback = System.Text.Encoding.ASCII.GetBytes(strEchBack);
            }

            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.NOREN_GETSCRIP_INFO, new SyreVex.NorenApiResponse<OmsProtos.Scripdetails>(OnScripInfo), MutualFundStores.NorenApi.GetRequestEndPoint());
            MutualFundStores.NorenApi.NorenApi_SendRequest("Get Scrips Info : " + strExch + "|" + strToken, MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.NOREN_GETSCRIP_INFO, reqdata, exchback);
        }
        public static bool SendGetAllMFHoldings(SyreVex.OnResponse OnGetAllMfHoldingsResponse, string clientid)
        {
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.GET_MF_HOLDINGS, new SyreVex.NorenApiResponse<OmsProtos.HoldingInfoParam>(OnGetAllMfHoldingsResponse), MutualFundStores.NorenApi.GetRequestEndPoint());

            // The request asks for the client's holdings with product "C", and carries the
            // logged-in user's id as the source user.
            byte[] reqdata = MutualFundUtils.ProtoSerialize(new OmsProtos.GetHoldingInfo { AcctId = clientid, Product = "C", SrcUserId = MutualFundStores.NorenApi.GetUserId() });
            // The client id is ASCII-encoded, so any non-ASCII character becomes '?' in the extra
            // bytes.
            byte[] exchback = System.Text.Encoding.ASCII.GetBytes(clientid);
            MutualFundStores.NorenApi.NorenApi_SendRequest("Get All MF Holdings", MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.GET_MF_HOLDINGS, reqdata, exchback);
            return true;
        }
        public static bool SendGetclientDetailsRequest(SyreVex.OnResponse Getclientdetailsres, int Reqseuence, string Accountid)
        {
            // A sequence of 0 sends the literal "FALSE" as the third argument. Any other value is
            // sent as its decimal text, so 3 becomes "3".
            if (Reqseuence == 0)
            {
                MutualFundStores.ReqApi.SendGetAccountDetails(Getclientdetailsres, Accountid, "FALSE");
            }
            else
            {
                MutualFundStores.ReqApi.SendGetAccountDetails(Getclientdetailsres, Accountid, Reqseuence.ToString());
            }
            return true;
        }
        public static void GetConfigData(SyreVex.OnResponse OnGetConfigData, string strGrpName, string strLog,string strName = "")
        {
            OmsProtos.ConfigData reqConfig = new OmsProtos.ConfigData { BrokerId = MutualFundStores.NorenApi.GetBrokerId(), Group = strGrpName };
            // Name is set only when it is non-empty, so an empty or null strName leaves that field
            // unset in the request.
            if (!string.IsNullOrEmpty(strName))
            {
                reqConfig.Name = strName;
            }

            byte[] reqdata = MutualFundUtils.ProtoSerialize(reqConfig);
            // The group name also travels as extra ASCII bytes beside the serialised request. The
            // log text is "Get " followed by strLog.
            byte[] exchback = System.Text.Encoding.ASCII.GetBytes(strGrpName);

            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.NOREN_GET_CONFIG_DATA, new SyreVex.NorenApiResponse<OmsProtos.ConfigData>(OnGetConfigData), MutualFundStores.NorenApi.GetRequestEndPoint());
            MutualFundStores.NorenApi.NorenApi_SendRequest("Get " + strLog, MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.NOREN_GET_CONFIG_DATA, reqdata, exchback);
        }
        public static void SendMandateRegRequest(SyreVex.OnResponse OnMandateRegResponse, OmsProtos.MandateParams mndparams)
        {
            byte[] reqdata = MutualFundUtils.ProtoSerialize(mndparams);
            // The mandate response is decoded as KeyFields, and no extra bytes are sent with this
            // request.
            MutualFundStores.NorenApi.NorenApi_RegisterRequest(MutualFundConstants.NOREN_MANDATE_REG_REQUEST , new SyreVex.NorenApiResponse<OmsProtos.KeyFields>(OnMandateRegResponse), MutualFundStores.NorenApi.GetRequestEndPoint());
            MutualFundStores.NorenApi.NorenApi_SendRequest("Mandate Reg", MutualFundStores.NorenApi.GetRequestEndPoint(), MutualFundConstants.NOREN_MANDATE_REG_REQUEST, reqdata);
        }
        #endregion
    }
}
