/*
 * Backs the algo iceberg order window: it holds the form's bound values, fills them from a market
 * watch scrip (FormDefault) or from an existing algo order (SetModifySettings), and sends a new or
 * modified iceberg request through ReqBroker. Setting Exchange drives most of the form, because it
 * reloads products, order types, durations, transaction types and dealer codes and selects the
 * first entry of each. The window must be attached with SetAlgoQuickOderEntry before most methods
 * run, since they read its edit and search boxes directly. The default button command validates
 * the form and places or modifies the order, and the acknowledgement callbacks log the result on
 * the UI thread.
 */
using DevExpress.Mvvm;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using OmsProtos;
using DevExpress.Xpf.Docking;

namespace SyvaDex
{
    /// <summary>
    /// Uses IsModifyMode, showNBShift and ShowNearbyShift from OrderEntryWindowViewModel. Every
    /// settable property here raises PropertyChanged only when its value changes, so assigning the
    /// same value again triggers nothing, including the side effects inside the setter.
    /// </summary>
    public sealed class AlgoIceBergViewModel : OrderEntryWindowViewModel
    {
        /// <summary>
        /// The window this model drives, which is null until SetAlgoQuickOderEntry is called.
        /// ResetOrder, cbm_Account_SelectionChanged and the Exchange setter skip their control
        /// updates while it is null. QuickScripUpdate, FormDefault, AccountChanged, AqPlaceOrder,
        /// AqModifyOrder, LoadfromProfile and TabRMS read it without a check.
        /// </summary>
        AlgoIceBergOrderEntry IsAlgoQuickOderEntry;
        /// <summary>
        /// Action the window can invoke to refresh the form from the scrip chosen in its search
        /// box. The constructor points it at _OrderEntryAction1, which runs UpdateQuickOrder.
        /// </summary>
        public System.Action _OrderEntryAction;
        OrderEntryWindowViewModel OEVM = NorenStores.orderEntryWindowViewModel;

        /// <summary>
        /// Runs before any window is attached, so the window branch of ResetOrder is skipped. The
        /// order types are loaded here without an exchange, and the Exchange setter replaces them
        /// once a segment is set.
        /// </summary>
        public AlgoIceBergViewModel()
        {
            ResetOrder(UFTConstants.QuickOrderMode.New);
            // The default account is taken from the client store only when it is loaded and
            // has entries.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            _OrderEntryAction = _OrderEntryAction1;
            ProdList = new List<string>();
            OrderDur = new List<string>();
            OrderTypes = new ObservableCollection<string>();
            srcCustFirm = new ObservableCollection<string>();
            OrderTypes = new ObservableCollection<string>(AlgoQuickStore.GetOrderTypesWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetOrderTypes(0, string.Empty, string.Empty)));
            ExchPcodeList = new ObservableCollection<string>();
            // Wires the two commands the window binds: the default button submits the form, and
            // the other opens the amount-to-quantity calculator through TabRMS.
            cmdDefaultBtn = new RelayCommand(cmdDefaultBtn_);
            cmdAmtToQtyCalc = new RelayCommand(cmdAmtToQtyCalc_);
        }

        #region "Variables"
        #region "Create/Modify Order  Binding Variables"

        private RelayCommand _cmdAmtToQtyCalc;
        public RelayCommand cmdAmtToQtyCalc
        {
            get { return _cmdAmtToQtyCalc; }
            set
            {
                if (object.Equals(_cmdAmtToQtyCalc, value))
                    return;
                _cmdAmtToQtyCalc = value;
                RaisePropertyChanged();
            }
        }

