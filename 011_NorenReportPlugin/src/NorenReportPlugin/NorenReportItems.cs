/*
 * Holds one report row as a set of change-notifying properties, one for each field of an order
 * report. Each property keeps its own private backing field. Its setter writes the field and calls
 * RaisePropertyChangedEvent with the property's own name, but only when the new value differs, so
 * reassigning an unchanged value raises nothing. Strings are compared ordinally; numbers, the bool
 * and the enum are compared with the != operator. No property reads or updates another, so related
 * values such as UnfilledSize, IsRejected and OrderState keep whatever the filler last set.
 */
using System;
using SyreVex;

namespace NorenReportPlugin
{
    /// <summary>
    /// One row of the IPO order report, filled from a SafBroadcastParams reply by
    /// NorenReportViewModel; prices and quantities are display values.
    /// </summary>
    public class NorenReportItems : ObservableObject
    {
        /// <summary>
        /// Every field below backs exactly one property and is written only through that property's
        /// setter within this class, so no field changes without the change check. Until a setter
        /// runs, strings hold null, numbers zero, the bool false and the enum its default value.
        /// </summary>
        private uint _kidId;
        private string _orderNum;
        private string _exchOrderNumber;
        private string _snoNorenOrdNum;
        private string _transactionType;
        private string _exchange;
        private string _tradingSymbol;
        private string _spreadTrdSymbol;
        private string _product;
        private string _priceType;
        private string _custFirm;
        private string _pCode;
        private string _token;
        private string _dSToken;
        private string _account;
        private string _user;
        private string _reportType;
        private string _orderStatus;
        private string _uIStatus;
        private string _orderText;
        private string _curOrderText;
        private string _snoOrderType;
        private string _exchUserId;
        private string _norenTimeStamp;
        private string _norenNSec;
        private string _exchTimeStamp;
        private string _norenExchNSec;
        private string _brokerId;
        private string _panNum;
        private string _ordDuration;
        private string _ordRemarks;
        private string _ordSrc;
        private string _interopExchSeg;
        private string _modifiedBy;
        private string _rejBy;
        private string _isAmoOrder;
        private string _exchUserInfo;
        private string _folioNo;
        private string _paymentStatus;
        /// <summary>
        /// The disclosed, fill and cancel counts are whole numbers stored as long, while Quantity,
        /// UnfilledSize and the prices are double. Subtracting TotalFillQty from Quantity converts
        /// the long to double implicitly, so 100.0 minus 40 gives 60.0.
        /// </summary>
        private long _discQty;
        private long _fillQty;
        private long _cancelQty;
        private long _totalFillQty;
        private double _quantity;
        private double _unfilledSize;
        private double _price;
        private double _triggerPrice;
        private double _stopPrice;
        private double _profitPrice;
        private double _trailingPrice;
        private double _fillPrice;
        private double _fillAvgPrice;
        private double _mktProtPerc;
        /// <summary>
        /// Starts false, so a fresh row reads as not rejected until a filler sets it. Assigning
        /// false to a new row raises no event because the value is unchanged.
        /// </summary>
        private bool _isRejected;
        /// <summary>
        /// Starts at default(ApiConstants.OrderStatus), which is the member whose underlying value
        /// is zero, if the enum defines one.
        /// </summary>
        private ApiConstants.OrderStatus _orderState;

        /// <summary>
        /// A uint compared with !=, so assigning 0 to a new row raises nothing because the field
        /// already holds 0.
        /// </summary>
        public uint KidId
        {
            get { return _kidId; }
            set
            {
                if (_kidId != value)
                {
                    _kidId = value;
                    // The field is written before RaisePropertyChangedEvent is called, so the
                    // getter already returns the new value during that call; every setter below
                    // keeps this order.
                    RaisePropertyChangedEvent(nameof(KidId));
                }
            }
        }

        /// <summary>
        /// The Noren order number; the report's rows are keyed by it.
        /// </summary>
        public string OrderNum
        {
            get { return _orderNum; }
            // Reading returns the stored string as it is. Writing compares ordinally and
            // case-sensitively, so "A1" replacing "a1" raises OrderNum, while assigning the same
            // text again raises nothing.
            set
            {
                // The static string.Equals accepts null on either side. Null to null counts as
                // equal and raises nothing, while null to an empty string counts as a change and
                // raises the event. Every string setter below follows this same rule.
                if (!string.Equals(_orderNum, value, StringComparison.Ordinal))
                {
                    _orderNum = value;
                    RaisePropertyChangedEvent(nameof(OrderNum));
                }
            }
        }

