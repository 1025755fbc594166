/*
 * Backs a window that enters a two-leg option straddle algo order: a call and a put that share one
 * strike and expiry, sent as one request whose transaction type follows IsLongStraddle.
 * dispatchMemberProperties attaches the window and fills the exchange list. Choosing a scrip,
 * expiry or strike flows through OptionScrip_Selected, OptionExpiry_SelectionChanged and
 * OptionsItem_Selected, which resolve CallCurrentScrip and PutCurrentScrip. The default button
 * runs ValidateOrder and then PlaceOrder, or ModifyOrder after LoadOrderForModify; each sends
 * through ReqBroker with a callback that posts results on the UI thread. Margin checks run from
 * ClickMargin through FetchBasketMargin and UseOrderMarginApi to BasketMarginResponse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MilaBex;
using SyreVex;
using OmsProtos;
using OrdSlicer = SyvaDex.UFT_Stores.OrdSlicer;

namespace SyvaDex
{

    /// <summary>
    /// State is held in bindable properties read by the window, and most methods reach controls
    /// through StraddleWin. That means dispatchMemberProperties has to run before scrip selection,
    /// validation, margin checks or order sending. The call leg is the only leg kept subscribed to
    /// market data, so opening and closing must go through OptionsItem_Selected and CloseWindow to
    /// keep subscribe and unsubscribe paired.
    /// </summary>
    public sealed class OptionStraddleViewModel : BaseWinViewModel
    {
        #region Fields

        /// <summary>
        /// Set only by dispatchMemberProperties. Most methods below use it without a null check.
        /// The Exchange setter and LoadCustFirm do test it for null and skip their window work
        /// while it is unset, so the exchange can be chosen before a window is attached.
        /// </summary>
        public OptionStraddleWin StraddleWin;
        private string _windowTitle = n.cor(-184430154);
        private string _callTradSymbol;
        private string _putTrdSymbol;
        private bool _showDefaultBtn = true;
        private bool _isModifyMode;
        private Brush _oeColor = UFTConstants.BuyColor;
        private UFT_Stores.MarketWatchItem _callCurrentScrip;
        private UFT_Stores.MarketWatchItem _putCurrentScrip;
        /// <summary>
        /// _dateTime and _reqMsg together throttle margin requests in UseOrderMarginApi. _dateTime
        /// starts at construction time and then records the moment of the last request sent.
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        private string _reqMsg;
        private string _accountId;
        private UFT_Stores.MarketWatchItem _currentScrip2;
        /// <summary>
        /// Public backing field of IsLongStraddle. Writing it directly skips the change
        /// notification and also skips the colour and button-caption switch that the property
        /// setter performs.
        /// </summary>
        public bool isLongStraddle = true;
        private AlgoOrderBookItem _currentObItem;
        private List<string> _prodList;
        private string _selectedProduct;
        private ObservableCollection<string> _orderTypes;
        private string _selectedOrderType;
        private string _triggerPrice;
        /// <summary>
        /// Market protection percentage kept as text. AppConstants.wr is its starting value, and
        /// LoadScrip and Purchase restore that value when no scrip is loaded or the form is reset.
        /// ValidateOrder later requires it to parse into the range 0 to 100.
        /// </summary>
        private string _mktProtPerc = AppConstants.wr;
        private long _discQty;
        private string _ordDuration;
        private string _remarks = string.Empty;
        private List<string> _orderDur;
        private string _selectedOrderDur;
        private ObservableCollection<string> _srcCustFirm;
        private string _selectedPcode = string.Empty;
        private string _price;
        private bool _allowModify = true;
        private string _qty;
        /// <summary>
        /// Trailing price and book profit start from the same string. ValidateOrder requires both
        /// to parse above 1, and PlaceOrder and ModifyOrder convert them with ConvertRupeesToPaisa
        /// against the call scrip's ScripInfo.
        /// </summary>
        private string _trailingPrice = n.cor(-184301677);
        private string _bookProfit = n.cor(-184301677);
        private string _placeBtnText = AppConstants.x;
        private ObservableCollection<string> _exchPcodeList;
        private string _exchPcode = string.Empty;
        private string _token;
        /// <summary>
        /// Public backing field of Exchange. Assigning it directly bypasses the setter's reload of
        /// products, order types, durations, customer firms and dealers.
        /// </summary>
        public string exchange;
        /// <summary>
        /// IsCli and IsPro choose between client-account and pro-account handling in ValidateOrder,
        /// PlaceOrder and ModifyOrder. The client path is selected at start, and Purchase(false)
        /// forces it back.
        /// </summary>
        private bool _isCli = true;
        private bool _isPro;
        private bool _isCheckMarginClicked;
        private bool _isBasketMarginVisible;
        private string _statusRemarks;
        private string _statusRequiredMargin;
        private string _statusTotalMargin;
        private string _statusPostTradeMargin;
        private Brush _statusBarColor;
        private ObservableCollection<string> _optionExchSrc;
        private ObservableCollection<string> _expDateSrc;
        private ObservableCollection<string> _strikesSrc;
        private string _selectedExpiry;
        private string _selectedStrike;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;
        private RelayCommand _cmdDefaultBtn;
        private RelayCommand _cmdClickMargin;
        private RelayCommand _cmdClickPayOff;

        #endregion

        #region Constructor

        /// <summary>
        /// Each list property starts as an empty collection, so bindings and the Count checks in
        /// the Exchange setter and Purchase have something to read before any exchange is loaded.
        /// Only the commands that need no window are created here. cmdMinimizeOE and cmdCloseOE are
        /// built in dispatchMemberProperties once StraddleWin exists.
        /// </summary>
        public OptionStraddleViewModel()
        {
            ProdList = new List<string>();
            OrderTypes = new ObservableCollection<string>();
            OrderDur = new List<string>();
            cmdDefaultBtn = new RelayCommand(DefaultAction);
            cmdClickMargin = new RelayCommand(ClickAction_Margin);
            cmdClickPayOff = new RelayCommand(ClickAction_PayOff);
            srcCustFirm = new ObservableCollection<string>();
            optionExchSrc = new ObservableCollection<string>();
            expDateSrc = new ObservableCollection<string>();
            strikesSrc = new ObservableCollection<string>();
            ExchPcodeList = new ObservableCollection<string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The properties in this region share one base pattern. The setter returns early when the
        /// new value equals the stored one: ordinal comparison for strings, == for bools and
        /// numbers, Equals for brushes, scrips, commands and collections. Otherwise it stores the
        /// value and raises OnPropertyChanged, so bound controls refresh only on real changes.
        /// IsLongStraddle and Exchange add further work after the notification.
        /// </summary>
        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                if (string.Equals(_windowTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _windowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        public string CallTradSymbol
        {
            get => _callTradSymbol;
            set
            {
                if (string.Equals(_callTradSymbol, value, StringComparison.Ordinal))
                {
                    return;
                }

                _callTradSymbol = value;
                OnPropertyChanged(nameof(CallTradSymbol));
            }
        }

        public string PutTrdSymbol
        {
            get => _putTrdSymbol;
            set
            {
                if (string.Equals(_putTrdSymbol, value, StringComparison.Ordinal))
                {
                    return;
                }

                _putTrdSymbol = value;
                OnPropertyChanged(nameof(PutTrdSymbol));
            }
        }

        public bool bShowDefaultBtn
        {
            get => _showDefaultBtn;
            set
            {
                if (_showDefaultBtn == value)
                {
                    return;
                }

                _showDefaultBtn = value;
                OnPropertyChanged(nameof(bShowDefaultBtn));
            }
        }

        public bool IsModifyMode
        {
            get => _isModifyMode;
            set
            {
                if (_isModifyMode == value)
                {
                    return;
                }

                _isModifyMode = value;
                OnPropertyChanged(nameof(IsModifyMode));
            }
        }

        public Brush OE_Color
        {
            get => _oeColor;
            set
            {
                if (Equals(_oeColor, value))
                {
                    return;
                }

                _oeColor = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }

        public UFT_Stores.MarketWatchItem CallCurrentScrip
        {
            get => _callCurrentScrip;
            set
            {
                if (Equals(_callCurrentScrip, value))
                {
                    return;
                }

                _callCurrentScrip = value;
                OnPropertyChanged(nameof(CallCurrentScrip));
            }
        }

        public UFT_Stores.MarketWatchItem PutCurrentScrip
        {
            get => _putCurrentScrip;
            set
            {
                if (Equals(_putCurrentScrip, value))
                {
                    return;
                }

                _putCurrentScrip = value;
                OnPropertyChanged(nameof(PutCurrentScrip));
            }
        }

        public DateTime dateTime
        {
            get => _dateTime;
            set
            {
                if (DateTime.Equals(_dateTime, value))
                {
                    return;
                }

                _dateTime = value;
                OnPropertyChanged(nameof(dateTime));
            }
        }

        public string ReqMsg
        {
            get => _reqMsg;
            set
            {
                if (string.Equals(_reqMsg, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reqMsg = value;
                OnPropertyChanged(nameof(ReqMsg));
            }
        }

        public string AccountId
        {
            get => _accountId;
            set
            {
                if (string.Equals(_accountId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _accountId = value;
                OnPropertyChanged(nameof(AccountId));
            }
        }

        public UFT_Stores.MarketWatchItem CurrentScrip2
        {
            get => _currentScrip2;
            set
            {
                if (Equals(_currentScrip2, value))
                {
                    return;
                }

                _currentScrip2 = value;
                OnPropertyChanged(nameof(CurrentScrip2));
            }
        }

        /// <summary>
        /// Besides the usual notification, switching direction recolours the window with the buy or
        /// sell brush and swaps the place-button caption. It does not reload ProdList. The Exchange
        /// setter filters that list by direction only at the moment the exchange changes.
        /// </summary>
        public bool IsLongStraddle
        {
            get => isLongStraddle;
            set
            {
                if (isLongStraddle == value)
                {
                    return;
                }

                isLongStraddle = value;
                OnPropertyChanged(nameof(IsLongStraddle));

                if (IsLongStraddle)
                {
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = AppConstants.x;
                }
                else
                {
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = AppConstants.z;
                }
            }
        }

        public AlgoOrderBookItem currentObItem
        {
            get => _currentObItem;
            set
            {
                if (Equals(_currentObItem, value))
                {
                    return;
                }

                _currentObItem = value;
                OnPropertyChanged(nameof(currentObItem));
            }
        }

        /// <summary>
        /// Collection properties compare by reference. Assigning a new list raises a change, while
        /// adding to an existing one does not. ProdList and OrderDur are plain List&lt;string&gt;,
        /// and the Exchange setter replaces them wholesale, which is how bound controls come to see
        /// their new entries.
        /// </summary>
        public List<string> ProdList
        {
            get => _prodList;
            set
            {
                if (Equals(_prodList, value))
                {
                    return;
                }

                _prodList = value;
                OnPropertyChanged(nameof(ProdList));
            }
        }

        public string SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (string.Equals(_selectedProduct, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        public ObservableCollection<string> OrderTypes
        {
            get => _orderTypes;
            set
            {
                if (Equals(_orderTypes, value))
                {
                    return;
                }

                _orderTypes = value;
                OnPropertyChanged(nameof(OrderTypes));
            }
        }

        public string SelectedOrderType
        {
            get => _selectedOrderType;
            set
            {
                if (string.Equals(_selectedOrderType, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedOrderType = value;
                OnPropertyChanged(nameof(SelectedOrderType));
            }
        }

        public string TriggerPrice
        {
            get => _triggerPrice;
            set
            {
                if (string.Equals(_triggerPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _triggerPrice = value;
                OnPropertyChanged(nameof(TriggerPrice));
            }
        }

        public string mktProtPerc
        {
            get => _mktProtPerc;
            set
            {
                if (string.Equals(_mktProtPerc, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mktProtPerc = value;
                OnPropertyChanged(nameof(mktProtPerc));
            }
        }

        public long DiscQty
        {
            get => _discQty;
            set
            {
                if (_discQty == value)
                {
                    return;
                }

                _discQty = value;
                OnPropertyChanged(nameof(DiscQty));
            }
        }

        public string OrdDuration
        {
            get => _ordDuration;
            set
            {
                if (string.Equals(_ordDuration, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ordDuration = value;
                OnPropertyChanged(nameof(OrdDuration));
            }
        }

        public string Remarks
        {
            get => _remarks;
            set
            {
                if (string.Equals(_remarks, value, StringComparison.Ordinal))
                {
                    return;
                }

                _remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }

        public List<string> OrderDur
        {
            get => _orderDur;
            set
            {
                if (Equals(_orderDur, value))
                {
                    return;
                }

                _orderDur = value;
                OnPropertyChanged(nameof(OrderDur));
            }
        }

        public string SelectedOrderDur
        {
            get => _selectedOrderDur;
            set
            {
                if (string.Equals(_selectedOrderDur, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedOrderDur = value;
                OnPropertyChanged(nameof(SelectedOrderDur));
            }
        }

        /// <summary>
        /// Filled by LoadCustFirm from the entity store for the current exchange and account. Its
        /// first entry is the fallback value for selectedPcode when no terminal rule applies.
        /// </summary>
        public ObservableCollection<string> srcCustFirm
        {
            get => _srcCustFirm;
            set
            {
                if (Equals(_srcCustFirm, value))
                {
                    return;
                }

                _srcCustFirm = value;
                OnPropertyChanged(nameof(srcCustFirm));
            }
        }

        /// <summary>
        /// Holds the customer-firm choice as shown in the UI. PlaceOrder and ModifyOrder translate
        /// it into ParticId, mapping AppConstants.jr to AppConstants.kx. LoadCustFirm applies the
        /// reverse mapping when it restores a saved pcode.
        /// </summary>
        public string selectedPcode
        {
            get => _selectedPcode;
            set
            {
                if (string.Equals(_selectedPcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedPcode = value;
                OnPropertyChanged(nameof(selectedPcode));
            }
        }

        public string Price
        {
            get => _price;
            set
            {
                if (string.Equals(_price, value, StringComparison.Ordinal))
                {
                    return;
                }

                _price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        public bool AllowModify
        {
            get => _allowModify;
            set
            {
                if (_allowModify == value)
                {
                    return;
                }

                _allowModify = value;
                OnPropertyChanged(nameof(AllowModify));
            }
        }

        public string Qty
        {
            get => _qty;
            set
            {
                if (string.Equals(_qty, value, StringComparison.Ordinal))
                {
                    return;
                }

                _qty = value;
                OnPropertyChanged(nameof(Qty));
            }
        }

        public string TrailingPrice
        {
            get => _trailingPrice;
            set
            {
                if (string.Equals(_trailingPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _trailingPrice = value;
                OnPropertyChanged(nameof(TrailingPrice));
            }
        }

        public string BookProfit
        {
            get => _bookProfit;
            set
            {
                if (string.Equals(_bookProfit, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookProfit = value;
                OnPropertyChanged(nameof(BookProfit));
            }
        }

        public string PlaceBtnText
        {
            get => _placeBtnText;
            set
            {
                if (string.Equals(_placeBtnText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _placeBtnText = value;
                OnPropertyChanged(nameof(PlaceBtnText));
            }
        }

        public ObservableCollection<string> ExchPcodeList
        {
            get => _exchPcodeList;
            set
            {
                if (Equals(_exchPcodeList, value))
                {
                    return;
                }

                _exchPcodeList = value;
                OnPropertyChanged(nameof(ExchPcodeList));
            }
        }

        public string Exch_Pcode
        {
            get => _exchPcode;
            set
            {
                if (string.Equals(_exchPcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _exchPcode = value;
                OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        public string Token
        {
            get => _token;
            set
            {
                if (string.Equals(_token, value, StringComparison.Ordinal))
                {
                    return;
                }

                _token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        /// <summary>
        /// Null is ignored, but an empty string is accepted and runs the full reload. This lets
        /// SetOptionScrip and SetScripFromMarketWatch assign string.Empty first and then the real
        /// exchange, which forces every dependent list to reload even when the exchange has not
        /// changed.
        /// </summary>
        public string Exchange
        {
            get => exchange;
            set
            {
                if (string.Equals(exchange, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (value == null)
                {
                    return;
                }

                // Any exception thrown by the stores inside this block is caught and discarded. By
                // then exchange has already been stored and announced, so lists after the failing
                // step keep the values from the previous exchange.
                try
                {
                    exchange = value;
                    OnPropertyChanged(nameof(Exchange));

                    // The product list is filtered by AppConstants.f for a long straddle and by
                    // AppConstants.k for a short one. ValidateOrder checks the same two keys with
                    // IsExchProductAllowed.
                    if (IsLongStraddle)
                    {
                        ProdList = AlgoQuickStore.FilterAlgoInstrumentTypes(AppConstants.f, NorenStores.userData.GetProductTypes(exchange,
                            UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.FilterAlgoInstrumentTypes(AppConstants.k, NorenStores.userData.GetProductTypes(exchange,
                            UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    }

                    // Order types and durations are fetched in single-order mode, while products
                    // use regular mode. Each list then selects its first entry. An empty list
                    // leaves the previous selection in place.
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Single,
                        exchange, string.Empty));
                    OrderDur = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Single, exchange, string.Empty);

                    if (OrderTypes.Count > 0)
                    {
                        SelectedOrderType = OrderTypes[0];
                    }

                    if (ProdList.Count > 0)
                    {
                        SelectedProduct = ProdList[0];
                    }

                    if (OrderDur.Count > 0)
                    {
                        SelectedOrderDur = OrderDur[0];
                    }

                    // The client search box is given the exchange for its account lookups. Before
                    // a window is attached, this step is skipped.
                    if (StraddleWin != null)
                    {
                        StraddleWin.clientSearchBox.SetExchange(exchange);
                    }

                    // Passing null for both account and pcode makes LoadCustFirm read the client
                    // box selection and choose the default customer firm.
                    LoadCustFirm(exchange, null, null);

                    // Dealers for the exchange fill the pro-account picker. The first one becomes
                    // Exch_Pcode, which ValidateOrder requires in pro mode.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(exchange);

                    if (ExchPcodeList.Count > 0)
                    {
                        Exch_Pcode = ExchPcodeList[0];
                    }
                }
                catch
                {
                }
            }
        }

        public bool IsCli
        {
            get => _isCli;
            set
            {
                if (_isCli == value)
                {
                    return;
                }

                _isCli = value;
                OnPropertyChanged(nameof(IsCli));
            }
        }

        public bool IsPro
        {
            get => _isPro;
            set
            {
                if (_isPro == value)
                {
                    return;
                }

                _isPro = value;
                OnPropertyChanged(nameof(IsPro));
            }
        }

        public bool IsCheckMarginClicked
        {
            get => _isCheckMarginClicked;
            set
            {
                if (_isCheckMarginClicked == value)
                {
                    return;
                }

                _isCheckMarginClicked = value;
                OnPropertyChanged(nameof(IsCheckMarginClicked));
            }
        }

        public bool IsBasketMarginVisible
        {
            get => _isBasketMarginVisible;
            set
            {
                if (_isBasketMarginVisible == value)
                {
                    return;
                }

                _isBasketMarginVisible = value;
                OnPropertyChanged(nameof(IsBasketMarginVisible));
            }
        }

        public string StatusRemarks
        {
            get => _statusRemarks;
            set
            {
                if (string.Equals(_statusRemarks, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusRemarks = value;
                OnPropertyChanged(nameof(StatusRemarks));
            }
        }

        public string StatusRequiredMargin
        {
            get => _statusRequiredMargin;
            set
            {
                if (string.Equals(_statusRequiredMargin, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusRequiredMargin = value;
                OnPropertyChanged(nameof(StatusRequiredMargin));
            }
        }

        public string StatusTotalMargin
        {
            get => _statusTotalMargin;
            set
            {
                if (string.Equals(_statusTotalMargin, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusTotalMargin = value;
                OnPropertyChanged(nameof(StatusTotalMargin));
            }
        }

        public string StatusPostTradeMargin
        {
            get => _statusPostTradeMargin;
            set
            {
                if (string.Equals(_statusPostTradeMargin, value, StringComparison.Ordinal))
                {
                    return;
                }

                _statusPostTradeMargin = value;
                OnPropertyChanged(nameof(StatusPostTradeMargin));
            }
        }

        public Brush StatusBar_Color
        {
            get => _statusBarColor;
            set
            {
                if (Equals(_statusBarColor, value))
                {
                    return;
                }

                _statusBarColor = value;
                OnPropertyChanged(nameof(StatusBar_Color));
            }
        }

        public ObservableCollection<string> optionExchSrc
        {
            get => _optionExchSrc;
            set
            {
                if (Equals(_optionExchSrc, value))
                {
                    return;
                }

                _optionExchSrc = value;
                OnPropertyChanged(nameof(optionExchSrc));
            }
        }

        public ObservableCollection<string> expDateSrc
        {
            get => _expDateSrc;
            set
            {
                if (Equals(_expDateSrc, value))
                {
                    return;
                }

                _expDateSrc = value;
                OnPropertyChanged(nameof(expDateSrc));
            }
        }

        public ObservableCollection<string> strikesSrc
        {
            get => _strikesSrc;
            set
            {
                if (Equals(_strikesSrc, value))
                {
                    return;
                }

                _strikesSrc = value;
                OnPropertyChanged(nameof(strikesSrc));
            }
        }

        public string selectedExpiry
        {
            get => _selectedExpiry;
            set
            {
                if (string.Equals(_selectedExpiry, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedExpiry = value;
                OnPropertyChanged(nameof(selectedExpiry));
            }
        }

        public string SelectedStrike
        {
            get => _selectedStrike;
            set
            {
                if (string.Equals(_selectedStrike, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedStrike = value;
                OnPropertyChanged(nameof(SelectedStrike));
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get => _cmdMinimizeOE;
            set
            {
                if (Equals(_cmdMinimizeOE, value))
                {
                    return;
                }

                _cmdMinimizeOE = value;
                OnPropertyChanged(nameof(cmdMinimizeOE));
            }
        }

        public RelayCommand cmdCloseOE
        {
            get => _cmdCloseOE;
            set
            {
                if (Equals(_cmdCloseOE, value))
                {
                    return;
                }

                _cmdCloseOE = value;
                OnPropertyChanged(nameof(cmdCloseOE));
            }
        }

        public RelayCommand cmdDefaultBtn
        {
            get => _cmdDefaultBtn;
            set
            {
                if (Equals(_cmdDefaultBtn, value))
                {
                    return;
                }

                _cmdDefaultBtn = value;
                OnPropertyChanged(nameof(cmdDefaultBtn));
            }
        }

        public RelayCommand cmdClickMargin
        {
            get => _cmdClickMargin;
            set
            {
                if (Equals(_cmdClickMargin, value))
                {
                    return;
                }

                _cmdClickMargin = value;
                OnPropertyChanged(nameof(cmdClickMargin));
            }
        }

        public RelayCommand cmdClickPayOff
        {
            get => _cmdClickPayOff;
            set
            {
                if (Equals(_cmdClickPayOff, value))
                {
                    return;
                }

                _cmdClickPayOff = value;
                OnPropertyChanged(nameof(cmdClickPayOff));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binds this model to its window and has to run before the window is used. It creates the
        /// window-dependent commands and requests configuration data with OnUpdateSettings as the
        /// handler. It then prepares the scrip search box for symbol-name search without a search
        /// button and registers OptionScrip_Selected as its selection callback.
        /// </summary>
        public void dispatchMemberProperties(OptionStraddleWin window)
        {
            StraddleWin = window;

            cmdMinimizeOE = new RelayCommand(CmdMinimizedOE);
            cmdCloseOE = new RelayCommand(cmdCloseOEWindow);

            ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, AppConstants.ew,
                AppConstants.dt, NorenConstants.GetDescription(NorenStores.userData.UserPrivilege));
            StraddleWin.scripSearchBox.SetOkName(NorenStores.scripsDb);
            StraddleWin.scripSearchBox.NotifyShowSearchBtn(false);
            StraddleWin.scripSearchBox.SetSymbolNameSearch();
            StraddleWin.scripSearchBox.Callback(OptionScrip_Selected);
            StraddleWin.scripSearchBox.SetSearchKey(DataConstants.PLEA_SELECTACCOUNT);

            // comboBox1, comboBox2 and comboBox3 drive exchange, expiry and strike changes. The
            // expiry and strike handlers end by re-resolving both legs through
            // OptionsItem_Selected. The exchange handler only resets the search box.
            StraddleWin.comboBox1.SelectionChanged += OptionExch_SelectionChanged;
            StraddleWin.comboBox2.SelectionChanged += OptionExpiry_SelectionChanged;
            StraddleWin.comboBox3.SelectionChanged += OptionStrikes_SelectionChanged;

            // Option exchanges from ScripsStore fill optionExchSrc in the order returned. The
            // first one becomes Exchange, which triggers the setter's full reload. If the list is
            // null or empty, Exchange stays unset.
            List<object> exchange = ScripsStore.GetOptionExchanges();

            if (exchange?.Count > 0)
            {
                foreach (var exch in exchange)
                {
                    optionExchSrc.Add(exch.ToString());
                }

                Exchange = optionExchSrc[0];
            }
        }

        /// <summary>
        /// A strike change keeps the current expiry and only re-resolves the call and put at the
        /// newly bound SelectedStrike.
        /// </summary>
        private void OptionStrikes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            OptionsItem_Selected();
        }

        /// <summary>
        /// Changing exchange clears the watched scrip. It then points the search box at that
        /// exchange's tree through a key that ends in DataConstants.NFO_TREEROOTSUFFIX. With no
        /// exchange set, the search box stays reset.
        /// </summary>
        private void OptionExch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            StraddleWin.scripSearchBox.ResetWatchScrip();

            if (string.IsNullOrEmpty(Exchange))
            {
                return;
            }

            StraddleWin.scripSearchBox.SetSearchKey(n.cor(-184312009) + Exchange + DataConstants.NFO_TREEROOTSUFFIX);
        }

        /// <summary>
        /// Reloads strikes for the newly selected expiry of the searched symbol and selects the
        /// first strike. strikesSrc is cleared only when the search box has an item, so without one
        /// the previous strikes remain listed.
        /// </summary>
        private void OptionExpiry_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            UFT_Stores.MarketWatchItem item = StraddleWin?.scripSearchBox.GetSelectedItem();

            if (item != null)
            {
                strikesSrc.Clear();
                List<string> strikes = NorenStores.scripsDb.GetStrikePrices(Exchange, item.ScripInfo.SymbolName, selectedExpiry);
                if (strikes?.Count > 0)
                {
                    foreach (string str in strikes)
                    {
                        strikesSrc.Add(str);
                    }

                    SelectedStrike = strikes[0];
                }
            }

            OptionsItem_Selected();
        }

        /// <summary>
        /// Callback from the scrip search box. Both lists are cleared before the symbol check, so
        /// an empty selection leaves no stale expiries or strikes. When expiries exist, the first
        /// expiry and then the first of its strikes are selected before OptionsItem_Selected
        /// resolves the legs.
        /// </summary>
        private void OptionScrip_Selected()
        {
            UFT_Stores.MarketWatchItem item = StraddleWin?.scripSearchBox.GetSelectedItem();
            string s = item?.ScripInfo.SymbolName;
            expDateSrc.Clear();
            strikesSrc.Clear();
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            List<object> exps = ScripsStore.GetExpiries(Exchange, s);
            if (exps?.Count > 0)
            {
                foreach (object obj in exps)
                {
                    expDateSrc.Add(obj.ToString());
                }

                selectedExpiry = expDateSrc[0];

                List<string> strikes = NorenStores.scripsDb.GetStrikePrices(Exchange, s, selectedExpiry);
                if (strikes?.Count > 0)
                {
                    foreach (string str in strikes)
                    {
                        strikesSrc.Add(str);
                    }

                    SelectedStrike = strikes[0];
                }
            }

            OptionsItem_Selected();
        }

        /// <summary>
        /// Resolves both legs from the search box's underlying scrip, the selected strike and the
        /// selected expiry. GetDerivative with AppConstants.jq gives CallCurrentScrip, and with
        /// AppConstants.ka gives PutCurrentScrip. Nothing happens while the search box reports that
        /// its popup must stay open, or while no expiry is selected.
        /// </summary>
        public void OptionsItem_Selected()
        {
            if (StraddleWin?.scripSearchBox.MustClosePopup() == false)
            {
                return;
            }

            if (string.IsNullOrEmpty(selectedExpiry))
            {
                return;
            }

            // The old call leg is unsubscribed before CallCurrentScrip is cleared, because
            // UnsubscribeScrip reads CallCurrentScrip. In the opposite order, the previous
            // subscription would stay active.
            UnsubscribeScrip();
            CallCurrentScrip = null;

            UFT_Stores.MarketWatchItem item = StraddleWin.scripSearchBox.GetSelectedItem();
            if (item != null)
            {
                CallCurrentScrip = ScripsStore.GetDerivative(item.Exchange, item.ScripInfo.InstrumentName,
                    item.ScripInfo.SymbolName, AppConstants.jq, SelectedStrike, selectedExpiry, false);

                // LoadScrip sets up the quantity box, token and market protection for the call.
                // Only the call leg is then subscribed, keyed by this model's GetHashCode(), which
                // is the same key UnsubscribeScrip uses.
                LoadScrip(CallCurrentScrip, false);
                UFT_Stores.MarketWatchStore.UpdateSubscription(CallCurrentScrip, GetHashCode(), false, false, false);
                CallTradSymbol = CallCurrentScrip?.Trading_Symbol;
                PutCurrentScrip = ScripsStore.GetDerivative(item.Exchange, item.ScripInfo.InstrumentName,
                    item.ScripInfo.SymbolName, AppConstants.ka, SelectedStrike, selectedExpiry, false);

                // When no put exists at this strike and expiry, PutCurrentScrip becomes null but
                // PutTrdSymbol keeps its earlier text. In that state PlaceOrder returns false
                // after its confirmations.
                if (PutCurrentScrip != null)
                {
                    PutTrdSymbol = PutCurrentScrip.Trading_Symbol;
                }
            }
        }

        /// <summary>
        /// Variant for when the search box already holds an option. That item itself becomes the
        /// call leg, and the put is looked up at the item's own strike and expiry instead of at the
        /// combo selections. It makes no subscription calls.
        /// </summary>
        public void OptionsItem_SelectedFromMarketWatch()
        {
            if (StraddleWin != null)
            {
                CallCurrentScrip = null;

                UFT_Stores.MarketWatchItem item = StraddleWin.scripSearchBox.GetSelectedItem();
                if (item != null)
                {
                    LoadScrip(item, false);
                    CallTradSymbol = item.Trading_Symbol;
                    PutCurrentScrip = ScripsStore.GetDerivative(item.Exchange, item.ScripInfo.InstrumentName,
                        item.ScripInfo.SymbolName, AppConstants.ka, item.ScripInfo.StrikePrice.ToString(), item.ScripInfo.ExpiryDate, false);

                    if (PutCurrentScrip != null)
                    {
                        PutTrdSymbol = PutCurrentScrip.Trading_Symbol;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the client box selection changes. It re-applies that account with the current
        /// exchange and reloads customer firms for it. Passing null for pcode lets LoadCustFirm
        /// choose the default firm again.
        /// </summary>
        internal void OnAccountChanged()
        {
            string selectedAccountId = StraddleWin.clientSearchBox.__getSelectedViewId();
            StraddleWin.clientSearchBox.SetClientId(selectedAccountId, Exchange);
            LoadCustFirm(Exchange, selectedAccountId, null);
        }

        /// <summary>
        /// Makes snap the call leg. When snap has scrip info, the quantity box learns the contract,
        /// DataValidator recomputes market protection from the order type and the current value,
        /// and Token takes the scrip's token. Otherwise the box is cleared, Token is emptied and
        /// protection returns to AppConstants.wr.
        /// </summary>
        public void LoadScrip(UFT_Stores.MarketWatchItem snap, bool isStrategyMode)
        {
            CallCurrentScrip = snap;

            if (CallCurrentScrip != null && CallCurrentScrip.ScripInfo != null)
            {
                StraddleWin.editBox4.SetScripInfo(CallCurrentScrip.ScripInfo);

                mktProtPerc =
                    DataValidator.GetMarketProtection(CallCurrentScrip, SelectedOrderType, mktProtPerc);

                Token = snap.Token;
            }
            else
            {
                StraddleWin.editBox4.SetScripInfo((ScripData)null);
                Token = string.Empty;
                mktProtPerc = AppConstants.wr;
            }
        }

        /// <summary>
        /// Builds one PlaceOrderParams for the straddle, with the call in TradingSymbol and the put
        /// in TradingSymbolLeg2. It wraps that in an AlgoQuicks carrying both tokens, protection,
        /// trailing price and book profit, and sends it with ReqBroker.PlaceAlgoOptionStraddle. It
        /// returns false if the user declines a confirmation or the slicing, or if the put leg is
        /// missing. Callers run ValidateOrder first, as OnDefaultButton does.
        /// </summary>
        public bool PlaceOrder()
        {
            PlaceOrderParams orderParams;
            AlgoQuicks algoOrder;
            ScripData callScripInfo = null;

            algoOrder = new AlgoQuicks();

            orderParams = new PlaceOrderParams();

            if (CallCurrentScrip != null)
            {
                callScripInfo = CallCurrentScrip.ScripInfo;
            }

            try
            {
                // Quantity comes from the quantity box, while price is fixed at 0, the price type
                // at AppConstants.jv and the duration at AppConstants.cs.
                orderParams.QtyToFill = StraddleWin.editBox4.GetQtyValue();
                orderParams.PriceToFill = 0;
                orderParams.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
                orderParams.ExchSeg = Exchange;
                orderParams.TradingSymbol = CallCurrentScrip?.Trading_Symbol;

                orderParams.PriceType = AppConstants.jv;
                orderParams.OrdDuration = AppConstants.cs;

                orderParams.OrdRemarks = StraddleWin.editBox7.Text;
                orderParams.UserId = NorenStores.userData.LoggedInUser;

                orderParams.OrdSrc = AppConstants.wl;
                orderParams.TradingSymbolLeg2 = PutCurrentScrip?.Trading_Symbol;
                orderParams.TransType = IsLongStraddle ? AppConstants.e : AppConstants.g;

                // Client mode takes the account from the client box and sets CustFirm to
                // AppConstants.bj. ParticId comes from selectedPcode: bo passes through unchanged,
                // jr becomes kx, and any other value falls back to the exchange dealer for the
                // account. If there is no dealer, ResetParticId is called.
                if (IsCli)
                {
                    orderParams.AcctId = StraddleWin.clientSearchBox.__getSelectedViewId();
                    orderParams.CustFirm = AppConstants.bj;

                    if (selectedPcode == AppConstants.bo)
                    {
                        orderParams.ParticId = AppConstants.bo;
                    }
                    else if (selectedPcode == AppConstants.jr)
                    {
                        orderParams.ParticId = AppConstants.kx;
                    }
                    else
                    {
                        orderParams.ParticId = NorenStores.entityStore.GetDealer(Exchange, orderParams.AcctId);

                        if (string.IsNullOrEmpty(orderParams.ParticId))
                        {
                            orderParams.ResetParticId();
                        }
                    }
                }
                else
                {
                    // Pro mode sends the dealer code Exch_Pcode as the account when one is chosen,
                    // and sets CustFirm to AppConstants.br.
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        orderParams.AcctId = Exch_Pcode;
                    }

                    orderParams.CustFirm = AppConstants.br;
                }

                orderParams.Amo = false;

                // The protection text is converted before the confirmations, and this numeric
                // value is what goes onto the algo order. ValidateOrder has already limited it to
                // the range 0 through 100.
                double protVal = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
                // The confirmations run in a fixed order: first the cautionary message for the
                // call scrip, then the algo order confirmation naming the call's symbol. Declining
                // either one returns false, which lets OnDefaultButton re-enable the button.
                if (!DataValidator.ConfirmCautionaryMessage(CallCurrentScrip, (PlaceOrderParams)null))
                {
                    return false;
                }

                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(orderParams, CallCurrentScrip.ScripInfo.SymbolName))
                {
                    return false;
                }

                // This null check on the put comes after the user has confirmed, so a missing put
                // is reported only by the false return value.
                if (PutCurrentScrip == null)
                {
                    return false;
                }

                // orderParams is attached only at this point. The call token comes from the call's
                // ScripInfo and the second token from the put scrip. Both trailing price and book
                // profit are converted using the call's ScripInfo.
                algoOrder._PlaceOrder = orderParams;
                algoOrder.Token = callScripInfo.Token;
                algoOrder.TokenLeg2 = PutCurrentScrip.Token;

                algoOrder.MktProtection = protVal;
                algoOrder.IbLegsTrailingPrice =
                    PriceConvertor.ConvertRupeesToPaisa(TrailingPrice, CallCurrentScrip.ScripInfo);
                algoOrder.BpPrice = PriceConvertor.ConvertRupeesToPaisa(BookProfit, CallCurrentScrip.ScripInfo);

                // The timestamp is set on the algo order before slicing is checked, so a sliced
                // order carries the same stamp.
                DataValidator.SetTimeStamp(algoOrder);

                (bool, bool, long) splitResult = OrdSlicer.CheckSlicing(ref orderParams, CallCurrentScrip);
                // CheckSlicing may adjust orderParams by reference. Its first value says whether
                // slicing applies. The other two values go to ConfirmAlgoSlicing, which may change
                // algoOrder and returns false when the user declines, making this method return
                // false without sending.
                if (!splitResult.Item1)
                {
                    ReqBroker.PlaceAlgoOptionStraddle(algoOrder, PlaceAlgoResponse, string.Empty,
                        callScripInfo.InstrumentName);

                    // The confirmation message uses the order's transaction type, the call's
                    // trading symbol and the raw quantity box text.
                    UFT_Helper.ShowOrderMessage(orderParams.TransType, callScripInfo.TradingSymbol, StraddleWin.editBox4.Text,
                        AppConstants.wr, false);
                }
                else
                {
                    if (OrdSlicer.ConfirmAlgoSlicing(ref algoOrder, CallCurrentScrip, splitResult.Item2, splitResult.Item3))
                    {
                        ReqBroker.PlaceAlgoOptionStraddle(algoOrder, PlaceAlgoResponse, string.Empty,
                            callScripInfo.InstrumentName);
                        UFT_Helper.ShowOrderMessage(orderParams.TransType, callScripInfo.TradingSymbol, StraddleWin.editBox4.Text,
                            AppConstants.wr, false);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Unless pro mode is on, the account is saved as the default client for this
                // exchange and side, with GetTransSide supplying the side key.
                if (!IsPro)
                {
                    NorenStores.entityStore.StoreDefCliId(orderParams.ExchSeg, GetTransSide(), orderParams.AcctId);
                }
            }
            catch (FormatException fec)
            {
                // A FormatException or OverflowException raised in the block above is shown to the
                // user through NotifyManager.
                NotifyManager.NotifyError(fec.Message, false);
            }
            catch (OverflowException oec)
            {
                NotifyManager.NotifyError(oec.Message, false);
            }

            OnOrderSent();
            return true;
        }

        /// <summary>
        /// Rebuilds the same request as PlaceOrder from the current form and then differs in three
        /// steps. DataValidator.AdjustPriceType may rewrite the price type. AqId carries the
        /// existing order number from currentObItem. The request goes out through
        /// SendReqToModifyOptStraddleOrder. It relies on LoadOrderForModify having set
        /// currentObItem and both legs.
        /// </summary>
        public bool ModifyOrder()
        {
            PlaceOrderParams orderParams;
            AlgoQuicks algoOrder;
            ScripData callScripInfo = null;

            algoOrder = new AlgoQuicks();

            orderParams = new PlaceOrderParams();

            if (CallCurrentScrip != null)
            {
                callScripInfo = CallCurrentScrip.ScripInfo;
            }

            try
            {
                orderParams.QtyToFill = StraddleWin.editBox4.GetQtyValue();
                orderParams.PriceToFill = 0;
                orderParams.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
                orderParams.ExchSeg = Exchange;
                orderParams.TradingSymbol = CallCurrentScrip?.Trading_Symbol;

                orderParams.PriceType = AppConstants.jv;
                orderParams.OrdDuration = AppConstants.cs;

                orderParams.OrdRemarks = StraddleWin.editBox7.Text;
                orderParams.UserId = NorenStores.userData.LoggedInUser;

                orderParams.OrdSrc = AppConstants.wl;
                orderParams.TradingSymbolLeg2 = PutCurrentScrip?.Trading_Symbol;
                orderParams.TransType = IsLongStraddle ? AppConstants.e : AppConstants.g;

                if (IsCli)
                {
                    orderParams.AcctId = StraddleWin.clientSearchBox.__getSelectedViewId();
                    orderParams.CustFirm = AppConstants.bj;

                    if (selectedPcode == AppConstants.bo)
                    {
                        orderParams.ParticId = AppConstants.bo;
                    }
                    else if (selectedPcode == AppConstants.jr)
                    {
                        orderParams.ParticId = AppConstants.kx;
                    }
                    else
                    {
                        orderParams.ParticId = NorenStores.entityStore.GetDealer(Exchange, orderParams.AcctId);

                        if (string.IsNullOrEmpty(orderParams.ParticId))
                        {
                            orderParams.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        orderParams.AcctId = Exch_Pcode;
                    }

                    orderParams.CustFirm = AppConstants.br;
                }

                orderParams.Amo = false;

                double protVal = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
                if (!DataValidator.ConfirmCautionaryMessage(CallCurrentScrip, (PlaceOrderParams)null))
                {
                    return false;
                }

                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(orderParams, CallCurrentScrip.ScripInfo.SymbolName))
                {
                    return false;
                }

                // AdjustPriceType runs after the confirmations and before orderParams is attached
                // to the algo order, so the adjusted price type is the one sent.
                DataValidator.AdjustPriceType(ref orderParams, CallCurrentScrip);

                algoOrder._PlaceOrder = orderParams;
                algoOrder.Token = callScripInfo.Token;
                algoOrder.TokenLeg2 = PutCurrentScrip.Token;

                algoOrder.MktProtection = protVal;
                algoOrder.IbLegsTrailingPrice =
                    PriceConvertor.ConvertRupeesToPaisa(TrailingPrice, CallCurrentScrip.ScripInfo);
                algoOrder.BpPrice = PriceConvertor.ConvertRupeesToPaisa(BookProfit, CallCurrentScrip.ScripInfo);
                // currentObItem.OrderNum is converted to an unsigned id, which ties this request
                // to the order loaded by LoadOrderForModify.
                algoOrder.AqId = MilaBex.UFT_Convertor.GetULongValue(currentObItem.OrderNum);

                DataValidator.SetTimeStamp(algoOrder);

                (bool, bool, long) splitResult = OrdSlicer.CheckSlicing(ref orderParams, CallCurrentScrip);
                if (!splitResult.Item1)
                {
                    ReqBroker.SendReqToModifyOptStraddleOrder(algoOrder, ResponseOnModifyOptStraddle);

                    UFT_Helper.ShowOrderMessage(orderParams.TransType, callScripInfo.TradingSymbol, StraddleWin.editBox4.Text, AppConstants.wr,
                        false);
                }
                else
                {
                    if (OrdSlicer.ConfirmAlgoSlicing(ref algoOrder, CallCurrentScrip, splitResult.Item2, splitResult.Item3))
                    {
                        ReqBroker.SendReqToModifyOptStraddleOrder(algoOrder, ResponseOnModifyOptStraddle);
                        UFT_Helper.ShowOrderMessage(orderParams.TransType, callScripInfo.TradingSymbol, StraddleWin.editBox4.Text, AppConstants.wr,
                            false);
                    }
                    else
                    {
                        return false;
                    }
                }

                // As in PlaceOrder, only a non-pro modify stores the account as the default client
                // for the exchange and side.
                if (!IsPro)
                {
                    NorenStores.entityStore.StoreDefCliId(orderParams.ExchSeg, GetTransSide(), orderParams.AcctId);
                }
            }
            catch (FormatException fec)
            {
                NotifyManager.NotifyError(fec.Message, false);
            }
            catch (OverflowException oec)
            {
                NotifyManager.NotifyError(oec.Message, false);
            }

            OnOrderSent();
            return true;
        }

        /// <summary>
        /// Side key used only when storing the default client id: AppConstants.ws for a long
        /// straddle, AppConstants.k_ otherwise. The order itself carries AppConstants.e or
        /// AppConstants.g, a separate pair of constants.
        /// </summary>
        public string GetTransSide()
        {
            if (IsLongStraddle)
            {
                return AppConstants.ws;
            }

            return AppConstants.k_;
        }

        /// <summary>
        /// Re-enables the default button and closes the window, which also drops the call leg's
        /// market subscription. When the reset-account setting is on, the account is cleared and
        /// the client box is reset.
        /// </summary>
        public void OnOrderSent()
        {
            bShowDefaultBtn = true;
            CloseWindow();

            if (UFT_Helper.IsResetAccountOnOE())
            {
                AccountId = string.Empty;
                StraddleWin.clientSearchBox.ResetToDefault();
            }
        }

        /// <summary>
        /// Refreshes srcCustFirm for exch and an account, using the client box selection when acc
        /// is null, and then sets selectedPcode. Without a pcode, the setting UFTConstants.aazj
        /// (default 0) decides. A value of 2 with segment AppConstants.bn enabled picks bo. A value
        /// of 3 with the second segment enabled picks jr. Otherwise the first customer firm is
        /// used, and each terminal rule returns early.
        /// </summary>
        private void LoadCustFirm(string exch, string acc, string pcode)
        {
            if (StraddleWin == null)
            {
                return;
            }

            if (acc == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, StraddleWin.clientSearchBox.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, acc);
            }

            if (pcode == null)
            {
                int activeTerminalIndex = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);

                if (activeTerminalIndex == 2 && NorenStores.userData.EnabledSegSet.Contains(AppConstants.bn))
                {
                    selectedPcode = AppConstants.bo;
                    return;
                }

                if (activeTerminalIndex == 3 && NorenStores.userData.EnabledSegSet.Contains(n.cor(-184309580)))
                {
                    selectedPcode = AppConstants.jr;
                    return;
                }

                selectedPcode = srcCustFirm[0];
            }
            else
            {
                // A given pcode is translated into its UI form: bo stays bo, kx becomes jr, and
                // anything else is kept as is. For example, a stored order with PCode kx reloads
                // as jr, and placing it again sends ParticId kx through PlaceOrder's reverse
                // mapping.
                if (pcode == AppConstants.bo)
                {
                    selectedPcode = AppConstants.bo;
                }
                else if (pcode == AppConstants.kx)
                {
                    selectedPcode = AppConstants.jr;
                }
                else
                {
                    selectedPcode = pcode;
                }
            }
        }

        /// <summary>
        /// bShowDefaultBtn also guards against a second press while an order is being sent. It is
        /// cleared on entry and set back after a validation failure, after a modify, or when
        /// PlaceOrder returns false. A successful PlaceOrder restores it through OnOrderSent
        /// instead.
        /// </summary>
        private void OnDefaultButton()
        {
            if (!bShowDefaultBtn)
            {
                return;
            }

            bShowDefaultBtn = false;

            if (!ValidateOrder())
            {
                bShowDefaultBtn = true;
                return;
            }

            // In modify mode, the return value of ModifyOrder is not checked, and the button is
            // re-enabled in every case.
            if (IsModifyMode)
            {
                ModifyOrder();
                bShowDefaultBtn = true;
                return;
            }

            if (!PlaceOrder())
            {
                bShowDefaultBtn = true;
            }
        }

        /// <summary>
        /// Runs every check before any order or margin request. At the first failure it shows a
        /// message box or focuses a field and returns false. The order is fixed: product allowance,
        /// exchange and direction, account, scrip and tradability, product, quantity and lot cap,
        /// the two price boxes, book profit, trailing price, and finally market protection.
        /// </summary>
        public bool ValidateOrder()
        {
            bool isBuy = IsLongStraddle;
            string prodKey = IsLongStraddle ? AppConstants.f : AppConstants.k;

            if (!NorenStores.algoQuickStore.IsExchProductAllowed(prodKey, Exchange))
            {
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985),
                    prodKey + n.cor(-184309727) + Exchange + n.cor(-184309297), NorenConstants.IconType.Warning);
                return false;
            }

            // One exchange, compared against a string constant, rejects short straddles. isBuy is
            // simply the current IsLongStraddle value.
            if (Exchange == n.cor(-184312051) && !isBuy)
            {
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184309465), NorenConstants.IconType.Warning);
                return false;
            }

            // Client mode needs a valid client box selection, and pro mode needs a non-empty
            // dealer code.
            if (IsCli && !StraddleWin.clientSearchBox.ValidateSelection(StraddleWin))
            {
                return false;
            }

            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184313433), NorenConstants.IconType.Warning);
                return false;
            }

            if (!StraddleWin.scripSearchBox.Validate(StraddleWin, AppConstants.we))
            {
                return false;
            }

            // If the call lookup failed, the search box's watched scrip is cleared before the
            // warning, so the user has to pick the scrip again.
            if (CallCurrentScrip == null)
            {
                StraddleWin.scripSearchBox.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), AppConstants.we, NorenConstants.IconType.Warning);
                return false;
            }

            if (!DataValidator.IsTradableInstrument(CallCurrentScrip.ScripInfo, StraddleWin))
            {
                return false;
            }

            if (string.IsNullOrEmpty(SelectedProduct))
            {
                StraddleWin.comboBox4.Focus();
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184308040), NorenConstants.IconType.Warning);
                return false;
            }

            if (!DataValidator.ValidateQty(StraddleWin.editBox4.Text, CallCurrentScrip.ScripInfo, StraddleWin.editBox4, StraddleWin,
                    n.cor(-184328306)))
            {
                return false;
            }

            // Qty is converted to lots with the call's ScripInfo and capped by MaxStraddleLegLots
            // when that cap is positive, while a cap of 0 turns the check off. For example, with a
            // cap of 10, a quantity that converts to 12 lots is rejected and the message shows
            // both numbers.
            long lots = MilaBex.UFT_Convertor.GetQtyinLots(
                MilaBex.UFT_Convertor.GetLongValue(Qty), CallCurrentScrip.ScripInfo);
            if (NorenStores.userData.MaxStraddleLegLots > 0 && lots > NorenStores.userData.MaxStraddleLegLots)
            {
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985),
                    n.cor(-184428987) + lots.ToString() + n.cor(-184428970) + NorenStores.userData.MaxStraddleLegLots.ToString(),
                    NorenConstants.IconType.Error);
                return false;
            }

            // editBox5 and editBox6 are each checked with ValidatePrice against the call scrip,
            // and on failure the box that failed takes focus.
            if (!DataValidator.ValidatePrice(StraddleWin.editBox5.Text, CallCurrentScrip.ScripInfo, StraddleWin.editBox5, StraddleWin,
                    n.cor(-184429053)))
            {
                StraddleWin.editBox5.Focus();
                return false;
            }

            if (!DataValidator.ValidatePrice(StraddleWin.editBox6.Text, CallCurrentScrip.ScripInfo, StraddleWin.editBox6, StraddleWin,
                    n.cor(-184372367)))
            {
                StraddleWin.editBox6.Focus();
                return false;
            }

            // Book profit and trailing price must each parse to more than 1: a value of 1 or 1.0
            // fails and 1.05 passes. Both failures focus editBox6.
            if (MilaBex.UFT_Convertor.GetDoubleValue(BookProfit) <= 1d)
            {
                StraddleWin.editBox6.Focus();
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184429015), NorenConstants.IconType.Warning);
                return false;
            }

            if (MilaBex.UFT_Convertor.GetDoubleValue(TrailingPrice) <= 1d)
            {
                StraddleWin.editBox6.Focus();
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184428606), NorenConstants.IconType.Warning);
                return false;
            }

            // Protection must lie between 0 and 100 inclusive. For example, 100 passes while 100.5
            // or -1 fails and focuses editBox1.
            double protVal = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
            if (protVal > 100d || protVal < 0d)
            {
                StraddleWin.editBox1.Focus();
                UFT_Helper.ShowMessageBox(StraddleWin, n.cor(-184319985), n.cor(-184307010), NorenConstants.IconType.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets the form for a fresh order. Trigger price and book profit are cleared, protection
        /// and trailing price return to AppConstants.wr, modify mode is turned off and editing
        /// allowed, and the leg symbols and pcode are cleared. The first product and duration are
        /// then selected. Exceptions anywhere in the try block are discarded, leaving later steps
        /// undone.
        /// </summary>
        public void Purchase(bool flag)
        {
            mktProtPerc = AppConstants.wr;
            TriggerPrice = string.Empty;
            TrailingPrice = AppConstants.wr;
            BookProfit = string.Empty;
            AllowModify = true;
            IsModifyMode = false;
            CallTradSymbol = string.Empty;
            PutTrdSymbol = string.Empty;
            selectedPcode = string.Empty;

            try
            {
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }

                if (OrderDur.Count > 0)
                {
                    SelectedOrderDur = OrderDur[0];
                }

                if (NorenStores.entityStore != null)
                {
                    string defaultAccId = NorenStores.entityStore.GetSelectedClientId();

                    // The account is cleared only when the reset-on-entry setting is on and the
                    // entity store is not assigning exchanges. Otherwise the store's selected
                    // client becomes AccountId, which SetAccount then applies to the client box.
                    if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.bAssignExchanges)
                    {
                        AccountId = string.Empty;
                        StraddleWin.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        AccountId = defaultAccId;
                    }
                }

                StraddleWin.editBox7.Text = string.Empty;

                StraddleWin.clientSearchBox.SetAccount(AccountId, true, string.Empty);

                IsCheckMarginClicked = false;
                bShowDefaultBtn = true;

                // flag true reloads customer firms and lets UFT_Helper apply the default order
                // mode to longRadio, shortRadio and comboBoxEdit1. flag false forces client mode
                // and clears the pcode.
                if (flag)
                {
                    LoadCustFirm(Exchange, null, null);
                    UFT_Helper.ApplyDefaultOrderMode(
                        StraddleWin.longRadio,
                        StraddleWin.shortRadio,
                        StraddleWin.comboBoxEdit1
                    );
                }
                else
                {
                    IsCli = true;
                    IsPro = false;
                    selectedPcode = string.Empty;
                }

                // The place-button caption is restored from the current direction, replacing the
                // caption that LoadOrderForModify sets for modify mode.
                if (IsLongStraddle)
                {
                    PlaceBtnText = AppConstants.x;
                }
                else
                {
                    PlaceBtnText = AppConstants.z;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads a specific option into the window. The exchange is reset and then reapplied so the
        /// setter reloads everything, and the search box takes the item. Expiry and strike then
        /// come from the item's own data rather than from the first list entries, and
        /// OptionsItem_Selected resolves both legs before focus moves to the quantity box.
        /// </summary>
        public void SetOptionScrip(UFT_Stores.MarketWatchItem item)
        {
            Exchange = string.Empty;
            Exchange = item.Exchange;
            StraddleWin.scripSearchBox.SetScrip(item, true);
            string s = item?.ScripInfo.SymbolName;
            expDateSrc.Clear();
            strikesSrc.Clear();

            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            List<object> exps = ScripsStore.GetExpiries(Exchange, s);

            if (exps?.Count > 0)
            {
                foreach (object obj in exps)
                {
                    expDateSrc.Add(obj.ToString());
                }

                selectedExpiry = item.ScripInfo.ExpiryDate;

                List<string> strikes = NorenStores.scripsDb.GetStrikePrices(Exchange, s, selectedExpiry);
                if (strikes?.Count > 0)
                {
                    foreach (string str in strikes)
                    {
                        strikesSrc.Add(str);
                    }

                    // The item's StrikePrice text, unformatted, becomes SelectedStrike whenever
                    // any strikes exist, even if that text is not one of the listed entries.
                    SelectedStrike = item.ScripInfo.StrikePrice.ToString();
                }
            }

            OptionsItem_Selected();

            StraddleWin.editBox4.Focus();
        }

        /// <summary>
        /// Opens the window from a market watch row that may be an option or another instrument.
        /// Purchase(true) resets the form first. The method then picks an option exchange and finds
        /// an option, either the item itself or one from ScripsStore.GetOptionOf. It fills expiries
        /// and strikes and resolves the legs. A null item stops right after the reset.
        /// </summary>
        public void SetScripFromMarketWatch(UFT_Stores.MarketWatchItem item)
        {
            bool isFromOpt = true;
            UFT_Stores.MarketWatchItem opt = null;
            Purchase(true);

            if (item == null)
            {
                return;
            }

            // The exchange is chosen in this order: the item's own exchange if options are listed
            // for it; otherwise AppConstants.v4 when the item is on AppConstants.f8 and v4 is
            // listed; otherwise AppConstants.wb if listed. If none applies, Exchange stays empty
            // and nothing more happens.
            Exchange = string.Empty;
            if (optionExchSrc.Contains(item.Exchange))
            {
                Exchange = item.Exchange;
            }
            else if (item.Exchange == AppConstants.f8 && optionExchSrc.Contains(AppConstants.v4))
            {
                Exchange = AppConstants.v4;
            }
            else if (optionExchSrc.Contains(AppConstants.wb))
            {
                Exchange = AppConstants.wb;
            }

            if (string.IsNullOrEmpty(Exchange))
            {
                return;
            }

            // An item whose OptionType matches one of the constants OptionsItem_Selected passes
            // for CallCurrentScrip and PutCurrentScrip is used as is. Otherwise GetOptionOf
            // supplies an option and isFromOpt becomes false, which later makes expiry and strike
            // come from the original item.
            if (item.ScripInfo.OptionType == AppConstants.jq ||
                item.ScripInfo.OptionType == AppConstants.ka)
            {
                opt = item;
            }
            else
            {
                opt = ScripsStore.GetOptionOf(item.ScripInfo);
                isFromOpt = false;
            }

            expDateSrc.Clear();
            strikesSrc.Clear();
            StraddleWin.scripSearchBox.ResetWatchScrip();
            // With no option found, expiries, strikes and the search scrip have already been
            // cleared, so the window is left empty after the error.
            if (opt == null)
            {
                NotifyManager.NotifyError(AppConstants.wn, false);
                return;
            }

            // Exchange is set again from the option itself, and this can differ from the exchange
            // chosen above for the item.
            Exchange = opt.Exchange;
            StraddleWin.scripSearchBox.SetScrip(opt, true);
            List<object> exps = ScripsStore.GetExpiries(Exchange, opt.ScripInfo.SymbolName);
            if (exps?.Count > 0)
            {
                foreach (object obj in exps)
                {
                    expDateSrc.Add(obj.ToString());
                }

                // An option item supplies its own Leg1ExpDate. For another instrument, its
                // Leg1ExpDate is used when not blank, and otherwise the first listed expiry.
                if (isFromOpt)
                {
                    selectedExpiry = opt.ScripInfo.Leg1ExpDate;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(item.ScripInfo.Leg1ExpDate))
                    {
                        selectedExpiry = item.ScripInfo.Leg1ExpDate;
                    }
                    else
                    {
                        selectedExpiry = expDateSrc[0];
                    }
                }

                List<string> strikes = NorenStores.scripsDb.GetStrikePrices(Exchange, opt.ScripInfo.SymbolName, selectedExpiry);
                if (strikes?.Count > 0)
                {
                    foreach (string str in strikes)
                    {
                        strikesSrc.Add(str);
                    }

                    // For an option, the strike is formatted to the scrip's PreciPoints through
                    // PriceConvertor.GetPriceFormat, with DataConstants.DELEXCH removed. Otherwise
                    // GetNearestStrike picks the listed strike closest to the item's LTP.
                    if (isFromOpt)
                    {
                        SelectedStrike = opt.ScripInfo.StrikePrice.ToString(
                                PriceConvertor.GetPriceFormat(opt.ScripInfo.PreciPoints))
                            .Replace(DataConstants.DELEXCH, string.Empty);
                    }
                    else
                    {
                        SelectedStrike = GetNearestStrike(strikes, item.LTP);
                    }
                }
            }

            OptionsItem_Selected();
        }

        /// <summary>
        /// Parses every strike with double.Parse under the current culture and keeps each value's
        /// position. It drops NaN values, orders the rest by distance from ltp, and returns the
        /// original string at the winning position. With strikes 100, 110 and 120 and ltp 112, the
        /// distances are 12, 2 and 8, so "110" is returned. OrderBy is stable, so on a tie such as
        /// ltp 105 the earlier entry, "100", wins.
        /// </summary>
        public string GetNearestStrike(List<string> strikes, double ltp)
        {
            int i = strikes.Select(s => double.Parse(s))
                .ToList()
                .Select((value, index) => new
                {
                    Index = index,
                    Value = value
                })
                .Where(pair => !double.IsNaN(pair.Value))
                .OrderBy(s => Math.Abs(s.Value - ltp))
                .First().Index;

            return strikes[i];
        }

        /// <summary>
        /// Fills the window from an existing algo order so ModifyOrder can resend it. Both legs are
        /// looked up by trading symbol on the order's exchange, and the account and customer firm
        /// are restored. Book profit, trailing price and quantity are copied as text through
        /// ToString. Editing is switched off and modify mode on, with the button caption
        /// AppConstants.jz.
        /// </summary>
        public void LoadOrderForModify(AlgoOrderBookItem ob, bool isModify)
        {
            AllowModify = false;
            Exchange = ob.Exchange;
            currentObItem = ob;
            CallCurrentScrip = ScripsStore.GetByTradingSymbol(Exchange, ob.TradingSymbol);
            StraddleWin.editBox4.SetScripInfo(CallCurrentScrip?.ScripInfo);
            PutCurrentScrip = ScripsStore.GetByTradingSymbol(Exchange, ob.TradingSymbolLeg2);

            StraddleWin.scripSearchBox.SetScrip(CallCurrentScrip, false);
            StraddleWin.clientSearchBox.SetAccount(ob.Account, false, string.Empty);
            // CustFirm AppConstants.bj, the value PlaceOrder writes in client mode, checks
            // longRadio, restores the client account and reloads its pcode through LoadCustFirm.
            // Any other value checks shortRadio and takes the account as the dealer code
            // Exch_Pcode.
            if (ob.CustFirm == AppConstants.bj)
            {
                StraddleWin.longRadio.IsChecked = true;
                StraddleWin.clientSearchBox.SetAccount(ob.Account, false, Exchange);
                LoadCustFirm(Exchange, ob.Account, ob.PCode);
            }
            else
            {
                StraddleWin.shortRadio.IsChecked = true;
                Exch_Pcode = ob.Account;
            }

            BookProfit = ob.BookProfit.ToString();
            TrailingPrice = ob.TrailingPrice.ToString();
            Qty = ob.Quantity.ToString();

            IsModifyMode = true;
            PlaceBtnText = AppConstants.jz;
            CallTradSymbol = CallCurrentScrip?.Trading_Symbol;

            if (PutCurrentScrip != null)
            {
                PutTrdSymbol = PutCurrentScrip.Trading_Symbol;
            }
        }

        /// <summary>
        /// Opens the straddle pay-off view for both legs once the search box validates and both
        /// legs exist. The quantity is signed by direction: a Qty of 50 passes 50 for a long
        /// straddle and -50 for a short one, along with the selected product.
        /// </summary>
        public void ShowPayOff()
        {
            ObservableCollection<UFT_Stores.MarketWatchItem> qls =
                new ObservableCollection<UFT_Stores.MarketWatchItem>();
            if (!StraddleWin.scripSearchBox.Validate(StraddleWin, AppConstants.we))
            {
                return;
            }

            if (CallCurrentScrip != null && PutCurrentScrip != null)
            {
                qls.Add(CallCurrentScrip);
                qls.Add(PutCurrentScrip);

                if (IsLongStraddle)
                {
                    UFT_Invoker.InvokeStraddlePayOff(qls, MilaBex.UFT_Convertor.GetLongValue(Qty), SelectedProduct);
                }
                else
                {
                    UFT_Invoker.InvokeStraddlePayOff(qls, (MilaBex.UFT_Convertor.GetLongValue(Qty) * -1), SelectedProduct);
                }
            }
        }

        /// <summary>
        /// Fetch the API margin for the current strategy
        /// </summary>
        public void ClickMargin()
        {
            FetchBasketMargin();
        }

        /// <summary>
        /// Fetch the API margin for the current strategy
        /// </summary>
        public void FetchBasketMargin()
        {
            // Nothing happens unless the basket margin panel is visible. The full ValidateOrder
            // pass and the search box validation must then both succeed before any request is
            // built.
            if (!IsBasketMarginVisible)
            {
                return;
            }

            if (!ValidateOrder())
            {
                return;
            }

            if (!StraddleWin.scripSearchBox.Validate(StraddleWin, AppConstants.we))
            {
                return;
            }

            if (CallCurrentScrip != null && PutCurrentScrip != null)
            {
                // Exceptions while building the request are caught and discarded, so a failed
                // build sends nothing and shows nothing.
                try
                {
                    // The call leg is the main OrderMargin entry, and the put becomes its single
                    // basket entry. Both use the selected product, the order's transaction type,
                    // price type AppConstants.jv with price 0, and a quantity from GetActualQty
                    // applied to Qty with that leg's ScripInfo.
                    OmsProtos.OrderMargin orderMargin = new OmsProtos.OrderMargin();

                    orderMargin.ExchSeg = CallCurrentScrip?.Exchange;
                    orderMargin.AcctId = StraddleWin.clientSearchBox.__getSelectedViewId();
                    orderMargin.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
                    orderMargin.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(
                        MilaBex.UFT_Convertor.GetLongValue(Qty), CallCurrentScrip.ScripInfo);
                    orderMargin.TransType = IsLongStraddle ? AppConstants.e : AppConstants.g;
                    orderMargin.PriceType = AppConstants.jv;

                    if (CallCurrentScrip.ScripInfo != null)
                    {
                        orderMargin.Token = CallCurrentScrip.Token;

                        // Interop fields are copied only when non-blank. The inner
                        // IsNullOrWhiteSpace test is the one that decides, because it also rejects
                        // empty strings, and the segment is copied only together with the key.
                        if (!string.IsNullOrEmpty(CallCurrentScrip.ScripInfo?.InteropKey))
                        {
                            if (!string.IsNullOrWhiteSpace(CallCurrentScrip.ScripInfo?.InteropKey))
                            {
                                orderMargin.InteropKey = CallCurrentScrip.ScripInfo?.InteropKey;

                                if (!string.IsNullOrEmpty(CallCurrentScrip.ScripInfo?.InteropExchSeg))
                                {
                                    if (!string.IsNullOrWhiteSpace(CallCurrentScrip.ScripInfo
                                        ?.InteropExchSeg))
                                    {
                                        orderMargin.InteropExchSeg = CallCurrentScrip.ScripInfo
                                            ?.InteropExchSeg;
                                    }
                                }
                            }
                        }

                        orderMargin.PriceToFill = 0;
                    }

                    OrderMarginBasket orderMarginBasket = new OrderMarginBasket();
                    orderMarginBasket.ExchSeg = PutCurrentScrip?.Exchange;
                    orderMarginBasket.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Code);
                    orderMarginBasket.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(
                        MilaBex.UFT_Convertor.GetLongValue(Qty), PutCurrentScrip?.ScripInfo);
                    orderMarginBasket.TransType = IsLongStraddle ? AppConstants.e : AppConstants.g;
                    orderMarginBasket.PriceType = AppConstants.jv;

                    if (PutCurrentScrip.ScripInfo != null)
                    {
                        orderMarginBasket.Token = PutCurrentScrip.Token;

                        if (!string.IsNullOrEmpty(PutCurrentScrip.ScripInfo?.InteropKey))
                        {
                            if (!string.IsNullOrWhiteSpace(PutCurrentScrip.ScripInfo?.InteropKey))
                            {
                                orderMarginBasket.InteropKey = PutCurrentScrip.ScripInfo?.InteropKey;

                                if (!string.IsNullOrEmpty(PutCurrentScrip.ScripInfo?.InteropExchSeg))
                                {
                                    if (!string.IsNullOrWhiteSpace(PutCurrentScrip.ScripInfo
                                        ?.InteropExchSeg))
                                    {
                                        orderMarginBasket.InteropExchSeg = PutCurrentScrip.ScripInfo
                                            ?.InteropExchSeg;
                                    }
                                }
                            }
                        }

                        orderMarginBasket.PriceToFill = 0;
                    }

                    // Adding the put to Basketlists makes one margin request cover both legs.
                    orderMargin.Basketlists.Add(orderMarginBasket);

                    string orderComments = string.Empty;

                    UseOrderMarginApi(orderMargin, orderComments);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Throttles margin requests: it sends only when more than 2 seconds have passed since
        /// dateTime, or when ReqMsg differs from the request text. ReqMsg starts null, so the first
        /// request goes out. After a send at second 0, a click at second 1 is dropped and one at
        /// second 3 is sent. Before sending, the status fields are cleared and a log line is
        /// written, and BasketMarginResponse handles the reply.
        /// </summary>
        public void UseOrderMarginApi(OmsProtos.OrderMargin order, string orderComments)
        {
            string commonMsg = AppConstants.aha;

            if (dateTime.AddSeconds(2) < DateTime.Now || ReqMsg != commonMsg)
            {
                dateTime = DateTime.Now;

                ReqMsg = commonMsg;
                UFT_Helper.ShowLogMessage(commonMsg, n.cor(-184315367), NorenConstants.LogMsgType.Info);

                ClearText();
                ReqBroker.SendGetBasketMarginMarket(order, BasketMarginResponse);
            }
        }

        /// <summary>
        /// Sets all four margin status fields to AppConstants.ea, the same blank state that
        /// SendGetBasketMarginMarket starts from.
        /// </summary>
        public void ClearText()
        {
            StatusRemarks = AppConstants.ea;
            StatusRequiredMargin = AppConstants.ea;
            StatusTotalMargin = AppConstants.ea;
            StatusPostTradeMargin = AppConstants.ea;
        }

        /// <summary>
        /// Fills the margin status bar from an OrderMarginAck. The ShouldSerialize methods on the
        /// protobuf message report which optional fields are present, and only present fields
        /// overwrite the cleared values. Amounts go through dConvertPaisaToRupees with 100u and are
        /// formatted with AppConstants.be after UFTConstants.CurrencySymbol.
        /// </summary>
        public void SendGetBasketMarginMarket(OmsProtos.OrderMarginAck orderResponse)
        {
            try
            {
                StatusRemarks = AppConstants.ea;
                StatusRequiredMargin = AppConstants.ea;
                StatusTotalMargin = AppConstants.ea;
                StatusPostTradeMargin = AppConstants.ea;

                // The bar starts in the window's foreground brush and turns green only when
                // remarks are present.
                StatusBar_Color = StraddleWin?.straddleWindow.Foreground;
                string resp = null;

                // resp is chosen by whether MsgStr is present, and it is used only in the summary
                // log line at the end.
                if (orderResponse.ShouldSerializeMsgStr())
                {
                    resp = AppConstants.dv;
                }
                else
                {
                    resp = AppConstants.du;
                }

                if (orderResponse.ShouldSerializeRemarks())
                {
                    StatusRemarks = orderResponse.Remarks;
                    StatusBar_Color = UFTConstants.Brush_Green;
                }

                // Required margin is marginUsed minus the previous margin: with 15000 used and
                // 12000 previous, 3000 is shown. marginUsed stays 0 when MarginUsed is absent, so
                // the difference is then the negated previous margin.
                double marginUsed = 0;
                if (orderResponse.ShouldSerializeMarginUsed())
                {
                    marginUsed = PriceConvertor.dConvertPaisaToRupees(orderResponse.MarginUsed, 100u);
                    StatusTotalMargin = UFTConstants.CurrencySymbol + string.Format(AppConstants.be, marginUsed);
                }

                if (orderResponse.ShouldSerializeMarginUsedPrev())
                {
                    double marginPrev = PriceConvertor.dConvertPaisaToRupees(orderResponse.MarginUsedPrev, 100u);
                    double reqMargin = marginUsed - marginPrev;
                    StatusRequiredMargin = UFTConstants.CurrencySymbol + string.Format(AppConstants.be, reqMargin);
                }

                if (orderResponse.ShouldSerializeMarginUsedTrade())
                {
                    double marginTrade = PriceConvertor.dConvertPaisaToRupees(orderResponse.MarginUsedTrade, 100u);
                    StatusPostTradeMargin = UFTConstants.CurrencySymbol + string.Format(AppConstants.be, marginTrade);
                }

                UFT_Helper.ShowLogMessage(
                    string.Format(AppConstants.o3, resp, StatusRequiredMargin, StatusTotalMargin,
                        StatusPostTradeMargin, StatusRemarks), n.cor(-184315367),
                    NorenConstants.LogMsgType.Info);

                // Marks that a margin result is now on display. Purchase clears this flag when the
                // form is reset.
                IsCheckMarginClicked = true;
            }
            catch (Exception e)
            {
                // Failures are logged, and the status fields keep whatever values were set before
                // the exception.
                UFT_Helper.ShowLogMessage(AppConstants.op, string.Empty, NorenConstants.LogMsgType.Exception);
                UFT_Helper.LogException(e);
            }
        }

        /// <summary>
        /// Unsubscribes the call leg before closing, so market updates stop targeting this model
        /// once the window is gone.
        /// </summary>
        private void CloseWindow()
        {
            UnsubscribeScrip();
            StraddleWin.Close();
        }

        /// <summary>
        /// Uses GetHashCode() as the subscriber key, matching the subscribe call in
        /// OptionsItem_Selected. It acts on whatever CallCurrentScrip holds at that moment, which
        /// may be null.
        /// </summary>
        private void UnsubscribeScrip()
        {
            UFT_Stores.MarketWatchStore.UpdateSubscription(CallCurrentScrip, GetHashCode(), false, false);
        }

        /// <summary>
        /// Callback for SendGetBasketMarginMarket requests. Dispatcher.Invoke runs the handling on
        /// the application's UI thread, where the bound status properties change. A non-error
        /// package that is an OrderMarginAck updates the status bar, an error logs AppConstants.oh,
        /// and any other package is ignored.
        /// </summary>
        public void BasketMarginResponse(ProtoBuf.IExtensible package, bool isError, byte[] data, byte[] errData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    OmsProtos.OrderMarginAck orderMarginAck = package as OmsProtos.OrderMarginAck;

                    if (!isError)
                    {
                        if (orderMarginAck != null)
                        {
                            SendGetBasketMarginMarket(orderMarginAck);
                        }
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage(AppConstants.oh, n.cor(-184315367), NorenConstants.LogMsgType.Info);
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Callback for PlaceAlgoOptionStraddle. On the UI thread, an error hands errData to
        /// NorenUtils.CheckForErrCode. Otherwise ReqStatus chooses between an accepted log line
        /// with the algo id and a rejected one that adds RejReason after AppConstants.ku.
        /// </summary>
        public void PlaceAlgoResponse(ProtoBuf.IExtensible package, bool isError, byte[] data, byte[] errData)
        {
            AlgoQuicksAck ack = package as AlgoQuicksAck;

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    NorenUtils.CheckForErrCode(errData, n.cor(-184315367));
                    return;
                }

                if (ack.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(AppConstants.en + ack.AqId.ToString(), n.cor(-184315367),
                        NorenConstants.LogMsgType.Info);
                    return;
                }

                UFT_Helper.ShowLogMessage(AppConstants.ek + ack.AqId.ToString() + AppConstants.ku + ack.RejReason,
                    n.cor(-184315367), NorenConstants.LogMsgType.Info);
            });
        }

        /// <summary>
        /// Same handling as PlaceAlgoResponse, applied to modify requests and using the
        /// AppConstants.mk and AppConstants.nb texts.
        /// </summary>
        public void ResponseOnModifyOptStraddle(ProtoBuf.IExtensible package, bool isError, byte[] data,
            byte[] errData)
        {
            AlgoQuicksAck ack = package as AlgoQuicksAck;

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    NorenUtils.CheckForErrCode(errData, n.cor(-184315367));
                    return;
                }

                if (ack.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(AppConstants.mk + ack.AqId.ToString(), n.cor(-184315367),
                        NorenConstants.LogMsgType.Info);
                    return;
                }

                UFT_Helper.ShowLogMessage(AppConstants.nb + ack.AqId.ToString() + AppConstants.ku + ack.RejReason,
                    n.cor(-184315367), NorenConstants.LogMsgType.Info);
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// These wrappers are the RelayCommand targets for the default, margin, pay-off, minimize
        /// and close actions. The minimize and close targets need StraddleWin to be set.
        /// </summary>
        private void DefaultAction()
        {
            OnDefaultButton();
        }

        private void ClickAction_Margin()
        {
            ClickMargin();
        }

        private void ClickAction_PayOff()
        {
            ShowPayOff();
        }

        private void CmdMinimizedOE()
        {
            // Minimizing keeps the window open, so the call leg's subscription and all form state
            // stay in place.
            StraddleWin.WindowState = WindowState.Minimized;
        }

        private void cmdCloseOEWindow()
        {
            CloseWindow();
        }

        #endregion
    }
}
