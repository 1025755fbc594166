namespace SyvaDex
{
    public sealed partial class TransactionData
    {
        private string ask;
        private string bid;

        /// <summary>
        /// A row of the transactions ladder: an ask-band row (isAskBand) shows its quantity under
        /// Ask, a bid-band row under Bid; the price of the level is on both as Price.
        /// </summary>
        public TransactionData(bool isAskBand, long qty, double price)
        {
            this.IsBuy = isAskBand;
            if (isAskBand)
            {
                this.Ask = qty.ToString();
            }
            else
            {
                this.Bid = qty.ToString();
            }
            this.Price = price;
        }

        /// <summary>True for the ask side of the ladder (the side a buy takes, see IsBuy).</summary>
        public bool IsAskBand => this.IsBuy;

        /// <summary>The level's price: the ask price of an ask-band row, else the bid price.</summary>
        public double Price
        {
            get => this.IsBuy ? this.AskPrice : this.BidPrice;
            set
            {
                if (this.IsBuy)
                    this.AskPrice = value;
                else
                    this.BidPrice = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }

        public string Ask
        {
            get => this.ask;
            set
            {
                if (string.Equals(this.ask, value, System.StringComparison.Ordinal))
                    return;
                this.ask = value;
                this.OnPropertyChanged(nameof(Ask));
            }
        }

        public string Bid
        {
            get => this.bid;
            set
            {
                if (string.Equals(this.bid, value, System.StringComparison.Ordinal))
                    return;
                this.bid = value;
                this.OnPropertyChanged(nameof(Bid));
            }
        }
    }
}
