using SyreVex;
using System;

namespace MutualFundPlugin
{
    /// <summary>
    /// Order book observable class item. Represents a row in order book
    /// </summary>
    public class MFOrderBookItem : ObservableObject
    {
        #region "Private Variables"
        #region "Linked Item"

        private uint _kidId;

        #endregion "Linked Item"



        #region "Exchange Response Order Book Fields"
        private long _index;
        /// <summary>
        /// Defaults to 2 until a value is supplied.
        /// </summary>
        private int _preciPoints = 2;
        private string _orderNum;
        private string _exchOrderNumber;
        private string _snoNorenOrdNum;
        private string _auctionNum;
        private string p_TransactionType;
        /// <summary>
        /// This defaults to 1 even though no transaction type is set yet. An untouched row
        /// therefore reads as the positive side until TransactionType is assigned a value outside
        /// the list.
        /// </summary>
        private int _transTypeCode = 1;
        private string _exchange;
        private string _tradingSymbol;
        private string _spreadTrdSymbol;
        private string _product;
        private string _priceType;
        private string _custFirm;
        private string _pCode;
        private long _discQty;
        private double _triggerPrice;
        private double _stopPrice;
        private double _profitPrice;
        private double _trailingPrice;
        private string _token;
        private string _dsToken;
        private string _account;
        private string _user;
        /// <summary>
        /// These fields are public. Writing one of them directly bypasses the matching property
        /// setter, so no change notification reaches the bound screen.
        /// </summary>
        public string _reporttype;
        public string _orderstatus;
        public string _uistatus;
        public string _ordertext;
        private string _curOrderText;
        public bool _isrejected;
        public double _qty;
        private long _totalFillQty;
        private long _fillQty;
        public long _cancelqty;
        public double _unfilledsize;
        private double _price;
        private double _fillPrice;
        private double _fillAvgPrice;
        private string _snoOrderType;
        private string _exchUserId;
        /// <summary>
        /// Starts empty rather than null, so a bound text column shows blank before the first
        /// update arrives.
        /// </summary>
        private string _norenTimeStamp = string.Empty;
        private string _mlNorenTimeStamp = string.Empty;
        /// <summary>
        /// Shows "NA" until the exchange timestamp is supplied.
        /// </summary>
        private string _exchTimeStamp = "NA";
        private string _norenNSec;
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
        /// <summary>
        /// A new row starts in the "Working Orders" state. Any filter on OrderState sees new rows
        /// under that value until an update changes it.
        /// </summary>
        private string _orderState = "Working Orders";
        private double _mktProtPerc;
        private string _algoId;

        #endregion "Exchange Response Order Book Fields"

        #region "Info Processed Exchange Response Objects"

        private string _algoCat;
        /// <summary>
        /// This field is public as well. Assigning it directly skips the notifications that the
        /// ScripInfo setter raises for SymName, ExpDate, OpType, Instr and StrikePrice.
        /// </summary>
        public ScripData scripinfo;
        private string _basketOrdId;
        private string _lineOrdId;
        private string _subLineOrdId;
        private bool _isBasketOrder;
        /// <summary>
        /// iLegCount is a plain field with no property, so changes to it are never announced to the
        /// screen.
        /// </summary>
        public int iLegCount;

        /// <summary>
        /// This starts as false, not null. A row therefore reports "no children" until it is told
        /// otherwise, and only an explicit assignment of null gives the unknown state.
        /// </summary>
        private System.Nullable<bool> _hasChildren = new System.Nullable<bool>(false);
        private string _legName = string.Empty;

        private long _id;
        private long _parentId;
        private MFOrderBookItem _leg1Info;
        private MFOrderBookItem _leg2Info;
        private MFOrderBookItem _leg3Info;
        private MFOrderBookItem _leg4Info;

        #endregion "Info Processed Exchange Response Objects"

        #region "Dealer Website spceifc Fields"

        private string _purchaseType;
        private string _dpTrans;
        private string _folioNo;
        private string _euin;
        private string _kycStatus;
        private string _ipAddress;
        private string _xsipMandateId;
        private string _sipStartDate;
        private string _sipFreqType;
        private string _firstOrdFlag;
        private string _sipEndDate;
        private long _brokerage;
        private long _duration;

