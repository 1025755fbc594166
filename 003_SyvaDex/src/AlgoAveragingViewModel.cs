/*
 * Holds the state and logic behind a WPF window for entering and modifying algo orders, in a scalp
 * form (panel name "SC") or the other form that clearUIwrtSpos selects. Form fields are
 * change-notifying properties, and some setters cascade: Exchange reloads product,
 * transaction-type, client and dealer lists, and selectedTransType and IsDownDirection together
 * decide bAllowSLPrice. The window attaches itself through SetOrderEntryObj, and most methods use
 * it afterwards. A scrip arrives through AfterSelectionChange or LoadMWData, and ClearUI and
 * clearUIwrtSpos reset the form for buy, sell or modify. The default button runs PlaceOrder
 * validation, then NewAlgoOrder or ModifyOrder sends a request through ReqBroker, and
 * AlgoQuickReply handles the answer on the UI thread.
 */
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static MilaBex.PriceConvertor;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFTConstants;
using static SyvaDex.ExchProd_Data;
using OmsProtos;

namespace SyvaDex 
{
    
    public sealed partial class AlgoAveragingViewModel : BaseWinViewModel
    {
        #region Constructor
        /// <summary>
        /// Builds the initial buy-mode state, picks the selected client when the entity store has
        /// accounts, and wires the default and depth commands. The minimize and close commands are
        /// created later in SetOrderEntryObj.
        /// </summary>
        public AlgoAveragingViewModel()
        {
            // ClearUI runs here before any window is attached, so its OrderEntryObj branch is
            // skipped and only view-model properties change.
            ClearUI(xf.Buy);
            // entityStore can still be null at this point, so the null check keeps construction
            // from throwing before the stores are loaded.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            // Lets outside code trigger LoadMWData through the public LoadMWStocks delegate
            // without calling the private method directly.
            LoadMWStocks = LoadMWData;
            this.ProdList = new List<string>();
            this.srcCustFirm = new ObservableCollection<string>();
            this.ExchPcodeList = new ObservableCollection<string>();
            // Only these two commands exist after construction. cmdMinimizeOE and cmdCloseOE stay
            // null until SetOrderEntryObj, because their handlers act on the window.
            this.cmdDefaultBtn = new RelayCommand(ButtonDefaultClicked);
            this.cmdShowHideDepth = new RelayCommand(ButtonShowHideDepthClicked);
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The order-entry window this view model drives. It is null until SetOrderEntryObj is
        /// called, and many methods below dereference it without a check, so it must be attached
        /// before they run.
        /// </summary>
        private AlgoAveragingOE OrderEntryObj;
        /// <summary>
        /// Public delegate pointed at LoadMWData by the constructor.
        /// </summary>
        public System.Action LoadMWStocks;
        private bool _OrderMarginEnabled = true;
        private string _AqId;
        private string _WinTitle;
        /// <summary>
        /// Doubles as a re-entry guard. ButtonDefaultClicked returns at once while it is false and
        /// clears it while an order is being validated and sent.
        /// </summary>
        private bool _bShowDefaultBtn = true;
        private bool _bShowAvgPrice = true;
        private MarketWatchItem _CurrentScrip;
        private AlgoOrderBookItem _CurrentObItem;
        private string _Exch_Pcode = string.Empty;
        private System.Collections.ObjectModel.ObservableCollection<string> _ExchPcodeList;

        private RelayCommand _cmdAmtToQtyCalc;
        private RelayCommand _cmdDefaultBtn;
        private RelayCommand _cmdShowHideDepth;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;
        private System.Windows.Media.Brush _OE_Color = UFTConstants.BuyColor;
        private string _PlaceBtnText = "PLACE\nBUY";
        private List<string> _ProdList;
        private string _SelectedProduct;
        private bool _Allow_CO_BO_Modify = true;
        private bool _Allow_Profit_Modify = true;
        private bool _Allow_StopLoss_Modify = true;
        private string _expLeg1 = string.Empty;
        private string _expLeg2 = string.Empty;
        private List<string> _TransTypes;
        /// <summary>
        /// This public backing field can be written directly, which skips the setter, its
        /// PropertyChanged event and its IsDownDirection and bAllowSLPrice updates.
        /// </summary>
        public string _selectedTransType;
        private string _OrderEntryTitle;
        private string _WinName;
        private ObservableCollection<string> _srcCustFirm;
        private string _selectedPcode = string.Empty;
        private string _auctionNumber;
        private bool _showAucNum;
        private string _AvgQty;
        private bool _AllowModify = true;
        private string _AccountId;
        private string _Exchange;
        /// <summary>
        /// Writing this public field directly skips the IsBuy setter, so TransTypes is not
        /// reloaded.
        /// </summary>
        public bool _IsBuy;
        private bool _IsCli = true;
        private bool _IsPro;
        private bool _IsAtMkt = true;
        private bool _IsAvgStart;
        private string _SLPrice;
        private string _AvgEntryPrice;
        private string _AvgStartPrice;
        private string _ProfitPrice;
        private string _Qty;
        private string _Symbol;
        private string _Token;
        private string _AskPrice;
        private string _BidPrice;
        private string _AlgoType;
        /// <summary>
        /// Writing these public fields directly skips the cross-updates between IsDownDirection and
        /// bAllowSLPrice in their setters.
        /// </summary>
        public bool _IsDownDirection;
        public bool _bAllowSLPrice = true;
        /// <summary>
        /// Switches ClearUI, the Exchange and IsBuy setters, PlaceOrder and ButtonDefaultClicked
        /// between the new-order and modify paths.
        /// </summary>
        private bool _IsModifyMode = false;
        private bool _IsScalp;
        private bool _IsTriggStop;
        private DateTime _StartTime;
        private DateTime _EndTime;
        private string _LabelAvgQty = "Qty";
        private string _LabelRdoBtn = "Trail At";
        private string _MppInfoText;
        /// <summary>
        /// The remarks text of the last order sent by NewAlgoOrder. clearUIwrtSpos puts it back
        /// into the remarks box when OrdersStore.KeepLastRemarks is set.
        /// </summary>
        private string _LastRemarks;
        
        #endregion

        #region Properties
        /// <summary>
        /// The setters below compare with the stored value and return early when it is unchanged.
        /// PropertyChanged, and any cascade a setter starts, therefore runs only on a real change.
        /// </summary>
        public string WinTitle
        {
            get { return _WinTitle; }
            set
            {
                if (string.Equals(_WinTitle, value)) return;
                _WinTitle = value;
                OnPropertyChanged("WinTitle");
            }
        }

        public RelayCommand cmdAmtToQtyCalc
        {
            get { return _cmdAmtToQtyCalc; }
            set
            {
                if (object.Equals(_cmdAmtToQtyCalc, value)) return;
                _cmdAmtToQtyCalc = value;
                this.OnPropertyChanged("cmdAmtToQtyCalc");
            }
        }

        public RelayCommand cmdShowHideDepth
        {
            get { return _cmdShowHideDepth; }
            set
            {
                if (object.Equals(_cmdShowHideDepth, value)) return;
                _cmdShowHideDepth = value;
                this.OnPropertyChanged("cmdShowHideDepth");
            }
        }

        public bool OrderMarginEnabled
        {
            get { return _OrderMarginEnabled; }
            set
            {
                if (_OrderMarginEnabled == value)
                    return;
                _OrderMarginEnabled = value;
                OnPropertyChanged("OrderMarginEnabled");
            }
        }

        public string AqId
        {
            get { return _AqId; }
            set
            {
                if (string.Equals(_AqId, value)) return;
                _AqId = value;
                this.OnPropertyChanged("AqId");
            }
        }

        /// <summary>
        /// ButtonDefaultClicked and ButtonClosedClicked toggle this to stop a second submit while
        /// one is in progress.
        /// </summary>
        public bool bShowDefaultBtn
        {
            get { return _bShowDefaultBtn; }
            set
            {
                if (_bShowDefaultBtn == value)
                    return;
                _bShowDefaultBtn = value;
                OnPropertyChanged("bShowDefaultBtn");
            }
        }

        public bool bShowAvgPrice
        {
            get { return _bShowAvgPrice; }
            set
            {
                if (_bShowAvgPrice == value)
                    return;
                _bShowAvgPrice = value;
                OnPropertyChanged("bShowAvgPrice");
            }
        }

        /// <summary>
        /// Set by LoadScripData. When it is null, PlaceOrder rejects the order and NewAlgoOrder and
        /// ModifyOrder have no ScripData to read a token from.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _CurrentScrip; }
            set
            {
                if (object.Equals(_CurrentScrip, value)) return;
                _CurrentScrip = value;
                this.OnPropertyChanged("CurrentScrip");
            }
        }

