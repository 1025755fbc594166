/*
 * Drives one order-entry window for time-sliced algorithmic orders in three modes (TWAP, TWAPPB,
 * LS), exposing form fields as change-notifying properties. The view must first call SetWindow,
 * since most methods read and write its controls directly. For a new order, ResetOrderEntry clears
 * the form, then LoadScrip sets Exchange, which refreshes the product, transaction-type and dealer
 * lists, and calls UpdateViewMode. The default button then runs SendOrderRequest, which validates
 * and sends through PlaceNewOrder or Modify_Order_Click. LoadModifyOrder fills the form from an
 * order-book item instead, and acknowledgements come back through OnAlgoOrderResponse on the UI
 * dispatcher.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using MilaBex;
using static MilaBex.NorenConstants;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{


    /// <summary>
    /// Front end View class for the TWAP/TWAPPB/LS window, Combined OE Design
    /// </summary>
    public sealed class AlgoTwapViewModel : BaseWinViewModel
    {
        private OrderEntryWindowViewModel _oemdl = NorenStores.orderEntryWindowViewModel;

        // ------- OE Window Design Variables ----------
        private UFTConstants.I1i1lii1IlIi _currentWinMode;
        private RelayCommand _amountToQuantity;
        private RelayCommand cmd_T_BTNshowHide_DpClick;
        private string _aqId;
        private string _accountId;
        private bool _allowModify = true;
        private long _oldQty;
        private bool _orderMarginEnabled = true;

        // ----------- common design variables --------------------

        private SyvaDex.UFT_Stores.MarketWatchItem mCurrentMarketWatch;

        /// <summary>
        /// The order-book item being modified. Modify_Order_Click reads its OrderNum and Account,
        /// so LoadModifyOrder must set it before a modify request is sent; ResetOrderEntry clears
        /// it back to null.
        /// </summary>
        private AlgoOrderBookItem mCurObItem;

        private ObservableCollection<string> srcExchAndPcode;

        private string _exchPcode = string.Empty;

        private RelayCommand cmdMinimize;

        private RelayCommand cmdClose;

        /// <summary>
        /// Starts as the buy colour so the window matches the Buy mode that the constructor
        /// applies.
        /// </summary>
        private Brush _oeColor = UFTConstants.BuyColor;

        private string _placeBtnText = UFTConstants.i1i1lii1Ilil;

        private List<string> mlistProdTypes;

        private string _selectedProd;

        /// <summary>
        /// These three flags back the Allow_* properties; ResetOrderEntry sets all of them back to
        /// true on every reset.
        /// </summary>
        private bool Is_CO_BO_Modify = true;

        private bool Is_Target_Modify = true;

        private bool Is_slModify = true;

        private string _expLeg1 = string.Empty;

        private string _expLeg2 = string.Empty;

        private List<string> mlistTransTypes;

        /// <summary>
        /// Public backing field for selectedTransType. Writing it directly skips the change
        /// notification and the MppInfoText refresh that the property setter performs.
        /// </summary>
        public string _transType;

        private string _OE_WinTitle = "Order Entry";

        private string _winName;

        private ObservableCollection<string> srcCustAccToshow;

        private string _selectedPcode = string.Empty;

        private string _auctionNumber;

        private bool Is_ShowAucNum;

        /// <summary>
        /// Slice quantity as typed. ValidateOrder converts it to long and rejects it when it
        /// exceeds Qty.
        /// </summary>
        private string _sliceQty;

        private string _exchg;

        public bool _isBuy;

        private bool _isCli = true;

        private bool _IsPro;

        private string _slPrice;

        private string _lowPrice;

        private string _highPrice;

        private string _cutOffPrice;

        private string _qty;

        private string _symbol;

        private string _token;

        private string _askPrice;

        private string _bidPrice;

        private string mAlgoType;

        /// <summary>
        /// Backs IsModifyMode. It decides which product list the Exchange setter builds and whether
        /// IsBuy resets the selected transaction type.
        /// </summary>
        private bool mIsModifyWin;

        /// <summary>
        /// Backs TimeInterval, a number of minutes that the order builders multiply by 60 to get
        /// seconds.
        /// </summary>
        private string mLastTradedPrice;

        /// <summary>
        /// Backs StartTime; the order builders convert it to Unix seconds and cast it to int.
        /// </summary>
        private DateTime originalDate;

        /// <summary>
        /// Backs EndTime; ValidateOrder requires it to be later than now and not earlier than
        /// StartTime.
        /// </summary>
        private DateTime xpiryDate;

        private string _mppInfoText;

        /// <summary>
        /// Remarks of the last placed order. ResetOrderEntry writes them back into the remarks box
        /// when OrdersStore.KeepLastRemarks is set.
        /// </summary>
        private string OrderRemarks;

        // ------- OE Window Design Variables ----------
        private TwapOrderEntry TwapOrderEntryWin;

        /// <summary>
        /// Delegate wrapping Update_TimerAction; the constructor assigns it.
        /// </summary>
        public Action TimerAction;

        /// <summary>
        /// Backs bShowDefaultBtn. SendOrderRequest also uses it as a latch: while it is false,
        /// further clicks on the default button return at once.
        /// </summary>
        private bool m_shCutVisibility = true;

        private RelayCommand cmd_T_BTNDefaultOE;

        public AlgoTwapViewModel()
        {
            // Runs before SetWindow, so TwapOrderEntryWin is still null and every window call
            // inside UpdateViewMode is skipped. Exchange is also still null here, and the product
            // list built by this call is replaced by the empty ProdList assigned below.
            UpdateViewMode(UFTConstants.xf.Buy);

            // AccountId stays null when there is no entity store or it holds no accounts.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }

            TimerAction = new Action(Update_TimerAction);

            ProdList = new List<string>();

            srcCustFirm = new ObservableCollection<string>();

            ExchPcodeList = new ObservableCollection<string>();

            // The default-button and depth commands need no window, so they are created here. The
            // minimize and close commands are created in SetWindow.
            cmdDefaultBtn = new RelayCommand(SendOrderRequest);

            cmdShowHideDepth = new RelayCommand(ShowHideDepth_Click);
        }

        /// <summary>
        /// Mode selected by SetWindowMode. Most methods branch on LS and TWAPPB by name, and
        /// several also test (int)CurrentWinMode == 0, which depends on the enum's underlying
        /// values.
        /// </summary>
        public UFTConstants.I1i1lii1IlIi CurrentWinMode { get => _currentWinMode; set { if (_currentWinMode == value) { return; } _currentWinMode = value; OnPropertyChanged(nameof(CurrentWinMode)); } }

        public RelayCommand cmdAmtToQtyCalc { get => _amountToQuantity; set { if (Equals(_amountToQuantity, value)) { return; } _amountToQuantity = value; OnPropertyChanged(nameof(cmdAmtToQtyCalc)); } }

        public RelayCommand cmdShowHideDepth { get => cmd_T_BTNshowHide_DpClick; set { if (Equals(cmd_T_BTNshowHide_DpClick, value)) { return; } cmd_T_BTNshowHide_DpClick = value; OnPropertyChanged(nameof(cmdShowHideDepth)); } }

        public bool OrderMarginEnabled
        {
            get => _orderMarginEnabled;

            set
            {
                if (_orderMarginEnabled == value)
                {
                    return;
                }

                _orderMarginEnabled = value;

                OnPropertyChanged(nameof(OrderMarginEnabled));
            }
        }

        public string AqId
        {
            get => _aqId;

            set
            {
                if (String.Equals(_aqId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _aqId = value;

                OnPropertyChanged(nameof(AqId));
            }
        }

        /// <summary>
        /// Bound to the default button's visibility and reused by SendOrderRequest, ResetToDefault
        /// and Set_FocusToDefaultControl as the submit latch.
        /// </summary>
        public bool bShowDefaultBtn { get => m_shCutVisibility; set { if (m_shCutVisibility == value) { return; } m_shCutVisibility = value; OnPropertyChanged(nameof(bShowDefaultBtn)); } }



        /// <summary>
        /// The scrip the form works on. ValidateOrder rejects an order while it is null, and
        /// PlaceNewOrder and Modify_Order_Click read its ScripInfo for the token and for price
        /// conversion.
        /// </summary>
        public SyvaDex.UFT_Stores.MarketWatchItem CurrentScrip
        {
            get => mCurrentMarketWatch;

            set
            {
                if (Equals(mCurrentMarketWatch, value))
                {
                    return;
                }

                mCurrentMarketWatch = value;

                OnPropertyChanged(nameof(CurrentScrip));
            }
        }


        public AlgoOrderBookItem CurrentObItem { get => mCurObItem; set { if (Equals(mCurObItem, value)) { return; } mCurObItem = value; OnPropertyChanged(nameof(CurrentObItem)); } }


        public ObservableCollection<string> ExchPcodeList { get => srcExchAndPcode; set { if (Equals(srcExchAndPcode, value)) { return; } srcExchAndPcode = value; OnPropertyChanged(nameof(ExchPcodeList)); } }

        public string Exch_Pcode { get => _exchPcode; set { if (String.Equals(_exchPcode, value, StringComparison.Ordinal)) { return; } _exchPcode = value; OnPropertyChanged(nameof(Exch_Pcode)); } }

        public RelayCommand cmdDefaultBtn { get => cmd_T_BTNDefaultOE; set { if (Equals(cmd_T_BTNDefaultOE, value)) { return; } cmd_T_BTNDefaultOE = value; OnPropertyChanged(nameof(cmdDefaultBtn)); } }
        public RelayCommand cmdMinimizeOE { get => cmdMinimize; set { if (Equals(cmdMinimize, value)) { return; } cmdMinimize = value; OnPropertyChanged(nameof(cmdMinimizeOE)); } }

        public RelayCommand cmdCloseOE { get => cmdClose; set { if (Equals(cmdClose, value)) { return; } cmdClose = value; OnPropertyChanged(nameof(cmdCloseOE)); } }

        public Brush OE_Color { get => _oeColor; set { if (Equals(_oeColor, value)) { return; } _oeColor = value; OnPropertyChanged(nameof(OE_Color)); } }

        public string PlaceBtnText { get => _placeBtnText; set { if (String.Equals(_placeBtnText, value, StringComparison.Ordinal)) { return; } _placeBtnText = value; OnPropertyChanged(nameof(PlaceBtnText)); } }

        public List<string> ProdList { get => mlistProdTypes; set { if (Equals(mlistProdTypes, value)) { return; } mlistProdTypes = value; OnPropertyChanged(nameof(ProdList)); } }

        public string SelectedProduct { get => _selectedProd; set { if (String.Equals(_selectedProd, value, StringComparison.Ordinal)) { return; } _selectedProd = value; OnPropertyChanged(nameof(SelectedProduct)); } }

        public bool Allow_CO_BO_Modify { get => Is_CO_BO_Modify; set { if (Is_CO_BO_Modify == value) { return; } Is_CO_BO_Modify = value; OnPropertyChanged(nameof(Allow_CO_BO_Modify)); } }

        public bool Allow_Profit_Modify { get => Is_Target_Modify; set { if (Is_Target_Modify == value) { return; } Is_Target_Modify = value; OnPropertyChanged(nameof(Allow_Profit_Modify)); } }

        public bool Allow_StopLoss_Modify { get => Is_slModify; set { if (Is_slModify == value) { return; } Is_slModify = value; OnPropertyChanged(nameof(Allow_StopLoss_Modify)); } }

        public string expLeg1 { get => _expLeg1; set { if (String.Equals(_expLeg1, value, StringComparison.Ordinal)) { return; } _expLeg1 = value; OnPropertyChanged(nameof(expLeg1)); } }

        public string expLeg2 { get => _expLeg2; set { if (String.Equals(_expLeg2, value, StringComparison.Ordinal)) { return; } _expLeg2 = value; OnPropertyChanged(nameof(expLeg2)); } }

        public List<string> TransTypes
        {
            get => mlistTransTypes;

            set
            {
                if (Equals(mlistTransTypes, value))
                {
                    return;
                }

                mlistTransTypes = value; OnPropertyChanged(nameof(TransTypes));
            }
        }

        /// <summary>
        /// Apart from storing the value, this setter recomputes MppInfoText when the mode is not LS
        /// and both the value and CurrentScrip are present. Option scrips (CE or PE) ask
        /// GetTradeDescription for the option text and all other scrips for the non-option text.
        /// </summary>
        public string selectedTransType
        {
            get => _transType;

            set
            {
                if (String.Equals(_transType, value, StringComparison.Ordinal))
                {
                    return;
                }

                _transType = value;

                OnPropertyChanged(nameof(selectedTransType));

                if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS && value != null && CurrentScrip != null)
                {
                    if (CurrentScrip.ScripInfo.OptionType == UFTConstants.CE || CurrentScrip.ScripInfo.OptionType == UFTConstants.PE)
                    {
                        MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType);
                    }
                    else
                    {
                        MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType);
                    }
                }
            }
        }

        // -------- Order Entry Title ------

        public string OrderEntryTitle
        {
            get => _OE_WinTitle;

            set
            {
                if (String.Equals(_OE_WinTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _OE_WinTitle = value;

                OnPropertyChanged(nameof(OrderEntryTitle));
            }
        }

        public string WinName { get => _winName; set { if (String.Equals(_winName, value, StringComparison.Ordinal)) { return; } _winName = value; OnPropertyChanged(nameof(WinName)); } }

        public ObservableCollection<string> srcCustFirm
        {
            get => srcCustAccToshow;

            set
            {
                if (Equals(srcCustAccToshow, value))
                {
                    return;
                }

                srcCustAccToshow = value; OnPropertyChanged(nameof(srcCustFirm));
            }
        }

        public string selectedPcode
        {
            get => _selectedPcode;

            set
            {
                if (String.Equals(_selectedPcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedPcode = value;

                OnPropertyChanged(nameof(selectedPcode));
            }
        }

        /// <summary>
        /// Read straight from the logged-in user's data on every get. It raises no change
        /// notification of its own.
        /// </summary>
        public List<string> EnabledExch { get => NorenStores.userData.UserExchSegs; }

        public string auctionNumber
        {
            get => _auctionNumber;

            set
            {
                if (String.Equals(_auctionNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _auctionNumber = value;

                OnPropertyChanged(nameof(auctionNumber));
            }
        }

        public bool showAucNum { get => Is_ShowAucNum; set { if (Is_ShowAucNum == value) { return; } Is_ShowAucNum = value; OnPropertyChanged(nameof(showAucNum)); } }

        public string SliceQty { get => _sliceQty; set { if (String.Equals(_sliceQty, value, StringComparison.Ordinal)) { return; } _sliceQty = value; OnPropertyChanged(nameof(SliceQty)); } }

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

        public string AccountId
        {
            get => _accountId;

            set
            {
                if (String.Equals(_accountId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _accountId = value;

                OnPropertyChanged(nameof(AccountId));
            }
        }

        /// <summary>
        /// Setting the exchange refreshes everything that depends on it: the product list, the
        /// transaction types with their first entry selected, the NSE-only choice columns, the
        /// client and firm list, and the dealer list with its first entry. Exceptions are logged
        /// and swallowed, so a failure partway through leaves the later lists as they were.
        /// </summary>
        public string Exchange
        {
            get => _exchg;

            set
            {
                if (String.Equals(_exchg, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Null is ignored without any notification, but an empty string passes through.
                // LoadScrip and LoadModifyOrder rely on that to clear the value first, so the
                // refresh runs even when the same exchange is set again.
                if (value == null)
                {
                    return;
                }

                try
                {
                    _exchg = value;

                    OnPropertyChanged(nameof(Exchange));

                    // In modify mode the product list is built with the third GetProductTypes flag
                    // false; for new orders it is true. This matches what UpdateViewMode requests
                    // for the Modify and Buy/Sell cases.
                    if (IsModifyMode)
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(_exchg, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(_exchg, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    }

                    // GetTransTypes depends on both the side and the exchange, so IsBuy must
                    // already be set before the exchange changes for the right list to appear.
                    TransTypes = NorenStores.userData.GetTransTypes(IsBuy, _exchg);

                    if (ProdList.Count > 0)
                    {
                        SelectedProduct = ProdList[0];
                    }

                    if (TransTypes.Count > 0)
                    {
                        selectedTransType = TransTypes[0];
                    }

                    // Window controls are touched only after SetWindow has run; before that only
                    // the lists above are refreshed.
                    if (TwapOrderEntryWin != null)
                    {
                        TwapOrderEntryWin.clientSearchBox.SetExchange(_exchg);

                        TwapOrderEntryWin.scripSearchBox.ResetWatchScrip();

                        // The choice column is shown on the four price boxes (stop loss, high, low
                        // and the LS price) only when the exchange is NSE; for every other value
                        // it is hidden.
                        TwapOrderEntryWin.valueBox6.IsChoiceColumnVisible = (_exchg == UFTConstants.ExchangeSegment.NSE) ? true : false;

                        TwapOrderEntryWin.valueBox8.IsChoiceColumnVisible = (_exchg == UFTConstants.ExchangeSegment.NSE) ? true : false;

                        TwapOrderEntryWin.valueBox7.IsChoiceColumnVisible = (_exchg == UFTConstants.ExchangeSegment.NSE) ? true : false;

                        TwapOrderEntryWin.valueBox5.IsChoiceColumnVisible = (_exchg == UFTConstants.ExchangeSegment.NSE) ? true : false;
                    }

                    // Passing a null account makes UpdateCustFIrm_PCode take the account currently
                    // selected in the client search box.
                    UpdateCustFIrm_PCode(_exchg, null, null);

                    ExchPcodeList = NorenStores.entityStore.GetDealers(_exchg);

                    if (ExchPcodeList.Count > 0)
                    {
                        Exch_Pcode = ExchPcodeList[0];
                    }

                }
                catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Changing the side reloads TransTypes for the current exchange.
        /// </summary>
        public bool IsBuy
        {
            get => _isBuy;

            set
            {
                if (_isBuy == value)
                {
                    return;
                }

                _isBuy = value;

                OnPropertyChanged(nameof(IsBuy));

                TransTypes = NorenStores.userData.GetTransTypes(_isBuy, _exchg);
                // In modify mode the selection is left alone. This keeps the order's own
                // transaction type, which LoadModifyOrder sets before UpdateViewMode flips IsBuy.
                if (TransTypes.Count > 0 && !IsModifyMode)
                {
                    selectedTransType = TransTypes[0];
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
            get => _IsPro;

            set
            {
                if (_IsPro == value)
                {
                    return;
                }

                _IsPro = value;

                OnPropertyChanged(nameof(IsPro));
            }
        }

        public string SLPrice
        {
            get => _slPrice;

            set
            {
                if (String.Equals(_slPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _slPrice = value;

                OnPropertyChanged(nameof(SLPrice));
            }
        }

        public string LowPrice
        {
            get => _lowPrice;

            set
            {
                if (String.Equals(_lowPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lowPrice = value;

                OnPropertyChanged(nameof(LowPrice));
            }
        }

        public string HighPrice
        {
            get => _highPrice;

            set
            {
                if (String.Equals(_highPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _highPrice = value;

                OnPropertyChanged(nameof(HighPrice));
            }
        }

        public string CutOffPrice
        {
            get => _cutOffPrice;

            set
            {
                if (String.Equals(_cutOffPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _cutOffPrice = value;

                OnPropertyChanged(nameof(CutOffPrice));
            }
        }

        /// <summary>
        /// Total quantity. ValidateOrder compares it as a long against SliceQty; LoadModifyOrder
        /// fills it from the order-book item.
        /// </summary>
        public string Qty
        {
            get => _qty;

            set
            {
                if (String.Equals(_qty, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (IsModifyMode)
                {
                    UFT_Convertor.GetLongValue(_qty);
                }

                _qty = value;

                OnPropertyChanged(nameof(Qty));

                UFT_Convertor.GetLongValue(Qty);
            }
        }

        public string Symbol
        {
            get => _symbol;

            set
            {
                if (String.Equals(_symbol, value, StringComparison.Ordinal))
                {
                    return;
                }

                _symbol = value;

                OnPropertyChanged(nameof(Symbol));
            }
        }

        public string Token
        {
            get => _token;

            set
            {
                if (String.Equals(_token, value, StringComparison.Ordinal))
                {
                    return;
                }

                _token = value;

                OnPropertyChanged(nameof(Token));
            }
        }

        public string AskPrice
        {
            get => _askPrice;

            set
            {
                if (String.Equals(_askPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _askPrice = value;

                OnPropertyChanged(nameof(AskPrice));
            }
        }

        public string BidPrice
        {
            get => _bidPrice;

            set
            {
                if (String.Equals(_bidPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bidPrice = value;

                OnPropertyChanged(nameof(BidPrice));
            }
        }

        /// <summary>
        /// Mode string that ResetOrderEntry stores and passes to SetWindowMode. It also goes to
        /// ReqBroker with each place or modify request.
        /// </summary>
        public string AlgoType { get => mAlgoType; set { if (String.Equals(mAlgoType, value, StringComparison.Ordinal)) { return; } mAlgoType = value; OnPropertyChanged(nameof(AlgoType)); } }

        public bool IsModifyMode { get => mIsModifyWin; set { if (mIsModifyWin == value) { return; } mIsModifyWin = value; OnPropertyChanged(nameof(IsModifyMode)); } }

        /// <summary>
        /// Interval in minutes as text. For example, "5" becomes 300 seconds in
        /// AlgoQuicks.IbLegsTrailingPrice when the mode is not LS.
        /// </summary>
        public string TimeInterval { get => mLastTradedPrice; set { if (String.Equals(mLastTradedPrice, value, StringComparison.Ordinal)) { return; } mLastTradedPrice = value; OnPropertyChanged(nameof(TimeInterval)); } }

        public DateTime StartTime { get => originalDate; set { if (DateTime.Equals(originalDate, value)) { return; } originalDate = value; OnPropertyChanged(nameof(StartTime)); } }
        public DateTime EndTime { get => xpiryDate; set { if (DateTime.Equals(xpiryDate, value)) { return; } xpiryDate = value; OnPropertyChanged(nameof(EndTime)); } }

        /// <summary>
        /// Shown as descriptive text for the selected transaction type. SetWindowMode clears it for
        /// LS, and the selectedTransType and UpdateScrip refreshes skip LS.
        /// </summary>
        public string MppInfoText
        {
            get => _mppInfoText;

            set
            {
                if (String.Equals(_mppInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mppInfoText = value;

                OnPropertyChanged(nameof(MppInfoText));
            }
        }

        /// <summary>
        /// Re-reads the scrip chosen in the search box. CurrentScrip is first set to null, so
        /// reselecting the same item still raises a change when UpdateScrip assigns it again. On a
        /// hit, the stop-loss, high, low and cut-off prices go back to their default value.
        /// </summary>
        private void Update_TimerAction()
        {
            if (TwapOrderEntryWin != null)
            {
                CurrentScrip = null;
                MarketWatchItem mw_item = TwapOrderEntryWin.scripSearchBox.GetSelectedItem();
                if (mw_item != null)
                {
                    Symbol = mw_item.Trading_Symbol;
                    UpdateScrip(mw_item, scroll: true);
                    MilaBex.UFT_Convertor.IsBuyTransaction(GetTransactionType(), true);
                    SLPrice = AppConstants.wr;
                    HighPrice = AppConstants.wr;
                    LowPrice = AppConstants.wr;
                    CutOffPrice = AppConstants.wr;
                }
            }
        }

        /// <summary>
        /// MCX orders carry the selected transaction-type string itself. Every other exchange
        /// reduces to ON_BUY or ON_SELL from IsBuy. The result is the key used to store and fetch
        /// the default client per exchange and side.
        /// </summary>
        public string GetTransactionType()
        {
            if (Exchange == UFTConstants.ExchangeSegment.MCX)
            {
                return selectedTransType;
            }
            else
            {
                return IsBuy ? ON_BUY : ON_SELL;
            }
        }

        /// <summary>
        /// Requires SetWindow to have run, since the window is dereferenced unconditionally. The
        /// scrip is pushed to the depth viewer, to the two quantity boxes (total and slice) and to
        /// the four price boxes. A null scrip, or one without ScripInfo, clears those boxes and
        /// Token instead.
        /// </summary>
        public void UpdateScrip(MarketWatchItem mi, bool scroll)
        {
            CurrentScrip = mi;

            TwapOrderEntryWin.GetPeakViewer().ShowScrip(mi);

            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                TwapOrderEntryWin.valueBox3.SetQtyScrip(CurrentScrip.ScripInfo);

                TwapOrderEntryWin.valueBox4.SetQtyScrip(CurrentScrip.ScripInfo);

                TwapOrderEntryWin.valueBox6.SetPriceScrip(CurrentScrip.ScripInfo);

                TwapOrderEntryWin.valueBox8.SetPriceScrip(CurrentScrip.ScripInfo);

                TwapOrderEntryWin.valueBox7.SetPriceScrip(CurrentScrip.ScripInfo);

                TwapOrderEntryWin.valueBox5.SetPriceScrip(CurrentScrip.ScripInfo);

                Token = mi.Token;
            }
            else
            {
                TwapOrderEntryWin.valueBox3.SetQtyScrip(null);
                TwapOrderEntryWin.valueBox4.SetQtyScrip(null);

                TwapOrderEntryWin.valueBox6.SetPriceScrip(null);
                TwapOrderEntryWin.valueBox8.SetPriceScrip(null);
                TwapOrderEntryWin.valueBox7.SetPriceScrip(null);
                TwapOrderEntryWin.valueBox5.SetPriceScrip(null);

                Token = string.Empty;
            }

            if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS)
            {
                // The null-conditional checks let a null scrip, or one without ScripInfo, fall
                // through to the non-option info text.
                if (CurrentScrip?.ScripInfo?.OptionType == UFTConstants.CE || CurrentScrip?.ScripInfo?.OptionType == UFTConstants.PE)
                {
                    MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType);
                }
                else
                {
                    MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType);
                }
            }

            // The default quantity is applied last, after the quantity boxes have received the new
            // scrip, and it also runs when mi is null.
            DataValidator.SetDefaultQty(true, TwapOrderEntryWin.valueBox3, TwapOrderEntryWin.valueBox3, mi, TwapOrderEntryWin, true, false);

        }



        /// <summary>
        /// Update View to Buy / Sell / Modify Buy / Modify Sell mode
        /// </summary>
        /// <param name="trans"></param>
        public void UpdateViewMode(UFTConstants.xf trans)
        {
            // The Buy and Sell cases build the new-order product list and enable editing. The two
            // Modify cases build the modify product list, force IsModifyMode and IsBuy, lock
            // editing, and append AqId to the title. Other values of the enum fall through and
            // change nothing.
            switch (trans)
            {
                case UFTConstants.xf.Buy:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = UFTConstants.i1i1lii1Ilil;
                    IsModifyMode = false;
                    showAucNum = false;


                    // Before SetWindow there is no window, so only the colours, texts and flags
                    // above are updated.
                    if (TwapOrderEntryWin != null)
                    {
                        TwapOrderEntryWin.scripSearchBox.SetScrip(Exchange, Token, true);
                        TwapOrderEntryWin.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        UpdateCustFIrm_PCode(Exchange, AccountId, null);
                    }

                    AllowModify = true;

                    OrderEntryTitle = WinName + UFTConstants.I111l1l1IlIl;
                    break;

                case UFTConstants.xf.Sell:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = UFTConstants.iii1ii1lIii;
                    IsModifyMode = false;

                    if (TwapOrderEntryWin != null)
                    {
                        // An auction scrip is re-applied as the CurrentScrip object. Otherwise it
                        // is looked up by exchange and token; in that branch showAucNum is false,
                        // so the third argument is true.
                        if (showAucNum == true)
                        {
                            TwapOrderEntryWin.scripSearchBox.SetScrip(CurrentScrip, false);
                        }
                        else
                        {
                            TwapOrderEntryWin.scripSearchBox.SetScrip(Exchange, Token, !showAucNum);
                        }


                        TwapOrderEntryWin.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        UpdateCustFIrm_PCode(Exchange, AccountId, null);
                    }

                    AllowModify = true;
                    OrderEntryTitle = WinName + UFTConstants.lIIliilIII;
                    break;

                case UFTConstants.xf.Modify_Buy:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = UFTConstants.l1II1I1l1I1;
                    IsModifyMode = true;
                    // IsModifyMode is already true at this point, so the IsBuy setter reloads
                    // TransTypes but keeps the current transaction type.
                    IsBuy = true;

                    showAucNum = false;


                    if (TwapOrderEntryWin != null)
                    {
                        // Modify mode passes an empty account with the flag false. LoadModifyOrder
                        // then sets the order's account itself after this call.
                        TwapOrderEntryWin.clientSearchBox.SetAccount(string.Empty, false, Exchange);

                        TwapOrderEntryWin.scripSearchBox.SetScrip(Exchange, Token, false);

                        UpdateCustFIrm_PCode(Exchange, String.Empty, null);
                    }

                    AllowModify = false;
                    // The title includes AqId, so callers set AqId before choosing a Modify mode,
                    // as LoadModifyOrder does.
                    OrderEntryTitle = WinName + UFTConstants.iili1IiiIlII + AqId;

                    break;
                case UFTConstants.xf.Modify_Sell:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = UFTConstants.l1II1I1l1I1;

                    IsModifyMode = true;
                    IsBuy = false;

                    showAucNum = false;

                    if (TwapOrderEntryWin != null)
                    {
                        TwapOrderEntryWin.clientSearchBox.SetAccount(string.Empty, false, Exchange);

                        TwapOrderEntryWin.scripSearchBox.SetScrip(Exchange, Token, false);

                        UpdateCustFIrm_PCode(Exchange, String.Empty, null);
                    }

                    AllowModify = false;
                    OrderEntryTitle = WinName + UFTConstants.til1t1l1l1iil + AqId;
                    break;
            }
        }

        /// <summary>
        /// Update AcctID and MasterProfile (Data & Description) on MODE Change
        /// </summary>
        /// <param name="exchg"></param>
        /// <param name="accountid"></param>
        /// <param name="pCode"></param>
        private void UpdateCustFIrm_PCode(string exchg, string accountid, string pCode)
        {
            // Does nothing until SetWindow has run. With no pCode, the settings value under
            // UFTConstants.aazj (default 0) chooses: 2 with segment bo enabled gives bo, 3 with kx
            // enabled gives jr, and anything else gives the first client-or-firm entry. For that
            // last case the list must not be empty.
            if (TwapOrderEntryWin == null)
            {
                return;
            }

            if (accountid == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchg, TwapOrderEntryWin.clientSearchBox.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchg, accountid);
            }

            if (pCode == null)
            {
                int recCustType = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);

                if (recCustType == 2 && NorenStores.userData.EnabledSegSet.Contains(AppConstants.bo))
                {
                    selectedPcode = AppConstants.bo;
                }
                else if (recCustType == 3 && NorenStores.userData.EnabledSegSet.Contains(AppConstants.kx))
                {
                    selectedPcode = AppConstants.jr;
                }
                else
                {
                    selectedPcode = srcCustFirm[0];
                }
            }
            else
            {
                // A given pCode maps kx to jr. PlaceNewOrder and Modify_Order_Click map jr back to
                // kx when filling ParticId, so a loaded order round-trips unchanged.
                if (pCode == AppConstants.bo)
                {
                    selectedPcode = AppConstants.bo;
                }
                else if (pCode == AppConstants.kx)
                {
                    selectedPcode = AppConstants.jr;
                }
                else
                {
                    selectedPcode = pCode;
                }
            }
        }



        /// <summary>
        /// Request Order to Server
        /// </summary>
        private void SendOrderRequest()
        {
            // The button flag is cleared before validating, so a second click arriving meanwhile
            // returns at once. It is restored when validation fails, after a modify, or when
            // PlaceNewOrder returns false. After a successful placement, ResetToDefault decides
            // when the button returns.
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

            if (IsModifyMode)
            {
                if (IsModifyMode)
                {
                    Modify_Order_Click();
                }

                bShowDefaultBtn = true;
                return;
            }

            if (!PlaceNewOrder())
            {
                bShowDefaultBtn = true;
            }
        }

        /// <param name="winCtrl"></param>
        internal void SetWindow(TwapOrderEntry winCtrl)
        {
            // Must be called before any method that touches window controls. The minimize and
            // close commands are created here because they act on this window.
            TwapOrderEntryWin = winCtrl;

            cmdMinimizeOE = new RelayCommand(Minimize_Click);

            cmdCloseOE = new RelayCommand(Close_Click);
        }

        /// <summary>
        /// Re-applies the client search box's current selection for the current exchange, then
        /// rebuilds the client and firm list from that account.
        /// </summary>
        internal void RefreshAccount()
        {
            string acctId = TwapOrderEntryWin.clientSearchBox.__getSelectedViewId();

            TwapOrderEntryWin.clientSearchBox.SetClientId(acctId, Exchange);

            UpdateCustFIrm_PCode(Exchange, acctId, null);
        }

        /// <summary>
        /// Place New Order Request
        /// </summary>
        private bool PlaceNewOrder()
        {
            // Builds a market, day-duration PlaceOrderParams with price 0, using the quantity from
            // the total-quantity box and the remarks from the remarks box. It is wrapped in an
            // AlgoQuicks whose extra fields depend on the mode. A FormatException or
            // OverflowException is reported through NotifyManager, and the method then still
            // resets the form and returns true. A declined confirmation returns false, so
            // SendOrderRequest restores the button.
            ScripData si = null;
            var NStop = ((TextEditBase)TwapOrderEntryWin.valueBox6).Text;

            OmsProtos.AlgoQuicks AlgoOrd = new OmsProtos.AlgoQuicks();

            OmsProtos.PlaceOrderParams plcOrd = new OmsProtos.PlaceOrderParams();

            if (CurrentScrip != null)
            {
                si = CurrentScrip.ScripInfo;
            }
            try
            {
                plcOrd.TradingSymbol = Symbol;

                plcOrd.ExchSeg = Exchange;

                plcOrd.PriceType = PriceTypeMarket;

                plcOrd.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Lib);

                plcOrd.OrdDuration = OrderDurationDAY;

                // MCX converts the selected string with GetLibTransType; every other exchange maps
                // ON_BUY to buy and anything else to sell.
                if (Exchange == UFTConstants.ExchangeSegment.MCX)
                {
                    plcOrd.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    plcOrd.TransType = (selectedTransType == ON_BUY) ? OrderActionTypeBuy : OrderActionTypeSell;
                }

                plcOrd.UserId = NorenStores.userData.LoggedInUser;

                plcOrd.OrdSrc = UsrOrdSourceTypes.UFT_Trader;

                plcOrd.QtyToFill = TwapOrderEntryWin.valueBox3.GetQtyValue();

                plcOrd.PriceToFill = 0;

                plcOrd.OrdRemarks = ((TextEditBase)TwapOrderEntryWin.valueBox2).Text;

                // A client order takes the account from the client box. ParticId follows
                // selectedPcode: bo stays bo, jr becomes kx, and otherwise the dealer for the
                // exchange and account is used, with ResetParticId clearing the field when no
                // dealer is found.
                if (IsCli) // CLIENT
                {
                    plcOrd.AcctId = TwapOrderEntryWin.clientSearchBox.__getSelectedViewId();

                    plcOrd.CustFirm = AppConstants.bj;

                    if (selectedPcode == AppConstants.bo)
                    {
                        plcOrd.ParticId = AppConstants.bo;
                    }
                    else if (selectedPcode == AppConstants.jr)
                    {
                        plcOrd.ParticId = AppConstants.kx;
                    }
                    else
                    {
                        plcOrd.ParticId = NorenStores.entityStore.GetDealer(Exchange, plcOrd.AcctId);

                        if (String.IsNullOrEmpty(plcOrd.ParticId))
                        {
                            plcOrd.ResetParticId();
                        }
                    }

                }
                else
                {
                    // A pro order uses the chosen dealer code as the account only when one is set,
                    // and marks CustFirm as br.
                    if (!String.IsNullOrEmpty(Exch_Pcode))
                    {
                        plcOrd.AcctId = Exch_Pcode;
                    }

                    plcOrd.CustFirm = AppConstants.br;
                }

                // An auction scrip overrides the market price type with the auction type and
                // attaches the scrip's auction number.
                if (showAucNum == true)
                {
                    plcOrd.PriceType = UFTConstants.AUCModeMarket;
                    plcOrd.AuNum = CurrentScrip.AuctionNum;
                }

                // Three confirmations run in order: cautionary message, margin (only if margin
                // check was clicked in the shared order-entry view model), then the algo-order
                // confirmation. Any one declining stops the order before it is sent.
                if (!DataValidator.ConfirmCautionaryMessage(CurrentScrip, null))
                {
                    return false;
                }

                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked && !DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
                {
                    return false;
                }

                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(plcOrd, Symbol))
                {
                    return false;
                }

                AlgoOrd._PlaceOrder = plcOrd;

                // ValidateOrder has already rejected a null CurrentScrip, so si is set on this
                // path.
                AlgoOrd.Token = si.Token;

                DataValidator.SetTimeStamp(AlgoOrd);

                // The stop-loss price is sent only when the mode's underlying value is 0. It is
                // converted from the rupee text in the stop-loss box to paisa for this scrip.
                if ((int)(CurrentWinMode) == 0)
                {
                    AlgoOrd.StoplossPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox6).Text, si);
                }

                // Outside LS, the interval goes out in seconds and BpPrice carries the slice
                // quantity from the slice box. For example, interval "15" with slice 50 sends 900
                // and 50. In LS, BpPrice carries the LS price box converted to paisa.
                if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS)
                {
                    AlgoOrd.IbLegsTrailingPrice = GeneralConvertor.ConvertStringToLong(TimeInterval) * 60; //Duration in Seconds
                    AlgoOrd.BpPrice = TwapOrderEntryWin.valueBox4.GetQtyValue();
                }
                else
                {
                    AlgoOrd.BpPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox5).Text, si);
                }

                AlgoOrd.SrcUserId = NorenStores.userData.LoggedInUser;

                AlgoOrd.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();


                // Both times go out as Unix seconds truncated to int.
                AlgoOrd.StartTime = ((int)GeneralConvertor.GetUnixTime(StartTime));

                AlgoOrd.EndTime = ((int)GeneralConvertor.GetUnixTime(EndTime));


                // Only TWAPPB sends a price band, taken from the low and high boxes.
                if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
                {
                    AlgoOrd.LowPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox7).Text, si);

                    AlgoOrd.HighPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox8).Text, si);
                }

                // OnAlgoOrderResponse receives the server's acknowledgement asynchronously; this
                // method does not wait for it.
                MilaBex.ReqBroker.PlaceAlgoOrder(AlgoOrd, OnAlgoOrderResponse, si.InstrumentName, AlgoType);

                // Saved so the next ResetOrderEntry can restore the remarks when KeepLastRemarks
                // is set.
                OrderRemarks = ((TextEditBase)TwapOrderEntryWin.valueBox2).Text;

                // For client orders, the account is remembered as the default for this exchange
                // and side. LoadScrip reads it back with GetDefCliIdPref using the same key pair.
                if (!IsPro)
                {
                    NorenStores.entityStore.StoreDefCliId(plcOrd.ExchSeg, GetTransactionType(), plcOrd.AcctId);
                }
            }
            catch (System.FormatException ex)
            {
                NotifyManager.NotifyError(ex.Message, false);
            }
            catch (System.OverflowException ex)
            {
                NotifyManager.NotifyError(ex.Message, false);
            }

            ResetToDefault();

            return true;
        }

        /// <summary>
        /// Only Buy and Sell are handled; the Modify values are ignored here.
        /// </summary>
        public void SetBuySellMode(UFTConstants.xf winMode)
        {
            switch (winMode)
            {
                case UFTConstants.xf.Buy:
                    OE_Color = UFTConstants.BuyColor;
                    UpdateViewMode(UFTConstants.xf.Buy);
                    break;

                case UFTConstants.xf.Sell:
                    OE_Color = UFTConstants.SellColor;
                    UpdateViewMode(UFTConstants.xf.Sell);
                    break;
            }
        }

        /// <summary>
        /// An unrecognised string leaves CurrentWinMode unchanged. LS also clears MppInfoText,
        /// which the other paths never set in that mode.
        /// </summary>
        public void SetWindowMode(string winMode)
        {
            switch (winMode)
            {
                case UFTConstants.aasa:
                    CurrentWinMode = UFTConstants.I1i1lii1IlIi.TWAP;
                    break;

                case UFTConstants.aasc:
                    CurrentWinMode = UFTConstants.I1i1lii1IlIi.TWAPPB;
                    break;

                case UFTConstants.aasd:
                    CurrentWinMode = UFTConstants.I1i1lii1IlIi.LS;
                    MppInfoText = string.Empty;
                    break;
            }
        }

        /// <param name="mw_item"></param>
        /// <param name="isBuy"></param>
        /// <returns></returns>
        public bool LoadScrip(MarketWatchItem mw_item, bool isBuy)
        {
            // A missing or blank row resets the form, empties Exchange (which still runs the
            // exchange refresh, since an empty string passes its null check), clears the combo and
            // scrip, and focuses the exchange combo. It then returns false.
            if (mw_item == null || mw_item.IsBlankRow == true)
            {
                ResetOrderEntry(AlgoType, true);

                Exchange = string.Empty;

                TwapOrderEntryWin.cmbExchange.SelectedIndex = -1;

                UpdateScrip(null, scroll: false);

                TwapOrderEntryWin.scripSearchBox.ResetWatchScrip();

                _ = TwapOrderEntryWin.cmbExchange.Focus();

                return false;
            }

            // Clearing first forces the Exchange refresh even when the new scrip is on the same
            // exchange.
            Exchange = string.Empty;
            Exchange = mw_item.Exchange;
            Symbol = mw_item.Trading_Symbol;
            // Ask and bid are scaled using the scrip's PreciPoints, so the row must carry
            // ScripInfo.
            AskPrice = UFT_Helper.GetPriceAsDouble(mw_item.AskPrice1, mw_item.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(mw_item.BidPrice1, mw_item.ScripInfo.PreciPoints).ToString();
            auctionNumber = mw_item.AuctionNum.ToString();
            showAucNum = mw_item.bIsAuScrip;

            UpdateScrip(mw_item, scroll: false);

            if (string.IsNullOrEmpty(SLPrice))
            {
                SLPrice = AppConstants.wr;
            }

            // The view mode is applied after UpdateScrip, so SetScrip in UpdateViewMode sees the
            // new Token.
            if (isBuy)
            {
                UpdateViewMode(UFTConstants.xf.Buy);
            }
            else
            {
                UpdateViewMode(UFTConstants.xf.Sell);
            }

            // Picks the remembered client for this exchange and side, which PlaceNewOrder stores
            // after each client order. The result is pushed into the client box and the client and
            // firm list.
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, GetTransactionType());

            TwapOrderEntryWin.clientSearchBox.SetAccount(AccountId, true, Exchange);

            UpdateCustFIrm_PCode(Exchange, AccountId, null);

            _ = TwapOrderEntryWin.valueBox3.Focus();

            return true;
        }

        /// <summary>
        /// Update Trading Area to default mode
        /// </summary>
        public void ResetToDefault()
        {
            // When the helper says to close after placement, the button is re-enabled, quantity is
            // cleared, and the window closes; the account may also be reset. Otherwise the button
            // stays hidden and the account may be reset to the selected client.
            // Set_FocusToDefaultControl, scheduled with 150 on the STA thread, then re-enables it
            // and refocuses.
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;

                ((TextEditBase)TwapOrderEntryWin.valueBox3).Text = string.Empty;

                TwapOrderEntryWin.Close();

                if (UFT_Helper.IsResetAccountOnOE())
                {
                    AccountId = string.Empty;

                    TwapOrderEntryWin.clientSearchBox.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;

                string defaultAccount = NorenStores.entityStore.GetSelectedClientId();

                if (UFT_Helper.IsResetAccountOnOE())
                {
                    // With no selected client, or when bAssignExchanges is false, the client box
                    // goes back to its default instead of taking the selected client.
                    if (string.IsNullOrEmpty(defaultAccount) || !NorenStores.entityStore.bAssignExchanges)
                    {
                        TwapOrderEntryWin.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        TwapOrderEntryWin.clientSearchBox.SetAccount(defaultAccount, true, Exchange);

                        UpdateCustFIrm_PCode(Exchange, defaultAccount, null);
                    }

                    TwapOrderEntryWin.clientSearchBox.aiip();

                }

                UFT_Helper.RunOnStaThreadWhenReady(150, Set_FocusToDefaultControl);
            }
        }

        /// <summary>
        /// Modify Order Request
        /// </summary>
        private void Modify_Order_Click()
        {
            // Builds the same PlaceOrderParams and AlgoQuicks as PlaceNewOrder, without the
            // auction override or the cautionary and margin checks. It adds AqId and SrcAcctId
            // from CurrentObItem. Declining the algo confirmation returns early with the window
            // still open. Every other path, including a caught FormatException or
            // OverflowException, ends by closing the window.
            ScripData si = null;
            var PRICE = ((TextEditBase)TwapOrderEntryWin.valueBox6).Text;
            OmsProtos.AlgoQuicks AlgoOrd = new OmsProtos.AlgoQuicks();
            OmsProtos.PlaceOrderParams plcOrd = new OmsProtos.PlaceOrderParams();

            if (CurrentScrip != null)
            {
                si = CurrentScrip.ScripInfo;
            }

            try
            {
                plcOrd.TradingSymbol = Symbol;

                plcOrd.ExchSeg = Exchange;

                plcOrd.PriceType = PriceTypeMarket;

                plcOrd.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Lib);

                plcOrd.OrdDuration = OrderDurationDAY;

                if (Exchange == UFTConstants.ExchangeSegment.MCX)
                {
                    plcOrd.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    plcOrd.TransType = (selectedTransType == ON_BUY) ? OrderActionTypeBuy : OrderActionTypeSell;
                }

                plcOrd.UserId = NorenStores.userData.LoggedInUser;

                plcOrd.OrdSrc = UsrOrdSourceTypes.UFT_Trader;

                plcOrd.QtyToFill = TwapOrderEntryWin.valueBox3.GetQtyValue();

                plcOrd.PriceToFill = 0;

                plcOrd.OrdRemarks = ((TextEditBase)TwapOrderEntryWin.valueBox2).Text;

                if (IsCli) // CLIENT
                {
                    plcOrd.AcctId = TwapOrderEntryWin.clientSearchBox.__getSelectedViewId();

                    plcOrd.CustFirm = AppConstants.bj;

                    if (selectedPcode == AppConstants.bo)
                    {
                        plcOrd.ParticId = AppConstants.bo;
                    }
                    else if (selectedPcode == AppConstants.jr)
                    {
                        plcOrd.ParticId = AppConstants.kx;
                    }
                    else
                    {
                        plcOrd.ParticId = NorenStores.entityStore.GetDealer(Exchange, plcOrd.AcctId);

                        if (String.IsNullOrEmpty(plcOrd.ParticId))
                        {
                            plcOrd.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(Exch_Pcode))
                    {
                        plcOrd.AcctId = Exch_Pcode;
                    }

                    plcOrd.CustFirm = AppConstants.br;
                }

                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(plcOrd, Symbol))
                {
                    return;
                }

                AlgoOrd._PlaceOrder = plcOrd;

                AlgoOrd.Token = si.Token;

                DataValidator.SetTimeStamp(AlgoOrd);

                if ((int)(CurrentWinMode) == 0)
                {
                    AlgoOrd.StoplossPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox6).Text, si);
                }

                if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS)
                {
                    AlgoOrd.IbLegsTrailingPrice = GeneralConvertor.ConvertStringToLong(TimeInterval) * 60; //Duration in Seconds
                    AlgoOrd.BpPrice = TwapOrderEntryWin.valueBox4.GetQtyValue();
                }
                else
                {
                    AlgoOrd.BpPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox5).Text, si);
                }
                AlgoOrd.SrcUserId = NorenStores.userData.LoggedInUser;

                AlgoOrd.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

                AlgoOrd.StartTime = ((int)GeneralConvertor.GetUnixTime(StartTime));

                AlgoOrd.EndTime = ((int)GeneralConvertor.GetUnixTime(EndTime));

                if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
                {
                    AlgoOrd.LowPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox7).Text, si);

                    AlgoOrd.HighPrice = PriceConvertor.ConvertRupeesToPaisa(((TextEditBase)TwapOrderEntryWin.valueBox8).Text, si);
                }

                // The order number text from the order-book item is converted to the unsigned id
                // that identifies which algo order to modify.
                AlgoOrd.AqId = MilaBex.UFT_Convertor.GetULongValue(CurrentObItem.OrderNum);
                AlgoOrd.SrcAcctId = CurrentObItem.Account;

                MilaBex.ReqBroker.ModifyAlgoOrder(AlgoOrd, OnAlgoOrderResponse, AlgoType);

                // The confirmation message uses the original order's transaction type and the
                // quantity currently in the total-quantity box.
                _ = UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, si.TradingSymbol, ((TextEditBase)TwapOrderEntryWin.valueBox3).Text, AppConstants.wr);

            }
            catch (System.FormatException ex)
            {
                NotifyManager.NotifyError(ex.Message, false);
            }
            catch (System.OverflowException ex)
            {
                NotifyManager.NotifyError(ex.Message, false);
            }

            TwapOrderEntryWin.Close();
        }


        /// <summary>
        /// Checks run in a fixed order, and the first failure focuses the offending control where
        /// one applies, shows a stop message and returns false. The order is: scrip and exchange,
        /// then times, then the mode-specific prices, then client or pro, the scrip box, product,
        /// quantities, the price rules, and finally the freeze quantity.
        /// </summary>
        public bool ValidateOrder()
        {
            bool SL_IsNeeded = false;

            // ------------- CONTROL 1: SCRIP DATA VALIDATIONS -----------------------
            if (String.IsNullOrWhiteSpace(Exchange))
            {
                _ = TwapOrderEntryWin.cmbExchange.Focus();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.Z111II1i1Ili, IconType.Stop);

                return false;
            }
            if (!NorenStores.algoQuickStore.IsExchProductAllowed(WinName, Exchange))
            {
                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, WinName + UFTConstants.I1iI1iliil1 + Exchange + UFTConstants.liil1lillI1, IconType.Stop);

                return false;
            }

            if (CurrentScrip == null)
            {
                TwapOrderEntryWin.scripSearchBox.ResetWatchScrip();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.i1IlIlill1Il, IconType.Stop);

                return false;
            }
            if (CurrentScrip.ScripInfo.OptionType == NorenConstants.Spread)
            {
                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, WinName + UFTConstants.II1IIlIi1l1, IconType.Stop);

                return false;
            }

            // The comparison uses whole Unix seconds, so an end time within the current second is
            // rejected as well.
            if (GeneralConvertor.GetUnixTime(EndTime) <= GeneralConvertor.GetUnixTime(DateTime.Now))
            {
                _ = TwapOrderEntryWin.endTimeEdit.Focus();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.i1IlillI1, IconType.Stop);

                return false;
            }

            // Equal start and end times pass this check.
            if (EndTime < StartTime)
            {
                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.ill1li1I1I1, IconType.Stop);

                return false;
            }

            if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
            {
                if (String.IsNullOrWhiteSpace(((TextEditBase)TwapOrderEntryWin.valueBox7).Text))
                {
                    _ = TwapOrderEntryWin.valueBox7.Focus();

                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.IlIllIli1Ii, IconType.Stop);

                    return false;
                }

                if (String.IsNullOrWhiteSpace(((TextEditBase)TwapOrderEntryWin.valueBox8).Text))
                {
                    _ = TwapOrderEntryWin.valueBox8.Focus();

                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.lili1l1l1l1l, IconType.Stop);

                    return false;
                }
            }

            if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.LS && String.IsNullOrWhiteSpace(((TextEditBase)TwapOrderEntryWin.valueBox5).Text))
            {
                _ = TwapOrderEntryWin.valueBox5.Focus();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.iii1I1l1Iii, IconType.Stop);

                return false;
            }

            // True only when the selected transaction type is ON_BUY. On NFO any other selection
            // is rejected here.
            bool LargeTickSize = selectedTransType == ON_BUY ? true : false;

            if (Exchange == UFTConstants.ExchangeSegment.NFO && !LargeTickSize)
            {
                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.II1IiilI111, IconType.Stop);

                return false;
            }
            // ---------- CONTROL 2: CLIENT or PRO SELECTION -------------

            if (IsCli)
            {
                if (!TwapOrderEntryWin.clientSearchBox.ValidateSelection(TwapOrderEntryWin))
                {
                    return false;
                }
            }
            if (IsPro)
            {
                if (String.IsNullOrEmpty(Exch_Pcode))
                {
                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.ill1lIliil1, IconType.Stop);

                    return false;
                }
            }
            //----------- CONTROL 3: AUCTION SCRIP CONTROL ----------------

            if (!TwapOrderEntryWin.scripSearchBox.Validate(TwapOrderEntryWin, UFTConstants.i1IlIlill1Il))
            {
                return false;
            }
            // ------------ CONTROL 4: PRODUCT VALIDATION -------------------

            if (TwapOrderEntryWin.cmbExchange.SelectedItem == null)
            {
                _ = TwapOrderEntryWin.cmbExchange.Focus();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.i1111l11l1l, IconType.Stop);

                return false;
            }

            // New orders on a scrip whose InstrumentName is the literal "IOC" are rejected; modify
            // requests skip this check.
            if (!IsModifyMode && CurrentScrip.ScripInfo.InstrumentName == "IOC")
            {
                UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.l1I1l11ll1, IconType.Stop);

                return false;
            }

            if (!DataValidator.IsTradableInstrument(CurrentScrip.ScripInfo, TwapOrderEntryWin))
            {
                return false;
            }

            if (string.IsNullOrEmpty(SelectedProduct))
            {
                _ = TwapOrderEntryWin.cmbOption.Focus();

                _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.I1iI11Iil11, IconType.Stop);

                return false;
            }

            //--------- CONTROL 5: QTY,PRICE, SL and Trailing Price --------------
            if (!DataValidator.ValidateQty(((TextEditBase)TwapOrderEntryWin.valueBox3).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox3, TwapOrderEntryWin, UFTConstants.ii1iilI111I))
            {
                return false;
            }

            // Outside LS, the quantity in the first value box must be valid, and so must the slice
            // quantity. The slice must not exceed the total: slice 500 with total 300 fails, while
            // slice 300 with total 300 passes.
            if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS)
            {
                if (!DataValidator.IsValidQty(((TextEditBase)TwapOrderEntryWin.valueBox1).Text))
                {
                    _ = TwapOrderEntryWin.valueBox1.Focus();

                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.II11ii1ili1, IconType.Stop);

                    return false;
                }

                if (!DataValidator.ValidateQty(((TextEditBase)TwapOrderEntryWin.valueBox4).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox4, TwapOrderEntryWin, UFTConstants.II1IlII1III))
                {
                    return false;
                }

                if (MilaBex.UFT_Convertor.ConvertStringToLong(SliceQty) > MilaBex.UFT_Convertor.ConvertStringToLong(Qty))
                {
                    _ = TwapOrderEntryWin.valueBox4.Focus();

                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, "Slice quantity cannot be greater than total quantity.", IconType.Stop);

                    return false;
                }
            }

            // Stop-loss validation applies only when the mode's underlying value is 0 and SLPrice
            // converts to a non-zero number. An SLPrice that converts to zero skips both stop-loss
            // price checks.
            if ((int)CurrentWinMode == 0)
            {
                if (MilaBex.UFT_Convertor.GetDoubleValue((SLPrice)) != 0)
                {
                    SL_IsNeeded = true;
                }
            }

            if (SL_IsNeeded && !DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox6).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox6, TwapOrderEntryWin, UFTConstants.I1l1III1liIl))
            {
                return false;
            }

            if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
            {
                if (!DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox7).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox7, TwapOrderEntryWin, UFTConstants.llI11ll11l1))
                {
                    return false;
                }

                if (!DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox8).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox8, TwapOrderEntryWin, UFTConstants.i1Illll1Il1))
                {
                    return false;
                }

                // High must be strictly above low. For example, low 100 with high 100 fails, and
                // focus goes to the high box.
                if (MilaBex.UFT_Convertor.GetDoubleValue(HighPrice) <= MilaBex.UFT_Convertor.GetDoubleValue(LowPrice))
                {
                    _ = TwapOrderEntryWin.valueBox8.Focus();

                    _ = UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.illi1l1l1l1, IconType.Stop);

                    return false;
                }

            }
            else if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.LS && !DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox5).Text, CurrentScrip.ScripInfo, TwapOrderEntryWin.valueBox5, TwapOrderEntryWin, UFTConstants.IlIIIIlli1))
            {
                return false;
            }

            // The second round repeats the price rules through the ValidatePrice overload that
            // takes the market-watch item itself rather than its ScripInfo.
            if (SL_IsNeeded && !DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox6).Text, CurrentScrip, TwapOrderEntryWin.valueBox6, TwapOrderEntryWin, UFTConstants.I1l1III1liIl))
            {
                return false;
            }

            if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
            {
                if (!DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox7).Text, CurrentScrip, TwapOrderEntryWin.valueBox7, TwapOrderEntryWin, UFTConstants.llI11ll11l1))
                {
                    return false;
                }

                if (!DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox8).Text, CurrentScrip, TwapOrderEntryWin.valueBox8, TwapOrderEntryWin, UFTConstants.i1Illll1Il1))
                {
                    return false;
                }
            }
            else if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.LS && !DataValidator.ValidatePrice(((TextEditBase)TwapOrderEntryWin.valueBox5).Text, CurrentScrip, TwapOrderEntryWin.valueBox5, TwapOrderEntryWin, UFTConstants.IlIIIIlli1))
            {
                return false;
            }
            //------------------ Order Violation Freeze Quantity Check ----------------------------

            if (CurrentWinMode != UFTConstants.I1i1lii1IlIi.LS && !NorenStores.algoQuickStore.IsWithinFreezeQty(TwapOrderEntryWin.valueBox4.GetQtyValue(), CurrentScrip))
            {
                _ = TwapOrderEntryWin.valueBox4.Focus();

                return false;
            }
            return true;
        }

        /// <summary>
        /// Onload Clear all items and Update Mode to default
        /// </summary>
        /// <param name="aLGOTYPE"></param>
        /// <param name="reloadMode"></param>
        public void ResetOrderEntry(string aLGOTYPE, bool reloadMode)
        {
            // ------------ CLEAR ALL CONTROL AREA ---------------- 

            CurrentObItem = null;

            expLeg1 = string.Empty;

            expLeg2 = string.Empty;

            SLPrice = AppConstants.wr;
            SliceQty = AppConstants.wr;

            // AlgoType is stored first, because SetWindowMode derives CurrentWinMode from it and
            // WinName comes from that mode. WinName in turn selects the product start and end
            // times below. The catch-all swallows every exception, so a failure partway through
            // leaves the remaining fields as they were.
            AlgoType = aLGOTYPE;
            try
            {
                SetWindowMode(aLGOTYPE);

                WinName = NorenConstants.GetDescription(CurrentWinMode);

                // ProdList must be non-null here. The first entry of the product list already
                // built is selected.
                if (ProdList.Count > 0) { SelectedProduct = ProdList[0]; }

                if (NorenStores.entityStore != null)
                {
                    string defaultAccount = NorenStores.entityStore.GetSelectedClientId();

                    // The account is cleared only when reset-on-order-entry is on and
                    // bAssignExchanges is false. Otherwise the store's selected client is used.
                    if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.bAssignExchanges)
                    {
                        AccountId = string.Empty;

                        TwapOrderEntryWin.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        AccountId = defaultAccount;
                    }
                }

                ((TextEditBase)TwapOrderEntryWin.valueBox2).Text = string.Empty;

                // The remarks box is cleared first and refilled with the last placed order's
                // remarks only when KeepLastRemarks is set.
                if (SyvaDex.UFT_Stores.OrdersStore.KeepLastRemarks)
                {
                    ((TextEditBase)TwapOrderEntryWin.valueBox2).Text = OrderRemarks;
                }

                AqId = string.Empty;

                Allow_CO_BO_Modify = true;
                Allow_Profit_Modify = true;
                Allow_StopLoss_Modify = true;

                bShowDefaultBtn = true;

                showAucNum = false;

                auctionNumber = null;

                // Start and end times default to the product's configured times for the current
                // WinName.
                StartTime = NorenStores.algoQuickStore.GetProductTime(WinName, true);

                EndTime = NorenStores.algoQuickStore.GetProductTime(WinName, false);

                TimeInterval = UFTConstants.I1III1I1II1;

                LowPrice = AppConstants.wr;

                HighPrice = AppConstants.wr;

                CutOffPrice = AppConstants.wr;

                // With reloadMode, the default order mode decides the client/pro radio buttons and
                // the combo. Without it, the form is forced to client with an empty participant
                // code.
                if (reloadMode == true)
                {
                    UFT_Helper.ApplyDefaultOrderMode(TwapOrderEntryWin.radioOption1, TwapOrderEntryWin.radioOption2, TwapOrderEntryWin.cmbEditOption);
                }
                else
                {
                    IsCli = true;
                    IsPro = false;

                    selectedPcode = string.Empty;
                }
            }
            catch { }
        }

        /// <param name="scModeStatus"></param>
        public void UpdateScModeStatus(bool scModeStatus)
        {
            // Both branches clear the scrip search key, since "" and string.Empty are the same
            // string. The false branch also clears the two spread expiry labels.
            if (scModeStatus == true)
            {
                TwapOrderEntryWin.scripSearchBox.SetSearchKey("");
            }
            else
            {
                expLeg1 = string.Empty;
                expLeg2 = string.Empty;
                TwapOrderEntryWin.scripSearchBox.SetSearchKey(string.Empty);
            }
        }

        /// <param name="item"></param>
        /// <param name="isBuy"></param>
        public bool LoadModifyOrder(AlgoOrderBookItem item, bool isBuy)
        {
            // IsModifyMode is set first, so the Exchange refresh below builds the modify product
            // list and the IsBuy change in UpdateViewMode keeps the order's transaction type.
            // CurrentScrip is cleared so assigning the item's scrip always raises a change.
            IsModifyMode = true;

            IsCli = true;

            CurrentScrip = null;

            CurrentObItem = item;

            UpdateScrip(item.mwItem, scroll: false);

            // Clearing and then setting Exchange forces the refresh, which selects TransTypes[0].
            // The order's own transaction type is therefore applied only after the exchange is
            // set.
            Exchange = string.Empty;

            // AqId must be set before UpdateViewMode, which appends it to the window title.
            AqId = item.OrderNum;

            Exchange = item.Exchange;

            Symbol = item.TradingSymbol;

            selectedTransType = item.TransactionType;

            // For an item with a market-watch entry, the expiry dates of both spread legs are
            // looked up by the leg symbols.
            if (item.mwItem != null)
            {
                expLeg1 = ScripsStore.GetExpiryDate(item.mwItem.Exchange, item.mwItem.ScripInfo.SpreadTradingSymbolLeg1);

                expLeg2 = ScripsStore.GetExpiryDate(item.mwItem.Exchange, item.mwItem.ScripInfo.SpreadTradingSymbolLeg2);
            }

            // Quantities and prices are copied as text from the order-book item.
            Qty = item.Quantity.ToString();
            SliceQty = item.SliceQty.ToString();
            SLPrice = item.StopLossPrice.ToString();

            CutOffPrice = item.BookProfit.ToString();

            // The price band exists only for TWAPPB orders, so the other modes keep the values
            // left by the last reset.
            if (CurrentWinMode == UFTConstants.I1i1lii1IlIi.TWAPPB)
            {
                LowPrice = item.dLowPrice.ToString();

                HighPrice = item.dHighPrice.ToString();
            }

            AccountId = item.Account;

            StartTime = item.StartDateTime;
            EndTime = item.EndDateTime;

            TimeInterval = item.Interval.ToString();

            if (isBuy)
            {
                UpdateViewMode(UFTConstants.xf.Modify_Buy);
            }
            else
            {
                UpdateViewMode(UFTConstants.xf.Modify_Sell);
            }

            // A client order (CustFirm bj) selects the client radio, puts the account in the
            // client box without allowing a change, and maps the order's participant code. Any
            // other order selects the pro radio and uses the account as the dealer code.
            if (item.CustFirm == AppConstants.bj)
            {
                TwapOrderEntryWin.radioOption1.IsChecked = true;

                TwapOrderEntryWin.clientSearchBox.SetAccount(item.Account, false, Exchange);

                UpdateCustFIrm_PCode(Exchange, item.Account, item.PCode);
            }
            else
            {
                TwapOrderEntryWin.radioOption2.IsChecked = true;

                Exch_Pcode = item.Account;
            }

            // Set after the Exchange refresh and UpdateViewMode, so the order's own product
            // replaces the first-entry default chosen during that refresh.
            SelectedProduct = item.Product;

            ((TextEditBase)TwapOrderEntryWin.valueBox2).Text = item.OrdRemarks;

            _ = TwapOrderEntryWin.valueBox3.Focus();

            return true;
        }

        /// <summary>
        /// The response is cast to AlgoQuicksAck and handled synchronously on the UI dispatcher. On
        /// error, the error bytes are passed to CheckForErrCode. On success, an accepted request
        /// logs an alert with its AqId, and a rejected one logs the reason and also shows it in a
        /// message box.
        /// </summary>
        public void OnAlgoOrderResponse(IExtensible response, bool isError, byte[] data, byte[] errData)
        {
            OmsProtos.AlgoQuicksAck objResponse = response as OmsProtos.AlgoQuicksAck;

            Application.Current.Dispatcher.Invoke(new Action(delegate ()
            {
                if (isError == true)
                {
                    MilaBex.NorenUtils.CheckForErrCode(errData, UFTConstants.II1I11);
                }
                else
                {
                    if (objResponse.ReqStatus == true)
                    {
                        UFT_Helper.ShowLogMessage(UFTConstants.i1i1l111iili + objResponse.AqId.ToString(), UFTConstants.II1I11, LogMsgType.Alert);
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage(UFTConstants.iIi1iiiIilil + objResponse.AqId.ToString() + UFTConstants.i1i11iIlill1 + objResponse.RejReason, UFTConstants.II1I11, LogMsgType.Alert);

                        UFT_Helper.ShowMessageBox(TwapOrderEntryWin, EvleriaStrings.UFT_VALIDATION_ERR, UFTConstants.ii1i11llI11I + objResponse.RejReason, IconType.Stop);
                    }
                }
            }));
        }


        //---------------------------------------------------
        // ------- Private Auxillary Functions ---------------
        //---------------------------------------------------

        private void ShowHideDepth_Click()
        {
            // Toggles the market-depth panel of the window's depth viewer.
            TwapOrderEntryWin.GetPeakViewer().ShowHideDepth();
        }

        private void Minimize_Click()
        {
            TwapOrderEntryWin.WindowState = WindowState.Minimized;
        }

        private void Close_Click()
        {
            TwapOrderEntryWin.Close();
        }

        /// <summary>
        /// Refocus cursor on the quantity field and clear it
        /// </summary>
        private void Set_FocusToDefaultControl()
        {
            // Runs after ResetToDefault's delay in the stay-open case. It re-enables the default
            // button, moves logical and keyboard focus to the total-quantity box, and clears that
            // box for the next order.
            bShowDefaultBtn = true;

            System.Windows.Input.FocusManager.SetFocusedElement(TwapOrderEntryWin, TwapOrderEntryWin.valueBox3);

            System.Windows.Input.Keyboard.Focus(TwapOrderEntryWin.valueBox3);

            ((TextEditBase)TwapOrderEntryWin.valueBox3).Text = string.Empty;
        }
    }
}
