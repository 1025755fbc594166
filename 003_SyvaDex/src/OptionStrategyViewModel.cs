/*
 * Drives an option strategy order entry window: it builds option legs, lets each leg's expiry,
 * strike and option type change, and sends the legs as one algo order or modifies an existing one.
 * A scrip arrives through SetScrip or the symbol control, LoadScripFromSymbolCtrl resolves it to
 * an option, picking a category and strategy fills StgOrdersList, and SubmitOrder runs
 * ValidateInputs before PlaceOrder or ModifyOrder call ReqBroker. Replies come back on
 * OnAlgoOrderResponse and OnPayOffResponse through the UI dispatcher. Legs and CurrentScrip share
 * market watch subscriptions keyed by GetHashCode(), and SetWindow must run before anything that
 * touches _win.
 */
using DevExpress.Mvvm;
using Microsoft.Win32;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static SyvaDex.ExchProd_Data;
using static SyvaDex.UFT_Helper;
using static SyvaDex.UFT_Invoker;
using static SyvaDex.OptionStrategyStore;
using static SyvaDex.ScripsStore;
using PayoffPositionData = OmsProtos.PayoffPositionData;
using PlaceOrderParams = OmsProtos.PlaceOrderParams;

namespace SyvaDex
{
    public sealed class OptionStrategyViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Starts as AlgoOptionStrategyOE.RoleKey and is read and written only through
        /// OrderEntryTitle.
        /// </summary>
        private string _regKey = AlgoOptionStrategyOE.RoleKey;

        /// <summary>
        /// Null until SetWindow is called. LoadCustFirm, LoadScripFromSymbolCtrl and the Exchange
        /// setter check for that, while the order, validation and reset paths assume it is set.
        /// </summary>
        AlgoOptionStrategyOE _win;
        /// <summary>
        /// Public hook that runs cmdInitializedMethod. It is created in the constructor, so it can
        /// be invoked at any time, but it does nothing until SetWindow has attached a window.
        /// </summary>
        public Action cmdInitialized;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;
        private RelayCommand _cmdDefaultBtn;
        private RelayCommand _cmdClickPayOff;
        private RelayCommand _cmdAddButton;
        private RelayCommand _cmdDeleteRow;
        
        /// <summary>
        /// Doubles as the submit guard. SubmitOrder ignores presses while it is false and clears it
        /// while an order is processed, so a second press cannot send a second order.
        /// </summary>
        private bool _bShowDefaultBtn = true;
        /// <summary>
        /// Set to MODIFY by LoadForModify and back to BUY by ResetForm.
        /// </summary>
        private string _orderBtnText = "BUY";

        /// <summary>
        /// Product names offered for the current exchange. The Exchange setter reloads the list and
        /// makes its first entry SelectedProduct.
        /// </summary>
        private List<string> _prodList;
        private string _selProduct;
        private ObservableCollection<string> _srcCustFirm;
        private string _selectedPcode = string.Empty;
        private ObservableCollection<string> _exchPcodeList;
        private string _selectedExchPcode = string.Empty;
        private ObservableCollection<string> _enabledExch;
        private string _sToken;
        private string _symbol;
        private string _selectedExch;
        private string _accountId;
        private string _spotPrice;
        private MarketWatchItem _currentScrip;
        private AlgoOrderBookItem _currentObItem;
        private bool _bModifyMode;
        private bool _bAllowModify = true;
        private bool _bIsCli = true;
        private bool _bIsPro;
        private string _exchange;
        private ObservableCollection<StgOrderItem> _orderItemsObCollection;
        private StgOrderItem _selectedItem;
        private ObservableCollection<string> _srcCategory;
        private ObservableCollection<string> _srcStrategy;
        /// <summary>
        /// Scratch map, cleared and rebuilt on each HasDuplicateScrip call and keyed by expiry,
        /// strike and option type joined with underscores.
        /// </summary>
        private Dictionary<string, StgOrderItem> _userSelOpt;
        private string _selectedCategory;
        /// <summary>
        /// Backs SelectedStg. Leg rebuilding and change notification happen in the property setter,
        /// so assigning this field directly skips both.
        /// </summary>
        public string _selectedStg;

        private DateTime _startTime;
        private DateTime _endTime;
        private bool _triggerStopOption;
        /// <summary>
        /// The market protection, book loss and book profit texts start at "0", go back to "0" in
        /// ResetForm, and are parsed only when an order is validated or built.
        /// </summary>
        private string _mktProtPercOption = "0";
        private string _bookLossOption = "0";
        private string _bookProfitOption = "0";

        /// <summary>
        /// Set by LoadFromOptionChain so ValidateInputs accepts legs that were added without
        /// choosing a strategy. ResetForm clears it.
        /// </summary>
        private bool _bIsPayoffChainClicked;
        /// <summary>
        /// Set from the exchange's lot preference when a scrip is loaded. It is passed to
        /// BuildOrderItemList and makes AddLegFromScrip start quantities at "0" instead of one lot
        /// size.
        /// </summary>
        private bool bIsLot = false;
        /// <summary>
        /// Remarks of the last placed order. ResetForm puts them back into the remarks box when
        /// OrdersStore.KeepLastRemarks is on.
        /// </summary>
        private string _lastRemarks;

        #region Constructor 

        /// <summary>
        /// Creates every collection before any selection so the setters that follow can fill them.
        /// The minimize and close commands are left to SetWindow because both act on the window.
        /// </summary>
        public OptionStrategyViewModel()
        {
             
            // The default account is taken only when the entity store exists and holds at least
            // one account; otherwise AccountId stays null.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            cmdInitialized = new Action(cmdInitializedMethod);
            EnabledExch = new ObservableCollection<string>();
            srcCustFirm = new ObservableCollection<string>();
            ProdList = new List<string>();
            ExchPcodeList = new ObservableCollection<string>();
            cmdDefaultBtn = new RelayCommand(CmdDefaultBtnMethod);
            cmdClickPayOff = new RelayCommand(CmdClickPayOffMethod);
            cmdAddButton = new RelayCommand(CmdAddButtonMethod);
            StgOrdersList = new ObservableCollection<StgOrderItem>();
            _userSelOpt = new Dictionary<string, StgOrderItem>();
            // Categories are the keys of the strategy dictionary. Assigning the first one below
            // goes through the selCategory setter, which fills StrategySrc with that category's
            // strategy names. With no categories StrategySrc stays empty.
            CategorySrc = new ObservableCollection<string>(NorenStores.optionStrategyStore.stgDict.Keys);
            StrategySrc = new ObservableCollection<string>();
            if (CategorySrc.Count > 0)
            {
                selCategory = CategorySrc[0];
            }
            cmdDeleteRow = new RelayCommand(CmdDeleteRowMethod);
        }

        #endregion Constructor

        #region Commands

        /// <summary>
        /// Every property here follows one pattern. The setter returns early when the new value
        /// equals the old one (ordinal comparison for strings, Equals for objects), so a no-op
        /// assignment raises no PropertyChanged. Otherwise it stores the value and notifies.
        /// </summary>
        public string OrderEntryTitle
        {
            get => _regKey;
            set
            {
                
                if (string.Equals(_regKey, value, StringComparison.Ordinal))
                {
                    return;
                }

                _regKey = value;
                OnPropertyChanged(nameof(OrderEntryTitle));
            }
        }

        /// <summary>
        /// Command properties are assigned only in the constructor and SetWindow. The notification
        /// lets bindings pick up the minimize and close commands, which exist only once the window
        /// is known.
        /// </summary>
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

        public RelayCommand cmdAddButton
        {
            get => _cmdAddButton;
            set
            {
                if (Equals(_cmdAddButton, value))
                {
                    return;
                }
                _cmdAddButton = value;
                OnPropertyChanged(nameof(cmdAddButton));
            }
        }

        public RelayCommand cmdDeleteRow
        {
            get => _cmdDeleteRow;
            set
            {
                if (Equals(_cmdDeleteRow, value))
                {
                    return;
                }
                _cmdDeleteRow = value;
                OnPropertyChanged(nameof(cmdDeleteRow));
            }
        }

        #endregion Commands

        #region Screen Element

        public bool bShowDefaultBtn
        {
            get => _bShowDefaultBtn;
            set
            {
                if (_bShowDefaultBtn == value)
                {
                    return;
                }

                _bShowDefaultBtn = value;
                OnPropertyChanged(nameof(bShowDefaultBtn));
            }
        }