        /// <summary>
        /// The order book entry being modified. ModifyOrder reads its OrderNum, Account and
        /// TransactionType, so it must be set before a modify is submitted. clearUIwrtSpos resets
        /// it to null.
        /// </summary>
        public AlgoOrderBookItem CurrentObItem
        {
            get { return _CurrentObItem; }
            set
            {
                if (object.Equals(_CurrentObItem, value)) return;
                _CurrentObItem = value;
                this.OnPropertyChanged("CurrentObItem");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> ExchPcodeList
        {
            get { return _ExchPcodeList; }
            set
            {
                if (object.Equals(_ExchPcodeList, value)) return;
                _ExchPcodeList = value;
                this.OnPropertyChanged("ExchPcodeList");
            }
        }

        /// <summary>
        /// Own-firm account used as AcctId for pro orders. The Exchange setter fills it with the
        /// first dealer for the exchange, and PlaceOrder rejects a pro order when it is empty.
        /// </summary>
        public string Exch_Pcode
        {
            get { return _Exch_Pcode; }
            set
            {
                if (string.Equals(_Exch_Pcode, value)) return;
                _Exch_Pcode = value;
                this.OnPropertyChanged("Exch_Pcode");
            }
        }

        public RelayCommand cmdDefaultBtn
        {
            get { return _cmdDefaultBtn; }
            set
            {
                if (object.Equals(_cmdDefaultBtn, value)) return;
                _cmdDefaultBtn = value;
                this.OnPropertyChanged("cmdDefaultBtn");
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get { return _cmdMinimizeOE; }
            set
            {
                if (object.Equals(_cmdMinimizeOE, value)) return;
                _cmdMinimizeOE = value;
                this.OnPropertyChanged("cmdMinimizeOE");
            }
        }


        public RelayCommand cmdCloseOE
        {
            get { return _cmdCloseOE; }
            set
            {
                if (object.Equals(_cmdCloseOE, value)) return;
                _cmdCloseOE = value;
                this.OnPropertyChanged("cmdCloseOE");
            }
        }

        public System.Windows.Media.Brush OE_Color
        {
            get { return _OE_Color; }
            set
            {
                if (object.Equals(_OE_Color, value)) return;
                _OE_Color = value;
                this.OnPropertyChanged("OE_Color");
            }
        }

        public string PlaceBtnText
        {
            get { return _PlaceBtnText; }
            set
            {
                if (string.Equals(_PlaceBtnText, value)) return;
                _PlaceBtnText = value;
                this.OnPropertyChanged("PlaceBtnText");
            }
        }

        public List<string> ProdList
        {
            get { return _ProdList; }
            set
            {
                if (object.Equals(_ProdList, value)) return;
                _ProdList = value;
                this.OnPropertyChanged("ProdList");
            }
        }

        public string SelectedProduct
        {
            get { return _SelectedProduct; }
            set
            {
                if (string.Equals(_SelectedProduct, value)) return;
                _SelectedProduct = value;
                OnPropertyChanged("SelectedProduct");
            }
        }

        public bool Allow_CO_BO_Modify
        {
            get { return _Allow_CO_BO_Modify; }
            set
            {
                if (_Allow_CO_BO_Modify == value)
                    return;
                _Allow_CO_BO_Modify = value;
                OnPropertyChanged("Allow_CO_BO_Modify");
            }
        }

        public bool Allow_Profit_Modify
        {
            get { return _Allow_Profit_Modify; }
            set
            {
                if (_Allow_Profit_Modify == value)
                    return;
                _Allow_Profit_Modify = value;
                OnPropertyChanged("Allow_Profit_Modify");
            }
        }

        public bool Allow_StopLoss_Modify
        {
            get { return _Allow_StopLoss_Modify; }
            set
            {
                if (_Allow_StopLoss_Modify == value)
                    return;
                _Allow_StopLoss_Modify = value;
                OnPropertyChanged("Allow_StopLoss_Modify");
            }
        }

        public string expLeg1
        {
            get { return _expLeg1; }
            set
            {
                if (string.Equals(_expLeg1, value)) return;
                _expLeg1 = value;
                this.OnPropertyChanged("expLeg1");
            }
        }

        public string expLeg2
        {
            get { return _expLeg2; }
            set
            {
                if (string.Equals(_expLeg2, value)) return;
                _expLeg2 = value;
                this.OnPropertyChanged("expLeg2");
            }
        }

        public List<string> TransTypes
        {
            get { return _TransTypes; }
            set
            {
                if (object.Equals(_TransTypes, value)) return;
                _TransTypes = value;
                this.OnPropertyChanged("TransTypes");
            }
        }

        /// <summary>
        /// Changing the type also recomputes IsDownDirection, bAllowSLPrice and the MppInfoText
        /// description. Because IsDownDirection's own setter also adjusts bAllowSLPrice, the
        /// explicit block below decides the final value.
        /// </summary>
        public string selectedTransType
        {
            get { return _selectedTransType; }
            set
            {
                if (string.Equals(_selectedTransType, value)) return;
                this._selectedTransType = value;
                OnPropertyChanged("selectedTransType");
                // Null clears the selection without touching direction, stop-loss permission or
                // the info text.
                if (value != null)
                {
                    // Worked trace: "SELL" sets IsDownDirection true and "BUY" sets it false, so
                    // both reach a branch that sets bAllowSLPrice false. Any other type sets
                    // IsDownDirection false and bAllowSLPrice true.
                    if (value == "SELL") { IsDownDirection = true; }
                    else { IsDownDirection = false; }
                    if (value == "SELL" && IsDownDirection == true)
                    {
                        bAllowSLPrice = false;
                    }
                    else if (value == "BUY" && IsDownDirection == false)
                    {
                        bAllowSLPrice = false;
                    }
                    else
                    {
                        bAllowSLPrice = true;
                    }
                    // The description depends on whether the current scrip is an option (CE or
                    // PE). No description is built until a scrip is loaded.
                    if (CurrentScrip != null)
                    {
                        if (CurrentScrip.ScripInfo.OptionType == "CE" || CurrentScrip.ScripInfo.OptionType == "PE")
                        { MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType); }
                        else
                        { MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType); }
                    }
                }
            }
        }

        public string OrderEntryTitle
        {
            get { return _OrderEntryTitle; }
            set
            {
                if (string.Equals(_OrderEntryTitle, value)) return;
                _OrderEntryTitle = value;
                this.OnPropertyChanged("OrderEntryTitle");
            }
        }

        public string WinName
        {
            get { return _WinName; }
            set
            {
                if (string.Equals(_WinName, value)) return;
                _WinName = value;
                this.OnPropertyChanged("WinName");
            }
        }

        public ObservableCollection<string> srcCustFirm
        {
            get { return _srcCustFirm; }
            set
            {
                if (object.Equals(_srcCustFirm, value)) return;
                _srcCustFirm = value;
                this.OnPropertyChanged("srcCustFirm");
            }
        }

        public string selectedPcode
        {
            get { return _selectedPcode; }
            set
            {
                if (string.Equals(_selectedPcode, value)) return;
                _selectedPcode = value;
                OnPropertyChanged("selectedPcode");
            }
        }

        /// <summary>
        /// Computed from user data on every read and never raises PropertyChanged, so the UI sees a
        /// changed list only when it reads the property again.
        /// </summary>
        public List<string> EnabledExch
        {
            get { return NorenStores.userData.GetExchSegmentList(OrderMode.Default); }
        }

        public string auctionNumber
        {
            get { return _auctionNumber; }
            set
            {
                if (string.Equals(_auctionNumber, value)) return;
                _auctionNumber = value;
                OnPropertyChanged("auctionNumber");
            }
        }

        public bool showAucNum
        {
            get { return _showAucNum; }
            set
            {
                if (_showAucNum == value)
                    return;
                _showAucNum = value;
                OnPropertyChanged("showAucNum");
            }
        }

        public string AvgQty
        {
            get { return _AvgQty; }
            set
            {
                if (string.Equals(_AvgQty, value)) return;
                _AvgQty = value;
                this.OnPropertyChanged("AvgQty");
            }
        }

        public bool AllowModify
        {
            get { return _AllowModify; }
            set
            {
                if (_AllowModify == value) return;
                _AllowModify = value;
                OnPropertyChanged("AllowModify");
            }
        }

        public string AccountId
        {
            get { return _AccountId; }
            set
            {
                if (string.Equals(_AccountId, value)) return;
                _AccountId = value;
                this.OnPropertyChanged("AccountId");
            }
        }

        /// <summary>
        /// Setting an exchange reloads everything that depends on it. The order matters: the
        /// product and transaction-type lists are loaded first, then their first entries are
        /// selected, and only then are the client and dealer lists loaded.
        /// </summary>
        public string Exchange
        {
            get { return _Exchange; }
            set
            {
                if (string.Equals(_Exchange, value)) return;
                // Null is ignored, but string.Empty passes and runs the full reload.
                // AfterSelectionChange relies on this to force a refresh.
                if (value == null) { return; }
                try
                {
                    _Exchange = value;
                    OnPropertyChanged("Exchange");

                    // Modify mode asks GetProductTypes with its third argument false, and a new
                    // order asks with it true. ClearUI makes the same split.
                    if (IsModifyMode)
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(_Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(_Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    }
                    // TransTypes depends on both IsBuy and the exchange, so IsBuy must already be
                    // correct when the exchange changes.
                    TransTypes = NorenStores.userData.GetTransTypes(IsBuy, _Exchange);

                    // The first product and the first transaction type become the defaults.
                    // Selecting the type cascades into IsDownDirection and bAllowSLPrice.
                    if (ProdList.Count > 0)
                    {
                        this.SelectedProduct = this.ProdList[0];
                    }

                    if (TransTypes.Count > 0)
                    {
                        this.selectedTransType = this.TransTypes[0];
                    }

                    // These window parts exist only after SetOrderEntryObj. Before that, only the
                    // view-model lists are refreshed.
                    if (this.OrderEntryObj != null)
                    {
                        this.OrderEntryObj.m_Client_SearchBox.SetExchange(_Exchange);
                        this.OrderEntryObj.m_ScripSearchbox.ResetWatchScrip();
                        // The choice column on the stop-loss and low-price boxes is shown only
                        // when the exchange equals the first character of Segment_Data.acbc.
                        this.OrderEntryObj.txtBxSLPrice.IsChoiceColumnVisible = _Exchange == Segment_Data.acbc.ToArray<char>()[0].ToString() ? true :false;
                        this.OrderEntryObj.tbSellPrice.IsChoiceColumnVisible = _Exchange == Segment_Data.acbc.ToArray<char>()[0].ToString() ? true :false;
                    }


                    // With no account passed, LoadCustBroker reads the account from the client
                    // search box. With no pcode, it picks selectedPcode from settings.
                    LoadCustBroker(_Exchange, null, null);
                    // Dealers for the exchange. The first one becomes the default own-firm account
                    // used by pro orders.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(_Exchange);
                    if (ExchPcodeList.Count > 0)
                    {
                        Exch_Pcode = ExchPcodeList[0];
                    }
                }
                catch (Exception _e) { UFT_Helper.LogException(_e); }
            }
        }

        /// <summary>
        /// Flipping the side reloads TransTypes for the current exchange.
        /// </summary>
        public bool IsBuy
        {
            get { return _IsBuy; }
            set
            {
                if (_IsBuy == value)
                    return;
                _IsBuy = value;
                OnPropertyChanged("IsBuy");
                TransTypes = NorenStores.userData.GetTransTypes(_IsBuy, _Exchange);
                // In modify mode the existing transaction type is kept. Otherwise the first type
                // of the new list is selected.
                if (TransTypes.Count > 0 && IsModifyMode == false)
                {
                    this.selectedTransType = this.TransTypes[0];
                }
            }
        }

        public bool IsCli
        {
            get { return _IsCli; }
            set
            {
                if (_IsCli == value)
                    return;
                _IsCli = value;
                OnPropertyChanged("IsCli");
            }
        }
        public bool IsPro
        {
            get { return _IsPro; }
            set
            {
                if (_IsPro == value)
                    return;
                _IsPro = value;
                OnPropertyChanged("IsPro");
            }
        }
        public bool IsAtMkt
        {
            get { return _IsAtMkt; }
            set
            {
                if (_IsAtMkt == value)
                    return;
                _IsAtMkt = value;
                OnPropertyChanged("IsAtMkt");
            }
        }
        public bool IsAvgStart
        {
            get { return _IsAvgStart; }
            set
            {
                if (_IsAvgStart == value)
                    return;
                _IsAvgStart = value;
                OnPropertyChanged("IsAvgStart");
            }
        }

        public string SLPrice
        {
            get { return _SLPrice; }
            set
            {
                if (string.Equals(_SLPrice, value)) return;
                _SLPrice = value;
                this.OnPropertyChanged("SLPrice");
            }
        }

        public string AvgEntryPrice
        {
            get { return _AvgEntryPrice; }
            set
            {
                if (string.Equals(_AvgEntryPrice, value)) return;
                _AvgEntryPrice = value;
                this.OnPropertyChanged("AvgEntryPrice");
            }
        }

        public string AvgStartPrice
        {
            get { return _AvgStartPrice; }
            set
            {
                if (string.Equals(_AvgStartPrice, value)) return;
                _AvgStartPrice = value;
                this.OnPropertyChanged("AvgStartPrice");
            }
        }

        public string ProfitPrice
        {
            get { return _ProfitPrice; }
            set
            {
                if (string.Equals(_ProfitPrice, value)) return;
                _ProfitPrice = value;
                this.OnPropertyChanged("ProfitPrice");
            }
        }

        /// <summary>
        /// PlaceOrder reads this string through ConvertStringToLong and rejects an order whose
        /// AvgQty is larger.
        /// </summary>
        public string Qty
        {
            get { return _Qty; }
            set
            {
                if (string.Equals(_Qty, value)) return;
                if (IsModifyMode)
                {
                    GetLongValue(_Qty);
                }
                _Qty = value;
                OnPropertyChanged("Qty");
                GetLongValue(Qty);
            }
        }

        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                if (string.Equals(_Symbol, value)) return;
                _Symbol = value;
                OnPropertyChanged("Symbol");
            }
        }

