using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the create-IOI (indication of interest) window (BluCreateIOIWindow): the
    /// scrip, side and price of the IOI.
    /// </summary>
    public sealed partial class BluCreateIOIViewModel : BaseWinViewModel
    {
        private MarketWatchItem _CurrentScrip;
        public MarketWatchItem CurrentScrip { get => _CurrentScrip; set => SetProperty(ref _CurrentScrip, value); }

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        /// <summary>
        /// The create button is enabled again when the server has answered the last request.
        /// </summary>
        private bool _EnableCreateBasketBtn = true;
        public bool EnableCreateBasketBtn { get => _EnableCreateBasketBtn; set => SetProperty(ref _EnableCreateBasketBtn, value); }

        /// <summary>
        /// Opens the form for a scrip and side.
        /// </summary>
        public void Init(MarketWatchItem scrip, bool isBuy)
        {
            CurrentScrip = scrip;
            IsBuy = isBuy;
        }

        /// <summary>
        /// Opens the form for the scrip of a BLU book row, on the given side.
        /// </summary>
        public void Init(BluBookItem item, bool isBuy)
        {
            Init(item?.ScripInfo, isBuy);
        }

        /// <summary>
        /// Opens the form from a BLU book row: its scrip and price, on the given side.
        /// </summary>
        public void InitFromBookItem(BluBookItem item, bool isBuy)
        {
            if (item == null)
                return;
            Init(item.ScripInfo, isBuy);
            Price = item.PriceTofill.ToString();
        }

        /// <summary>
        /// Clears the details of the last order before the form is filled again.
        /// </summary>
        public void ResetOrderDetails()
        {
            Price = string.Empty;
        }
    }
}
