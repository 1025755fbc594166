namespace SyvaDex.UFT_Stores
{
    public sealed partial class ProductConvItem
    {
        /// <summary>
        /// A row of the product conversion report: one conversion the server recorded (account,
        /// scrip, the product converted from, source, quantity and message flag).
        /// </summary>
        public ProductConvItem(OmsProtos.OraProductConversion conversion)
            : this(ScripsStore.GetByTradingSymbol(conversion.ExchSeg, conversion.TradingSymbol))
        {
            AcctId = conversion.AcctId;
            ExchSeg = conversion.ExchSeg;
            TradingSymbol = conversion.TradingSymbol;
            OldProduct = conversion.PrevProduct;
            OrdSrc = conversion.OrdSrc;
            FillQty = conversion.FillQty;
            MsgFlag = conversion.MsgFlag;
        }
    }
}