        public string Token
        {
            get { return _Token; }
            set
            {
                if (string.Equals(_Token, value)) return;
                _Token = value;
                OnPropertyChanged("Token");
            }
        }

        public string AskPrice
        {
            get { return _AskPrice; }
            set
            {
                if (string.Equals(_AskPrice, value)) return;
                _AskPrice = value;
                OnPropertyChanged("AskPrice");
            }
        }

        public string BidPrice
        {
            get { return _BidPrice; }
            set
            {
                if (string.Equals(_BidPrice, value)) return;
                _BidPrice = value;
                OnPropertyChanged("BidPrice");
            }
        }

        public string AlgoType
        {
            get { return _AlgoType; }
            set
            {
                if (string.Equals(_AlgoType, value)) return;
                _AlgoType = value;
                OnPropertyChanged("AlgoType");
            }
        }

        /// <summary>
        /// Recomputes bAllowSLPrice from the current transaction type. Worked trace: with "BUY"
        /// selected, setting true reaches neither disabling branch, so bAllowSLPrice becomes true,
        /// and setting false makes it false.
        /// </summary>
        public bool IsDownDirection
        {
            get { return _IsDownDirection; }
            set
            {
                if (_IsDownDirection == value) return;
                _IsDownDirection = value;
                OnPropertyChanged("IsDownDirection");
                if (selectedTransType == "SELL" & value == true)
                {
                    bAllowSLPrice = false;
                }
                else if (selectedTransType == "BUY" && value == false)
                {
                    bAllowSLPrice = false;
                }
                else
                {
                    bAllowSLPrice = true;
                }
            }
        }

        /// <summary>
        /// Turning this false writes NULL_VALUE into the window's stop-loss box. OrderEntryObj must
        /// therefore be attached before any type or direction change can clear it.
        /// </summary>
        public bool bAllowSLPrice
        {
            get { return _bAllowSLPrice; }
            set
            {
                if (_bAllowSLPrice == value) return;
                _bAllowSLPrice = value;
                OnPropertyChanged("bAllowSLPrice");
                if (_bAllowSLPrice == false)
                {
                    OrderEntryObj.txtBxSLPrice.Text = UFTConstants.NULL_VALUE;
                }

            }
        }

        /// <summary>
        /// Read by ClearUI and by the Exchange and IsBuy setters, and by ButtonDefaultClicked to
        /// choose between ModifyOrder and NewAlgoOrder.
        /// </summary>
        public bool IsModifyMode
        {
            get { return _IsModifyMode; }
            set
            {
                if (_IsModifyMode == value) return;
                _IsModifyMode = value;
                OnPropertyChanged("IsModifyMode");
            }
        }

        /// <summary>
        /// Set by clearUIwrtSpos only when the panel name is "SC". It switches labels and
        /// validation, and whether the low price or the stop loss with direction is sent.
        /// </summary>
        public bool IsScalp
        {
            get { return _IsScalp; }
            set { if (_IsScalp == value) return; _IsScalp = value; OnPropertyChanged("IsScalp"); }
        }

        public bool IsTriggStop
        {
            get { return _IsTriggStop; }
            set
            {
                if (_IsTriggStop == value) return;
                _IsTriggStop = value;
                OnPropertyChanged("IsTriggStop");
            }
        }

        /// <summary>
        /// Sent as whole Unix seconds cast to int. PlaceOrder requires EndTime to be no earlier
        /// than this value.
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                if (DateTime.Equals(_StartTime, value)) return;
                _StartTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// PlaceOrder rejects an order when this is not later than the current time.
        /// </summary>
        public DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                if (DateTime.Equals(_EndTime, value)) return;
                _EndTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// Also forms the start of the PlaceOrder message when AvgQty exceeds Qty, so the user sees
        /// the label of the active form.
        /// </summary>
        public string LabelAvgQty
        {
            get { return _LabelAvgQty; }
            set
            {
                if (string.Equals(_LabelAvgQty, value)) return;
                _LabelAvgQty = value;
                OnPropertyChanged("LabelAvgQty");
            }
        }

