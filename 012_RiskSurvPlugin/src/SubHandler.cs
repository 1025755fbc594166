/*
 * Adds a subscription named "Risk Survillence" for the RS key on the request endpoint, passing
 * updates to the caller's handler as RedGetParamInput. Removal uses the same name and key, and
 * both methods return true regardless of outcome.
 */
using SyreVex;

namespace RiskSurvPlugin
{
    public static class SubHandler
    {
        public static bool SendredSurvSubscription(OnElseMessage OnElseUpdate)
        {
            RiskDashBoardStores.NorenApi.NorenApi_AddSubscription("Risk Survillence", RiskDashBoardStores.NorenApi.GetRequestEndPoint(), new string[] { RiskConstants.NOREN_RED_SURV_SUB }, new NorenApiSubscription<OmsProtos.RedGetParamInput>(OnElseUpdate));
            return true;
        }

        public static bool SendredSurvUnSubscription()
        {
            RiskDashBoardStores.NorenApi.NorenApi_RemoveSubscription("Risk Survillence", RiskDashBoardStores.NorenApi.GetRequestEndPoint(), new string[] { RiskConstants.NOREN_RED_SURV_SUB }, true);
            return true;
        }
    }
}
