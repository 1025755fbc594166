using MilaBex;
using NorenBluApi;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluAlertStore
    {
        /// <summary>
        /// Places one price alert of a line on one exchange. InActive false keeps the alert at
        /// basket level; true also carries the line and sub-line ids (a "0" id counts as absent).
        /// The value is the stop-loss trigger when isStopLoss is set (SLM lines as SLM alerts),
        /// the line's end-time completion when isEndTime is set, otherwise the arrival price.
        /// Nothing is sent without a token.
        /// </summary>
        public void SendBlualert(string exchange, string token, LineBookItem LineItem, double alertValue, bool isStopLoss, bool InActive, bool isEndTime, bool NSESender)
        {
            if (LineItem == null || string.IsNullOrEmpty(token))
            {
                return;
            }

            OmsProtos.BluAlert BluAlert = NewLineAlert(LineItem.BasketOrdId, LineItem.LineOrdId, LineItem.SubLineOrdId, InActive);
            BluAlert.Exchange = exchange;
            BluAlert.Token = token;
            BluAlert.TransType = LineItem.TransType;
            if (isEndTime)
            {
                BluAlert.AlertName = StorePropConstants.StrAlgoOrdComp;
            }
            else if (isStopLoss)
            {
                BluAlert.AlertName = LineItem.PriceType == PriceTypes.SLM ? StorePropConstants.StrSlm : StorePropConstants.StrSl;
            }
            else
            {
                BluAlert.AlertName = StorePropConstants.AlgoQfp;
            }
            BluAlert.AlertValue1 = alertValue;

            BluReqBroker.BluSendAlertReq(BluAlert.AlertName + "$" + LineItem.TradSym, BluAlert, new OnResponse(OnBluApiAdminResponse));
            TotalBluAlertsSent++;
            FillAlertDataWithBlank(BluAlert);
        }

        /// <summary>
        /// Re-sends an alert already stored on the server (by its OiId) with new values: a
        /// quantity for the status alert, a block quantity for the NcrAa alert, a trigger value
        /// for the stop-loss alert; a zero keeps the stored value. isSlm sends a stop-loss alert
        /// as SLM.
        /// </summary>
        public void SendBlualert(long qty, long? blockQty, double triggerValue, BluAlItems item, bool isSlm)
        {
            if (item == null)
            {
                return;
            }

            OmsProtos.BluAlert BluAlert = new OmsProtos.BluAlert();
            BluAlert.OiId = item.OiId;
            BluAlert.UserId = NorenStores.userData.LoggedInUser;
            BluAlert.BasketOrderId = item.BasketOrdId;
            BluAlert.LineOrderId = item.LineOrdId;
            BluAlert.SubLineOrderId = item.SubLineOrdId;
            BluAlert.Exchange = item.Exchange;
            BluAlert.Token = item.Token;
            BluAlert.TransType = item.TransType;
            BluAlert.AlertName = (isSlm && item.AlertName == StorePropConstants.StrSl) ? StorePropConstants.StrSlm : item.AlertName;
            BluAlert.AlertValue1 = item.AlertValue1;
            BluAlert.AlertValue2 = item.AlertValue2;
            BluAlert.AlertValue3 = item.AlertValue3;
            BluAlert.AlertValue4 = item.AlertValue4;
            if (qty != 0)
            {
                BluAlert.AlertValue1 = qty;
            }
            else if (blockQty.GetValueOrDefault() != 0)
            {
                BluAlert.AlertValue1 = blockQty.Value;
            }
            else if (triggerValue != 0)
            {
                BluAlert.AlertValue1 = triggerValue;
            }

            BluReqBroker.SendModifyBluAlert(BluAlert.AlertName + "$" + item.TradingSymbol, BluAlert, new OnResponse(OnBluAlertFetchResponse));
            TotalBluAlertsFetched++;
        }

        /// <summary>
        /// Sends the order-cancelled alert of a line on one exchange; the ids are already set on
        /// the alert by the caller. Nothing is sent without a token.
        /// </summary>
        public void UpdateOrderCancelled(OmsProtos.BluAlert BluAlert, LineBookItem LineItem, string exchange, string token)
        {
            if (LineItem == null)
            {
                return;
            }
            SendOrderCancelled(BluAlert, LineItem.TransType, LineItem.TradSym, exchange, token);
        }

        /// <summary>
        /// Order-cancelled alert of a basket taken from the accept/reject list.
        /// </summary>
        public void UpdateOrderCancelled(OmsProtos.BluAlert BluAlert, BasketAcceptItemData OpenBasketItemData, string exchange, string token)
        {
            if (OpenBasketItemData == null)
            {
                return;
            }
            SendOrderCancelled(BluAlert, OpenBasketItemData.TransType, OpenBasketItemData.TrdSym, exchange, token);
        }

        private void SendOrderCancelled(OmsProtos.BluAlert BluAlert, string transType, string tradingSymbol, string exchange, string token)
        {
            if (BluAlert == null || string.IsNullOrEmpty(token))
            {
                return;
            }
            BluAlert.Exchange = exchange;
            BluAlert.Token = token;
            BluAlert.TransType = transType;
            BluAlert.AlertName = StorePropConstants.StrOrdStatus;
            BluReqBroker.BluSendAlertReq(BluAlert.AlertName + "$" + tradingSymbol, BluAlert, new OnResponse(OnBluApiAdminResponse));
            TotalBluAlertsSent++;
            FillAlertDataWithBlank(BluAlert);
        }

        /// <summary>
        /// Asks for the algo-executor state of a line, under the basket key (basketLevel) or under
        /// the line's own key.
        /// </summary>
        public void SendAlgoExeStatus(LineBookItem LineItem, bool basketLevel)
        {
            if (LineItem == null)
            {
                return;
            }
            SendAlgoExeStatus(LineItem, basketLevel ? LineItem.BasketOrdId : GetBluOrderKey(LineItem));
        }

        private static OmsProtos.BluAlert NewLineAlert(string basketOrdId, string lineOrdId, string subLineOrdId, bool withLineIds)
        {
            OmsProtos.BluAlert BluAlert = new OmsProtos.BluAlert();
            BluAlert.UserId = NorenStores.userData.LoggedInUser;
            BluAlert.BasketOrderId = UFT_Convertor.GetLongValue(basketOrdId);
            if (withLineIds)
            {
                if (!string.IsNullOrEmpty(lineOrdId) && lineOrdId != "0")
                {
                    BluAlert.LineOrderId = UFT_Convertor.GetLongValue(lineOrdId);
                }
                if (!string.IsNullOrEmpty(subLineOrdId) && subLineOrdId != "0")
                {
                    BluAlert.SubLineOrderId = UFT_Convertor.GetLongValue(subLineOrdId);
                }
            }
            return BluAlert;
        }
    }
}
