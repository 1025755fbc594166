/*
 * Backs an order-entry window that places new AlgoPOV orders and modifies existing ones, holding
 * the form state as change-notifying properties bound to the AlgoPOVOrderEntry view. The window is
 * attached through SetOEwindow, and scrips, exchanges or order-book rows flow in through
 * OnScripSelectionchange and OnEditSymbolClick. Those fill controls, cascade exchange-dependent
 * lists and switch buy, sell or modify mode through ClearAfterPlace. The default button runs
 * Validate, which also rebuilds the price-band list pbs, then PlaceOrder or ModifyAlgoOrder. Each
 * of those builds a PlaceOrderParams inside an AlgoQuicks request and sends it through ReqBroker,
 * and the acknowledgement returns asynchronously to OnOrderReceived.
 */
using DevExpress.Xpf.Docking;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class AlgoPOVViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Stays null until SetOEwindow runs. The Exchange setter, Clear, ClearAfterPlace and
        /// LoadCustType check it for null, but FillControls, Validate, PlaceOrder and most handlers
        /// dereference it directly, so the window must be attached before they are called.
        /// </summary>
        private AlgoPOVOrderEntry view;
        /// <summary>
        /// Set to LoadData in the constructor, so invoking it clears the form and reloads the scrip
        /// that is currently selected in the search box.
        /// </summary>
        public Action LoadDataAction;
        private RelayCommand cmdAmtToQtyCalcInternal;
        private RelayCommand cmdShowHideDepthInternal;
        /// <summary>
        /// Holds the order number of the order being modified. ClearAfterPlace appends it to the
        /// title in the modify cases, so it must be assigned before those cases run.
        /// </summary>
        private string aqId;
        private long lmp;
        private MarketWatchItem currentScrip;
        /// <summary>
        /// Holds the order-book row under modification. ModifyAlgoOrder reads its OrderNum and
        /// Account, and SetOEBtnTitle resets it to null for a fresh form.
        /// </summary>
        private AlgoOrderBookItem obItem;
        private bool allowMarginCalc = true;
        private ObservableCollection<string> _ExchPcodeList;
        private string _Exch_Pcode = string.Empty;
        private bool _bShowDefaultBtn = true;
        private RelayCommand _cmdDefaultBtn;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;
        /// <summary>
        /// Captured after each successful send in PlaceOrder and written back into the remarks box
        /// by SetOEBtnTitle when OrdersStore.KeepLastRemarks is on.
        /// </summary>
        private string lastUsedremark;
        public RelayCommand cmdAmtToQtyCalc { get { return cmdAmtToQtyCalcInternal; } set { if (Equals(cmdAmtToQtyCalcInternal, value)) return; cmdAmtToQtyCalcInternal = value; OnPropertyChanged(); } }
        public RelayCommand cmdShowHideDepth { get { return cmdShowHideDepthInternal; } set { if (Equals(cmdShowHideDepthInternal, value)) return; cmdShowHideDepthInternal = value; OnPropertyChanged(); } }
        public bool OrderMarginEnabled { get { return allowMarginCalc; } set { if (allowMarginCalc == value) return; allowMarginCalc = value; OnPropertyChanged(); } }
        public string AqId { get { return aqId; } set { if (string.Equals(aqId, value)) return; aqId = value; OnPropertyChanged(); } }
        public bool bShowDefaultBtn { get { return _bShowDefaultBtn; } set { if (_bShowDefaultBtn == value) return; _bShowDefaultBtn = value; OnPropertyChanged(); } }
        public MarketWatchItem CurrentScrip { get { return currentScrip; } set { if (Equals(currentScrip, value)) return; currentScrip = value; OnPropertyChanged(); } }
        public AlgoOrderBookItem CurrentObItem { get { return obItem; } set { if (Equals(obItem, value)) return; obItem = value; OnPropertyChanged(); } }
        public ObservableCollection<string> ExchPcodeList { get { return _ExchPcodeList; } set { if (Equals(_ExchPcodeList, value)) return; _ExchPcodeList = value; OnPropertyChanged(); } }
        public string Exch_Pcode { get { return _Exch_Pcode; } set { if (string.Equals(_Exch_Pcode, value)) return; _Exch_Pcode = value; OnPropertyChanged(); } }
        public RelayCommand cmdDefaultBtn { get { return _cmdDefaultBtn; } set { if (Equals(_cmdDefaultBtn, value)) return; _cmdDefaultBtn = value; OnPropertyChanged(); } }
        public RelayCommand cmdMinimizeOE { get { return _cmdMinimizeOE; } set { if (Equals(_cmdMinimizeOE, value)) return; _cmdMinimizeOE = value; OnPropertyChanged(); } }
        public RelayCommand cmdCloseOE { get { return _cmdCloseOE; } set { if (Equals(_cmdCloseOE, value)) return; _cmdCloseOE = value; OnPropertyChanged(); } }
        /// <summary>
        /// Starts with the buy colour. ClearAfterPlace and OnOrderSegmentChange switch it between
        /// the buy and sell brushes.
        /// </summary>
        Brush _OE_Color = UFTConstants.BuyColor;
        public Brush OE_Color { get { return _OE_Color; } set { if (object.Equals(_OE_Color, value)) return; _OE_Color = value; OnPropertyChanged(); } }
        string _PlaceBtnText = MilaBex.ResourceString.Buy;
        public string PlaceBtnText { get { return _PlaceBtnText; } set { if (string.Equals(_PlaceBtnText, value)) return; _PlaceBtnText = value; OnPropertyChanged(); } }
        private List<string> _ProdList = new List<string>();
        public List<string> ProdList { get { return _ProdList; } set { if (Equals(_ProdList, value)) return; _ProdList = value; OnPropertyChanged(); } }
        private string _SelectedProduct = string.Empty;
        public string SelectedProduct { get { return _SelectedProduct; } set { if (string.Equals(_SelectedProduct, value)) return; _SelectedProduct = value; OnPropertyChanged(); } }
        private bool _Allow_CO_BO_Modify = true;
        public bool Allow_CO_BO_Modify { get { return _Allow_CO_BO_Modify; } set { if (_Allow_CO_BO_Modify == value) return; _Allow_CO_BO_Modify = value; OnPropertyChanged(); } }
        private bool _Allow_Profit_Modify = true;
        public bool Allow_Profit_Modify { get { return _Allow_Profit_Modify; } set { if (_Allow_Profit_Modify == value) return; _Allow_Profit_Modify = value; OnPropertyChanged(); } }
        private bool _Allow_StopLoss_Modify = true;
        public bool Allow_StopLoss_Modify { get { return _Allow_StopLoss_Modify; } set { if (_Allow_StopLoss_Modify == value) return; _Allow_StopLoss_Modify = value; OnPropertyChanged(); } }
        private string _expLeg1 = string.Empty;
        public string expLeg1 { get { return _expLeg1; } set { if (string.Equals(_expLeg1, value)) return; _expLeg1 = value; OnPropertyChanged(); } }
        private string _expLeg2 = string.Empty;
        public string expLeg2 { get { return _expLeg2; } set { if (string.Equals(_expLeg2, value)) return; _expLeg2 = value; OnPropertyChanged(); } }
        private List<string> _transTypes;
        public List<string> TransTypes { get { return _transTypes; } set { if (Equals(_transTypes, value)) return; _transTypes = value; OnPropertyChanged(); } }
        /// <summary>
        /// This backing field is public, so assigning it directly skips the MppInfoText refresh
        /// that the property setter performs.
        /// </summary>
        public string _selectedTransType;
        public string selectedTransType { get { return _selectedTransType; }
            set 
            {
                if (string.Equals(_selectedTransType, value)) return;
                _selectedTransType = value;
                OnPropertyChanged();

                // The trade description is recomputed only when a scrip is loaded. A CE or PE
                // option type selects the option variant of the description, and any other type
                // selects the non-option variant, the same rule FillControls applies.
                if(value != null && CurrentScrip != null)
                {
                    if(CurrentScrip.ScripInfo.OptionType == EXCH_CODES.Comdty.CE.ToString()
                        || CurrentScrip.ScripInfo.OptionType == EXCH_CODES.Comdty.PE.ToString())
                    {
                        this.MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType) ;
                    }
                    else
                    {
                        this.MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType);
                    }
                }
            } }
        private string _OrderEntryTitle = MilaBex.ResourceString.Buy;
        public string OrderEntryTitle { get { return _OrderEntryTitle; } set { if (string.Equals(_OrderEntryTitle, value)) return; _OrderEntryTitle = value; OnPropertyChanged(); } }
        private ObservableCollection<string> _srcCustFirm;
        public ObservableCollection<string> srcCustFirm { get { return _srcCustFirm; } set { if (Equals(_srcCustFirm, value)) return; _srcCustFirm = value; OnPropertyChanged(); } }
        private string _selectedPcode = string.Empty;
        public string selectedPcode { get { return _selectedPcode; } set { if (string.Equals(_selectedPcode, value)) return; _selectedPcode = value; OnPropertyChanged(); } }
        /// <summary>
        /// Recomputed from the user data on every read rather than cached, so it reflects the
        /// segments enabled at the moment of binding.
        /// </summary>
        public List<string> EnabledExch { get { return NorenStores.userData.GetExchSegmentList(UFTConstants.OrderMode.Default); } }
        private string _auctionNumber;
        public string auctionNumber { get { return _auctionNumber; } set { if (string.Equals(_auctionNumber, value)) return; _auctionNumber = value; OnPropertyChanged(); } }
        private bool _showAucNum;
        public bool showAucNum { get { return _showAucNum; } set { if (_showAucNum == value) return; _showAucNum = value; OnPropertyChanged(); } }
        private bool allowModify = true;
        public bool AllowModify { get { return allowModify; } set { if (allowModify == value) return; allowModify = value; OnPropertyChanged(); } }
        private string _AccountId;
        public string AccountId { get { return _AccountId; } set { if (string.Equals(_AccountId, value)) return; _AccountId = value; OnPropertyChanged(); } }
        string _Exchange;
        public string Exchange
        {
            get { return _Exchange; }
            set
            {
                // Equal values return early, so callers that must force the cascade assign
                // string.Empty first. For example, if a new NSE scrip arrives while Exchange is
                // already NSE, the reset to empty is what lets the second assignment reload
                // products, trans types and dealers.
                if (string.Equals(_Exchange, value)) return;
                // A null is ignored, but string.Empty is accepted and runs the whole cascade with
                // an empty exchange.
                if (value == null) return;
                try
                {
                    _Exchange = value;
                    OnPropertyChanged();

                    // The modify and new-order paths differ only in the third GetProductTypes
                    // argument, false versus true. This matches the Modify_* and Buy/Sell cases of
                    // ClearAfterPlace.
                    if (IsModifyMode)
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(
                         EXCH_CODES.Comdty.AlgoPOV,
                         NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(
                        EXCH_CODES.Comdty.AlgoPOV,
                        NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    }

                    // Trans types depend on both IsBuy and Exchange, so the IsBuy setter repeats
                    // this lookup.
                    TransTypes = NorenStores.userData.GetTransTypes(IsBuy, Exchange);

                    // The first product and the first trans type become the defaults. Assigning
                    // selectedTransType also refreshes MppInfoText when a scrip is loaded.
                    if (ProdList.Count > 0)
                        SelectedProduct = ProdList[0];

                    if (TransTypes.Count > 0)
                        selectedTransType = TransTypes[0];

                    if (view != null)
                    {
                        view.clientSearchBox.SetExchange(Exchange);
                        view.scripSearchBox.ResetWatchScrip();
                        // The choice column of the three price-band editors is shown only when the
                        // exchange equals the NSE code.
                        view.paramEditBox1.IsChoiceColumnVisible = Exchange == EXCH_CODES.NSE.ToString() ? true : false;
                        view.paramEditBox2.IsChoiceColumnVisible = Exchange == EXCH_CODES.NSE.ToString() ? true : false;
                        view.paramEditBox3.IsChoiceColumnVisible = Exchange == EXCH_CODES.NSE.ToString() ? true : false;
                    }
                    // The customer/firm list is loaded with a null client code, so LoadCustType
                    // takes the client from the search box selection and derives a default
                    // participant code.
                    LoadCustType(Exchange, null, null);
                    // The dealer list is replaced for the new exchange, and its first entry
                    // becomes Exch_Pcode, which PlaceOrder and ModifyAlgoOrder use as the account
                    // for pro orders.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(Exchange);
                    if (ExchPcodeList.Count > 0)
                        Exch_Pcode = ExchPcodeList[0];
                }
                catch(Exception ex)
                {
                    // _Exchange has already been assigned at this point, so a throw partway
                    // through leaves the new exchange in place with only the lists set before the
                    // failure.
                    UFT_Helper.LogException(ex);
                }
            }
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
                // Changing direction re-fetches TransTypes. In modify mode the current selection
                // is kept, so the trans type loaded from the order survives when ClearAfterPlace
                // sets IsBuy.
                if (Equals(_IsBuy, value)) return;
                _IsBuy = value;
                OnPropertyChanged();
                TransTypes = NorenStores.userData.GetTransTypes(IsBuy, Exchange);
                if (TransTypes.Count > 0 && !IsModifyMode)
                    selectedTransType = TransTypes[0];
            }
        }
        /// <summary>
        /// Starts true. PlaceOrder and ModifyAlgoOrder branch only on IsCli to choose client or pro
        /// fields, while Validate checks IsPro for the pro account. The two flags are stored
        /// independently.
        /// </summary>
        bool _IsCli = true;
        public bool IsCli
        {
            get
            {
                return _IsCli;
            }
            set
            {
                if (Equals(_IsCli, value)) return;
                _IsCli = value;
                OnPropertyChanged();
            }
        }
        bool _IsPro;
        public bool IsPro
        {
            get
            {
                return _IsPro;
            }
            set
            {
                if (Equals(_IsPro, value)) return;
                _IsPro = value;
                OnPropertyChanged();
            }
        }
        string _Qty;
        public string Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                if (string.Equals(_Qty, value)) return;
                if (IsModifyMode)
                {
                    long qty = MilaBex.UFT_Convertor.GetLongValue(_Qty);
                }
                _Qty = value;
                OnPropertyChanged();
                long qty1 = MilaBex.UFT_Convertor.GetLongValue(Qty);
            }
        }
        string _Symbol;
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                if (string.Equals(_Symbol, value)) return;
                _Symbol = value;
                OnPropertyChanged();
            }
        }
        string _Token;
        public string Token
        {
            get
            {
                return _Token;
            }
            set
            {
                if (string.Equals(_Token, value)) return;
                _Token = value;
                OnPropertyChanged();
            }
        }
        string _AskPrice;
        public string AskPrice
        {
            get
            {
                return _AskPrice;
            }
            set
            {
                if (string.Equals(_AskPrice, value)) return;
                _AskPrice = value;
                OnPropertyChanged();
            }
        }
        string _BidPrice;
        public string BidPrice
        {
            get
            {
                return _BidPrice;
            }
            set
            {
                if (string.Equals(_BidPrice, value)) return;
                _BidPrice = value;
                OnPropertyChanged();
            }
        }
        string _AlgoType;
        public string AlgoType
        {
            get
            {
                return _AlgoType;
            }
            set
            {
                if (string.Equals(_AlgoType, value)) return;
                _AlgoType = value;
                OnPropertyChanged();
            }
        }
        bool _isModifyMode;
        /// <summary>
        /// Several paths read this flag: the Exchange setter picks the product list with it, IsBuy
        /// keeps the selection when it is set, Validate skips the OPTIDX rule, and
        /// OnBtnDefaultClick chooses modify over place.
        /// </summary>
        public bool IsModifyMode
        {
            get
            {
                return _isModifyMode;
            }
            set
            {
                if (_isModifyMode == value) return;
                _isModifyMode = value;
                OnPropertyChanged();
            }
        }
        private DateTime _startTime;
        /// <summary>
        /// Both times are converted with GetUnixTime and cast to int when the request is built.
        /// Validate rejects an end time that is not in the future or that falls before the start
        /// time.
        /// </summary>
        public DateTime StartTime { get { return _startTime; } set { if (DateTime.Equals(_startTime, value)) return; _startTime = value; OnPropertyChanged(); } }
        private DateTime _endTime;
        public DateTime EndTime { get { return _endTime; } set { if (DateTime.Equals(_endTime, value)) return; _endTime = value; OnPropertyChanged(); } }
        string _Price1;
        public string Price1
        {
            get
            {
                return _Price1;
            }
            set
            {
                if (string.Equals(_Price1, value)) return;
                _Price1 = value;
                OnPropertyChanged();
            }
        }
        string _Price2;
        public string Price2
        {
            get
            {
                return _Price2;
            }
            set
            {
                if (string.Equals(_Price2, value)) return;
                _Price2 = value;
                OnPropertyChanged();
            }
        }
        string _Price3;
        public string Price3
        {
            get
            {
                return _Price3;
            }
            set
            {
                if (string.Equals(_Price3, value)) return;
                _Price3 = value;
                OnPropertyChanged();
            }
        }
        string _Perc1;
        public string Perc1
        {
            get
            {
                return _Perc1;
            }
            set
            {
                if (string.Equals(_Perc1, value)) return;
                _Perc1 = value;
                OnPropertyChanged();
            }
        }
        string _Perc2;
        public string Perc2
        {
            get
            {
                return _Perc2;
            }
            set
            {
                if (string.Equals(_Perc2, value)) return;
                _Perc2 = value;
                OnPropertyChanged();
            }
        }
        string _Perc3;
        public string Perc3
        {
            get
            {
                return _Perc3;
            }
            set
            {
                if (string.Equals(_Perc3, value)) return;
                _Perc3 = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Rebuilt by Validate on every run and read by PlaceOrder and ModifyAlgoOrder, so a
        /// request reflects the price bands only if Validate ran just before it. OnBtnDefaultClick
        /// keeps that order.
        /// </summary>
        public ObservableCollection<PriceBandSpeed> pbs = new ObservableCollection<PriceBandSpeed>();
        string _mppInfTxt;
        public string MppInfoText
        {
            get
            {
                return _mppInfTxt;
            }
            set
            {
                if (string.Equals(_mppInfTxt, value)) return;
                _mppInfTxt = value;
                OnPropertyChanged();
            }
        }
        public AlgoPOVViewModel()
        {
            // Runs while view is still null, so only the non-view parts of the Buy case apply.
            // These are the product list, built with a null Exchange, the colours, the button
            // text, the flags and the title.
            ClearAfterPlace(UFTConstants.xf.Buy);
            // A default client id is taken only when the entity store exists and has at least one
            // account. Otherwise AccountId stays null.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            LoadDataAction = LoadData;
            ProdList = new List<string>();
            srcCustFirm = new ObservableCollection<string>();
            ExchPcodeList = new ObservableCollection<string>();
            // Only the commands that need no window are created here. SetOEwindow creates the
            // minimize and close commands once a view is attached.
            cmdDefaultBtn = new RelayCommand(() => OnBtnDefaultClick());
            cmdShowHideDepth = new RelayCommand(() => OnBtnShowDepthClick());
        }
        private void LoadData()
        {
            Clear();
        }
        /// <summary>
        /// Does nothing without a view. Otherwise it drops the current scrip and, if the search box
        /// still has a selection, reloads it through FillControls and resets the three price fields
        /// to the default display price.
        /// </summary>
        private void Clear()
        {
            if (view != null)
            {
                CurrentScrip = null;
                MarketWatchItem currItem = view.scripSearchBox.GetSelectedItem();
                if (currItem != null)
                {
                    this.Symbol = currItem.Trading_Symbol;
                    FillControls(currItem, true);
                    MilaBex.UFT_Convertor.IsBuyTransaction(GetTransType(), true);
                    this.Price1 = UFTConstants.default_display_price;
                    this.Price2 = UFTConstants.default_display_price;
                    this.Price3 = UFTConstants.default_display_price;
                }
                
            }
        }

        /// <summary>
        /// For NSE the result is the selected trans type text. Every other exchange maps IsBuy to
        /// the Buy or Sell resource string. PlaceOrder stores the default client under this value
        /// and OnScripSelectionchange looks it up the same way, so both sides must compute it
        /// identically.
        /// </summary>
        public string GetTransType()
        {
            if (this.Exchange == EXCH_CODES.NSE.ToString())
            {
                return this.selectedTransType;
            }
            else
            {
                if (this.IsBuy)
                {
                    return MilaBex.ResourceString.Buy;
                }
                else
                {
                    return MilaBex.ResourceString.Sell;
                }
            }
        }
        /// <summary>
        /// Requires an attached view. A null item, or an item without ScripInfo, clears the
        /// quantity and price editors and sets Token to empty. Otherwise the editors are bound to
        /// the scrip's data and Token is copied from it.
        /// </summary>
        public void FillControls(MarketWatchItem item, bool is_reset)
        {
            CurrentScrip = item;
            // The peek viewer is called even for a null item, so the viewer must accept null in
            // order to clear itself.
            view.GetScripPeakViewer().ShowScrip(item);
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                view.quantityEditBox.SetQtyScrip(CurrentScrip.ScripInfo);
                view.paramEditBox1.SetPriceScrip(CurrentScrip.ScripInfo);
                view.paramEditBox2.SetPriceScrip(CurrentScrip.ScripInfo);
                view.paramEditBox3.SetPriceScrip(CurrentScrip.ScripInfo);
                Token = item.Token;
            }
            else
            {
                view.quantityEditBox.SetQtyScrip((ScripData)null);
                view.paramEditBox1.SetPriceScrip((ScripData)null);
                view.paramEditBox2.SetPriceScrip((ScripData)null);
                view.paramEditBox3.SetPriceScrip((ScripData)null);
                Token = string.Empty;
            }

            // The null-conditionals cover both a null scrip and a scrip with null ScripInfo.
            if (CurrentScrip?.ScripInfo?.OptionType == EXCH_CODES.Comdty.CE.ToString()
                        || CurrentScrip?.ScripInfo?.OptionType == EXCH_CODES.Comdty.PE.ToString())
            {
                this.MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType);
            }
            else
            {
                this.MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType);
            }

            // Runs for null items too, passing the item unchanged to the default-quantity logic.
            DataValidator.SetDefaultQty(true, view.quantityEditBox, view.quantityEditBox, item, view, true, false);
        }
        /// <summary>
        /// Switches the form between its four modes. Buy and Sell unlock editing and request
        /// product types with true, while Modify_Buy and Modify_Sell lock AllowModify, request with
        /// false, force IsBuy and title the window Modify plus AqId. Any other value changes
        /// nothing.
        /// </summary>
        public void ClearAfterPlace(UFTConstants.xf orderType)
        {
            switch (orderType)
            {
                case UFTConstants.xf.Buy:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(
                       EXCH_CODES.Comdty.AlgoPOV,
                       NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    this.OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = MilaBex.ResourceString.Buy;
                    IsModifyMode = false;
                    // The Buy case always clears the auction flag, while the Sell case keeps it
                    // and uses it to decide how the scrip is re-selected.
                    showAucNum = false;
                    if (view != null)
                    {
                        view.scripSearchBox.SetScrip(this.Exchange, Token, true);
                        view.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        LoadCustType(this.Exchange, this.AccountId, null);
                    }
                    this.AllowModify = true;
                    OrderEntryTitle = MilaBex.ResourceString.Buy;

                    break;
                case UFTConstants.xf.Sell:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(
                      EXCH_CODES.Comdty.AlgoPOV,
                      NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    this.OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = MilaBex.ResourceString.Sell;
                    IsModifyMode = false;
                    if (view != null)
                    {
                        // For an auction scrip the current scrip object itself is passed back to
                        // the search box. Otherwise the scrip is looked up by exchange and token,
                        // and the last argument is true on this branch because showAucNum is false
                        // here.
                        if (showAucNum)
                        {
                            view.scripSearchBox.SetScrip(this.CurrentScrip, false);
                        }
                        else
                        {
                            view.scripSearchBox.SetScrip(this.Exchange, Token, !showAucNum);
                        }
                        view.clientSearchBox.SetAccount(AccountId, true, Exchange);
                        LoadCustType(this.Exchange, this.AccountId, null);
                    }
                    this.AllowModify = true;
                    OrderEntryTitle = MilaBex.ResourceString.Sell;
                    break;
                case UFTConstants.xf.Modify_Buy:
                    ProdList = AlgoQuickStore.GetProdListWithStarted(
                       EXCH_CODES.Comdty.AlgoPOV,
                       NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    this.OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = MilaBex.ResourceString.Modify;
                    // IsModifyMode must be set before IsBuy. The IsBuy setter resets
                    // selectedTransType to the first entry unless modify mode is on, which would
                    // overwrite the trans type loaded from the order.
                    IsModifyMode = true;
                    IsBuy = true;
                    showAucNum = false;
                    if (view != null)
                    {
                        // The client box is given an empty account, and LoadCustType receives
                        // string.Empty rather than null. It therefore queries dealers for an empty
                        // client code instead of falling back to the search box selection.
                        // OnEditSymbolClick sets the real account afterwards.
                        view.clientSearchBox.SetAccount(string.Empty, false, Exchange);
                        view.scripSearchBox.SetScrip(this.Exchange, Token, false);
                        LoadCustType(this.Exchange, string.Empty, null);
                    }
                    this.AllowModify = false;
                    OrderEntryTitle = MilaBex.ResourceString.Modify + AqId;
                    break;
                case UFTConstants.xf.Modify_Sell:
                    this.ProdList = AlgoQuickStore.GetProdListWithStarted(
                       EXCH_CODES.Comdty.AlgoPOV,
                       NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    this.OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = MilaBex.ResourceString.Modify;
                    IsModifyMode = true;
                    IsBuy = false;
                    showAucNum = false;
                    if (view != null)
                    {
                        view.clientSearchBox.SetAccount(string.Empty, false, Exchange);
                        view.scripSearchBox.SetScrip(this.Exchange, Token, false);
                        LoadCustType(this.Exchange, string.Empty, null);
                    }
                    this.AllowModify = false;
                    OrderEntryTitle = MilaBex.ResourceString.Modify + AqId;
                    break;
            }
        }
        /// <summary>
        /// Fills srcCustFirm and picks selectedPcode. A null client code reads the client from the
        /// search box. A null participant code derives a default from the saved customer type under
        /// UFTConstants.aazj, which defaults to 0, together with the enabled segments, and
        /// otherwise takes the first list entry. A given code is mapped back from its stored form.
        /// </summary>
        private void LoadCustType(string selExch, string selCpCode, string selPCode)
        {
            if (view == null) return;

            if (selCpCode == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(selExch, view.clientSearchBox.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(selExch, selCpCode);
            }

            if (selPCode == null)
            {
                // EMP with BSE enabled selects the BSE employee code, and AU with NSE enabled
                // selects AU. Both return before the list default is applied.
                CustType selectedCustType = (CustType)NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);
                if (selectedCustType == CustType.EMP && NorenStores.userData.EnabledSegSet.Contains(EXCH_CODES.BSE.ToString()))
                {
                    selectedPcode = EmployeeType.BSE.ToString();
                    return;
                }
                if (selectedCustType == CustType.AU && NorenStores.userData.EnabledSegSet.Contains(EXCH_CODES.NSE.ToString()))
                {
                    selectedPcode = EmployeeType.AU.ToString();
                    return;
                }
                // An empty customer/firm list makes this indexer throw. Inside the Exchange setter
                // that exception is caught and logged.
                selectedPcode = srcCustFirm[0];
            }
            else
            {
                if (selPCode == EmployeeType.BSE.ToString())
                {
                    selectedPcode = EmployeeType.BSE.ToString();
                    return;
                }
                // This reverses the mapping in PlaceOrder. A selected AU code is sent as the NSE
                // participant id, so a stored NSE code is shown again as AU. For example, an order
                // placed with AU and later edited comes back with selectedPcode AU.
                if (selPCode == EmployeeType.NSE.ToString())
                {
                    selectedPcode = EmployeeType.AU.ToString();
                    return;
                }
                selectedPcode = selPCode;
            }
        }
        /// <summary>
        /// bShowDefaultBtn doubles as a re-entry guard. It is cleared before any work and restored
        /// on a validation failure, after a modify, or when PlaceOrder reports failure. After a
        /// successful placement DoPostActionAfterPlaceOrder decides when it comes back.
        /// </summary>
        void OnBtnDefaultClick()
        {
            if (!bShowDefaultBtn) return;
            bShowDefaultBtn = false;

            // Validate must run first because it rebuilds pbs, which both send paths read.
            if (!Validate()) { bShowDefaultBtn = true; return; }
            if (IsModifyMode)
            {
                if (IsModifyMode)
                {
                    ModifyAlgoOrder();
                }
                bShowDefaultBtn = true;
            }
            else
            {
                if (!PlaceOrder())
                {
                    bShowDefaultBtn = true;
                }
            }
        }
        /// <summary>
        /// Must run before any method that dereferences view. It also binds the minimize and close
        /// commands that act on this window.
        /// </summary>
        internal void SetOEwindow(AlgoPOVOrderEntry oe)
        {
            view = oe;
            cmdMinimizeOE = new RelayCommand(() => OnMinimizeOEClick());
            cmdCloseOE = new RelayCommand(() => OnCloseOEClick());
        }
        /// <summary>
        /// Re-applies the client currently chosen in the search box for the current exchange and
        /// reloads the customer/firm list for that client.
        /// </summary>
        internal void OnResetCPClick()
        {
            string cpCode = view.clientSearchBox.__getSelectedViewId();
            view.clientSearchBox.SetClientId(cpCode, Exchange);
            LoadCustType(Exchange, cpCode, null);
        }
        /// <summary>
        /// Builds a market, day-validity request with a fill price of 0 from the form and the view,
        /// wraps it with token, times and price bands, and sends it. It returns false when scrip
        /// validation, the margin check or the user confirmation fails. FormatException and
        /// OverflowException are logged, and the post-place step still runs afterwards.
        /// </summary>
        private bool PlaceOrder()
        {
            PlaceOrderParams pop;
            AlgoQuicks aq;
            ScripData data = null;
            aq = new AlgoQuicks();
            pop = new PlaceOrderParams();

            if (CurrentScrip != null)
            {
                data = CurrentScrip.ScripInfo;
            }
            
            try
            {
                pop.TradingSymbol = Symbol;
                pop.ExchSeg = this.Exchange;
                pop.PriceType = MilaBex.ResourceString.PriceTypeMarket;
                pop.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, NorenConstants.UFTDataForm.AlgoPov);
                pop.OrdDuration = MilaBex.ResourceString.ValidityDay;
                // NSE converts the selected trans type text through GetLibTransType. Other
                // exchanges compare it to the Buy resource string, so any other text is sent as
                // Sell.
                if(this.Exchange == EXCH_CODES.NSE.ToString())
                {
                    pop.TransType = MilaBex.UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    pop.TransType = selectedTransType == MilaBex.ResourceString.Buy ? NorenConstants.Oms.Buy : NorenConstants.Oms.Sell;
                }

                pop.UserId = NorenStores.userData.LoggedInUser;
                pop.OrdSrc = NorenConstants.Oms.POV;
                pop.QtyToFill = view.quantityEditBox.GetQtyValue();
                pop.PriceToFill = 0; 
                pop.OrdRemarks = view.txtRemarks.Text;
                // Client orders take the account from the search box and derive the participant id
                // from selectedPcode. Pro orders use Exch_Pcode as the account, and Validate has
                // already rejected an empty Exch_Pcode when IsPro is set.
                if (IsCli)
                {
                    pop.AcctId = view.clientSearchBox.__getSelectedViewId();
                    pop.CustFirm = NorenConstants.Oms.CF;
                    if (selectedPcode == MilaBex.EmployeeType.BSE.ToString())
                    {
                        pop.ParticId = MilaBex.EmployeeType.BSE.ToString();
                    }
                    else if (selectedPcode == MilaBex.EmployeeType.AU.ToString())
                    {
                        pop.ParticId = MilaBex.EmployeeType.NSE.ToString();
                    }
                    else
                    {
                        // Without a special employee code the dealer is looked up for the exchange
                        // and account. An empty result calls ResetParticId on the params.
                        pop.ParticId = NorenStores.entityStore.GetDealer(Exchange, pop.AcctId);
                        if (string.IsNullOrEmpty(pop.ParticId))
                        {
                            pop.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        pop.AcctId = Exch_Pcode;
                    }
                    pop.CustFirm = NorenConstants.Oms.PR;
                }
                // Auction scrips replace the market price type with AX and attach the scrip's
                // auction number.
                if (showAucNum)
                {
                    pop.PriceType = NorenConstants.Oms.AX;
                    pop.AuNum = CurrentScrip.AuctionNum;
                }
                if (!(DataValidator.ValidateScrip(CurrentScrip, null)))
                {
                    return false;
                }
                // The margin check applies only when the shared order-entry window model has its
                // check-margin flag set, and it uses that model's status values.
                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked && !DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin,
                    NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
                {
                    return false;
                }
                // The user confirmation comes last, after all checks. A refusal returns false
                // before anything is sent.
                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(pop, Symbol))
                {
                    return false;
                }
                aq._PlaceOrder = pop;
                aq.Token = data.Token;
                DataValidator.SetTimeStamp(aq);
                aq.SrcUserId = NorenStores.userData.LoggedInUser;
                aq.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // The times are sent as Unix values truncated to int.
                aq.StartTime = (int)GeneralConvertor.GetUnixTime(StartTime);
                aq.EndTime = (int)GeneralConvertor.GetUnixTime(EndTime);
                // Each band's rupee value is converted to paisa using the scrip data. Its
                // percentage is parsed from the band description as a double and passed through
                // GetInPreci with two-decimal precision.
                foreach (var p in pbs)
                {
                    long price = MilaBex.PriceConvertor.ConvertRupeesToPaisa(p.Value, data);
                    var v = MilaBex.UFT_Convertor.GetDoubleValue(p.GetDescription());
                    aq.PriceBandSpeeds.Add(new AlgoPriceRangeSpeed() { Value = price, Perc = MilaBex.UFT_Convertor.GetInPreci(v, UFTConstants.PreciSession.TwoDouble) });
                }
                // The send does not wait. The acknowledgement or error arrives in OnOrderReceived.
                MilaBex.ReqBroker.PlaceAlgoOrder(aq, OnOrderReceived, data.InstrumentName, AlgoType);
                lastUsedremark = view.txtRemarks.Text;
                if (!IsPro)
                {
                    // The default client is remembered for non-pro orders only, keyed by exchange
                    // and GetTransType, which is the key OnScripSelectionchange reads back.
                    NorenStores.entityStore.StoreDefCliId(pop.ExchSeg, GetTransType(), pop.AcctId);
                }
            }
            catch (System.FormatException ex)
            {
                UFT_Helper.LogException(ex);
            }
            catch (OverflowException oe)
            {
                UFT_Helper.LogException(oe);
            }
            DoPostActionAfterPlaceOrder();
            return true;
        }
        /// <summary>
        /// Only Buy and Sell are handled here. Both reapply the matching ClearAfterPlace case, and
        /// other values are ignored.
        /// </summary>
        public void OnOrderSegmentChange(UFTConstants.xf orderType)
        {
            switch (orderType)
            {
                case UFTConstants.xf.Buy:
                    OE_Color = UFTConstants.BuyColor;
                    ClearAfterPlace(UFTConstants.xf.Buy);
                    break;
                case UFTConstants.xf.Sell:
                    OE_Color = UFTConstants.SellColor;
                    ClearAfterPlace(UFTConstants.xf.Sell);
                    break;
            }
        }
        /// <summary>
        /// Loads a scrip picked from the search box. A null or blank row resets the form and
        /// returns false. Otherwise it fills prices and auction data, applies the Buy or Sell
        /// layout and restores the remembered default client, then returns true.
        /// </summary>
        public bool OnScripSelectionchange(MarketWatchItem s, bool isBuy)
        {
            if (s == null || s.IsBlankRow)
            {
                // A blank pick resets title, remarks and times through SetOEBtnTitle, empties the
                // exchange and its combo, and clears the scrip editors.
                SetOEBtnTitle(AlgoType, true);
                Exchange = string.Empty;
                view.exchange_combo.SelectedIndex =-1;
                FillControls(null, false);
                view.scripSearchBox.ResetWatchScrip();
                view.exchange_combo.Focus();
                return false;
            }
            // The reset to empty forces the Exchange cascade even when the new scrip is on the
            // same exchange as the old one.
            Exchange = string.Empty;
            Exchange = s.Exchange;
            Symbol = s.Trading_Symbol;
            // Best ask and bid are converted with the scrip's precision points. This reads
            // s.ScripInfo without a null check.
            AskPrice = UFT_Helper.GetPriceAsDouble(s.AskPrice1, s.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(s.BidPrice1, s.ScripInfo.PreciPoints).ToString();
            auctionNumber = s.AuctionNum.ToString();
            showAucNum = s.bIsAuScrip;
            // FillControls must run before ClearAfterPlace, because the Sell case re-selects the
            // scrip from CurrentScrip or Token.
            FillControls(s, false);
            if (isBuy)
            {
                ClearAfterPlace(UFTConstants.xf.Buy);
            }
            else
            {
                ClearAfterPlace(UFTConstants.xf.Sell);
            }
            // The remembered default client overrides whatever account ClearAfterPlace applied,
            // and the customer/firm list is reloaded for it.
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, GetTransType());
            view.clientSearchBox.SetAccount(AccountId, true, Exchange);
            LoadCustType(Exchange, AccountId, null);
            view.quantityEditBox.Focus();
            return true;
        }

        /// <summary>
        /// Either closes the window, clearing the account under 2FA, or keeps it open. In the
        /// second case the client box is reset or restored, and the button stays disabled until a
        /// delayed callback, passed 150, re-enables it, focuses the quantity box and empties it.
        /// </summary>
        public void DoPostActionAfterPlaceOrder()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                view.quantityEditBox.Text = string.Empty;
                view.Close();
                if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
                {
                    AccountId = string.Empty;
                    view.clientSearchBox.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;
                string lastAccountId = NorenStores.entityStore.GetSelectedClientId();
                if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
                {
                    // Under 2FA the last client is restored only if one exists and exchanges are
                    // assigned. Otherwise the client box goes back to its default.
                    if (string.IsNullOrEmpty(lastAccountId) || !NorenStores.entityStore.bAssignExchanges)
                    {
                        view.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        view.clientSearchBox.SetAccount(lastAccountId, true, Exchange);
                        LoadCustType(Exchange, lastAccountId, null);
                    }
                    view.clientSearchBox.aiip();
                }
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, () =>
                {
                    bShowDefaultBtn = true;
                    System.Windows.Input.FocusManager.SetFocusedElement(view, view.quantityEditBox);
                    System.Windows.Input.Keyboard.Focus(view.quantityEditBox);
                    view.quantityEditBox.Text = string.Empty;
                });
            }
        }
        /// <summary>
        /// Builds the same request as PlaceOrder without the auction, scrip and margin checks, then
        /// adds the order number and account from CurrentObItem. A declined confirmation returns
        /// before view.Close, so the window stays open. Every other path closes it.
        /// </summary>
        private void ModifyAlgoOrder()
        {
            ScripData data = null;
            AlgoQuicks aq = new AlgoQuicks();
            PlaceOrderParams pop = new PlaceOrderParams();

            if (CurrentScrip != null)
            {
                data = CurrentScrip.ScripInfo;
            }
            try
            {
                pop.TradingSymbol = Symbol;
                pop.ExchSeg = this.Exchange;
                pop.PriceType = MilaBex.ResourceString.PriceTypeMarket;
                pop.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, NorenConstants.UFTDataForm.AlgoPov);
                pop.OrdDuration = MilaBex.ResourceString.ValidityDay;
                if (this.Exchange == EXCH_CODES.NSE.ToString())
                {
                    pop.TransType = MilaBex.UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    pop.TransType = selectedTransType == MilaBex.ResourceString.Buy ? NorenConstants.Oms.Buy : NorenConstants.Oms.Sell;
                }
                pop.UserId = NorenStores.userData.LoggedInUser;
                pop.OrdSrc = NorenConstants.Oms.POV;
                pop.QtyToFill = view.quantityEditBox.GetQtyValue();
                pop.PriceToFill = 0;
                pop.OrdRemarks = view.txtRemarks.Text;
                if (IsCli)
                {
                    pop.AcctId = view.clientSearchBox.__getSelectedViewId();
                    pop.CustFirm = NorenConstants.Oms.CF;
                    if (selectedPcode == MilaBex.EmployeeType.BSE.ToString())
                    {
                        pop.ParticId = MilaBex.EmployeeType.BSE.ToString();
                    }
                    else if (selectedPcode == MilaBex.EmployeeType.AU.ToString())
                    {
                        pop.ParticId = MilaBex.EmployeeType.NSE.ToString();
                    }
                    else
                    {
                        pop.ParticId = NorenStores.entityStore.GetDealer(Exchange, pop.AcctId);
                        if (string.IsNullOrEmpty(pop.ParticId))
                        {
                            pop.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        pop.AcctId = Exch_Pcode;
                    }
                    pop.CustFirm = NorenConstants.Oms.PR;
                }
                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(pop, Symbol))
                {
                    return;
                }
                aq._PlaceOrder = pop;
                aq.Token = data.Token;
                DataValidator.SetTimeStamp(aq);
                aq.SrcUserId = NorenStores.userData.LoggedInUser;
                aq.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                aq.StartTime = (int)GeneralConvertor.GetUnixTime(StartTime);
                aq.EndTime = (int)GeneralConvertor.GetUnixTime(EndTime);
                foreach (var p in pbs)
                {
                    long price = MilaBex.PriceConvertor.ConvertRupeesToPaisa(p.Value, data);
                    var v = MilaBex.UFT_Convertor.GetDoubleValue(p.GetDescription());
                    aq.PriceBandSpeeds.Add(new AlgoPriceRangeSpeed() { Value = price, Perc = MilaBex.UFT_Convertor.GetInPreci(v, UFTConstants.PreciSession.TwoDouble) });
                }
                // CurrentObItem must be set, as OnEditSymbolClick does. The order number text is
                // parsed with GetULongValue.
                aq.AqId = MilaBex.UFT_Convertor.GetULongValue(CurrentObItem.OrderNum);
                aq.SrcAcctId = CurrentObItem.Account;
                MilaBex.ReqBroker.ModifyAlgoOrder(aq, OnOrderReceived, AlgoType);

                // The order message is shown right after sending, with the default display price
                // in place of a price.
                UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, data.TradingSymbol, view.quantityEditBox.Text, UFTConstants.default_display_price);
            }
            catch (FormatException fex)
            {
                UFT_Helper.LogException(fex);
            }
            catch (OverflowException oe)
            {
                UFT_Helper.LogException(oe);
            }
            view.Close();
        }
        /// <summary>
        /// Runs ordered checks. The first failure focuses the field when it has one, shows a
        /// message and returns false. As a side effect it rebuilds pbs from the three price-band
        /// rows and re-checks each band price.
        /// </summary>
        public bool Validate()
        {
            bool isBuy = true;
            if (string.IsNullOrWhiteSpace(Exchange))
            {
                view.exchange_combo.Focus();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Please_select_Exchange, IconType.EXCLAMATION);
                return false;
            }
            if (!NorenStores.algoQuickStore.IsExchProductAllowed(EXCH_CODES.Comdty.AlgoPOV, Exchange))
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.there_is_no_permission_for_AlgoPOV_action + Exchange + ResourceString.please_select_another_Exchange);
                return false;
            }
            if (CurrentScrip == null)
            {
                view.scripSearchBox.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Script_is_not_properly_loaded__Please_reselect);
                return false;
            }
            if (CurrentScrip.ScripInfo.OptionType == MilaBex.ResourceString.IN)
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, "");
                return false;
            }
            // Compared as Unix times against the current time, so an end time equal to now is
            // rejected.
            if (GeneralConvertor.GetUnixTime(EndTime) <= GeneralConvertor.GetUnixTime(System.DateTime.Now))
            {
                view.endTimeEdit.Focus();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.End_Time_cannot_be_earlier_than_Current_Time);
                return false;
            }
            // An end time equal to the start time passes. Only an end time earlier than the start
            // fails.
            if (EndTime < StartTime)
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Start_Value_cannot_be_greater_than_End_Value);
                return false;
            }
            // isBuy is true only when the selected trans type text equals the Buy resource string.
            // On NCOMDTY anything else is refused as a sell.
            isBuy = selectedTransType == ResourceString.Buy ? true : false;
            if (this.Exchange == EXCH_CODES.NCOMDTY.ToString() && !isBuy)
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Sell_Option_is_not_allowed_in_Commodity);
                return false;
            }
            if (IsCli)
            {
                if (!view.clientSearchBox.ValidateSelection(view))
                {
                    return false;
                }
            }
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Please_select_Account_ID);
                return false;
            }
            if (!view.scripSearchBox.Validate(view, ResourceString.Quantity))
            {
                return false;
            }
            if (view.exchange_combo.SelectedItem == null)
            {
                view.exchange_combo.Focus();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Please_select_Exchange_in_Orderentry);
                return false;
            }
            // The OPTIDX instrument rule applies only to new orders. Modifications skip it.
            if (!IsModifyMode && CurrentScrip.ScripInfo.InstrumentName == UFTConstants.OPTIDX)
            {
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Only_Future_contracts_are_allowed_to_place_Order);
                return false;
            }
            if (!DataValidator.IsTradableInstrument(CurrentScrip.ScripInfo, view))
            {
                return false;
            }
            if (string.IsNullOrEmpty(SelectedProduct))
            {
                view.productCombo.Focus();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.must_select_product);
                return false;
            }
            if (!DataValidator.ValidateQty(view.quantityEditBox.Text, CurrentScrip.ScripInfo, view.quantityEditBox, view, ApiConstant.ORD_PRIOD_DRY))
            {
                return false;
            }
            // Cleared first so bands from an earlier attempt cannot carry over. The count check
            // below relies on the three row checks having added entries.
            pbs.Clear();
            // Each row is checked with the row before it, and null for the first. The price editor
            // is paired with its percentage editor (1 with 4, 2 with 5, 3 with 6).
            if (!Validate(view.paramEditBox1, view.paramEditBox4, UFTConstants.PBS1_NAME, null))
            {
                return false;
            }
            if (!Validate(view.paramEditBox2, view.paramEditBox5, UFTConstants.PBS2_NAME, view.paramEditBox1))
            {
                return false;
            }
            if (!Validate(view.paramEditBox3, view.paramEditBox6, UFTConstants.PBS3_NAME, view.paramEditBox2))
            {
                return false;
            }
            if (pbs.Count == 0)
            {
                view.paramEditBox1.Focus();
                UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.must_enter_atleast_one_pbs_details);
                return false;
            }
            // Band index maps to editor for focus and messages: 0 to box 1, 1 to box 2, 2 to box
            // 3, and any higher index falls back to box 1. The message numbers the band as index
            // plus one.
            for (int i = 0; i < pbs.Count; i++)
            {
                UTF_EditBox currentPriceRangeSpeed = view.paramEditBox1;
                if (i == 1)
                {
                    currentPriceRangeSpeed = view.paramEditBox2;
                }
                else if (i == 2)
                {
                    currentPriceRangeSpeed = view.paramEditBox3;
                }
                if (!DataValidator.ValidatePrice(pbs[i].Value.ToString(), CurrentScrip, currentPriceRangeSpeed, view, $"enter valid Price for PBS {(i + 1)}"))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Resets per-order state for a fresh form: order item, expiry legs, algo type, product,
        /// account, remarks, flags, prices, percentages and times. The empty catch swallows any
        /// exception, so a failure partway leaves the later fields unreset.
        /// </summary>
        public void SetOEBtnTitle(string strAlgoType, bool isNew)
        {
            CurrentObItem = null;
            expLeg1 = string.Empty;
            expLeg2 = string.Empty;
            AlgoType = strAlgoType;
            try
            {
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }
                if (NorenStores.entityStore != null)
                {
                    string lastAccountId = NorenStores.entityStore.GetSelectedClientId();
                    // Under 2FA without assigned exchanges the account is cleared and the client
                    // box reset. Otherwise the entity store's selected client is reused.
                    if (NorenStores.Noren_ApiMain.bIs2FAEnabled && !NorenStores.entityStore.bAssignExchanges)
                    {
                        AccountId = string.Empty;
                        view.clientSearchBox.ResetToDefault();
                    }
                    else
                    {
                        AccountId = lastAccountId;
                    }
                }
                view.txtRemarks.Text = string.Empty;
                if (UFT_Stores.OrdersStore.KeepLastRemarks)
                {
                    view.txtRemarks.Text = lastUsedremark;
                }
                AqId = string.Empty;
                Allow_CO_BO_Modify = true;
                Allow_Profit_Modify = true;
                Allow_StopLoss_Modify = true;
                bShowDefaultBtn = true;
                showAucNum = false;
                auctionNumber = null;
                Price1 = UFTConstants.default_display_price;
                Price2 = UFTConstants.default_display_price;
                Price3 = UFTConstants.default_display_price;
                Perc1 = UFTConstants.default_display_price;
                Perc2 = UFTConstants.default_display_price;
                Perc3 = UFTConstants.default_display_price;

                // Start and end times are taken from the store's configured product times for
                // AlgoPOV.
                StartTime = NorenStores.algoQuickStore.GetProductTime(EXCH_CODES.Comdty.AlgoPOV, true);
                EndTime = NorenStores.algoQuickStore.GetProductTime(EXCH_CODES.Comdty.AlgoPOV, false);
                // A new form applies the default client/pro mode to the buttons. Otherwise client
                // mode is forced and the participant code is emptied.
                if (isNew)
                {
                    UFT_Helper.ApplyDefaultOrderMode(view.btnCli, view.btnPro, view.panelClient);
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
        /// <summary>
        /// The parameter shadows the IsBuy property, so only the argument decides which search key
        /// is used. The sell path also clears both expiry legs.
        /// </summary>
        public void SetOrderEntryVisibilityAfterRefresh(bool IsBuy)
        {
            if (IsBuy)
            {
                view.scripSearchBox.SetSearchKey(ResourceString.POV_Challenge);
            }
            else
            {
                expLeg1 = string.Empty; expLeg2 = string.Empty;
                view.scripSearchBox.SetSearchKey(ResourceString.POV_Target);
            }
        }
        private void OnOrderReceived(IExtensible resp, bool IsErr, byte[] bcontents, byte[] req)
        {
            // Callbacks are marshalled onto the UI dispatcher with Invoke, so the calling thread
            // blocks until the handler has updated the UI.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsErr)
                {
                    // On an error the raw request bytes are passed to CheckForErrCode with the
                    // AlgoPOV label, and nothing else is shown.
                    NorenUtils.CheckForErrCode(req, ResourceString.AlgoPOV);
                    return;
                }
                AlgoQuicksAck algoQuicksAck = resp as AlgoQuicksAck;
                // A successful ack only logs the AqId. A rejection logs it with the reason and
                // also shows a message box on this window.
                if (algoQuicksAck.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage(ResourceString.Order_placed_successfull + algoQuicksAck.AqId.ToString(), ResourceString.AlgoPOV);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(ResourceString.Order_rejected_with + algoQuicksAck.AqId.ToString() + ResourceString.Reason + algoQuicksAck.RejReason, ResourceString.AlgoPOV);
                    UFT_Helper.ShowMessageBox(view, ResourceString.Validation_Failed, ResourceString.Error_while_sending_Orders + algoQuicksAck.RejReason);
                }
            });
        }
        /// <summary>
        /// Loads an order-book row for modification. The order of steps matters: modify mode is set
        /// first so trans types are kept, and the exchange is emptied then set to force its
        /// cascade. AqId precedes ClearAfterPlace so the title includes it, and the client and
        /// product are applied after ClearAfterPlace because that call empties the client box.
        /// </summary>
        public bool OnEditSymbolClick(AlgoOrderBookItem item, bool bIsBuy)
        {
            IsModifyMode = true;
            IsCli = true;
            CurrentScrip = null;
            this.CurrentObItem = item;
            // The scrip editors are bound from the row's market-watch item before the exchange
            // cascade runs, which resets the watch scrip in the search box.
            FillControls(item.mwItem, false);
            Exchange = string.Empty;
            this.AqId = item.OrderNum;
            this.Exchange = item.Exchange;
            this.Symbol = item.TradingSymbol;
            this.selectedTransType = item.TransactionType;

            // Expiry dates for the two spread legs are resolved only when the row carries a
            // market-watch item.
            if (item.mwItem != null)
            {
                expLeg1 = ScripsStore.GetExpiryDate(item.mwItem.Exchange, item.mwItem.ScripInfo.SpreadTradingSymbolLeg1);
                expLeg2 = ScripsStore.GetExpiryDate(item.mwItem.Exchange, item.mwItem.ScripInfo.SpreadTradingSymbolLeg2);
            }

            Qty = item.Quantity.ToString();
            // Any failure while copying the band prices and percentages is swallowed, leaving the
            // remaining fields as they were.
            try
            {
                Price1 = item.PovPrice1.ToString();
                Perc1 = item.PovPerct1.ToString();
                Price2 = item.PovPrice2.ToString();
                Perc2 = item.PovPerct2.ToString();
                Price3 = item.PovPrice3.ToString();
                Perc3 = item.PovPerct3.ToString();
            }catch{}
            this.AccountId = item.Account;
            this.StartTime = item.StartDateTime;
            this.EndTime = item.EndDateTime;
            ClearAfterPlace(bIsBuy ? UFTConstants.xf.Modify_Buy : UFTConstants.xf.Modify_Sell);
            // CF rows are client orders: the client button is checked, the account is shown, and
            // the participant code is mapped back through LoadCustType. Other rows are treated as
            // pro, with the row's account as Exch_Pcode.
            if (item.CustFirm == NorenConstants.Oms.CF)
            {
                view.btnCli.IsChecked = true;
                view.clientSearchBox.SetAccount(item.Account, false, this.Exchange);
                LoadCustType(this.Exchange, item.Account, item.PCode);
            }
            else
            {
                view.btnPro.IsChecked = true;
                Exch_Pcode = item.Account;
            }
            // Set last because the Exchange cascade had already picked the first product. This
            // makes the order's own product win.
            SelectedProduct = item.Product;
            view.txtRemarks.Text = item.OrdRemarks;
            view.quantityEditBox.Focus();
            return true;
        }
        /// <summary>
        /// Toggles the market depth panel of the window's scrip peek viewer.
        /// </summary>
        void OnBtnShowDepthClick()
        {
            this.view.GetScripPeakViewer().ShowHideDepth();
        }
        void OnMinimizeOEClick()
        {
            // Only minimizes the window, so all form state is kept.
            view.WindowState = WindowState.Minimized;
        }
        void OnCloseOEClick()
        {
            view.Close();
        }
    }
}
