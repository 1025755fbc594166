using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The BLU order form (BluOrderEntry) inside the order entry window: a line with two legs
    /// (NSE and BSE prices and market protections), filled from a BLU line or a market watch row.
    /// </summary>
    public sealed class BluOrderEntryViewModel : OrderEntryWindowViewModel
    {
        private BluOrderEntry view;

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }

        /// <summary>
        /// Symbol of the scrip to square off against.
        /// </summary>
        private string _TradingSymbolSqrOff;
        public string TradingSymbolSqrOff { get => _TradingSymbolSqrOff; set => SetProperty(ref _TradingSymbolSqrOff, value); }

        /// <summary>
        /// The same instrument on the second exchange (BSE leg).
        /// </summary>
        private MarketWatchItem _UniquekeyWatchItem;
        public MarketWatchItem UniquekeyWatchItem { get => _UniquekeyWatchItem; set => SetProperty(ref _UniquekeyWatchItem, value); }

        private string _Price1;
        public string Price1 { get => _Price1; set => SetProperty(ref _Price1, value); }

        private string _TriggerPrice1;
        public string TriggerPrice1 { get => _TriggerPrice1; set => SetProperty(ref _TriggerPrice1, value); }

        private string _Price2;
        public string Price2 { get => _Price2; set => SetProperty(ref _Price2, value); }

        private string _TriggerPrice2;
        public string TriggerPrice2 { get => _TriggerPrice2; set => SetProperty(ref _TriggerPrice2, value); }

        private string _Qty;
        public string Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        private string _mktProtPercNse;
        public string mktProtPercNse { get => _mktProtPercNse; set => SetProperty(ref _mktProtPercNse, value); }

        private string _mktProtPercBse;
        public string mktProtPercBse { get => _mktProtPercBse; set => SetProperty(ref _mktProtPercBse, value); }

        private bool _IsBLOrder;
        public bool IsBLOrder { get => _IsBLOrder; set => SetProperty(ref _IsBLOrder, value); }

        public bool FromBLMode { get; private set; }

        public void SetView(BluOrderEntry bluOrderEntry)
        {
            view = bluOrderEntry;
        }

        public void SetFromBLMode(bool fromBLMode)
        {
            FromBLMode = fromBLMode;
        }

        /// <summary>
        /// Scrip, price and quantity of a BLU line.
        /// </summary>
        public void FillOrderEntry(LineBookItem line)
        {
            if (line == null)
                return;
            FillOrderEntry(line.ScripInfo, IsBuy);
            Price1 = line.PriceTofill.ToString();
            Qty = line.Qtytofill.ToString();
        }

        /// <summary>
        /// A scrip and side picked on a market watch row.
        /// </summary>
        public void FillOrderEntry(MarketWatchItem scrip, bool isBid)
        {
            CurrentScrip = scrip;
            TradingSymbol = scrip?.Trading_Symbol ?? string.Empty;
            IsBuy = isBid;
        }

        public void FillOrderEntry(UFTConstants.BidType bidType)
        {
            IsBuy = bidType == UFTConstants.BidType.BID;
        }

        /// <summary>
        /// End of a fill made while the form was hidden: all its bindings read the values again.
        /// </summary>
        public void FinishViewModelLoading()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
