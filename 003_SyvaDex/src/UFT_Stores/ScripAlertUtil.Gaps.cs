using MilaBex;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    public static partial class ScripAlertUtil
    {
        /// <summary>
        /// Places a scrip alert for a plug-in: the alert (condition) on the scrip of exchange and
        /// token at the value given (rupees; the server takes paisa), with its remarks. The
        /// server's status is logged by RedditAlerts. False when the scrip is unknown or the
        /// request could not be sent.
        /// </summary>
        public static bool PlaceScripAlert(string exchange, string token, double alertValue, string condition, string remarks)
        {
            MarketWatchItem item = ScripsStore.GetByToken(exchange, token);
            if (item?.ScripInfo == null || string.IsNullOrEmpty(condition))
                return false;

            OiCreation req = new OiCreation();
            req.SrcUserId = NorenStores.userData.LoggedInUser;
            req.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
            req.AlName = condition;
            req.Exchange = item.Exchange;
            req.Token = item.Token;
            req.TradingSymbol = item.Trading_Symbol;
            req.RemarksText = remarks ?? string.Empty;
            req.PricePrecision = item.ScripInfo.PreciPoints;
            req.Multiplier = item.ScripInfo.Multiplier;
            req.Oivariables.Add(new OiVariable
            {
                VariableName = "NSETHRESHOLDVALUE",
                VariableValue = PriceConvertor.ConvertRupeesToPaisa(alertValue, item.ScripInfo)
            });
            return ReqBroker.SendPlaceScripAlertReq(item.Exchange + "|" + item.Token, req, new OnResponse(RedditAlerts));
        }
    }
}
