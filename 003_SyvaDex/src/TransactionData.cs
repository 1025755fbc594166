/*
 * Holds one row of buy or sell data for binding: a side flag, order and quantity counts kept as
 * text, and a single price. Both constructors set the price first, storing it in AskPrice when
 * isBuy is true and in BidPrice otherwise, then set Orders and Quantity. Each property setter
 * returns early on an unchanged value and otherwise calls OnPropertyChanged with its own name.
 */
using System;
using System.Runtime.CompilerServices;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class TransactionData : ObservableObject
    {
        public bool IsBuy;

        private string orders;

        private string quantity;

        private double bidPrice;

        private double askPrice;

        /// <summary>
        /// Starts at 2; only PreciPoints reads or writes it here.
        /// </summary>
        private int preciPoints = 2;

        public TransactionData(bool isBuy, long orderValue, long quantityValue, double buyPriceValue)
        {
            this.IsBuy = isBuy;
            // Only one price is set, so the other stays 0. For example, (true, 3, 100, 101.5)
            // gives AskPrice 101.5, BidPrice 0, Orders "3" and Quantity "100".
            if (isBuy)
            {
                this.AskPrice = buyPriceValue;
            }
            else
            {
                this.BidPrice = buyPriceValue;
            }
            this.Orders = orderValue.ToString();
            this.Quantity = quantityValue.ToString();
        }

        public TransactionData(bool isBuy, string orderValue, string quantityValue, string buyPriceValue)
        {
            this.IsBuy = isBuy;
            if (isBuy)
            {
                // The price text is turned into a double by GeneralConvertor.GetDoubleValue before
                // it is stored.
                this.AskPrice = GeneralConvertor.GetDoubleValue(buyPriceValue);
            }
            else
            {
                this.BidPrice = GeneralConvertor.GetDoubleValue(buyPriceValue);
            }
            // The order and quantity text is stored as given, with no parsing or checking.
            this.Orders = orderValue;
            this.Quantity = quantityValue;
        }

        public int PreciPoints
        {
            get
            {
                return this.preciPoints;
            }
            set
            {
                if (this.preciPoints == value)
                {
                    return;
                }
                this.preciPoints = value;
                this.OnPropertyChanged(nameof(PreciPoints));
            }
        }

        public string Orders
        {
            get
            {
                return this.orders;
            }
            set
            {
                // The ordinal comparison treats null as equal to null, so assigning null twice
                // notifies only once.
                if (string.Equals(this.orders, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.orders = value;
                this.OnPropertyChanged(nameof(Orders));
            }
        }

        public string Quantity
        {
            get
            {
                return this.quantity;
            }
            set
            {
                if (string.Equals(this.quantity, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.quantity = value;
                this.OnPropertyChanged(nameof(Quantity));
            }
        }

        public double BidPrice
        {
            get
            {
                return this.bidPrice;
            }
            set
            {
                // Under double equality NaN never equals itself, so assigning NaN again notifies
                // every time.
                if (this.bidPrice == value)
                {
                    return;
                }
                this.bidPrice = value;
                this.OnPropertyChanged(nameof(BidPrice));
            }
        }

        public double AskPrice
        {
            get
            {
                return this.askPrice;
            }
            set
            {
                if (this.askPrice == value)
                {
                    return;
                }
                this.askPrice = value;
                this.OnPropertyChanged(nameof(AskPrice));
            }
        }
    }
}
