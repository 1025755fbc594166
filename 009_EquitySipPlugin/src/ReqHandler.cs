/*
 * Builds and sends the plugin's SIP requests, covering place, modify, details, cancel, and two
 * list queries. Every method follows the same order: it registers the callback under a request key
 * on the shared NorenApi object, then serializes a protobuf message with
 * EquityUtils.ProtoSerialize, then sends it under that same key. Registering first means the
 * response handler is already in place when the reply arrives. Results arrive only through the
 * callback, and each method returns true once the send call returns. The timestamped requests fill
 * NorenTimeStamp, NorenNsecs and the source user and broker ids from the API session.
 */
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Text;

namespace EquitySipPlugin
{
    public static class ReqHandler
    {
       
        /// <summary>
        /// The caller supplies a fully built SIPDetails; the reply is parsed as SIPAck and handed
        /// to the callback registered under "esreg".
        /// </summary>
        public static bool PlaceSipBasket(OnResponse OnGetPlceBasketResponse, SIPDetails sipdetails)
        {
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("esreg", new NorenApiResponse<SIPAck>(OnGetPlceBasketResponse), EquitySipPluginStores.NorenApi.GetRequestEndPoint());
            // Let us send request
            byte[] bRequestBuf = EquityUtils.ProtoSerialize(sipdetails);
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Place Equity Sip", EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "esreg", bRequestBuf, null);
            return true;
        }

        public static bool PlaceModifySipBasket(OnResponse OnGetPlceBasketResponse, SIPDetails sipdetails)
        {
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("esmod", new NorenApiResponse<SIPAck>(OnGetPlceBasketResponse), EquitySipPluginStores.NorenApi.GetRequestEndPoint());
            // Let us send request
            byte[] bRequestBuf = EquityUtils.ProtoSerialize(sipdetails);
            // The SIP id goes out as ASCII text in the last send argument. A SIPDetails whose
            // _Internal is null throws NullReferenceException at this point, after the "esmod"
            // handler is already registered.
            var sipIdByte = Encoding.ASCII.GetBytes(sipdetails._Internal.Sipid.ToString());
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Modify Equity Sip", EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "esmod", bRequestBuf, sipIdByte);
            return true;
        }

       
        
        public static bool GetSipBasketDetails(OnResponse OnGetSipBasketDetails,ulong SipId)
        {
            long TimeTV = 0, TimeNsecs = 0;
            SIPAck sipack = new SIPAck();
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("esdets", new NorenApiResponse<SIPDetails>(OnGetSipBasketDetails), EquitySipPluginStores.NorenApi.GetRequestEndPoint());

            // NorenNsecs is built from the millisecond digits beyond the seconds value: for a
            // 10-digit seconds string, the 13-digit millisecond string keeps its last 3 digits, so
            // "…045" gives 45 × 1000000 = 45000000.
            TimeTV = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            TimeNsecs = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            TimeNsecs = ((long.Parse(TimeNsecs.ToString().Substring(TimeTV.ToString().Length))) * 1000000);

            // The request names exactly one SIP, placed in a one-element Sipids array.
            sipack.Sipids = new ulong[1];
            sipack.Sipids[0] = SipId;
            sipack.NorenTimeStamp = (ulong)TimeTV;
            sipack.NorenNsecs = (ulong)TimeNsecs;
            sipack.SrcUserId = EquitySipPluginStores.NorenApi.GetUserId();
            sipack.SrcBrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            byte[] bRequestBuf = EquityUtils.ProtoSerialize(sipack);
            var sipIdByte = Encoding.ASCII.GetBytes(SipId.ToString());
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Get SIP Details :" + SipId.ToString(), EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "esdets", bRequestBuf, sipIdByte);

            return true;
        }