        public string LabelRdoBtn
        {
            get { return _LabelRdoBtn; }
            set
            {
                if (string.Equals(_LabelRdoBtn, value)) return;
                _LabelRdoBtn = value;
                OnPropertyChanged("LabelRdoBtn");
            }
        }

        public string MppInfoText
        {
            get { return _MppInfoText; }
            set
            {
                if (string.Equals(_MppInfoText, value)) return;
                _MppInfoText = value;
                OnPropertyChanged("MppInfoText");
            }
        }

        #endregion

        #region Methods
        ///<summary>
        ///load Market Watch Data
        ///</summary>
        private void LoadMWData()
        {
            // Without a window there is no scrip search box to read, so nothing is loaded.
            if (this.OrderEntryObj != null)
            {
                // Cleared first so an empty selection leaves no previous scrip behind.
                this.CurrentScrip = null;
                MarketWatchItem curScrip = this.OrderEntryObj.m_ScripSearchbox.GetSelectedItem();
                if (curScrip != null)
                {
                    this.Symbol = curScrip.Trading_Symbol;
                    // The scrip is loaded before the side is applied, so the controls already know
                    // its precision.
                    LoadScripData(curScrip, true);
                    IsBuyTransaction(GetBuySell(), true);
                    // Price inputs are reset so values typed for the previous scrip are not
                    // reused.
                    this.SLPrice = UFTConstants.NULL_VALUE;
                    this.AvgStartPrice = UFTConstants.NULL_VALUE;
                    this.ProfitPrice = UFTConstants.NULL_VALUE;
                }
            }
        }

        /// <summary>
        /// For the ExchangeSegment.NSE exchange the selected transaction type is returned as is. For
        /// every other exchange the result depends only on IsBuy: Buy when IsBuy is false, Sell
        /// when it is true.
        /// </summary>
        public string GetBuySell()
        {
            // The result is also half of the key that NewAlgoOrder uses with StoreDefCliId and
            // AfterSelectionChange uses with GetDefCliIdPref. Both places must compute it the same
            // way.
            if (Exchange == ExchangeSegment.NSE)
            {
                return selectedTransType;
            }
            if (IsBuy == false)
            {
                return TransactionTypeBuy;
            }
            else
            {
                return TransactionTypeSell;
            }
        }

        /// <summary>
        /// load scrip data
        /// </summary>
        /// <param name="curScrip"></param>
        /// <param name="IsMWLoad"></param>
        public void LoadScripData(MarketWatchItem curScrip, bool IsMWLoad)
        {
            // Stores the scrip and binds its ScripInfo to every quantity and price box, so each
            // box validates and formats against that instrument. Null unbinds the boxes and clears
            // Token. OrderEntryObj must be attached, since the peek viewer is called at once.
            this.CurrentScrip = curScrip;
            this.OrderEntryObj.ScripPeakViewer.ShowScrip(curScrip);

            // A scrip without ScripInfo is treated like no scrip, so the boxes are never bound to
            // partial data.
            if (this.CurrentScrip != null && this.CurrentScrip.ScripInfo != null)
            {
                // tbQty and tbBasePrice are bound as quantity boxes. The protect-floor, stop-loss,
                // avg-start and low-price boxes are bound as price boxes.
                this.OrderEntryObj.tbQty.SetQtyScrip(this.CurrentScrip.ScripInfo);
                this.OrderEntryObj.tbBasePrice.SetQtyScrip(this.CurrentScrip.ScripInfo);
                this.OrderEntryObj.tbSLRqty.SetPriceScrip(this.CurrentScrip.ScripInfo);
                this.OrderEntryObj.txtBxSLPrice.SetPriceScrip(this.CurrentScrip.ScripInfo);
                this.OrderEntryObj.tbAvgStartPrice.SetPriceScrip(this.CurrentScrip.ScripInfo);
                this.OrderEntryObj.tbSellPrice.SetPriceScrip(this.CurrentScrip.ScripInfo);

                // Token is taken only when ScripInfo exists. NewAlgoOrder and ModifyOrder later
                // read the token from ScripInfo, not from this property.
                this.Token = curScrip.Token;
            }
            else
            {
                this.OrderEntryObj.tbQty.SetQtyScrip(null);
                this.OrderEntryObj.tbBasePrice.SetQtyScrip(null);
                this.OrderEntryObj.tbSLRqty.SetPriceScrip(null);
                this.OrderEntryObj.txtBxSLPrice.SetPriceScrip(null);
                this.OrderEntryObj.tbAvgStartPrice.SetPriceScrip(null);
                this.OrderEntryObj.tbSellPrice.SetPriceScrip(null);
                this.Token = string.Empty;
            }
            // The null-conditionals cover both a null scrip and a scrip with null ScripInfo.
            if (CurrentScrip?.ScripInfo?.OptionType == "CE" || CurrentScrip?.ScripInfo?.OptionType == "PE")
            { MppInfoText = AlgoQuickStore.GetTradeDescription(true, selectedTransType); }
            else
            { MppInfoText = AlgoQuickStore.GetTradeDescription(false, selectedTransType); }

            // Fills the default quantity for the loaded scrip into tbQty, the box passed for both
            // control arguments.
            DataValidator.SetDefaultQty(true, this.OrderEntryObj.tbQty, this.OrderEntryObj.tbQty, curScrip, this.OrderEntryObj, true, false);
        }

