namespace SyvaDex
{
    public sealed partial class BluCreateBasketViewModel
    {
        /// <summary>
        /// Days an order with a day-count validity stays; 0 when none was given.
        /// </summary>
        private int _ValidityDayCount;
        public int ValidityDayCount { get => _ValidityDayCount; set => SetProperty(ref _ValidityDayCount, value); }

        /// <summary>
        /// The combined NSE/BSE choice (passed as Sell) puts the form in ANY mode; any other
        /// exchange choice (Buy) takes it out.
        /// </summary>
        public void SetNSE_BSE_IsMobile(UFTConstants.xf mode)
        {
            IsAnyMode = mode == UFTConstants.xf.Sell;
        }

        /// <summary>
        /// A new validity type drops the day count given for the previous one.
        /// </summary>
        public void ResetValidityDayCount()
        {
            ValidityDayCount = 0;
        }
    

        /// <summary>
        /// The baskets listed in the window's basket grid (the BLU book's baskets).
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<BluBookItem> _Baskets = new System.Collections.ObjectModel.ObservableCollection<BluBookItem>();
        public System.Collections.ObjectModel.ObservableCollection<BluBookItem> Baskets { get => _Baskets; set => SetProperty(ref _Baskets, value); }

        private BluBookItem _SelectedBasket;
        public BluBookItem SelectedBasket { get => _SelectedBasket; set => SetProperty(ref _SelectedBasket, value); }

        /// <summary>
        /// Lists the BLU book's baskets again, keeping the selected one when it is still there.
        /// </summary>
        public void RefreshBaskets()
        {
            BluBookItem selected = SelectedBasket;
            Baskets = NorenStores.bluStore?.BasketItems == null
                ? new System.Collections.ObjectModel.ObservableCollection<BluBookItem>()
                : new System.Collections.ObjectModel.ObservableCollection<BluBookItem>(NorenStores.bluStore.BasketItems);
            SelectedBasket = selected != null && Baskets.Contains(selected) ? selected : null;
        }

        /// <summary>
        /// The basket double-clicked in the grid fills the form (its own side).
        /// </summary>
        public void FillFromSelectedBasket()
        {
            if (SelectedBasket == null) return;
            FillFromBasket(SelectedBasket, SelectedBasket.TransType == UFTConstants.ablu);
        }
    }
}
