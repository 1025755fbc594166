/*
 * Static helpers that build request topics and payloads and send them through
 * NorenReportPluginStore.NorenApi. Each method first registers its callback under a topic and then
 * sends the request with that same topic, so replies on it reach the callback. GetNorenReport
 * takes its topic and payload from the user's privilege. The issue-list, application-number and
 * watchlist requests build their topics from the broker id. Every method returns true without
 * inspecting the result of the send.
 */
using System;
using System.Linq;
using System.Text;
using OmsProtos;
using SyreVex;
using static SyreVex.ApiConstants;
using static NorenReportPlugin.NorenReportPluginStore;

namespace NorenReportPlugin
{
    public static class ReqHandler
    {
        /// <summary>
        /// Get Noren Report
        /// </summary>
        /// <param name="OnGetNorenReport"></param>
        /// <returns></returns>
        public static bool GetNorenReport(OnResponse OnGetNorenReport)
        {
            // uft core rest to Noren Request
            var safTopic = sGetUserPrivilege(uftactions.GetUserPrivilege());

            #region Get User Information + Location
            // For client privilege this is null, so the request is sent with no payload.
            var reqparams = sGetUserInfo(uftactions.GetUserPrivilege());
            #endregion


            // register this topic with Response Handler
            NorenReportPluginStore.NorenApi.NorenApi_RegisterRequest(safTopic, new NorenApiResponse<SafBroadcastParams>(OnGetNorenReport), NorenReportPluginStore.NorenApi.GetRequestEndPoint());
            // Registration comes first so that the handler for safTopic is in place before any
            // reply can arrive.
            NorenReportPluginStore.NorenApi.NorenApi_SendRequest("UftWebOrderBook", NorenReportPluginStore.NorenApi.GetRequestEndPoint(), safTopic, reqparams, null);

            return true;
        }


        /// <summary>
        /// returns the Noren privilege String as per Client privilege
        /// </summary>
        /// <param name="iPrivilege"></param>
        /// <returns></returns>
        public static string sGetUserPrivilege(int iPrivilege)
        {
            // Admin and unrecognised privilege values fall through and keep this default. For
            // example, Admin gives "UFTCLI".
            string sPriv = "UFTCLI";
            switch (iPrivilege)
            {
                case Constants.SAFPriv_Cli: sPriv = "UFTCLI"; break;
                case Constants.SAFPriv_Branch: sPriv = "UFTBRANCH"; break;
                case Constants.SAFPriv_Account: sPriv = "UFTACCOUNT"; break;
                case Constants.SAFPriv_Dealer: sPriv = "UFTDEALER"; break;
                case Constants.SAFPriv_Admin: break;
                default: break;
            }
            return sPriv;
        }

        /// <summary>
        /// Get User ID / location for current privilege
        /// </summary>
        /// <param name="iPrivilege"></param>
        /// <returns></returns>
        public static byte[] sGetUserInfo(int iPrivilege)
        {
            // Builds the payload as "PREFIX|value" in EntityId; for example, dealer privilege
            // gives "DEALERID|" followed by the logged-in user. Client privilege returns null, and
            // an unrecognised value serialises an empty GetOrderParams.
            GetOrderParams userInfo = new GetOrderParams();
            switch (iPrivilege)
            {
                case Constants.SAFPriv_Cli: return null;
                case Constants.SAFPriv_Branch:
                    userInfo.EntityId = "BRANCHID|" + NorenReportPluginStore.NorenApi.GetBrokerId(); break;
                case Constants.SAFPriv_Account:
                    userInfo.EntityId = "REGIONID|" + NorenReportPluginStore.NorenApi.GetRegionId(); break;
                case Constants.SAFPriv_Dealer:
                    userInfo.EntityId = "DEALERID|" + uftactions.GetLoggedInUser(); break;
                case Constants.SAFPriv_Admin:
                    // Only the first of the account ids is used.
                    userInfo.EntityId = "CLIENTID|" + uftactions.GetAccountIds()[0]; break;
                default: break;
            }

            //convert to byte 
            return userInfo.JsonSerializeAsBytes();
        }