        /// <summary>
        /// clear ui
        /// </summary>
        /// <param name="OrderMode">oe_normal/oe_buynow/oe_modifyNormal/oe_modifyCO</param>
        public void ClearUI(xf OrderMode)
        {
            // Prepares the form for one of four modes. Only the modify modes force IsBuy and lock
            // the form through AllowModify. Other enum values leave the form unchanged.
            switch (OrderMode)
            {
                case xf.Buy:
                    // New orders use the product query with its third argument true. Both modify
                    // modes use false, matching the Exchange setter.
                    this.ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(this.Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    this.OE_Color = BuyColor;
                    this.PlaceBtnText = "PLACE\nBUY";
                    this.IsModifyMode = false;
                    // Buy clears the auction flag. Sell keeps it, because the Sell branch reads it
                    // to choose how the scrip is set.
                    this.showAucNum = false;
                    if (this.OrderEntryObj != null)
                    {
                        // Window-dependent steps run only after SetOrderEntryObj. This reapplies
                        // the current scrip by exchange and token and restores the account.
                        this.OrderEntryObj.m_ScripSearchbox.SetScrip(Exchange, Token, true);
                        this.OrderEntryObj.m_Client_SearchBox.SetAccount(AccountId, true, Exchange);
                        LoadCustBroker(Exchange, AccountId);
                    }
                    this.AllowModify = true;
                    this.OrderEntryTitle = WinName + " (BUY)";
                    break;
                case xf.Sell:
                    this.ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(this.Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty));
                    this.OE_Color = SellColor;
                    this.PlaceBtnText = "PLACE\nSELL";
                    this.IsModifyMode = false;
                    if (this.OrderEntryObj != null)
                    {
                        // For an auction scrip the loaded MarketWatchItem is set directly.
                        // Otherwise the scrip is looked up by exchange and token.
                        if (this.showAucNum == true)
                        {
                            this.OrderEntryObj.m_ScripSearchbox.SetScrip(this.CurrentScrip, false);
                        }
                        else
                        {
                            this.OrderEntryObj.m_ScripSearchbox.SetScrip(Exchange, Token, !this.showAucNum);
                        }
                        this.OrderEntryObj.m_Client_SearchBox.SetAccount(AccountId, true, Exchange);
                        LoadCustBroker(Exchange, AccountId);
                    }
                    this.AllowModify = true;
                    this.OrderEntryTitle = WinName  + " (SELL)";
                    break;
                case xf.Modify_Buy:
                    // Modify mode clears the account box, disables its editing flag, and sets the
                    // scrip with false, so the order's account and instrument are not re-picked.
                    this.ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(this.Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    this.OE_Color = BuyColor;
                    this.PlaceBtnText = "MODIFY BUY";
                    this.IsModifyMode = true;
                    // Setting IsBuy here reloads TransTypes. Because IsModifyMode is already true,
                    // the IsBuy setter leaves the current transaction type in place.
                    this.IsBuy = true;
                    this.showAucNum = false;
                    if (this.OrderEntryObj != null)
                    {
                        this.OrderEntryObj.m_Client_SearchBox.SetAccount(string.Empty, false, Exchange);
                        this.OrderEntryObj.m_ScripSearchbox.SetScrip(Exchange, Token, false);
                        LoadCustBroker(Exchange, string.Empty);
                    }
                    // AllowModify false locks the fields of an existing order.
                    this.AllowModify = false;
                    // The title shows AqId, so AqId must be set before this mode is applied.
                    this.OrderEntryTitle = WinName  + " MODIFY #" + AqId;
                    break;
                case xf.Modify_Sell:
                    this.ProdList = AlgoQuickStore.GetProdListWithStarted(WinName, NorenStores.userData.GetProductTypes(this.Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
                    this.OE_Color = SellColor;
                    this.PlaceBtnText = "MODIFY SELL";
                    this.IsModifyMode = true;
                    this.IsBuy = false;
                    this.showAucNum = false;
                    if (this.OrderEntryObj != null)
                    {
                        this.OrderEntryObj.m_Client_SearchBox.SetAccount(string.Empty, false, Exchange);
                        this.OrderEntryObj.m_ScripSearchbox.SetScrip(Exchange, Token, false);
                        LoadCustBroker(Exchange, string.Empty);
                    }
                    this.AllowModify = false;
                    this.OrderEntryTitle = WinName  + " MODIFY #" + AqId;
                    break;
            }
        }

        /// <summary>
        /// Fills srcCustFirm for the exchange and account, then chooses selectedPcode. With a
        /// window absent nothing happens.
        /// </summary>
        private void LoadCustBroker(string Exch, string accountId = null, string pcode = null)
        {
            if (this.OrderEntryObj == null)
            {
                return;
            }

            // A null account means the one currently selected in the client search box.
            if (accountId == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(Exch, this.OrderEntryObj.m_Client_SearchBox.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(Exch, accountId);
            }

            
            if (pcode == null)
            {
                // Worked example: with the setting at 2 and "p" in EnabledSegSet the code becomes
                // "p". With the setting at 3 and "m" enabled it becomes "m". Any other value,
                // including the default 0, takes the first list entry.
                int conValue = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);
                if (conValue == 2 && NorenStores.userData.EnabledSegSet.Contains("p"))
                {
                    selectedPcode = "p";
                }
                else if (conValue == 3 && NorenStores.userData.EnabledSegSet.Contains("m"))
                {
                    selectedPcode = "m";
                }
                else
                {
                    // Indexing the first entry needs srcCustFirm to be non-empty, or the lookup
                    // throws.
                    selectedPcode = srcCustFirm[0];
                }
            }
            
            else if (pcode == "p")
            {
                selectedPcode = "p";
            }
            else if (pcode == ExchangeSegment.NSE)
            {
                selectedPcode = "m";
            }
            else
            {
                selectedPcode = pcode;
            }
        }

        /// <summary>
        /// Default-button handler. It validates with PlaceOrder and then sends either a modify or a
        /// new order, with bShowDefaultBtn blocking repeat clicks meanwhile.
        /// </summary>
        private void ButtonDefaultClicked()
        {
            if (bShowDefaultBtn == false)
                return;
            // Cleared before validation, so an Enter or click during message boxes cannot start a
            // second order.
            bShowDefaultBtn = false;
            // A failed validation re-enables the button and sends nothing.
            if (this.PlaceOrder() == false)
            {
                bShowDefaultBtn = true;
                return;
            }
            
            // A modify re-enables the button as soon as ModifyOrder returns. For a new order the
            // button is re-enabled here only when NewAlgoOrder returns false. On success,
            // ButtonClosedClicked restores it.
            if (IsModifyMode)
            {
                if (IsModifyMode)
                {
                    ModifyOrder();
                }
                this.bShowDefaultBtn = true;
            }
            else if (NewAlgoOrder() == false)
            {
                bShowDefaultBtn = true;
            }
        }

        /// <summary>
        /// Attaches the window. It must run before any method that touches OrderEntryObj, and it
        /// creates the minimize and close commands whose handlers act on that window.
        /// </summary>
        internal void SetOrderEntryObj(AlgoAveragingOE orderEntry)
        {
            this.OrderEntryObj = orderEntry;
            this.cmdMinimizeOE = new RelayCommand(ButtonMinimizeClicked);
            this.cmdCloseOE = new RelayCommand(ButtonCloseClicked);
        }

        /// <summary>
        /// Re-applies the client currently selected in the search box for the current exchange and
        /// reloads its broker list, so the box shows a consistent account.
        /// </summary>
        internal void ClearTextBoxWhenClose()
        {
            string accountId = this.OrderEntryObj.m_Client_SearchBox.__getSelectedViewId();
            this.OrderEntryObj.m_Client_SearchBox.SetClientId(accountId, Exchange);
            LoadCustBroker(Exchange, accountId);
        }
        /// <summary>
        /// Builds a PlaceOrderParams and an AlgoQuicks from the form and sends a new algo order. It
        /// returns false when scrip or margin validation fails or the user declines confirmation.
        /// Otherwise it returns true and hands the window to ButtonClosedClicked.
        /// </summary>
        private bool NewAlgoOrder()
        {
            // Stays null when no scrip is loaded. PlaceOrder rejects that case before this method
            // is called.
            ScripData curScrip = null;
            AlgoQuicks _AlgoQuick = new AlgoQuicks();
            PlaceOrderParams _PlaceOrder = new PlaceOrderParams();
            if (CurrentScrip != null)
            {
                curScrip = this.CurrentScrip.ScripInfo;
            }
            try
            {
                _PlaceOrder.TradingSymbol = this.Symbol;
                _PlaceOrder.ExchSeg = this.Exchange;
                // The order is always sent as market with PriceToFill 0, except that an auction
                // scrip switches PriceType to "BL_MKT" below.
                _PlaceOrder.PriceType = PriceTypeMarket;
                _PlaceOrder.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Oms_Login);
                _PlaceOrder.OrdDuration = OrderDurationDAY;
                // On the ExchangeSegment.NSE exchange, the selected type is converted through
                // GetLibTransType. Elsewhere the type is reduced to capital buy or sell: anything
                // other than TransactionTypeSell becomes buy.
                if (Exchange == ExchangeSegment.NSE)
                {
                    _PlaceOrder.TransType = GetLibTransType(this.selectedTransType);
                }
                else
                {
                    _PlaceOrder.TransType = selectedTransType == TransactionTypeSell ? OES_SELL : OES_BUY;
                }
                _PlaceOrder.UserId = NorenStores.userData.LoggedInUser;
                _PlaceOrder.OrdSrc = UFTConstants.ORD_SRC;
                // GetQtyValue reads the quantity box as bound to the scrip by LoadScripData.
                _PlaceOrder.QtyToFill = this.OrderEntryObj.tbQty.GetQtyValue();
                _PlaceOrder.PriceToFill = 0;
                _PlaceOrder.OrdRemarks = this.OrderEntryObj.txtRemarks.Text;

                // For a client order, the account comes from the account control and CustFirm is
                // "C". "p" is sent as "p", "m" is sent as ExchangeSegment.NSE, and any other code is
                // looked up for the account. ResetParticId is used when that lookup returns
                // nothing.
                if (IsCli)
                {
                    _PlaceOrder.AcctId = this.OrderEntryObj.m_Client_SearchBox.__getSelectedViewId();
                    _PlaceOrder.CustFirm = "C";

                    if (selectedPcode == "p")
                    {
                        _PlaceOrder.ParticId = "p";
                    }
                    else if (selectedPcode == "m")
                    {
                        _PlaceOrder.ParticId = ExchangeSegment.NSE;
                    }
                    else
                    {
                        _PlaceOrder.ParticId = NorenStores.entityStore.GetDealer(Exchange, _PlaceOrder.AcctId);
                        if (string.IsNullOrEmpty(_PlaceOrder.ParticId))
                        {
                            _PlaceOrder.ResetParticId();
                        }
                    }
                }
                else
                {
                    // Pro orders use the own-firm code as the account. When Exch_Pcode is empty
                    // AcctId is left unset, though PlaceOrder rejects that case for pro orders.
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        _PlaceOrder.AcctId = Exch_Pcode;
                    }

                    _PlaceOrder.CustFirm = UFTConstants.CustFirmType.PRO;
                }

                // Auction scrips need the auction number from the loaded item alongside the
                // "BL_MKT" price type.
                if (this.showAucNum == true)
                {
                    _PlaceOrder.PriceType = "BL_MKT";
                    _PlaceOrder.AuNum = CurrentScrip.AuctionNum;
                }
                // Scrip and margin checks run only after the parameters are built. The margin
                // check applies only when the main order-entry view model has Check Margin
                // clicked.
                if (DataValidator.ValidateScrip(this.CurrentScrip, null) == false)
                {
                    return false;
                }
                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked && DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks) == false)
                {
                    return false;
                }
                // The user can cancel in the confirmation step. The method then returns false, so
                // ButtonDefaultClicked re-enables the button.
                if (NorenStores.algoQuickStore.ConfirmAlgoOrder(_PlaceOrder, this.Symbol) == false) { return false; }

                _AlgoQuick._PlaceOrder = _PlaceOrder;
                _AlgoQuick.Token = curScrip.Token;
                // Price boxes hold rupee text and are converted with the scrip to paisa before
                // sending. The protect-floor box feeds UpdateIbLegsTrailingPrice.
                _AlgoQuick.UpdateIbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbSLRqty.Text, curScrip);
                DataValidator.SetTimeStamp(_AlgoQuick);
                // The avg-start price is sent only when the order does not start at market.
                // Otherwise IbLegsTrailingPrice keeps its default.
                if (!IsAtMkt)
                {
                    _AlgoQuick.IbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbAvgStartPrice.Text, curScrip);
                }

