/*
 * Registers the caller's handler for replies to the get-all surveillance request code on the
 * request endpoint, and only then sends that request with no payload. It returns true whatever the
 * two calls do.
 */
using SyreVex;

namespace RiskSurvPlugin
{
    public static class ReqHandler
    {
        public static bool GetAllRedSurvillence(OnResponse OnGetListOfRiskViewItems)
        {
            RiskDashBoardStores.NorenApi.NorenApi_RegisterRequest(RiskConstants.NOREN_RED_SURVIELLANCE_GET_ALL, new NorenApiResponse<OmsProtos.RedGetParamInput>(OnGetListOfRiskViewItems), RiskDashBoardStores.NorenApi.GetRequestEndPoint());
            RiskDashBoardStores.NorenApi.NorenApi_SendRequest("GetAll Survillence", RiskDashBoardStores.NorenApi.GetRequestEndPoint(), RiskConstants.NOREN_RED_SURVIELLANCE_GET_ALL,null, null);
            return true;
        }
    }
}
