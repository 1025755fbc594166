using MilaBex;
using OmsProtos;
using SyreVex;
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

        public BluOrderEntryViewModel()
        {
            cmdDefaultBtn = new RelayCommand(PlaceOrder);
        }

        /// <summary>
        /// The submit button: places the legs the form holds.
        /// </summary>
        public RelayCommand cmdDefaultBtn { get; }

        /// <summary>
        /// The BLU line the form was filled with (Place line); its orders carry the line's ids.
        /// </summary>
        public LineBookItem Line { get; private set; }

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

        /// <summary>
        /// Quantities of the NSE (first) and BSE (second) legs.
        /// </summary>
        private string _Qty1;
        public string Qty1 { get => _Qty1; set => SetProperty(ref _Qty1, value); }

        private string _Qty2;
        public string Qty2 { get => _Qty2; set => SetProperty(ref _Qty2, value); }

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
            // The line's own side, as Place line pro takes it.
            FillOrderEntry(line.ScripInfo, UFT_Convertor.IsBuyTransaction(line.TransType));
            Line = line;
            Price1 = line.PriceTofill.ToString();
            Qty1 = line.Qtytofill.ToString();
        }

        /// <summary>
        /// A scrip and side picked on a market watch row. The BSE leg is the scrip itself when it
        /// is a BSE scrip, else its peer on BSE (same unique key), when there is one.
        /// </summary>
        public void FillOrderEntry(MarketWatchItem scrip, bool isBid)
        {
            CurrentScrip = scrip;
            TradingSymbol = scrip?.Trading_Symbol ?? string.Empty;
            UniquekeyWatchItem = scrip?.Exchange == NorenConstants.EXCH_STR_BSE ? scrip : ScripsStore.GetPeerOnExch(scrip?.ScripInfo?.UniqueKey, NorenConstants.EXCH_STR_BSE);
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

        /// <summary>
        /// The submit button. One order per leg with a quantity: the NSE leg on the form's scrip
        /// (its NSE peer when the scrip is a BSE one), the BSE leg on UniquekeyWatchItem, each at its
        /// price (LMT), or MKT with its market protection when no price is typed. Opened on a line
        /// (not from a market watch row, FromBLMode), the orders carry the line's account and ids as
        /// Place line pro sends them; a BL order goes out as a block deal.
        /// </summary>
        private void PlaceOrder()
        {
            if (CurrentScrip == null)
                return;
            MarketWatchItem nseScrip = CurrentScrip.Exchange == NorenConstants.EXCH_STR_BSE
                ? ScripsStore.GetPeerOnExch(CurrentScrip.ScripInfo?.UniqueKey, NorenConstants.EXCH_STR_NSE) : CurrentScrip;
            PlaceLeg(nseScrip, Qty1, Price1, mktProtPercNse);
            PlaceLeg(UniquekeyWatchItem, Qty2, Price2, mktProtPercBse);
        }

        private void PlaceLeg(MarketWatchItem scrip, string qty, string price, string protPerc)
        {
            long qtyToFill = GeneralConvertor.GetActualQty(GeneralConvertor.GetLongValue(qty), scrip?.ScripInfo);
            if (scrip == null || qtyToFill <= 0)
                return;
            LineBookItem line = FromBLMode ? null : Line;
            PlaceOrderParams po = new PlaceOrderParams();
            po.AcctId = line?.AccId;
            if (string.IsNullOrEmpty(po.AcctId))
                po.AcctId = view?.accountsearch1.__getSelectedViewId();
            if (string.IsNullOrEmpty(po.AcctId))
                po.AcctId = NorenStores.entityStore.GetSelectedClientId();
            po.ExchSeg = scrip.Exchange;
            po.TradingSymbol = scrip.Trading_Symbol;
            po.TransType = IsBuy ? PlcConstants.TRANS_TYPE_BUY : PlcConstants.TRANS_TYPE_SELL;
            po.QtyToFill = qtyToFill;
            po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(price, scrip.ScripInfo);
            po.PriceType = po.PriceToFill > 0 ? PlcConstants.OrdTypeLMT : PlcConstants.OrdTypeMKT;
            // The page has no product control: the first product the user may send on the leg's
            // exchange, as the order entry picks it.
            po.Product = ExchProd_Data.ConvertProduct(NorenStores.userData.GetProductTypes(scrip.Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty).FirstOrDefault(), NorenConstants.UFTDataForm.Code);
            po.OrdDuration = NorenConstants.OrderDurationDAY;
            po.CustFirm = line == null || line.CustFirm == PlcConstants.CUST_CODE ? PlcConstants.CUST_CODE : PlcConstants.CUST_DT_CODE;
            po.UserId = NorenStores.userData.LoggedInUser;
            po.OrdSrc = UFT_BolSource.DealerApp;
            if (IsBLOrder)
                po.BlockDeal = true;
            if (line != null)
            {
                po.BasketOrderId = UFT_Convertor.GetULongValue(line.BasketOrdId);
                po.LineOrderId = UFT_Convertor.GetULongValue(line.LineOrdId);
                if (UFT_Convertor.GetULongValue(line.SubLineOrdId) > 0)
                    po.SubLineOrderId = UFT_Convertor.GetULongValue(line.SubLineOrdId);
            }
            double prot = UFT_Convertor.GetDoubleValue(protPerc);
            if (po.PriceType == PlcConstants.OrdTypeMKT && prot > 0)
                DataValidator.ApplyMarketProtection(ref po, scrip, prot);
            NorenStores.norenBroker.PlaceNewOrder(po, 0, string.Empty, scrip.ScripInfo?.InstrumentName);
        }
    }
}