        /// <summary>
        /// Same message shape as GetSipBasketDetails, but sent under "escn" with the reply parsed
        /// as SIPAck and no id bytes in the last argument.
        /// </summary>
        public static bool SendCancelSip(OnResponse OnCancelSip, ulong SipId)
        {
            long TimeTV = 0, TimeNsecs = 0;
            SIPAck sipack = new SIPAck();
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("escn", new NorenApiResponse<SIPAck>(OnCancelSip), EquitySipPluginStores.NorenApi.GetRequestEndPoint());

            TimeTV = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            TimeNsecs = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            TimeNsecs = ((long.Parse(TimeNsecs.ToString().Substring(TimeTV.ToString().Length))) * 1000000);

            sipack.Sipids = new ulong[1];
            sipack.Sipids[0]= SipId ;
            sipack.NorenTimeStamp = (ulong)TimeTV;
            sipack.NorenNsecs = (ulong)TimeNsecs;
            sipack.SrcUserId = EquitySipPluginStores.NorenApi.GetUserId();
            sipack.SrcBrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            byte[] bRequestBuf = EquityUtils.ProtoSerialize(sipack);
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Cancel SIP :" +SipId.ToString(), EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "escn", bRequestBuf, null);

            return true;
        }

        public static bool GetSipOrdersOnRecovery(OnResponse OnGetSipsRecoveryResponse, int UserPrev)
        {
            byte[] bRequestBuf;
            SIPAck sipack = new SIPAck();
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("eslst", new NorenApiResponse<SIPAck>(OnGetSipsRecoveryResponse), EquitySipPluginStores.NorenApi.GetRequestEndPoint());

            // Exactly one filter is filled according to the privilege: broker id for broker or
            // branch users, user id for self or other users, and account id for self-account
            // users. Any other value sends a message with none of the three set.
            if (UserPrev == (int)UserPrevType.UP_BROKER || UserPrev == (int)UserPrevType.UP_BRANCH)
            {
                sipack.BrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            }
            else if (UserPrev == (int)UserPrevType.UP_SELFUSER || UserPrev == (int)UserPrevType.UP_OTHERUSER)
            {
                sipack.UserId = EquitySipPluginStores.NorenApi.GetUserId();
            }
            else if (UserPrev == (int)UserPrevType.UP_SELFACCTID)
            {
                // Uses the first account id returned, so at least one account must be available,
                // or the indexing throws.
                sipack.AcctId = EquitySipPluginStores.uftactions.GetAccountIds()[0];
            }
            // Let us send request

           
           
            bRequestBuf = EquityUtils.ProtoSerialize(sipack);
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Get  Sip List ", EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "eslst", bRequestBuf, null);

            return true;
        }

        public static bool GetSipOrdersDetailsOnRecovery(OnResponse OnGetSipsRecoveryResponse, int UserPrev)
        {
            long TimeTV = 0, TimeNsecs = 0;
            SIPAck sipack = new SIPAck();
            // Unlike the "eslst" list request, this one expects a ByteFields reply, and it also
            // carries the timestamp and source ids set below.
            EquitySipPluginStores.NorenApi.NorenApi_RegisterRequest("eslstDt", new NorenApiResponse<ByteFields>(OnGetSipsRecoveryResponse), EquitySipPluginStores.NorenApi.GetRequestEndPoint());
            // Let us send request
            TimeTV = ((DateTimeOffset)DateTime.Now).ToUnixTimeSeconds();
            TimeNsecs = ((DateTimeOffset)DateTime.Now).ToUnixTimeMilliseconds();
            TimeNsecs = ((long.Parse(TimeNsecs.ToString().Substring(TimeTV.ToString().Length))) * 1000000);
            if (UserPrev == (int)UserPrevType.UP_BROKER || UserPrev == (int)UserPrevType.UP_BRANCH)
            {
                sipack.BrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            }
            else if (UserPrev == (int)UserPrevType.UP_SELFUSER || UserPrev == (int)UserPrevType.UP_OTHERUSER)
            {
                sipack.UserId = EquitySipPluginStores.NorenApi.GetUserId();
            }
            else if (UserPrev == (int)UserPrevType.UP_SELFACCTID)
            {
               sipack.AcctId = EquitySipPluginStores.uftactions.GetAccountIds()[0];
            }
            // The time fields are computed before the filter branch, the same way as in
            // GetSipBasketDetails.
            sipack.NorenTimeStamp = (ulong)TimeTV;
            sipack.NorenNsecs = (ulong)TimeNsecs;
            sipack.SrcUserId = EquitySipPluginStores.NorenApi.GetUserId();
            sipack.SrcBrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            byte[] bRequestBuf = EquityUtils.ProtoSerialize(sipack);
            EquitySipPluginStores.NorenApi.NorenApi_SendRequest("Get Sip List Details", EquitySipPluginStores.NorenApi.GetRequestEndPoint(), "eslstDt", bRequestBuf, null);
            return true;
        }



    }
}