        private bool _OrderMarginEnabled = true;
        public bool OrderMarginEnabled
        {
            get { return _OrderMarginEnabled; }
            set
            {
                if (_OrderMarginEnabled == value)
                    return;
                _OrderMarginEnabled = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Id of the algo order being modified. ResetOrder puts it into the modify titles, and
        /// ResetOrderEntryForm empties it.
        /// </summary>
        private string _AqId;
        public string AqId
        {
            get { return _AqId; }
            set
            {
                if (string.Equals(_AqId, value, StringComparison.Ordinal))
                    return;
                _AqId = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Also serves as a busy flag for the default button. UpdateDefaultValuesIfClicked runs
        /// only while it is true and clears it for the whole submit, so a second click during a
        /// placement does nothing.
        /// </summary>
        private bool _bShowDefaultBtn = true;
        public bool bShowDefaultBtn
        {
            get { return _bShowDefaultBtn; }
            set
            {
                if (_bShowDefaultBtn == value)
                    return;
                _bShowDefaultBtn = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The scrip the form works on. Its ScripInfo feeds the edit boxes, the rupee-to-paisa
        /// conversion and the request token. Because the setter ignores an equal value, callers
        /// first set it to null when the change must be raised again for the same scrip.
        /// </summary>
        private MarketWatchItem curScrip;
        public override MarketWatchItem CurrentScrip
        {
            get => curScrip;
            set
            {
                if (object.Equals(curScrip, value))
                    return;
                curScrip = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// The algo order book row being modified. AqModifyOrder takes the algo id and the
        /// transaction type for the message from it, so SetModifySettings must have set it before a
        /// modify is sent.
        /// </summary>
        private AlgoOrderBookItem _CurrentObItem;
        public AlgoOrderBookItem CurrentObItem
        {
            get => _CurrentObItem;
            set
            {
                if (object.Equals(_CurrentObItem, value))
                    return;
                _CurrentObItem = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Dealer codes for the current exchange, refilled by the Exchange setter.
        /// </summary>
        private ObservableCollection<string> _ExchPcodeList;
        public ObservableCollection<string> ExchPcodeList
        {
            get => _ExchPcodeList;
            set
            {
                if (object.Equals(_ExchPcodeList, value))
                    return;
                _ExchPcodeList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Dealer code used as the account of a firm order (IsCli false). When it is empty, AcctId
        /// is left unset on the request.
        /// </summary>
        private string _Exch_Pcode = string.Empty;
        public string Exch_Pcode
        {
            get { return _Exch_Pcode; }
            set
            {
                if (string.Equals(_Exch_Pcode, value, StringComparison.Ordinal))
                    return;
                _Exch_Pcode = value;
                RaisePropertyChanged();
            }
        }

        private RelayCommand _cmdDefaultBtn;
        public RelayCommand cmdDefaultBtn
        {
            get => _cmdDefaultBtn;
            set
            {
                if (object.Equals(_cmdDefaultBtn, value))
                    return;
                _cmdDefaultBtn = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Market protection percentage as text. Above zero it is applied to MKT and SL_LMT orders
        /// on submit. QuickScripUpdate recalculates it from the scrip and resets it to 0.00 when
        /// there is no scrip.
        /// </summary>
        private string _mktProtPerc = "0.00";

        public string mktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                if (string.Equals(_mktProtPerc, value, StringComparison.Ordinal))
                    return;
                _mktProtPerc = value;
                RaisePropertyChanged();
            }
        }



        private System.Windows.Media.Brush _OE_Color = UFTConstants.BuyColor;
        public System.Windows.Media.Brush OE_Color
        {
            get
            {
                return _OE_Color;
            }
            set
            {
                if (object.Equals(_OE_Color, value))
                    return;
                _OE_Color = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Button text that ResetOrder sets per mode: Buy, the sell constant, or Modify.
        /// </summary>
        private string _PlaceBtnText = "Buy";
        public string PlaceBtnText
        {
            get
            {
                return _PlaceBtnText;
            }
            set
            {
                if (string.Equals(_PlaceBtnText, value, StringComparison.Ordinal))
                    return;
                _PlaceBtnText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Products for the exchange, passed through AlgoQuickStore for the iceberg type. The list
        /// is replaced rather than edited, so the selection has to be applied again after each
        /// refill.
        /// </summary>
        private List<string> _ProdList;
        public List<string> ProdList
        {
            get
            {
                return _ProdList;
            }
            set
            {
                if (object.Equals(_ProdList, value))
                    return;

                _ProdList = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Converted for the OMS login form before it is sent.
        /// </summary>
        private string _SelectedProduct;
        public string SelectedProduct
        {
            get
            {
                return _SelectedProduct;
            }
            set
            {
                if (string.Equals(_SelectedProduct, value, StringComparison.Ordinal))
                    return;
                _SelectedProduct = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<string> _OrderTypes;
        public ObservableCollection<string> OrderTypes
        {
            get
            {
                return _OrderTypes;
            }
            set
            {
                if (object.Equals(_OrderTypes, value))
                    return;
                _OrderTypes = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Decides trigger handling, market protection and price zeroing on submit. When it is
        /// Spread, UpdateQuickOrder also loads the leg expiries.
        /// </summary>
        private string _SelectedOrderType;
        public string SelectedOrderType
        {
            get
            {
                return _SelectedOrderType;
            }
            set
            {
                if (string.Equals(_SelectedOrderType, value, StringComparison.Ordinal))
                    return;
                _SelectedOrderType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Editability flags for the CO/BO, profit and stop-loss inputs. OptionSpreadTabModified
        /// sets them, and ResetOrderEntryForm turns all three back on.
        /// </summary>
        private bool _Allow_CO_BO_Modify = true;
        public bool Allow_CO_BO_Modify
        {
            get
            {
                return _Allow_CO_BO_Modify;
            }
            set
            {
                if (_Allow_CO_BO_Modify == value)
                    return;
                _Allow_CO_BO_Modify = value;
                RaisePropertyChanged();
            }
        }

        private bool _Allow_Profit_Modify = true;
        public bool Allow_Profit_Modify
        {
            get
            {
                return _Allow_Profit_Modify;
            }
            set
            {
                if (_Allow_Profit_Modify == value)
                    return;
                _Allow_Profit_Modify = value;
                RaisePropertyChanged();
            }
        }

        private bool _Allow_StopLoss_Modify = true;
        public bool Allow_StopLoss_Modify
        {
            get
            {
                return _Allow_StopLoss_Modify;
            }
            set
            {
                if (_Allow_StopLoss_Modify == value)
                    return;
                _Allow_StopLoss_Modify = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Expiry dates of the two spread legs, looked up in ScripsStore. They are cleared when
        /// spread is unchecked and when the form resets.
        /// </summary>
        private string _expLeg1 = string.Empty;
        public string expLeg1
        {
            get
            {
                return _expLeg1;
            }
            set
            {
                if (string.Equals(_expLeg1, value, StringComparison.Ordinal))
                    return;
                _expLeg1 = value;
                RaisePropertyChanged();
            }
        }

        private string _expLeg2 = string.Empty;
        public string expLeg2
        {
            get
            {
                return _expLeg2;
            }
            set
            {
                if (string.Equals(_expLeg2, value, StringComparison.Ordinal))
                    return;
                _expLeg2 = value;
                RaisePropertyChanged();
            }
        }

        private List<string> _OrderDur;
        public List<string> OrderDur
        {
            get
            {
                return _OrderDur;
            }
            set
            {
                if (object.Equals(_OrderDur, value))
                    return;
                _OrderDur = value;
                RaisePropertyChanged();
            }
        }
        private string _SelectedOrderDur;
        public string SelectedOrderDur
        {
            get
            {
                return _SelectedOrderDur;
            }
            set
            {
                if (string.Equals(_SelectedOrderDur, value, StringComparison.Ordinal))
                    return;
                _SelectedOrderDur = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Transaction types for the current side and exchange, reloaded whenever IsBuy or Exchange
        /// changes.
        /// </summary>
        private List<string> _TransTypes;
        public List<string> TransTypes
        {
            get
            {
                return _TransTypes;
            }
            set
            {
                if (object.Equals(_TransTypes, value))
                    return;
                _TransTypes = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// On NSE this value is sent through GetLibTransType. On every other segment only a match
        /// with Buy_AMO counts as a buy, and any other value is sent as a sell.
        /// </summary>
        public string _selectedTransType;
        public string selectedTransType
        {
            get
            {
                return _selectedTransType;
            }
            set
            {
                if (string.Equals(_selectedTransType, value, StringComparison.Ordinal))
                    return;
                _selectedTransType = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Window title, which ResetOrder sets for each mode.
        /// </summary>
        private string _OrderEntryTitle = "Place Order";
        public override string OrderEntryTitle
        {
            get
            {
                return _OrderEntryTitle;
            }
            set
            {
                if (string.Equals(_OrderEntryTitle, value, StringComparison.Ordinal))
                    return;
                _OrderEntryTitle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Client dealer entries for the exchange and account, filled by
        /// cbm_Account_SelectionChanged. Its first entry is the fallback for selectedPcode.
        /// </summary>
        private ObservableCollection<string> _srcCustFirm;
        public ObservableCollection<string> srcCustFirm
        {
            get
            {
                return _srcCustFirm;
            }
            set
            {
                if (object.Equals(_srcCustFirm, value))
                    return;
                _srcCustFirm = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Participant choice for client orders. SrCode_Auto_CO is sent as itself and
        /// SrCode_Auto_BO as SrCode_Normal. Any other value makes the submit look up the account's
        /// dealer instead.
        /// </summary>
        private string _selectedPcode = string.Empty;
        public string selectedPcode
        {
            get
            {
                return _selectedPcode;
            }
            set
            {
                if (string.Equals(_selectedPcode, value, StringComparison.Ordinal))
                    return;
                _selectedPcode = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Read from the user data on every access, with no caching. It is the scrip search's
        /// segment list until SelectSegment narrows it.
        /// </summary>
        public List<string> EnabledExch
        {
            get
            {
                return NorenStores.userData.GetExchSegmentList(UFTConstants.OrderMode.Default);
            }
        }
        private string _auctionNumber;
        public string auctionNumber
        {
            get { return _auctionNumber; }
            set
            {
                if (string.Equals(_auctionNumber, value, StringComparison.Ordinal))
                    return;
                _auctionNumber = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True for an auction scrip, as set by FormDefault. On submit it switches to the auction
        /// market price type with the scrip's auction number, and in New_Sell it makes the scrip be
        /// reselected as an object rather than by exchange and token.
        /// </summary>
        private bool _showAucNum;
        public bool showAucNum
        {
            get { return _showAucNum; }
            set
            {
                if (_showAucNum == value)
                    return;
                _showAucNum = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Quantity per leg, computed as Qty divided by TralingPrice with integer division. For
        /// example, 1000 and 3 give 333, and the remainder is not spread over the legs. It is
        /// recomputed only when both values are above zero; otherwise the previous value stays.
        /// </summary>
        private long _SliceQty;
        public long SliceQty
        {
            get
            {
                return _SliceQty;
            }
            set
            {
                if (_SliceQty == value)
                    return;
                _SliceQty = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// ResetOrder sets this true for new orders and false in both modify modes.
        /// </summary>
        private bool _AllowModify = true;
        public bool AllowModify
        {
            get
            {
                return _AllowModify;
            }
            set
            {
                if (_AllowModify == value)
                    return;
                _AllowModify = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Client account preselected in the client search box. For new orders, FormDefault takes
        /// it from the preference stored per exchange and transaction type.
        /// </summary>
        private string _AccountId;
        public string AccountId
        {
            get { return _AccountId; }
            set
            {
                if (string.Equals(_AccountId, value, StringComparison.Ordinal))
                    return;
                _AccountId = value;
                RaisePropertyChanged();
            }
        }
        private string _Exchange;
        public string Exchange
        {
            get
            {
                return _Exchange;
            }
            set
            {
                // An unchanged or null exchange is ignored. This is why FormDefault and
                // SetModifySettings first assign an empty string: the reload below then runs even
                // when the new scrip is on the same exchange.
                if (string.Equals(_Exchange, value, StringComparison.Ordinal) || value == null)
                    return;
                try
                {
                    _Exchange = value;
                    RaisePropertyChanged();
                    // Modify mode asks for product types with the third flag false and new orders
                    // with it true. ResetOrder makes the same choice.
                    if (IsModifyMode)
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, false, false, false, string.Empty));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, true, false, false, string.Empty));
                    }


                    // Order types, durations and transaction types are reloaded, and each
                    // selection jumps to its first entry, which discards earlier choices. Callers
                    // that restore an existing order write their own values after setting
                    // Exchange.
                    OrderTypes = new ObservableCollection<string>(AlgoQuickStore.GetOrderTypesWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetOrderTypes(0, _Exchange, string.Empty)));
                    OrderDur = NorenStores.userData.GetOrderDurations(0, _Exchange, string.Empty);
                    TransTypes = NorenStores.userData.GetTransTypes(IsBuy, _Exchange);

                    if (OrderTypes.Count > 0)
                        SelectedOrderType = OrderTypes[0];

                    if (OrderDur.Count > 0)
                        SelectedOrderDur = OrderDur[0];

                    if (ProdList.Count > 0)
                        SelectedProduct = ProdList[0];

                    if (TransTypes.Count > 0)
                        selectedTransType = TransTypes[0];




                    // With a window attached, the client search follows the exchange, the watched
                    // scrip is cleared, and both price boxes are told whether the segment is NSE.
                    if (IsAlgoQuickOderEntry is not null)
                    {
                        IsAlgoQuickOderEntry.clientSearchBox.SetExchange(_Exchange);
                        IsAlgoQuickOderEntry.scripSearchBox.ResetWatchScrip();
                        IsAlgoQuickOderEntry.priceEditBox.IsEquitySegment = _Exchange == UFTConstants.ExchangeSegment.NSE ? true : false;
                        IsAlgoQuickOderEntry.triggerPriceEditBox.IsEquitySegment = _Exchange == UFTConstants.ExchangeSegment.NSE ? true : false;
                    }
                    // A null account makes the dealer list use whatever account the client search
                    // box currently has selected.
                    cbm_Account_SelectionChanged(_Exchange, null);

                    // Firm orders default to the first dealer code of the exchange.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(_Exchange);
                    if (ExchPcodeList.Count > 0)
                        Exch_Pcode = ExchPcodeList[0];





                    // The nearby-shift area stays visible only for NFO and MFO, where the
                    // amount-to-quantity calculator is opened at once. On any other exchange it is
                    // collapsed.
                    if (showNBShift == Visibility.Visible && (_Exchange == UFTConstants.ExchangeSegment.NFO || _Exchange == UFTConstants.ExchangeSegment.MFO))
                        TabRMS();
                    else
                        showNBShift = Visibility.Collapsed;


                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown. The new exchange value is already stored
                    // at that point.
                    UFT_Helper.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Applies an order type only when the current list contains it. A market order also resets
        /// Price to 0.00. Any exception is swallowed, so an unknown type leaves the selection as it
        /// was.
        /// </summary>
        internal override void SetOrderType(string tp)
        {
            try
            {
                if (OrderTypes.Count > 0 && OrderTypes.Contains(tp))
                {
                    SelectedOrderType = tp;

                    if (SelectedOrderType == UFTConstants.OrderType.MKT)
                    {
                        Price = "0.00";
                    }


                }
            }
            catch { }
        }
        public bool _IsBuy;
        public bool IsBuy
        {
            get
            {
                return _IsBuy;
            }
            set
            {
                if (_IsBuy == value)
                    return;
                _IsBuy = value;
                RaisePropertyChanged();

                // Changing the side reloads the transaction types. In modify mode the order's own
                // type is kept instead of the first entry, which matters because ResetOrder sets
                // IsBuy after SetModifySettings has restored selectedTransType.
                TransTypes = NorenStores.userData.GetTransTypes(_IsBuy, _Exchange);
                if (TransTypes.Count > 0 && !IsModifyMode)
                    selectedTransType = TransTypes[0];
            }
        }

        /// <summary>
        /// True for a client order, which takes its account from the client search box and its
        /// participant from selectedPcode. False makes a firm order on Exch_Pcode.
        /// </summary>
        private bool _IsCli = true;
        public bool IsCli
        {
            get
            {
                return _IsCli;
            }
            set
            {
                if (_IsCli == value)
                    return;
                _IsCli = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// When true, the client selection is not validated and the account is not stored as the
        /// default client after placing.
        /// </summary>
        private bool _IsPro;
        public bool IsPro
        {
            get
            {
                return _IsPro;
            }
            set
            {
                if (_IsPro == value)
                    return;

                _IsPro = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Limit price text. On submit it is read from the price box and converted to paisa with
        /// the scrip's info. FormDefault zeroes it for MKT and SL_LMT.
        /// </summary>
        private string _Price;
        public string Price
        {
            get
            {
                return _Price;
            }
            set
            {
                if (string.Equals(_Price, value, StringComparison.Ordinal))
                    return;
                _Price = value;
                RaisePropertyChanged();
            }
        }
        private string _TriggerPrice;
        public string TriggerPrice
        {
            get
            {
                return _TriggerPrice;
            }
            set
            {
                if (string.Equals(_TriggerPrice, value, StringComparison.Ordinal))
                    return;
                _TriggerPrice = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Sent as IbLegsTrailingPrice and loaded from the order's NoOfLegs on modify. It is also
        /// the divisor for SliceQty.
        /// </summary>
        public long _TralingPrice;
        public long TralingPrice
        {
            get
            {
                return _TralingPrice;
            }
            set
            {
                if (_TralingPrice == value)
                    return;
                _TralingPrice = value;
                RaisePropertyChanged();

                long qty = UFT_Convertor.GetLongValue(Qty);
                if (qty > 0 && TralingPrice > 0)
                {
                    SliceQty = qty / TralingPrice;
                }
            }
        }
        private string _Qty;
        public string Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                if (string.Equals(_Qty, value, StringComparison.Ordinal))
                    return;
                // The disclosed quantity default is recomputed from the new quantity before the
                // quantity is stored. In modify mode this happens only when the previous quantity
                // reads as nonzero; otherwise DiscQty is left as it is.
                if (IsModifyMode)
                {
                    if (UFT_Convertor.GetLongValue(_Qty) != 0)
                    {
                        DiscQty = DataValidator.GetDefaultDisclosedQty(value, Exchange, DiscQty, SelectedOrderDur, string.Empty);
                    }
                }
                else
                {
                    DiscQty = DataValidator.GetDefaultDisclosedQty(value, Exchange, DiscQty, SelectedOrderDur, string.Empty);
                }

                _Qty = value;
                RaisePropertyChanged();

                // SliceQty follows the new quantity. For example, 500 over a TralingPrice of 4
                // gives 125.
                long qty = UFT_Convertor.GetLongValue(Qty);
                if (qty > 0 && TralingPrice > 0)
                {
                    SliceQty = qty / TralingPrice;
                }
            }
        }
        private string _discQty = "0.00";
        public string DiscQty
        {
            get
            {
                return _discQty;
            }
            set
            {
                if (string.Equals(_discQty, value, StringComparison.Ordinal))
                    return;
                _discQty = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Trading symbol sent with the order and shown in the confirmation.
        /// </summary>
        private string _Symbol;
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                if (string.Equals(_Symbol, value, StringComparison.Ordinal))
                    return;
                _Symbol = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Scrip token, emptied by QuickScripUpdate when there is no scrip.
        /// </summary>
        private string _Token;
        public string Token
        {
            get
            {
                return _Token;
            }
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal))
                    return;
                _Token = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Display text of AskPrice1 and BidPrice1, scaled by the scrip's precision points.
        /// FormDefault and UpdateQuickOrder take Price from the ask for a buy and from the bid for
        /// a sell.
        /// </summary>
        private string _AskPrice;
        public string AskPrice
        {
            get
            {
                return _AskPrice;
            }
            set
            {
                if (string.Equals(_AskPrice, value, StringComparison.Ordinal))
                    return;
                _AskPrice = value;
                RaisePropertyChanged();
            }
        }

        private string _BidPrice;
        public string BidPrice
        {
            get
            {
                return _BidPrice;
            }
            set
            {
                if (string.Equals(_BidPrice, value, StringComparison.Ordinal))
                    return;
                _BidPrice = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #endregion
        #region "Methods"
        /// <summary>
        /// Refills the form from the scrip chosen in the search box. CurrentScrip is cleared first
        /// so that choosing the same scrip again still raises the change. Spread orders also get
        /// both leg expiries. The price is prefilled only while the price box is enabled, and
        /// DataValidator then sets the default quantity for the side.
        /// </summary>
        void UpdateQuickOrder()
        {
            if (IsAlgoQuickOderEntry != null)
            {
                CurrentScrip = null;
                var scrip = IsAlgoQuickOderEntry.scripSearchBox.GetSelectedItem();
                if (scrip != null)
                {
                    Symbol = scrip.Trading_Symbol;
                    QuickScripUpdate(scrip, true);
                    if (SelectedOrderType == UFTConstants.Spread)
                    {
                        expLeg1 = ScripsStore.GetExpiryDate(scrip.Exchange, scrip.ScripInfo.SpreadTradingSymbolLeg1);
                        expLeg2 = ScripsStore.GetExpiryDate(scrip.Exchange, scrip.ScripInfo.SpreadTradingSymbolLeg2);
                    }
                    // The side comes from transType(), so on segments other than NSE it follows
                    // IsBuy rather than the selected transaction type.
                    bool isBuy = UFT_Convertor.IsBuyTransaction(transType(), true);
                    if (IsAlgoQuickOderEntry.priceEditBox.IsEnabled)
                    {
                        AskPrice = UFT_Helper.GetPriceAsDouble(scrip.AskPrice1, scrip.ScripInfo.PreciPoints).ToString();
                        BidPrice = UFT_Helper.GetPriceAsDouble(scrip.BidPrice1, scrip.ScripInfo.PreciPoints).ToString();
                        Price = isBuy ? AskPrice : BidPrice;
                    }
                    DataValidator.SetDefaultQty(isBuy, IsAlgoQuickOderEntry.priceEditBox, IsAlgoQuickOderEntry.quantityEditBox, scrip, IsAlgoQuickOderEntry.owner, true, false);
                }
            }
        }
        /// <summary>
        /// On NSE this returns the chosen transaction type. Every other exchange gets Buy_AMO or
        /// Sell_AMO from IsBuy. The result is the key for the stored default client, and it decides
        /// buy or sell in UpdateQuickOrder and TabRMS.
        /// </summary>
        public string transType()
        {
            if (Exchange == UFTConstants.ExchangeSegment.NSE)
            {
                return selectedTransType;
            }
            else
            {
                if (IsBuy)
                    return UFTConstants.Buy_AMO;
                else
                    return UFTConstants.Sell_AMO;
            }
        }
        /// <summary>
        /// Makes the scrip current, updates its depth subscription and pushes its ScripInfo into
        /// the quantity, price and trigger boxes, so a window must be attached. Without a scrip or
        /// its info, the boxes are cleared, Token is emptied and market protection returns to 0.00.
        /// Nearby-shift visibility is recomputed only when enableTabRMS is true; FormDefault and
        /// SetModifySettings pass false.
        /// </summary>
        public void QuickScripUpdate(MarketWatchItem scrip, bool enableTabRMS)
        {
            CurrentScrip = scrip;
            MarketWatchStore.UpdateOnDepthSubscription(scrip, false);
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                IsAlgoQuickOderEntry.quantityEditBox.SetScripInfo(CurrentScrip.ScripInfo);
                IsAlgoQuickOderEntry.priceEditBox.SetScripInfo(CurrentScrip.ScripInfo);
                IsAlgoQuickOderEntry.triggerPriceEditBox.SetScripInfo(CurrentScrip.ScripInfo);
                // Market protection is recalculated from the scrip and the selected order type,
                // starting from the current value.
                mktProtPerc = DataValidator.GetMarketProtection(CurrentScrip, SelectedOrderType, mktProtPerc);
                Token = scrip.Token;
                if (enableTabRMS)
                {
                    showNBShift = ShowNearbyShift(CurrentScrip);
                }
            }
            else
            {
                IsAlgoQuickOderEntry.quantityEditBox.SetScripInfo(null);
                IsAlgoQuickOderEntry.priceEditBox.SetScripInfo(null);
                IsAlgoQuickOderEntry.triggerPriceEditBox.SetScripInfo(null);
                Token = string.Empty;
                mktProtPerc = "0.00";
            }
        }

        #region "Setup"

        /// <summary>
        /// Puts the form into New, New_Sell, Modify_Buy or Modify_Sell; any other value changes
        /// only the nearby-shift visibility at the end. New modes load products with the flag true
        /// and keep AllowModify on. Modify modes load with false, set IsBuy, turn AllowModify off
        /// and put AqId into the title. The scrip, account and dealer updates run only once a
        /// window is attached.
        /// </summary>
        public void ResetOrder(UFTConstants.QuickOrderMode arg)
        {
            switch (arg)
            {
                case UFTConstants.QuickOrderMode.New:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, true, false, false, string.Empty));
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = "Buy";
                    IsModifyMode = false;
                    showAucNum = false;
                    if (IsAlgoQuickOderEntry != null)
                    {
                        // New orders reselect the scrip and account with the last argument true.
                        // The modify modes pass false and an empty account.
                        IsAlgoQuickOderEntry.scripSearchBox.SetScrip(Exchange, Token, true);
                        IsAlgoQuickOderEntry.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        cbm_Account_SelectionChanged(Exchange, AccountId);
                    }
                    AllowModify = true;
                    OrderEntryTitle = "Place Algo Iceberg";
                    break;

                case UFTConstants.QuickOrderMode.New_Sell:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, true, false, false, string.Empty));
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = UFTConstants.Placebtn_Sell;
                    IsModifyMode = false;
                    if (IsAlgoQuickOderEntry != null)
                    {
                        // An auction scrip is reselected as the current item itself; otherwise the
                        // scrip is found by exchange and token.
                        if (showAucNum)
                            IsAlgoQuickOderEntry.scripSearchBox.SetScrip(CurrentScrip, false);
                        else
                            IsAlgoQuickOderEntry.scripSearchBox.SetScrip(Exchange, Token, !showAucNum);
                        IsAlgoQuickOderEntry.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        cbm_Account_SelectionChanged(Exchange, AccountId);
                    }
                    AllowModify = true;
                    OrderEntryTitle = "Sell Algo Iceberg";
                    break;

                case UFTConstants.QuickOrderMode.Modify_Buy:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, false, false, false, string.Empty));
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = "Modify";
                    // IsModifyMode is set before IsBuy so that the IsBuy setter keeps the order's
                    // transaction type.
                    IsModifyMode = true;
                    IsBuy = true;
                    showAucNum = false;
                    if (IsAlgoQuickOderEntry != null)
                    {
                        IsAlgoQuickOderEntry.clientSearchBox.SetAccount(String.Empty, false, Exchange);
                        IsAlgoQuickOderEntry.scripSearchBox.SetScrip(Exchange, Token, false);
                        cbm_Account_SelectionChanged(Exchange, String.Empty);
                    }
                    AllowModify = false;
                    OrderEntryTitle = "Modify Algo Iceberg  ID-" + AqId;
                    break;

                case UFTConstants.QuickOrderMode.Modify_Sell:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(NorenStores.AqTypeAlgoIceberg, NorenStores.userData.GetProductTypes(_Exchange, 0, false, false, false, string.Empty));
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = "Modify";
                    IsModifyMode = true;
                    IsBuy = false;
                    showAucNum = false;
                    if (IsAlgoQuickOderEntry != null)
                    {
                        IsAlgoQuickOderEntry.clientSearchBox.SetAccount(String.Empty, false, Exchange);
                        IsAlgoQuickOderEntry.scripSearchBox.SetScrip(Exchange, Token, false);
                        cbm_Account_SelectionChanged(Exchange, String.Empty);
                    }
                    AllowModify = false;
                    OrderEntryTitle = "Modify Algo Iceberg " + AqId;
                    break;
                default:
                    break;
            }

            // Runs for every mode, after the window updates.
            showNBShift = ShowNearbyShift(CurrentScrip);

        }
        /// <summary>
        /// Reloads the client dealer list and chooses selectedPcode; it does nothing without a
        /// window. A null acc takes the account from the client search box. With no PCode, the
        /// ssORDpCode setting decides: 2 picks auto CO and 3 picks auto BO when the user has that
        /// product, and anything else picks the first dealer entry. A given SrCode_Normal is shown
        /// as SrCode_Auto_BO, the reverse of how a submit sends auto BO. Other codes are kept.
        /// </summary>
        void cbm_Account_SelectionChanged(string exch, string acc, string PCode = null)
        {
            if (IsAlgoQuickOderEntry == null)
                return;

            if (acc == null)
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, IsAlgoQuickOderEntry.clientSearchBox.__getSelectedViewId());
            else
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, acc);

            if (PCode == null)
            {
                int PCodeType = NorenStores.settingsStore.GetValue(UFTConstants.ssORDpCode, 0);

                if (PCodeType == 2 && NorenStores.userData.UserProducts.Contains(UFTConstants.proCO))
                    selectedPcode = UFTConstants.SrCode_Auto_CO;
                else if (PCodeType == 3 && NorenStores.userData.UserProducts.Contains(UFTConstants.proBO))
                    selectedPcode = UFTConstants.SrCode_Auto_BO;
                else
                    selectedPcode = srcCustFirm[0];
            }
            else
            {
                if (PCode == UFTConstants.SrCode_Auto_CO)
                    selectedPcode = UFTConstants.SrCode_Auto_CO;
                else if (PCode == UFTConstants.SrCode_Normal)
                    selectedPcode = UFTConstants.SrCode_Auto_BO;
                else
                    selectedPcode = PCode;
            }
        }


        /// <summary>
        /// Submit handler for the default button. The busy flag is cleared before the work starts.
        /// It is set back when validation fails, after a modify, or when placing returns false.
        /// After a successful placement LoadfromProfile handles it: it restores the flag at once if
        /// the window closes, and otherwise through a delayed callback.
        /// </summary>
        void UpdateDefaultValuesIfClicked()
        {
            if (!bShowDefaultBtn)
                return;

            bShowDefaultBtn = false;

            if (!IsValidForm())
            {
                bShowDefaultBtn = true;
                return;
            }

            if (IsModifyMode)
            {
                if (IsModifyMode)
                    AqModifyOrder();
                bShowDefaultBtn = true;
            }
            else
            {
                if (!AqPlaceOrder())
                    bShowDefaultBtn = true;
            }
        }
        /// <summary>
        /// Attaches the window. Call it before FormDefault, SetModifySettings or any submit,
        /// because those read the window's controls.
        /// </summary>
        internal void SetAlgoQuickOderEntry(AlgoIceBergOrderEntry control)
        {
            IsAlgoQuickOderEntry = control;
        }

        /// <summary>
        /// Handles an account change in the client search box. The box is set to that id for the
        /// current exchange, and the dealer list is rebuilt for it.
        /// </summary>
        internal void AccountChanged()
        {
            string acc = IsAlgoQuickOderEntry.clientSearchBox.__getSelectedViewId();
            IsAlgoQuickOderEntry.clientSearchBox.SetClientId(acc, Exchange);
            cbm_Account_SelectionChanged(Exchange, acc);
        }





        #region place and modify Order
        /// <summary>
        /// Builds a PlaceOrderParams from the form, wraps it in an AlgoQuicks request and sends it
        /// as an iceberg order. It returns false when scrip validation, the margin check, the
        /// confirmation or the slicing confirmation stops it, which leaves the form open for
        /// another try. A FormatException or OverflowException is logged; the method then still
        /// runs LoadfromProfile and returns true, as after a send.
        /// </summary>
        private bool AqPlaceOrder()
        {
            // Stays null when there is no current scrip. ValidateScrip below rejects a missing
            // scrip before the request is sent.
            SyreVex.ScripData scripInfo = null;
            // Holds the price text used in the confirmation and the order message. Market
            // protection below may replace it.
            string Price1 = IsAlgoQuickOderEntry.priceEditBox.Text;
            AlgoQuicks algoquicks = new AlgoQuicks();
            PlaceOrderParams orderParam = new PlaceOrderParams();

            if (CurrentScrip != null)
                scripInfo = CurrentScrip.ScripInfo;
            try
            {
                // The quantity is read from the box, not from the Qty property.
                orderParam.QtyToFill = IsAlgoQuickOderEntry.quantityEditBox.GetQtyValue();
                orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price1, scripInfo);
                orderParam.Product = ExchProd_Data.ConvertProduct(SelectedProduct, MilaBex.NorenConstants.UFTDataForm.Oms_Login);
                orderParam.ExchSeg = Exchange;
                orderParam.TradingSymbol = Symbol;
                orderParam.PriceType = SelectedOrderType;
                orderParam.OrdDuration = SelectedOrderDur;
                orderParam.OrdRemarks = IsAlgoQuickOderEntry.remarksEditBox.Text;
                orderParam.UserId = NorenStores.userData.LoggedInUser;
                orderParam.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;

                if (Exchange == UFTConstants.ExchangeSegment.NSE)
                    orderParam.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                else
                    orderParam.TransType = selectedTransType == UFTConstants.Buy_AMO ? UFT_Convertor.OES_BUY : UFT_Convertor.OES_SELL;


                // Client orders take the account from the search box. The participant follows
                // selectedPcode: auto CO is sent as itself, auto BO as SrCode_Normal, and any
                // other choice as the account's dealer for the exchange, with ParticId reset when
                // no dealer is found. Firm orders use the dealer code as the account when one is
                // set.
                if (IsCli)
                {
                    orderParam.AcctId = IsAlgoQuickOderEntry.clientSearchBox.__getSelectedViewId();
                    orderParam.CustFirm = PCodeCustFirmType.Client;
                    if (selectedPcode == UFTConstants.SrCode_Auto_CO)
                    {
                        orderParam.ParticId = UFTConstants.SrCode_Auto_CO;
                    }
                    else if (selectedPcode == UFTConstants.SrCode_Auto_BO)
                    {
                        orderParam.ParticId = UFTConstants.SrCode_Normal;
                    }
                    else
                    {
                        orderParam.ParticId = NorenStores.entityStore.GetDealer(Exchange, orderParam.AcctId);
                        if (string.IsNullOrEmpty(orderParam.ParticId))
                        {
                            orderParam.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        orderParam.AcctId = Exch_Pcode;
                    }
                    orderParam.CustFirm = PCodeCustFirmType.Firm;
                }

                // SL_MKT sends a trigger alongside the entered price. SL_LMT sends the trigger
                // with a price of zero. Other types send no trigger.
                if (SelectedOrderType == UFTConstants.OrderType.SL_MKT)
                {
                    orderParam.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(IsAlgoQuickOderEntry.triggerPriceEditBox.Text, scripInfo);
                }
                else if (SelectedOrderType == UFTConstants.OrderType.SL_LMT)
                {
                    orderParam.PriceToFill = 0;
                    orderParam.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(IsAlgoQuickOderEntry.triggerPriceEditBox.Text, scripInfo);
                }


                // Market protection applies only above zero and only to SL_LMT and MKT. The
                // adjusted price it returns replaces Price1, so the confirmation shows that price.
                double v = UFT_Convertor.GetDoubleValue(mktProtPerc);
                if (v > 0)
                {
                    if (SelectedOrderType == UFTConstants.OrderType.SL_LMT || SelectedOrderType == UFTConstants.OrderType.MKT)
                    {
                        Price1 = DataValidator.ApplyMarketProtection(ref orderParam, CurrentScrip, v).ToString();
                    }
                }




                // An auction scrip overrides the chosen price type with the auction market type
                // and attaches the scrip's auction number.
                if (showAucNum)
                {
                    orderParam.PriceType = UFTConstants.AUCModeMarket;
                    orderParam.AuNum = CurrentScrip.AuctionNum;
                }



                //Validate data
                if (!DataValidator.ValidateScrip(CurrentScrip, null))
                {
                    return false;
                }

                // The margin check runs only after the check-margin button was used on the shared
                // order entry model, and it reads that model's last status values.
                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked)
                {
                    if (!DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
                    {
                        return false;
                    }
                }
                if (!DataValidator.ConfirmOrder(orderParam, Symbol, IsAlgoQuickOderEntry.quantityEditBox.Text, Price1))
                {
                    return false;
                }

                // The price type is adjusted for the scrip only after confirmation, so the user
                // confirms the type chosen in the form.
                DataValidator.AdjustPriceType(ref orderParam, CurrentScrip);
                algoquicks._PlaceOrder = orderParam;
                algoquicks.IbLegsTrailingPrice = TralingPrice;
                algoquicks.Token = scripInfo.Token;
                algoquicks.SrcUserId = NorenStores.userData.LoggedInUser;
                algoquicks.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // The timestamp is set after all other request fields are filled.
                DataValidator.SetTimeStamp(algoquicks);

                (bool IsOrdSlice, bool isQtyRandomize, long noOfOrders) = OrdSlicer.CheckSlicing(ref algoquicks, CurrentScrip);
                // Without slicing the request is sent directly. With slicing the user confirms the
                // slice plan first, and declining returns false without sending anything.
                if (!IsOrdSlice)
                {
                    // The reply arrives in AqOrdersActionResponse. The order message is shown
                    // straight after the send, before any acknowledgement.
                    ReqBroker.PlaceAlgoIceBergOrder(algoquicks, AqOrdersActionResponse, string.Empty, scripInfo.InstrumentName);

                    UFT_Helper.ShowOrderMessage(orderParam.TransType, scripInfo.TradingSymbol, IsAlgoQuickOderEntry.quantityEditBox.Text, Price1, false);
                }
                else
                {
                    bool isOrdReplicateSuccess = OrdSlicer.ConfirmAlgoSlicing(ref algoquicks, CurrentScrip, isQtyRandomize, noOfOrders);
                    if (isOrdReplicateSuccess)
                    {
                        ReqBroker.PlaceAlgoIceBergOrder(algoquicks, AqOrdersActionResponse, string.Empty, scripInfo.InstrumentName);

                        UFT_Helper.ShowOrderMessage(orderParam.TransType, scripInfo.TradingSymbol, IsAlgoQuickOderEntry.quantityEditBox.Text, Price1, false);
                    }
                    else
                        return false;
                }

                // For non-pro orders the account is remembered per exchange and transaction type.
                // FormDefault reads it back with GetDefCliIdPref(Exchange, transType()).
                if (!IsPro)
                    NorenStores.entityStore.StoreDefCliId(orderParam.ExchSeg, transType(), orderParam.AcctId);
            }
            catch (FormatException ex)
            {
                UFT_Helper.LogException(ex);
            }
            catch (OverflowException ex)
            {
                UFT_Helper.LogException(ex);
            }
            // Reached after a send and also after a logged format or overflow error.
            LoadfromProfile();
            return true;
        }



        /// <summary>
        /// Handles only New and New_Sell; the modify modes are ignored. ResetOrder sets the color
        /// again.
        /// </summary>
        public void ResetOrderEntry(UFTConstants.QuickOrderMode Mode)
        {
            switch (Mode)
            {
                case UFTConstants.QuickOrderMode.New:
                    OE_Color = UFTConstants.BuyColor;
                    ResetOrder(UFTConstants.QuickOrderMode.New);
                    break;
                case UFTConstants.QuickOrderMode.New_Sell:
                    OE_Color = UFTConstants.SellColor;
                    ResetOrder(UFTConstants.QuickOrderMode.New_Sell);
                    break;
            }
        }
        /// <summary>
        /// Fills a new order from a market watch scrip. The exchange is cleared and set so its
        /// lists reload, and the scrip is applied. The order type becomes Spread for a spread
        /// scrip, or else the first listed type. Price comes from ask or bid, with 0.00 if empty,
        /// then ResetOrder switches to New or New_Sell, and MKT or SL_LMT zero the price. Last, the
        /// stored default client is selected. Always returns true.
        /// </summary>
        public bool FormDefault(MarketWatchItem scrip, bool isBuy)
        {
            Exchange = string.Empty;
            Exchange = scrip.Exchange;
            Symbol = scrip.Trading_Symbol;
            AskPrice = UFT_Helper.GetPriceAsDouble(scrip.AskPrice1, scrip.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(scrip.BidPrice1, scrip.ScripInfo.PreciPoints).ToString();
            // The auction number is kept for display. Only bIsAuScrip equal to true turns
            // showAucNum on.
            auctionNumber = scrip.AuctionNum.ToString();
            showAucNum = false;
            if (scrip.bIsAuScrip == true)
            {
                showAucNum = true;
            }

            QuickScripUpdate(scrip, false);

            if (scrip.ScripInfo.OptionType == UFTConstants.Spread)
            {
                SelectedOrderType = UFTConstants.Spread;
                expLeg1 = ScripsStore.GetExpiryDate(scrip.Exchange, scrip.ScripInfo.SpreadTradingSymbolLeg1);
                expLeg2 = ScripsStore.GetExpiryDate(scrip.Exchange, scrip.ScripInfo.SpreadTradingSymbolLeg2);
            }
            else if (OrderTypes.Count > 0)
            {
                SelectedOrderType = OrderTypes[0];
            }


            Price = isBuy ? AskPrice : BidPrice;
            if (string.IsNullOrEmpty(Price))
                Price = "0.00";

            if (isBuy == true)
                ResetOrder(UFTConstants.QuickOrderMode.New);
            else
                ResetOrder(UFTConstants.QuickOrderMode.New_Sell);

            if (SelectedOrderType == UFTConstants.OrderType.MKT || SelectedOrderType == UFTConstants.OrderType.SL_LMT)
                Price = "0.00";

            // Reads the account that StoreDefCliId saved after an earlier placement for this
            // exchange and transaction type.
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, transType());

            IsAlgoQuickOderEntry.clientSearchBox.SetAccount(AccountId, true, Exchange);
            cbm_Account_SelectionChanged(Exchange, AccountId);
            IsAlgoQuickOderEntry.quantityEditBox.Focus();
            return true;

        }
        /// <summary>
        /// Settles the window after a placement. When IsCloseOnOrderPlace is true, the flag is
        /// restored, the price cleared and the window closed; with two-factor login the account is
        /// cleared too. Otherwise the window stays open. With two-factor login a known selected
        /// client is applied again, or else the search box resets. A callback given to
        /// RunOnStaThreadWhenReady with 150 then restores the flag, moves focus and clears the
        /// price.
        /// </summary>
        public void LoadfromProfile()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                IsAlgoQuickOderEntry.priceEditBox.Text = string.Empty;
                IsAlgoQuickOderEntry.owner.Close();
                if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
                {
                    AccountId = string.Empty;
                    IsAlgoQuickOderEntry.clientSearchBox.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;
                string AcId = NorenStores.entityStore.GetSelectedClientId();
                if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
                {
                    if (string.IsNullOrEmpty(AcId) || !NorenStores.entityStore.ClientIdExist(AcId))
                    {
                        IsAlgoQuickOderEntry.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        IsAlgoQuickOderEntry.clientSearchBox.SetAccount(AcId, true, Exchange);
                        cbm_Account_SelectionChanged(Exchange, AcId);
                    }
                    IsAlgoQuickOderEntry.clientSearchBox.AltFocus();
                }

                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, () =>
                {
                    bShowDefaultBtn = true;
                    // Focus goes to the quantity box, or to the price box while the
                    // OE_AutoFocus_OnQty setting is true, which is also the default passed here.
                    UTF_EditBox focusMarkTB = IsAlgoQuickOderEntry.quantityEditBox;
                    if (NorenStores.settingsStore.GetValue(UFTConstants.OE_AutoFocus_OnQty, true))
                        focusMarkTB = IsAlgoQuickOderEntry.priceEditBox;
                    System.Windows.Input.FocusManager.SetFocusedElement(IsAlgoQuickOderEntry.owner, focusMarkTB);
                    System.Windows.Input.Keyboard.Focus(focusMarkTB);
                    IsAlgoQuickOderEntry.priceEditBox.Text = string.Empty;
                });
            }
        }

        /// <summary>
        /// Clears order-specific values so the window can take the next order. Product and duration
        /// return to their first entries, and AccountId follows the store's selected client. With
        /// clearCustDest true, the window's tab selection is reset through SetSelectedTabpage. With
        /// false, the form returns to a client order with no participant code. Any exception inside
        /// is swallowed.
        /// </summary>
        public void ResetOrderEntryForm(bool clearCustDest)
        {
            DiscQty = "0.00";
            mktProtPerc = "0.00";
            TriggerPrice = string.Empty;
            TralingPrice = 0;
            CurrentObItem = null;
            expLeg1 = string.Empty;
            expLeg2 = string.Empty;
            SliceQty = 0;


            try
            {


                if (ProdList.Count > 0)
                    SelectedProduct = ProdList[0];

                if (OrderDur.Count > 0)
                    SelectedOrderDur = OrderDur[0];

                if (NorenStores.entityStore != null)
                {
                    string AcId = NorenStores.entityStore.GetSelectedClientId();

                    // With two-factor login active and an account that is no known client, it is
                    // cleared and the combo loads without a preselected account.
                    if (NorenStores.Noren_ApiMain.bIs2FAEnabled && !NorenStores.entityStore.ClientIdExist(AcId))
                    {
                        AccountId = string.Empty;
                        IsAlgoQuickOderEntry.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        AccountId = AcId;
                    }


                }



                IsAlgoQuickOderEntry.remarksEditBox.Text = string.Empty;
                AqId = string.Empty;
                Allow_CO_BO_Modify = true;
                Allow_Profit_Modify = true;
                Allow_StopLoss_Modify = true;
                bShowDefaultBtn = true;
                showAucNum = false;
                auctionNumber = null;

                if (clearCustDest)
                {
                    UFT_Helper.SetSelectedTabpage(IsAlgoQuickOderEntry.tgb_PCodeMarker, IsAlgoQuickOderEntry.tgb_AccMarker, IsAlgoQuickOderEntry.iconSpreadTab);
                }
                else
                {
                    IsCli = true;
                    IsPro = false;
                    selectedPcode = string.Empty;
                }

            }
            catch
            { }
        }

        /// <summary>
        /// For a call spread only the stop-loss stays editable; for any other value only the profit
        /// does. The CO/BO choice is locked in both cases.
        /// </summary>
        public void OptionSpreadTabModified(string opt)
        {
            if (opt == UFTConstants.OptSpreadCall)
            {
                Allow_Profit_Modify = false;
                Allow_StopLoss_Modify = true;
            }
            else
            {
                Allow_Profit_Modify = true;
                Allow_StopLoss_Modify = false;
            }
            Allow_CO_BO_Modify = false;
        }
        /// <summary>
        /// When checked, the scrip search is narrowed with the Spread key. When unchecked, both leg
        /// expiries and the search key are cleared.
        /// </summary>
        public void BO_CO_Checked(bool flag)
        {
            if (flag)
            {
                IsAlgoQuickOderEntry.scripSearchBox.SetSearchKey(UFTConstants.Spread);
            }
            else
            {
                expLeg1 = string.Empty;
                expLeg2 = string.Empty;
                IsAlgoQuickOderEntry.scripSearchBox.SetSearchKey(string.Empty);
            }
        }
        /// <summary>
        /// Loads an existing algo order for modification, and the order of steps matters.
        /// IsModifyMode comes first so the Exchange and IsBuy setters keep modify behaviour. The
        /// exchange is cleared and set to force a reload, and only then do the order's values
        /// overwrite the defaults that reload picked. ResetOrder replaces ProdList, so product and
        /// duration are set after it. Always returns true.
        /// </summary>
        public bool SetModifySettings(AlgoOrderBookItem orderBookItem, bool isBuy)
        {
            IsModifyMode = true;
            IsCli = true;
            CurrentScrip = null;
            CurrentObItem = orderBookItem;
            // The order's market watch item becomes the current scrip. Clearing CurrentScrip just
            // before makes the change raise even for the same item.
            QuickScripUpdate(orderBookItem.mwItem, false);

            Exchange = string.Empty;
            AqId = orderBookItem.OrderNum;
            Exchange = orderBookItem.Exchange;
            Symbol = orderBookItem.TradingSymbol;
            mktProtPerc = orderBookItem.MktProtPerc.ToString();
            SelectedOrderType = orderBookItem.PriceType;
            selectedTransType = orderBookItem.TransactionType;
            // The order's leg count goes into TralingPrice. SliceQty is recomputed again when Qty
            // is set below.
            TralingPrice = orderBookItem.NoOfLegs;

            // An NSE order in auction market mode loses both stop-loss types from the list. They
            // come back only when the list is rebuilt on the next exchange change.
            if (Exchange == UFTConstants.ExchangeSegment.NSE && SelectedOrderType == UFTConstants.AUCModeMarket)
            {
                OrderTypes.Remove(UFTConstants.OrderType.SL_MKT);
                OrderTypes.Remove(UFTConstants.OrderType.SL_LMT);
            }

            // Spread stays offered only when the order already is a spread, and spread orders then
            // show their leg expiries when the market watch item is present.
            if (SelectedOrderType != UFTConstants.Spread)
                OrderTypes.Remove(UFTConstants.Spread);
            else if (orderBookItem.mwItem != null)
            {
                expLeg1 = ScripsStore.GetExpiryDate(orderBookItem.mwItem.Exchange, orderBookItem.mwItem.ScripInfo.SpreadTradingSymbolLeg1);
                expLeg2 = ScripsStore.GetExpiryDate(orderBookItem.mwItem.Exchange, orderBookItem.mwItem.ScripInfo.SpreadTradingSymbolLeg2);
            }

            // Qty is set before DiscQty so that the order's disclosed quantity overwrites the
            // default computed by the Qty setter.
            Qty = orderBookItem.Quantity.ToString();
            Price = orderBookItem.Price.ToString();
            // In modify mode both ask and bid show the order price.
            AskPrice = Price;
            BidPrice = Price;
            AccountId = orderBookItem.Account;

            TriggerPrice = orderBookItem.TriggerPrice.ToString();
            DiscQty = orderBookItem.DiscQty.ToString();
            ResetOrder(isBuy ? UFTConstants.QuickOrderMode.Modify_Buy : UFTConstants.QuickOrderMode.Modify_Sell);

            // Client orders check the client marker and reselect the account with the order's
            // participant code. Firm orders check the other marker and use the account as the
            // dealer code.
            if (orderBookItem.CustFirm == PCodeCustFirmType.Client)//Client
            {
                IsAlgoQuickOderEntry.tgb_PCodeMarker.IsChecked = true;//Client
                IsAlgoQuickOderEntry.clientSearchBox.SetAccount(orderBookItem.Account, false, Exchange);
                cbm_Account_SelectionChanged(Exchange, orderBookItem.Account, orderBookItem.PCode);
            }
            else
            {
                IsAlgoQuickOderEntry.tgb_AccMarker.IsChecked = true;//Other
                Exch_Pcode = orderBookItem.Account;
            }

            SelectedProduct = orderBookItem.Product;
            SelectedOrderDur = orderBookItem.OrdDuration;
            IsAlgoQuickOderEntry.remarksEditBox.Text = orderBookItem.OrdRemarks;
            IsAlgoQuickOderEntry.quantityEditBox.Focus();
            return true;
        }

        #endregion

        /// <summary>
        /// Null until SelectSegment runs.
        /// </summary>
        private List<string> _scripsearchSegmentList;

        /// <summary>
        /// The exchange segments the scrip search offers: all enabled ones until a segment is
        /// chosen (SelectSegment).
        /// </summary>
        public List<string> scripsearchSegmentList => _scripsearchSegmentList ?? EnabledExch;

        /// <summary>
        /// The segment chosen in the form: derivative keeps the F&amp;O segments, equity the others;
        /// the scrip search is narrowed to them.
        /// </summary>
        public void SelectSegment(string instrumentType)
        {
            // A derivative choice keeps the segments whose name ends in FO, and equity keeps the
            // rest; for example, "NFO" would go to derivative and "NSE" to equity. Null entries
            // are dropped in both cases.
            bool derivative = instrumentType == CALVERIXConstants.ABHInstrumentType.Derivative;
            _scripsearchSegmentList = EnabledExch.Where(seg => seg != null && seg.EndsWith("FO") == derivative).ToList();
            // The filter reaches the search box only when a window is attached, but the list is
            // stored either way.
            IsAlgoQuickOderEntry?.scripSearchBox.SetExchangeFilter(_scripsearchSegmentList);
        }

        private bool _IsTriggerPriceElementEnabled;

        /// <summary>
        /// The target price element of the form, on only for the Target price type.
        /// </summary>
        public bool IsTriggerPriceElementEnabled
        {
            get => _IsTriggerPriceElementEnabled;
            set
            {
                if (_IsTriggerPriceElementEnabled == value)
                    return;
                _IsTriggerPriceElementEnabled = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Hook the window calls to switch the trigger price element on or off.
        /// </summary>
        public void TriggerPriceElementTxtBox(bool enabled)
        {
            IsTriggerPriceElementEnabled = enabled;
        }

        /// <summary>
        /// The form is complete: a scrip, an account for a client order and a quantity above zero;
        /// the first gap is reported in the order window.
        /// </summary>
        private bool IsValidForm()
        {
            // Without a window nothing can be checked, so the submit stops.
            if (IsAlgoQuickOderEntry == null)
                return false;
            if (!IsAlgoQuickOderEntry.scripSearchBox.Validate(IsAlgoQuickOderEntry.owner, "Select a scrip.") || CurrentScrip == null)
                return false;
            // Pro orders skip the client selection check.
            if (!IsPro && !IsAlgoQuickOderEntry.clientSearchBox.ValidateSelection(IsAlgoQuickOderEntry.owner))
                return false;
            // The quantity is read from the box itself, not from Qty.
            if (IsAlgoQuickOderEntry.quantityEditBox.GetQtyValue() <= 0)
            {
                IsAlgoQuickOderEntry.quantityEditBox.Focus();
                UFT_Helper.ShowMessageBox(IsAlgoQuickOderEntry.owner, "Quantity", "Enter a quantity.", NorenConstants.IconType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the amount-to-quantity calculator for the current scrip, wired to the quantity and
        /// price boxes, with the side taken from transType(). It stops with a warning when the
        /// search box fails validation or there is no current scrip, and in the second case it also
        /// clears the watched scrip.
        /// </summary>
        void TabRMS()
        {
            if (!IsAlgoQuickOderEntry.scripSearchBox.Validate(IsAlgoQuickOderEntry.owner, "Valuation not applicable for selected exchange"))
                return;

            if (CurrentScrip == null)
            {
                IsAlgoQuickOderEntry.scripSearchBox.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(IsAlgoQuickOderEntry.owner, "Error", "Valuation not applicable for selected exchange", NorenConstants.IconType.Warning);
                return;
            }
            bool isBuy = UFT_Convertor.IsBuyTransaction(transType(), true);
            UFT_Invoker.InvokeWindow_AmtToQtyCalc(IsAlgoQuickOderEntry.quantityEditBox, IsAlgoQuickOderEntry.priceEditBox, isBuy, CurrentScrip);
        }

        #region "Algoquicks toolbar actions"
        /// <summary>
        /// Acknowledgement callback for placement; its work runs on the UI thread through the
        /// dispatcher. For a failed request, the error code is checked in the original request
        /// bytes. Otherwise the ack's ReqStatus picks which info line goes to the iceberg log, and
        /// the rejection reason is appended when ReqStatus is false.
        /// </summary>
        public void AqOrdersActionResponse(IExtensible data, bool reqFailed, byte[] respDataErr, byte[] orgReqData)
        {
            OmsProtos.AlgoQuicksAck aq = data as OmsProtos.AlgoQuicksAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (reqFailed == true)
                {
                    MilaBex.NorenUtils.CheckForErrCode(orgReqData, NorenStores.AlgoIcebergLog);
                }
                else
                {
                    if (aq.ReqStatus)
                    {
                        UFT_Helper.ShowLogMessage("AlgoIceberg Order cancelled successfully with ID - " + aq.AqId.ToString(), NorenStores.AlgoIcebergLog, NorenConstants.LogMsgType.Info);
                    }
                    else
                        UFT_Helper.ShowLogMessage("AlgoIceberg Order placed successfully with ID - " + aq.AqId.ToString() + ", with an error " + aq.RejReason, NorenStores.AlgoIcebergLog, NorenConstants.LogMsgType.Info);
                }
            });
        }

        /// <summary>
        /// Handles a modify acknowledgement the same way, with modify wording in the log lines.
        /// </summary>
        public void AqEditActionResponse(IExtensible data, bool reqFailed, byte[] respDataErr, byte[] orgReqData)
        {
            OmsProtos.AlgoQuicksAck aq = data as OmsProtos.AlgoQuicksAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (reqFailed == true)
                {
                    MilaBex.NorenUtils.CheckForErrCode(orgReqData, NorenStores.AlgoIcebergLog);
                }
                else
                {
                    if (aq.ReqStatus)
                    {
                        UFT_Helper.ShowLogMessage("AlgoIceberg Order modified successfully with ID - " + aq.AqId.ToString(), NorenStores.AlgoIcebergLog, NorenConstants.LogMsgType.Info);
                    }
                    else
                        UFT_Helper.ShowLogMessage("AlgoIceberg Order modification unsuccessfully with ID - " + aq.AqId.ToString() + ", with an error " + aq.RejReason, NorenStores.AlgoIcebergLog, NorenConstants.LogMsgType.Info);
                }
            });
        }
        /// <summary>
        /// Builds the modify request the same way AqPlaceOrder builds a new one and adds the
        /// existing algo id. It runs only the confirmation, not the scrip or margin checks, and
        /// does no slicing. The window closes after a send and after a logged format or overflow
        /// error. Only a declined confirmation returns early and leaves it open.
        /// </summary>
        void AqModifyOrder()
        {
            SyreVex.ScripData scripInfo = null;
            string Price1 = IsAlgoQuickOderEntry.priceEditBox.Text;
            AlgoQuicks algoquicks = new AlgoQuicks();
            PlaceOrderParams orderParam = new PlaceOrderParams();

            if (CurrentScrip != null)
                scripInfo = CurrentScrip.ScripInfo;

            try
            {
                orderParam.QtyToFill = IsAlgoQuickOderEntry.quantityEditBox.GetQtyValue();
                orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price1, scripInfo);
                orderParam.Product = ExchProd_Data.ConvertProduct(SelectedProduct, MilaBex.NorenConstants.UFTDataForm.Oms_Login);
                orderParam.ExchSeg = Exchange;
                orderParam.TradingSymbol = Symbol;
                orderParam.PriceType = SelectedOrderType;
                orderParam.OrdDuration = SelectedOrderDur;
                orderParam.OrdRemarks = IsAlgoQuickOderEntry.remarksEditBox.Text;
                orderParam.UserId = NorenStores.userData.LoggedInUser;
                orderParam.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;
                if (Exchange == UFTConstants.ExchangeSegment.NSE)
                    orderParam.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                else
                    orderParam.TransType = selectedTransType == UFTConstants.Buy_AMO ? UFT_Convertor.OES_BUY : UFT_Convertor.OES_SELL;

                if (IsCli)
                {
                    orderParam.AcctId = IsAlgoQuickOderEntry.clientSearchBox.__getSelectedViewId();
                    orderParam.CustFirm = PCodeCustFirmType.Client;
                    if (selectedPcode == UFTConstants.SrCode_Auto_CO)
                    {
                        orderParam.ParticId = UFTConstants.SrCode_Auto_CO;
                    }
                    else if (selectedPcode == UFTConstants.SrCode_Auto_BO)
                    {
                        orderParam.ParticId = UFTConstants.SrCode_Normal;
                    }
                    else
                    {
                        orderParam.ParticId = NorenStores.entityStore.GetDealer(Exchange, orderParam.AcctId);
                        if (string.IsNullOrEmpty(orderParam.ParticId))
                        {
                            orderParam.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        orderParam.AcctId = Exch_Pcode;
                    }
                    orderParam.CustFirm = PCodeCustFirmType.Firm;
                }





                if (SelectedOrderType == UFTConstants.OrderType.SL_MKT)
                {
                    orderParam.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(IsAlgoQuickOderEntry.triggerPriceEditBox.Text, scripInfo);
                }
                else if (SelectedOrderType == UFTConstants.OrderType.SL_LMT)
                {
                    orderParam.PriceToFill = 0;
                    orderParam.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(IsAlgoQuickOderEntry.triggerPriceEditBox.Text, scripInfo);
                }

                double v = UFT_Convertor.GetDoubleValue(mktProtPerc);
                if (v > 0)
                {
                    if (SelectedOrderType == UFTConstants.OrderType.SL_LMT || SelectedOrderType == UFTConstants.OrderType.MKT)
                    {
                        Price1 = DataValidator.ApplyMarketProtection(ref orderParam, CurrentScrip, v).ToString();
                    }
                }

                if (showAucNum)
                {
                    orderParam.PriceType = UFTConstants.AUCModeMarket;
                    orderParam.AuNum = CurrentScrip.AuctionNum;
                }




                //Validate data
                if (!DataValidator.ConfirmOrder(orderParam, Symbol, IsAlgoQuickOderEntry.quantityEditBox.Text, Price1))
                {
                    return;
                }

                DataValidator.AdjustPriceType(ref orderParam, CurrentScrip);


                algoquicks._PlaceOrder = orderParam;
                // TralingPrice is sent as it stands, which is the order's leg count unless the
                // user changed it.
                algoquicks.IbLegsTrailingPrice = TralingPrice;
                algoquicks.Token = scripInfo.Token;
                algoquicks.SrcUserId = NorenStores.userData.LoggedInUser;
                algoquicks.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // The algo id is parsed from the order book row, so CurrentObItem must be set.
                algoquicks.AqId = UFT_Convertor.GetULongValue(CurrentObItem.OrderNum);
                DataValidator.SetTimeStamp(algoquicks);

                // The reply arrives in AqEditActionResponse.
                ReqBroker.ModifyAlgoOrder(algoquicks, AqEditActionResponse, NorenStores.AqModifyIceberg);

                // The message uses the order's original transaction type and the text still in the
                // price box, not the protected price.
                UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, scripInfo.TradingSymbol, IsAlgoQuickOderEntry.quantityEditBox.Text, IsAlgoQuickOderEntry.priceEditBox.Text);
            }
            catch (FormatException ex)
            {
                UFT_Helper.LogException(ex);
            }
            catch (OverflowException ex)
            {
                UFT_Helper.LogException(ex);
            }

            IsAlgoQuickOderEntry.owner.Close();
        }
        #endregion


        #endregion

        #endregion


        /// <summary>
        /// Target of _OrderEntryAction.
        /// </summary>
        private void _OrderEntryAction1()
        {
            UpdateQuickOrder();
        }

        /// <summary>
        /// Body of the cmdDefaultBtn command.
        /// </summary>
        private void cmdDefaultBtn_()
        {
            UpdateDefaultValuesIfClicked();
        }

        /// <summary>
        /// Body of the cmdAmtToQtyCalc command.
        /// </summary>
        private void cmdAmtToQtyCalc_()
        {
            TabRMS();
        }
    }
}