                _AlgoQuick.SrcUserId = NorenStores.userData.LoggedInUser;
                _AlgoQuick.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // BpPrice is read as a quantity from the base-price box, which PlaceOrder
                // validates as "Order Margin".
                _AlgoQuick.BpPrice = this.OrderEntryObj.tbBasePrice.GetQtyValue();
                // Times go out as Unix seconds truncated to int.
                _AlgoQuick.StartTime = (int)GetUnixTime(StartTime);
                _AlgoQuick.EndTime = (int)GetUnixTime(EndTime);
                // The scalp form sends a low price and the stop-trail flag. The other form sends a
                // stop loss, zeroed when bAllowSLPrice is false, and the direction.
                if (IsScalp)
                {
                    _AlgoQuick.LowPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbSellPrice.Text, curScrip);
                    _AlgoQuick.StopTrailTrigger = IsTriggStop;
                }
                else
                {
                    if(this.bAllowSLPrice == true)
                    {
                        _AlgoQuick.StoplossPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.txtBxSLPrice.Text, curScrip);
                    }
                    else
                    {
                        _AlgoQuick.StoplossPrice = 0;
                    }

                    _AlgoQuick.Direction = IsDownDirection;
                }
                // The request is asynchronous. Its result arrives later in AlgoQuickReply.
                ReqBroker.PlaceAlgoOrder(_AlgoQuick, AlgoQuickReply, curScrip.InstrumentName, AlgoType);

                //to store the remarks entry
                _LastRemarks = this.OrderEntryObj.txtRemarks.Text;
                
                // For client orders the account is remembered per exchange and buy or sell value,
                // and AfterSelectionChange reads it back through GetDefCliIdPref.
                if(!IsPro)
                {
                    NorenStores.entityStore.StoreDefCliId(_PlaceOrder.ExchSeg, GetBuySell(), _PlaceOrder.AcctId);
                }
            }
            catch (FormatException _ex)
            {
                UFT_Helper.LogException(_ex);
            }
            catch (OverflowException _ex)
            {
                UFT_Helper.LogException(_ex);
            }
            // Reached also after a FormatException or OverflowException is logged, so the method
            // returns true and the window is closed or reset either way.
            this.ButtonClosedClicked();
            return true;
        }
        /// <summary>
        /// Recolours the header and resets the form for Buy or Sell. Other modes return without
        /// change, and ClearUI then sets the same colour again.
        /// </summary>
        public void SetDefaultHeaderByColor(xf orderMode)
        {
            switch (orderMode)
            {
                case xf.Buy:
                    this.OE_Color = BuyColor;
                    this.ClearUI(xf.Buy);
                    break;
                case xf.Sell:
                    this.OE_Color = SellColor;
                    this.ClearUI(xf.Sell);
                    break;
                default:
                    return;
            }
        }

        ///<summary>
        ///Loads dependent scripdata
        ///</summary>
        ///<return>
        ///<value>true or false</value> 
        ///</return>
        public bool AfterSelectionChange(MarketWatchItem selectedItem, bool _Isbuy)
        {
            // A null or blank row resets the form to an empty state, clears the exchange
            // selection, returns focus to the exchange box and returns false.
            if (selectedItem == null || selectedItem.IsBlankRow)
            {
                // AlgoType is passed back in, so the reset keeps the current scalp or non-scalp
                // form.
                clearUIwrtSpos(AlgoType, true);
                this.Exchange = string.Empty;
                OrderEntryObj.cmbExch.SelectedIndex = -1;
                LoadScripData(null, false);
                OrderEntryObj.m_ScripSearchbox.ResetWatchScrip();
                OrderEntryObj.cmbExch.Focus();
                return false;
            }


            // Because the Exchange setter ignores equal values, it is first set to empty, which
            // forces the full reload even when the new scrip is on the same exchange.
            this.Exchange = string.Empty;
            this.Exchange = selectedItem.Exchange;
            this.Symbol = selectedItem.Trading_Symbol;
            // Top-of-book prices are turned into doubles with the scrip's precision points and
            // stored as text.
            this.AskPrice = UFT_Helper.GetPriceAsDouble(selectedItem.AskPrice1, selectedItem.ScripInfo.PreciPoints).ToString();
            this.BidPrice = UFT_Helper.GetPriceAsDouble(selectedItem.BidPrice1, selectedItem.ScripInfo.PreciPoints).ToString();
            this.auctionNumber = selectedItem.AuctionNum.ToString();
            // showAucNum must be set before ClearUI, since ClearUI's Sell branch uses it to choose
            // how the scrip is set.
            this.showAucNum = selectedItem.bIsAuScrip;

            LoadScripData(selectedItem, false);
            // An empty stop-loss price is replaced with NULL_VALUE so later conversions see the
            // placeholder, not an empty string.
            if (string.IsNullOrEmpty(this.SLPrice))
            {
                this.SLPrice = UFTConstants.NULL_VALUE;
            }
            // The side is applied after LoadScripData, so ClearUI can reapply the scrip by the
            // token that was just set.
            if (_Isbuy == true)
            {
                this.ClearUI(xf.Buy);
            }
            else
            {
                this.ClearUI(xf.Sell);
            }

            // The default account depends on the exchange and GetBuySell, so it is read only after
            // the side has been applied.
            this.AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, GetBuySell());
            this.OrderEntryObj.m_Client_SearchBox.SetAccount(AccountId, true, Exchange);
            LoadCustBroker(Exchange, AccountId);

            this.OrderEntryObj.tbQty.Focus();
            return true;
        }

        /// <summary>
        /// After a successful send, either closes the window or keeps it open for the next order,
        /// depending on the close-on-place setting.
        /// </summary>
        public void ButtonClosedClicked()
        {
            // Closing path: the guard is restored and the quantity cleared before Close. With 2FA
            // enabled the account is also cleared.
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                OrderEntryObj.tbQty.Text = string.Empty;
                this.OrderEntryObj.Close();
                if (NorenStores.Noren_ApiMain.bIs2FAEnabled) { AccountId = string.Empty; this.OrderEntryObj.m_Client_SearchBox.ResetToDefault(); }
                return;
            }

            // Keep-open path: the button stays disabled until the delayed callback below, so an
            // Enter still in flight cannot resubmit.
            bShowDefaultBtn = false;       // to prevent default enter key hit
            var LoggedInUser = NorenStores.entityStore.GetSelectedClientId();
            // With 2FA enabled the client box is reset, unless a selected client exists and
            // exchanges are assigned, in which case that client is applied.
            if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
            {              
                if (string.IsNullOrEmpty(LoggedInUser) || !NorenStores.entityStore.bAssignExchanges)
                {
                    this.OrderEntryObj.m_Client_SearchBox.ResetToDefault();
                }
                else
                {
                    this.OrderEntryObj.m_Client_SearchBox.SetAccount(LoggedInUser, true, this.Exchange);
                    LoadCustBroker(this.Exchange, LoggedInUser);
                }
                this.OrderEntryObj.m_Client_SearchBox.aiip();
            }

            // After the delay of 150 given to RunOnStaThreadWhenReady, the button is re-enabled,
            // focus goes to the quantity box and it is cleared.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, delegate ()
            {
                bShowDefaultBtn = true;
                FocusManager.SetFocusedElement(OrderEntryObj, OrderEntryObj.tbQty);
                Keyboard.Focus(OrderEntryObj.tbQty);
                OrderEntryObj.tbQty.Text = string.Empty;
            }
            );
        }

        /// <summary>
        /// Sends a modify for the order in CurrentObItem, built like NewAlgoOrder, but without the
        /// scrip, margin and auction steps. It closes the window unless the user cancels the
        /// confirmation.
        /// </summary>
        private void ModifyOrder()
        {
            ScripData curScrip = null;
            AlgoQuicks _AlgoQuick = new AlgoQuicks();
            PlaceOrderParams _PlaceOrder = new PlaceOrderParams();
            if (CurrentScrip != null)
            {
                curScrip = this.CurrentScrip.ScripInfo;
            }

            try
            {
                _PlaceOrder.TradingSymbol = this.Symbol;
                _PlaceOrder.ExchSeg = this.Exchange;
                _PlaceOrder.PriceType = PriceTypeMarket;
                _PlaceOrder.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Oms_Login);
                _PlaceOrder.OrdDuration = OrderDurationDAY;
                if (Exchange == ExchangeSegment.NSE)
                {
                    _PlaceOrder.TransType = GetLibTransType(this.selectedTransType);
                }
                else
                {
                    _PlaceOrder.TransType = selectedTransType == TransactionTypeSell ? OES_SELL : OES_BUY;
                }

                _PlaceOrder.UserId = NorenStores.userData.LoggedInUser;
                _PlaceOrder.OrdSrc = UFTConstants.ORD_SRC;
                _PlaceOrder.QtyToFill = this.OrderEntryObj.tbQty.GetQtyValue();
                _PlaceOrder.PriceToFill = 0;
                _PlaceOrder.OrdRemarks = this.OrderEntryObj.txtRemarks.Text;

                if (IsCli)
                {
                    _PlaceOrder.AcctId = this.OrderEntryObj.m_Client_SearchBox.__getSelectedViewId();
                    _PlaceOrder.CustFirm = "C";

                    if (selectedPcode == "p")
                    {
                        _PlaceOrder.ParticId = "p";
                    }
                    else if (selectedPcode == "m")
                    {
                        _PlaceOrder.ParticId = ExchangeSegment.NSE;
                    }
                    else
                    {
                        _PlaceOrder.ParticId = NorenStores.entityStore.GetDealer(Exchange, _PlaceOrder.AcctId);
                        if (string.IsNullOrEmpty(_PlaceOrder.ParticId))
                        {
                            _PlaceOrder.ResetParticId();
                        }
                    }



                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        _PlaceOrder.AcctId = Exch_Pcode;
                    }

                    _PlaceOrder.CustFirm = UFTConstants.CustFirmType.PRO;
                }
                // On cancel the method returns before Close, so the window stays open.
                // ButtonDefaultClicked still re-enables the button.
                if (NorenStores.algoQuickStore.ConfirmAlgoOrder(_PlaceOrder, this.Symbol) == false) { return; }

                _AlgoQuick._PlaceOrder = _PlaceOrder;
                _AlgoQuick.Token = curScrip.Token;
                _AlgoQuick.UpdateIbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbSLRqty.Text, curScrip);
                DataValidator.SetTimeStamp(_AlgoQuick);
                if (!IsAtMkt)
                {
                    _AlgoQuick.IbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbAvgStartPrice.Text, curScrip);
                }
                _AlgoQuick.SrcUserId = NorenStores.userData.LoggedInUser;
                _AlgoQuick.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                _AlgoQuick.BpPrice = this.OrderEntryObj.tbBasePrice.GetQtyValue();
                _AlgoQuick.StartTime = (int)GetUnixTime(StartTime);
                _AlgoQuick.EndTime = (int)GetUnixTime(EndTime);
                if (IsScalp)
                {
                    _AlgoQuick.LowPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.tbSellPrice.Text, curScrip);
                    _AlgoQuick.StopTrailTrigger = IsTriggStop;
                }
                else
                {
                    if (this.bAllowSLPrice == true)
                    {
                        _AlgoQuick.StoplossPrice = PriceConvertor.ConvertRupeesToPaisa(this.OrderEntryObj.txtBxSLPrice.Text, curScrip);
                    }
                    else
                    {
                        _AlgoQuick.StoplossPrice = 0;
                    }

                    _AlgoQuick.Direction = IsDownDirection;
                }
                // The order to modify is identified by CurrentObItem's order number parsed to
                // ulong, and its account is carried as SrcAcctId.
                _AlgoQuick.AqId = GetULongValue(CurrentObItem.OrderNum);
                _AlgoQuick.SrcAcctId = CurrentObItem.Account;
                ReqBroker.ModifyAlgoOrder(_AlgoQuick, AlgoQuickReply, AlgoType);
                // The order message uses the original order's transaction type and the quantity
                // now in the box, with NULL_VALUE in the last slot.
                UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, curScrip.TradingSymbol, this.OrderEntryObj.tbQty.Text, UFTConstants.NULL_VALUE);
            }
            catch (FormatException _ex)
            {
                UFT_Helper.LogException(_ex);
            }
            catch (OverflowException _ex)
            {
                UFT_Helper.LogException(_ex);
            }
            // The window closes also after a logged FormatException or OverflowException.
            this.OrderEntryObj.Close();
        }

        /// <summary>
        /// Runs the form validations in a fixed order and stops at the first failure, usually after
        /// focusing the field and showing a message. Returns true only when every check passes.
        /// Several checks need CurrentScrip, which is tested early.
        /// </summary>
        public bool PlaceOrder()
        {
            bool _IsSpos = true;

            // Exchange is checked first because the product and scrip checks below depend on it.
            if (string.IsNullOrWhiteSpace(this.Exchange))
            {
                this.OrderEntryObj.cmbExch.Focus();
                UFT_Helper.ShowMessageBox(this.OrderEntryObj, "Validation Error", UFTConstants.INV_EXCH, IconType.Error);
                return false;
            }

            // The algo product must be enabled for this exchange. WinName is the product name from
            // clearUIwrtSpos.
            if (NorenStores.algoQuickStore.IsExchProductAllowed(this.WinName, this.Exchange) == false)
            {
                UFT_Helper.ShowMessageBox(this.OrderEntryObj, "Validation Error", this.WinName + " not enabled or not subscribed for " + this.Exchange + ".\nPlease enable or subscribe to place orders.", IconType.Error);
                return false;
            }

            if (CurrentScrip == null)
            {
                OrderEntryObj.m_ScripSearchbox.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", UFTConstants.INV_SCRP, IconType.Error);
                return false;
            }

            // From here on CurrentScrip is non-null, and its ScripInfo is read without a further
            // check.
            if (CurrentScrip.ScripInfo.OptionType == Optype_Data.COMBINED_FUT)
            {
                UFT_Helper.ShowMessageBox(this.OrderEntryObj, "Validation Error", this.WinName  + " not supported for combined future.", IconType.Error);
                return false;
            }

            // Worked example: with EndTime at 15:00 and the clock at 15:00 or later, the Unix
            // values are equal or EndTime is smaller, so the order is rejected.
            if (GetUnixTime(EndTime) <= GetUnixTime(System.DateTime.Now))
            {
                OrderEntryObj.dtEndTime.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Expiry date should be greater than current date and time.", IconType.Error);
                return false;
            }

            // Equal start and end times pass. Only an end before the start is rejected.
            if (EndTime < StartTime)
            {
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Expiry date should be greater than start date.", IconType.Error);
                return false;
            }

            // Emptiness is checked here, and the value format is checked later with ValidatePrice.
            if (IsScalp && string.IsNullOrWhiteSpace(this.OrderEntryObj.tbSellPrice.Text))
            {
                OrderEntryObj.tbSellPrice.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Low price cannot be empty.", IconType.Error);
                return false;
            }

            if (IsAvgStart && string.IsNullOrWhiteSpace(this.OrderEntryObj.tbAvgStartPrice.Text))
            {
                OrderEntryObj.tbAvgStartPrice.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Avg start price cannot be empty.", IconType.Error);
                return false;
            }

            // On the Segment_Data.acbc exchange, only TransactionTypeSell is accepted as the transaction type.
            _IsSpos = selectedTransType == TransactionTypeSell ? true : false;
            if (Exchange == Segment_Data.acbc && _IsSpos == false)
            {
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Only 'SPOS' or 'SELL' is allowed.", IconType.Error);
                return false;
            }

            // The client search box runs its own validation and shows its own messages.
            if (IsCli && this.OrderEntryObj.m_Client_SearchBox.ValidateSelection(this.OrderEntryObj) == false)
            {
                return false;
            }
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(this.OrderEntryObj, "Validation Error", "Own Firm cannot be empty.", IconType.Error);
                return false;
            }

            if (OrderEntryObj.m_ScripSearchbox.Validate(OrderEntryObj, UFTConstants.INV_SCRP) == false)
            {
                return false;
            }

            // A null exchange selection is reported with the INV_PROD message.
            if (OrderEntryObj.cmbExch.SelectedItem == null)
            {
                OrderEntryObj.cmbExch.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", UFTConstants.INV_PROD, IconType.Error);
                return false;
            }

            // Combined options are rejected for new orders only. A modify passes this check.
            if (!IsModifyMode && CurrentScrip.ScripInfo.InstrumentName == BN.OptFUT)
            {
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Not allowed for Combined Options.", IconType.Error);
                return false;
            }

            if (!DataValidator.IsTradableInstrument(CurrentScrip.ScripInfo, OrderEntryObj))
            {
                return false;
            }

            if (string.IsNullOrEmpty(SelectedProduct))
            {
                OrderEntryObj.cmbPrdType.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", "Investment Type cannot be empty.", IconType.Error);
                return false;
            }

            // The base-price box is validated as a quantity, the same way BpPrice is read from it
            // when sending.
            if (!DataValidator.ValidateQty(this.OrderEntryObj.tbQty.Text, CurrentScrip.ScripInfo, OrderEntryObj.tbQty, OrderEntryObj, "Quantity"))
            {
                return false;
            }

            if (!DataValidator.ValidateQty(this.OrderEntryObj.tbBasePrice.Text, CurrentScrip.ScripInfo, OrderEntryObj.tbBasePrice, OrderEntryObj, "Order Margin"))
            {
                return false;
            }

            // Worked example: AvgQty "50" with Qty "25" fails. The message starts with
            // LabelAvgQty, so the non-scalp form reads "Protect Floor cannot be greater than
            // Qty.".
            if (UFT_Convertor.ConvertStringToLong(AvgQty) > UFT_Convertor.ConvertStringToLong(Qty))
            {
                OrderEntryObj.tbBasePrice.Focus();
                UFT_Helper.ShowMessageBox(OrderEntryObj, "Validation Error", LabelAvgQty + " cannot be greater than Qty.", IconType.Error);
                return false;
            }

            // The stop loss is validated only for the non-scalp form, when SLPrice converts to a
            // nonzero double and bAllowSLPrice is true.
            bool isSlRqty = false;

            if (!this.IsScalp && UFT_Convertor.GetDoubleValue(this.SLPrice) != 0)
            {
                isSlRqty = true;
            }

            if (isSlRqty && bAllowSLPrice && !DataValidator.ValidatePrice(this.OrderEntryObj.txtBxSLPrice.Text, CurrentScrip.ScripInfo, OrderEntryObj.txtBxSLPrice, OrderEntryObj, "Stop loss Price"))
            {
                return false;
            }

            if (IsScalp && !DataValidator.ValidatePrice(this.OrderEntryObj.tbSellPrice.Text, CurrentScrip.ScripInfo, OrderEntryObj.tbSellPrice, OrderEntryObj, "Low Price"))
            {
                return false;
            }

            // The protect-floor price is validated on every order, whichever form is active.
            if (!DataValidator.ValidatePrice(this.OrderEntryObj.tbSLRqty.Text, CurrentScrip.ScripInfo, OrderEntryObj.tbSLRqty, OrderEntryObj, "Protect Floor"))
            {
                return false;
            }
            if (IsAvgStart && !DataValidator.ValidatePrice(this.OrderEntryObj.tbAvgStartPrice.Text, CurrentScrip.ScripInfo, OrderEntryObj.tbAvgStartPrice, OrderEntryObj, "Avg Start Price"))
            {
                return false;
            }

            // These repeat the stop-loss and avg-start checks through the ValidatePrice overload
            // that takes the whole MarketWatchItem, not its ScripInfo.
            if (isSlRqty && bAllowSLPrice && !DataValidator.ValidatePrice(this.OrderEntryObj.txtBxSLPrice.Text, CurrentScrip, OrderEntryObj.txtBxSLPrice, OrderEntryObj, "Stop loss Price"))
            {
                return false;
            }
            if (IsAvgStart && !DataValidator.ValidatePrice(this.OrderEntryObj.tbAvgStartPrice.Text, CurrentScrip, OrderEntryObj.tbAvgStartPrice, OrderEntryObj, "Avg Start Price"))
            {
                return false;
            }
            // Scalp orders also need the base-price quantity within the scrip's freeze quantity.
            // No message is shown here, only focus.
            if (IsScalp && !NorenStores.algoQuickStore.IsWithinFreezeQty(this.OrderEntryObj.tbBasePrice.GetQtyValue(), this.CurrentScrip))
            {
                OrderEntryObj.tbBasePrice.Focus();
                return false;
            }

            return true;
        }

        ///<summary>
        ///Clears ui specific to buy and sell mode
        ///</summary>
        public void clearUIwrtSpos(string panelName, bool bFocus)
        {
            // Resets the form for a panel: "SC" selects the scalp form and anything else the other
            // form. It then restores defaults for account, remarks, flags, transaction type,
            // direction and product times.
            this.CurrentObItem = null;
            this.expLeg1 = string.Empty;
            this.expLeg2 = string.Empty;
            this.SLPrice = UFTConstants.NULL_VALUE;
            this.AvgStartPrice = UFTConstants.NULL_VALUE;
            this.AvgEntryPrice = UFTConstants.NULL_VALUE;
            this.AvgQty = UFTConstants.NULL_VALUE;
            this.ProfitPrice = UFTConstants.NULL_VALUE;
            AlgoType = panelName;
            // Labels and WinName follow IsScalp. WinName must be set first, because GetProductTime
            // below reads it.
            this.IsScalp = panelName == "SC" ? true : false;
            this.LabelAvgQty = IsScalp ? "Qty" : "Protect Floor";
            this.LabelRdoBtn = IsScalp ? "Stop Trail" : "Trail At";
            this.WinName = IsScalp ? Segment_Data.acci : Segment_Data.acch;
            // Any exception in this block is swallowed without logging, and the remaining resets
            // after the failing step are skipped.
            try
            {
                if (ProdList.Count > 0)
                {
                    this.SelectedProduct = this.ProdList[0];
                }

                // With 2FA on and exchanges not assigned the account is cleared. Otherwise the
                // selected client becomes the account.
                if (NorenStores.entityStore != null)
                {
                    var LoggedInUser = NorenStores.entityStore.GetSelectedClientId();
                    if (NorenStores.Noren_ApiMain.bIs2FAEnabled && !NorenStores.entityStore.bAssignExchanges)
                    { AccountId = string.Empty; OrderEntryObj.m_Client_SearchBox.ResetToDefault(); }
                    else
                        AccountId = LoggedInUser;
                }

                // Remarks are cleared, or restored from the last sent order when OrdersStore.KeepLastRemarks
                // is set.
                this.OrderEntryObj.txtRemarks.Text = string.Empty;
                if (OrdersStore.KeepLastRemarks)
                {
                    this.OrderEntryObj.txtRemarks.Text = _LastRemarks;
                }

                this.AqId = string.Empty;
                this.IsAtMkt = true;
                this.IsTriggStop = false;
                this.Allow_CO_BO_Modify = true;
                this.Allow_Profit_Modify = true;
                this.Allow_StopLoss_Modify = true;
                this.bShowDefaultBtn = true;
                this.showAucNum = false;
                this.auctionNumber = null;
                this.bShowAvgPrice = true;
                // The transaction type is chosen before direction is forced true. Worked trace:
                // selecting "BUY" first sets bAllowSLPrice false, then IsDownDirection true
                // recomputes it to true. With "SELL" it ends false.
                if (TransTypes.Count > 0)
                {
                    this.selectedTransType = this.TransTypes[0];
                }
                this.IsDownDirection = true;
                // Start and end times come from the product settings for WinName.
                StartTime = NorenStores.algoQuickStore.GetProductTime(WinName, true);
                EndTime = NorenStores.algoQuickStore.GetProductTime(WinName, false);
                // With bFocus true the default order mode and focus are applied. With false the
                // form returns to client mode and selectedPcode is cleared.
                if (bFocus == true)
                {
                    UFT_Helper.ApplyDefaultOrderMode(this.OrderEntryObj.ctrlFocusHost, this.OrderEntryObj.ctrlFocusGroup, this.OrderEntryObj.ctrlFocusTarget);
                }
                else
                {
                    IsCli = true;
                    IsPro = false;
                    this.selectedPcode = string.Empty;
                }
            }
            catch { }
        }

        /// <summary>
        /// True sets the scrip search key to "SPOS". False clears the expiry legs and sets it to
        /// "BUY".
        /// </summary>
        public void UIBuySellWrtExchange(bool TrueOrFalse)
        {
            if (TrueOrFalse)
            {
                this.OrderEntryObj.m_ScripSearchbox.SetSearchKey("SPOS");
                return;
            }
            this.expLeg1 = string.Empty;
            this.expLeg2 = string.Empty;
            this.OrderEntryObj.m_ScripSearchbox.SetSearchKey("BUY");
        }

        private void ButtonShowHideDepthClicked()
        {
            this.OrderEntryObj.ScripPeakViewer.ShowHideDepth();
        }

        private void ButtonMinimizeClicked()
        {
            this.OrderEntryObj.WindowState = WindowState.Minimized;
        }

        private void ButtonCloseClicked()
        {
            this.OrderEntryObj.Close();
        }
        #endregion

        ///<summary>
        ///queue start algo entry quick
        ///</summary>
        public void AlgoQuickReply(ProtoBuf.IExtensible state, bool isErr, byte[] errMsg, byte[] packetIn)
        {
            // The reply comes from the broker callback, so Dispatcher.Invoke runs the handling on
            // the UI thread, blocking the caller until it finishes, before message boxes are
            // shown.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                if (isErr)
                {
                    // Errors are decoded from the raw packet and reported by NorenUtils. No
                    // acknowledgement is read.
                    NorenUtils.CheckForErrCode(packetIn, "AlgoQuickOE");
                    return;
                }

                // The state is cast with as, so a state that is not AlgoQuicksAck gives null here.
                AlgoQuicksAck obj = (state as AlgoQuicksAck);
                // An accepted order is only logged. A rejection is logged with its reason and also
                // shown in a message box over the window.
                if (obj.ReqStatus)
                {
                    UFT_Helper.ShowLogMessage("Sucess, a/c of Algo Order received: " + obj.AqId.ToString(), "AlgoQuickOE", LogMsgType.Both);
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Algo Order Rejected. Algo Order Id is: " + obj.AqId.ToString() + ". Reason Is: " + obj.RejReason, "AlgoQuickOE", LogMsgType.Both);
                    UFT_Helper.ShowMessageBox(this.OrderEntryObj, "Validation Error", "Algo Order Rejected. Reason: " + obj.RejReason, IconType.Error);
                }
            });
        }
    }
}