        public string ExchOrderNumber
        {
            get { return _exchOrderNumber; }
            set
            {
                // Same ordinal check as OrderNum. A value that differs only by trailing spaces
                // still counts as a change, because nothing here trims.
                if (!string.Equals(_exchOrderNumber, value, StringComparison.Ordinal))
                {
                    _exchOrderNumber = value;
                    RaisePropertyChangedEvent(nameof(ExchOrderNumber));
                }
            }
        }

        public string SnoNorenOrdNum
        {
            get { return _snoNorenOrdNum; }
            set
            {
                if (!string.Equals(_snoNorenOrdNum, value, StringComparison.Ordinal))
                {
                    _snoNorenOrdNum = value;
                    RaisePropertyChangedEvent(nameof(SnoNorenOrdNum));
                }
            }
        }

        public string TransactionType
        {
            get { return _transactionType; }
            set
            {
                if (!string.Equals(_transactionType, value, StringComparison.Ordinal))
                {
                    _transactionType = value;
                    RaisePropertyChangedEvent(nameof(TransactionType));
                }
            }
        }

        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (!string.Equals(_exchange, value, StringComparison.Ordinal))
                {
                    _exchange = value;
                    RaisePropertyChangedEvent(nameof(Exchange));
                }
            }
        }

        public string TradingSymbol
        {
            get { return _tradingSymbol; }
            set
            {
                if (!string.Equals(_tradingSymbol, value, StringComparison.Ordinal))
                {
                    _tradingSymbol = value;
                    RaisePropertyChangedEvent(nameof(TradingSymbol));
                }
            }
        }

        public string SpreadTrdSymbol
        {
            get { return _spreadTrdSymbol; }
            set
            {
                if (!string.Equals(_spreadTrdSymbol, value, StringComparison.Ordinal))
                {
                    _spreadTrdSymbol = value;
                    RaisePropertyChangedEvent(nameof(SpreadTrdSymbol));
                }
            }
        }

        public string Product
        {
            get { return _product; }
            set
            {
                if (!string.Equals(_product, value, StringComparison.Ordinal))
                {
                    _product = value;
                    RaisePropertyChangedEvent(nameof(Product));
                }
            }
        }

        public string PriceType
        {
            get { return _priceType; }
            set
            {
                if (!string.Equals(_priceType, value, StringComparison.Ordinal))
                {
                    _priceType = value;
                    RaisePropertyChangedEvent(nameof(PriceType));
                }
            }
        }

        public string CustFirm
        {
            get { return _custFirm; }
            set
            {
                if (!string.Equals(_custFirm, value, StringComparison.Ordinal))
                {
                    _custFirm = value;
                    RaisePropertyChangedEvent(nameof(CustFirm));
                }
            }
        }

        public string PCode
        {
            get { return _pCode; }
            set
            {
                if (!string.Equals(_pCode, value, StringComparison.Ordinal))
                {
                    _pCode = value;
                    RaisePropertyChangedEvent(nameof(PCode));
                }
            }
        }

        /// <summary>
        /// Token and DSToken are separate fields with no link between them, so setting one leaves
        /// the other as it was.
        /// </summary>
        public string Token
        {
            get { return _token; }
            set
            {
                if (!string.Equals(_token, value, StringComparison.Ordinal))
                {
                    _token = value;
                    RaisePropertyChangedEvent(nameof(Token));
                }
            }
        }

        public string DSToken
        {
            get { return _dSToken; }
            set
            {
                if (!string.Equals(_dSToken, value, StringComparison.Ordinal))
                {
                    _dSToken = value;
                    RaisePropertyChangedEvent(nameof(DSToken));
                }
            }
        }

        public string Account
        {
            get { return _account; }
            set
            {
                if (!string.Equals(_account, value, StringComparison.Ordinal))
                {
                    _account = value;
                    RaisePropertyChangedEvent(nameof(Account));
                }
            }
        }

        public string User
        {
            get { return _user; }
            set
            {
                if (!string.Equals(_user, value, StringComparison.Ordinal))
                {
                    _user = value;
                    RaisePropertyChangedEvent(nameof(User));
                }
            }
        }

        public string ReportType
        {
            get { return _reportType; }
            set
            {
                if (!string.Equals(_reportType, value, StringComparison.Ordinal))
                {
                    _reportType = value;
                    RaisePropertyChangedEvent(nameof(ReportType));
                }
            }
        }

        /// <summary>
        /// OrderStatus, UIStatus and OrderState are three independent stores, and none of their
        /// setters updates the others. Whoever fills the row must set each one for them to agree.
        /// </summary>
        public string OrderStatus
        {
            get { return _orderStatus; }
            set
            {
                if (!string.Equals(_orderStatus, value, StringComparison.Ordinal))
                {
                    _orderStatus = value;
                    RaisePropertyChangedEvent(nameof(OrderStatus));
                }
            }
        }

        public string UIStatus
        {
            get { return _uIStatus; }
            set
            {
                if (!string.Equals(_uIStatus, value, StringComparison.Ordinal))
                {
                    _uIStatus = value;
                    RaisePropertyChangedEvent(nameof(UIStatus));
                }
            }
        }

        /// <summary>
        /// Writing OrderText changes neither IsRejected nor curOrderText, because those are set
        /// separately. A row can therefore hold text while IsRejected is still false, if the filler
        /// sets only this property.
        /// </summary>
        public string OrderText
        {
            get { return _orderText; }
            set
            {
                if (!string.Equals(_orderText, value, StringComparison.Ordinal))
                {
                    _orderText = value;
                    RaisePropertyChangedEvent(nameof(OrderText));
                }
            }
        }

        /// <summary>
        /// The reject reason of the latest report, empty when it carried none (OrderText keeps the last one given).
        /// </summary>
        public string curOrderText
        {
            get { return _curOrderText; }
            // The event carries nameof(curOrderText), which is the lowercase-first name exactly as
            // declared. Any listener or binding must use that exact casing to receive it.
            set
            {
                if (!string.Equals(_curOrderText, value, StringComparison.Ordinal))
                {
                    _curOrderText = value;
                    RaisePropertyChangedEvent(nameof(curOrderText));
                }
            }
        }

        public string SnoOrderType
        {
            get { return _snoOrderType; }
            set
            {
                if (!string.Equals(_snoOrderType, value, StringComparison.Ordinal))
                {
                    _snoOrderType = value;
                    RaisePropertyChangedEvent(nameof(SnoOrderType));
                }
            }
        }

        public string ExchUserId
        {
            get { return _exchUserId; }
            set
            {
                if (!string.Equals(_exchUserId, value, StringComparison.Ordinal))
                {
                    _exchUserId = value;
                    RaisePropertyChangedEvent(nameof(ExchUserId));
                }
            }
        }

        /// <summary>
        /// Timestamps and their nanosecond parts are kept as raw text with no parsing. As a result
        /// "09" and "9" are different values, and switching between them raises a change.
        /// </summary>
        public string NorenTimeStamp
        {
            get { return _norenTimeStamp; }
            set
            {
                if (!string.Equals(_norenTimeStamp, value, StringComparison.Ordinal))
                {
                    _norenTimeStamp = value;
                    RaisePropertyChangedEvent(nameof(NorenTimeStamp));
                }
            }
        }

        public string NorenNSec
        {
            get { return _norenNSec; }
            set
            {
                if (!string.Equals(_norenNSec, value, StringComparison.Ordinal))
                {
                    _norenNSec = value;
                    RaisePropertyChangedEvent(nameof(NorenNSec));
                }
            }
        }

        public string ExchTimeStamp
        {
            get { return _exchTimeStamp; }
            set
            {
                if (!string.Equals(_exchTimeStamp, value, StringComparison.Ordinal))
                {
                    _exchTimeStamp = value;
                    RaisePropertyChangedEvent(nameof(ExchTimeStamp));
                }
            }
        }

        public string NorenExchNSec
        {
            get { return _norenExchNSec; }
            set
            {
                if (!string.Equals(_norenExchNSec, value, StringComparison.Ordinal))
                {
                    _norenExchNSec = value;
                    RaisePropertyChangedEvent(nameof(NorenExchNSec));
                }
            }
        }

        public string BrokerId
        {
            get { return _brokerId; }
            set
            {
                if (!string.Equals(_brokerId, value, StringComparison.Ordinal))
                {
                    _brokerId = value;
                    RaisePropertyChangedEvent(nameof(BrokerId));
                }
            }
        }

        public string PanNum
        {
            get { return _panNum; }
            set
            {
                if (!string.Equals(_panNum, value, StringComparison.Ordinal))
                {
                    _panNum = value;
                    RaisePropertyChangedEvent(nameof(PanNum));
                }
            }
        }

        public string OrdDuration
        {
            get { return _ordDuration; }
            set
            {
                if (!string.Equals(_ordDuration, value, StringComparison.Ordinal))
                {
                    _ordDuration = value;
                    RaisePropertyChangedEvent(nameof(OrdDuration));
                }
            }
        }

        public string OrdRemarks
        {
            get { return _ordRemarks; }
            set
            {
                if (!string.Equals(_ordRemarks, value, StringComparison.Ordinal))
                {
                    _ordRemarks = value;
                    RaisePropertyChangedEvent(nameof(OrdRemarks));
                }
            }
        }

        public string OrdSrc
        {
            get { return _ordSrc; }
            set
            {
                if (!string.Equals(_ordSrc, value, StringComparison.Ordinal))
                {
                    _ordSrc = value;
                    RaisePropertyChangedEvent(nameof(OrdSrc));
                }
            }
        }

        public string InteropExchSeg
        {
            get { return _interopExchSeg; }
            set
            {
                if (!string.Equals(_interopExchSeg, value, StringComparison.Ordinal))
                {
                    _interopExchSeg = value;
                    RaisePropertyChangedEvent(nameof(InteropExchSeg));
                }
            }
        }

        public string ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                if (!string.Equals(_modifiedBy, value, StringComparison.Ordinal))
                {
                    _modifiedBy = value;
                    RaisePropertyChangedEvent(nameof(ModifiedBy));
                }
            }
        }

        public string RejBy
        {
            get { return _rejBy; }
            set
            {
                if (!string.Equals(_rejBy, value, StringComparison.Ordinal))
                {
                    _rejBy = value;
                    RaisePropertyChangedEvent(nameof(RejBy));
                }
            }
        }

        /// <summary>
        /// Kept as text rather than as a bool, so any value, including null or an empty string, is
        /// stored as given and compared ordinally.
        /// </summary>
        public string IsAmoOrder
        {
            get { return _isAmoOrder; }
            set
            {
                if (!string.Equals(_isAmoOrder, value, StringComparison.Ordinal))
                {
                    _isAmoOrder = value;
                    RaisePropertyChangedEvent(nameof(IsAmoOrder));
                }
            }
        }

        public string ExchUserInfo
        {
            get { return _exchUserInfo; }
            set
            {
                if (!string.Equals(_exchUserInfo, value, StringComparison.Ordinal))
                {
                    _exchUserInfo = value;
                    RaisePropertyChangedEvent(nameof(ExchUserInfo));
                }
            }
        }

        public string FolioNo
        {
            get { return _folioNo; }
            set
            {
                if (!string.Equals(_folioNo, value, StringComparison.Ordinal))
                {
                    _folioNo = value;
                    RaisePropertyChangedEvent(nameof(FolioNo));
                }
            }
        }

        /// <summary>
        /// The IPO bid's payment status (the report's stream id field).
        /// </summary>
        public string PaymentStatus
        {
            get { return _paymentStatus; }
            // Same ordinal change check as the other strings. A payment status that moves from one
            // text to another raises PaymentStatus once for each real change, and repeated
            // identical values raise nothing.
            set
            {
                if (!string.Equals(_paymentStatus, value, StringComparison.Ordinal))
                {
                    _paymentStatus = value;
                    RaisePropertyChangedEvent(nameof(PaymentStatus));
                }
            }
        }

        /// <summary>
        /// The long counts use a plain != comparison, so each distinct integer raises once. The
        /// setters accept negative values as given, because nothing here checks the range.
        /// </summary>
        public long DiscQty
        {
            get { return _discQty; }
            set
            {
                if (_discQty != value)
                {
                    _discQty = value;
                    RaisePropertyChangedEvent(nameof(DiscQty));
                }
            }
        }

        public long FillQty
        {
            get { return _fillQty; }
            set
            {
                if (_fillQty != value)
                {
                    _fillQty = value;
                    RaisePropertyChangedEvent(nameof(FillQty));
                }
            }
        }

        public long CancelQty
        {
            get { return _cancelQty; }
            set
            {
                if (_cancelQty != value)
                {
                    _cancelQty = value;
                    RaisePropertyChangedEvent(nameof(CancelQty));
                }
            }
        }

        /// <summary>
        /// TotalFillQty is stored independently of FillQty, so assigning one does not add to or
        /// replace the other.
        /// </summary>
        public long TotalFillQty
        {
            get { return _totalFillQty; }
            set
            {
                if (_totalFillQty != value)
                {
                    _totalFillQty = value;
                    RaisePropertyChangedEvent(nameof(TotalFillQty));
                }
            }
        }

        public double Quantity
        {
            get { return _quantity; }
            set
            {
                // Doubles are compared exactly, so 100.0 and 100.0000001 differ and raise
                // Quantity. A NaN never equals itself, so assigning NaN raises the event every
                // time, even when NaN is already stored.
                if (_quantity != value)
                {
                    _quantity = value;
                    RaisePropertyChangedEvent(nameof(Quantity));
                }
            }
        }

        /// <summary>
        /// Quantity less TotalFillQty.
        /// </summary>
        public double UnfilledSize
        {
            get { return _unfilledSize; }
            // The value is stored, not computed. With Quantity 100 and TotalFillQty 40, the row
            // keeps its previous UnfilledSize until a caller assigns 60. Changing Quantity or
            // TotalFillQty later does not update it.
            set
            {
                if (_unfilledSize != value)
                {
                    _unfilledSize = value;
                    RaisePropertyChangedEvent(nameof(UnfilledSize));
                }
            }
        }

        public double Price
        {
            get { return _price; }
            set
            {
                // Price, TriggerPrice, StopPrice and the other prices below share this exact
                // comparison, so a price recomputed with tiny rounding differences counts as a
                // change and raises its event.
                if (_price != value)
                {
                    _price = value;
                    RaisePropertyChangedEvent(nameof(Price));
                }
            }
        }

        public double TriggerPrice
        {
            get { return _triggerPrice; }
            set
            {
                if (_triggerPrice != value)
                {
                    _triggerPrice = value;
                    RaisePropertyChangedEvent(nameof(TriggerPrice));
                }
            }
        }

        public double StopPrice
        {
            get { return _stopPrice; }
            set
            {
                if (_stopPrice != value)
                {
                    _stopPrice = value;
                    RaisePropertyChangedEvent(nameof(StopPrice));
                }
            }
        }

        public double ProfitPrice
        {
            get { return _profitPrice; }
            set
            {
                if (_profitPrice != value)
                {
                    _profitPrice = value;
                    RaisePropertyChangedEvent(nameof(ProfitPrice));
                }
            }
        }

        public double TrailingPrice
        {
            get { return _trailingPrice; }
            set
            {
                if (_trailingPrice != value)
                {
                    _trailingPrice = value;
                    RaisePropertyChangedEvent(nameof(TrailingPrice));
                }
            }
        }

        public double FillPrice
        {
            get { return _fillPrice; }
            set
            {
                if (_fillPrice != value)
                {
                    _fillPrice = value;
                    RaisePropertyChangedEvent(nameof(FillPrice));
                }
            }
        }

        /// <summary>
        /// FillAvgPrice is held apart from FillPrice and is not averaged here; the caller supplies
        /// whatever figure the row should show.
        /// </summary>
        public double FillAvgPrice
        {
            get { return _fillAvgPrice; }
            set
            {
                if (_fillAvgPrice != value)
                {
                    _fillAvgPrice = value;
                    RaisePropertyChangedEvent(nameof(FillAvgPrice));
                }
            }
        }

        public double MktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                // MktProtPerc is stored as given, with no clamping to a percentage range.
                if (_mktProtPerc != value)
                {
                    _mktProtPerc = value;
                    RaisePropertyChangedEvent(nameof(MktProtPerc));
                }
            }
        }

        /// <summary>
        /// True while OrderText holds a reject reason.
        /// </summary>
        public bool IsRejected
        {
            get { return _isRejected; }
            set
            {
                // A bool setter raises only on a real flip, so setting true twice in a row raises
                // IsRejected once.
                if (_isRejected != value)
                {
                    _isRejected = value;
                    RaisePropertyChangedEvent(nameof(IsRejected));
                }
            }
        }

        /// <summary>
        /// The order state that UIStatus names.
        /// </summary>
        public ApiConstants.OrderStatus OrderState
        {
            get { return _orderState; }
            set
            {
                // Enums compare by their underlying value, so two member names that share one
                // value count as equal and raise nothing.
                if (_orderState != value)
                {
                    _orderState = value;
                    RaisePropertyChangedEvent(nameof(OrderState));
                }
            }
        }
    }
}
