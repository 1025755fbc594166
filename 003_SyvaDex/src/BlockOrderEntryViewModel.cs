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

        private string _Symbol;
        public string Symbol { get => _Symbol; set => SetProperty(ref _Symbol, value); }

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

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
    }
}