        #endregion
        #endregion "Private Variables"

        #region "Exchange Response Order Book Fields"

        /// <summary>
        /// Gets or sets the kid identifier.
        /// </summary>
        /// <value>
        /// The kid identifier.
        /// </value>
        public uint KidId
        {
            get { return _kidId; }
            set
            {
                if (_kidId != value)
                {
                    _kidId = value;
                    RaisePropertyChangedEvent(nameof(KidId));
                }
            }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public long index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    RaisePropertyChangedEvent(nameof(index));
                }
            }
        }
        /// <summary>
        /// Gets or sets the preci points.
        /// </summary>
        /// <value>
        /// The preci points.
        /// </value>
        public int PreciPoints
        {
            get { return _preciPoints; }
            set
            {
                if (_preciPoints != value)
                {
                    _preciPoints = value;
                    RaisePropertyChangedEvent(nameof(PreciPoints));
                }
            }
        }
        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>
        /// The order number.
        /// </value>
        public string OrderNum
        {
            get { return _orderNum; }
            set
            {
                // The ordinal comparison treats null and an empty string as different. Replacing
                // null with "" therefore raises a change event even though a grid shows both the
                // same way.
                if (!string.Equals(_orderNum, value, StringComparison.Ordinal))
                {
                    _orderNum = value;
                    RaisePropertyChangedEvent(nameof(OrderNum));
                }

            }
        }
        /// <summary>
        /// Gets or sets the exchange order number.
        /// </summary>
        /// <value>
        /// The exchange order number.
        /// </value>
        public string ExchOrderNumber
        {
            get { return _exchOrderNumber; }
            set
            {
                if (!string.Equals(_exchOrderNumber, value, StringComparison.Ordinal))
                {
                    _exchOrderNumber = value;
                    RaisePropertyChangedEvent(nameof(ExchOrderNumber));
                }

            }
        }
        /// <summary>
        /// Gets or sets the sno noren ord num.
        /// </summary>
        /// <value>
        /// The sno noren ord num.
        /// </value>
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
        /// <summary>
        /// Gets or sets the auction identifier.
        /// </summary>
        /// <value>
        /// The auction identifier.
        /// </value>
        public string auctionNum
        {
            get { return _auctionNum; }
            set
            {
                if (!string.Equals(_auctionNum, value, StringComparison.Ordinal))
                {
                    _auctionNum = value;
                    RaisePropertyChangedEvent(nameof(auctionNum));
                }

            }
        }
        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        /// <value>
        /// The type of the transaction.
        /// </value>
        public string TransactionType
        {
            get { return p_TransactionType; }
            set
            {
                if (!string.Equals(p_TransactionType, value, StringComparison.Ordinal))
                {
                    p_TransactionType = value;
                    RaisePropertyChangedEvent(nameof(TransactionType));

                    // The sign convention is derived from the text: BUY, BORROW, RECALL and
                    // PURCHASE give 1, and anything else gives -1, including null, empty or a
                    // different casing such as "buy". The comparison is ordinal and
                    // case-sensitive, so only these exact spellings count as the positive side.
                    if (p_TransactionType == "BUY" || p_TransactionType == "BORROW" || p_TransactionType == "RECALL" || p_TransactionType == "PURCHASE")
                    {
                        // TransTypeCode is updated only when TransactionType actually changes.
                        // Assigning TransTypeCode directly never alters TransactionType, so the
                        // two can disagree if both are set independently.
                        TransTypeCode = 1;
                    }
                    else
                    {
                        TransTypeCode = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the transaction.
        /// </summary>
        /// <value>
        /// The type of the transaction.
        /// </value>
        public int TransTypeCode
        {
            get { return _transTypeCode; }
            set
            {
                if (_transTypeCode != value)
                {
                    _transTypeCode = value;
                    RaisePropertyChangedEvent(nameof(TransTypeCode));
                }
            }
        }


        /// <summary>
        /// Gets or sets the exchange.
        /// </summary>
        /// <value>
        /// The exchange.
        /// </value>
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
        /// <summary>
        /// Gets or sets the trading symbol.
        /// </summary>
        /// <value>
        /// The trading symbol.
        /// </value>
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
        /// <summary>
        /// Gets or sets the spread TRD symbol.
        /// </summary>
        /// <value>
        /// The spread TRD symbol.
        /// </value>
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
        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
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
        /// <summary>
        /// Gets or sets the type of the price.
        /// </summary>
        /// <value>
        /// The type of the price.
        /// </value>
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
        /// <summary>
        /// Gets or sets the customer firm.
        /// </summary>
        /// <value>
        /// The customer firm.
        /// </value>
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
        /// <summary>
        /// Gets or sets the p code.
        /// </summary>
        /// <value>
        /// The p code.
        /// </value>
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
        /// Gets or sets the disc qty.
        /// </summary>
        /// <value>
        /// The disc qty.
        /// </value>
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
        /// <summary>
        /// Gets or sets the trigger price.
        /// </summary>
        /// <value>
        /// The trigger price.
        /// </value>
        public double TriggerPrice
        {
            get { return _triggerPrice; }
            set
            {
                // Doubles are compared exactly. A setter called with NaN always raises an event,
                // because NaN never equals itself, while 0.1+0.2 and 0.3 count as different
                // values.
                if (_triggerPrice != value)
                {
                    _triggerPrice = value;
                    RaisePropertyChangedEvent(nameof(TriggerPrice));
                }
            }
        }
        /// <summary>
        /// Gets or sets the stop price.
        /// </summary>
        /// <value>
        /// The stop price.
        /// </value>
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
        /// <summary>
        /// Gets or sets the profit price.
        /// </summary>
        /// <value>
        /// The profit price.
        /// </value>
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
        /// <summary>
        /// Gets or sets the trailing price.
        /// </summary>
        /// <value>
        /// The trailing price.
        /// </value>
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


        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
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
        /// <summary>
        /// Gets or sets the ds token.
        /// </summary>
        /// <value>
        /// The ds token.
        /// </value>
        public string DSToken
        {
            get { return _dsToken; }
            set
            {
                if (!string.Equals(_dsToken, value, StringComparison.Ordinal))
                {
                    _dsToken = value;
                    RaisePropertyChangedEvent(nameof(DSToken));
                }
            }
        }
        /// <summary>
        /// Gets or sets the account.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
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
        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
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


        /// <summary>
        /// Gets or sets the type of the report.
        /// </summary>
        /// <value>
        /// The type of the report.
        /// </value>
        public string ReportType
        {
            get { return _reporttype; }
            set
            {
                if (!string.Equals(_reporttype, value, StringComparison.Ordinal))
                {
                    _reporttype = value;
                    RaisePropertyChangedEvent(nameof(ReportType));
                    RaisePropertyChangedEvent("ReportType");
                }
            }
        }
        /// <summary>
        /// Gets or sets the order status.
        /// </summary>
        /// <value>
        /// The order status.
        /// </value>
        public string OrderStatus
        {
            get { return _orderstatus; }
            set
            {
                if (!string.Equals(_orderstatus, value, StringComparison.Ordinal))
                {
                    _orderstatus = value;
                    RaisePropertyChangedEvent(nameof(OrderStatus));
                    RaisePropertyChangedEvent("OrderStatus");
                }
            }
        }
        /// <summary>
        /// Gets or sets the status of the UI.
        /// </summary>
        /// <value>
        /// The status of the UI.
        /// </value>
        public string UIStatus
        {
            get { return _uistatus; }
            set
            {
                if (!string.Equals(_uistatus, value, StringComparison.Ordinal))
                {
                    _uistatus = value;
                    RaisePropertyChangedEvent(nameof(UIStatus));
                    RaisePropertyChangedEvent("UIStatus");
                }
            }
        }
        /// <summary>
        /// Gets or sets the order text.
        /// </summary>
        /// <value>
        /// The order text.
        /// </value>
        public string OrderText
        {
            get { return _ordertext; }
            set
            {
                if (!string.Equals(_ordertext, value, StringComparison.Ordinal))
                {
                    _ordertext = value;
                    RaisePropertyChangedEvent(nameof(OrderText));
                    RaisePropertyChangedEvent("OrderText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current order text.
        /// </summary>
        /// <value>
        /// The current order text.
        /// </value>
        public string curOrderText
        {
            get { return _curOrderText; }
            set
            {
                if (!string.Equals(_curOrderText, value, StringComparison.Ordinal))
                {
                    _curOrderText = value;
                    RaisePropertyChangedEvent(nameof(curOrderText));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is rejected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is rejected; otherwise, <c>false</c>.
        /// </value>
        public bool IsRejected
        {
            get { return _isrejected; }
            set
            {
                if (_isrejected != value)
                {
                    _isrejected = value;
                    RaisePropertyChangedEvent(nameof(IsRejected));
                    RaisePropertyChangedEvent("IsRejected");
                }
            }
        }
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public double Quantity
        {
            get { return _qty; }
            set
            {
                // Quantity and UnfilledSize are doubles, whereas the fill and cancel quantities
                // are longs. Any arithmetic that mixes them is done in double precision.
                if (_qty != value)
                {
                    _qty = value;
                    RaisePropertyChangedEvent(nameof(Quantity));
                    RaisePropertyChangedEvent("Quantity");
                }
            }
        }
        /// <summary>
        /// Gets or sets the total fill qty.
        /// </summary>
        /// <value>
        /// The total fill qty.
        /// </value>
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
        /// <summary>
        /// Gets or sets the fill qty.
        /// </summary>
        /// <value>
        /// The fill qty.
        /// </value>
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
        /// <summary>
        /// Gets or sets the cancel qty.
        /// </summary>
        /// <value>
        /// The cancel qty.
        /// </value>
        public long CancelQty
        {
            get { return _cancelqty; }
            set
            {
                if (_cancelqty != value)
                {
                    _cancelqty = value;
                    RaisePropertyChangedEvent(nameof(CancelQty));
                    RaisePropertyChangedEvent("CancelQty");
                }
            }
        }
        /// <summary>
        /// Gets or sets the size of the unfilled.
        /// </summary>
        /// <value>
        /// The size of the unfilled.
        /// </value>
        public double UnfilledSize
        {
            get { return _unfilledsize; }
            set
            {
                if (_unfilledsize != value)
                {
                    _unfilledsize = value;
                    RaisePropertyChangedEvent(nameof(UnfilledSize));
                    RaisePropertyChangedEvent("UnfilledSize");
                }
            }
        }
        /// <summary>
        /// Gets or sets the price.
        /// </summary>
        /// <value>
        /// The price.
        /// </value>
        public double Price
        {
            get { return _price; }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    RaisePropertyChangedEvent(nameof(Price));
                }
            }
        }
        /// <summary>
        /// Gets or sets the fill price.
        /// </summary>
        /// <value>
        /// The fill price.
        /// </value>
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
        /// Gets or sets the fill average price.
        /// </summary>
        /// <value>
        /// The fill average price.
        /// </value>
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

        /// <summary>
        /// Gets or sets the type of the sno order.
        /// </summary>
        /// <value>
        /// The type of the sno order.
        /// </value>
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

        /// <summary>
        /// Gets or sets the exch user identifier.
        /// </summary>
        /// <value>
        /// The exch user identifier.
        /// </value>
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
        /// Gets or sets the noren time stamp.
        /// </summary>
        /// <value>
        /// The noren time stamp.
        /// </value>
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

        /// <summary>
        /// Gets or sets the ml noren time stamp.
        /// </summary>
        /// <value>
        /// The ml noren time stamp.
        /// </value>
        public string MLNorenTimeStamp
        {
            get { return _mlNorenTimeStamp; }
            set
            {
                if (!string.Equals(_mlNorenTimeStamp, value, StringComparison.Ordinal))
                {
                    _mlNorenTimeStamp = value;
                    RaisePropertyChangedEvent(nameof(MLNorenTimeStamp));
                }
            }
        }

        /// <summary>
        /// Gets or sets the exch time stamp.
        /// </summary>
        /// <value>
        /// The exch time stamp.
        /// </value>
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

        /// <summary>
        /// Gets or sets the noren n sec.
        /// </summary>
        /// <value>
        /// The noren n sec.
        /// </value>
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

        /// <summary>
        /// Gets or sets the noren exch n sec.
        /// </summary>
        /// <value>
        /// The noren exch n sec.
        /// </value>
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

        /// <summary>
        /// Gets or sets the broker identifier.
        /// </summary>
        /// <value>
        /// The broker identifier.
        /// </value>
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

        /// <summary>
        /// Gets or sets the pan number.
        /// </summary>
        /// <value>
        /// The pan number.
        /// </value>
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

        /// <summary>
        /// Gets or sets the ord duration.
        /// </summary>
        /// <value>
        /// The ord duration.
        /// </value>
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

        /// <summary>
        /// Gets or sets the ord remarks.
        /// </summary>
        /// <value>
        /// The ord remarks.
        /// </value>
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

        /// <summary>
        /// Gets or sets the ord source.
        /// </summary>
        /// <value>
        /// The ord source.
        /// </value>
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

        /// <summary>
        /// Gets or sets the interop exch seg.
        /// </summary>
        /// <value>
        /// The interop exch seg.
        /// </value>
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

        /// <summary>
        /// Gets or sets the modified by.
        /// </summary>
        /// <value>
        /// The modified by.
        /// </value>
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

        /// <summary>
        /// Gets or sets the rej by.
        /// </summary>
        /// <value>
        /// The rej by.
        /// </value>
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
        /// Gets or sets a value indicating whether [is amo order].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is amo order]; otherwise, <c>false</c>.
        /// </value>
        public string IsAmoOrder
        {
            // This is a string despite its flag-like name. Its value is compared as text, never as
            // a bool.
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

        /// <summary>
        /// Gets or sets the exch user information.
        /// </summary>
        /// <value>
        /// The exch user information.
        /// </value>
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

        /// <summary>
        /// Gets or sets the state of the order.
        /// </summary>
        /// <value>
        /// The state of the order.
        /// </value>
        public string OrderState
        {
            get { return _orderState; }
            set
            {
                if (!string.Equals(_orderState, value, StringComparison.Ordinal))
                {
                    _orderState = value;
                    RaisePropertyChangedEvent(nameof(OrderState));
                }
            }
        }

        /// <summary>
        /// Gets or sets the MKT prot perc.
        /// </summary>
        /// <value>
        /// The MKT prot perc.
        /// </value>
        public double MktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                if (_mktProtPerc != value)
                {
                    _mktProtPerc = value;
                    RaisePropertyChangedEvent(nameof(MktProtPerc));
                }
            }
        }

        /// <summary>
        /// Gets or sets the algo identifier.
        /// </summary>
        /// <value>
        /// The algo identifier.
        /// </value>
        public string AlgoId
        {
            get { return _algoId; }
            set
            {
                if (!string.Equals(_algoId, value, StringComparison.Ordinal))
                {
                    _algoId = value;
                    RaisePropertyChangedEvent(nameof(AlgoId));
                }
            }
        }
        /// <summary>
        /// Gets or sets the algo cat.
        /// </summary>
        /// <value>
        /// The algo cat.
        /// </value>
        public string AlgoCat
        {
            get { return _algoCat; }
            set
            {
                if (!string.Equals(_algoCat, value, StringComparison.Ordinal))
                {
                    _algoCat = value;
                    RaisePropertyChangedEvent(nameof(AlgoCat));
                }
            }
        }
        #endregion "Exchange Response Order Book Fields"

        #region "Info Processed Exchange Response Objects"

        /// <summary>
        /// Scrip information
        /// </summary>
        public ScripData ScripInfo
        {
            get { return scripinfo; }
            set
            {
                // object.Equals uses ScripData's own Equals if it overrides one. Assigning an
                // equal but distinct instance stores nothing and raises nothing, so the old
                // instance is kept.
                if (!object.Equals(scripinfo, value))
                {
                    scripinfo = value;

                    // The read-only properties below derive from ScripInfo and have no setters of
                    // their own. This is the only place their change notifications are raised, so
                    // any new property derived from ScripInfo must be added to this list.
                    RaisePropertyChangedEvent(nameof(SymName));
                    RaisePropertyChangedEvent(nameof(ExpDate));
                    RaisePropertyChangedEvent(nameof(OpType));
                    RaisePropertyChangedEvent(nameof(Instr));
                    RaisePropertyChangedEvent(nameof(StrikePrice));

                    RaisePropertyChangedEvent(nameof(ScripInfo));
                    RaisePropertyChangedEvent("scripinfo");

                    RaisePropertyChangedEvent("SymName");
                    RaisePropertyChangedEvent("SymName");
                }
            }
        }
        /// <summary>
        /// Gets the name of the sym.
        /// </summary>
        /// <value>
        /// The name of the sym.
        /// </value>
        public string SymName => ScripInfo?.SymbolName;

        /// <summary>
        /// Gets the exp date.
        /// </summary>
        /// <value>
        /// The exp date.
        /// </value>
        public string ExpDate => ScripInfo?.ExpiryDate;

        /// <summary>
        /// Gets the type of the op.
        /// </summary>
        /// <value>
        /// The type of the op.
        /// </value>
        public string OpType => ScripInfo?.OptionType;

        /// <summary>
        /// Gets the instr.
        /// </summary>
        /// <value>
        /// The instr.
        /// </value>
        public string Instr => ScripInfo?.InstrumentName;


        /// <summary>
        /// Gets the strike price.
        /// </summary>
        /// <value>
        /// The strike price.
        /// </value>
        public double? StrikePrice => ScripInfo?.StrikePrice;

        /// <summary>
        /// Gets or sets the basket ord identifier.
        /// </summary>
        /// <value>
        /// The basket ord identifier.
        /// </value>
        public string BasketOrdId
        {
            get { return _basketOrdId; }
            set
            {
                if (!string.Equals(_basketOrdId, value, StringComparison.Ordinal))
                {
                    _basketOrdId = value;
                    RaisePropertyChangedEvent(nameof(BasketOrdId));
                }
            }
        }

        /// <summary>
        /// Gets or sets the line ord identifier.
        /// </summary>
        /// <value>
        /// The line ord identifier.
        /// </value>
        public string LineOrdId
        {
            get { return _lineOrdId; }
            set
            {
                if (!string.Equals(_lineOrdId, value, StringComparison.Ordinal))
                {
                    _lineOrdId = value;
                    RaisePropertyChangedEvent(nameof(LineOrdId));
                }
            }
        }

        /// <summary>
        /// Gets or sets the sub line ord identifier.
        /// </summary>
        /// <value>
        /// The sub line ord identifier.
        /// </value>
        public string SubLineOrdId
        {
            get { return _subLineOrdId; }
            set
            {
                if (!string.Equals(_subLineOrdId, value, StringComparison.Ordinal))
                {
                    _subLineOrdId = value;
                    RaisePropertyChangedEvent(nameof(SubLineOrdId));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is basket order.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is basket order; otherwise, <c>false</c>.
        /// </value>
        public bool IsBasketOrder
        {
            get { return _isBasketOrder; }
            set
            {
                if (_isBasketOrder != value)
                {
                    _isBasketOrder = value;
                    RaisePropertyChangedEvent(nameof(IsBasketOrder));
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public long ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChangedEvent(nameof(ID));
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>
        /// The parent identifier.
        /// </value>
        public long ParentID
        {
            get { return _parentId; }
            set
            {
                if (_parentId != value)
                {
                    _parentId = value;
                    RaisePropertyChangedEvent(nameof(ParentID));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [b has children].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [b has children]; otherwise, <c>false</c>.
        /// </value>
        public bool? bHasChildren
        {
            get { return _hasChildren; }
            set
            {
                // bool.Equals here resolves to the static object.Equals on two boxed nullables.
                // Null equals null, and null differs from false, so moving between null and false
                // still raises the event.
                if (!bool.Equals(_hasChildren, value))
                {
                    _hasChildren = value;
                    RaisePropertyChangedEvent(nameof(bHasChildren));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the leg.
        /// </summary>
        /// <value>
        /// The name of the leg.
        /// </value>
        public string LegName
        {
            get { return _legName; }
            set
            {
                if (!string.Equals(_legName, value, StringComparison.Ordinal))
                {
                    _legName = value;
                    RaisePropertyChangedEvent(nameof(LegName));
                }
            }
        }

        /// <summary>
        /// Gets or sets the leg1 information.
        /// </summary>
        /// <value>
        /// The leg1 information.
        /// </value>
        public MFOrderBookItem Leg1Info
        {
            get { return _leg1Info; }
            set
            {
                // object.Equals first compares references, then calls the leg's Equals.
                // Reassigning the same leg instance raises nothing, and changes inside a leg are
                // reported only by that leg itself.
                if (!object.Equals(_leg1Info, value))
                {
                    _leg1Info = value;
                    RaisePropertyChangedEvent(nameof(Leg1Info));
                }
            }
        }

        /// <summary>
        /// Gets or sets the leg2 information.
        /// </summary>
        /// <value>
        /// The leg2 information.
        /// </value>
        public MFOrderBookItem Leg2Info
        {
            get { return _leg2Info; }
            set
            {
                if (!object.Equals(_leg2Info, value))
                {
                    _leg2Info = value;
                    RaisePropertyChangedEvent(nameof(Leg2Info));
                }
            }
        }

        /// <summary>
        /// Gets or sets the leg3 information.
        /// </summary>
        /// <value>
        /// The leg3 information.
        /// </value>
        public MFOrderBookItem Leg3Info
        {
            get { return _leg3Info; }
            set
            {
                if (!object.Equals(_leg3Info, value))
                {
                    _leg3Info = value;
                    RaisePropertyChangedEvent(nameof(Leg3Info));
                }
            }
        }

        /// <summary>
        /// Gets or sets the leg4 information.
        /// </summary>
        /// <value>
        /// The leg4 information.
        /// </value>
        public MFOrderBookItem Leg4Info
        {
            get { return _leg4Info; }
            set
            {
                if (!object.Equals(_leg4Info, value))
                {
                    _leg4Info = value;
                    RaisePropertyChangedEvent(nameof(Leg4Info));
                }
            }
        }

        #endregion"Info Processed Exchange Response Objects"

        #region "Dealer Website specific Fields"

        /// <summary>
        /// Gets or sets the type of the purchase.
        /// </summary>
        /// <value>
        /// The type of the purchase.
        /// </value>
        public string PurchaseType
        {
            get { return _purchaseType; }
            set
            {
                if (!string.Equals(_purchaseType, value, StringComparison.Ordinal))
                {
                    _purchaseType = value;
                    RaisePropertyChangedEvent(nameof(PurchaseType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the dp trans.
        /// </summary>
        /// <value>
        /// The dp trans.
        /// </value>
        public string DpTrans
        {
            get { return _dpTrans; }
            set
            {
                if (!string.Equals(_dpTrans, value, StringComparison.Ordinal))
                {
                    _dpTrans = value;
                    RaisePropertyChangedEvent(nameof(DpTrans));
                }
            }
        }

        /// <summary>
        /// Gets or sets the folio no.
        /// </summary>
        /// <value>
        /// The folio no.
        /// </value>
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
        /// Gets or sets the euin.
        /// </summary>
        /// <value>
        /// The euin.
        /// </value>
        public string EUIN
        {
            get { return _euin; }
            set
            {
                if (!string.Equals(_euin, value, StringComparison.Ordinal))
                {
                    _euin = value;
                    RaisePropertyChangedEvent(nameof(EUIN));
                }
            }
        }

        /// <summary>
        /// Gets or sets the kycstatus.
        /// </summary>
        /// <value>
        /// The kycstatus.
        /// </value>
        public string kycstatus
        {
            get { return _kycStatus; }
            set
            {
                if (!string.Equals(_kycStatus, value, StringComparison.Ordinal))
                {
                    _kycStatus = value;
                    RaisePropertyChangedEvent(nameof(kycstatus));
                }
            }
        }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                if (!string.Equals(_ipAddress, value, StringComparison.Ordinal))
                {
                    _ipAddress = value;
                    RaisePropertyChangedEvent(nameof(IpAddress));
                }
            }
        }

        /// <summary>
        /// Gets or sets the xsipmandateid.
        /// </summary>
        /// <value>
        /// The xsipmandateid.
        /// </value>
        public string xsipmandateid
        {
            get { return _xsipMandateId; }
            set
            {
                if (!string.Equals(_xsipMandateId, value, StringComparison.Ordinal))
                {
                    _xsipMandateId = value;
                    RaisePropertyChangedEvent(nameof(xsipmandateid));
                }
            }
        }

        /// <summary>
        /// Gets or sets the sipstartdate.
        /// </summary>
        /// <value>
        /// The sipstartdate.
        /// </value>
        public string sipstartdate
        {
            get { return _sipStartDate; }
            set
            {
                if (!string.Equals(_sipStartDate, value, StringComparison.Ordinal))
                {
                    _sipStartDate = value;
                    RaisePropertyChangedEvent(nameof(sipstartdate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the sip frequency.
        /// </summary>
        /// <value>
        /// The type of the sip frequency.
        /// </value>
        public string sipFreqType
        {
            get { return _sipFreqType; }
            set
            {
                if (!string.Equals(_sipFreqType, value, StringComparison.Ordinal))
                {
                    _sipFreqType = value;
                    RaisePropertyChangedEvent(nameof(sipFreqType));
                }
            }
        }

        /// <summary>
        /// Gets or sets the firstordflag.
        /// </summary>
        /// <value>
        /// The firstordflag.
        /// </value>
        public string firstordflag
        {
            get { return _firstOrdFlag; }
            set
            {
                if (!string.Equals(_firstOrdFlag, value, StringComparison.Ordinal))
                {
                    _firstOrdFlag = value;
                    RaisePropertyChangedEvent(nameof(firstordflag));
                }
            }
        }

        /// <summary>
        /// Gets or sets the sipenddate.
        /// </summary>
        /// <value>
        /// The sipenddate.
        /// </value>
        public string sipenddate
        {
            get { return _sipEndDate; }
            set
            {
                if (!string.Equals(_sipEndDate, value, StringComparison.Ordinal))
                {
                    _sipEndDate = value;
                    RaisePropertyChangedEvent(nameof(sipenddate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the brokerage.
        /// </summary>
        /// <value>
        /// The brokerage.
        /// </value>
        public long brokerage
        {
            get { return _brokerage; }
            set
            {
                if (_brokerage != value)
                {
                    _brokerage = value;
                    RaisePropertyChangedEvent(nameof(brokerage));
                }
            }
        }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>
        /// The duration.
        /// </value>
        public long Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    _duration = value;
                    RaisePropertyChangedEvent(nameof(Duration));
                }
            }
        }
        #endregion "Dealer Website specific Fields"

        #region "For UI"
        private MFWatchItem _watchItem;

        public MFWatchItem WatchItem
        {
            get { return _watchItem; }
            set
            {
                // Uses the same reference-or-Equals check as the other object-valued properties,
                // so re-setting the same watch item is silent.
                if (!object.Equals(_watchItem, value))
                {
                    _watchItem = value;
                    RaisePropertyChangedEvent(nameof(WatchItem));
                }
            }
        }

        private string _streamIdUrl;
        public string StreamIdUrl
        {
            get { return _streamIdUrl; }
            set
            {
                // Uses an ordinal comparison, so null and an empty URL are treated as different
                // values.
                if (!string.Equals(_streamIdUrl, value, StringComparison.Ordinal))
                {
                    _streamIdUrl = value;
                    RaisePropertyChangedEvent(nameof(StreamIdUrl));
                }
            }

        }

        #endregion
    }
}
