using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class GreekNeutralizerViewModel
    {
        /// <summary>
        /// Adds a row of a positions book: the position record is rebuilt from the row (account,
        /// scrip, product code and day/carry-forward quantities, which the greeks use) and added as
        /// AddPosition(GetPositions) adds a server record.
        /// </summary>
        public void AddPosition(PositionsItem item)
        {
            if (item == null)
            {
                return;
            }
            AddPosition(new GetPositions
            {
                AcctId = item.AcctId,
                ExchSeg = item.ExchSeg,
                Product = ExchProd_Data.ConvertProduct(item.Product, MilaBex.NorenConstants.UFTDataForm.Code),
                Token = item.Token,
                TradingSymbol = item.TradingSymbol,
                DayBuyQty = item.DayBuyQty,
                DaySellQty = item.DaySellQty,
                CfBuyQty = item.CfBuyQty,
                CfSellQty = item.CfSellQty,
            });
        }
    }
}
