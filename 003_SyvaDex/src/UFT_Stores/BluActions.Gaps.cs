using System.Collections.Generic;
using MilaBex;
using NorenBluApi;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluActions
    {
        /// <summary>
        /// Unlinks each order from the basket line it is linked to: one unlink request per order,
        /// carrying the order's basket, line and sub-line ids (the reverse of the order link
        /// dialog's link request).
        /// </summary>
        public void UnlinkOrders(IEnumerable<OrderBookItem> orders)
        {
            if (orders == null)
            {
                return;
            }
            foreach (OrderBookItem item in orders)
            {
                BasketOrderParams bop = new BasketOrderParams();
                bop.TradingSymbol = item.TradingSymbol;
                bop.Token = item.Token;
                bop.ExchSeg = item.Exchange;
                bop.AcctId = item.Account;
                bop.UserId = item.User;
                bop.BasketOrderId = UFT_Convertor.GetULongValue(item.BasketOrdId);
                bop.LineOrderId = UFT_Convertor.GetULongValue(item.LineOrdId);
                if (!string.IsNullOrEmpty(item.SubLineOrdId))
                    bop.SubLineOrderId = UFT_Convertor.GetULongValue(item.SubLineOrdId);
                bop.NorenOrdNum = UFT_Convertor.GetULongValue(item.OrderNum);
                BluReqBroker.UnLinkOrderToBlu(bop, OnOrderUnlinkResponse, "Ordno - " + item.OrderNum + ", Blu - " + item.BasketOrdId);
            }
        }

        /// <summary>A refused unlink is logged with the server's reason.</summary>
        private void OnOrderUnlinkResponse(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            if (response is BasketOrderAck ack && ack.ReqStatus == "Rejected")
            {
                string request = echoBack != null ? System.Text.Encoding.ASCII.GetString(echoBack) : string.Empty;
                UFT_Helper.ShowLogMessage("Order Unlink Request Status = " + request + ", Status - 'Rejected', Reason - " + ack.BasketOrderId + "|" + ack.LineOrderId + ", " + ack.RejReason, string.Empty, NorenConstants.LogMsgType.Info);
            }
        }
    }
}