        /// <summary>
        /// To Fetch the For the buy and sell double clicking------
        /// </summary>
        /// <param name="onGetIssueListResp"></param>
        /// <returns></returns>
        public static bool GetIPOIssueList(OnResponse onGetIssueListResp, string Exch)
        {
            #region Get list from Portfolio Client
            // For exchange E the topic is "GETIPOISSUELIST_E_FROM_" followed by the broker id, so
            // each exchange and broker gets its own handler registration.
            string sTopic = "GETIPOISSUELIST_" + Exch + "_FROM_" + NorenReportPluginStore.NorenApi.GetBrokerId();

            // The payload is just the exchange code as ASCII bytes.
            byte[] _payload = System.Text.Encoding.ASCII.GetBytes(Exch);

            NorenReportPluginStore.NorenApi.NorenApi_RegisterRequest(sTopic, new NorenApiResponse<ScripupdateIpo>(onGetIssueListResp), NorenReportPluginStore.NorenApi.GetRequestEndPoint());
            // The echo tags the replies as the issue list's (IPOCreationStore.OnGetIPOLisrResponse checks it).
            NorenReportPluginStore.NorenApi.NorenApi_SendRequest("GETIPOISSUELIST_" + Exch, NorenReportPluginStore.NorenApi.GetRequestEndPoint(), sTopic, _payload, System.Text.Encoding.ASCII.GetBytes(NorenReportConstants.GET_IPO_LIST + Exch));

            #endregion

            return true;

        }

        /// <summary>
        /// To update the Existing Application Number 
        /// </summary>
        /// <param name="onUpdateAppNumberResponse"></param>
        /// <param name="Exch"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static bool UpdateAppNumberIPO(OnResponse onUpdateAppNumberResponse, string Exch, KeyFields keys)
        {
            #region Update list from Portfolio Client

            // Same topic scheme as GetIPOIssueList, with an UPDATEAPPNUMBERIPO prefix.
            string sTopic = "UPDATEAPPNUMBERIPO_" + Exch + "_FROM_" + NorenReportPluginStore.NorenApi.GetBrokerId();

            // The key fields are sent as JSON bytes; this request has no echo.
            byte[] Keyfields = keys.JsonSerializeAsBytes();

            NorenReportPluginStore.NorenApi.NorenApi_RegisterRequest(sTopic, new NorenApiResponse<ScripupdateIpo>(onUpdateAppNumberResponse), NorenReportPluginStore.NorenApi.GetRequestEndPoint());
            NorenReportPluginStore.NorenApi.NorenApi_SendRequest("UPDATEAPPNUMBERIPO_" + Exch, NorenReportPluginStore.NorenApi.GetRequestEndPoint(), sTopic,Keyfields,null);

            #endregion
            
            return true;

        }

        /// <summary>
        /// To GET the  IPOWatchlist
        /// </summary>
        /// <param name="OnIPOWatchListRespnse"></param>
        
        /// <returns></returns>
        public static bool GetIPOWatchList(OnResponse OnIPOWatchListRespnse)
        {
            #region Get list from Portfolio Client

            // Not tied to an exchange, so there is one topic per broker; the send below carries
            // neither a payload nor an echo.
            string sTopic = "GETIPOWATCHLIST_FROM_" + NorenReportPluginStore.NorenApi.GetBrokerId();

            NorenReportPluginStore.NorenApi.NorenApi_RegisterRequest(sTopic, new NorenApiResponse<ScripupdateIpo>(OnIPOWatchListRespnse), NorenReportPluginStore.NorenApi.GetRequestEndPoint());
            NorenReportPluginStore.NorenApi.NorenApi_SendRequest("WEBGETIPOWATCHLIST", NorenReportPluginStore.NorenApi.GetRequestEndPoint(), sTopic, null, null);

            #endregion

            return true;

        }

    }




}
