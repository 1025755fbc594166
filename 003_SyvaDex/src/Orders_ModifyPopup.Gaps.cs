using MilaBex;
using NorenBluApi;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class CSBCreateItem
    {
        /// <summary>The notional rate (bps) entered for the basket; ActBps is the one applied to it.</summary>
        public string strCsbBps = string.Empty;

        /// <summary>Applies a notional rate (bps) to the basket.</summary>
        public void SetCsbBps(string bps)
        {
            strCsbBps = bps;
            ActBps = bps;
        }

        /// <summary>
        /// Sends the custom basket once its lines stand: for a basket being edited, the
        /// modification of that basket (its approval then places the sub-lines, see
        /// HandleBasketModifyRequest); otherwise a new basket of the combined scrip with the
        /// quantity, price and remarks of this entry.
        /// </summary>
        private void FixConvertCSBModification()
        {
            ScripData scrip = trgetWatchItem?.ScripInfo;
            var basket = new OmsProtos.BasketOrderParams
            {
                AcctId = csbAccId ?? string.Empty,
                UserId = NorenStores.userData.LoggedInUser,
                LineOwnerUserId = csbLineOwnId ?? string.Empty,
                ExchSeg = trgetWatchItem?.Exchange ?? string.Empty,
                Token = trgetWatchItem?.Token ?? string.Empty,
                TradingSymbol = strCombTrdSymbol ?? string.Empty,
                TransType = UFT_Convertor.IsBuyTransaction(csbTransType, true) ? UFT_Convertor.OES_BUY : UFT_Convertor.OES_SELL,
                QtyToFill = UFT_Convertor.GetActualQty(CsbQty, scrip),
                PriceType = CsbPriceType ?? string.Empty,
                PriceToFill = PriceConvertor.ConvertRupeesToPaisa(CsbPrice, scrip),
                BasketLogic = BasketLogic ?? string.Empty,
                OrdRemarks = strCsbRemarks ?? string.Empty,
            };
            if (isBasket)
            {
                basket.BasketOrderId = UFT_Convertor.GetULongValue(basketOrdId);
                BluOrdBroker.BluModifyBasket(NorenStores.NorenBlu_Handler.OnModifyBasketReply, basket, "Modify CSB " + strCSB_Id);
                return;
            }
            BluOrdBroker.BluCreateBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateBasket_Action_Accepted, basket, null, "Create CSB " + strCSB_Id);
        }
    }
}
