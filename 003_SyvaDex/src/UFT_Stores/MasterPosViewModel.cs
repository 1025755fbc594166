/*
 * Backs a master positions grid. It requests every position across the user's enabled segments and
 * products and keeps one PositionsItem per segment, token, account and product. It turns user
 * actions into square-off orders, conversion and payoff windows, baskets and CSV exports.
 * RefreshPosition stamps each request with a new RequestNumer and passes UpdateBroadCastData as
 * the reply callback; that handler drops replies carrying another number, feeds each GetPositions
 * record to UpdateColumnConfig, and treats a login-response packet as completion by calling
 * UpdatePosition. Records enter PositionsList inside a BeginUpdate batch that stays open until
 * OnTimerTick runs with a null sender or the one-second sqrTimer ends it. Square-off runs from
 * ContextSquareOff through SquareOffClickBuy or SquareOffClickSell, and the _Clone_ fields keep
 * the last call's arguments so SquareOffVisible can repeat it when the popup checkbox changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Themes;
using MilaBex;
using static MilaBex.NorenConstants;
using SyreVex;
using OmsProtos;
using SyvaDex;
using static SyvaDex.NorenStores;
using static SyvaDex.UFT_Stores.MasterPosTexts;
using SyvaDex.Windows;
using Constants = MilaBex.Constants;

namespace SyvaDex.UFT_Stores;

public sealed class MasterPosViewModel : BaseTimerViewModel
{

    #region Position class level variable declaration and instance creation
    /// <summary>
    /// Set by InitializeParentWin. Every grid-dependent member dereferences it without a check, so
    /// SelectFirstPosition, the exports, ClearGridFilters and the error paths of the square-off
    /// code need the window attached first; only OnTimerTick tests it for null.
    /// </summary>
    public MasterPositionsWin positionWin;
    /// <summary>
    /// When true, OnTimerTick adds the lot totals in brackets after each status-bar quantity.
    /// </summary>
    public bool Is_LotQty_mode;
    /// <summary>
    /// Second timer, separate from the base class timer; each tick only closes an open update batch
    /// on PositionsList, so streamed records show within about a second even before the completion
    /// reply arrives.
    /// </summary>
    private DispatcherTimer sqrTimer;
    private static Brush fgBuy = Brushes.Blue;
    private static Brush fgSell = Brushes.Red;
    private static Brush fgButton;
    private RelayCommand _cmdToggleSwitch;
    private RCommand<object> _cmdClickSquareOff;
    private RCommand<object> _cmdClickPositionConversion;
    private RCommand<object> _cmdMultiProductConv;
    private RCommand<object> _cmdGreekNeutralizer;
    private RCommand<object> _cmdExportNeatBolt;
    private RelayCommand _cmdClickGetPositions;
    private RCommand<object> _cmdClickCreateBasket;
    private RelayCommand _cmdClearFilter;
    private RelayCommand _cmdClickRefresh;
    private RelayCommand _cmdPayOffLineGraphAll;
    private RelayCommand _cmdResetWindow;
    private RelayCommand _cmdCopyScrips;
    private int _comboIndexSelected;
    /// <summary>
    /// Index of the current PositionsItem per key "ExchSeg_Token_AcctId_Product" (for example
    /// "X_101_A1_P"), so a newer record for the same key replaces the old row instead of adding a
    /// second one. It can hold items that were never added to PositionsList because their product
    /// is not in UserProducts.
    /// </summary>
    private Dictionary<string, PositionsItem> _dicPositionItems;
    private string _selectedExchange;
    private string _selectedProduct;
    private ObservableCollectionCore<PositionsItem> _positionsList;
    private ObservableCollection<PositionsItem> _selectedItems;
    private List<string> _srcPosType;
    private string _selectedPosType;
    private string _lastUpdateTime = string.Empty;
    /// <summary>
    /// Highest UpdateTime seen in a reply; RefreshPosition sends it back for incremental requests.
    /// UpdateColumnConfig only advances it for trader and admin users, and clearFilter resets it to
    /// 0.
    /// </summary>
    private ulong _lastPosUpdateTime;
    private PositionsItem _selectedPosItem;
    /// <summary>
    /// Static and shared by every instance; SquareOffClickBuy and SquareOffClickSell store the
    /// quantity of the last square-off here.
    /// </summary>
    private static long _sCountRequestNumber;
    /// <summary>
    /// Passed into every new PositionsItem. RefreshPosition sets it true just before sending a
    /// request, and clearFilter sets it back to false.
    /// </summary>
    private static bool AllowToUpdatePos;
    /// <summary>
    /// Set to true in the constructor for Trader and Admin users; nothing in this class sets it
    /// back. While true, RefreshPosition keeps the current list instead of clearing it, and
    /// UpdateColumnConfig tracks the last update time.
    /// </summary>
    private static bool g_isBlocked;
    /// <summary>
    /// Public static flag; clearFilter sets it to false, and while it is false ValidateInvestorView
    /// returns true.
    /// </summary>
    public static bool StaticDataLoaded;
    /// <summary>
    /// Backing field of RequestNumer. Each RefreshPosition call increments it, and
    /// UpdateBroadCastData ignores replies carrying any other number, so replies to an older
    /// request are dropped.
    /// </summary>
    private long _requestNumber;
    private long _responseCount;
    private string _sqrQty;
    private string _sqrPercQty;
    private string _sqrQtyText = cSquareOffQty;
    private bool _isSqrPercQty;
    private bool _isWrongDataSelected;
    private bool _isInteropSelected = true;
    private PositionsItem _sqrOffPosItem;
    private bool _investorViewDisabled = true;
    private int _minWidth = 30;
    private int _sliderWidth = 160;
    /// <summary>
    /// Public backing list, but the EnabledSegExchanges getter clears and refills it on every read.
    /// </summary>
    public ObservableCollection<string> _enabledSegExchanges = new ();
    public ObservableCollection<string> _enabledProducts = new ();
    private string _mktProtPerc = cZero;
    private string _PriceTxt = string.Empty;
    private string _currentAccountId;
    public string SelectedAccount;
    public bool IsAllAccounts;
    private EntityType _currentEntityType;
    private bool _refreshAllEnabled = true;
    private bool _disableDaywise;
    private bool _isFilterDisabled;
    private bool _isDaywisePos;
    private string _statusBarBuyQty;
    private string _statusBarSellQty;
    private string _statusBarBuyVal;
    private string _statusBarSellVal;
    private string _statusBarNetVal;
    private string _statusBarMTM;
    private string _statusBarPNL;
    private string _statusBarNetQty;
    private string _posCountStr = string.Empty;
    private bool _isVisibleSqrQty = true;
    private bool _isVisibleSqrPercQty;
    private bool _bEnblGetPosBtn = true;
    /// <summary>
    /// Snapshot of the arguments of the square-off call in progress, filled by SetCloneParams.
    /// SquareOffVisible reads it when the popup checkbox changes, so it must be set before the
    /// popup can raise that callback.
    /// </summary>
    private MarketWatchItem _Clone_mwItem;
    private PositionsItem _Clone_Position;
    private UFT_Popup _Clone_Popup;
    private long _Clone_PercQty;
    private long _Clone_OrderQty;
    private long _Clone_Lastprice;
    private bool _Clone_ConfirmReq;
    private bool _Clone_IsAmo;
    private bool _Clone_IsSlice;
    private bool _isClone_Square;
    private bool _isClone_NetPosition;
    /// <summary>
    /// Reused by copyScrips on every copy; NorenStores.CopiedItems points at this same instance.
    /// </summary>
    private ObservableCollection<PositionsItem> _copiedPositions = new ();
    /// <summary>
    /// Suffix for the next Greek neutralizer window name; it starts at 1 and advances only when the
    /// window's view model is found.
    /// </summary>
    public int pIndex = 1;
    #endregion Position class level variable declaration and instance creation

    /// <summary>
    /// Runs on the UI thread, since it creates a DispatcherTimer and reads user data from
    /// NorenStores, which must already be loaded.
    /// </summary>
    public MasterPosViewModel() : base(5000, true, null)
    {
        _dicPositionItems = new Dictionary<string, PositionsItem>();
        PositionsList = new ();
        SelectedPositionItems = new ();

        // The two position views offered in the type selector; SelectedPosType starts on the
        // first.
        srcPosType = new() { "NetPosition", "DayPos" };

        #region Commands

        // cmdClickPositionConversion runs ContextMultiProductConv, and cmdMultiProductConv runs
        // ContextPositionConvert.
        cmdClickPositionConversion = new(nameof(ContextPositionConvert), ContextMultiProductConv);
        cmdClickSquareOff = new(nameof(ContextSquareOff), ContextSquareOff);
        cmdClearFilter = new(() => ClearGridFilters());
        cmdClickRefresh = new(() => refreshView());
        cmdClickCreateBasket = new(nameof(ContextCreateBasket), ContextCreateBasket);
        cmdMultiProductConv = new(nameof(ContextPositionConvert), ContextPositionConvert);
        cmdGreekNeutralizer = new(nameof(ContextGreekNeutralizer), ContextGreekNeutralizer);
        cmdExportNeatBolt = new(nameof(ContextExportToNeatBolt), ContextExportToNeatBolt);
        cmdPayOffLineGraphAll = new RelayCommand(getPosPayoff);
        cmdCopyScrips = new RelayCommand(() => copyScrips());
        cmdResetWindow = new RelayCommand(() => ResetWindow()); 
        // Every change to the selection rechecks whether any selected row carries wrong data,
        // which drives IsWrongDataSelected.
        SelectedPositionItems.CollectionChanged += ContextSquareOff;
        #endregion Commands

        // Trader and admin users keep their list across refreshes and receive incremental updates
        // (see RefreshPosition and UpdateColumnConfig).
        if (NorenStores.userData.UserPrivilege == UserPrev.Trader || NorenStores.userData.UserPrivilege == UserPrev.Admin)
        {
            g_isBlocked = true;
        }

        if (!UFT_Helper.IsRoleEnabled(cDaywisePos))
        {
            DisableDaywise = true;
        }

        // The EnabledSegExchanges getter always inserts "ALL" first, so the count is at least 1
        // and the initial selection is "ALL"; the same holds for EnabledProducts.
        if (EnabledSegExchanges.Count > 0)
            SelectedExchange = EnabledSegExchanges[0];
        if (EnabledProducts.Count > 0)
            SelectedProduct = EnabledProducts[0];

        SelectedPosType = "NetPosition";
        // Runs after the static constructor has set fgButton. A saved setting overrides the
        // default blue and red brushes and the theme brush.
        ReadFgBgBrushes();
        sqrTimer = new DispatcherTimer();
        sqrTimer.Interval = TimeSpan.FromMilliseconds(1000);
        // BeginPositionUpdate ends any open batch on each one-second tick.
        sqrTimer.Tick += BeginPositionUpdate;
        sqrTimer.Start();

        if(NorenStores.userData.UserPrivilege == UserPrev.Client)
        {
            // With a null Accounts list the lifted comparison is false, so the account column
            // stays visible. Only a client with zero or one account gets the investor view enabled
            // and the column widths set to 0.
            if (Accounts?.Count <= 1)
            {
                InvestorViewDisabled = false;
                minWidth = 0;
                sliderWidth = 0;
            }
        }
    }

    /// <summary>
    /// Reads the theme's filter-glyph brush for the square-off button. The as-cast leaves it null
    /// when the resource is missing or is not a Brush, and SaveFgBg then skips saving.
    /// </summary>
    static MasterPosViewModel()
    {
        fgButton = Application.Current.TryFindResource(new TableViewThemeKeyExtension
        {
            ResourceKey = TableViewThemeKeys.ColumnFilterGlyphSelectedMouseOver
            ,
            ThemeName = ApplicationThemeHelper.ApplicationThemeName
        }) as Brush;
    }

    /// <summary>
    /// Builds one GetAllPositions request covering all enabled segments and products and sends it
    /// with a new request number. isUpdate, or an earlier completed load, makes it incremental from
    /// _lastPosUpdateTime.
    /// </summary>
    public void RefreshPosition(bool isUpdate)
    {
        // For non-blocked users the list, index and inputs are cleared first, which also resets
        // _lastPosUpdateTime to 0, so a client's request asks for everything again.
        if (!g_isBlocked)
        {
            clearFilter();
        }
        // Increment before sending so the reply filter in UpdateBroadCastData already expects the
        // new number.
        RequestNumer++;
        string reqNumber = RequestNumer.ToString();
        GetAllPositions aPos = new GetAllPositions();
        // Group segments are added whenever one of their member exchanges is enabled and the group
        // itself is missing; for example, an enabled cNFO adds cFNO.
        List<string>? EnabExch_List = ExchProd_Data.GetExchangeList(string.Empty);
        if (EnabExch_List != null)
        {
            if (!EnabExch_List.Contains(cEQT))
            {
                if (EnabExch_List.Contains(cNSE)
                    || EnabExch_List.Contains(cNSECO) || EnabExch_List.Contains(cExch_NSEFO_LO))
                {
                    EnabExch_List.Add(cEQT);
                }
            }
            if (!EnabExch_List.Contains(cFNO))
            {
                if (EnabExch_List.Contains(cNFO) || EnabExch_List.Contains(cNFOLO))
                {
                    EnabExch_List.Add(cFNO);
                }
            }
            if (!EnabExch_List.Contains(cCOMM))
            {
                if (EnabExch_List.Contains(cMCX) || EnabExch_List.Contains(cMCXLO))
                {
                    EnabExch_List.Add(cCOMM);
                }
            }
            if (!EnabExch_List.Contains(cCDSE))
            {
                if (EnabExch_List.Contains(cCDS) || EnabExch_List.Contains(cCDSLO))
                {
                    EnabExch_List.Add(cCDSE);
                }
            }

        }

        // "ALL" is a selector entry, not a real segment, so it is removed before the list fills
        // the request.
        EnabExch_List.Remove("ALL");
        foreach (string exch in EnabExch_List)
        {
            // The first segment goes into ExchSeg and each further one into AuxExchSegs; for a
            // list [A, B, C] that gives ExchSeg A and AuxExchSegs [B, C].
            if (string.IsNullOrEmpty(aPos.ExchSeg))
                aPos.ExchSeg = exch;
            else
            {
                aPos.AuxExchSegs.Add(exch);
            }
        }

        // Products follow the same first-then-auxiliary pattern, converted to their short form by
        // ExchProd_Data.ConvertProduct.
        foreach (string prod in NorenStores.userData.EnabledProdTypes)
        {
            if (string.IsNullOrEmpty(aPos.Product))
                aPos.Product = ExchProd_Data.ConvertProduct(prod, UFTDataForm.Short);
            else
            {
                aPos.AuxProducts.Add(ExchProd_Data.ConvertProduct(prod, UFTDataForm.Short));
            }
        }

        // DataStatus.PosUpdated becomes true after the first completion reply, so every later
        // request is incremental even when isUpdate is false.
        if(isUpdate || DataStatus.PosUpdated)
        {
            aPos.UpdateTime = _lastPosUpdateTime;
        }

        aPos.IsLtp = true;
        aPos.NetQty = false;
        // Items built from this request's replies get this flag; clearFilter resets it.
        AllowToUpdatePos = true;
        // UpdateBroadCastData is the reply callback; it runs its work on the UI dispatcher.
        ReqBroker.SendGetAllPositionsInt(
            UpdateBroadCastData, aPos,
                Constants.CompleteHashKey, reqNumber, string.Empty);
    }

    /// <summary>
    /// Static colours shared by all instances. Every set writes all three brushes back to settings
    /// through SaveFgBg.
    /// </summary>
    public static Brush BuySideBrush
    {
        get { return fgBuy; }
        set { fgBuy = value; SaveFgBg(); }
    }
    public static Brush SellSideBrush
    {
        get { return fgSell; }
        set { fgSell = value; SaveFgBg(); }
    }

    /// <summary>
    /// A null value is stored but neither saved nor pushed to the grid. A non-null value is saved
    /// and makes the live view model rebind its list so rows pick up the new colour.
    /// </summary>
    public static Brush SqrOffButtonBrush
    {
        set
        {
            fgButton = value;
            if (fgButton != null)
            {
                SaveFgBg();
                NorenStores.masterPosViewModel?.RefreshPositionList();
            }
        }
        get { return fgButton; }
    }

    /// <summary>
    /// Each bindable property below follows one pattern: assigning an equal value returns without
    /// raising PropertyChanged, and any other value is stored and then raises it under the
    /// property's name.
    /// </summary>
    public RelayCommand cmdToggleSwitch
    {
        get => _cmdToggleSwitch;
        set
        {
            if (Equals(_cmdToggleSwitch, value)) return;
            _cmdToggleSwitch = value;
            OnPropertyChanged("cmdToggleSwitch");
        }
    }
    public RCommand<object> cmdClickSquareOff
    {
        get => _cmdClickSquareOff;
        set
        {
            if (Equals(_cmdClickSquareOff, value)) return;
            _cmdClickSquareOff = value;
            OnPropertyChanged("cmdClickSquareOff");
        }
    }

    public RCommand<object> cmdClickPositionConversion
    {
        get => _cmdClickPositionConversion;
        set
        {
            if (Equals(_cmdClickPositionConversion, value)) return;
            _cmdClickPositionConversion = value;
            OnPropertyChanged("cmdClickPositionConversion");
        }
    }
    public RCommand<object> cmdMultiProductConv
    {
        get => _cmdMultiProductConv;
        set
        {
            if (Equals(_cmdMultiProductConv, value)) return;
            _cmdMultiProductConv = value;
            OnPropertyChanged("cmdMultiProductConv");
        }
    }
    public RCommand<object> cmdGreekNeutralizer
    {
        get => _cmdGreekNeutralizer;
        set
        {
            if (Equals(_cmdGreekNeutralizer, value)) return;
            _cmdGreekNeutralizer = value;
            OnPropertyChanged("cmdGreekNeutralizer");
        }
    }

    public RCommand<object> cmdExportNeatBolt
    {
        get => _cmdExportNeatBolt;
        set
        {
            if (Equals(_cmdExportNeatBolt, value)) return;
            _cmdExportNeatBolt = value;
            OnPropertyChanged("cmdExportNeatBolt");
        }
    }

    public RelayCommand cmdClickGetPositions
    {
        get => _cmdClickGetPositions;
        set
        {
            if (Equals(_cmdClickGetPositions, value)) return;
            _cmdClickGetPositions = value;
            OnPropertyChanged("cmdClickGetPositions");
        }
    }
    public RCommand<object> cmdClickCreateBasket
    {
        get => _cmdClickCreateBasket;
        set
        {
            if (Equals(_cmdClickCreateBasket, value)) return;
            _cmdClickCreateBasket = value;
            OnPropertyChanged("cmdClickCreateBasket");
        }
    }

    public RelayCommand cmdClearFilter
    {
        get => _cmdClearFilter;
        set
        {
            if (Equals(_cmdClearFilter, value)) return;
            _cmdClearFilter = value;
            OnPropertyChanged("cmdClearFilter");
        }
    }
    public RelayCommand cmdClickRefresh
    {
        get => _cmdClickRefresh;
        set
        {
            if (Equals(_cmdClickRefresh, value)) return;
            _cmdClickRefresh = value;
            OnPropertyChanged("cmdClickRefresh");
        }
    }
    public RelayCommand cmdPayOffLineGraphAll
    {
        get => _cmdPayOffLineGraphAll;
        set
        {
            if (Equals(_cmdPayOffLineGraphAll, value)) return;
            _cmdPayOffLineGraphAll = value;
            OnPropertyChanged("cmdPayOffLineGraphAll");
        }
    }

    public RelayCommand cmdResetWindow
    {
        get => _cmdResetWindow;
        set
        {
            if (Equals(_cmdResetWindow, value)) return;
            _cmdResetWindow = value;
            OnPropertyChanged("cmdResetWindow");
        }
    }
    public RelayCommand cmdCopyScrips
    {
        get => _cmdCopyScrips;
        set
        {
            if (Equals(_cmdCopyScrips, value)) return;
            _cmdCopyScrips = value;
            OnPropertyChanged("cmdCopyScrips");
        }
    }

    /// <summary>
    /// Reset to 0 whenever EnabledSegExchanges is read, so the exchange selector returns to "ALL".
    /// </summary>
    public int ComboIndexSelected
    {
        get => _comboIndexSelected;
        set
        {
            if (_comboIndexSelected == value) return;
            _comboIndexSelected = value;
            OnPropertyChanged("ComboIndexSelected");
        }
    }

    public string mktProtPerc
    {
        get { return _mktProtPerc; }
        set
        {
            if (string.Equals(_mktProtPerc, value, StringComparison.Ordinal)) return;
            _mktProtPerc = value;
            OnPropertyChanged("mktProtPerc");
        }
    }
    public string PriceTxt
    {
        get { return _PriceTxt; }
        set
        {
            if (string.Equals(_PriceTxt, value, StringComparison.Ordinal)) return;
            _PriceTxt = value;
            OnPropertyChanged("PriceTxt");
        }
    }
    

    /// <summary>
    /// Rebuilt from the user's segments on each read. NSE or NSECO map to cEQT, NFO or NFOLO to
    /// cFNO, MCX or MCXLO to cCOMM, and CDS or CDSLO to cCDSE, each group added once. Any other
    /// segment is added as it is, without a duplicate check.
    /// </summary>
    public ObservableCollection<string> EnabledSegExchanges
    {
        get
        {
            _enabledSegExchanges.Clear();
            _enabledSegExchanges.Add("ALL");
            foreach (string exchseg in NorenStores.userData.UserExchSegs)
            {
                if (exchseg == cNSE || exchseg == cNSECO)
                {
                    if (!_enabledSegExchanges.Contains(cEQT))
                    {
                        _enabledSegExchanges.Add(cEQT);
                    }
                }
                else if (exchseg == cNFO || exchseg == cNFOLO)
                {
                    if (!_enabledSegExchanges.Contains(cFNO))
                    {
                        _enabledSegExchanges.Add(cFNO);
                    }
                }
                else if (exchseg == cMCX || exchseg == cMCXLO)
                {
                    if (!_enabledSegExchanges.Contains(cCOMM))
                    {
                        _enabledSegExchanges.Add(cCOMM);
                    }
                }
                else if (exchseg == cCDS || exchseg == cCDSLO)
                {
                    if (!_enabledSegExchanges.Contains(cCDSE))
                    {
                        _enabledSegExchanges.Add(cCDSE);
                    }
                }
                else
                {
                    _enabledSegExchanges.Add(exchseg);
                }
            }

            // Reading this property therefore also raises a change for ComboIndexSelected whenever
            // the index was not already 0.
            ComboIndexSelected = 0;

            return _enabledSegExchanges;
        }
    }

    /// <summary>
    /// Rebuilt on each read as "ALL" followed by the user's enabled product types in their stored
    /// order.
    /// </summary>
    public ObservableCollection<string> EnabledProducts
    {
        get
        {
            _enabledProducts.Clear();
            _enabledProducts.Add("ALL");
            foreach (string exchseg in NorenStores.userData.EnabledProdTypes)
            {
                _enabledProducts.Add(exchseg);
            }

            return _enabledProducts;
        }
    }


    public string SelectedExchange
    {
        get { return _selectedExchange; }
        set
        {
            if (string.Equals(_selectedExchange, value, StringComparison.Ordinal)) return;
            _selectedExchange = value;
            OnPropertyChanged("SelectedExchange");
        }
    }
    public string SelectedProduct
    {
        get { return _selectedProduct; }
        set
        {
            if (string.Equals(_selectedProduct, value, StringComparison.Ordinal)) return;
            _selectedProduct = value;
            OnPropertyChanged("SelectedProduct");
        }
    }

    /// <summary>
    /// Fetched from the entity store on each read; nothing is cached here.
    /// </summary>
    public ObservableCollection<string> Accounts => NorenStores.entityStore.GetAccounts();

    public ObservableCollectionCore<PositionsItem> PositionsList
    {
        get { return _positionsList; }
        set
        {
            if (Equals(_positionsList, value)) return;
            _positionsList = value;
            OnPropertyChanged("PositionsList");
        }
    }
    public ObservableCollection<PositionsItem> SelectedPositionItems
    {
        get { return _selectedItems; }
        set
        {
            if (Equals(_selectedItems, value)) return;
            _selectedItems = value;
            OnPropertyChanged("SelectedPositionItems");
        }
    }
    /// <summary>
    /// Options for the position type selector, filled in the constructor.
    /// </summary>
    public List<string> srcPosType
    {
        get { return _srcPosType; }
        set
        {
            if (Equals(_srcPosType, value)) return;
            _srcPosType = value;
            OnPropertyChanged("srcPosType");
        }
    }
    public string SelectedPosType
    {
        get { return _selectedPosType; }
        set
        {
            if (string.Equals(_selectedPosType, value, StringComparison.Ordinal)) return;
            _selectedPosType = value;
            OnPropertyChanged("SelectedPosType");
        }
    }
    public PositionsItem SelectedPositionItem
    {
        get { return _selectedPosItem; }
        set
        {
            if (Equals(_selectedPosItem, value)) return;
            _selectedPosItem = value;
            OnPropertyChanged("SelectedPositionItem");
        }
    }

    /// <summary>
    /// Reads the shared quantity written by the square-off methods.
    /// </summary>
    public static long GetPositionRequestCount()
    {
        return _sCountRequestNumber;
    }

    public static void SetPositionRequestCount(long value)
    {
        _sCountRequestNumber = value;
    }

    public bool bEnblGetPosBtn
    {
        get => _bEnblGetPosBtn; set
        {
            if (_bEnblGetPosBtn == value) return;
            _bEnblGetPosBtn = value;
            OnPropertyChanged("bEnblGetPosBtn");
        }
    }

    /// <summary>
    /// Only RefreshPosition changes it; the name is used as it stands in bindings and in
    /// UpdateBroadCastData.
    /// </summary>
    public long RequestNumer
    {
        get { return _requestNumber; }
        set
        {
            if (_requestNumber == value) return;
            _requestNumber = value;
            OnPropertyChanged("RequestNumer");
        }
    }
    public long ResponseCount
    {
        get { return _responseCount; }
        set
        {
            if (_responseCount == value) return;
            _responseCount = value;
            OnPropertyChanged("ResponseCount");
        }
    }

    public string SqrQty
    {
        get { return _sqrQty; }
        set
        {
            if (string.Equals(_sqrQty, value, StringComparison.Ordinal)) return;
            _sqrQty = value;
            OnPropertyChanged("SqrQty");
        }
    }

    public bool IsVisibleSqrQty
    {
        get { return _isVisibleSqrQty; }
        set
        {
            if (_isVisibleSqrQty == value) return;
            _isVisibleSqrQty = value;
            OnPropertyChanged("IsVisibleSqrQty");
        }
    }

    public string SqrPercQty
    {
        get { return _sqrPercQty; }
        set
        {
            if (string.Equals(_sqrPercQty, value, StringComparison.Ordinal)) return;
            _sqrPercQty = value;
            OnPropertyChanged("SqrPercQty");
        }
    }

    public bool IsVisibleSqrPercQty
    {
        get { return _isVisibleSqrPercQty; }
        set
        {
            if (_isVisibleSqrPercQty == value) return;
            _isVisibleSqrPercQty = value;
            OnPropertyChanged("IsVisibleSqrPercQty");
        }
    }
    public string SqrQtyText
    {
        get { return _sqrQtyText; }
        set
        {
            if (string.Equals(_sqrQtyText, value, StringComparison.Ordinal)) return;
            _sqrQtyText = value;
            OnPropertyChanged("SqrQtyText");
        }
    }
    /// <summary>
    /// Raises both "IsSqrPercQty" and "SqrPercMode", so bindings on either name refresh when the
    /// mode flips.
    /// </summary>
    private bool SqrPercMode
    {
        get { return _isSqrPercQty; }
        set
        {
            if (_isSqrPercQty == value) return;
            _isSqrPercQty = value;
            OnPropertyChanged("IsSqrPercQty");
            OnPropertyChanged("SqrPercMode");
        }
    }
    /// <summary>
    /// Switching mode swaps the input label, clears the input of the mode being left, and shows
    /// only the matching text box. Percent mode shows SqrPercQty and quantity mode shows SqrQty.
    /// </summary>
    public bool IsSqrPercQty
    {
        get { return SqrPercMode; }
        set
        {
            if (IsSqrPercQty == value) return;
            SqrPercMode = value;
            if (SqrPercMode)
            {
                SqrQtyText = cSquareOffPercQty;
                SqrQty = null;
                IsVisibleSqrQty = false;
                IsVisibleSqrPercQty = true;
            }
            else
            {
                SqrQtyText = cSquareOffQty;
                SqrPercQty = null;
                IsVisibleSqrPercQty = false;
                IsVisibleSqrQty = true;
            }
            OnPropertyChanged("IsSqrPercQty");
        }
    }

    public bool IsWrongDataSelected
    {
        get { return _isWrongDataSelected; }
        set
        {
            if (_isWrongDataSelected == value) return;
            _isWrongDataSelected = value;
            OnPropertyChanged("IsWrongDataSelected");
        }
    }
    public bool IsInteropSelected
    {
        get { return _isInteropSelected; }
        set
        {
            if (_isInteropSelected == value) return;
            _isInteropSelected = value;
            OnPropertyChanged("IsInteropSelected");
        }
    }
    public PositionsItem sqrOffPosItem
    {
        get { return _sqrOffPosItem; }
        set
        {
            if (Equals(_sqrOffPosItem, value)) return;
            _sqrOffPosItem = value;
            OnPropertyChanged("sqrOffPosItem");
        }
    }

    /// <summary>
    /// Starts true; the constructor sets it false only for a client with at most one account.
    /// </summary>
    public bool InvestorViewDisabled
    {
        get { return _investorViewDisabled; }
        set
        {
            if (_investorViewDisabled == value) return;
            _investorViewDisabled = value;
            OnPropertyChanged("InvestorViewDisabled");
        }
    }
    /// <summary>
    /// Width of the account column area, set to 0 together with sliderWidth when the investor view
    /// is enabled.
    /// </summary>
    public int minWidth { get { return _minWidth; } set { if (_minWidth == value) return; _minWidth = value; OnPropertyChanged("minWidth"); } }
    public int sliderWidth { get { return _sliderWidth; } set { if (_sliderWidth == value) return; _sliderWidth = value; OnPropertyChanged("sliderWidth"); } }

    public string CurrentAccountId
    {
        get { return _currentAccountId; }
        set
        {
            if (string.Equals(_currentAccountId, value, StringComparison.Ordinal)) return;
            _currentAccountId = value;
            OnPropertyChanged("CurrentAccountId");
        }
    }
    public EntityType CurrentEntityType
    {
        get { return _currentEntityType; }
        set
        {
            if (_currentEntityType == value) return;
            _currentEntityType = value;
            OnPropertyChanged("CurrentEntityType");
        }
    }
    public bool RefreshAllEnabled
    {
        get { return _refreshAllEnabled; }
        set
        {
            if (_refreshAllEnabled == value) return;
            _refreshAllEnabled = value;
            OnPropertyChanged("RefreshAllEnabled");
        }
    }



    public bool DisableDaywise
    {
        get { return _disableDaywise; }
        set
        {
            if (_disableDaywise == value) return;
            _disableDaywise = value;
            OnPropertyChanged("DisableDaywise");
        }
    }

    public bool IsFilterDisabled
    {
        get { return _isFilterDisabled; }
        set
        {
            if (_isFilterDisabled == value) return;
            _isFilterDisabled = value;
            OnPropertyChanged("IsFilterDisabled");
        }
    }

    public bool IsDaywisePos
    {
        get { return _isDaywisePos; }
        set
        {
            if (_isDaywisePos == value) return;
            _isDaywisePos = value;
            OnPropertyChanged("IsDaywisePos");
        }
    }

    public string StatusBarBuyQty
    {
        get { return _statusBarBuyQty; }
        set
        {
            if (string.Equals(_statusBarBuyQty, value, StringComparison.Ordinal)) return;
            _statusBarBuyQty = value;
            OnPropertyChanged("StatusBarBuyQty");
        }
    }

    public string StatusBarSellQty
    {
        get { return _statusBarSellQty; }
        set
        {
            if (string.Equals(_statusBarSellQty, value, StringComparison.Ordinal)) return;
            _statusBarSellQty = value;
            OnPropertyChanged("StatusBarSellQty");
        }
    }
    public string StatusBarBuyVal
    {
        get { return _statusBarBuyVal; }
        set
        {
            if (string.Equals(_statusBarBuyVal, value, StringComparison.Ordinal)) return;
            _statusBarBuyVal = value;
            OnPropertyChanged("StatusBarBuyVal");
        }
    }

    public string StatusBarSellVal
    {
        get { return _statusBarSellVal; }
        set
        {
            if (string.Equals(_statusBarSellVal, value, StringComparison.Ordinal)) return;
            _statusBarSellVal = value;
            OnPropertyChanged("StatusBarSellVal");
        }
    }
    public string StatusBarNetVal
    {
        get { return _statusBarNetVal; }
        set
        {
            if (string.Equals(_statusBarNetVal, value, StringComparison.Ordinal)) return;
            _statusBarNetVal = value;
            OnPropertyChanged("StatusBarNetVal");
        }
    }
    public string StatusBarMTM
    {
        get { return _statusBarMTM; }
        set
        {
            if (string.Equals(_statusBarMTM, value, StringComparison.Ordinal)) return;
            _statusBarMTM = value;
            OnPropertyChanged("StatusBarMTM");
        }
    }
    public string StatusBarPNL
    {
        get { return _statusBarPNL; }
        set
        {
            if (string.Equals(_statusBarPNL, value, StringComparison.Ordinal)) return;
            _statusBarPNL = value;
            OnPropertyChanged("StatusBarPNL");
        }
    }

    public string StatusBarNetQty
    {
        get { return _statusBarNetQty; }
        set
        {
            if (string.Equals(_statusBarNetQty, value, StringComparison.Ordinal)) return;
            _statusBarNetQty = value;
            OnPropertyChanged("StatusBarNetQty");
        }
    }

    public string strPosCount
    {
        get { return _posCountStr; }
        set
        {
            if (string.Equals(_posCountStr, value, StringComparison.Ordinal)) return;
            _posCountStr = value;
            OnPropertyChanged("strPosCount");
        }
    }

    /// <summary>
    /// Collects the open option positions of the selected position's underlying and expiry
    /// and shows their payoff.
    /// </summary>
    public void getPosPayoff()
    {
        // Nothing is shown without a selected position, and nothing when no position matches.
        ObservableCollection<PositionsItem> options = new ObservableCollection<PositionsItem>();
        if (SelectedPositionItem == null)
            return;

        // The selected position's underlying and expiry set the filter; a position qualifies only
        // if it is open, has the same expiry, is a call or put (cTypCE or cTypPE) and has the same
        // underlying.
        MarketWatchItem? undScrip = SelectedPositionItem.mwItem.UndScrip;
        string expiry = SelectedPositionItem.mwItem.ScripInfo.ExpiryDate;
        foreach (PositionsItem posItem in this.PositionsList)
        {
            // Flat positions add nothing to the payoff, so they are skipped before any other
            // check.
            if (posItem.NetQty == 0)
                continue;
            if (posItem.mwItem.ScripInfo.ExpiryDate != expiry)
                continue;

            if (posItem.mwItem != null && posItem.mwItem.UndScrip != null)
            {
                if (posItem.mwItem.OptionType == cTypCE || posItem.mwItem.OptionType == cTypPE)
                {
                    if (posItem.mwItem.UndScrip == undScrip)
                    {
                        options.Add(posItem);
                    }
                }
            }
        }
        // The collected options go to the payoff window with the fixed stock and option settings
        // passed here.
        if (options.Count > 0)
        {
            UFT_Invoker.InvokeWindow_PayOffPosGraph(options, true, cSTOCKS, false, cSTKOpts, cBSKOpts);
        }
    }

    /// <summary>
    /// Actions run after a close-all of the master positions, one per name (a name registers once).
    /// </summary>
    private readonly Dictionary<string, Action> allClosedActions = new Dictionary<string, Action>();

    /// <summary>
    /// The indexer assignment replaces an earlier action under the same name instead of throwing.
    /// </summary>
    public void SubscribeAllClosed(Action action, string name)
    {
        allClosedActions[name] = action;
    }

    /// <summary>
    /// The window's refresh interval in milliseconds (a user setting); 0 keeps the current one.
    /// </summary>
    private int qsNetPosTimer;
    public int QSNetPosTimer
    {
        get => qsNetPosTimer;
        set
        {
            qsNetPosTimer = value;
            // Negative values are stored too but leave the timer as it is; any positive value
            // restarts it through ResetTimer.
            if (value > 0)
                ResetTimer((ulong)value);
        }
    }

    /// <summary>
    /// The data sets of this window loaded since login (cPositions: the first positions reply).
    /// </summary>
    private static class DataStatus
    {
        /// <summary>
        /// Names are only ever added (the HashSet ignores repeats) and nothing here removes them,
        /// so PosUpdated stays true once the first completion reply has arrived.
        /// </summary>
        private static readonly HashSet<string> loaded = new HashSet<string>();
        public static bool PosUpdated => loaded.Contains(cPositions);
        public static void SetLoaded(string name) => loaded.Add(name);
    }

    /// <summary>
    /// Must run before the grid-dependent members are used. It also calls
    /// OrderBroker.RemoveMasterPosSub.
    /// </summary>
    public void InitializeParentWin(MasterPositionsWin win)
    {
        positionWin = win;
        MilaBex.OrderBroker.RemoveMasterPosSub();
    }

    /// <summary>
    /// Applies one GetPositions record to the list. The record is dropped for a segment the user
    /// may not see; a record with no quantity removes the row; otherwise a new PositionsItem
    /// replaces the row under the same key.
    /// </summary>
    public void UpdateColumnConfig(GetPositions posRocket)
    {
        string exchCol;
        bool flag = true;
        PositionsItem pos;
        bool isChildPos = false;
        if (posRocket == null)
            return;

        // Only trader and admin users record the newest non-zero UpdateTime, which RefreshPosition
        // sends on the next incremental request.
        if (g_isBlocked && posRocket.UpdateTime != 0 && _lastPosUpdateTime < posRocket.UpdateTime)
        {
            _lastPosUpdateTime = posRocket.UpdateTime;
        }

        // A group segment needs an entry in ExchGroupAccess, and every non-null child order must
        // be in an enabled segment; one disabled child drops the whole record.
        if (NorenStores.userData.IsExchGroup(posRocket.ExchSeg))
        {
            if (!NorenStores.userData.ExchGroupAccess.ContainsKey(posRocket.ExchSeg))
                return;

            if (posRocket.ChildOrders != null)
            {
                foreach (ChildOrders child in posRocket.ChildOrders)
                {
                    if (child != null && !NorenStores.userData.IsExchSegEnabled(child.ExchSeg))
                        return;
                }
            }
        }
        else
        {
            // A plain segment is accepted only when it is enabled for the user.
            if (!NorenStores.userData.IsExchSegEnabled(posRocket.ExchSeg))
                return;
        }

        // Opens a batch so a stream of records does not redraw the grid each time. The batch stays
        // open until OnTimerTick with a null sender or the sqrTimer tick calls EndUpdate.
        if (!PositionsList.IsLockUpdate)
        {
            PositionsList.BeginUpdate();
        }

        // With all four quantities at 0 the position no longer exists, so the row is removed; the
        // open batch is left for the timer to close.
        if (posRocket.DayBuyQty == 0
            && posRocket.DaySellQty == 0
            && posRocket.CfBuyQty == 0
            && posRocket.CfSellQty == 0)
        {
            ClearPosition(flag, posRocket);
            return;
        }

        // Day-wise view: carried-forward quantities and amounts are zeroed before the item is
        // built, and a position with no trades today is removed. For example, CfBuyQty 50 with no
        // day trades disappears in this view.
        if (IsDaywisePos)
        {
            posRocket.CfBuyQty = 0;
            posRocket.CfSellQty = 0;
            posRocket.CfBuyAmt = 0;
            posRocket.CfSellAmt = 0;

            if (posRocket.DayBuyQty == 0 && posRocket.DaySellQty == 0)
            {
                ClearPosition(flag, posRocket);
                return;
            }
        }

        // The item is built from the record after any day-wise zeroing, together with the blocked
        // and update flags.
        pos = new PositionsItem(posRocket, g_isBlocked, AllowToUpdatePos, false, false, false);
        if (flag)
        {
            // The key identifies a row by segment, token, account and product; a matching key
            // means the row is replaced.
            exchCol = $"{posRocket.ExchSeg}_{posRocket.Token}_{posRocket.AcctId}_{posRocket.Product}";
            // The old row is removed from the grid and its price subscription cleared before the
            // index points at the new item.
            if (_dicPositionItems.ContainsKey(exchCol))
            {
                PositionsList.Remove(_dicPositionItems[exchCol]);
                _dicPositionItems[exchCol].ClearLtp();
                _dicPositionItems[exchCol] = pos;
            }
            else
            {
                _dicPositionItems.Add(exchCol, pos);
            }
        }

        if (isChildPos)
        {
            return;
        }

        // The item goes into the grid only when the user is allowed the record's product; it stays
        // in the index either way.
        if (NorenStores.userData.UserProducts.Contains(posRocket.Product))
        {
            PositionsList.Add(pos);
        }
    }

    /// <summary>
    /// Runs the record on the UI thread. A protoObj that is not a GetPositions gives null, and
    /// UpdateColumnConfig returns at once.
    /// </summary>
    internal void StaticDataUpdate(ProtoBuf.IExtensible protoObj, string[] strSet)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            GetPositions posRocket = protoObj as GetPositions;

            UpdateColumnConfig(posRocket);
        });
    }

    /// <summary>
    /// Removes the row keyed like UpdateColumnConfig's key, clearing its price subscription. An
    /// unknown key is ignored.
    /// </summary>
    private void ClearPosition(bool flag, GetPositions posRocket)
    {
        if (!flag)
            return;

        string exchCol = $"{posRocket.ExchSeg}_{posRocket.Token}_{posRocket.AcctId}_{posRocket.Product}";
        if (_dicPositionItems.ContainsKey(exchCol))
        {
            PositionsItem pos = _dicPositionItems[exchCol];
            PositionsList.Remove(pos);
            pos.ClearLtp();
            _dicPositionItems.Remove(exchCol);
        }
    }

    /// <summary>
    /// Focuses and selects the first row the user sees, using the grid's filtered and sorted order
    /// when it has rows and the first list item otherwise. Errors are logged, not thrown.
    /// </summary>
    public void SelectFirstPosition()
    {
        try
        {
            PositionsItem firstPos = null;
            // Filtered and sorted order matches the screen, unlike PositionsList order.
            IList rows = positionWin.PositionsDataGridCtrl.DataController.GetAllFilteredAndSortedRows();
            if (rows != null && rows.Count > 0)
            {
                firstPos = rows[0] as PositionsItem;
            }
            else if (PositionsList.Count > 0)
            {
                firstPos = PositionsList[0];
            }
            if (firstPos == null)
                return;

            positionWin.PositionsDataGridCtrl.CurrentItem = firstPos;
            // The grid's focus uses a row handle, so the item's index in the source list is
            // converted through the grid control.
            int listIndex = PositionsList.IndexOf(firstPos);
            int rowHandle = positionWin.PositionsDataGridCtrl.GetRowHandleByListIndex(listIndex);
            positionWin.PositionsTableView.FocusedRowHandle = rowHandle;
            if (SelectedPositionItems != null)
            {
                SelectedPositionItems.Clear();
                SelectedPositionItems.Add(firstPos);
            }
        }
        catch (Exception e)
        {
            UFT_Helper.LogException(e);
        }
    }

    /// <summary>
    /// Completion step of a load: counts the response, adjusts the refresh rate to the list size,
    /// flushes the open batch and totals unless in speed mode, then shows the count and re-enables
    /// the Get Positions button.
    /// </summary>
    public void UpdatePosition(string reqID)
    {
        ResponseCount++;
        SetRefreshTimerTime();

        // Calling OnTimerTick with null senders only ends the batch and recomputes the status bar;
        // the base tick is skipped.
        if (!IsSpeedMode)
        {
            this.OnTimerTick(null, null);
        }

        // Formatted with thousands separators, for example 1234 rows give "1,234".
        strPosCount = PositionsList.Count.ToString("#,##0");
        bEnblGetPosBtn = true;
    }

    /// <summary>
    /// Lists of 10 rows or fewer, and any client user, get ResetTimer(1000); larger lists get
    /// ResetTimer(5000). In speed mode the timer is left as it is.
    /// </summary>
    public void SetRefreshTimerTime()
    {
        if (!IsSpeedMode)
        {
            if (PositionsList.Count <= 10 || NorenStores.userData.UserPrivilege == UserPrev.Client)
            {
                ResetTimer(1000);
            }
            else
            {
                ResetTimer(5000);
            }
        }
    }

    /// <summary>
    /// Full reset before a fresh load. Price subscriptions are cleared before the list and index
    /// are emptied, and the inputs, update timestamp, count and flags go back to their start
    /// values.
    /// </summary>
    public void clearFilter()
    {

        // Unsubscribes each row while the items are still reachable; once the list and index are
        // cleared nothing refers to them.
        foreach (PositionsItem pos in this.PositionsList)
        {
            pos.ClearLtp();
        }

        PriceTxt = string.Empty;
        SqrPercQty = null;
        SqrQty = null;
        mktProtPerc = cZero;
        // Marks static data as not loaded, which makes ValidateInvestorView return true.
        StaticDataLoaded = false;
        this.PositionsList.Clear();
        _dicPositionItems.Clear();
        this._lastUpdateTime = string.Empty;
        this._lastPosUpdateTime = 0;
        strPosCount = string.Empty;
        AllowToUpdatePos = false;
        bEnblGetPosBtn = true;
    }

    private void ResetWindow()
    {
       
    }

    /// <summary>
    /// Returns the quantity to square off for one position, or 0 after showing an error when the
    /// cut-off comes to less than one lot. Percent mode takes cutOffPrice percent of netQty;
    /// quantity mode takes cutOffQty when it does not exceed netQty. Either result is rounded down
    /// to whole lots.
    /// </summary>
    public long GetCutOffProtError(PositionsItem posItem, MarketWatchItem mwitem, long netQty,
        long cutOffPrice, long cutOffQty, bool showError)
    {
        if (mwitem == null)
            mwitem = posItem.mwItem;

        // In percent mode cutOffPrice carries the percentage.
        if (IsSqrPercQty)
        {
            if (cutOffPrice != 0)
            {
                long temQty, ActualQty;
                // Integer division truncates, for example netQty 150 at 33 gives 4950 / 100 = 49
                // before conversion.
                temQty = (netQty * cutOffPrice) / 100;
                ActualQty = UFT_Convertor.GetActualQty(temQty, mwitem.ScripInfo);
                if(mwitem != null)
                {
                    if (mwitem.ScripInfo != null)
                    {
                        // Rounds down to a whole number of lots. If the converted quantity is 70
                        // and LotSize is 25, then 70 / 25 = 2 and 2 × 25 = 50; anything below 25
                        // becomes 0.
                        ActualQty = (ActualQty / mwitem.ScripInfo.LotSize);
                        ActualQty *= mwitem.ScripInfo.LotSize; 
                    }
                }
                // A zero result makes both callers return without sending an order; the message
                // box appears only when showError is set.
                if (ActualQty == 0)
                {
                    if (showError)
                    {
                        positionWin.tbPercentQty.Focus();
                        UFT_Helper.ShowMessageBox(null, "Error", "% Quantity must be more than or equal to Lot Size", IconType.Error);
                    }
                }
                netQty = ActualQty;
            }
            else
            {
                // With no percentage given, the whole net quantity is used, converted by
                // UFT_Convertor.GetActualQty.
                netQty = UFT_Convertor.GetActualQty(netQty, mwitem.ScripInfo);
            }
        }
        else
        {
            // A cut-off larger than the position is ignored; for example, with netQty 100 and
            // cutOffQty 150 the whole 100 is squared off.
            if (cutOffQty != 0 && cutOffQty <= netQty)
            {
                long temQty, ActualQty;
                temQty = cutOffQty;
                ActualQty = UFT_Convertor.GetActualQty(temQty, mwitem.ScripInfo);
                if(mwitem != null)
                {
                    if (mwitem.ScripInfo != null)
                    {
                        ActualQty = (ActualQty / mwitem.ScripInfo.LotSize);
                        ActualQty *= mwitem.ScripInfo.LotSize;
                    }
                }
                if (ActualQty == 0)
                {
                    if (showError)
                    {
                        positionWin.tbSquareOffQty.Focus();
                        UFT_Helper.ShowMessageBox(null, "Error", "Quantity must be more than or equal to Lot Size", IconType.Error);
                    }
                }
                netQty = ActualQty;
            }
            else
            {
                // Same whole-position path as percent mode with no percentage.
                netQty = UFT_Convertor.GetActualQty(netQty, mwitem.ScripInfo);
            }
        }
        return netQty;
    }

    /// <summary>
    /// Squares off a long position by selling, which is why the confirmation uses the sell title
    /// and text. The quantity comes from the position and GetCutOffProtError, and the order goes
    /// out through UFT_Helper.SendRMSSquareOff after an optional confirmation.
    /// </summary>
    public void SquareOffClickBuy(PositionsItem posItem, MarketWatchItem mwitem, UFT_Popup popup,
        bool isSqrOf, long cutOffPrice, long cutOffQty,
            long lastPrice, bool confirmationReq, bool IsAmo, bool IsSlice)
    {
        int msgReturn = -1;

        long netQty = 0;
        // isSqrOf takes the plain net; otherwise pending sell orders are subtracted as well. For
        // example, buys 100, sells 40 and open sells 20 give 60 or 40.
        if (isSqrOf)
        {
            netQty = (posItem.NetBuyQty - posItem.NetSellQty);
        }
        else
        {
            netQty = (posItem.NetBuyQty - posItem.NetSellQty - posItem.OpenSellQty); // current buys - sells - openorders
        }
        // A zero net skips the cut-off step and falls through to the "nothing to square off"
        // branch below.
        if (netQty != 0)
        {
            netQty = GetCutOffProtError(posItem, mwitem, netQty, cutOffPrice, cutOffQty, confirmationReq);
            if (netQty == 0)
            {
                return;
            }
        }

        // The confirmation shows the display quantity, taken from the passed market watch item
        // when there is one and from the position's own item otherwise.
        long lotsize = 0;
        string? tradingsym = null;
        if (mwitem == null)
        {
            tradingsym = posItem.TradingSymbol;
            lotsize = UFT_Convertor.GetDisplayQty(netQty, posItem.mwItem.ScripInfo);
        }
        else
        {
            tradingsym = mwitem.Trading_Symbol;
            lotsize = UFT_Convertor.GetDisplayQty(netQty, mwitem.ScripInfo);
        }

        // Only a positive quantity places an order; zero or negative goes to the message branch.
        if (netQty > 0)
        {
            // The quantity being squared off is saved in the shared static count.
            SetPositionRequestCount(netQty);
            if (confirmationReq)
            {
                string strMsg;
                // An empty price or "MKT" means a market order, so the message carries no price,
                // and AuxPriceTxt below stays null for the same cases.
                if(string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("MKT"))
                {
                    strMsg = $"{cConfSell} {tradingsym} for Qty: {lotsize}";
                }
                else
                {
                    strMsg = $"{cConfSell} {tradingsym} for Qty: {lotsize} @ Price {PriceTxt}";
                }
                popup.ShowMessage(null, Constants.ORDER_SELL_TITILE, strMsg, ref msgReturn, MsgBoxButtons.OKCancel, IconType.MessageQuestion,
                    true);
            }
            // msgReturn 1 is the OK result of the popup; without confirmation the order goes out
            // at once.
            if (!confirmationReq || msgReturn == 1)
            {
                string AuxPriceTxt = null;
                if(!string.IsNullOrEmpty(PriceTxt) && !PriceTxt.Equals("MKT"))
                {
                    AuxPriceTxt = PriceTxt;
                }
                UFT_Helper.SendRMSSquareOff(IsAmo, IsDaywisePos, popup.GetCheckOption(), !IsSqrPercQty, false,
                    IsSlice, posItem, lastPrice,
                    mktProtPerc, mwitem, AuxPriceTxt);
                // Both quantity inputs are cleared after sending so the next square-off does not
                // reuse them.
                SqrQty = null;
                SqrPercQty = null;
            }
        }
        else
        {
            // With nothing to square off, a message is shown only when confirmation is required.
            if (confirmationReq)
            {
                popup.ShowMessage(null, Constants.NOQTY_TO_SQUARE_TITILE, Constants.NOQTY_TO_SQUARE_MSG, ref msgReturn, MsgBoxButtons.OK,
                IconType.Error, true);

                if (msgReturn == 1)
                {
                    string AuxPriceTxt = null;
                    if(!string.IsNullOrEmpty(PriceTxt) && !PriceTxt.Equals("MKT"))
                    {
                        AuxPriceTxt = PriceTxt;
                    }
                    UFT_Helper.SendRMSSquareOff(IsAmo, IsDaywisePos, popup.GetCheckOption(), !IsSqrPercQty, false,
                        IsSlice, posItem, lastPrice,
                        mktProtPerc, mwitem, AuxPriceTxt);
                    SqrQty = null;
                    SqrPercQty = null;
                }
            }
            return;
        }
    }

    /// <summary>
    /// Mirror of SquareOffClickBuy for short positions: net is sells minus buys, with open buy
    /// orders also subtracted when isSqrOf is false, and the confirmation uses the buy title.
    /// </summary>
    public void SquareOffClickSell(PositionsItem posItem, MarketWatchItem mwitem, UFT_Popup popup,
        bool isSqrOf, long cutOffPrice, long cutOffQty,
            long lastPrice, bool confirmationReq, bool IsAmo, bool IsSlice)
    {
        int msgReturn = -1;
        long netQty = 0;
        // For example, sells 80, buys 30 and open buys 10 give 50, or 40 when open orders count.
        if (isSqrOf)
        {
            netQty = (posItem.NetSellQty - posItem.NetBuyQty);
        }
        else
        {
            netQty = (posItem.NetSellQty - posItem.NetBuyQty - posItem.OpenBuyQty);
        }
        if (netQty != 0)
        {
            netQty = GetCutOffProtError(posItem, mwitem, netQty, cutOffPrice, cutOffQty, confirmationReq);
            if (netQty == 0)
            {
                return;
            }
        }
        long lotsize = 0;
        string? tradingsym = null;

        // Unlike the long side, the display quantity here always uses the position's own market
        // watch item.
        lotsize = UFT_Convertor.GetDisplayQty(netQty, posItem.mwItem.ScripInfo);
        if (mwitem == null)
        {
            tradingsym = posItem.TradingSymbol;
            
        }
        else
        {
            tradingsym = mwitem.Trading_Symbol;            
        }

        // Same flow as the long side: a positive quantity confirms and sends, anything else only
        // reports.
        if (netQty > 0)
        {
            SetPositionRequestCount(netQty);
            if (confirmationReq)
            {
                string strMsg;
                if (string.IsNullOrEmpty(PriceTxt) || PriceTxt.Equals("MKT"))
                {
                    strMsg = $"{Constants.Message_Buy} {tradingsym} for Qty: {lotsize}";
                }
                else
                {
                    strMsg = $"{Constants.Message_Buy} {tradingsym} for Qty: {lotsize} @ Price {PriceTxt}";
                }
                popup.ShowMessage(null, Constants.ORDER_BUY_TITILE
                    , strMsg, ref msgReturn,
                    MsgBoxButtons.OKCancel, IconType.MessageQuestion, true);
            }
            if (!confirmationReq || msgReturn == 1)
            {
                string AuxPriceTxt = null;
                if (!string.IsNullOrEmpty(PriceTxt) && !PriceTxt.Equals("MKT"))
                {
                    AuxPriceTxt = PriceTxt;
                }
                UFT_Helper.SendRMSSquareOff(IsAmo, IsDaywisePos, popup.GetCheckOption(), !IsSqrPercQty, false,
                    IsSlice, posItem, lastPrice, mktProtPerc, mwitem, AuxPriceTxt);
                SqrQty = null;
                SqrPercQty = null;
            }
        }
        else
        {
            if (confirmationReq)
            {
                popup.ShowMessage(null, Constants.NOQTY_TO_SQUARE_TITILE, Constants.NOQTY_TO_SQUARE_MSG, ref msgReturn, MsgBoxButtons.OK,
                IconType.Error, true);
                if (msgReturn == 1)
                {
                    string AuxPriceTxt = null;
                    if (!string.IsNullOrEmpty(PriceTxt) && !PriceTxt.Equals("MKT"))
                    {
                        AuxPriceTxt = PriceTxt;
                    }
                    UFT_Helper.SendRMSSquareOff(IsAmo, IsDaywisePos, popup.GetCheckOption(), !IsSqrPercQty, false,
                        IsSlice, posItem, lastPrice, mktProtPerc, mwitem, AuxPriceTxt);
                    SqrQty = null;
                    SqrPercQty = null;
                }
            }
            return;
        }
    }

    /// <summary>
    /// Entry point for square-off of the selected rows. It is queued on the dispatcher, so it runs
    /// after the current UI event finishes. A string argument is a market type, used to look up a
    /// related scrip for each position.
    /// </summary>
    public void ContextSquareOff(object obj)
    {
        _ = Application.Current.Dispatcher.InvokeAsync(() =>
        {
            string strMarketType = null;
            bool IsAmo = false;
            MarketWatchItem mwitem = null;

            bool SquareOffOrders = false;
            // Any string argument switches to order mode; it is passed on as the last square-off
            // argument and used to look up each position's scrip.
            if (obj != null && obj is string)
            {
                strMarketType = obj as string;
                SquareOffOrders = true;
            }
            // A price of cZero or one holding "%" is rejected before anything else; an empty price
            // passes and means market.
            if (PriceTxt.Equals(cZero) || PriceTxt.Contains("%"))
            {
                UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.SQUARE_OFF_ERROR_MSG, IconType.Information);
                return;
            }

            long netQty = 0;
            long SqrOfQty = UFT_Convertor.GetLongValue(SqrQty);
            long SqrOffPecrQty = 0;
            if (!string.IsNullOrEmpty(SqrPercQty))
            {
                SqrOffPecrQty = UFT_Convertor.GetLongValue(SqrPercQty);
            }
            // Builds the list in three passes: shorts first, then longs, then flat positions, so
            // orders go out in that order whatever the selection order was.
            List<PositionsItem> SelectedPositions = new List<PositionsItem>();
            if (SelectedPositionItems != null)
            {
                foreach (PositionsItem posItem in this.SelectedPositionItems)
                {
                    if (posItem.NetQty < 0)
                    {
                        SelectedPositions.Add(posItem);
                    }
                }

                foreach (PositionsItem posItem in this.SelectedPositionItems)
                {
                    if (posItem.NetQty > 0)
                    {
                        SelectedPositions.Add(posItem);
                    }
                }
                foreach (PositionsItem posItem in this.SelectedPositionItems)
                {
                    if (posItem.NetQty == 0)
                    {
                        SelectedPositions.Add(posItem);
                    }
                }
            }
            // An empty selection shows a message and stops.
            if (SelectedPositions == null || (SelectedPositions != null && SelectedPositions.Count == 0))
            {
                UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.NOPOSITION_SQROF_MSG, IconType.Information);
                return;
            }
            // Market protection must lie between 0 and 100 inclusive; text that
            // UFT_Convertor.GetDoubleValue reads as out of range focuses the input and stops.
            double Prot_Percent = UFT_Convertor.GetDoubleValue(mktProtPerc);
            if (Prot_Percent > 100 || Prot_Percent < 0)
            {
                positionWin.tbMktProt.Focus();
                UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, "Invalid Market Protection", IconType.Information);
                return;
            }
            

            // showLogic is true only for a single row. With several rows one summary confirmation
            // replaces the per-row ones, and per-row messages about blocked products and flat
            // positions are suppressed.
            bool showLogic = true;
            if (SelectedPositions.Count > 1)
            {
                showLogic = false;
                int countPosCount = 0;
                foreach (var pos in SelectedPositions)
                {
                    if (pos.NetQty != 0)
                    {
                        countPosCount++;
                    }
                }
                if (countPosCount == 0)
                {
                    UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.ClosedPos, IconType.Information);
                    return;
                }
                else
                {
                    int msgReturn_mutli = -1;
                    // The count in the summary covers only non-flat positions, for example 3
                    // selected with one flat ask about 2. A selection of only flat rows shows the
                    // closed-position message and stops.
                    bool isShowPopup = NorenStores.settingsStore.GetValue(UFTConstants.SquareShowPopup, false);
                    UFT_Popup popup = new UFT_Popup();
                    popup.SetCheckOption(cNoMoreMsg, isShowPopup);
                    popup.ShowMessage(null, Constants.INFORMATION,
                        $"Are you sure, do you want to Square Off Total {countPosCount} positions ?"
                        , ref msgReturn_mutli, MsgBoxButtons.OKCancel, IconType.MessageQuestion, true);

                    if (msgReturn_mutli != 1)
                    {
                        return;
                    }
                    else
                    {
                        // The popup's "no more message" checkbox state is saved after an OK,
                        // before the orders go out.
                        NorenStores.settingsStore.SetValue(UFTConstants.SquareShowPopup, (object)popup.GetCheckOption(), false);
                    }
                }
            }

            // Client entity type sends the square-off with IsAmo set.
            IsAmo = false;

            if (CurrentEntityType == EntityType.Client)
            {
                IsAmo = true;
            }


            // Each position gets its own popup and clone snapshot, so the checkbox callback always
            // refers to the position being processed.
            foreach (PositionsItem pos in SelectedPositions)
            {
                // INT and BO products are skipped; a single-row square-off explains why, a
                // multi-row one skips silently.
                if (pos.Product == ExchProd_Data.ConvertProduct(cInt, UFTDataForm.Long) || pos.Product == ExchProd_Data.ConvertProduct(cBO, UFTDataForm.Long))
                {
                    if (showLogic)
                    {
                        string msg = String.Format(Constants.INTRADAE_BO_CO_SQROF_MSG_FORMAT, pos.Product);
                        UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, msg, IconType.Error);
                    }
                    continue;
                }
                // In order mode the scrip is resolved per position; otherwise mwitem stays null
                // and the square-off methods fall back to the position's own item.
                if (strMarketType != null)
                {
                    mwitem = ScripsStore.GetUndScrip(pos.UniqueKey, strMarketType);
                }

                // The saved setting seeds both the popup checkbox and the isSqrOf argument.
                bool showpopup = NorenStores.settingsStore.GetValue(UFTConstants.SquareShowPopup, false);
                UFT_Popup popup = new UFT_Popup();
                popup.SetCheckOption(cNoMoreMsg, showpopup);
                // A checkbox change in the popup calls SquareOffVisible, which repeats the
                // square-off from the clone snapshot.
                popup.SetCheckedChanged(SquareOffVisible);
                // The quantity input is chosen by the current square-off mode.
                if (IsSqrPercQty)
                {
                    netQty = SqrOffPecrQty;
                }
                else
                {
                    netQty = SqrOfQty;
                }
                // Longs go through SquareOffClickBuy and shorts through SquareOffClickSell. The
                // snapshot is filled first and _isClone_NetPosition is true only while the call
                // runs, so SquareOffVisible acts only during it.
                if (pos.NetQty > 0)
                {
                    _isClone_Square = false;
                    _isClone_NetPosition = true;
                    SetCloneParams(pos, mwitem, popup, SqrOffPecrQty, SqrOfQty, netQty, showLogic, IsAmo, SquareOffOrders);
                    this.SquareOffClickBuy(pos, mwitem, popup, showpopup, SqrOffPecrQty, SqrOfQty,
                        netQty, showLogic, IsAmo, SquareOffOrders);
                    _isClone_NetPosition = false;
                }
                else if (pos.NetQty < 0)
                {
                    _isClone_Square = true;
                    _isClone_NetPosition = true;
                    SetCloneParams(pos, mwitem, popup, SqrOffPecrQty, SqrOfQty, netQty, showLogic, IsAmo, SquareOffOrders);
                    this.SquareOffClickSell(pos, mwitem, popup, showpopup, SqrOffPecrQty, SqrOfQty,
                        netQty, showLogic, IsAmo, SquareOffOrders);
                    _isClone_NetPosition = false;
                }
                else
                {
                    if (!showLogic) continue;
                    UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.ClosedPos, IconType.Information);
                    continue;
                }
                // The checkbox state is saved after each position, so the next popup opens with
                // it.
                NorenStores.settingsStore.SetValue(UFTConstants.SquareShowPopup, (object)popup.GetCheckOption(), false);
            }


        });
    }

    /// <summary>
    /// Callback from the popup checkbox. It repeats the square-off in progress with the new isSqrOf
    /// value, choosing the side saved in _isClone_Square; outside a square-off call it does
    /// nothing.
    /// </summary>
    public void SquareOffVisible(bool isSqrOf)
    {
        if (_isClone_NetPosition)
        {
            if (_isClone_Square)
            {
                this.SquareOffClickSell(_Clone_Position, _Clone_mwItem, _Clone_Popup, isSqrOf, _Clone_PercQty, _Clone_OrderQty,
                    _Clone_Lastprice, _Clone_ConfirmReq, _Clone_IsAmo, _Clone_IsSlice);
                return;
            }
            this.SquareOffClickBuy(_Clone_Position, _Clone_mwItem, _Clone_Popup, isSqrOf, _Clone_PercQty, _Clone_OrderQty,
                _Clone_Lastprice, _Clone_ConfirmReq, _Clone_IsAmo, _Clone_IsSlice);
        }
    }

    /// <summary>
    /// Stores every argument of the square-off call except isSqrOf, which SquareOffVisible supplies
    /// from the checkbox.
    /// </summary>
    public void SetCloneParams(PositionsItem posItem, MarketWatchItem mwitem, UFT_Popup popup, long cutOffPrice, long cutOffQty,
        long lastPrice, bool confirmationReq, bool IsAmo, bool IsSlice)
    {
        _Clone_Position = posItem;
        _Clone_mwItem = mwitem;
        _Clone_Popup = popup;
        _Clone_PercQty = cutOffPrice;
        _Clone_OrderQty = cutOffQty;
        _Clone_Lastprice = lastPrice;
        _Clone_ConfirmReq = confirmationReq;
        _Clone_IsAmo = IsAmo;
        _Clone_IsSlice = IsSlice;
    }

    /// <summary>
    /// Opens the multi-position payoff window for the selection when ValidateInvestorView allows
    /// it.
    /// </summary>
    public void ContextPositionConvert(object temp)
    {
        if (ValidateInvestorView(true))
        {
            List<PositionsItem> SelectedPositions = new();
            if (SelectedPositionItems != null)
            {
                foreach (PositionsItem posItem in this.SelectedPositionItems)
                {
                    // Group rows are expanded into one new PositionsItem per child, so the window
                    // receives real segment positions instead of the group row.
                    if (NorenStores.userData.IsExchGroup(posItem.ExchSeg))
                    {
                        PositionsItem newpos;
                        foreach (var child in posItem.ChilldItems)
                        {
                            newpos = new PositionsItem(child, posItem, false);
                            SelectedPositions.Add(newpos);
                        }
                        continue;
                    }
                    SelectedPositions.Add(posItem);
                }
            }
            if (SelectedPositions != null)
            {
                UFT_Invoker.InvokeWindow_PayOffMulti(SelectedPositions, false);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.NOPOSITION_SQROF_MSG, IconType.Information);
            }
           
        }
    }
    /// <summary>
    /// Works on the first selected row only. A group row opens its positions view, INT and BO
    /// products are refused with a message, and anything else opens the payoff window, with bulk
    /// conversion for client entities.
    /// </summary>
    public void ContextMultiProductConv(object temp)
    {
        if (ValidateInvestorView(true))
        {
            List<PositionsItem> posItems = new();
            if (SelectedPositionItems != null)
            {
                posItems.AddRange(SelectedPositionItems);
            }
            if (posItems != null && posItems.Count > 0)
            {
                var posItem = posItems[0];
                if (NorenStores.userData.IsExchGroup(posItem.ExchSeg))
                {
                    UFT_Invoker.InvokeWindow_PositionsView(posItem, false, true, false);
                    return;
                }
                if (posItem.Product == ExchProd_Data.ConvertProduct(cInt, UFTDataForm.Long)
                    || posItem.Product == ExchProd_Data.ConvertProduct(cBO, UFTDataForm.Long))
                {
                    string msg = String.Format(Constants.INTRADAE_BO_CO_SQROF_MSG_FORMAT, posItem.Product);
                    UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, msg, IconType.Error);
                    return;
                }
                // Bulk conversion is requested only when the current entity type is Client.
                bool Is_BulkConversion = false;
                if (CurrentEntityType == EntityType.Client)
                {
                    Is_BulkConversion = true;
                }
                UFT_Invoker.InvokeWindow_PayOffMain(posItem, Is_BulkConversion);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.NOPOSITION_SQROF_MSG, IconType.Information);
            }
        }
    }

    public void DisableGetPosBtn()
    {
        bEnblGetPosBtn = false;
    }

    /// <summary>
    /// Opens a Greek neutralizer window named cGreekNeutralizer followed by pIndex and hands it the
    /// selected position.
    /// </summary>
    public void ContextGreekNeutralizer(object obj)
    {
        if(SelectedPositionItem == null)
            return;

        UFT_Invoker.InvokeGreekNeural(cGreekNeutralizer + pIndex.ToString());
        GreekNeutralizerViewModel model = GreekStore.GetViewModel(cGreekNeutralizer + pIndex.ToString());
        if (model != null)
        {
            model.AddPosition(SelectedPositionItem);
            // pIndex advances only when the view model was found, so a failed lookup reuses the
            // same window name next time.
            pIndex++;
        }
    }

    /// <summary>
    /// The first element of the object[] argument picks the layout: cNSE the equity layout, cNFO
    /// and cMCX the derivatives layout for that segment, cNSECO the option layout. Any other value
    /// exports nothing.
    /// </summary>
    private void ContextExportToNeatBolt(object obj)
    {
        try
        {
            if ( PositionsList == null || PositionsList.Count == 0)
            {
                return;
            }
            if (obj != null)
            {
                // Exceptions from any layout are caught here and not reported.
                switch ((obj as object[])[0].ToString())
                {
                    case cNSE:
                        FileExportNeatBoltEquity();
                        break;
                    case cNFO:
                        processExportToNeatbolt(cNFO);
                        break;
                    case cMCX:
                        processExportToNeatbolt(cMCX);
                        break;
                    case cNSECO:
                        FileExportNeatBoltOption();
                        break;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Equity export of the grid's visible rows (so grid filters apply) as 18 columns per row with
    /// no header line.
    /// </summary>
    private void FileExportNeatBoltEquity()
    {
        CsvExporter csvExporter;
        ObservableCollection<PositionsItem> obCollPosItems = new ObservableCollection<PositionsItem>();
        // A null visible-items list means nothing to export.
        if (positionWin.PositionsDataGridCtrl.VisibleItems == null)
            return;
        foreach (PositionsItem item in positionWin.PositionsDataGridCtrl.VisibleItems)
        {
            if (item == null)
                continue;
            // Direct NSE rows need a non-zero net. Rows in cEQT are expanded into their NSE
            // children, each given the parent's net quantity.
            if (item.ExchSeg == cNSE && item.NetQty != 0)
            {
                obCollPosItems.Add(item);
            }
            else if (item.ExchSeg == cEQT)
            {
                // Each child gets a new PositionsItem built from the child and its parent, and is
                // added only when the parent's net is non-zero.
                foreach (var child in item.ChilldItems)
                {
                    if (child.ExchSeg == cNSE)
                    {
                        var pos = new PositionsItem(child, item, true);
                        if (item.NetQty != 0)
                        {
                            pos.NetQty = item.NetQty;
                            obCollPosItems.Add(pos);
                        }
                    }
                }
            }
        }

        if (obCollPosItems.Count <= 0)
            return;

        // Column count; each case of the switch writes one column, in order.
        int printCounter = 18;
        csvExporter = new CsvExporter("");

        // The outer loop runs once; it writes all rows and then the blank line that ends the file.
        for (int lineCount = 0; lineCount < 1; lineCount++)
        {
            foreach (PositionsItem posItem in obCollPosItems)
            {
                for (int cols = 1; cols <= printCounter; cols++)
                {
                    switch (cols)
                    {
                        case 1:
                            csvExporter.Append(cBlank, cHeaderAction);
                            break;

                        case 2:
                            csvExporter.Append(cBlank, cHeaderPos);
                            break;

                        case 3:
                            // Column 3 carries cCliType for long positions and a blank for short
                            // ones.
                            if (posItem.NetQty > 0)
                                csvExporter.Append(cCliType, cHeaderPos);
                            else
                                csvExporter.Append(cBlank, cHeaderPos);
                            break;

                        case 4:
                            csvExporter.Append(posItem.mwItem.ScripInfo.SymbolName, cHeaderNum);
                            break;

                        case 5:
                            csvExporter.Append(posItem.mwItem.ScripInfo.InstrumentName, cHeaderPos);
                            break;

                        case 6:
                            csvExporter.Append(cBlank, cHeaderPos);
                            break;

                        case 7:
                            csvExporter.Append(string.Empty, cHeaderExpiry);
                            break;

                        case 8:
                            csvExporter.Append(string.Empty, cHeaderPos);
                            break;

                        case 9:
                            csvExporter.Append(string.Empty, cHeaderString);
                            break;

                        case 10:
                            csvExporter.Append(cEQT_Conv, cHeaderNum);
                            break;

                        case 11:
                            csvExporter.Append(string.Empty, cHeaderString);
                            break;

                        case 12:
                            // The quantity is written without sign, for example -75 becomes 75;
                            // the side is carried by column 3.
                            long quantity = posItem.NetQty;
                            if (posItem.NetQty < 0) quantity *= -1;
                            csvExporter.Append(quantity.ToString(), cHeaderValue);
                            break;

                        case 13:
                            csvExporter.Append(string.Empty, cHeaderValue1);
                            break;

                        case 14:
                            // Column 14 holds the dealer looked up for the row's segment and
                            // account.
                            string clientId = NorenStores.entityStore.GetDealer(posItem.ExchSeg, posItem.AcctId);
                            csvExporter.Append(clientId, cHeaderPayOut);
                            break;

                        case 15:
                            // Column 15 carries cCliType unless the current entity type is Client.
                            if (CurrentEntityType == EntityType.Client)
                            {
                                csvExporter.Append(cBlank, cHeaderPos);
                            }
                            else
                            {
                                csvExporter.Append(cCliType, cHeaderPos);
                            }
                            break;

                        case 16:
                            csvExporter.Append(posItem.AcctId, cHeaderNum);
                            break;

                        case 17:
                            csvExporter.Append(string.Empty, cHeaderPos1);
                            break;

                        case 18:
                            csvExporter.Append(string.Empty, cHeaderPos1);
                            break;
                    }
                }
                csvExporter.AppendLine();

            }
            csvExporter.AppendLine();
        }
        processNeatbolt(csvExporter);
    }

    /// <summary>
    /// Option export: one header line of 11 fields, then 11 columns per qualifying row.
    /// </summary>
    private void FileExportNeatBoltOption()
    {
        CsvExporter csvExporter;
        ObservableCollection<PositionsItem> obCollPosItems = new ObservableCollection<PositionsItem>();
        if (positionWin.PositionsDataGridCtrl.VisibleItems == null)
            return;
        foreach (PositionsItem item in positionWin.PositionsDataGridCtrl.VisibleItems)
        {
            if (item == null)
                continue;
            // Rows must be cNSECO with a non-zero net of at most 999,999,999 in absolute value,
            // and both token and account of at most 11 characters; a null token makes the length
            // test false and skips the row. cEQT rows are expanded into their cNSECO children
            // under the same limits.
            if (item.ExchSeg == cNSECO && item.NetQty != 0 && Math.Abs(item.NetQty) <= 999999999
                && item.mwItem?.ScripInfo?.Token.Length <= 11 && item.AcctId.Length <= 11)
            {
                obCollPosItems.Add(item);
            }
            else if (item.ExchSeg == cEQT)
            {
                foreach (var child in item.ChilldItems)
                {
                    if (child.ExchSeg == cNSECO)
                    {
                        var pos = new PositionsItem(child, item, true);
                        if (item.NetQty != 0 && Math.Abs(item.NetQty) <= 999999999
                                && pos.mwItem?.ScripInfo?.Token.Length <= 11 && pos.AcctId.Length <= 11)
                        {
                            pos.NetQty = item.NetQty;
                            obCollPosItems.Add(pos);
                        }
                    }
                }
            }
        }

        if (obCollPosItems.Count <= 0)
            return;

        int printCounter = 11;
        csvExporter = new CsvExporter("");

        // The header has the same 11 fields as each row; the second header entry reuses the
        // cSquareOffQty text.
        csvExporter.Append(cNeatOptHeader1, cHeaderOpt);
        csvExporter.Append(cSquareOffQty, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader3, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader4, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader5, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader6, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader7, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader8, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader9, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader10, cHeaderOpt);
        csvExporter.Append(cNeatOptHeader11, cHeaderOpt);
        csvExporter.AppendLine();

        for (int lineCount = 0; lineCount < 1; lineCount++)
        {
            foreach (PositionsItem posItem in obCollPosItems)
            {
                for (int cols = 1; cols <= printCounter; cols++)
                {
                    switch (cols)
                    {
                        case 1:
                            // Column 1 gives the side from the sign of the net: cFBuy for long and
                            // cFSell for short.
                            if (posItem.NetQty > 0)
                                csvExporter.Append(cFBuy, cHeaderOpt);
                            else
                                csvExporter.Append(cFSell, cHeaderOpt);
                            break;

                        // Columns 2 and 3 both carry the unsigned net quantity, for example -40
                        // gives 40 in each.
                        case 2:
                            long qty = posItem.NetQty;
                            if (posItem.NetQty < 0) qty *= -1;
                            csvExporter.Append(qty.ToString(), cHeaderOpt);
                            break;

                        case 3:
                            long newQty = posItem.NetQty;
                            if (posItem.NetQty < 0) newQty *= -1;
                            csvExporter.Append(newQty.ToString(), cHeaderOpt);
                            break;

                        case 4:
                            csvExporter.Append(posItem.mwItem.ScripInfo.Token, cHeaderOpt);
                            break;

                        case 5:
                            csvExporter.Append(cZero, cHeaderOpt);
                            break;

                        case 6:
                            csvExporter.Append(posItem.AcctId, cHeaderOpt);
                            break;

                        case 7:
                            csvExporter.Append(cFNOType, cHeaderOpt);
                            break;

                        case 8:
                            csvExporter.Append(cFNOMkt, cHeaderOpt);
                            break;

                        case 9:
                            csvExporter.Append(cNeatOptField9, cHeaderOpt);
                            break;

                        case 10:
                            // Column 10 holds the dealer for cNSECO and the account, or an empty
                            // field when the lookup returns null, empty or whitespace.
                            string vID = string.Empty;
                            if(!string.IsNullOrWhiteSpace(NorenStores.entityStore.GetDealer(cNSECO, posItem.AcctId)))
                                vID = NorenStores.entityStore.GetDealer(cNSECO, posItem.AcctId);
                            csvExporter.Append(vID, cHeaderOpt);
                            break;

                        case 11:
                            csvExporter.Append(string.Empty, cHeaderOpt);
                            break;
                    }
                }
                csvExporter.AppendLine();

            }
            csvExporter.AppendLine();
        }

        processNeatbolt(csvExporter);
    }

    /// <summary>
    /// Derivatives export for one segment (cNFO or cMCX): visible rows of exactly that segment with
    /// a non-zero net, 26 columns each, no header line.
    /// </summary>
    private void processExportToNeatbolt(string type)
    {
        CsvExporter csvExporter;
        ObservableCollection<PositionsItem> obCollPosItems = new ObservableCollection<PositionsItem>();
        if (positionWin.PositionsDataGridCtrl.VisibleItems == null)
            return;
        foreach (PositionsItem item in positionWin.PositionsDataGridCtrl.VisibleItems)
        {
            if (item == null)
                continue;
            // Group rows are not expanded here; only rows whose own segment equals type qualify.
            if (item.ExchSeg == type)
            {
                obCollPosItems.Add(item);
            }
        }

        if (obCollPosItems.Count <= 0)
            return;
        int printCounter = 26;

        csvExporter = new CsvExporter("");

        for (int lineCount = 0; lineCount < 1; lineCount++)
        {
            foreach (PositionsItem posItem in obCollPosItems)
            {
                // Flat rows were collected but are skipped here, so an export can hold only the
                // final blank line.
                if (posItem == null || posItem.NetQty == 0)
                    continue;
                for (int cols = 1; cols <= printCounter; cols++)
                {
                    switch (cols)
                    {
                        case 1:
                            csvExporter.Append(cBlank, cHeaderAction);
                            break;
                        case 2:
                            csvExporter.Append(cNeatField2, cHeaderSeries);
                            break;
                        case 3:
                            csvExporter.Append(cNeatField3, cHeaderSeries);
                            break;
                        case 4:
                            csvExporter.Append(cBlank, cHeaderPos);
                            break;
                        case 5:
                            csvExporter.Append(cZero, cHeaderSeries);
                            break;
                        case 6:
                            if (posItem.NetQty > 0)
                                csvExporter.Append(cCliType, cHeaderPos);
                            else
                                csvExporter.Append(cBlank, cHeaderPos);
                            break;
                        case 7:
                            csvExporter.Append(posItem.mwItem.ScripInfo.InstrumentName, cHeaderInstrument);
                            break;
                        case 8:
                            csvExporter.Append(posItem.mwItem.ScripInfo.SymbolName, cHeaderNum);
                            break;
                        case 9:
                            // ExchExpiryDate is read as Unix time in seconds, converted from UTC
                            // to UFT_Convertor.INDIAN_ZONE, formatted with DefaultDateFormat and
                            // upper-cased.
                            csvExporter.Append(TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(posItem.mwItem.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE).ToString(FormatStrings.DefaultDateFormat).ToUpper(), cHeaderValue);
                            break;
                        case 10:
                            // Instruments whose name starts with cFN get empty strike and
                            // option-type columns.
                            if (posItem.InstrumentName.StartsWith(cFN))
                            {
                                csvExporter.Append(string.Empty, cHeaderValue);
                                break;
                            }
                            // The strike is rounded to 2 places, for example 123.456 becomes
                            // 123.46. cNFO formats it with PriceFormat; other segments use the
                            // default number format.
                            if (type == cNFO)
                                csvExporter.Append(Math.Round(posItem.mwItem.ScripInfo.StrikePrice, 2).ToString(FormatStrings.PriceFormat), cHeaderValue);
                            else
                                csvExporter.Append(Math.Round(posItem.mwItem.ScripInfo.StrikePrice, 2).ToString(), cHeaderValue);
                            break;
                        case 11:
                            if (posItem.InstrumentName.StartsWith(cFN))
                            {
                                csvExporter.Append(string.Empty, cHeaderPos);
                                break;
                            }
                            csvExporter.Append(posItem.mwItem.ScripInfo.OptionType, cHeaderPos);
                            break;
                        case 12:
                            csvExporter.Append(cBlank, cHeaderPos);
                            break;
                        case 13:
                            csvExporter.Append(string.Empty, cHeaderExpiry);
                            break;
                        case 14:
                            csvExporter.Append(string.Empty, cHeaderPos);
                            break;
                        case 15:
                            if (type == cNFO)
                                csvExporter.Append(string.Empty, cHeaderValue1);
                            else
                                csvExporter.Append(string.Empty, cHeaderString);
                            break;
                        case 16:
                            csvExporter.Append(cEQT_Conv, cHeaderNum);
                            break;
                        case 17:
                            if (type == cNFO)
                                csvExporter.Append(string.Empty, cHeaderStrike);
                            else
                                csvExporter.Append(string.Empty, cHeaderString);
                            break;
                        case 18:
                            long qty = posItem.NetQty;
                            if (posItem.NetQty < 0) qty *= -1;
                            csvExporter.Append(qty.ToString(), cHeaderValue);
                            break;
                        case 19:
                            csvExporter.Append(string.Empty, cHeaderValue1);
                            break;
                        case 20:
                            // A null dealer lookup is written as an empty field.
                            string clientId = NorenStores.entityStore.GetDealer(posItem.ExchSeg, posItem.AcctId);
                            if(clientId == null)
                            {
                                csvExporter.Append(string.Empty, cHeaderPayOut);
                            }
                            else
                            {
                                csvExporter.Append(clientId, cHeaderPayOut);
                            }

                            break;
                        case 21:
                            if (CurrentEntityType == EntityType.Client)
                            {
                                csvExporter.Append(cBlank, cHeaderPos);
                            }
                            else
                            {
                                csvExporter.Append(cCliType, cHeaderPos);
                            }
                            break;
                        case 22:
                            csvExporter.Append(posItem.AcctId, cHeaderNum);
                            break;
                        case 23:
                            csvExporter.Append(string.Empty, cHeaderRemark);
                            break;
                        case 24:
                            csvExporter.Append(cZero, cHeaderPos);
                            break;
                        case 25:
                            csvExporter.Append(string.Empty, cHeaderSerial);
                            break;
                        case 26:
                            csvExporter.Append(string.Empty, cHeaderNum);
                            break;
                    }

                }
                csvExporter.AppendLine();

            }
            csvExporter.AppendLine();
        }
        processNeatbolt(csvExporter);
    }

    /// <summary>
    /// Asks for a file name with a Windows Forms save dialog, suggesting "Neat_Positions_" plus
    /// today's date as dd-MM-yyyy. After writing it asks whether to open the file. A cancelled
    /// dialog writes nothing; write or open errors are logged.
    /// </summary>
    private static void processNeatbolt(CsvExporter csvExporter)
    {
        if (csvExporter == null)
            return;

        System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
        saveFileDialog.FileName = $"Neat_Positions_{DateTime.Now:dd-MM-yyyy}";
        saveFileDialog.DefaultExt = ".csv";
        saveFileDialog.Title = "Save Neat Positions CSV";
        saveFileDialog.Filter = ".CSV Files|*.csv|All Files|*.*";

        if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            try
            {
                csvExporter.Export(saveFileDialog.FileName);
                // A result of 1 from the message box means OK, and the saved file is opened with
                // its default program.
                if (UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, msgNeatbolt, MsgBoxButtons.OKCancel, IconType.Question) == 1)
                {
                    SyreVex.ApiUtils.Safe_StartProcess(saveFileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }
    }

    /// <summary>
    /// Selection-change handler: IsWrongDataSelected becomes true when any selected row has
    /// IsWrongData, and false otherwise. The selection is copied first so the loop does not walk
    /// the live collection.
    /// </summary>
    private void ContextSquareOff(object? sender, NotifyCollectionChangedEventArgs e)
    {
        List<PositionsItem> SelectedPositions = new();
        if (SelectedPositionItems != null)
        {
            SelectedPositions.AddRange(SelectedPositionItems);
        }
        IsWrongDataSelected = false;
        foreach (PositionsItem pos in SelectedPositions)
        {
            if (pos.IsWrongData)
            {
                IsWrongDataSelected = true;
                break;
            }
        }
    }

    /// <summary>
    /// Recomputes the status-bar totals from the grid's visible rows. A call with a null sender
    /// also ends an open update batch, and only a real timer tick reaches the base handler.
    /// </summary>
    public override void OnTimerTick(object? sender, EventArgs e)
    {
        // A null sender marks a direct call from UpdatePosition or refreshView; timer ticks leave
        // the batch to sqrTimer.
        if(sender == null && PositionsList.IsLockUpdate)
        {
            PositionsList.EndUpdate();
        }

        if (positionWin != null)
        {
            long QtyBuy = 0, QtySell = 0, TotQty = 0;
            double ValBuy = 0, ValSell = 0, ValTot = 0, MtoM = 0, PNL = 0;
            long TotQtyLots = 0, QtyBuyLots = 0, QtySellLots = 0;
            // Totals cover only what the grid shows, so a filter changes them; for example, hiding
            // a 100-lot long removes it from buy quantity and net.
            foreach (PositionsItem item in positionWin.PositionsDataGridCtrl.VisibleItems)
            {
                if (item != null)
                {
                    QtyBuy += item.NetBuyQty;
                    QtySell += item.NetSellQty;
                    TotQty += item.NetQty;

                    ValBuy += item.NetBuyVal;
                    ValSell += item.NetSellVal;
                    ValTot += item.NetVal;
                    MtoM += item.MToM; PNL += item.PNL;

                    if (Is_LotQty_mode)
                    {
                        QtyBuyLots += item.NetBuyQtyLots;
                        QtySellLots += item.NetSellQtyLots;
                        TotQtyLots += item.NetQtyLots;
                    }
                }
            }
            // Values use the user's display precision; quantities use thousands separators, for
            // example 1500 gives "1,500".
            int prics = NorenStores.userData.get_DisplayPrecision();
            StatusBarBuyQty = QtyBuy.ToString("#,##0");
            StatusBarBuyVal = UFT_Convertor.GetInPreci_Str(ValBuy, prics);
            StatusBarSellVal = UFT_Convertor.GetInPreci_Str(ValSell, prics);
            StatusBarSellQty = QtySell.ToString("#,##0");
            StatusBarMTM = UFT_Convertor.GetInPreci_Str(MtoM, prics);
            StatusBarPNL = UFT_Convertor.GetInPreci_Str(PNL, prics);
            StatusBarNetVal = UFT_Convertor.GetInPreci_Str(ValTot, prics);
            StatusBarNetQty = TotQty.ToString("#,##0");
            // Lot totals are appended in brackets, for example "1,500" with 3 lots becomes
            // "1,500(3Lots)".
            if (Is_LotQty_mode)
            {
                StatusBarBuyQty +=$"({QtyBuyLots:#,##0}{GetLotWord(QtyBuyLots)})";
                StatusBarSellQty += $"({QtySellLots:#,##0}{GetLotWord(QtySellLots)})";
                StatusBarNetQty += $"({TotQtyLots:#,##0}{GetLotWord(TotQtyLots)})";
            }
        }
        
        if (sender != null)
        {
            base.OnTimerTick(sender, e);
        }
    }

    /// <summary>
    /// More than one lot in absolute value gives "Lots"; 1, 0 and -1 give "Lot", while -2 gives
    /// "Lots".
    /// </summary>
    string GetLotWord(long quantity)
    {
        if(Math.Abs(quantity) > 1)
        {
            return "Lots";
        }
        return "Lot";
    }

    /// <summary>
    /// Saves the three brushes as "buy|sell|button" using each Brush.ToString. Nothing is saved
    /// while the button brush is null.
    /// </summary>
    public static void SaveFgBg()
    {
        if (SqrOffButtonBrush == null)
            return;

        // ReadFgBgBrushes splits this string on '|', so the order buy, sell, button must stay the
        // same on both sides.
        string brushes = BuySideBrush.ToString() + "|" + SellSideBrush.ToString() + "|" + SqrOffButtonBrush.ToString();
        UFT_SettingStore.SaveSetting(UFTConstants.PosColors, brushes, string.Empty);
    }

    /// <summary>
    /// Restores the brushes saved by SaveFgBg. Each setter saves again, and the last one also
    /// rebinds the live grid. A malformed value, such as fewer than three parts, stops at the
    /// failing step and is ignored.
    /// </summary>
    public static void ReadFgBgBrushes()
    {
        SettingsItem setting = UFT_SettingStore.GetSetting(UFTConstants.PosColors, false);
        if (setting != null)
        {
            try
            {
                // Index 0 is buy, 1 sell, 2 button, matching SaveFgBg.
                string[] brushes = setting.Value.Split('|');
                BuySideBrush = UFT_Helper.GetBrushFromID(brushes[0]);
                SellSideBrush = UFT_Helper.GetBrushFromID(brushes[1]);
                SqrOffButtonBrush = UFT_Helper.GetBrushFromID(brushes[2]);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Sets the list to null and back. The setter ignores equal values, so the null step is what
    /// makes bindings see a change and redraw every row.
    /// </summary>
    public void RefreshPositionList()
    {
        ObservableCollectionCore<PositionsItem> positions = PositionsList;
        PositionsList = null;
        PositionsList = positions;
    }

    /// <summary>
    /// Asks each row to recompute its values, without touching the list itself.
    /// </summary>
    public void RefreshPositions()
    {
        foreach (PositionsItem pos in this.PositionsList)
        {
            pos.RefreshValues();
        }
    }

    /// <summary>
    /// Uses the table view's clear-filters handler, so the grid clears its filters as if the button
    /// were pressed.
    /// </summary>
    private void ClearGridFilters()
    {
        positionWin.PositionsTableView.ClearFiltersBtnClick(null, null);
    }

    /// <summary>
    /// Updates the totals at once, then restarts the base timer with its current interval.
    /// </summary>
    public void refreshView()
    {
        OnTimerTick(null, null);
        ResetTimer();
    }

    /// <summary>
    /// Hands the selected rows to BasketOrderWindow.RemapPosition; an empty selection shows a
    /// message instead.
    /// </summary>
    public void ContextCreateBasket(object obj)
    {
        if (SelectedPositionItems == null || SelectedPositionItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(null, Constants.INFORMATION, Constants.SELECT_ORDER_ERROR_MSG, IconType.Information);
            return;
        }
        List<PositionsItem> posItems = new();
        if (SelectedPositionItems != null)
        {
            posItems.AddRange(SelectedPositionItems);
        }


        BasketOrderWindow.RemapPosition(posItems);
    }

    public void ClearBuySellQty()
    {
        StatusBarBuyQty = null;
        StatusBarSellQty = null;
        StatusBarBuyVal = null;
        StatusBarSellVal = null;
        StatusBarNetVal = null;
        StatusBarMTM = null;
        StatusBarPNL = null;
        StatusBarNetQty = null;
    }

    /// <summary>
    /// Blanks every status-bar value before the base handler runs, so stale totals are not shown
    /// after a timer reset.
    /// </summary>
    public override void OnTimerReset(object? sender, EventArgs e)
    {
        ClearBuySellQty();
        base.OnTimerReset(sender, e);
    }

    /// <summary>
    /// sqrTimer handler: closes an update batch left open by UpdateColumnConfig so streamed records
    /// reach the grid.
    /// </summary>
    private void BeginPositionUpdate(object? sender, EventArgs e)
    {
        if (PositionsList.IsLockUpdate)
        {
            PositionsList.EndUpdate();
        }
    }

    /// <summary>
    /// Copies the current selection into the shared collection. CopiedItems holds this same
    /// instance, so the next copy replaces what was shared before.
    /// </summary>
    public void copyScrips()
    {
        _copiedPositions.Clear();
        foreach (PositionsItem pos in SelectedPositionItems)
        {
            _copiedPositions.Add(pos);
        }
        NorenStores.CopiedItems = _copiedPositions;
    }

    /// <summary>
    /// Returns true while StaticDataLoaded is false, and false once it is true.
    /// </summary>
    public static bool ValidateInvestorView(bool showMsg)
    {
        if (!StaticDataLoaded)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Subscribes or clears the price feed for every row in the list.
    /// </summary>
    internal void SetLtpSubscription(bool subscribe)
    {
        if (subscribe)
        {
            foreach (PositionsItem pos in this.PositionsList)
            {
                pos.SubscribeLtp();
            }
        }
        else
        {
            foreach (PositionsItem pos in this.PositionsList)
            {
                pos.ClearLtp();
            }
        }
    }

    /// <summary>
    /// Reply callback of RefreshPosition. Everything runs on the UI thread: the request number is
    /// checked, then either the load is completed or one record is applied.
    /// </summary>
    private void UpdateBroadCastData(ProtoBuf.IExtensible protoObj, bool IsLoginResponse, byte[] bytPacket, byte[] strAckID)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            string[] strAckIDs = null;
            if (bytPacket != null)
            {
                // The acknowledgement is ASCII text split on '|'; for "a|b|7" the third field
                // gives request number 7.
                strAckIDs = System.Text.Encoding.ASCII.GetString(bytPacket).Split('|');

            }
            // With fewer than three fields the number is 0. RequestNumer is at least 1 once a
            // request has been sent, so such replies are dropped.
            long receivedReqID = (strAckIDs?.Length > 2) ? GeneralConvertor.GetLongValue(strAckIDs[2]) : 0;
            if (receivedReqID != RequestNumer)
                return;
            // A login-response packet completes the load: it logs the row count, finishes the
            // batch and totals through UpdatePosition, and marks positions as loaded so later
            // requests are incremental.
            if (IsLoginResponse)
            {
                UFT_Helper.ShowLogMessage($"{NorenStores.userData.LoggedInUser} Client PositionsList : {PositionsList.Count}");
                UpdatePosition(strAckIDs[0]);
                DataStatus.SetLoaded(cPositions);
                return;
            }
            // Any other packet is one position record; a non-GetPositions object gives null and is
            // ignored by UpdateColumnConfig.
            UpdateColumnConfig(protoObj as GetPositions);
        });
    }

    
}
