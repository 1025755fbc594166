using MilaBex;
using OmsProtos;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The block order form (BlockOrderEntry) inside the order entry window, filled from a BLU
    /// line dragged onto it or opened from the line book.
    /// </summary>
    public sealed partial class BlockOrderEntryViewModel : OrderEntryWindowViewModel
    {
        private BlockOrderEntry view;

        public BlockOrderEntryViewModel()
        {
            cmdDefaultBtn = new RelayCommand(PlaceOrder);
            // The product list follows the form's scrip: the products the user may send on its
            // exchange, the first picked, as the order entry loads them.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(CurrentScrip))
                    return;
                Products = NorenStores.userData.GetProductTypes(CurrentScrip?.Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                SelectedProduct = Products.FirstOrDefault();
            };
        }

        /// <summary>
        /// The submit button: places the block order the form holds.
        /// </summary>
        public RelayCommand cmdDefaultBtn { get; }

        /// <summary>
        /// The BLU line the form was filled with (Place line); its order carries the line's ids.
        /// </summary>
        public LineBookItem Line { get; private set; }

        private string _Symbol;
        public string Symbol { get => _Symbol; set => SetProperty(ref _Symbol, value); }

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
        /// The sell button: the other side of IsBuy.
        /// </summary>
        public bool IsSell { get => !IsBuy; set => IsBuy = !value; }

        /// <summary>
        /// The products the product list offers, and the one chosen, which the order carries.
        /// </summary>
        private List<string> _Products;
        public List<string> Products { get => _Products; set => SetProperty(ref _Products, value); }

        private string _SelectedProduct;
        public string SelectedProduct { get => _SelectedProduct; set => SetProperty(ref _SelectedProduct, value); }

        private string _Remarks;
        public string Remarks { get => _Remarks; set => SetProperty(ref _Remarks, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _TriggerPrice;
        public string TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }

        private string _Qty;
        public string Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        private string _mktProtPerc;
        public string mktProtPerc { get => _mktProtPerc; set => SetProperty(ref _mktProtPerc, value); }

        private bool _OrderMarginEnabled = true;
        public bool OrderMarginEnabled { get => _OrderMarginEnabled; set => SetProperty(ref _OrderMarginEnabled, value); }

        private bool _IsPro;
        public bool IsPro { get => _IsPro; set => SetProperty(ref _IsPro, value); }

        private bool _IsBluModifyMode;
        public bool IsBluModifyMode { get => _IsBluModifyMode; set => SetProperty(ref _IsBluModifyMode, value); }

        /// <summary>
        /// The order is a BL (block) order rather than a regular one.
        /// </summary>
        private bool _IsBLOrder;
        public bool IsBLOrder { get => _IsBLOrder; set => SetProperty(ref _IsBLOrder, value); }

        /// <summary>
        /// The form was opened from the BL order page.
        /// </summary>
        public bool FromBLMode { get; private set; }

        public void SetBlockOrderEntry(BlockOrderEntry blockOrderEntry)
        {
            view = blockOrderEntry;
        }

        public void SetFromBLMode(bool fromBLMode)
        {
            FromBLMode = fromBLMode;
        }

        /// <summary>
        /// Enables or disables the price and trigger price boxes of the form.
        /// </summary>
        public void EnablePriceInputs(bool enable)
        {
            if (view == null)
                return;
            view.PriceBox.IsEnabled = enable;
            view.TriggerPriceBox.IsEnabled = enable;
        }

        /// <summary>
        /// Scrip, price and quantity of a BLU line.
        /// </summary>
        public void FillOrderEntry(LineBookItem line)
        {
            if (line == null)
                return;
            Line = line;
            CurrentScrip = line.ScripInfo;
            Symbol = line.ScripInfo?.Trading_Symbol ?? string.Empty;
            Price = line.PriceTofill.ToString();
            Qty = line.Qtytofill.ToString();
        }

        /// <summary>
        /// A BLU line dragged onto the form.
        /// </summary>
        public void FillDragedValues(LineBookItem line)
        {
            FillOrderEntry(line);
        }

        public void FillDragedValues(UFTConstants.BidType bidType)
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
        /// The submit button: a block deal at the form's price (LMT, as Place line pro's block
        /// place sends it) on the form's scrip, side, quantity, product and remarks. Opened on a line (not in
        /// BL mode, FromBLMode), the order carries the line's account and ids as Place line pro sends
        /// them; else the account picked in the client box, as a PRO or client order.
        /// </summary>
        private void PlaceOrder()
        {
            ScripData scrip = CurrentScrip?.ScripInfo;
            long qty = GeneralConvertor.GetActualQty(GeneralConvertor.GetLongValue(Qty), scrip);
            if (CurrentScrip == null || qty <= 0)
                return;
            LineBookItem line = FromBLMode ? null : Line;
            PlaceOrderParams po = new PlaceOrderParams();
            po.AcctId = line?.AccId;
            if (string.IsNullOrEmpty(po.AcctId))
                po.AcctId = view?.ClientSearch.__getSelectedViewId();
            if (string.IsNullOrEmpty(po.AcctId))
                po.AcctId = NorenStores.entityStore.GetSelectedClientId();
            po.ExchSeg = CurrentScrip.Exchange;
            po.TradingSymbol = CurrentScrip.Trading_Symbol;
            po.TransType = IsBuy ? PlcConstants.TRANS_TYPE_BUY : PlcConstants.TRANS_TYPE_SELL;
            po.QtyToFill = qty;
            po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, scrip);
            po.PriceType = PlcConstants.OrdTypeLMT;
            po.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
            po.OrdDuration = NorenConstants.OrderDurationDAY;
            po.OrdRemarks = Remarks;
            po.CustFirm = IsPro ? PlcConstants.CUST_DT_CODE : PlcConstants.CUST_CODE;
            po.UserId = NorenStores.userData.LoggedInUser;
            po.OrdSrc = UFT_BolSource.DealerApp;
            po.BlockDeal = true;
            if (line != null)
            {
                po.CustFirm = line.CustFirm == PlcConstants.CUST_CODE ? PlcConstants.CUST_CODE : PlcConstants.CUST_DT_CODE;
                po.BasketOrderId = UFT_Convertor.GetULongValue(line.BasketOrdId);
                po.LineOrderId = UFT_Convertor.GetULongValue(line.LineOrdId);
                if (UFT_Convertor.GetULongValue(line.SubLineOrdId) > 0)
                    po.SubLineOrderId = UFT_Convertor.GetULongValue(line.SubLineOrdId);
            }
            NorenStores.norenBroker.PlaceNewOrder(po, 0, string.Empty, scrip?.InstrumentName);
        }
    }
}
