using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BlockOrderEntryViewModel
    {
        /// <summary>
        /// Scrip, side and price picked on a market watch row (as OrderEntryViewModel does); a price
        /// of 0 or less leaves the price as it is.
        /// </summary>
        public void FillOrderEntry(MarketWatchItem scrip, bool isBid, double price)
        {
            if (scrip != null)
            {
                CurrentScrip = scrip;
                Symbol = scrip.Trading_Symbol ?? string.Empty;
            }
            IsBuy = isBid;
            if (price > 0)
                Price = price.ToString();
        }

        /// <summary>
        /// A block deal order opened from the order book: its scrip, price and trigger price.
        /// </summary>
        public void FillOrderEntry(OrderBookItem order)
        {
            if (order == null)
                return;
            if (order.mwItem != null)
            {
                CurrentScrip = order.mwItem;
                Symbol = order.mwItem.Trading_Symbol ?? string.Empty;
            }
            Price = order.Price.ToString();
            TriggerPrice = order.TriggerPrice.ToString();
        }

        /// <summary>
        /// The side the form opens on (the bid side buys).
        /// </summary>
        public void FillOrderEntry(UFTConstants.BidType bidType)
        {
            IsBuy = bidType == UFTConstants.BidType.BID;
        }
        private System.Collections.ObjectModel.ObservableCollection<MarketWatchItem> _scripPairs;

        /// <summary>
        /// The scrips the form has been filled with, in that order, which its symbol search offers
        /// again.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MarketWatchItem> ScripPairs
        {
            get
            {
                if (_scripPairs == null)
                {
                    _scripPairs = new System.Collections.ObjectModel.ObservableCollection<MarketWatchItem>();
                    PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == nameof(CurrentScrip) && CurrentScrip != null && !_scripPairs.Contains(CurrentScrip))
                            _scripPairs.Add(CurrentScrip);
                    };
                }
                return _scripPairs;
            }
        }

        /// <summary>
        /// An account was picked in the client box: the order is a client order, not PRO.
        /// </summary>
        public void OnClientSelected()
        {
            if (!string.IsNullOrEmpty(view?.ClientSearch.__getSelectedViewId()))
                IsPro = false;
        }
    }
}
