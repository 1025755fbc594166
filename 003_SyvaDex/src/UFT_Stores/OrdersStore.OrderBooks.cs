using MilaBex;
using NorenBluApi;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class OrdersStore
    {
        /// <summary>
        /// Places a sub-line order of qty (display quantity) under a line, at the line's price
        /// type and price, for the line's account; tag goes with it as the order remarks, so the
        /// sub-line can be told apart when its update comes back (the custom basket group).
        /// </summary>
        public void PlaceSubLineOrder(long qty, LineBookItem line, string tag)
        {
            if (line == null || qty <= 0)
                return;
            ScripData scrip = line.ScripInfo?.ScripInfo;
            var subLine = new OmsProtos.BasketOrderParams
            {
                BasketOrderId = UFT_Convertor.GetULongValue(line.BasketOrdId),
                LineOrderId = UFT_Convertor.GetULongValue(line.LineOrdId),
                AcctId = line.AccId ?? string.Empty,
                UserId = line.UserId ?? string.Empty,
                CustFirm = line.CustFirm ?? string.Empty,
                SubLineOwnerUserId = NorenStores.userData.LoggedInUser,
                ExchSeg = line.ExchSeg ?? string.Empty,
                TradingSymbol = line.TradSym ?? string.Empty,
                Token = scrip?.Token ?? string.Empty,
                TransType = UFT_Convertor.IsBuyTransaction(line.TransType, true) ? UFT_Convertor.OES_BUY : UFT_Convertor.OES_SELL,
                PriceType = line.PriceType ?? string.Empty,
                PriceToFill = PriceConvertor.ConvertRupeesToPaisa(line.PriceTofill, scrip),
                QtyToFill = UFT_Convertor.GetActualQty(qty, scrip),
                OrdRemarks = tag ?? string.Empty,
            };
            BluOrdBroker.BluCreateSubLine(NorenStores.NorenBlu_Handler.FHandle_Blu_Subline_Action_Rejected, subLine);
        }

        /// <summary>The same without a tag (the basket modification's sub-lines); the two flags are not used.</summary>
        public void PlaceSubLineOrder(long qty, LineBookItem line, bool isAlgo, bool isNew)
        {
            PlaceSubLineOrder(qty, line, string.Empty);
        }
    }
}
