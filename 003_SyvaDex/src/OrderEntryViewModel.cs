using MilaBex;
using OmsProtos;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The single-instrument order form (OrderEntry) inside the order entry window: the scrip,
    /// side, price, trigger price and quantity it is filled with from a market watch row, an
    /// order, a trade, a position, a holding or a BLU line, and the modes it is opened in.
    /// </summary>
    public partial class OrderEntryViewModel : OrderEntryWindowViewModel
    {
        private OrderEntry view;

        public OrderEntryViewModel()
        {
            cmdDefaultBtn = new RelayCommand(PlaceOrder);
        }

        /// <summary>
        /// The submit button: places the order the form holds, or in modify mode sends its modify.
        /// </summary>
        public RelayCommand cmdDefaultBtn { get; }

        private string _Symbol;
        public string Symbol { get => _Symbol; set => SetProperty(ref _Symbol, value); }

        private string _Exchange;
        public string Exchange
        {
            get => _Exchange;
            set
            {
                if (SetProperty(ref _Exchange, value))
                {
                    OnPropertyChanged(nameof(Instruments));
                    LoadExchangeLists();
                }
            }
        }

        /// <summary>
        /// The instruments of the exchange, offered in the type box (cbType), which keys the
        /// symbol search.
        /// </summary>
        public List<string> Instruments => NorenStores.userData?.GetInstruments(Exchange, false);

        /// <summary>
        /// The exchanges, order types, products and validities the form offers (the user's, for
        /// the exchange of the scrip). The exchange shown is the scrip's.
        /// </summary>
        public List<string> Exchanges => NorenStores.userData?.GetExchSegmentList(UFTConstants.OrderMode.Regular);

        private List<string> _OrderTypes;
        public List<string> OrderTypes { get => _OrderTypes; set => SetProperty(ref _OrderTypes, value); }

        private List<string> _Products;
        public List<string> Products { get => _Products; set => SetProperty(ref _Products, value); }

        private List<string> _OrderDurs;
        public List<string> OrderDurs { get => _OrderDurs; set => SetProperty(ref _OrderDurs, value); }

        private bool _IsBuy = true;
        public bool IsBuy
        {
            get => _IsBuy;
            set
            {
                if (SetProperty(ref _IsBuy, value))
                    OnPropertyChanged(nameof(IsSell));
            }
        }

        /// <summary>
        /// The sell box: the other side of IsBuy.
        /// </summary>
        public bool IsSell { get => !IsBuy; set => IsBuy = !value; }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _TriggerPrice;
        public string TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }

        private string _Qty;
        public string Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        /// <summary>
        /// New total quantity of the order being modified.
        /// </summary>
        private string _modNewQty;
        public string modNewQty { get => _modNewQty; set => SetProperty(ref _modNewQty, value); }

        /// <summary>
        /// Market protection percentage ("-1" when the product does not use it).
        /// </summary>
        private string _mktProtPerc;
        public string mktProtPerc { get => _mktProtPerc; set => SetProperty(ref _mktProtPerc, value); }

        private bool _OrderMarginEnabled = true;
        public bool OrderMarginEnabled { get => _OrderMarginEnabled; set => SetProperty(ref _OrderMarginEnabled, value); }

        /// <summary>
        /// The order is entered for the dealer's own account (PRO).
        /// </summary>
        private bool _IsPro;
        public bool IsPro { get => _IsPro; set => SetProperty(ref _IsPro, value); }

        private bool _IsBluModifyMode;
        public bool IsBluModifyMode { get => _IsBluModifyMode; set => SetProperty(ref _IsBluModifyMode, value); }

        /// <summary>
        /// The order being modified (null for a new order).
        /// </summary>
        private OrderBookItem _CurrentObItem;
        public OrderBookItem CurrentObItem { get => _CurrentObItem; set => SetProperty(ref _CurrentObItem, value); }

        private string _SelectedOrderType;
        public string SelectedOrderType { get => _SelectedOrderType; set => SetProperty(ref _SelectedOrderType, value); }

        private string _SelectedProduct;
        public string SelectedProduct { get => _SelectedProduct; set => SetProperty(ref _SelectedProduct, value); }

        private string _SelectedOrderDur;
        public string SelectedOrderDur
        {
            get => _SelectedOrderDur;
            set
            {
                if (SetProperty(ref _SelectedOrderDur, value))
                {
                    OnPropertyChanged(nameof(IsDay));
                    OnPropertyChanged(nameof(IsIoc));
                }
            }
        }

        /// <summary>
        /// The Day and IOC buttons: the validity (SelectedOrderDur) they pick.
        /// </summary>
        public bool IsDay { get => SelectedOrderDur == NorenConstants.OrderDurationDAY; set { if (value) SelectedOrderDur = NorenConstants.OrderDurationDAY; } }
        public bool IsIoc { get => SelectedOrderDur == NorenConstants.OrderDurationIOC; set { if (value) SelectedOrderDur = NorenConstants.OrderDurationIOC; } }

        private string _selectedTransType;
        public string selectedTransType { get => _selectedTransType; set => SetProperty(ref _selectedTransType, value); }

        /// <summary>
        /// Participant code chosen for the order.
        /// </summary>
        private string _selectedPcode;
        public string selectedPcode { get => _selectedPcode; set => SetProperty(ref _selectedPcode, value); }

        /// <summary>
        /// The order is for a client account (not PRO).
        /// </summary>
        private bool _IsCli = true;
        public bool IsCli { get => _IsCli; set => SetProperty(ref _IsCli, value); }

        /// <summary>
        /// Caption of the place button.
        /// </summary>
        private string _PlaceBtnText;
        public string PlaceBtnText { get => _PlaceBtnText; set => SetProperty(ref _PlaceBtnText, value); }

        public void SetOrderEntry(OrderEntry orderEntry)
        {
            view = orderEntry;
        }

        /// <summary>
        /// Empties the form before it is filled again (a regular order, not AMO); with bClearScrip
        /// the scrip goes too.
        /// </summary>
        public void ResetOrderEntry(bool bClearScrip)
        {
            if (bClearScrip)
                FillOrderEntry((MarketWatchItem)null, false);
            Price = string.Empty;
            TriggerPrice = string.Empty;
            Qty = string.Empty;
            modNewQty = string.Empty;
            IsAMO = false;
            SetEditMode(false, false);
        }

        /// <summary>
        /// Puts a scrip into the form (null empties it).
        /// </summary>
        public void FillOrderEntry(MarketWatchItem scrip, bool isFromKey)
        {
            CurrentScrip = scrip;
            Symbol = scrip?.Trading_Symbol ?? string.Empty;
            Exchange = scrip?.Exchange ?? string.Empty;
            if (scrip != null)
                view?.dbSymbol.SetScrip(scrip, true);
            else
                view?.dbSymbol.ResetWatchScrip();
            view?.txtLeg1Qty.SetScripInfo(scrip?.ScripInfo);
        }

        /// <summary>
        /// Side and price picked on a market watch row; a price of 0 or less leaves the price as
        /// it is.
        /// </summary>
        public void FillOrderEntry(MarketWatchItem scrip, bool isBid, double price)
        {
            if (scrip != null && scrip != CurrentScrip)
                FillOrderEntry(scrip, false);
            IsBuy = isBid;
            if (price > 0)
                Price = price.ToString();
        }

        public void FillOrderEntry(UFTConstants.BidType bidType)
        {
            IsBuy = bidType == UFTConstants.BidType.BID;
        }

        /// <summary>
        /// An order to modify: its scrip, product, order type, validity, unfilled quantity, price
        /// and trigger price. Callers that place it as a new order turn edit mode off afterwards.
        /// </summary>
        public void FillOrderEntry(OrderBookItem order)
        {
            if (order == null)
                return;
            CurrentObItem = order;
            if (order.mwItem != null)
                FillOrderEntry(order.mwItem, false);
            // The book shows the product's name, as the form's list holds it.
            SelectedProduct = order.Product;
            SelectedOrderType = order.PriceType;
            SelectedOrderDur = order.OrdDuration;
            mktProtPerc = order.MktProtPerc.ToString();
            Qty = order.UnfilledSize.ToString();
            Price = order.Price.ToString();
            TriggerPrice = order.TriggerPrice.ToString();
            SetEditMode(true, false);
        }

        /// <summary>
        /// An order to modify, on the given side.
        /// </summary>
        public void FillOrderEntry(OrderBookItem order, bool isBid)
        {
            FillOrderEntry(order);
            IsBuy = isBid;
        }

        /// <summary>
        /// Scrip and price of a trade.
        /// </summary>
        public void FillOrderEntry(FillBookItem trade, bool isBid)
        {
            if (trade == null)
                return;
            FillOrderEntry(trade.ScripInfo, false);
            IsBuy = isBid;
            Price = trade.FillPrice.ToString();
        }

        /// <summary>
        /// Scrip, price and quantity of a BLU line.
        /// </summary>
        public void FillOrderEntry(LineBookItem line)
        {
            if (line == null)
                return;
            if (line.ScripInfo != null)
                FillOrderEntry(line.ScripInfo, false);
            Price = line.PriceTofill.ToString();
            Qty = line.Qtytofill.ToString();
        }

        /// <summary>
        /// A holding to sell or buy: its scrip on the first exchange it has and the quantity
        /// given. False when the holding has no scrip.
        /// </summary>
        public bool FillOrderEntry(HoldingsItem holding, bool isBid, string qty)
        {
            MarketWatchItem scrip = holding?.NSEmwItem ?? holding?.BSEmwItem ?? holding?.MSEmwItem;
            if (scrip == null)
                return false;
            FillOrderEntry(scrip, false);
            IsBuy = isBid;
            Qty = qty;
            return true;
        }

        /// <summary>
        /// A position to close or add to, on the scrip resolved for it.
        /// </summary>
        public void FillOrderEntry(PositionsItem position, bool isBid, MarketWatchItem scrip)
        {
            if (position == null)
                return;
            FillOrderEntry(scrip ?? position.mwItem, false);
            IsBuy = isBid;
        }

        /// <summary>
        /// An option picked in the option chain.
        /// </summary>
        public void FillOptionChainEntry(MarketWatchItem option, bool isBid)
        {
            FillOrderEntry(option, false);
            IsBuy = isBid;
        }

        /// <summary>
        /// A BLU line dragged onto the order form.
        /// </summary>
        public void FillDragedValues(LineBookItem line)
        {
            FillOrderEntry(line);
        }

        /// <summary>
        /// End of a fill made while the form was hidden: all its bindings read the values again.
        /// </summary>
        public void FinishViewModelLoading()
        {
            OnPropertyChanged(string.Empty);
        }

        public void SetEditMode(bool isModify, bool isBluModify)
        {
            IsModifyMode = isModify;
            IsBluModifyMode = isBluModify;
            // As in the cover order entry's modify views, the scrip and account of the order
            // being modified are shown locked; a new order unlocks both.
            if (view == null)
                return;
            view.dbSymbol.SetScrip(CurrentScrip, !isModify);
            view.dbClient.SetAccount(isModify ? CurrentObItem?.Account : view.dbClient.__getSelectedViewId(), !isModify, string.Empty);
        }

        /// <summary>
        /// The order types, products and validities the user may send on the exchange; the first
        /// of each is picked.
        /// </summary>
        private void LoadExchangeLists()
        {
            if (NorenStores.userData == null || string.IsNullOrEmpty(Exchange))
                return;
            OrderTypes = NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, Exchange, string.Empty);
            Products = NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
            OrderDurs = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, Exchange, string.Empty);
            SelectedOrderType = OrderTypes.FirstOrDefault();
            SelectedProduct = Products.FirstOrDefault();
            SelectedOrderDur = OrderDurs.FirstOrDefault();
        }

        /// <summary>
        /// The submit button. A new order goes out through OrderBroker.PlaceNewOrder from the form's
        /// exchange, scrip, side, quantity, price, trigger price (stop orders), order type, product,
        /// validity, market protection (market and stop-market orders, as the cover order entry
        /// applies it) and account. In modify mode the order the form was filled with is modified:
        /// the form's quantity is its unfilled part, so the filled part is added back, as the cover
        /// order entry does.
        /// </summary>
        private void PlaceOrder()
        {
            ScripData scripInfo = CurrentScrip?.ScripInfo;
            bool isStop = SelectedOrderType == UFTConstants.OrderType.SL_LMT || SelectedOrderType == UFTConstants.OrderType.SL_MKT;
            bool isMarket = SelectedOrderType == UFTConstants.OrderType.MKT || SelectedOrderType == UFTConstants.OrderType.SL_MKT;
            double protPerc = UFT_Convertor.GetDoubleValue(mktProtPerc);
            if (IsModifyMode && CurrentObItem != null)
            {
                ModifyOrderParams modify = new ModifyOrderParams();
                modify.NorenOrdNum = UFT_Convertor.GetULongValue(CurrentObItem.OrderNum);
                modify.QtyToFill = view.txtLeg1Qty.GetQtyValue() + UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
                modify.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, scripInfo);
                if (isStop)
                    modify.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(TriggerPrice, scripInfo);
                modify.PriceType = SelectedOrderType;
                modify.OrdDuration = SelectedOrderDur;
                modify.SrcUserId = NorenStores.userData.LoggedInUser;
                modify.OrdSrc = UFT_BolSource.DealerApp;
                // Market protection, for market and stop-market orders, on the order's own side.
                if (protPerc > 0 && isMarket)
                    DataValidator.ApplyMarketProtection(ref modify, CurrentScrip, protPerc, UFT_Convertor.IsBuyTransaction(CurrentObItem.TransactionType, true));
                NorenStores.norenBroker.SendReqToModifyOrder(modify, false, string.Empty);
                return;
            }

            PlaceOrderParams order = new PlaceOrderParams();
            order.AcctId = view.dbClient.__getSelectedViewId();
            if (string.IsNullOrEmpty(order.AcctId))
                order.AcctId = NorenStores.entityStore.GetSelectedClientId();
            order.ExchSeg = Exchange;
            order.TradingSymbol = CurrentScrip?.Trading_Symbol;
            order.TransType = IsBuy ? Protos.OrderTransactionType_Constants.B : Protos.OrderTransactionType_Constants.S;
            order.QtyToFill = view.txtLeg1Qty.GetQtyValue();
            order.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, scripInfo);
            if (isStop)
                order.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(TriggerPrice, scripInfo);
            order.PriceType = SelectedOrderType;
            order.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
            order.OrdDuration = SelectedOrderDur;
            order.CustFirm = IsCli ? UFTConstants.CustFirmType.CLIENT : UFTConstants.CustFirmType.PRO;
            order.Amo = IsAMO;
            order.UserId = NorenStores.userData.LoggedInUser;
            order.OrdSrc = UFT_BolSource.DealerApp;
            if (protPerc > 0 && isMarket)
                DataValidator.ApplyMarketProtection(ref order, CurrentScrip, protPerc);
            NorenStores.norenBroker.PlaceNewOrder(order, 0, string.Empty, scripInfo?.InstrumentName);
        }
    }
}