        public string OrderBtnText
        {
            get => _orderBtnText;
            set
            {
                if (string.Equals(_orderBtnText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _orderBtnText = value;
                OnPropertyChanged(nameof(OrderBtnText));
            }
        }
        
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
            get => _selProduct;
            set
            {
                if (string.Equals(_selProduct, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        /// <summary>
        /// Filled by LoadCustFirm from the entity store for the current exchange and account. Its
        /// first entry is the fallback selection for selectedPcode.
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
        /// Participant code picked for a client order. PlaceOrder and ModifyOrder send CliPcode.ALL
        /// as ALL and CliPcode.NRI as CliPcode.PRO. Any other value makes them look up the
        /// account's dealer instead.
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

        /// <summary>
        /// Account used for proprietary orders. The Exchange setter fills it with the first dealer
        /// of the new exchange, and ValidateInputs rejects a pro order when it is empty.
        /// </summary>
        public string Exch_Pcode
        {
            get => _selectedExchPcode;
            set
            {
                if (string.Equals(_selectedExchPcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedExchPcode = value;
                OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        public ObservableCollection<string> EnabledExch
        {
            get => _enabledExch;
            set
            {
                if (Equals(_enabledExch, value))
                {
                    return;
                }
                _enabledExch = value;
                OnPropertyChanged(nameof(EnabledExch));
            }
        }

        /// <summary>
        /// Token of the scrip whose spot price is shown. SelectedStg compares it with
        /// CurrentScrip.Token and refreshes the subscription and spot text only when the scrip
        /// changed.
        /// </summary>
        public string sToken
        {
            get => _sToken;
            set
            {
                if (string.Equals(_sToken, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sToken = value;
                OnPropertyChanged(nameof(sToken));
            }
        }

        public string Symbol
        {
            get => _symbol;
            set
            {
                if (string.Equals(_symbol, value, StringComparison.Ordinal))
                {
                    return;
                }

                _symbol = value;
                OnPropertyChanged(nameof(Symbol));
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

        public string SpotPriceTxt
        {
            get => _spotPrice;
            set
            {
                if (string.Equals(_spotPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                _spotPrice = value;
                OnPropertyChanged(nameof(SpotPriceTxt));
            }
        }

        /// <summary>
        /// The option the legs are built around. LoadScripFromSymbolCtrl and LoadForModify replace
        /// it and ResetForm sets it to null. ValidateInputs refuses to submit while it is null.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get => _currentScrip;
            set
            {
                if (Equals(_currentScrip, value))
                {
                    return;
                }
                _currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        public AlgoOrderBookItem CurrentObItem
        {
            get => _currentObItem;
            set
            {
                if (Equals(_currentObItem, value))
                {
                    return;
                }
                _currentObItem = value;
                OnPropertyChanged(nameof(CurrentObItem));
            }
        }

        /// <summary>
        /// True only between LoadForModify and the next ResetForm. It routes SubmitOrder to
        /// ModifyOrder, skips the strategy and commodity checks in ValidateInputs, and changes the
        /// product list the Exchange setter asks for.
        /// </summary>
        public bool IsModifyMode
        {
            get => _bModifyMode;
            set
            {
                if (_bModifyMode == value)
                {
                    return;
                }

                _bModifyMode = value;
                OnPropertyChanged(nameof(IsModifyMode));
            }
        }

        public bool AllowModify
        {
            get => _bAllowModify;
            set
            {
                if (_bAllowModify == value)
                {
                    return;
                }
                _bAllowModify = value;
                OnPropertyChanged(nameof(AllowModify));
            }
        }

        /// <summary>
        /// IsCli and IsPro are separate flags. PlaceOrder and ModifyOrder take the client path when
        /// IsCli is true and the proprietary path otherwise, while ValidateInputs checks each flag
        /// on its own.
        /// </summary>
        public bool IsCli
        {
            get => _bIsCli;
            set
            {
                if (_bIsCli == value)
                {
                    return;
                }
                _bIsCli = value;
                OnPropertyChanged(nameof(IsCli));
            }
        }

        public bool IsPro
        {
            get => _bIsPro;
            set
            {
                if (_bIsPro == value)
                {
                    return;
                }

                _bIsPro = value;
                OnPropertyChanged(nameof(IsPro));
            }
        }

        /// <summary>
        /// Changing the exchange starts a chain of updates: the product list is reloaded and the
        /// first product, a fresh customer/firm list and the first dealer are selected, and the
        /// window's client and symbol controls are reset. A null value is ignored. An exception
        /// during the chain is logged and the remaining steps are skipped, although the new
        /// exchange is already stored and announced.
        /// </summary>
        public string Exchange
        {
            get => _exchange;
            set
            {
                if (string.Equals(_exchange, value, StringComparison.Ordinal))
                {
                    return;
                }

                if (value == null)
                {
                    return;
                }

                try
                {
                    _exchange = value;
                    OnPropertyChanged(nameof(Exchange));
                    // The two calls differ only in the third argument to GetProductTypes: true for
                    // a new order, false in modify mode.
                    if (IsModifyMode)
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(UFTConstants.OPT_STRADDLE_DFO, NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, false, false, false, ""));
                    }
                    else
                    {
                        ProdList = AlgoQuickStore.GetProdListWithStarted(UFTConstants.OPT_STRADDLE_DFO, NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, true, false, false, ""));
                    }
                    if (ProdList.Count > 0)
                    {
                        SelectedProduct = ProdList[0];
                    }
                    // While no window is attached only the lists are refreshed; LoadCustFirm below
                    // also returns at once in that case.
                    if (!ReferenceEquals(_win, null))
                    {
                        _win.ucsbClient.SetExchange(_exchange);
                        _win.smark.ResetWatchScrip();
                    }
                    LoadCustFirm(_exchange, null, null);
                    ExchPcodeList = NorenStores.entityStore.GetDealers(_exchange);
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
        /// One entry per leg. Index 0 becomes the main order in PlaceOrder and ModifyOrder and
        /// every later entry becomes a multi-leg order, so the list order is the order in which the
        /// legs are sent.
        /// </summary>
        public ObservableCollection<StgOrderItem> StgOrdersList
        {
            get => _orderItemsObCollection;
            set
            {
                if (Equals(_orderItemsObCollection, value))
                {
                    return;
                }
                _orderItemsObCollection = value;
                OnPropertyChanged(nameof(StgOrdersList));
            }
        }

        public StgOrderItem SelectedStgOrder
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedStgOrder));
            }
        }

        public ObservableCollection<string> CategorySrc
        {
            get => _srcCategory;
            set
            {
                if (Equals(_srcCategory, value))
                {
                    return;
                }
                _srcCategory = value;
                OnPropertyChanged(nameof(CategorySrc));
            }
        }

        public ObservableCollection<string> StrategySrc
        {
            get => _srcStrategy;
            set
            {
                if (Equals(_srcStrategy, value))
                {
                    return;
                }
                _srcStrategy = value;
                OnPropertyChanged(nameof(StrategySrc));
            }
        }

        /// <summary>
        /// Changing the category first clears SelectedStg, which releases and removes the current
        /// legs, and only then loads that category's strategy names. A null category, or one
        /// missing from the dictionary, leaves StrategySrc holding the previous names.
        /// </summary>
        public string selCategory
        {
            get => _selectedCategory;

            set
            {
                if (string.Equals(_selectedCategory, value, StringComparison.Ordinal))
                {
                    return;
                }
                SelectedStg = null;
                _selectedCategory = value;
                OnPropertyChanged(nameof(selCategory));
                if (!(selCategory == null) && NorenStores.optionStrategyStore.stgDict.ContainsKey(selCategory))
                {
                    StrategySrc = new ObservableCollection<string>(NorenStores.optionStrategyStore.stgDict[selCategory].Keys);
                }   
            }
        }

        /// <summary>
        /// Each change discards the current legs. When a strategy, a category and a scrip are all
        /// set, a fresh set of legs is built from OptionStrategyStore; setting the strategy to null
        /// therefore just empties the leg list.
        /// </summary>
        public string SelectedStg
        {
            get => _selectedStg;

            set
            {
                if (string.Equals(_selectedStg, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedStg = value;
                OnPropertyChanged(nameof(SelectedStg));

                // Each old leg's subscription is dropped before Clear, because the legs can no
                // longer be reached for cleanup once the list is cleared.
                if (StgOrdersList.Count > 0)
                {
                    foreach (StgOrderItem item in StgOrdersList)
                    {
                        MarketWatchStore.UpdateSubscription(item.mwItem, GetHashCode(), true, true);
                    }
                }
                StgOrdersList.Clear();
                // Without CurrentScrip nothing is built, so choosing a strategy before a symbol is
                // loaded leaves the grid empty.
                if (_selectedStg != null && selCategory != null && CurrentScrip != null)
                {
                    if (sToken != CurrentScrip.Token)
                    {
                        sToken = CurrentScrip.Token;
                        MarketWatchStore.UpdateSubscription(CurrentScrip, GetHashCode(), true, true, false);
                        // When the underlying is missing, the null-conditional yields null and the
                        // text is just "Spot: ". The format uses the scrip's precision: with 2 the
                        // format is "f2" and 19512.3 shows as 19512.30.
                        SpotPriceTxt = "Spot: " + CurrentScrip.UndScrip?.LTP.ToString("f" + CurrentScrip.ScripInfo.PreciPoints);
                    }
                    
                    List<StgOrderItem> optStrategyObj = NorenStores.optionStrategyStore.BuildOrderItemList(CurrentScrip,
                        selCategory, _selectedStg, bIsLot);
                    foreach (StgOrderItem strategyItem in optStrategyObj)
                    {
                        // The handler is attached before the leg is added so that later edits to
                        // its expiry, strike or option type re-resolve its contract through
                        // OnStgOrderItemPropertyChanged.
                        strategyItem.PropertyChanged += OnStgOrderItemPropertyChanged;
                       
                        MarketWatchStore.UpdateSubscription(strategyItem.mwItem, GetHashCode(), true, true, false);
                        StgOrdersList.Add(strategyItem);
                    }
                }
            }
        }

        #region OE_Color
        
        /// <summary>
        /// Panel brush that starts at UFTConstants.UFT_blueGrey; no member of this class assigns
        /// OE_Color afterwards.
        /// </summary>
        private System.Windows.Media.Brush _pnl_Color = UFTConstants.UFT_blueGrey;

        public System.Windows.Media.Brush OE_Color
        {
            get => _pnl_Color;
            set
            {
                if (Equals(_pnl_Color, value))
                {
                    return;
                }

                _pnl_Color = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }

        #endregion

        /// <summary>
        /// StartTime and EndTime are sent as Unix times cast to int. ResetForm loads both from the
        /// product's configured times, and ValidateInputs requires EndTime to be later than now and
        /// not before StartTime.
        /// </summary>
        public DateTime StartTime 
        {
            get => _startTime;
            set
            {
                if (DateTime.Equals(_startTime, value))
                {
                    return;
                }
                _startTime = value;
                OnPropertyChanged(nameof(StartTime));
            }
        }

        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (DateTime.Equals(_endTime, value))
                {
                    return;
                }
                _endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }

        /// <summary>
        /// Sent as StopTrailTrigger. ResetForm sets it to false and LoadForModify copies the
        /// order's stored flag.
        /// </summary>
        public bool IsTriggStop 
        {
            get => _triggerStopOption;
            set
            {
                if (_triggerStopOption == value)
                {
                    return;
                }
                _triggerStopOption = value;
                OnPropertyChanged(nameof(IsTriggStop));
            
            } 
        }

        /// <summary>
        /// Market protection as text. ValidateInputs accepts 0 through 100 inclusive after
        /// conversion, and the parsed double is sent as MktProtection.
        /// </summary>
        public string mktProtPerc
    {
        get => _mktProtPercOption;
        set
        {
            if (string.Equals(_mktProtPercOption, value, StringComparison.Ordinal))
            {
                return;
            }

            _mktProtPercOption = value;
            OnPropertyChanged(nameof(mktProtPerc));
        }
    }

        /// <summary>
        /// Sent as IbLegsTrailingPrice after ConvertRupeesToPaisa. LoadForModify fills it from the
        /// order's TrailingPrice.
        /// </summary>
        public string BookLoss
        {
            get => _bookLossOption;
            set
            {
                if (string.Equals(_bookLossOption, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookLossOption = value;
                OnPropertyChanged(nameof(BookLoss));
            }
        }

        /// <summary>
        /// Sent as BpPrice after ConvertRupeesToPaisa. LoadForModify fills it from the order's
        /// BookProfit.
        /// </summary>
        public string BookProfit
        {
            get => _bookProfitOption;
            set
            {
                if (string.Equals(_bookProfitOption, value, StringComparison.Ordinal))
                {
                    return;
                }

                _bookProfitOption = value;
                OnPropertyChanged(nameof(BookProfit));
            }
        }

        #endregion Screen Element




        /// <summary>
        /// Must run before the window is used. It stores the window the other members reach through
        /// _win and creates the two commands that act on it.
        /// </summary>
        internal void SetWindow(AlgoOptionStrategyOE win)
        {

            _win = win;
            cmdMinimizeOE = new RelayCommand(CmdMinimizeOEMethod);
            cmdCloseOE = new RelayCommand(CmdCloseOEMethod);
        }

        /// <summary>
        /// Drops each leg's subscription before closing. CurrentScrip's own subscription is handled
        /// by ResetForm and LoadScripFromSymbolCtrl, not here.
        /// </summary>
        private void CloseWindow()
        {
            if (StgOrdersList.Count > 0)
            {
                foreach (StgOrderItem item in StgOrdersList)
                {
                    MarketWatchStore.UpdateSubscription(item.mwItem, GetHashCode(), true, true);
                }
            }

            _win.Close();
        }

        /// <summary>
        /// Keeps a leg's contract in step with its selections. A new expiry first reloads that
        /// expiry's strikes and picks the first one. Assigning selStrike raises this handler again
        /// for selStrike, so the contract is resolved inside that nested call and then once more in
        /// the outer call.
        /// </summary>
        private void OnStgOrderItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is StgOrderItem item)
            {
                if (e.PropertyName == "selExpDate")
                {
                    if (CurrentScrip != null)
                    {
                        // Cleared before refilling so the previous expiry's strikes do not remain.
                        // When the lookup returns nothing the list stays empty and selStrike keeps
                        // its old value.
                        item.StrikePriceSrc.Clear();

                        List<string> strikePrice = NorenStores.scripsDb.GetStrikePrices(Exchange,
                            CurrentScrip.ScripInfo.SymbolName, item.selExpDate);
                        
                        if (strikePrice?.Count > 0)
                        {
                            foreach (string strike in strikePrice)
                            {
                                item.StrikePriceSrc.Add(strike);
                            }
                            item.selStrike = strikePrice[0];
                        }
                    }
                }
                if (e.PropertyName == "selExpDate" || e.PropertyName == "selStrike" || e.PropertyName == "selOptType")
                {
                    // The old contract's subscription is dropped before mwItem is replaced. If
                    // FindDerivative finds no contract, mwItem becomes null and nothing new is
                    // subscribed.
                    MarketWatchStore.UpdateSubscription(item.mwItem, GetHashCode(), true, true);
                    item.mwItem = ScripsStore.FindDerivative(CurrentScrip.Exchange, CurrentScrip.InstrumentName, CurrentScrip.SymbolName,
                        item.selOptType, item.selStrike, item.selExpDate);
                    if (item.mwItem != null)
                    {
                        MarketWatchStore.UpdateSubscription(item.mwItem, GetHashCode(), true, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// This reads the symbol control's scrip and resolves a same-strike, same-expiry option for
        /// it, trying CE first and then PE. On failure it shows a message and leaves the form
        /// untouched apart from CurrentScrip, which is already released and null.
        /// </summary>
        private void LoadScripFromSymbolCtrl()
        {
            if (!ReferenceEquals(_win, null))
            {
                MarketWatchStore.UpdateSubscription(CurrentScrip, GetHashCode(), true, true);
                CurrentScrip = null;
                MarketWatchItem scriptBasedOnOEToken = _win.smark.GetSelectedItem();
                if (scriptBasedOnOEToken != null)
                {
                    MarketWatchItem tempScrip = null;
                    tempScrip = ScripsStore.FindDerivative(scriptBasedOnOEToken.Exchange, scriptBasedOnOEToken.ScripInfo.InstrumentName,
                        scriptBasedOnOEToken.ScripInfo.SymbolName, "CE", scriptBasedOnOEToken.ScripInfo.StrikePrice.ToString(),
                        scriptBasedOnOEToken.ScripInfo.ExpiryDate);
                    if (tempScrip == null)
                    {
                        tempScrip = ScripsStore.FindDerivative(scriptBasedOnOEToken.Exchange, scriptBasedOnOEToken.ScripInfo.InstrumentName,
                            scriptBasedOnOEToken.ScripInfo.SymbolName, "PE", scriptBasedOnOEToken.ScripInfo.StrikePrice.ToString(),
                            scriptBasedOnOEToken.ScripInfo.ExpiryDate);
                        if (tempScrip == null)
                        {
                            NotifyManager.NotifyError("Invalid scrip.Please check in option chain or scrip info.", false);
                            return;
                        }
                    }
                    // ResetForm runs before the new scrip is stored because it sets CurrentScrip
                    // to null and clears the legs, category and options. Assigning tempScrip
                    // before it would be wiped out.
                    ResetForm();
                    MarketWatchStore.UpdateSubscription(tempScrip, GetHashCode(), true, true, false);
                    Symbol = tempScrip.Trading_Symbol;
                    CurrentScrip = tempScrip;
                    SpotPriceTxt = "Spot: " + tempScrip.UndScrip?.LTP.ToString("f" + tempScrip.ScripInfo.PreciPoints);
                    // The default client id for the current exchange is pushed into the client
                    // control, and the customer/firm list is then reloaded for that account.
                    AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, IndexType.None);
                    _win.ucsbClient.SetAccount(AccountId, true, Exchange);
                    LoadCustFirm(Exchange, AccountId);
                    // Read last so the lot preference matches the exchange of the scrip just
                    // loaded. Later BuildOrderItemList and AddLegFromScrip calls use it.
                    bIsLot = SyreVex.ExchangePref.IsExchLoggedInLots(Exchange);
                }
            }
        }

        /// <summary>
        /// Turns any market watch scrip into an option the form can use. The exchange is chosen
        /// first: the scrip's own exchange if enabled, otherwise ExchIds.MCX_FuOp for an
        /// ExchIds.NCDEX_FuOp scrip when that is enabled, otherwise ExchIds.NSE_FuOp if enabled. If
        /// none of these match, Exchange keeps whatever it held. A CE or PE scrip is used as it is;
        /// anything else is mapped to an option at the strike nearest its LTP.
        /// </summary>
        internal void SetScrip(MarketWatchItem obScrip)
        {
            MarketWatchItem tempScrip = null;
            if (obScrip == null)
            {
                return;
            }
            if (EnabledExch.Contains(obScrip.Exchange))
            {
                Exchange = obScrip.Exchange;
            }
            else if (obScrip.Exchange == ExchIds.NCDEX_FuOp && EnabledExch.Contains(ExchIds.MCX_FuOp))
            {
                Exchange = ExchIds.MCX_FuOp;
            }
            else if (EnabledExch.Contains(ExchIds.NSE_FuOp))
            {
                Exchange = ExchIds.NSE_FuOp;
            }

            // Nothing can be resolved without an exchange, so the call ends here when none has
            // ever been selected.
            if (string.IsNullOrEmpty(Exchange))
            {
                return;
            }
            _win.smark.ResetWatchScrip();
            // This label is set on every pass that reaches this point, before it is known whether
            // an option will be found.
            _win.smark.SetLabel("Creating an order/strategy from selected contract/symbol is not allowed in " + Exchange + " exchange.");
            if (obScrip.ScripInfo.OptionType == "CE" || obScrip.ScripInfo.OptionType == "PE")
            {
                tempScrip = obScrip;
            }
            else
            {
                string expiryDate = string.Empty;
                string strikePrice = string.Empty;
                // For a non-option scrip, GetOptionOf supplies a reference option whose symbol and
                // instrument drive the expiry, strike and contract lookups that follow.
                tempScrip = ScripsStore.GetOptionOf(obScrip.ScripInfo);
                if (tempScrip == null)
                {
                    NotifyManager.NotifyError("Invalid Scrip.Please Check in Option Chain or Scrip info", false);
                    return;
                }

                List<object> expiryDateList = ScripsStore.GetExpiries(Exchange, tempScrip.ScripInfo.SymbolName);
                if (expiryDateList?.Count > 0)
                {
                    // A scrip with a Leg1ExpDate keeps that expiry; otherwise the first entry of
                    // the expiry list is used.
                    if (!string.IsNullOrWhiteSpace(obScrip.ScripInfo.Leg1ExpDate))
                    {
                        expiryDate = obScrip.ScripInfo.Leg1ExpDate;
                    }
                    else
                    {
                        expiryDate = expiryDateList[0].ToString();
                    }
                    
                    List<string> optionLevels = NorenStores.scripsDb.GetStrikePrices(Exchange, tempScrip.ScripInfo.SymbolName, expiryDate);
                    if (optionLevels?.Count > 0)
                    {
                        // Example: strikes "19500", "19550" and "19600" with an LTP of 19537 give
                        // distances of 37, 13 and 63, so "19550" is chosen.
                        strikePrice = GetNearestStrike(optionLevels, obScrip.LTP);
                    }
                }
                MarketWatchItem baseScrip = tempScrip;
                // A CE at the chosen strike and expiry is tried first, and a PE only if no CE
                // exists. baseScrip keeps the reference option because the first lookup overwrites
                // tempScrip.
                tempScrip = ScripsStore.FindDerivative(Exchange, tempScrip.ScripInfo.InstrumentName,tempScrip.ScripInfo.SymbolName,
                    "CE", strikePrice, expiryDate);
                if (tempScrip == null)
                {
                    tempScrip = ScripsStore.FindDerivative(Exchange, baseScrip.ScripInfo.InstrumentName,baseScrip.ScripInfo.SymbolName,
                            "PE", strikePrice, expiryDate);
                }
            }

            if (tempScrip == null)
            {
                NotifyManager.NotifyError("Invalid Scrip.Please Check in Option Chain or Scrip info", false);
                return;
            }
            // The option is placed in the symbol control and read back by LoadScripFromSymbolCtrl,
            // which does the form reset and the subscription.
            _win.smark.SetScrip(tempScrip, true);
            LoadScripFromSymbolCtrl();
        }

        /// <summary>
        /// Returns the entry of optionLevels that is numerically closest to dLTP. Each string goes
        /// through double.Parse, so a non-numeric entry throws FormatException, and parsed NaN
        /// values are dropped before sorting. Indices are assigned before filtering, so the index
        /// found points into the original list. OrderBy is stable, so the earlier entry wins a tie:
        /// with "100" and "150" and an LTP of 125, both are 25 away and "100" is returned. An empty
        /// list makes First throw.
        /// </summary>
        public string GetNearestStrike(List<string> optionLevels, double dLTP)
        {
            int index = optionLevels
                .Select(s => double.Parse(s))
                .Select((v, i) => new { Value = v, Index = i })
                .Where(z => !double.IsNaN(z.Value))
                .OrderBy(n => Math.Abs(n.Value - dLTP))
                .First().Index;
            return optionLevels[index];
        }

        /// <summary>
        /// Re-applies the client control's current selection. Its selected id is pushed back as the
        /// client id for the current exchange, and the customer/firm list is rebuilt for that id.
        /// </summary>
        internal void RefreshAccount()
        {
            string currAccid = _win.ucsbClient.__getSelectedViewId();
            _win.ucsbClient.SetClientId(currAccid, Exchange);
            LoadCustFirm(Exchange, currAccid);
        }

        /// <summary>
        /// Rebuilds srcCustFirm for an exchange and account and picks selectedPcode. Without an
        /// account, the client control's selected id is used. Without particId, the CliPcodeDefault
        /// setting decides: 2 picks CliPcode.ALL and 3 picks CliPcode.NRI, each only when enabled
        /// for the user, and anything else takes the first list entry. With particId, as
        /// LoadForModify passes it, CliPcode.PRO maps back to CliPcode.NRI (the inverse of
        /// PlaceOrder's mapping) and other codes are kept.
        /// </summary>
        private void LoadCustFirm(string exchange, string accid, string particId= null)
        {
            if (ReferenceEquals(_win, null))
            {
                return;
            }

            if (accid == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange,_win.ucsbClient.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange,accid);
            }

            if (particId == null)
            {
                int defaultVal = NorenStores.settingsStore.GetValue(UFTConstants.CliPcodeDefault, 0);
                if (defaultVal == 2 && NorenStores.userData.EnabledSegSet.Contains(CliPcode.ALL))
                {
                    selectedPcode = CliPcode.ALL;
                }
                else if (defaultVal == 3 && NorenStores.userData.EnabledSegSet.Contains(CliPcode.NRI))
                {
                    selectedPcode = CliPcode.NRI;
                }
                else
                {
                    selectedPcode = srcCustFirm[0];
                }
            }
            else
            {
                if (particId == CliPcode.ALL)
                {
                    selectedPcode = CliPcode.ALL;
                }
                else if (particId == CliPcode.PRO)
                {
                    selectedPcode = CliPcode.NRI;
                }
                else
                {
                    selectedPcode = particId;
                }
            }
        }

        /// <summary>
        /// Entry point of the default button. bShowDefaultBtn acts as a busy flag: it is cleared
        /// before validation and restored after a failed validation, after a modify, or when
        /// PlaceOrder returns false. After a successful PlaceOrder, AfterOrderPlaced decides when
        /// it comes back.
        /// </summary>
        public void SubmitOrder()
        {
            if (!bShowDefaultBtn)
            {
                return;
            }
            bShowDefaultBtn = false;
            if (!ValidateInputs())
            {
                bShowDefaultBtn = true;
                return;
            }
            if (IsModifyMode)
            {
                if (IsModifyMode)
                {
                    ModifyOrder();
                }
                bShowDefaultBtn = true;
                return;
            }
            if (!PlaceOrder())
            {
                bShowDefaultBtn = true;
            }
        }

        /// <summary>
        /// Builds and sends a new algo order. Leg 0 supplies the main market order, with price 0
        /// and DAY validity, and each later leg goes into MultiOrders; with three legs, MultiOrders
        /// gets two entries built from legs 1 and 2. It returns false when the user declines a
        /// confirmation or the margin check, which makes SubmitOrder re-enable the button.
        /// </summary>
        private bool PlaceOrder()
        {
            PlaceOrderParams poData;
            AlgoQuicks aq;
            int index;
            ScripData scripdata = null;
            aq = new AlgoQuicks();
            poData = new PlaceOrderParams();
            
            if (CurrentScrip != null)
            {
                scripdata = CurrentScrip.ScripInfo;
            }
            
            try
            {
                // The main order takes its trading symbol, transaction type and quantity from leg
                // 0. Quantities are rounded by GetRoundedQty using the current scrip's data.
                poData.TradingSymbol = StgOrdersList[0].mwItem.Trading_Symbol;
                poData.ExchSeg = Exchange;
                poData.PriceType = PriceTypeMarket;
                poData.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Exchange);
                poData.OrdDuration = OrderDurationDAY;
                // For ExchIds.CDS_FuOp the main leg's transaction type goes through
                // GetLibTransType. Elsewhere Buy maps to OrderActionTypeBuy and anything else to
                // OrderActionTypeSell.
                if (Exchange == SyreVex.ExchIds.CDS_FuOp)
                {
                    poData.TransType = MilaBex.UFT_Convertor.GetLibTransType(StgOrdersList[0].selTransType);
                }
                else
                {
                    poData.TransType = StgOrdersList[0].selTransType == BuyOrSell.Buy
                        ? OrderActionTypeBuy
                        : OrderActionTypeSell;
                }

                poData.UserId = NorenStores.userData.LoggedInUser;
                poData.OrdSrc = UsrOrdSourceTypes.UFT_Trader;
                poData.QtyToFill = OptionStrategyStore.GetRoundedQty(StgOrdersList[0].Qty,scripdata);
                poData.PriceToFill = 0;
                poData.OrdRemarks = _win.egn.Text;
                // Client orders use the client control's account. A selection of CliPcode.NRI is
                // sent as ParticId CliPcode.PRO, and a selection other than ALL or NRI takes the
                // account's dealer, resetting ParticId when none is found. Proprietary orders use
                // Exch_Pcode as the account when it is set.
                if (IsCli)
                {
                    poData.AcctId = _win.ucsbClient.__getSelectedViewId();
                    poData.CustFirm = OrderCustFirm.Client;
                    if (selectedPcode == CliPcode.ALL)
                    {
                        poData.ParticId = CliPcode.ALL;
                    }
                    else if (selectedPcode == CliPcode.NRI)
                    {
                        poData.ParticId = CliPcode.PRO;
                    }
                    else
                    {
                        poData.ParticId = NorenStores.entityStore.GetDealer(Exchange, poData.AcctId);
                        if (string.IsNullOrEmpty(poData.ParticId))
                        {
                            poData.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        poData.AcctId = Exch_Pcode;
                    }
                    poData.CustFirm = OrderCustFirm.Proprietary;
                }

                // Three confirmations follow in order: the cautionary message for the scrip, the
                // margin check (only when check margin was clicked in the order entry window), and
                // the algo order confirmation. Declining any of them stops before anything is
                // sent.
                if (!DataValidator.ConfirmCautionaryMessage(CurrentScrip, (PlaceOrderParams)null))
                {
                    return false;
                }

                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked)
                {
                    if (!DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
                    {
                        return false;
                    }
                }
                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(poData, Symbol))
                {
                    return false;
                }
                aq._PlaceOrder = poData;

                aq.Token = StgOrdersList[0].mwItem.Token;
                DataValidator.SetTimeStamp(aq);

                aq.SrcUserId = NorenStores.userData.LoggedInUser;
                aq.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // Start and end are converted to Unix time and narrowed to int for the request
                // fields.
                aq.StartTime = (int)GeneralConvertor.GetUnixTime(StartTime);
                aq.EndTime = (int)GeneralConvertor.GetUnixTime(EndTime);
                aq.StopTrailTrigger = IsTriggStop;
                aq.IbLegsTrailingPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(BookLoss, scripdata);
                aq.BpPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(BookProfit, scripdata);
      
                aq.MktProtection = GeneralConvertor.GetDoubleValue(mktProtPerc);

                if (StgOrdersList.Count > 1)
                {
                    for (index = 1; index < StgOrdersList.Count; index++)
                    {
                        AlgoQuicksMulti aqm = new AlgoQuicksMulti();
                        aqm.Token = StgOrdersList[index].mwItem.Token;
                        aqm.TradingSymbol = StgOrdersList[index].mwItem.Trading_Symbol;
                        aqm.TransType = StgOrdersList[index].selTransType == BuyOrSell.Buy ? OrderActionTypeBuy : OrderActionTypeSell;
                        aqm.QtyToFill = OptionStrategyStore.GetRoundedQty(StgOrdersList[index].Qty, scripdata);
                        aq.MultiOrders.Add(aqm);
                    }
                }

                // The call returns before the broker answers; the outcome is reported later
                // through OnAlgoOrderResponse.
                ReqBroker.PlaceAlgoOrder(aq, OnAlgoOrderResponse, scripdata.InstrumentName);

               
                // Remarks are saved only after sending, so ResetForm can restore them when
                // KeepLastRemarks is on.
                _lastRemarks = _win.egn.Text;
                // The account is remembered as the default client id for this exchange only for
                // non-pro orders, and it is always stored under the Buy side.
                if (!IsPro)
                {
                    NorenStores.entityStore.StoreDefCliId(poData.ExchSeg, BuyOrSell.Buy, poData.AcctId);
                }
            }
            catch (FormatException form)
            {
                NotifyManager.NotifyError(form.Message, false);
            }
            catch (OverflowException over)
            {
                NotifyManager.NotifyError(over.Message, false);
            }
            AfterOrderPlaced();
            return true;
        }

        /// <summary>
        /// Sends the edited order as a modification. The request is built the same way as in
        /// PlaceOrder but without the cautionary and margin checks, and it also carries
        /// CurrentObItem's order number as AqId and its account as SrcAcctId. If the user declines
        /// the confirmation the window stays open. Otherwise the window closes after the request or
        /// the error message, without waiting for the reply.
        /// </summary>
        private void ModifyOrder()
        {
            ScripData scripdata = null;
            AlgoQuicks aq = new AlgoQuicks();
            PlaceOrderParams poData = new PlaceOrderParams();
            if (CurrentScrip != null)
            {
                scripdata = CurrentScrip.ScripInfo;
            }
            try
            {
                poData.TradingSymbol = StgOrdersList[0].mwItem.Trading_Symbol;
                poData.ExchSeg = Exchange;
                poData.PriceType = PriceTypeMarket;
                poData.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.Exchange);
                poData.OrdDuration = OrderDurationDAY;
                if (Exchange == ExchIds.CDS_FuOp)
                {
                    poData.TransType = MilaBex.UFT_Convertor.GetLibTransType(StgOrdersList[0].selTransType);
                }
                else
                {
                    poData.TransType = StgOrdersList[0].selTransType == BuyOrSell.Buy
                        ? OrderActionTypeBuy
                        : OrderActionTypeSell;
                }

                poData.UserId = NorenStores.userData.LoggedInUser;
                poData.OrdSrc = UsrOrdSourceTypes.UFT_Trader;
                poData.QtyToFill = OptionStrategyStore.GetRoundedQty(StgOrdersList[0].Qty, scripdata);
                poData.PriceToFill = 0;
                poData.OrdRemarks = _win.egn.Text;
                if (IsCli)
                {
                    poData.AcctId = _win.ucsbClient.__getSelectedViewId();
                    poData.CustFirm = OrderCustFirm.Client;
                    if (selectedPcode == CliPcode.ALL)
                    {
                        poData.ParticId = CliPcode.ALL;
                    }
                    else if (selectedPcode == CliPcode.NRI)
                    {
                        poData.ParticId = CliPcode.PRO;
                    }
                    else
                    {
                        poData.ParticId = NorenStores.entityStore.GetDealer(Exchange, poData.AcctId);
                        if (string.IsNullOrEmpty(poData.ParticId))
                        {
                            poData.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        poData.AcctId = Exch_Pcode;
                    }
                    poData.CustFirm = OrderCustFirm.Proprietary;
                }

                if (!NorenStores.algoQuickStore.ConfirmAlgoOrder(poData, Symbol))
                {
                    return;
                }
                aq._PlaceOrder = poData;
                aq.Token = StgOrdersList[0].mwItem.Token;
                DataValidator.SetTimeStamp(aq);

                aq.SrcUserId = NorenStores.userData.LoggedInUser;
                aq.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                aq.StartTime = (int)GeneralConvertor.GetUnixTime(StartTime);
                aq.EndTime = (int)GeneralConvertor.GetUnixTime(EndTime);
                aq.StopTrailTrigger = IsTriggStop;
                aq.IbLegsTrailingPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(BookLoss, scripdata);
                aq.BpPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(BookProfit, scripdata);
                aq.MktProtection = GeneralConvertor.GetDoubleValue(mktProtPerc);

                if (StgOrdersList.Count > 1)
                {
                    for (int index = 1; index < StgOrdersList.Count; index++)
                    {
                        AlgoQuicksMulti aqm = new AlgoQuicksMulti();
                        aqm.Token = StgOrdersList[index].mwItem.Token;
                        aqm.TradingSymbol = StgOrdersList[index].mwItem.Trading_Symbol;
                        aqm.TransType = StgOrdersList[index].selTransType == BuyOrSell.Buy ? OrderActionTypeBuy : OrderActionTypeSell;
                        aqm.QtyToFill = OptionStrategyStore.GetRoundedQty(StgOrdersList[index].Qty, scripdata);
                        aq.MultiOrders.Add(aqm);
                    }
                }
                // GetULongValue converts the order book's order number text. CurrentObItem is set
                // only by LoadForModify, so this path relies on that load having run.
                aq.AqId = MilaBex.UFT_Convertor.GetULongValue(CurrentObItem.OrderNum);
                aq.SrcAcctId = CurrentObItem.Account;
                ReqBroker.ModifyAlgoOrder(aq, OnAlgoOrderResponse);
            }
            catch (FormatException form)
            {
                NotifyManager.NotifyError(form.Message, false);
            }
            catch (OverflowException over)
            {
                NotifyManager.NotifyError(over.Message, false);
            }
            _win.Close();
        }

        /// <summary>
        /// Decides what the window does after a successful placement. With close-on-place the
        /// window closes and, if account reset is on, the account is cleared. Otherwise the window
        /// stays open with the button disabled, the account may be reset to the selected client or
        /// the control's default, and a deferred callback re-enables the button and focuses egp.
        /// </summary>
        public void AfterOrderPlaced()
        {
            
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                _win.Close();
                if (UFT_Helper.IsResetAccountOnOE())
                {
                    AccountId = string.Empty;
                    _win.ucsbClient.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;
                string code = NorenStores.entityStore.GetSelectedClientId();
                if (UFT_Helper.IsResetAccountOnOE())
                {
                    // Without a selected client id, or when exchanges are not assigned per client,
                    // the client control returns to its default. Otherwise the selected client is
                    // reapplied together with its customer/firm list.
                    if (string.IsNullOrEmpty(code) || !NorenStores.entityStore.bAssignExchanges)
                    {
                        _win.ucsbClient.ResetToDefault();
                    }
                    else
                    {
                        _win.ucsbClient.SetAccount(code, true, Exchange);
                        LoadCustFirm(Exchange, code);
                    }

                    _win.ucsbClient.aiip();
                }

                // The button is re-enabled only inside this deferred callback (150 is passed as
                // the first argument), so another press cannot submit until the callback has run.
                UFT_Helper.RunOnStaThreadWhenReady(150, ()=>
                {
                    bShowDefaultBtn = true;
                    System.Windows.Input.FocusManager.SetFocusedElement(_win, _win.egp);
                    System.Windows.Input.Keyboard.Focus(_win.egp);
                });
            }
        }

        /// <summary>
        /// Checks run in a fixed order. The first failure shows its message, often after focusing
        /// the offending control, and returns false; true means every check passed.
        /// </summary>
        public bool ValidateInputs()
        {
            // A strategy must be chosen unless the legs came from the option chain or the form is
            // in modify mode, where legs are loaded directly.
            if (!_bIsPayoffChainClicked && !IsModifyMode && string.IsNullOrWhiteSpace(SelectedStg))
            {
                _win.cmbStrategyType.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.CnfrmOrderStrategy, IconType.Error);
                return false;
            }

            if (StgOrdersList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.Cnfrm_Strategy, IconType.Error);
                return false;
            }

            if (!NorenStores.algoQuickStore.IsExchProductAllowed(UFTConstants.OPT_STRADDLE_DFO, Exchange))
            {
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Function is Disabled for this User in " + Exchange + " Exchange", IconType.Error);
                return false;
            }

            // HasDuplicateScrip shows its own message, so a duplicate only needs to return false
            // here.
            if (HasDuplicateScrip())
            {
                return false;
            }

            // Compared in whole Unix time, so an end time equal to the current time already fails.
            if (GeneralConvertor.GetUnixTime(EndTime) <= GeneralConvertor.GetUnixTime(DateTime.Now))
            {
                _win.egm.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.EndDtMoreThanCurDT, IconType.Error);
                return false;
            }

            if (EndTime < StartTime)
            {
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.EndDtMoreThanStartDt, IconType.Error);
                return false;
            }

            if (IsCli && !_win.ucsbClient.ValidateSelection(_win))
            {
                return false;
            }
            if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.InvldExchPcode, IconType.Error);
                return false;
            }
            if (!_win.smark.Validate(_win, OrderEntryMsg.InvldSym))
            {
                return false;
            }

            if (_win.cmbProduct.SelectedItem == null)
            {
                _win.cmbProduct.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.ProdSel, IconType.Error);
                return false;
            }

            if (CurrentScrip == null)
            {
                _win.smark.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.InvldSym, IconType.Error);
                return false;
            }

            // Outside modify mode, an instrument equal to SyreVex.InstrumentName.Com is rejected.
            if (!IsModifyMode && CurrentScrip.ScripInfo.InstrumentName == SyreVex.InstrumentName.Com)
            {
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.InvldOptSel, IconType.Error);
                return false;
            }

            if (!DataValidator.IsTradableInstrument(CurrentScrip.ScripInfo, _win))
            {
                return false;
            }

            if (string.IsNullOrEmpty(SelectedProduct))
            {
                _win.cmbProduct.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.PdtNtSel, IconType.Error);
                return false;
            }

            // Each leg's quantity is checked against that leg's own contract, not against
            // CurrentScrip.
            foreach (StgOrderItem item in StgOrdersList)
            {
                if (!DataValidator.ValidateQty(item.Qty, item.mwItem.ScripInfo, _win.egx, _win, OrderEntryMsg.InvldQty))
                {
                    return false;
                }
            }

            if (!DataValidator.ValidatePrice(_win.egp.Text, CurrentScrip.ScripInfo, _win.egp, _win, "Book Profit"))
            {
                _win.egp.Focus();
                return false;
            }

            if (!DataValidator.ValidatePrice(_win.egq.Text, CurrentScrip.ScripInfo, _win.egq, _win, "Stop Loss"))
            {
                _win.egq.Focus();
                return false;
            }

            // Both values must convert to more than 1. The "0" left by ResetForm fails, so a reset
            // form cannot be submitted until both are entered.
            if (MilaBex.UFT_Convertor.GetDoubleValue(BookLoss) <= 1)
            {
                _win.egp.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Invalid Value for Target Price", IconType.Error);
                return false;
            }

            if (MilaBex.UFT_Convertor.GetDoubleValue(BookProfit) <= 1)
            {
                _win.egq.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Invalid Value for Stop Loss", IconType.Error);
                return false;
            }

            var algoMaktProfpercentage = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
            // Example: "100" passes, while "100.5" and "-1" fail.
            if (algoMaktProfpercentage > 100 || algoMaktProfpercentage < 0)
            {
                _win.ego.Focus();
                UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Invalid Market Protection Percentage", IconType.Error);
                return false;
            }

            // The lot cap applies only when MaxStraddleLegLots is positive. Each leg's quantity is
            // converted to lots and compared; a leg of 12 lots against a cap of 10 is rejected
            // with a message quoting 12 and 10.
            if (NorenStores.userData.MaxStraddleLegLots > 0)
            {
                foreach (StgOrderItem item in StgOrdersList)
                {
                    long temp = MilaBex.UFT_Convertor.GetQtyinLots(
                        MilaBex.UFT_Convertor.GetLongValue(item.Qty), item.mwItem.ScripInfo);

                    if (temp > NorenStores.userData.MaxStraddleLegLots)
                    {
                        UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Trying to place an order for " + temp.ToString() + " lots, while freeze quantity for the symbol is " + NorenStores.userData.MaxStraddleLegLots.ToString(), IconType.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rejects the first leg whose expiry, strike and option type repeat an earlier leg.
        /// Transaction type and quantity are not part of the key, so a Buy and a Sell of the same
        /// contract count as duplicates. The contract is looked up only to name it in the message;
        /// if it is not found, the message ends without a symbol.
        /// </summary>
        private bool HasDuplicateScrip()
        {
            _userSelOpt.Clear();
            foreach (StgOrderItem item in StgOrdersList)
            {
                string sTemp = item.selExpDate + "_" + item.selStrike + "_" + item.selOptType;
                if (_userSelOpt.ContainsKey(sTemp))
                {
                    MarketWatchItem dubScrip = ScripsStore.FindDerivative(Exchange, CurrentScrip.ScripInfo.InstrumentName,
                        CurrentScrip.ScripInfo.SymbolName, item.selOptType, item.selStrike, item.selExpDate);
                    UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Duplicate scrip found -" + dubScrip?.ScripInfo.TradingSymbol, IconType.Error);
                    return true;
                }
                _userSelOpt.Add(sTemp, item);
            }
            return false;
        }

        /// <summary>
        /// Handler of the add button. It builds the selected strategy's legs only when the list is
        /// empty; with legs present, pressing it does nothing. After every row has been deleted,
        /// for example, it rebuilds the legs.
        /// </summary>
        private void AddStrategyLegs()
        {
            if (selCategory == null || SelectedStg == null || StgOrdersList.Count > 0)
            {
                return;
            }

            List<StgOrderItem> optStrategyObj = NorenStores.optionStrategyStore.BuildOrderItemList(CurrentScrip, selCategory,
                _selectedStg, bIsLot);

            foreach (StgOrderItem strategyItem in optStrategyObj)
            {
                strategyItem.PropertyChanged += OnStgOrderItemPropertyChanged;
                MarketWatchStore.UpdateSubscription(strategyItem.mwItem, GetHashCode(), true, true, false);
                StgOrdersList.Add(strategyItem);
            }
        }

        /// <summary>
        /// Drops the leg's subscription and removes the leg; a null selection changes nothing.
        /// </summary>
        private void DeleteRow(StgOrderItem item)
        {

            if (item != null)
            {
                MarketWatchStore.UpdateSubscription(item.mwItem, GetHashCode(), true, true);
                StgOrdersList.Remove(item);
            }
        }

        /// <summary>
        /// Adds a read-only leg for modify mode. Each choice list holds exactly the stored value,
        /// which is then selected, and CanModify is false. No PropertyChanged handler is attached,
        /// so the contract is never re-resolved. The transaction type is Buy when the stored text
        /// starts with OrderActionTypeBuy and Sell otherwise.
        /// </summary>
        private void AddModifyLeg(MarketWatchItem mwItem, string transType, string expDate, string optStrikePrice,
            string optType,string Qty)
        {
            StgOrderItem strategyItem = new StgOrderItem();
            strategyItem.TransTypeSrc = new ObservableCollection<string>();
            strategyItem.TransTypeSrc.Add(
                transType.StartsWith(OrderActionTypeBuy) ? BuyOrSell.Buy : BuyOrSell.Sell);
            strategyItem.selTransType = strategyItem.TransTypeSrc[0];
            
            strategyItem.ExpDateSrc = new ObservableCollection<string>();
            strategyItem.ExpDateSrc.Add(expDate);
            strategyItem.selExpDate = strategyItem.ExpDateSrc[0];
            
            strategyItem.StrikePriceSrc = new ObservableCollection<string>();
            strategyItem.StrikePriceSrc.Add(optStrikePrice);
            strategyItem.selStrike = strategyItem.StrikePriceSrc[0];
            
            strategyItem.OptionTypeSrc = new ObservableCollection<string>();
            strategyItem.OptionTypeSrc.Add(optType);
            strategyItem.selOptType = strategyItem.OptionTypeSrc[0];

            strategyItem.mwItem = mwItem;
            strategyItem.Qty = Qty;
            strategyItem.CanModify = false;
            StgOrdersList.Add(strategyItem);
        }

        /// <summary>
        /// Fills the form from an existing algo order. IsModifyMode is set first so the Exchange
        /// setter loads the modify-mode product list. The first leg comes from the order's own
        /// token and quantity, and one more leg is added for each AQMultiOrders entry. Options,
        /// times, account and product are copied back, the client or pro radio is checked, and the
        /// button reads MODIFY. It always returns true.
        /// </summary>
        public bool LoadForModify(AlgoOrderBookItem strAlgoOrder)
        {
            IsModifyMode = true;
            AllowModify = false;
            IsCli = true;
            CurrentScrip = strAlgoOrder.mwItem;
            CurrentObItem = strAlgoOrder;
            // Assigning an empty exchange first makes the next assignment differ from the current
            // value, so the Exchange setter's reload runs even when the order is on the exchange
            // already selected.
            Exchange = string.Empty;
            Exchange = strAlgoOrder.Exchange;
            Symbol = strAlgoOrder.TradingSymbol;
            _win.smark.SetScrip(Exchange, strAlgoOrder.Token, false);
            MarketWatchItem mwItem = ScripsStore.GetByToken(Exchange, strAlgoOrder.Token);

            AddModifyLeg(mwItem, strAlgoOrder.TransactionType,
            mwItem.ExpiryDate, mwItem.StrikePrice.ToString(),
            mwItem.OptionType, strAlgoOrder.Quantity.ToString());

            if (strAlgoOrder.AQMultiOrders != null && strAlgoOrder.AQMultiOrders.Count > 0)
            {
                foreach (AlgoQuicksMulti aqm in strAlgoOrder.AQMultiOrders)
                {
                    MarketWatchItem Mw = ScripsStore.GetByToken(Exchange, aqm.Token);
                    AddModifyLeg(Mw, aqm.TransType,
           Mw.ExpiryDate, Mw.StrikePrice.ToString(),
            Mw.OptionType, aqm.QtyToFill.ToString());
                }
            }

            mktProtPerc = strAlgoOrder.AlgoMktProtPerc.ToString();
            BookProfit = strAlgoOrder.BookProfit.ToString();
            BookLoss = strAlgoOrder.TrailingPrice.ToString();
            IsTriggStop = strAlgoOrder.bStopTrigg;
            AccountId = strAlgoOrder.Account;

            StartTime = strAlgoOrder.StartDateTime;
            EndTime = strAlgoOrder.EndDateTime;
            
            // Client orders restore the account and the stored PCode through LoadCustFirm, which
            // maps PRO back to NRI. Other orders put the account into Exch_Pcode.
            if (strAlgoOrder.CustFirm == OrderCustFirm.Client)
            {
                _win.egs.IsChecked = true;
                _win.ucsbClient.SetAccount(strAlgoOrder.Account, false, Exchange);
                LoadCustFirm(Exchange, strAlgoOrder.Account, strAlgoOrder.PCode);
            }
            else
            {
                _win.egt.IsChecked = true;
                Exch_Pcode = strAlgoOrder.Account;
            }

            // Set after the exchange update selected the first product, so the order's own product
            // wins.
            SelectedProduct = strAlgoOrder.Product;
            OrderBtnText = "MODIFY";
            _win.egn.Text = strAlgoOrder.OrdRemarks;
            return true;
        }

        /// <summary>
        /// Returns the form to a blank new-order state. It drops CurrentScrip's subscription,
        /// leaves modify mode, zeroes the options, empties the legs and strategy, restores BUY, and
        /// reloads the times and the default order mode. Everything runs inside a try with an empty
        /// catch, so an exception silently ends the reset at that step.
        /// </summary>
        internal void ResetForm()
        {
            try
            {
                MarketWatchStore.UpdateSubscription(CurrentScrip, GetHashCode(), true, true);
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }

                CurrentScrip = null;
                CurrentObItem = null;
                if (NorenStores.entityStore != null)
                {
                    string code = NorenStores.entityStore.GetSelectedClientId();
                    // The account is cleared only when reset-on-entry is on and exchanges are not
                    // assigned per client; otherwise the selected client id is kept.
                    if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.bAssignExchanges)
                    {
                        AccountId = string.Empty;
                        _win.ucsbClient.ResetToDefault();
                    }
                    else
                    {
                        AccountId = code;
                    }
                }
                
                IsModifyMode = false;
                AllowModify = true;
                mktProtPerc = "0";
                BookProfit = "0";
                BookLoss = "0";
                IsTriggStop = false;
                _bIsPayoffChainClicked = false;
                _win.egn.Text = string.Empty;
                if (OrdersStore.KeepLastRemarks)
                {
                    _win.egn.Text = _lastRemarks;
                }
                StgOrdersList.Clear();
                // Going back to the first category reloads its strategies. SelectedStg is then
                // nulled explicitly because the category setter clears it only when the category
                // actually changes.
                selCategory = CategorySrc[0];
                SelectedStg = null;
                bShowDefaultBtn = true;
                OrderBtnText = "BUY";
                SpotPriceTxt = string.Empty;
                // The true and false arguments fetch the start and end times configured for
                // UFTConstants.OPT_STRADDLE_DFO.
                StartTime = NorenStores.algoQuickStore.GetProductTime(UFTConstants.OPT_STRADDLE_DFO, true);
                EndTime = NorenStores.algoQuickStore.GetProductTime(UFTConstants.OPT_STRADDLE_DFO, false);
                UFT_Helper.ApplyDefaultOrderMode(_win.egs, _win.egt, _win.cmbExchange);
            }
            catch { }
        }

        /// <summary>
        /// Asks the broker for a payoff graph of the current legs. One position is sent per leg,
        /// with average price 0, the strike parsed from selStrike, and the underlying and last
        /// prices taken from the leg's contract. The chart itself appears later through
        /// OnPayOffResponse.
        /// </summary>
        public void ShowPayOff()
        {
            if (StgOrdersList.Count == 0)
            {
                 UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, "Please select atleast one option  to proceed", IconType.Error);
                return;
            }

            GetPayoffPositionInput request = new GetPayoffPositionInput();
            request.SymbolName = CurrentScrip.SymbolName;

            foreach (StgOrderItem item in StgOrdersList)
            {
                PayoffPositionData ppd = new PayoffPositionData();
                ppd.acInstrumentName = item.mwItem.InstrumentName;
                ppd.acType = item.selOptType;
                // Quantity text that GetIntValue cannot turn into a number goes through with
                // whatever that converter returns; the request is still sent. A sold leg's net
                // quantity is negative.
                ppd.iNetQuantity = MilaBex.UFT_Convertor.GetIntValue(item.Qty) * (item.selTransType == BuyOrSell.Buy ? 1 : -1);
                ppd.dAvgPrice = 0;
                ppd.dStkPrc = MilaBex.UFT_Convertor.GetDoubleValue(item.selStrike);
                ppd.dUndPrc = item.mwItem.UndScrip.LTP;
                ppd.dLTP = item.mwItem.LTP;
                request.prPositions.Add(ppd);
            }

            ReqBroker.GetPayOffGraph(OnPayOffResponse, request);
        }
        
        /// <summary>
        /// Loads legs picked in the option chain. SetScrip on the first row's call scrip resets the
        /// form and loads the symbol, and the flag set next lets ValidateInputs skip the strategy
        /// check. A transType of OrderCustFirm.Client adds calls only and OrderCustFirm.Proprietary
        /// adds puts only. Any other value adds both for each row, so two rows give four legs in
        /// the order call, put, call, put.
        /// </summary>
        internal void LoadFromOptionChain(ObservableCollection<OpChainItem> opChainItems , string transType)
        {
            SetScrip(opChainItems[0].callScrip);
            _bIsPayoffChainClicked = true;
            if (transType == OrderCustFirm.Client)
            {
                foreach (OpChainItem item in opChainItems)
                {
                    AddLegFromScrip(item.callScrip);
                }
            }
            else if (transType == OrderCustFirm.Proprietary)
            {
                foreach (OpChainItem item in opChainItems)
                {
                    AddLegFromScrip(item.putScrip);
                }
            }
            else
            {
                for (int index = 0; index < opChainItems.Count; index++)
                {
                    AddLegFromScrip(opChainItems[index].callScrip);
                    AddLegFromScrip(opChainItems[index].putScrip);
                }
            }
        }

        /// <summary>
        /// Builds an editable leg from a contract. CE legs default to Buy and every other type to
        /// Sell. The choice lists are filled in a chain (expiries, then the strikes of the
        /// contract's expiry, then option types), and each step runs only if the previous lookup
        /// returned entries. When a step finds nothing, the leg is still added but the later lists,
        /// mwItem and Qty stay unset.
        /// </summary>
        internal void AddLegFromScrip(MarketWatchItem obScrip)
        {

            StgOrderItem strategyItem = new StgOrderItem();
            strategyItem.TransTypeSrc = new ObservableCollection<string> { BuyOrSell.Buy, BuyOrSell.Sell };
            strategyItem.selTransType = obScrip.OptionType == "CE"
                ? strategyItem.TransTypeSrc[0]
                : strategyItem.TransTypeSrc[1];
            
            List<object> expDateList = ScripsStore.GetExpiries(obScrip.Exchange, obScrip.SymbolName);
            if (expDateList?.Count > 0)
            {
                strategyItem.ExpDateSrc = new ObservableCollection<string>(expDateList.Select(x => x.ToString()));
                strategyItem.selExpDate = obScrip.ExpiryDate;
                List<string> strikeList = NorenStores.scripsDb.GetStrikePrices(obScrip.Exchange, obScrip.SymbolName,
                    strategyItem.selExpDate);
                if (strikeList?.Count > 0)
                {
                    strategyItem.StrikePriceSrc = new ObservableCollection<string>(strikeList);
                    // The strike is formatted with the scrip's precision and ".00" is removed so
                    // it matches the strings in the strike list; "19500.00" becomes "19500", while
                    // "19500.50" is left unchanged.
                    strategyItem.selStrike = MilaBex.UFT_Convertor.GetInPreci_Str(
                        obScrip.ScripInfo.StrikePrice, obScrip.ScripInfo.PreciPoints).Replace(@".00", string.Empty);
                    List<string> optTypeList = NorenStores.scripsDb.GetOptionTypes(obScrip.Exchange,
                        obScrip.SymbolName, obScrip.InstrumentName, strategyItem.selExpDate);
                    if (optTypeList?.Count > 0)
                    {
                        strategyItem.OptionTypeSrc = new ObservableCollection<string>(optTypeList);
                        strategyItem.selOptType = obScrip.OptionType;
                        strategyItem.mwItem = obScrip;
                        // In lot mode the quantity starts at "0"; otherwise it starts at one lot
                        // size, and QLots below also receives the lot size.
                        strategyItem.Qty = bIsLot ? "0" : obScrip.ScripInfo.LotSize.ToString();
                    }
                }
            }

            if (!bIsLot)
            {
                strategyItem.QLots = obScrip.ScripInfo.LotSize;
            }
            
            // Attached after every selection has been made, so those initial assignments do not
            // trigger contract re-resolution.
            strategyItem.PropertyChanged += OnStgOrderItemPropertyChanged;
            StgOrdersList.Add(strategyItem);
        }

        #region Rcv_Response

        

        /// <summary>
        /// Handles the broker's reply to a place or modify request. The work moves onto the UI
        /// thread through Dispatcher.Invoke, which blocks the calling thread until it finishes.
        /// When ifErrorOccured is set, rejBy goes to CheckForErrCode. Otherwise an accepted request
        /// is logged, and a rejected one is logged and shown in a message box with its rejection
        /// reason.
        /// </summary>
        public void OnAlgoOrderResponse(IExtensible responseObj, bool ifErrorOccured, byte[] stat, byte[] rejBy)
        {
            AlgoQuicksAck response = responseObj as AlgoQuicksAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (ifErrorOccured)
                {
                    NorenUtils.CheckForErrCode(rejBy, "Algo Orders");
                }
                else
                {
                    if (response.ReqStatus)
                    {
                        UFT_Helper.ShowLogMessage("OrderRcvMsg.OrderPlaced" + response.AqId.ToString(),
                            "Algo Orders", MilaBex.NorenConstants.LogMsgType.Algo);
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage("OrderRcvMsg.OrderPlacementErr" + response.AqId.ToString() +
                            "OrderRcvMsg.Because" + response.RejReason,
                            "Algo Orders", MilaBex.NorenConstants.LogMsgType.Algo);
                        UFT_Helper.ShowMessageBox(_win, OrderEntryMsg.InvldInput, OrderEntryMsg.OrdRejected + response.RejReason, MilaBex.NorenConstants.IconType.Error);
                    }
                }
            });
        }

        /// <summary>
        /// Shows the payoff chart only when the request succeeded and returned a body; errors and
        /// empty replies show nothing. The payoff window is created once and reused, the chart is
        /// drawn from the points and break-even values, and the window is then shown.
        /// </summary>
        private void OnPayOffResponse(IExtensible responseObj, bool ifErrorOccured, byte[] stat, byte[] rejBy)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if(!ifErrorOccured)
                {
                    if(responseObj == null)
                    {
                        return;
                    }

                    GetPayOffAndSummaryOutput response = responseObj as GetPayOffAndSummaryOutput;
                    
                    if (NorenStores.NorenWindows.optStraddlePayOff == null)
                    {
                        NorenStores.NorenWindows.optStraddlePayOff = new OptStraddlePayOff();
                    }

                    NorenStores.optionStraddlePayOffViewModel.RenderChart22(response.iNumOfPoints, response.dUndPXs, response.dPayoffYs, response.iBEPsize, response.dBEPs);
                    NorenStores.optionStraddlePayOffViewModel.UpdateTitleSeries("Profit/Loss:", "Underlying Price", "Estimated P&L");
                    UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.optStraddlePayOff, false, null);
                }
            });
        }

        #endregion Rcv_Response

        #region Methods to be called by commands

        /// <summary>
        /// Runs when cmdInitialized is invoked; with no window attached, LoadScripFromSymbolCtrl
        /// does nothing.
        /// </summary>
        private void cmdInitializedMethod()
        {
            LoadScripFromSymbolCtrl();
        }

        private void CmdDefaultBtnMethod()
        {
            SubmitOrder();
        }

        private void CmdClickPayOffMethod()
        {
            ShowPayOff();
        }

        private void CmdAddButtonMethod()
        {
            AddStrategyLegs();
        }

        /// <summary>
        /// Deletes whichever leg is selected in the grid; with no selection nothing changes.
        /// </summary>
        private void CmdDeleteRowMethod()
        {
            DeleteRow(SelectedStgOrder);
        }

        private void CmdMinimizeOEMethod()
        {
            _win.WindowState = WindowState.Minimized;
        }

        private void CmdCloseOEMethod()
        {
            CloseWindow();
        }

        #endregion Methods to be called by commands
    }
}
