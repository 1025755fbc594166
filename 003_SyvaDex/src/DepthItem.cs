using NorenRTD;

namespace SyvaDex
{
    /// <summary>
    /// Market depth item
    /// </summary>
    public sealed class DepthItem : ObservableObject
    {
        /// <summary>
        /// The _ bid order
        /// </summary>
        private long _BidOrder;
        /// <summary>
        /// The _ bid qty
        /// </summary>
        private long _BidQty;
        /// <summary>
        /// The _ bid price
        /// </summary>
        private double _BidPrice;
        /// <summary>
        /// The _ ask order
        /// </summary>
        private long _AskOrder;
        /// <summary>
        /// The _ ask qty
        /// </summary>
        private long _AskQty;
        /// <summary>
        /// The _ ask price
        /// </summary>
        private double _AskPrice;
        /// <summary>
        /// The _ precision points
        /// </summary>
        private int _PreciPoints = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="DepthItem"/> class.
        /// </summary>
        public DepthItem() { }

        /// <summary>
        /// Gets or sets the bid order.
        /// </summary>
        /// <value>
        /// The bid order.
        /// </value>
        public long BidOrder
        {
            // Each setter raises a change event only on a real change, so repeated equal depth
            // updates do not refresh bound cells.
            get { return _BidOrder; }
            set
            {
                if (_BidOrder == value) return;
                _BidOrder = value;
                RaisePropertyChanged(nameof(BidOrder));
            }
        }
        /// <summary>
        /// Gets or sets the bid qty.
        /// </summary>
        /// <value>
        /// The bid qty.
        /// </value>
        public long BidQty
        {
            get { return _BidQty; }
            set
            {
                if (_BidQty == value) return;
                _BidQty = value;
                RaisePropertyChanged(nameof(BidQty));
            }
        }
        /// <summary>
        /// Gets or sets the bid price.
        /// </summary>
        /// <value>
        /// The bid price.
        /// </value>
        public double BidPrice
        {
            get { return _BidPrice; }
            set
            {
                // Exact double comparison: any tiny price difference counts as a change and raises
                // the notification.
                if (_BidPrice == value) return;
                _BidPrice = value;
                RaisePropertyChanged(nameof(BidPrice));
            }
        }
        /// <summary>
        /// Gets or sets the ask order.
        /// </summary>
        /// <value>
        /// The ask order.
        /// </value>
        public long AskOrder
        {
            get { return _AskOrder; }
            set
            {
                if (_AskOrder == value) return;
                _AskOrder = value;
                RaisePropertyChanged(nameof(AskOrder));
            }
        }
        /// <summary>
        /// Gets or sets the ask qty.
        /// </summary>
        /// <value>
        /// The ask qty.
        /// </value>
        public long AskQty
        {
            get { return _AskQty; }
            set
            {
                if (_AskQty == value) return;
                _AskQty = value;
                RaisePropertyChanged(nameof(AskQty));
            }
        }
        /// <summary>
        /// Gets or sets the ask price.
        /// </summary>
        /// <value>
        /// The ask price.
        /// </value>
        public double AskPrice
        {
            get { return _AskPrice; }
            set
            {
                if (_AskPrice == value) return;
                _AskPrice = value;
                RaisePropertyChanged(nameof(AskPrice));
            }
        }

        /// <summary>
        /// Gets or sets the precision points.
        /// </summary>
        /// <value>
        /// The precision points.
        /// </value>
        public int PreciPoints
        {
            // Defaults to 2; the class only stores this value for display code and never applies
            // it to the prices itself.
            get { return _PreciPoints; }
            set
            {
                if (_PreciPoints == value) return;
                _PreciPoints = value;
                RaisePropertyChanged(nameof(PreciPoints));
            }
        }
    }
}
