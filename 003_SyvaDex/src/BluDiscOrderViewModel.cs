namespace SyvaDex
{
    /// <summary>
    /// The BLU disclosed-quantity order form (BluDiscOrderEntry).
    /// </summary>
    public sealed class BluDiscOrderViewModel : OrderEntryWindowViewModel
    {
        private BluDiscOrderEntry view;

        private string _Symbol;
        public string Symbol { get => _Symbol; set => SetProperty(ref _Symbol, value); }

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _mktProtPerc;
        public string mktProtPerc { get => _mktProtPerc; set => SetProperty(ref _mktProtPerc, value); }

        /// <summary>
        /// The market protection is entered in percent (the "%" protection mode) rather than as
        /// a price.
        /// </summary>
        private bool _IsMktProtInPercent;
        public bool IsMktProtInPercent { get => _IsMktProtInPercent; set => SetProperty(ref _IsMktProtInPercent, value); }

        /// <summary>
        /// The protection mode picked: percent (true) or another mode (false).
        /// </summary>
        public void SetProductType(bool isPercent)
        {
            IsMktProtInPercent = isPercent;
        }

        public void SetParent(BluDiscOrderEntry parent)
        {
            view = parent;
        }
    }
}
