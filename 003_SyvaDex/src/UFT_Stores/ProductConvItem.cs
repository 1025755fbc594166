namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// One position to convert to another product: the position's account, scrip and product,
    /// and the quantities to convert with their message flags (day and carry-forward legs; a second
    /// leg is sent when MsgFlag2 is set).
    /// </summary>
    public sealed partial class ProductConvItem : SyreVex.ObservableObject
    {
        public ProductConvItem(MarketWatchItem scrip)
        {
            mwItem = scrip;
        }

        /// <summary>
        /// The position's scrip (for lot conversion of the quantities).
        /// </summary>
        public MarketWatchItem mwItem { get; }

        private string _AcctId;
        public string AcctId { get => _AcctId; set => SetProperty(ref _AcctId, value); }

        private string _ExchSeg;
        public string ExchSeg { get => _ExchSeg; set => SetProperty(ref _ExchSeg, value); }

        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }

        private string _OldProduct;
        public string OldProduct { get => _OldProduct; set => SetProperty(ref _OldProduct, value); }

        private string _OrdSrc;
        public string OrdSrc { get => _OrdSrc; set => SetProperty(ref _OrdSrc, value); }

        private long _FillQty;
        public long FillQty { get => _FillQty; set => SetProperty(ref _FillQty, value); }

        private int _MsgFlag;
        public int MsgFlag { get => _MsgFlag; set => SetProperty(ref _MsgFlag, value); }

        private long _FillQty2;
        public long FillQty2 { get => _FillQty2; set => SetProperty(ref _FillQty2, value); }

        private int _MsgFlag2;
        public int MsgFlag2 { get => _MsgFlag2; set => SetProperty(ref _MsgFlag2, value); }
    }
}
