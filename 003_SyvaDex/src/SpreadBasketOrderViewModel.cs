/*
 * Backs a spread basket order window. The user picks an exchange, a spread scrip ("XX" option
 * type) and an expiry, fills in account, product, duration, quantity and price, and adds rows to
 * BasketsList. Rows can also come from CSV files in a remembered folder and can be exported back
 * to CSV. Placing reads the grid's rows, skips unchecked or erroneous ones, slices them and sends
 * each as a new order; the algo path hands them to a multileg store instead. AddWindow must run
 * first because most members reach through `view`, and `_BasketType` switches the add button
 * between appending rows and rewriting one row.
 */
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using SyvaDex.UFT_Stores;
using static System.String;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFT_Helper;

#nullable disable

namespace SyvaDex
{
    public  sealed partial class SpreadBasketOrderViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Chooses what the add button does: `basket` appends new rows, while `modify` rewrites the
        /// row captured in ModifyItem. SetBasketType applies the matching button text, title and
        /// enable flags.
        /// </summary>
        public enum BasketType
        {
            basket,
            modify
        }

        #region < Fields >
       
        /// <summary>
        /// Backing store for the basket grid. Bulk changes are wrapped in BeginUpdate/EndUpdate,
        /// each guarded by IsLockUpdate so an already held lock is not taken twice.
        /// </summary>
        private ObservableCollectionCore<BasketItemData> _BasketsList;
        /// <summary>
        /// Paths of the basket CSV files found in the folder last loaded by LoadBasketFiles.
        /// Choosing one sets selectedFilePath, which imports it.
        /// </summary>
        private ObservableCollection<string> _bsktFilePaths;
        /// <summary>
        /// Public backing field of selectedFilePath. Writing it directly skips the import that the
        /// property setter performs.
        /// </summary>
        public string _selectedFilePath = String.Empty;
        /// <summary>
        /// Window assigned by AddWindow. It stays null until then, and most methods dereference it
        /// without a check.
        /// </summary>
        private SpreadBasketOrderWindow view;
        /// <summary>
        /// Current add/modify mode. Only SetBasketType writes it, and AddToBasketAction,
        /// AddClientSetItems limits and DeleteBasketItem read it.
        /// </summary>
        private BasketType _BasketType;
        private MarketWatchItem _CurrentScrip;
        private string _txtFilePath;
        private RelayCommand _cmdMinimizeBskt;
        private RelayCommand _cmdCloseBskt;
        private RelayCommand _cmdMaximizeBskt;
        /// <summary>
        /// Public backing field of Exchange. Writing it directly skips the reload of transaction
        /// types, products, durations and dealers done in the setter.
        /// </summary>
        public string _Exchange;
        private string _AccountId = default;
        /// <summary>
        /// Customer-firm code attached to the next row. It starts as "CLI" and AddToBasketAction
        /// recomputes it from the radio state and selectedPcode on each add.
        /// </summary>
        private string _CustFirm = "CLI";
        /// <summary>
        /// Exchanges offered for spread orders, read once in the constructor from the SPX list
        /// type. AddInit selects the first entry.
        /// </summary>
        private List<string> _SpreadExch;
        /// <summary>
        /// Trading symbols of the two legs of the chosen spread, shown to the user. They are
        /// cleared on exchange change and refilled when a spread or expiry is chosen.
        /// </summary>
        private string _expLeg1 = string.Empty;
        private string _expLeg2 = string.Empty;
        /// <summary>
        /// Expiry strings for the current spread symbol and instrument, filled by
        /// SpreadScripChanged and BasketItemSelectProcess.
        /// </summary>
        private ObservableCollection<string> _SpreadExpiry;
        /// <summary>
        /// Public backing field of selectedExpiry. Writing it directly does not refresh the leg
        /// symbols.
        /// </summary>
        public string _selectedExpiry;
        private List<string> _ProdList;
        private string _SelectedProduct;
        private List<string> _OrderDurations;
        /// <summary>
        /// Transaction types for the current exchange, replaced by the Exchange setter.
        /// </summary>
        private List<string> _TransTypes = default;
        public string _SelectedTransType;
        private string _SelectedOrdDur;
        private String _Price = String.Empty;
        /// <summary>
        /// Number of extra identical rows AddDuplicates appends after each added row. Zero means
        /// the row is added once.
        /// </summary>
        private int _dupCount;
        /// <summary>
        /// Quantity as typed. It is stored in QtyToFill unchanged and only passed through
        /// GetActualQty when lots and order quantities are computed.
        /// </summary>
        private long _Qty;
        private long _TextDiscQty;
        private string _TextRemarks = string.Empty;
        /// <summary>
        /// Window title, swapped between two fixed strings by SetBasketType.
        /// </summary>
        private string _WinTittle = "Basket UF-Basket";
        private bool _IsBuy = true;
        private ObservableCollection<BasketItemData> _SelectedBsktItems;
        private BasketItemData _SelectedBsktItem;
        /// <summary>
        /// Grid row that DeleteBasketItem reselects after removing the selected rows.
        /// </summary>
        private BasketItemData _curSelectedBsktItem;
        /// <summary>
        /// Row being edited in modify mode. SetBasketType sets it from SelectedBsktItem and clears
        /// it when returning to basket mode.
        /// </summary>
        private BasketItemData _ModifyItem = default;
        private RelayCommand _cmdAddToBasket;
        private RelayCommand _cmdClearBaskets;
        private RelayCommand _cmdPlaceBasket;
        private RelayCommand _cmdPlaceAmoBasket;
        private RelayCommand _cmdImportBasket;
        private RelayCommand _cmdExportBasket;
        private RelayCommand _cmdCheckAll;
        private RelayCommand _DeleteBasketItemsCommand;
        private RelayCommand _cmdUnCheckAll;
        private RCommand<object> _cmdPlaceAlgoBasket;
        /// <summary>
        /// Enables the normal place button. PlaceBasketAction turns it off when placing starts and
        /// only SetBasketType(basket) turns it back on.
        /// </summary>
        private bool _EnablePlaceBtn = true;
        private bool _EnablePlaceAlgoBtn = true;
        private bool _bIsAddBskt = true;
        private string _DefBtnText = "Add to Basket";
        /// <summary>
        /// Radio state read by AddToBasketAction. IsCli takes the account from client search, IsPro
        /// takes it from Exch_Pcode, and neither gives an empty account with CustFirm "FI".
        /// </summary>
        private bool _IsCli= true;
        private bool _IsPro = false;

        /// <summary>
        /// Pcode choices for the current exchange and client, rebuilt by FillCliPcodeList.
        /// </summary>
        private ObservableCollection<string> _srcCustFirm;

        private string _selectedPcode = string.Empty;
        /// <summary>
        /// When true, adding fans the row out to every client of selectedCliSet instead of the
        /// single selected account.
        /// </summary>
        private bool _IsCliSet = false;
        private string _selectedCliSet;
        /// <summary>
        /// Dealers for the current exchange. The first one becomes Exch_Pcode when the exchange
        /// changes.
        /// </summary>
        private ObservableCollection<string> _ExchPcodeList;
        private string _Exch_Pcode = string.Empty;
        private DateTime _dateTime = DateTime.Now;
        private string _ReqMsg = default;
        /// <summary>
        /// Set from the "-AMO" role check in AddWindow.
        /// </summary>
        private bool _IsAmoEnbled = false;
        /// <summary>
        /// Status-bar totals kept as display strings. StatusBarDefault and StatusBarCalculate write
        /// them.
        /// </summary>
        private string _StatusBarBuyQty;
        private string _StatusBarSellQty;
        private string _StatusBarBuyVal;
        private string _StatusBarSellVal;

        #endregion

        #region <ctor>
        /// <summary>
        /// Builds the empty collections and the basket commands. Window commands, the remembered
        /// basket folder and the AMO flag wait for AddWindow because they need the view.
        /// </summary>
        public SpreadBasketOrderViewModel()
        {
            BasketsList = new ObservableCollectionCore<BasketItemData>();
            bsktFilePaths = new ObservableCollection<string>();
         
            srcCustFirm = new ObservableCollection<string>();

            // The spread exchange list is read once here. Later exchange changes only pick from
            // it.
            SpreadExch = NorenStores.userData.GetExchangeList(UFTConstants.ListType.SPX);
            
            SpreadExpiry = new  ObservableCollection<string>();

            ProdList = new List<string>();
            OrderDurations = new List<string>();
            // Seeds the four status-bar strings with zeros so bindings show values before any row
            // exists.
            StatusBarDefault();
            cmdAddToBasket = new RelayCommand(Exec_cmdAddToBasket);
            cmdClearBaskets = new RelayCommand(cmdClearBasketsAction);   
            cmdPlaceBasket = new RelayCommand(cmdPlaceBasketAction);
            cmdPlaceAmoBasket = new RelayCommand(cmdPlaceAmoBasketAction);
            cmdImportBasket = new RelayCommand(cmdImportBasketAction);
            cmdExportBasket = new RelayCommand(cmdExportBasketAction);
            cmdCheckAll = new RelayCommand(cmdCheckAllAction);
            cmdUnCheckAll = new RelayCommand(cmdUnCheckAllAction);
            cmdDeleteBasket = new RelayCommand(cmdDeleteBasketAction);
            ExchPcodeList = new ObservableCollection<string>();
            SelectedBsktItems = new ObservableCollection<BasketItemData>();
            // The algo command is created with its own name, unlike the RelayCommand instances
            // above.
            cmdPlaceAlgoBasket = new RCommand<object>(nameof(cmdPlaceAlgoBasket), Exec_PlaceAlgoBasket);
        }
        #endregion

        #region < Public Properties >
        public ObservableCollectionCore<BasketItemData> BasketsList
        {
            get => _BasketsList;
            set => SetProperty(ref _BasketsList, value, RaisePropertyChanged);
        }

        public ObservableCollection<string> bsktFilePaths
        {
            get => _bsktFilePaths;
            set => SetProperty(ref _bsktFilePaths, value, RaisePropertyChanged);
        }
      

        /// <summary>
        /// Picking a file imports it. The import only runs when the value actually changes and is
        /// not blank, which is why AddInit and LoadBasketFiles can reset it to empty without
        /// importing.
        /// </summary>
        public string selectedFilePath
        {
            get => _selectedFilePath;
            set
            {
                if (SetProperty(ref _selectedFilePath, value, RaisePropertyChanged))
                {
                    if (IsNullOrWhiteSpace(_selectedFilePath))
                        return;

                    // The prompt only appears when rows exist, and a return of 1 (Yes) clears them
                    // first. On No, the file's rows are appended after the existing ones.
                    if (BasketsList.Count > 0)
                        if (UFT_Helper.ShowMessageBox(view, "Alert", "Do you want to clear existing baskets and import orders from selected file.", MsgBoxButtons.YesNo, IconType.QM, true, string.Empty) == 1)
                            ClearBasketslist();

                    // Notifications are batched for the whole file. The later EndUpdate runs
                    // whenever the list is locked, so it also releases a lock taken before this
                    // setter ran.
                    if (BasketsList.IsLockUpdate == false)
                        BasketsList.BeginUpdate();

                    ImportBasketList(_selectedFilePath);

                    if (BasketsList.IsLockUpdate == true)
                        BasketsList.EndUpdate();

                    // Totals are recalculated after the lock is released so they include the
                    // imported rows.
                    StatusBarCalculate();
                }
            }
        }

        /// <summary>
        /// Must be called once the window exists, before the window is used. It stores the view,
        /// creates the window-state commands, reloads the remembered basket folder and sets the AMO
        /// flag from the user's role.
        /// </summary>
        public void AddWindow(SpreadBasketOrderWindow win)
        {
            view = win;
            cmdMaximizeBskt = new RelayCommand(MaximizeWindow);
            cmdMinimizeBskt = new RelayCommand(MinimizeWindow);
            cmdCloseBskt = new RelayCommand(CloseWindow);


            UFT_Helper.ChangeLangauge();
            // LoadBasketFiles stores a directory under this key, so the value is reloaded as a
            // directory (`true`) rather than as a file.
            var lastBsktFile = NorenStores.settingsStore.GetValue(UFTConstants.LastBsktFile, string.Empty);
            if (!IsNullOrEmpty(lastBsktFile))
            {
                LoadBasketFiles(lastBsktFile, true);
            }

            IsAmoEnbled = UFT_Helper.IsRoleEnabled("-AMO");
        }

        public MarketWatchItem CurrentScrip
        {
            get => _CurrentScrip;
            set => SetProperty(ref _CurrentScrip, value, RaisePropertyChanged);
        }

        public string txtFilePath
        {
            get => _txtFilePath;
            set => SetProperty(ref _txtFilePath, value, RaisePropertyChanged);
        }

        public RelayCommand cmdMinimizeBskt
        {
            get => _cmdMinimizeBskt;
            set => SetProperty(ref _cmdMinimizeBskt, value, RaisePropertyChanged);
        }

        public RelayCommand cmdCloseBskt
        {
            get => _cmdCloseBskt;
            set => SetProperty(ref _cmdCloseBskt, value, RaisePropertyChanged);
        }

        public RelayCommand cmdMaximizeBskt
        {
            get => _cmdMaximizeBskt;
            set => SetProperty(ref _cmdMaximizeBskt, value, RaisePropertyChanged);
        }



        /// <summary>
        /// Recomputed on every read from the shared store, not cached.
        /// </summary>
        public System.Windows.Media.ImageSource appIcon => NorenStores.GetAppIcon();

        
    /// <summary>
    /// A change of exchange resets everything that depends on it: transaction types, products,
    /// durations, client filtering, pcode and dealer lists, the scrip search filter and the spread
    /// expiry data. Equal values (ordinal compare) and null are ignored, so setting the same
    /// exchange again does not reset the form.
    /// </summary>
    public string Exchange
    {
        get => _Exchange;

        set
        {
            if (string.Equals(_Exchange, value, StringComparison.Ordinal))
                return;

            if (value is null)
                return;

            try
            {
                // The field is assigned before the dependent lists are reloaded, because the
                // SelectedTransType setter and FillCliPcodeList read Exchange while they run.
                _Exchange = value;
                RaisePropertyChanged();

                TransTypes = NorenStores.userData.GetTransTypes(_Exchange);

                ProdList = NorenStores.userData.GetProductTypes(_Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                
                OrderDurations = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, _Exchange, string.Empty);
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }
                if (OrderDurations.Count > 0)
                {
                    SelectedOrdDur = OrderDurations[0];
                }
                // An existing transaction type is kept if the new exchange also offers it. For
                // example, "BUY" survives a switch between exchanges that both list it; otherwise
                // the first entry is taken.
                if (TransTypes.Count > 0)
                {
                    if (IsNullOrEmpty(SelectedTransType) ||
                         !TransTypes.Contains(SelectedTransType))
                        SelectedTransType = TransTypes[0];
                }

                view?.ClientSearch.SetExchange(_Exchange);

                // Null account and null pcode mean: read the account from client search and choose
                // the pcode from the saved default setting.
                FillCliPcodeList(_Exchange, null, null);


                ExchPcodeList = NorenStores.entityStore.GetDealers(_Exchange);
                if (ExchPcodeList.Count > 0)
                    Exch_Pcode = ExchPcodeList[0];


                // The previous spread belongs to the old exchange, so the scrip search, the expiry
                // list and both leg symbols are cleared before the filter is switched.
                view.ScripSearch.ResetWatchScrip();

                SpreadExpiry.Clear();
                expLeg1 = expLeg2 = string.Empty;

                view.ScripSearch.SetExchangeFilter(_Exchange);

                // The disclosed-quantity field rules depend on both exchange and duration.
                // SelectedOrdDur triggers the same call when only the duration changes.
                DataValidator.UpdateDisclosedQtyField(view?.MinPriceValidator, _Exchange, SelectedOrdDur, null);
            }
            catch (Exception ex) { }
        }

        }

        public string AccountId
        {
            get => _AccountId;
            set => SetProperty(ref _AccountId, value, RaisePropertyChanged);
        }

        public string CustFirm
        {
            get => _CustFirm;
            set => SetProperty(ref _CustFirm, value, RaisePropertyChanged);
        }

        public List<string> SpreadExch
        {
            get => _SpreadExch;
            set => SetProperty(ref _SpreadExch, value, RaisePropertyChanged);
        }
        public string expLeg1
        {
            get => _expLeg1;
            set => SetProperty(ref _expLeg1, value, RaisePropertyChanged);
        }
        public string expLeg2
        {
            get => _expLeg2;
            set => SetProperty(ref _expLeg2, value, RaisePropertyChanged);
        }

        public ObservableCollection<string> SpreadExpiry
        {
            get => _SpreadExpiry;
            set => SetProperty(ref _SpreadExpiry, value, RaisePropertyChanged);
        }

        /// <summary>
        /// When a new non-null expiry is chosen, the matching spread contract is resolved and its
        /// two leg symbols are shown. If no contract matches, the previous leg text stays.
        /// </summary>
        public string selectedExpiry
        {
            get => _selectedExpiry;
            set
            {
                if (!SetProperty(ref _selectedExpiry, value, RaisePropertyChanged))
                    return;
                if (_selectedExpiry is null)
                    return;

                
                {
                    // The result of GetSelectedExpiry depends on the scrip search selection, the
                    // Exchange property and the expiry just stored.
                    var ExpiryItem = GetSelectedExpiry();

                    if(ExpiryItem!=null)
                    {
                        expLeg1 = ScripsStore.GetTradingsymbol (ExpiryItem.Exchange, ExpiryItem.ScripInfo.SpreadTradingSymbolLeg1);
                        expLeg2 = ScripsStore.GetTradingsymbol(ExpiryItem.Exchange, ExpiryItem.ScripInfo.SpreadTradingSymbolLeg2);
                    }                        
                }

            }

        }

        public List<string> ProdList
        {
            get => _ProdList;
            set => SetProperty(ref _ProdList, value, RaisePropertyChanged);
        }

        public string SelectedProduct
        {
            get => _SelectedProduct;
            set => SetProperty(ref _SelectedProduct, value, RaisePropertyChanged);
        }

        public List<string> OrderDurations
        {
            get => _OrderDurations;
            set => SetProperty(ref _OrderDurations, value, RaisePropertyChanged);
        }

        public List<string> TransTypes
        {
            get => _TransTypes;
            set => SetProperty(ref _TransTypes, value, RaisePropertyChanged);
        }

        /// <summary>
        /// On a new transaction type, client search is refiltered and the pcode list is rebuilt,
        /// except in modify mode. EditBasketItem sets DefBtnText through SetBasketType before
        /// assigning the row's transaction type, so this refresh does not replace the account it
        /// loads.
        /// </summary>
        public string SelectedTransType
        {
            get => _SelectedTransType;
            set
            {
                if (!SetProperty(ref _SelectedTransType, value, RaisePropertyChanged))
                    return;

                if (_SelectedTransType is not null &&
                    Exchange is not null &&
                    DefBtnText != "Modify Order")
                {
                    view?.ClientSearch?.ApplyFilter(Exchange, _SelectedTransType);
                    ModifyPcode();
                }
            }
        }

        /// <summary>
        /// After a duration change, the disclosed-quantity field is re-evaluated for the current
        /// exchange.
        /// </summary>
        public string SelectedOrdDur
        {
            get => _SelectedOrdDur;

            set
            {
                if (!SetProperty(ref _SelectedOrdDur, value, RaisePropertyChanged))
                    return;

                DataValidator.UpdateDisclosedQtyField(view?.MinPriceValidator, Exchange, _SelectedOrdDur, null);
            }
        }
        /// <summary>
        /// Kept as text and parsed with GetDoubleValue when a row is added. "0" or blank skips the
        /// price validation in AddToBasketAction.
        /// </summary>
        public string Price
        {
            get => _Price;

            set
            {
                if (!SetProperty(ref _Price, value, RaisePropertyChanged)) 
                    return;
            }

        }


        /// <summary>
        /// Copies per add. AddInit and ClearBasketsAction reset it to 0.
        /// </summary>
        public int dupCount
        {
            get => _dupCount;
            set
            {
                if (_dupCount == value)
                    return;

                _dupCount = value;
                RaisePropertyChanged();
            }
        }

        public long Qty
        {
            get => _Qty;
            set
            {
                if (_Qty == value)
                    return;

                _Qty = value;
                RaisePropertyChanged();
            }

        }

        /// <summary>
        /// Disclosed quantity as typed. It is validated against Qty by ValidateDisclosedQty before
        /// a row is added.
        /// </summary>
        public long TextDiscQty
        {
            get => _TextDiscQty;
            set
            {
                if (_TextDiscQty == value)
                    return;

                _TextDiscQty = value;
                RaisePropertyChanged();
            }
        }

        public string TextRemarks
        {
            get => _TextRemarks;
            set => SetProperty(ref _TextRemarks, value, RaisePropertyChanged);
        }

        public string WinTittle
        {
            get => _WinTittle;
            set => SetProperty(ref _WinTittle, value, RaisePropertyChanged);
        }

        public bool IsBuy
        {
            get => _IsBuy;
            set
            {
                if (_IsBuy == value)
                    return;

                _IsBuy = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Multi-row grid selection, consumed by DeleteBasketItem.
        /// </summary>
        public ObservableCollection<BasketItemData> SelectedBsktItems
        {
            get => _SelectedBsktItems;
            set => SetProperty(ref _SelectedBsktItems, value, RaisePropertyChanged);
        }

        /// <summary>
        /// Single grid selection. EditBasketItem loads it into the form and SetBasketType(modify)
        /// captures it as ModifyItem.
        /// </summary>
        public BasketItemData SelectedBsktItem
        {
            get => _SelectedBsktItem;
            set => SetProperty(ref _SelectedBsktItem, value, RaisePropertyChanged);
        }

        public BasketItemData curSelectedBsktItem
        {
            get => _curSelectedBsktItem;
            set => SetProperty(ref _curSelectedBsktItem, value, RaisePropertyChanged);
        }

        public BasketItemData ModifyItem
        {
            get => _ModifyItem;
            set => SetProperty(ref _ModifyItem, value, RaisePropertyChanged);
        }

        public RelayCommand cmdAddToBasket
        {
            get => _cmdAddToBasket;
            set => SetProperty(ref _cmdAddToBasket, value, RaisePropertyChanged);
        }


        public RelayCommand cmdClearBaskets
        {
            get => _cmdClearBaskets;
            set => SetProperty(ref _cmdClearBaskets, value, RaisePropertyChanged);
        }

        public RelayCommand cmdPlaceBasket
        {
            get => _cmdPlaceBasket;
            set => SetProperty(ref _cmdPlaceBasket, value, RaisePropertyChanged);
        }

        public RelayCommand cmdPlaceAmoBasket
        {
            get => _cmdPlaceAmoBasket;
            set => SetProperty(ref _cmdPlaceAmoBasket, value, RaisePropertyChanged);
        }

        public RelayCommand cmdImportBasket
        {
            get => _cmdImportBasket;
            set => SetProperty(ref _cmdImportBasket, value, RaisePropertyChanged);
        }

        public RelayCommand cmdExportBasket
        {
            get => _cmdExportBasket;
            set => SetProperty(ref _cmdExportBasket, value, RaisePropertyChanged);
        }

        public RelayCommand cmdCheckAll
        {
            get => _cmdCheckAll;
            set => SetProperty(ref _cmdCheckAll, value, RaisePropertyChanged);
        }

        /// <summary>
        /// Exposed under a different name from its backing field `_DeleteBasketItemsCommand`.
        /// </summary>
        public RelayCommand cmdDeleteBasket
        {
            get => _DeleteBasketItemsCommand;
            set => SetProperty(ref _DeleteBasketItemsCommand, value, RaisePropertyChanged);
        }

        public RelayCommand cmdUnCheckAll
        {
            get => _cmdUnCheckAll;
            set => SetProperty(ref _cmdUnCheckAll, value, RaisePropertyChanged);
        }

        public RCommand<object> cmdPlaceAlgoBasket
        {
            get => _cmdPlaceAlgoBasket;
            set => SetProperty(ref _cmdPlaceAlgoBasket, value, RaisePropertyChanged);
        }

        public bool EnablePlaceBtn
        {
            get => _EnablePlaceBtn;
            set
            {
                if (_EnablePlaceBtn == value)
                    return;

                _EnablePlaceBtn = value;
                RaisePropertyChanged();
            }

        }

        /// <summary>
        /// Exec_PlaceAlgoBasket returns at once while this is false and sets it false itself, so
        /// further clicks do nothing until SetBasketType(basket) runs.
        /// </summary>
        public bool EnablePlaceAlgoBtn
        {
            get => _EnablePlaceAlgoBtn;
            set
            {
                if (_EnablePlaceAlgoBtn == value)
                    return;

                _EnablePlaceAlgoBtn = value;
                RaisePropertyChanged();
            }
        }

        public bool bIsAddBskt
        {
            get => _bIsAddBskt;
            set
            {
                if (_bIsAddBskt == value)
                    return;

                _bIsAddBskt = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Also serves as a mode flag: the SelectedTransType setter compares it with "Modify
        /// Order".
        /// </summary>
        public string DefBtnText
        {
            get => _DefBtnText;

            set => SetProperty(ref _DefBtnText, value, RaisePropertyChanged);
        }

        public bool IsCli
        {
            get => _IsCli;
            set
            {
                if (_IsCli == value)
                    return;

                _IsCli = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPro
        {
            get => _IsPro;
            set
            {
                if (_IsPro == value)
                    return;

                _IsPro = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<string> srcCustFirm
        {
            get => _srcCustFirm;
            set => SetProperty(ref _srcCustFirm, value, RaisePropertyChanged);
        }

        /// <summary>
        /// Holds "PRO", "DMA" or an entry of srcCustFirm. AddToBasketAction maps "PRO" and "DMA" to
        /// the same CustFirm value and anything else to "CLI".
        /// </summary>
        public string selectedPcode
        {
            get => _selectedPcode;
            set => SetProperty(ref _selectedPcode, value, RaisePropertyChanged);
        }

        public bool IsCliSet
        {
            get => _IsCliSet;
            set
            {
                if (_IsCliSet == value)
                    return;

                _IsCliSet = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Name of the client group used when IsCliSet is on. It must exist in ClientGroups and be
        /// non-empty before adding.
        /// </summary>
        public string selectedCliSet
        {
            get => _selectedCliSet;
            set => SetProperty(ref _selectedCliSet, value, RaisePropertyChanged);
        }

        /// <summary>
        /// Fetched from the user data on every read.
        /// </summary>
        public ObservableCollection<string> cliGrpNames => NorenStores.userData.get_ClientGroupNames();

        public ObservableCollection<string> ExchPcodeList
        {
            get => _ExchPcodeList;
            set => SetProperty(ref _ExchPcodeList, value, RaisePropertyChanged);
        }
        /// <summary>
        /// Account id used for rows added with IsPro. EditBasketItem fills it from an "FI" row's
        /// AccountId.
        /// </summary>
        public string Exch_Pcode
        {
            get => _Exch_Pcode;
            set => SetProperty(ref _Exch_Pcode, value, RaisePropertyChanged);
        }

        public DateTime dateTime
        {
            get => _dateTime;
            set
            {
                if (!SetProperty(ref _dateTime, value, RaisePropertyChanged))
                    return;
            }
        }

        public string ReqMsg
        {
            get => _ReqMsg;
            set => SetProperty(ref _ReqMsg, value, RaisePropertyChanged);
        }

        /// <summary>
        /// Set once in AddWindow from the "-AMO" role.
        /// </summary>
        public bool IsAmoEnbled
        {
            get => _IsAmoEnbled;
            set
            {
                if (_IsAmoEnbled == value)
                    return;

                _IsAmoEnbled = value;
                RaisePropertyChanged();
            }
        }

        public string StatusBarBuyQty
        {
            get => _StatusBarBuyQty;
            set => SetProperty(ref _StatusBarBuyQty, value, RaisePropertyChanged);
        }

        public string StatusBarSellQty
        {
            get => _StatusBarSellQty;
            set => SetProperty(ref _StatusBarSellQty, value, RaisePropertyChanged);
        }

        public string StatusBarBuyVal
        {
            get => _StatusBarBuyVal;
            set => SetProperty(ref _StatusBarBuyVal, value, RaisePropertyChanged);
        }

        public string StatusBarSellVal
        {
            get => _StatusBarSellVal;
            set => SetProperty(ref _StatusBarSellVal, value, RaisePropertyChanged);
        }

        #endregion
        /// <summary>
        /// Rebuilds the pcode choices and picks one. A null accountId uses the client currently
        /// selected in client search. A null selPcode applies the saved default: 2 gives "PRO" and
        /// 3 gives "DMA" if those segments are enabled. Any other case gives the first list entry;
        /// for example, setting 2 without "PRO" enabled falls back to srcCustFirm[0]. Returns
        /// silently before AddWindow.
        /// </summary>
        private void FillCliPcodeList(string exchange, string accountId, string selPcode)
        {
            if (view is null)
                return;

            if (accountId is null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange, view.ClientSearch.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange, accountId);
            }

            if (selPcode is null)
            {
                int clipedef = NorenStores.settingsStore.GetValue(UFTConstants.CliPcodeDefault, 0);

                if (clipedef == 2 &&
                    NorenStores.userData.EnabledSegSet.Contains("PRO"))
                    selectedPcode = "PRO";
                else if (clipedef == 3 &&
                    NorenStores.userData.EnabledSegSet.Contains("DMA"))
                    selectedPcode = "DMA";
                else
                    selectedPcode = srcCustFirm[0];
            }
            else
            {
                // Every branch here ends with selectedPcode equal to selPcode.
                if (selPcode == "PRO")
                    selectedPcode = "PRO";
                else if (selPcode == "DMA")
                    selectedPcode = "DMA";
                else
                    selectedPcode = selPcode;
            }
        }

        /// <summary>
        /// Resets the form to add mode for a fresh row, optionally emptying the basket first. It
        /// runs after a modify completes and from ClearBasketsAction. Exchange is set first because
        /// its setter reloads the lists the later steps pick from, and the client search reset
        /// comes before the filter and pcode refill that read it.
        /// </summary>
        public void AddInit(bool clearBsktFile)
        {
            if (clearBsktFile)
                ClearBasketslist();

            // If Exchange already equals the first spread exchange, the setter returns early and
            // nothing is reloaded. That is why the duration, expiry list and scrip search are
            // reset explicitly below.
            if (SpreadExch.Count > 0)
                Exchange = SpreadExch[0];
            SetBasketType(BasketType.basket);
            dupCount = 0;
            Qty = 1;
            TextDiscQty = 1;
            Price = "0";
            // Default remarks are a timestamp in the pattern ddMMMyy-HHmmss, taken at reset time.
            TextRemarks = GetDateTimeString();
            expLeg1 = string.Empty;
            expLeg2 = string.Empty;
            // Assigning blank does not import anything, because the setter ignores whitespace.
            selectedFilePath = string.Empty;            
            view.BsktFilePathsCombo.SelectedIndex = -1;
            if (OrderDurations.Count > 0)
                SelectedOrdDur = OrderDurations[0];            
            SpreadExpiry.Clear();
            view.ScripSearch.ResetWatchScrip();
            view.ClientSearch.ResetToDefault();
            view.ClientSearch.ApplyFilter(Exchange, SelectedTransType);
            FillCliPcodeList(Exchange, null, null);
            // Radio defaults are applied after FillCliPcodeList so the mode starts from a rebuilt
            // pcode list.
            ApplyDefaultOrderMode(view.CliRadio, view.ProRadio, view.CliSetRadio);
            // Rebinds the price validators to the scrip last shown. This is a no-op when
            // CurrentScrip is null.
            control(CurrentScrip);
            view.ScripSearch.Focus();
        }
        /// <summary>
        /// Empties the basket. Each row's market-watch subscription, keyed by the view's hash code
        /// as in BasketsList_Add and AddToBasketAction, is dropped before the rows are cleared, and
        /// the import file text is cleared as well.
        /// </summary>
        private void ClearBasketslist()
        {
            foreach (var item in BasketsList)
            {
                MarketWatchStore.UpdateSubscription(item.mwScripInfo, view.GetHashCode(), false, false);
            }

            BasketsList.Clear();

            txtFilePath = string.Empty;
            StatusBarCalculate();
        }

        /// <summary>
        /// Applies a mode. Besides storing it, the method sets the add flag, button text, title and
        /// both place-button flags. Basket mode also clears ModifyItem.
        /// </summary>
        public void SetBasketType(BasketType basketType1)
        {
            _BasketType = basketType1;
            switch (basketType1)
            {
                case BasketType.basket:
                    bIsAddBskt = true;
                    ModifyItem = null;
                    EnablePlaceBtn = true;
                    EnablePlaceAlgoBtn = true;
                    DefBtnText = "Add to Basket";
                    WinTittle = "Basket UF-Basket";
                    break;

                // Editing rewrites a single row, so client-set fan-out is turned off. ModifyItem
                // captures SelectedBsktItem at this moment, and placing is blocked until the form
                // returns to basket mode.
                case BasketType.modify:
                    IsCliSet = false;
                    bIsAddBskt = false;
                    ModifyItem = SelectedBsktItem;
                    EnablePlaceBtn = false;
                    EnablePlaceAlgoBtn = false;
                    DefBtnText = "Modify Order";
                    WinTittle = "Basket UF-Modify";
                    break;
            }
        }



        /// <summary>
        /// Loads a spread scrip into the form. The scrip is the one passed in or, with null, the
        /// currently selected market-watch item. Non-spread scrips ("XX" check) are ignored. The
        /// exchange, expiry list and validators follow the scrip, and the price defaults to the
        /// best ask for a buy or the best bid for a sell. The basket mode is not changed.
        /// </summary>
        internal void ModifyBasketItem(object item)
        {
            MarketWatchItem selectedScrip = null;
            if (item is null)
                selectedScrip = UFT_Helper.GetSelMwItem(false);
            else
                selectedScrip = item as MarketWatchItem;
            

            if (selectedScrip is null)
                return;

            if (selectedScrip.ScripInfo.OptionType != "XX")
                return;
            
            // The exchange is set before BasketItemSelectProcess, because the exchange setter
            // clears the expiry list and scrip search that the next call fills.
            Exchange = selectedScrip.Exchange;

            BasketItemSelectProcess(selectedScrip);
            control(selectedScrip);

            bool isBuyTrans = IsBuyTransaction(SelectedTransType, true);
            Price = isBuyTrans ? selectedScrip.AskPrice1.ToString() : selectedScrip.BidPrice1.ToString();

            // The default quantity is applied last, after control has bound the validators to this
            // scrip.
            DataValidator.SetDefaultQty(isBuyTrans, view.maxPriceValidator, view.cPriceValidator, selectedScrip, view, true, false);
        }

        /// <summary>
        /// Adds the form as a basket row, or rewrites ModifyItem in modify mode. Checks run in
        /// order, and the first failure shows a message (or relies on the validator's own) and
        /// returns. The checks are: row limit, exchange, scrip search, resolved expiry contract,
        /// tradability, account source, account restriction, product, duration, quantity, price and
        /// disclosed quantity. Any exception is logged and the add stops.
        /// </summary>
        public void AddToBasketAction()
        {
            BasketItemData basketItem;
            MarketWatchItem selectedScrip = null;
            basketItem = null;

            try
            {
                // A MaxRecordsInAnyGrid of 0 or less means no limit. With a limit of 50 and 50
                // rows, a new add is refused; modify mode is exempt because it adds no row.
                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid && _BasketType != BasketType.modify)
                {
                    UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                    return;
                }

                if (IsNullOrEmpty(Exchange))
                {
                    UFT_Helper.ShowMessageBox(view, "Error", "Please select an Exchange.", IconType.ER);
                    return;
                }

                if (!view.ScripSearch.Validate(view, "Spread"))
                    return;

                // The row uses the contract for the chosen expiry, resolved through
                // GetSelectedExpiry, not the scrip shown in search, which may carry another
                // expiry.
                selectedScrip = GetSelectedExpiry();
                if (selectedScrip is null)
                {
                    UFT_Helper.ShowMessageBox(view, "Error", "Please select a valid spread expiry.", IconType.ER);
                    return;
                }

                if (!DataValidator.IsTradableInstrument(selectedScrip.ScripInfo, view))
                    return;

                // Client-set mode needs a chosen set name that exists in ClientGroups and has at
                // least one client. The account and CustFirm are then taken per client in
                // AddClientSetItems.
                if (IsCliSet)
                {
                    if (IsNullOrWhiteSpace(selectedCliSet))
                    {
                        UFT_Helper.ShowMessageBox(view, "Alert", "Please select a client set.", IconType.ER);
                        return;
                    }

                    if (!NorenStores.userData.ClientGroups.ContainsKey(selectedCliSet))
                    {
                        UFT_Helper.ShowMessageBox(view, "Alert", "Selected client set not found.", IconType.ER);
                        return;
                    }

                    if (NorenStores.userData.ClientGroups[selectedCliSet].Count == 0)
                    {
                        UFT_Helper.ShowMessageBox(view, "Alert", "No clients in client set " + selectedCliSet + ".", IconType.ER);
                        return;
                    }
                }
                else
                {
                    if (IsCli)
                    {
                        if (!view.ClientSearch.ValidateSelection(view))
                            return;

                        // The account id comes from client search only after its selection
                        // validates.
                        AccountId = view.ClientSearch.__getSelectedViewId();
                    }
                    else if (IsPro)
                    {
                        if (IsNullOrEmpty(Exch_Pcode))
                        {
                            UFT_Helper.ShowMessageBox(view, "Alert", "Please select a Pcode.", IconType.ER);
                            return;
                        }

                        AccountId = Exch_Pcode;
                    }
                    else
                    {
                        AccountId = string.Empty;
                    }

                    // CustFirm follows the radios. With IsCli it is "CLI", or "PRO"/"DMA" when
                    // that pcode is selected. Otherwise it is "FI", which covers both IsPro and
                    // the case where neither radio is set.
                    if (IsCli)
                    {
                        CustFirm = "CLI";
                        if (!IsNullOrEmpty(selectedPcode))
                        {
                            if (selectedPcode == "PRO")
                                CustFirm = "PRO";
                            else if (selectedPcode == "DMA")
                                CustFirm = "DMA";
                        }
                    }
                    else
                    {
                        CustFirm = "FI";
                    }
                }

                // The restriction check always uses the client search selection, even when the
                // account came from Exch_Pcode or a client set.
                if (!DataValidator.CheckAccountRestriction(view.ClientSearch.__getSelectedViewId(), out string accountError, true))
                    return;

                if (IsNullOrEmpty(SelectedProduct))
                {
                    view.ProductCombo.Focus();
                    UFT_Helper.ShowMessageBox(view, "Error", "Please select a Product.", IconType.ER);
                    return;
                }

                if (IsNullOrEmpty(SelectedOrdDur))
                {
                    view.DurationCombo.Focus();
                    UFT_Helper.ShowMessageBox(view, "Error", "Please select an Order Duration.", IconType.ER);
                    return;
                }

                if (!DataValidator.ValidateQty(Qty.ToString(), selectedScrip.ScripInfo, view.cPriceValidator, view, "Quantity"))
                    return;

                // Price checks run only for a non-blank, non-zero price. The second check
                // validates the max-price field's text against CurrentScrip rather than the
                // resolved contract.
                if (!IsNullOrWhiteSpace(Price) && GetDoubleValue(Price) != 0)
                {
                    if (!DataValidator.ValidatePrice(Price, selectedScrip.ScripInfo, view.maxPriceValidator, view, "Price"))
                        return;

                    if (!DataValidator.ValidatePrice(view.maxPriceValidator.Text, CurrentScrip, view.maxPriceValidator, view, "Price"))
                        return;
                }

                // Disclosed quantity is checked against CurrentScrip, the scrip set by control,
                // not the expiry contract in selectedScrip.
                if (!DataValidator.ValidateDisclosedQty(CurrentScrip.ScripInfo, TextDiscQty.ToString(), Qty.ToString(), view.MinPriceValidator, view))
                    return;

                if (_BasketType == BasketType.modify)
                {
                    basketItem = ModifyItem;
                    if (ModifyItem is null)
                    {
                        UFT_Helper.ShowMessageBox(view, "Modify", "No basket item selected for modification.", IconType.ER);
                        return;
                    }

                    // An edited row loses its import error. PlaceBasketAction and
                    // StatusBarCalculate skip rows whose ImportError is non-empty, so an edit
                    // makes an imported row eligible again.
                    ModifyItem.ImportError = string.Empty;
                }
                else
                {
                    basketItem = new BasketItemData();
                }

                // Product, transaction type and duration are read from the combos' selected items,
                // not from the bound properties.
                basketItem.Product = view.ProductCombo.SelectedItem.ToString();
                basketItem.CustFirm = CustFirm;
                basketItem.AccountId = AccountId;
                basketItem.TransType = view.TransType.SelectedItem.ToString();
                // Spread rows always carry price type "XX". BasketsList_Add requires the same
                // value on import.
                basketItem.PriceType = "XX";
                basketItem.QtyToFill = Qty;
                // QtyLots converts the typed quantity to actual units first, then to lots for this
                // contract.
                basketItem.QtyLots = GetQtyinLots(GetActualQty(Qty, selectedScrip.ScripInfo), selectedScrip.ScripInfo);
                basketItem.PriceToFill = GetDoubleValue(Price);
                basketItem.TriggerPrice = 0;
                basketItem.DiscQty = TextDiscQty;
                basketItem.OrdDuration = view.DurationCombo.SelectedItem.ToString();
                basketItem.Remarks = TextRemarks;
                basketItem.MktProtPerc = 0;
                basketItem.Group = UFT_Helper.GetBasketGroupName(selectedScrip.Exchange, basketItem.Product);
                basketItem.mwScripInfo = selectedScrip;
                // The subscription is keyed by the view's hash code, which matches the unsubscribe
                // in ClearBasketslist.
                MarketWatchStore.UpdateSubscription(selectedScrip, view.GetHashCode(), false, false, false);

                // In modify mode the row already in BasketsList was mutated in place, so nothing
                // is added. AddInit(false) returns the form to add mode and keeps the rows.
                if (_BasketType == BasketType.modify)
                {
                    AddInit(false);
                }
                else
                {
                    // Item2 of the slicing answer decides whether the row is split. Item1 is
                    // passed negated as checkSlicing, so when Item1 is false AddClientSetItems
                    // asks again using the first client's scaled quantity.
                    var sliceInfo = OrdSlicer.ConfirmBasketItemSlicing(basketItem);
                    if (sliceInfo.Item2)
                    {
                        foreach (BasketItemData slicedItem in OrdSlicer.SliceBasketItem(basketItem))
                        {
                            if (!IsCliSet)
                            {
                                BasketsList.Add(slicedItem);
                                AddDuplicates(slicedItem);
                            }
                            else
                            {
                                // In client-set mode each slice is itself fanned out to every
                                // client with sliceOrder true, so each client's share of a slice
                                // is sliced again there.
                                AddClientSetItems(slicedItem, sliceInfo.Item2, !sliceInfo.Item1);
                            }
                        }
                    }
                    else if (!IsCliSet)
                    {
                        BasketsList.Add(basketItem);
                        AddDuplicates(basketItem);
                    }
                    else
                    {
                        AddClientSetItems(basketItem, sliceInfo.Item2, !sliceInfo.Item1);
                    }
                }

                // Totals are refreshed only on the success path. Early returns leave them as they
                // were.
                StatusBarCalculate();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Fans one row out to every client of selectedCliSet. Each group entry has the form
        /// account|multiplier, and the quantity is scaled by the multiplier: a row of 2 with an
        /// entry ending in "|3" becomes 6. Each client row is forced to "CLI". The row limit is
        /// checked before the loop and before every client, so reaching it stops the remaining
        /// clients. Exceptions end the fan-out with a log message.
        /// </summary>
        private void AddClientSetItems(BasketItemData item, bool sliceOrder, bool checkSlicing)
        {
            BasketItemData clientItem;
            bool firstItem = true;

            try
            {
                if (item is null)
                    return;

                if (!IsCliSet)
                    return;

                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                {
                    UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                    return;
                }

                // Only the selected set's entries are used, in the stored order.
                foreach (string client in NorenStores.userData.ClientGroups[selectedCliSet])
                {
                    clientItem = new BasketItemData();
                    clientItem.Product = item.Product;
                    clientItem.CustFirm = "CLI";
                    // Entries are split on '|'. Index 0 is the account and index 1 the quantity
                    // multiplier.
                    string[] clientInfo = client.Split('|');
                    clientItem.AccountId = clientInfo[0];
                    clientItem.TransType = item.TransType;
                    clientItem.PriceType = item.PriceType;
                    clientItem.QtyToFill = item.QtyToFill * GeneralConvertor.ConvertStringToLong(clientInfo[1]);
                    clientItem.QtyLots = GetQtyinLots(GetActualQty(clientItem.QtyToFill, item.mwScripInfo.ScripInfo), item.mwScripInfo.ScripInfo);
                    clientItem.PriceToFill = item.PriceToFill;
                    clientItem.TriggerPrice = item.TriggerPrice;
                    clientItem.DiscQty = item.DiscQty;
                    clientItem.OrdDuration = item.OrdDuration;
                    clientItem.Remarks = item.Remarks;
                    clientItem.MktProtPerc = item.MktProtPerc;
                    clientItem.Group = item.Group;
                    clientItem.mwScripInfo = item.mwScripInfo;

                    if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                    {
                        UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                        break;
                    }

                    // Only the first client triggers the optional second slicing confirmation. Its
                    // answer applies to all remaining clients of the set.
                    if (firstItem)
                    {
                        firstItem = false;
                        if (checkSlicing)
                        {
                            var sliceInfo = OrdSlicer.ConfirmBasketItemSlicing(clientItem);
                            if (sliceInfo.Item1)
                                sliceOrder = sliceInfo.Item2;
                        }
                    }

                    // Sliced clients add each slice plus its duplicates and skip the unsliced add
                    // below.
                    if (sliceOrder)
                    {
                        foreach (BasketItemData slicedItem in OrdSlicer.SliceBasketItem(clientItem))
                        {
                            BasketsList.Add(slicedItem);
                            AddDuplicates(slicedItem);
                        }
                        continue;
                    }

                    BasketsList.Add(clientItem);
                    AddDuplicates(clientItem);
                }
            }
            catch (Exception)
            {
                ShowLogMessage("Exception occured while adding client set orders.");
            }
        }

        /// <summary>
        /// Appends dupCount copies of a row that was just added. With dupCount 2, one add yields
        /// the original plus 2 copies, that is 3 rows. Copies take every order field from the row,
        /// and QtyLots is recomputed from the same quantity and scrip. The limit is checked once
        /// before and again before each copy, and hitting it stops further copies.
        /// </summary>
        private void AddDuplicates(BasketItemData item)
        {
            if (dupCount == 0)
                return;

            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                return;
            }

            // Copies are added under one notification lock. The closing EndUpdate runs whenever
            // the list is locked at that point.
            if (BasketsList.IsLockUpdate == false)
                BasketsList.BeginUpdate();

            for (int i = 0; i < dupCount; i++)
            {
                BasketItemData dupItem = new BasketItemData();
                dupItem.Product = item.Product;
                dupItem.CustFirm = item.CustFirm;
                dupItem.AccountId = item.AccountId;
                dupItem.TransType = item.TransType;
                dupItem.PriceType = item.PriceType;
                dupItem.QtyToFill = item.QtyToFill;
                dupItem.QtyLots = GetQtyinLots(GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo), item.mwScripInfo.ScripInfo);
                dupItem.PriceToFill = item.PriceToFill;
                dupItem.TriggerPrice = item.TriggerPrice;
                dupItem.DiscQty = item.DiscQty;
                dupItem.OrdDuration = item.OrdDuration;
                dupItem.Remarks = item.Remarks;
                dupItem.MktProtPerc = item.MktProtPerc;
                dupItem.Group = item.Group;
                dupItem.mwScripInfo = item.mwScripInfo;

                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                {
                    UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                    break;
                }

                BasketsList.Add(dupItem);
            }

            if (BasketsList.IsLockUpdate == true)
                BasketsList.EndUpdate();
        }

        /// <summary>
        /// Loads the selected row into the form for editing. SetBasketType runs first so ModifyItem
        /// captures this row and DefBtnText stops the SelectedTransType setter from refiltering
        /// clients. Exchange is set before product, transaction type and duration because its
        /// setter replaces those lists and defaults.
        /// </summary>
        public void EditBasketItem()
        {
            if (SelectedBsktItem is null)
                return;

            SetBasketType(BasketType.modify);
            control(SelectedBsktItem?.mwScripInfo);
            IsCli = true;
            view.ClientSearch.ResetToDefault();
            Exchange = SelectedBsktItem.Exchange;
            SelectedProduct = SelectedBsktItem.Product;
            SelectedTransType = SelectedBsktItem.TransType;
            SelectedOrdDur = SelectedBsktItem.OrdDuration;
            Qty = SelectedBsktItem.QtyToFill;
            Price = SelectedBsktItem.PriceToFill.ToString();
            TextDiscQty = SelectedBsktItem.DiscQty;
            TextRemarks = SelectedBsktItem.Remarks;
            // Loads the row's spread into scrip search and its expiry list, then selects the row's
            // own expiry.
            BasketItemSelectProcess(SelectedBsktItem.mwScripInfo);

            // Rows other than "FI" restore the client account, rebuild its pcode list and reselect
            // "PRO" or "DMA" when the row carries that value. "FI" rows switch to the IsPro radio
            // with the row's account as Exch_Pcode.
            if (SelectedBsktItem.CustFirm != "FI")
            {
                IsCli = true;
                view.ClientSearch.SetAccount(SelectedBsktItem.AccountId, true, Exchange);
                FillCliPcodeList(Exchange, SelectedBsktItem.AccountId, null);

                if (SelectedBsktItem.CustFirm == "PRO")
                    selectedPcode = "PRO";
                else if (SelectedBsktItem.CustFirm == "DMA")
                    selectedPcode = "DMA";
            }
            else
            {
                IsPro = true;
                Exch_Pcode = SelectedBsktItem.AccountId;
            }
        }

        /// <summary>
        /// Resets the form and then offers to empty the basket. dupCount is zeroed and any held
        /// update lock is released before AddInit. The list is cleared, with unsubscribes, only
        /// when rows exist and the user answers Yes (1).
        /// </summary>
        public void ClearBasketsAction()
        {
            dupCount = 0;

            if (BasketsList.IsLockUpdate == true)
                BasketsList.EndUpdate();

            AddInit(false);

            if (BasketsList.Count > 0 && UFT_Helper.ShowMessageBox(view, "Alert", "Do you want to clear all orders from basket?", MsgBoxButtons.YesNo, IconType.QM, true, string.Empty) == 1)
                ClearBasketslist();
        }

        /// <summary>
        /// Sends every checked, error-free row as a new order. amoFlag is null for normal placement
        /// or "AMO" for after-market orders. Rows come from GetVisibleBasketItems in grid sort
        /// order and are revalidated. A prompt appears if any checked row has an error, and slicing
        /// can replace the list or cancel. The limit check uses &gt; rather than &gt;= because no
        /// rows are added here.
        /// </summary>
        public void PlaceBasketAction(string amoFlag)
        {
            PlaceOrderParams orderParams;
            int placedCount = 0;
            bool importError = false;

            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", "No Orders in Basket", IconType.ER);
                return;
            }

            ObservableCollectionCore<BasketItemData> lstBasketItem;
            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                return;
            }

            // The place button stays disabled from here on. Only SetBasketType(basket), reached
            // through AddInit, enables it again.
            EnablePlaceBtn = false;

            lstBasketItem = GetVisibleBasketItems();
            if (lstBasketItem is null)
                return;

            foreach (BasketItemData item1 in lstBasketItem)
            {
                // Revalidation can set ImportError on rows. An error only triggers the prompt when
                // the row is checked.
                UFT_Helper.ValidateBasketItemData(item1);
                if (!IsNullOrEmpty(item1.ImportError) && item1.CheckState == true)
                {
                    importError = true;
                }
            }

            // Answering anything other than Yes (1) stops before any order is sent.
            if (importError == true && UFT_Helper.ShowMessageBox(null, "Alert", "Orders with import errors will be skipped. Do you want to continue?", MsgBoxButtons.YesNo, IconType.QM, true, string.Empty) != 1)
                return;

            // SliceBasket may replace lstBasketItem through the ref parameter, and a false result
            // cancels placement.
            if (!OrdSlicer.SliceBasket(ref lstBasketItem))
                return;

            foreach (BasketItemData item1 in lstBasketItem)
            {
                if (item1.CheckState == true && IsNullOrEmpty(item1.ImportError))
                {
                    orderParams = new PlaceOrderParams();
                    orderParams.ExchSeg = item1.mwScripInfo.Exchange;
                    orderParams.TradingSymbol = item1.mwScripInfo.Trading_Symbol;
                    // The basket stores quantities as typed. GetActualQty converts both quantity
                    // and disclosed quantity, and ConvertRupeesToPaisa converts the price for this
                    // scrip.
                    orderParams.DiscQty = GetActualQty(item1.DiscQty, item1.mwScripInfo.ScripInfo);
                    orderParams.QtyToFill = GetActualQty(item1.QtyToFill, item1.mwScripInfo.ScripInfo);
                    orderParams.PriceType = item1.PriceType;
                    orderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item1.PriceToFill, item1.mwScripInfo.ScripInfo);

                    // MCX transaction types go through GetLibTransType. Elsewhere "BUY" maps to
                    // "B" and any other value to "S".
                    if (item1.mwScripInfo.Exchange == "MCX")
                        orderParams.TransType = GetLibTransType(item1.TransType);
                    else
                        orderParams.TransType = item1.TransType == "BUY" ? "B" : "S";

                    // "FI" rows send the account only when one is present. All other rows go out
                    // as "CLI" with a participant id: the exchange dealer for "CLI" (reset when
                    // none is found), or the literal "PRO"/"DMA".
                    if (item1.CustFirm == "FI")
                    {
                        if (!IsNullOrEmpty(item1.AccountId))
                            orderParams.AcctId = item1.AccountId;

                        orderParams.CustFirm = "FI";
                    }
                    else
                    {
                        orderParams.AcctId = item1.AccountId;
                        orderParams.CustFirm = "CLI";

                        if (item1.CustFirm == "CLI")
                        {
                            orderParams.ParticId = NorenStores.entityStore.GetDealer(item1.mwScripInfo.Exchange, item1.AccountId);
                            if (IsNullOrEmpty(orderParams.ParticId))
                                orderParams.ResetParticId();
                        }
                        else if (item1.CustFirm == "PRO")
                        {
                            orderParams.ParticId = "PRO";
                        }
                        else if (item1.CustFirm == "DMA")
                        {
                            orderParams.ParticId = "DMA";
                        }
                    }

                    // The product name is converted to the library form before sending.
                    orderParams.Product = ExchProd_Data.ConvertProduct(item1.Product, UFTDataForm.Lib);
                    orderParams.OrdDuration = item1.OrdDuration;
                    orderParams.OrdRemarks = item1.Remarks;
                    orderParams.OrdSrc = "BASKET";
                    orderParams.UserId = NorenStores.userData.LoggedInUser;

                    // AMO placement sets both the Amo flag and MinRedemFlag on every order.
                    if (amoFlag == "AMO")
                    {
                        orderParams.Amo = true;
                        orderParams.MinRedemFlag = true;
                    }

                    NorenStores.OrderApi.PlaceNewOrder(orderParams, 12, UFTConstants.SpreadBasketSrc, item1.mwScripInfo.ScripInfo.InstrumentName);
                    placedCount++;
                }
            }

            // The "nothing placed" message only appears when no import error prompt was shown.
            // After that prompt, the method continues to the sent messages even if placedCount is
            // 0.
            if (placedCount == 0 && !importError)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", "No orders selected to place.", IconType.ER);
                return;
            }

            NotifyManager.NotifyLog("Spread basket orders sent.", false);
            ShowLogMessage("Spread basket orders placed.");
        }

        /// <summary>
        /// Returns the basket rows in the grid's current sort order. Grid filters are cleared first
        /// through the view's own clear-filters handler, so the result holds every row, sorted. The
        /// rows are copied into a new collection. Without a view, or when the grid returns null or
        /// throws, the live BasketsList instance is returned instead.
        /// </summary>
        public ObservableCollectionCore<BasketItemData> GetVisibleBasketItems()
        {
            if (view is null)
                return BasketsList;

            try
            {
                ObservableCollectionCore<BasketItemData> visibleItems = new ObservableCollectionCore<BasketItemData>();
                // Data updates are suspended while filters are cleared and rows are read, and
                // resumed on the success and exception paths.
                view.NorenMwGrid1.BeginDataUpdate();
                view.NorenMwView1.ClearFiltersBtnClick(null, null);

                IList rows = view.NorenMwGrid1.DataController.GetAllFilteredAndSortedRows();
                if (rows is null)
                    return BasketsList;

                foreach (object row in rows)
                {
                    visibleItems.Add(row as BasketItemData);
                }

                view.NorenMwGrid1.EndDataUpdate();
                return visibleItems;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                ShowLogMessage("Exception occured while reading basket orders.");
                view.NorenMwGrid1.EndDataUpdate();
            }

            return BasketsList;
        }

        /// <summary>
        /// Removes every selected row. It works on a copy of the selection, so changes to the bound
        /// selection during removal don't affect the loop. The row under edit in modify mode asks
        /// for confirmation first; other rows go without a prompt. Afterwards the stored current
        /// row is reselected, the grid is focused and totals are refreshed.
        /// </summary>
        public void DeleteBasketItem()
        {
            if (SelectedBsktItems is null)
                return;

            if (SelectedBsktItems.Count == 0)
                return;

            List<BasketItemData> lst = new();
            lst.AddRange(SelectedBsktItems);

            if (BasketsList.IsLockUpdate == false)
                BasketsList.BeginUpdate();

            foreach (var item in lst)
            {
                // The condition only reaches the prompt for ModifyItem while in modify mode.
                // Declining keeps that row and still removes the others.
                if (_BasketType != BasketType.modify || item != ModifyItem || UFT_Helper.ShowMessageBox(view, "Alert", "Do you want to delete Order from DataGrid", MsgBoxButtons.YesNo, IconType.QM, true, string.Empty) == 1)
                    BasketsList.Remove(item);
            }

            if (BasketsList.IsLockUpdate == true)
                BasketsList.EndUpdate();

            view.NorenMwGrid1.SelectedItem = curSelectedBsktItem;

            view.NorenMwView1.Focus();
            StatusBarCalculate();
        }



        /// <summary>
        /// Reacts to a new scrip search selection. CurrentScrip and the expiry list are cleared at
        /// once, so a non-spread or empty selection leaves both empty. For an "XX" scrip it binds
        /// the validators, shows the leg symbols and lists all expiries for that symbol and
        /// instrument on the current exchange. It then selects the first expiry, which runs the
        /// selectedExpiry setter.
        /// </summary>
        internal void SpreadScripChanged()
        {
            CurrentScrip = null;
            SpreadExpiry.Clear();

            MarketWatchItem OptionScrip=view.ScripSearch.GetSelectedItem();

            if (OptionScrip is null)
                return;

            if (OptionScrip.ScripInfo.OptionType != "XX")
                return;

            control(OptionScrip);

            expLeg1 = ScripsStore.GetTradingsymbol(OptionScrip.Exchange, OptionScrip.ScripInfo.SpreadTradingSymbolLeg1);
            expLeg2 = ScripsStore.GetTradingsymbol(OptionScrip.Exchange, OptionScrip.ScripInfo.SpreadTradingSymbolLeg2);

            var expiryLst = NorenStores.scripsDb.GetExpiryDates(Exchange, OptionScrip.ScripInfo.SymbolName, OptionScrip.ScripInfo.InstrumentName,"XX");

            if (expiryLst is null)
                return;

            foreach (var expiryItem in expiryLst)
            {
                // Inserting at Count appends, so the list keeps the order returned by
                // GetExpiryDates.
                SpreadExpiry.Insert(SpreadExpiry.Count, expiryItem);
            }

            if (SpreadExpiry.Count > 0)
                selectedExpiry = SpreadExpiry[0];
        }


        /// <summary>
        /// Resolves the spread contract for the symbol in scrip search and the chosen expiry,
        /// looked up on the Exchange property. It returns null when nothing is selected, when the
        /// selection or the result is not "XX", when no expiry is chosen, or when the token lookup
        /// is empty.
        /// </summary>
        public MarketWatchItem GetSelectedExpiry()
        {
            MarketWatchItem selectedScrip = view.ScripSearch.GetSelectedItem();
          
            if (selectedScrip != null)
            {
                if (selectedScrip.ScripInfo.OptionType != "XX")
                    return null;

                if (IsNullOrEmpty(selectedExpiry))
                    return null;

                // The token key comes from exchange, symbol, instrument, option type "XX" and the
                // expiry string. The intermediate result feeds GetByTokenKey.
                string tradingSymbol = NorenStores.scripsDb.GetTokenSeg(Exchange, null, selectedScrip.ScripInfo.SymbolName, selectedScrip.ScripInfo.InstrumentName, "XX", null, string.Empty, selectedExpiry);
                if (IsNullOrEmpty(tradingSymbol))
                    return null;

                selectedScrip = ScripsStore.GetByTokenKey(tradingSymbol);
                if (selectedScrip is null ||
                    selectedScrip.ScripInfo.OptionType != "XX")
                    return null;
            }

            return selectedScrip;
        }


        /// <summary>
        /// Loads the expiry list for the selected spread scrip.
        /// </summary>
        /// <param name="selectedScrip"></param>
       
        public void BasketItemSelectProcess(MarketWatchItem selectedScrip)
        {
            if (selectedScrip is null)
                return;

            // Search and expiry list are reset before the type check, so a non-spread item still
            // clears them.
            view.ScripSearch.ResetWatchScrip();
            SpreadExpiry.Clear();

            if (selectedScrip.ScripInfo.OptionType != "XX")
                return;

            expLeg1 = ScripsStore.GetTradingsymbol(selectedScrip.Exchange, selectedScrip.ScripInfo.SpreadTradingSymbolLeg1);
            expLeg2 = ScripsStore.GetTradingsymbol(selectedScrip.Exchange, selectedScrip.ScripInfo.SpreadTradingSymbolLeg2);

            // The spread is placed in scrip search before the expiry is chosen, because resolving
            // the expiry reads the search selection.
            view.ScripSearch.SetScrip(selectedScrip, true);

            var expiryLst = NorenStores.scripsDb.GetExpiryDates(Exchange, selectedScrip.ScripInfo.SymbolName, selectedScrip.ScripInfo.InstrumentName,"XX");

            if (expiryLst is null)
                return;

            foreach (var expiryItem in expiryLst)
            {
                SpreadExpiry.Insert(SpreadExpiry.Count, expiryItem);
            }

            // Selects the scrip's own expiry rather than the first list entry. The selectedExpiry
            // setter then refreshes the leg symbols from the resolved contract.
            selectedExpiry = selectedScrip.ScripInfo.ExpiryDate;
        }

        /// <summary>
        /// Reapplies the client currently in client search for the current exchange and rebuilds
        /// its pcode list with the saved default pcode.
        /// </summary>
        internal void ModifyPcode()
        {
            string accId = view.ClientSearch.__getSelectedViewId();
            view.ClientSearch.SetClientId(accId, Exchange);
            FillCliPcodeList(Exchange, accId, null);
        }

        /// <summary>
        /// Makes a scrip the current one. It binds the three price validators to its scrip info,
        /// subscribes to its market depth and resets the min-price field to "0". A null scrip is
        /// ignored, so CurrentScrip keeps its previous value.
        /// </summary>
        public void control(MarketWatchItem selectedScrip)
        {
            if (selectedScrip is null)
                return;

            CurrentScrip = selectedScrip;

            if (CurrentScrip is not null
                && CurrentScrip.ScripInfo is not null)
            {
                view.cPriceValidator.SetScripInfo(CurrentScrip.ScripInfo);
                view.maxPriceValidator.SetScripInfo(CurrentScrip.ScripInfo);
                view.MinPriceValidator.SetScripInfo(CurrentScrip.ScripInfo);
                MarketWatchStore.UpdateOnDepthSubscription(selectedScrip, false);
            }
            else
            {
                // Reached when the scrip has no scrip info. The validators are unbound, but
                // CurrentScrip still holds the scrip.
                view.cPriceValidator.SetScripInfo(null);
                view.maxPriceValidator.SetScripInfo(null);
                view.MinPriceValidator.SetScripInfo(null);
            }
            view.MinPriceValidator.Text = "0";
        }

        /// <summary>
        /// Asks for a save path, defaulting to SpreadBasket.csv, and writes every row. If the file
        /// list was empty and the chosen path yields a backup folder, that whole folder is loaded.
        /// Otherwise the new file is added to the list once.
        /// </summary>
        private void ExportBasketListAction()
        {
            string dirPath = string.Empty;

            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", "No Orders in Basket to export", IconType.ER);
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();

            sfd.FileName = "SpreadBasket";
            sfd.DefaultExt = ".csv";
            sfd.Title = "Save Basket File";
            sfd.Filter = "Basket Files (*.csv;)|*.csv;|All Files (*.*)|*.*";

            if (sfd.ShowDialog() == true)
            {
                ExportBasketList(sfd.FileName);

                if (bsktFilePaths.Count == 0 && UFT_Helper.ValidateBackupPath(sfd.FileName, ref dirPath))
                {
                    LoadBasketFiles(dirPath, true);
                    return;
                }

                if (!bsktFilePaths.Contains(sfd.FileName))
                    bsktFilePaths.Add(sfd.FileName);
            }
        }

        /// <summary>
        /// Opens a CSV and imports it. LoadBasketFiles lists the file's folder and sets
        /// selectedFilePath, whose setter performs the import and its confirmation. Cancelling the
        /// dialog does nothing.
        /// </summary>
        private void ImportBasketListAction()
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.DefaultExt = ".csv";
            ofd.Title = "Basket Files";
            ofd.Filter = "Basket Files (*.csv;)|*.csv;|All Files (*.*)|*.*";

            if (ofd.ShowDialog() == true)
                LoadBasketFiles(ofd.FileName, false);
            else
                return;

            // Releases any update lock left held, then refreshes totals.
            if (BasketsList.IsLockUpdate == true)
                BasketsList.EndUpdate();

            StatusBarCalculate();
        }

        /// <summary>
        /// Writes the basket as CSV: a header from GetBasketImportExportColumnMap, then one line
        /// per row that has a scrip, ending in '\n'. The 18 fields follow the index order that
        /// BasketsList_Add reads back. A message reports the number of rows written, or a write
        /// failure.
        /// </summary>
        private void ExportBasketList(string filePath)
        {
            string[] fields;
            string fileData;
            System.Text.StringBuilder rowsData;
            int exportCount = 0;

            List<string> columns = GetBasketImportExportColumnMap();
            fileData = string.Join(",", columns) + "\n";

            rowsData = new System.Text.StringBuilder();
            foreach (var item in BasketsList)
            {
                if (item.mwScripInfo != null)
                {
                    // A row without an expiry leaves index 5 null, which AppendJoin writes as an
                    // empty field.
                    fields = new string[18];
                    fields[0] = item.mwScripInfo.Exchange;
                    fields[1] = item.mwScripInfo.ScripInfo.InstrumentName;
                    fields[2] = item.mwScripInfo.ScripInfo.SymbolName;
                    fields[3] = item.mwScripInfo.ScripInfo.OptionType;
                    fields[4] = item.mwScripInfo.ScripInfo.StrikePrice.ToString();
                    // The expiry is written with an "EXPIRY=" prefix, which BasketsList_Add strips
                    // on import.
                    if (!IsNullOrEmpty(item.mwScripInfo.ScripInfo.ExpiryDate))
                        fields[5] = "EXPIRY=" + item.mwScripInfo.ScripInfo.ExpiryDate;
                    fields[6] = item.AccountId;
                    fields[7] = item.TransType;
                    fields[8] = item.CustFirm;
                    fields[9] = item.Product;
                    fields[10] = item.PriceType;
                    fields[11] = item.OrdDuration;
                    fields[12] = item.PriceToFill.ToString();
                    fields[13] = item.QtyToFill.ToString();
                    fields[14] = item.TriggerPrice.ToString();
                    fields[15] = item.DiscQty.ToString();
                    fields[16] = IsNullOrEmpty(item.Remarks) ? string.Empty : item.Remarks;
                    fields[17] = item.MktProtPerc.ToString();

                    rowsData.AppendJoin(",", fields);
                    rowsData.Append('\n');
                    exportCount++;
                }
            }

            fileData += rowsData.ToString();

            if (!IsNullOrEmpty(fileData))
            {
                try
                {
                    File.WriteAllText(filePath, fileData);
                    UFT_Helper.ShowMessageBox(view, "Export", "No.of Orders Exported : " + exportCount.ToString());
                }
                catch (Exception)
                {
                    UFT_Helper.ShowMessageBox(null, "Alert", "Unable to write the basket file.", IconType.ER);
                }
            }
        }

        /// <summary>
        /// Appends a CSV file's rows to the basket and reports the result. Error and row counts are
        /// taken before and after, so only this file's rows are counted. For example, 10 rows with
        /// 1 error before, then 15 rows with 3 errors after, gives imported 5, failed 2 and placed
        /// 3. The summary only appears when rows were added.
        /// </summary>
        private void ImportBasketList(string _filePath)
        {
            System.Text.StringBuilder msg = null;
            int orderCountBasket1 = 0;
            int newOrderCount = 0;
            int newImportError = 0;
            int erroreCount = 0;

            try
            {
                orderCountBasket1 = BasketsList.Count;
                foreach (var basketItem in BasketsList)
                {
                    if (!IsNullOrEmpty(basketItem.ImportError))
                        erroreCount++;
                }

                // A read failure is caught below and shown as an alert, and the summary code still
                // runs.
                string strData = File.ReadAllText(_filePath);
                if (IsNullOrEmpty(strData))
                    return;

                string[] rows = strData.Split('\n');
                if (rows.Length == 0)
                    return;

                // txtFilePath is only set once the file has been read and is non-empty.
                txtFilePath = _filePath;

                // A single timestamp is shared as default remarks by every row of this import.
                string defaultRemarks = GetDateTimeString();

                foreach (var row in rows)
                {
                    // Blank lines and the header line, recognised by its leading "Exchange", are
                    // skipped.
                    if (IsNullOrEmpty(row) || row.StartsWith("Exchange"))
                        continue;

                    // The row limit is checked per line, and reaching it stops the rest of the
                    // file.
                    if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                    {
                        UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                        break;
                    }

                    try
                    {
                        // A failure in one line is logged and the import continues with the next
                        // line.
                        BasketsList_Add(row, defaultRemarks);
                    }
                    catch(Exception ex)
                    {
                        ShowLogMessage("Exception occured while import of basket orders.");
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowMessageBox(null, "Alert", "Either file is bsky or not present", IconType.ER);
            }

            newOrderCount = BasketsList.Count;

            foreach (var basketItem in BasketsList)
            {
                if (!IsNullOrEmpty(basketItem.ImportError))
                    newImportError++;
            }
            msg = new System.Text.StringBuilder();
            msg.Append("No.of Orders Imported : " + (newOrderCount - orderCountBasket1));
            msg.AppendLine();
            msg.Append("No.of Orders Placed   : " + (newOrderCount - orderCountBasket1 - (newImportError - erroreCount)));
            msg.AppendLine();
            msg.Append("No.of Orders Failed   : " + (newImportError - erroreCount));

            if (newOrderCount > orderCountBasket1)
            {
                UFT_Helper.ShowMessageBox(view, "Import Summary", msg.ToString());
            }
        }

        /// <summary>
        /// Parses one CSV line into a basket row. Validation failures do not drop the row: every
        /// check runs, and each problem appends a line to ImportError. Only a line with fewer than
        /// 18 fields is dropped. Placement and totals later skip rows whose ImportError is
        /// non-empty.
        /// </summary>
        private void BasketsList_Add(string row, string defaultRemarks)
        {
            List<string> items;
            string error = string.Empty;
            string errMsg = string.Empty;
            MarketWatchItem mwItem = null;
            BasketItemData basketItem;

            // Carriage returns are removed so files with CRLF line ends parse the same as '\n'
            // files.
            row = row.Replace("\r", string.Empty);
            items = row.Split(',').ToList();

            if (items.Count < 18)
            {
                ShowLogMessage("Exit import Invalid basket row");
                return;
            }

            string expiryText = items[5];

            if (!IsNullOrWhiteSpace(expiryText))
            {
                // The expiry is upper-cased, and an "EXPIRY=" prefix (as written by
                // ExportBasketList) is removed. A bare 9-character value gets dashes after its 2nd
                // and 5th characters: "ABCDEFGHI" becomes "AB-CDE-FGHI".
                expiryText = expiryText.ToUpper();
                if (expiryText.StartsWith("EXPIRY="))
                {
                    expiryText = expiryText.Replace("EXPIRY=", string.Empty);
                }
               
                else if (expiryText.Length == 9)
                {
                    expiryText = expiryText.Insert(2, "-").Insert(6, "-");
                }

                items[5] = expiryText;
            }
            // The contract is looked up by exchange, instrument, symbol, option type, strike and
            // normalised expiry (fields 0 to 5).
            mwItem = ScripsStore.GetDerivative(items[0], items[1], items[2], items[3], items[4], items[5], false);

            // An unknown contract is still added, with a null scrip and an error. Every check that
            // needs the scrip is skipped.
            if (mwItem is null)
            {
                string msg = $"{items[0]}-{items[1]}__{items[2]}__{items[3]}-{items[4]}-{items[5]}";
                ShowLogMessage("Exit import " + msg + " not found in master file");
                error = error + "Exit import " + msg + " not found in master file\n";
            }

           if (mwItem is not null)
            {
                if (ExchangePref.IsTradableInstrument(mwItem.ScripInfo.InstrumentName) == false)
                {
                    ShowLogMessage("Exit import " + mwItem.ScripInfo.InstrumentName + " Unknown Instrument name");
                    error = error + "Exit import " + mwItem.ScripInfo.InstrumentName + " Unknown Instrument name" + "\n";
                }
               if(mwItem.ScripInfo.OptionType != "XX")
                {
                    ShowLogMessage("Exit import Unknown OptionType. It should be XX");
                    error += "Exit import Unknown OptionType. It should be XX" + "\n";
                }

                // Field 8 must be one of "CLI", "FI", "PRO" or "DMA".
                if (items[8] != "CLI" && items[8] != "FI" && items[8] != "PRO" && items[8] != "DMA")
                {
                    ShowLogMessage("Exit import Unknown CustFirm");
                    error += "Exit import Unknown CustFirm" + "\n";
                }

                // "CLI" and "PRO" rows need an existing client id, and "FI" rows need a dealer for
                // this exchange. "DMA" rows get no existence check.
                if (items[8] == "CLI" || items[8] == "PRO")
                {
                    if (NorenStores.entityStore.ClientIdExist(items[6]) == false)
                    {
                        ShowLogMessage("Exit import Unknown Client Pcode");
                        error += "Exit import Unknown Client Pcode" + "\n";
                    }
                }

                if (items[8] == "FI" && NorenStores.entityStore.IsDealerExistForClient(mwItem.Exchange, items[6]) == false)
                {
                    ShowLogMessage("Exit import Unknown Proprietary Pcode");
                    error += "Exit import Unknown Proprietary Pcode" + "\n";
                }

                if (!DataValidator.CheckAccountRestriction(items[6], out var errorMessage, false))
                {
                    ShowLogMessage(errorMessage);
                    error = error + errorMessage + "\n";
                }

                // Accepted transaction types depend on the exchange: MCX allows "B", "BUY", "S"
                // and "BYL", while others allow "BUY" or "SELL".
                if (mwItem.Exchange == "MCX")
                {
                    if (items[7] != "B" && items[7] != "BUY" &&
                        items[7] != "S" && items[7] != "BYL")
                    {
                        ShowLogMessage("Exit import Unknown Transaction Type");
                        error += "Exit import Unknown Transaction Type" + "\n";
                    }
                }
                else
                {
                    if (items[7] != "BUY" && items[7] != "SELL")
                    {
                        ShowLogMessage("Exit import Unknown Transaction Type");
                        error += "Exit import Unknown Transaction Type" + "\n";
                    }
                }

                // The price type must be enabled for the user and must also be exactly "XX".
                if (!NorenStores.userData.IsOrdTypeEnabled(items[10]))
                {
                    ShowLogMessage("Exit import Unknown PriceType");
                    error += "Exit import Unknown PriceType" + "\n";
                }

                if (items[10] != "XX")
                {
                    ShowLogMessage("Exit import Unknown Option Type");
                    error += "Exit import Unknown Option Type" + "\n";
                }

                if (NorenStores.userData.IsProductEnabled(items[9], mwItem.Exchange, UFTConstants.OrderMode.Regular) == false)
                {
                    ShowLogMessage("Exit import Unknown Product Name");
                    error += "Exit import Unknown Product" + "\n";
                }

                if (NorenStores.userData.IsDurationEnabled(mwItem.Exchange, items[11]) == false)
                {
                    ShowLogMessage("Exit import Unknown Order Duration");
                    error += "Exit import Unknown Order Duration" + "\n";
                }

                if (!DataValidator.IsValidQty(items[13]))
                {
                    ShowLogMessage("Exit import Unknown Order Quantity");
                    error += "Exit import Unknown Order Quantity" + "\n";
                }

                // The quantity must be a valid number and a valid lot-size multiple for the
                // contract.
                if (!DataValidator.CheckLotSize(items[13], mwItem.ScripInfo, "Qty", false))
                {
                    ShowLogMessage("Exit import Wrong LotSize Qty " + items[13] + " LotSize: " + mwItem.ScripInfo.LotSize.ToString());
                    error += "Exit import Wrong LotSize Qty " + items[13] + " LotSize: " + mwItem.ScripInfo.LotSize.ToString() + "\n";
                }

                // Price checks run only for a non-blank, non-zero price, as in AddToBasketAction.
                if (!IsNullOrWhiteSpace(items[12]) && GetDoubleValue(items[12]) != 0)
                {
                    if (!DataValidator.IsValidPrice(items[12], mwItem.ScripInfo))
                    {
                        ShowLogMessage("Exit import Unknown Price");
                        error += "Exit import Unknown Price" + "\n";
                    }
                    if (!DataValidator.CheckTickSize(items[12], mwItem.ScripInfo, "Price", false))
                    {
                        ShowLogMessage("Exit import Wrong TickSize Price, TickSize: " + mwItem.ScripInfo.TickSize.ToString());
                        error += "Exit import Wrong TickSize Price, TickSize: " + mwItem.ScripInfo.TickSize.ToString() + "\n";
                    }
                }

                // CASH-segment rows have their disclosed quantity forced to 0 before the
                // disclosed-quantity checks, so those checks always see "0".
                if (ExchangePref.GetSegment(mwItem.Exchange) == "CASH")
                {
                    items[15] = "0";
                }

                // A "MKT" duration with a non-zero disclosed quantity is flagged.
                if (items[11] == "MKT" && !IsNullOrEmpty(items[15]) && items[15] != "0")
                {
                    ShowLogMessage("Exit import Disclosed qty should be blank for OrderDuration: " + items[11]);
                    error = error + "Exit import Disclosed qty should be blank for OrderDuration: " + items[11] + "\n";
                }

                if (!IsNullOrEmpty(items[13]) && !DataValidator.ValidateDisclosedQty(mwItem.ScripInfo, items[15], items[13], ref errMsg))
                {
                    ShowLogMessage("Exit import " + errMsg);
                    error = error + "Exit import " + errMsg + "\n";
                }
            }

            // The row is built from the raw fields whether or not errors were found.
            basketItem = new BasketItemData();

            basketItem.AccountId = items[6];
            basketItem.TransType = items[7];
            basketItem.CustFirm = items[8];
            basketItem.Product = items[9];
            basketItem.PriceType = items[10];
            basketItem.OrdDuration = items[11];
            basketItem.PriceToFill = GetDoubleValue (items[12]);
            basketItem.QtyToFill = GetLongValue(items[13]);
            basketItem.QtyLots = GetQtyinLots(GetActualQty(basketItem.QtyToFill, mwItem?.ScripInfo), mwItem?.ScripInfo);
            basketItem.TriggerPrice = GetDoubleValue(items[14]);
            basketItem.DiscQty = GetLongValue (items[15]);
            // Remarks are sanitised and capped at 100 characters. Empty results fall back to the
            // import timestamp.
            basketItem.Remarks = QuickRegExParser.GetSanitisedString(items[16], 100);
            basketItem.Group = UFT_Helper.GetBasketGroupName(mwItem?.Exchange, basketItem.Product);
            basketItem.ImportError = error;
            basketItem.bConsiderprice = true;

            if (IsNullOrEmpty(basketItem.Remarks))
                basketItem.Remarks = defaultRemarks;

            basketItem.MktProtPerc = GetDoubleValue(items[17]);

            // Out-of-range market protection becomes 0: 150 gives 0, -5 gives 0, and 100 is kept.
            if (basketItem.MktProtPerc > 100 || basketItem.MktProtPerc < 0)
                basketItem.MktProtPerc = 0;
            basketItem.mwScripInfo = mwItem;
            BasketsList.Add(basketItem);
            // Subscribed under the same view-hash key that ClearBasketslist removes.
            MarketWatchStore.UpdateSubscription(mwItem, view.GetHashCode(), false, false, false);
        }

        /// <summary>
        /// Applies the check state to every row in BasketsList, including rows hidden by grid
        /// filters.
        /// </summary>
        public void SelectAllBasket(bool isSelected)
        {
            foreach (var item in BasketsList)
            {
                item.CheckState = isSelected;
            }
        }

        /// <summary>
        /// Local time in the pattern ddMMMyy-HHmmss, used as default remarks.
        /// </summary>
        public string GetDateTimeString()
        {
            return DateTime.Now.ToString("ddMMMyy-HHmmss");
        }

        /// <summary>
        /// Rebuilds the file list from a folder. A file path is reduced to its folder, and the
        /// folder is saved as the last basket folder that AddWindow reloads. The CSV files in it
        /// are listed: the given path always, and others only if IsValidBasketFile accepts them. In
        /// file mode the file is then selected, which imports it through the selectedFilePath
        /// setter.
        /// </summary>
        public void LoadBasketFiles(string path, bool isDirectory)
        {
            string strDirName = string.Empty;

            bsktFilePaths.Clear();
            // Resetting the selection to blank first means a later assignment of the same path
            // still counts as a change and imports.
            selectedFilePath = string.Empty;
            view.BsktFilePathsCombo.SelectedIndex = -1;

            try
            {
                if (IsNullOrWhiteSpace(path))
                    return;

                if (isDirectory == false)
                {
                    if (!File.Exists(path))
                    {
                        ShowLogMessage("File " + path + " doesn't exists");
                        return;
                    }

                    strDirName = System.IO.Path.GetDirectoryName(path);

                    if (IsNullOrEmpty(strDirName))
                        return;
                }
                else
                {
                    strDirName = path;
                }

                if (!Directory.Exists(strDirName))
                    return;

                NorenStores.settingsStore.SetValue(UFTConstants.LastBsktFile, strDirName, string.Empty);

                // Extensions are matched without regard to case, so both .csv and .CSV files are
                // listed.
                var _filePaths = Directory.GetFiles(strDirName)
                        .Where(filter => filter.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) 
                        || filter.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                        .ToArray();

                if (_filePaths is null || _filePaths.Length == 0)
                {
                    ShowLogMessage("No valid csv files found.");
                    return;
                }

                foreach (string filepaths1 in _filePaths)
                {
                    if (filepaths1 == path || IsValidBasketFile(filepaths1))
                        bsktFilePaths.Add(filepaths1);
                }

                if (isDirectory == false)
                    selectedFilePath = path;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Accepts a file whose first line splits into at least 18 comma fields and whose text
        /// contains "SPX" anywhere. Read errors are logged and count as invalid.
        /// </summary>
        private bool IsValidBasketFile(string _filePath)
        {
            if (IsNullOrEmpty(_filePath))
                return false;

            try
            {
                string strData = File.ReadAllText(_filePath);
                if (IsNullOrEmpty(strData))
                    return false;

                string[] rows = strData.Split('\n');
                if (rows.Length == 0)
                    return false;

                var item = rows[0].Replace("\r", Empty).Split(',').ToList();

                if (item.Count < 18)
                    return false;


                if (!strData.Contains("SPX"))
                    return false;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the checked, error-free rows through the multileg store. The checks match
        /// PlaceBasketAction: button flag, empty basket, row limit and error prompt. Unlike that
        /// method, rows are not revalidated or sliced, and rows with duration "EOS" or "MKT" are
        /// logged and left out. The remaining rows go to PlaceBasketOrders in grid sort order.
        /// </summary>
        public void Exec_PlaceAlgoBasket(object obj)
        {
            if (!EnablePlaceAlgoBtn)
                return;
            DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData> lstBasketItem;
            bool importError = false;
            List<BasketItemData> lst = new();

            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", "No Orders in Basket", IconType.ER);
                return;
            }
            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(view, "Alert", $"Max. number of items allowed for baskets is {NorenStores.userData.MaxRecordsInAnyGrid}", IconType.EX);
                return;
            }
            // The flag stays false after this point, and the guard above ignores further clicks
            // until SetBasketType(basket).
            EnablePlaceAlgoBtn = false;

            lstBasketItem = GetVisibleBasketItems();
            if (lstBasketItem is null)
                return;

            foreach (BasketItemData item1 in lstBasketItem)
            {
                if (!IsNullOrEmpty(item1.ImportError) && item1.CheckState == true)
                {
                    importError = true;
                }
            }
            // Answering anything other than Yes (1) stops before anything is sent.
            if (importError == true && UFT_Helper.ShowMessageBox(null, "Alert", "Orders with import errors will be skipped. Do you want to continue?", MsgBoxButtons.YesNo, IconType.QM, true, string.Empty) != 1)
            {
                return;
            }

            foreach (BasketItemData item1 in lstBasketItem)
            {
                if (item1.CheckState == true && IsNullOrEmpty(item1.ImportError))
                {
                   if (item1.OrdDuration == "EOS" || item1.OrdDuration == "MKT")
                    {
                        ShowLogMessage("Invalid multileg order duration for " + item1.mwScripInfo.Exchange + ":" + item1.mwScripInfo.Trading_Symbol);
                    }
                    else
                    {
                        lst.Add(item1);
                    }
                }
            }
          
            NorenStores.bluStore.PlaceBasketOrders(lst);

        }


        #region <Buy Sell Qty Calculation>


        /// <summary>
        /// Totals what the grid currently shows. It iterates the grid's VisibleItems, so filters
        /// apply, and skips rows with import errors. A buy is "BUY", "B" or "BYL"; everything else
        /// counts as a sell. Value is price × actual quantity × Multiplier × PriceMultiplier: price
        /// 2.5, actual quantity 100 and both multipliers 1 add 250.00.
        /// </summary>
        public void StatusBarCalculate()
        {
            if (BasketsList.Count == 0)
            {
                StatusBarDefault();
                return;
            }

            double buyVal = 0;
            double sellVal = 0;
            double exchtick = 1;
            double exchmul = 1;
            long buyQty = 0, sellQty = 0;
            ScripData scripInfo = null;

            // Multipliers and scrip info are taken from each row that has them and otherwise keep
            // the values from the previous row.
            foreach (var item1 in view?.NorenMwGrid1?.VisibleItems)
            {
                BasketItemData item = item1 as BasketItemData;
                if (item != null && IsNullOrEmpty(item.ImportError))
                {
                    if(item.mwScripInfo != null && item.mwScripInfo.ScripInfo != null)
                    {
                        scripInfo = item.mwScripInfo.ScripInfo;
                        exchmul = item.mwScripInfo.ScripInfo.Multiplier;
                        exchtick = item.mwScripInfo.ScripInfo.PriceMultiplier;
                    }

                    if (item.TransType == "BUY" || item.TransType == "B" || item.TransType == "BYL")
                    {
                        buyQty += item.QtyToFill;
                        buyVal += item.PriceToFill * GetActualQty(item.QtyToFill, scripInfo) * exchmul * exchtick;
                    }
                    else
                    {
                        sellQty += item.QtyToFill;
                        sellVal +=  item.PriceToFill * GetActualQty(item.QtyToFill, scripInfo) * exchmul * exchtick;
                    }
                }
            }

            StatusBarBuyQty = buyQty.ToString();
            // Values are shown with two decimals and quantities as whole numbers.
            StatusBarBuyVal = string.Format("{0:0.00}", buyVal);
            StatusBarSellVal = string.Format("{0:0.00}", sellVal);
            StatusBarSellQty = sellQty.ToString();
        }
        private void StatusBarDefault()
        {
            StatusBarSellVal = "0.00";
            StatusBarSellQty = "0";
            StatusBarBuyVal = "0.00";
            StatusBarBuyQty = "0";
        }

        /// <summary>
        /// Column order of the basket CSV. ExportBasketList writes fields in this order,
        /// BasketsList_Add reads the same indexes, and ImportBasketList detects the header line by
        /// its first name "Exchange".
        /// </summary>
        private List<string> GetBasketImportExportColumnMap()
        {
            return new List<string>()
            {
                "Exchange"
                , "InstrumentName"
                , "Symbol"
                , "OptionType"
                , "StrikePrice"
                , "Expiry"
                , "AccountId"
                , "TransType"
                , "CustFirm"
                , "Product"
                , "PriceType"
                , "OverDay?"  //OrderDurationName
                , "Price"
                , "Qty"
                , "TrgPrice"
                , "DisQty"
                , "Remarks",
                "MktProt%"
            };
        }
        #endregion

        #region <Button Click Commands>


        /// <summary>
        /// Thin command targets. The two place commands differ only in passing null or "AMO".
        /// </summary>
        private void Exec_cmdAddToBasket() => AddToBasketAction();
        private void cmdClearBasketsAction() => ClearBasketsAction();

        private void cmdPlaceBasketAction() => PlaceBasketAction(null);

        private void cmdPlaceAmoBasketAction() => PlaceBasketAction("AMO");

        private void cmdImportBasketAction() => ImportBasketListAction();

        private void cmdExportBasketAction() => ExportBasketListAction();

        private void cmdCheckAllAction() => SelectAllBasket(true);

        private void cmdUnCheckAllAction() => SelectAllBasket(false);

        private void cmdDeleteBasketAction() => DeleteBasketItem();


        #endregion Button Click Commands

        #region Minimise, Maximize, Close Command
        private void MaximizeWindow()
        {
            // XOR toggles the Maximized bit: Normal becomes Maximized, and Maximized becomes
            // Normal.
            view.WindowState ^= WindowState.Maximized;
        }
        private void MinimizeWindow()
        {
            view.WindowState = WindowState.Minimized;
        }
        private void CloseWindow() => view.Close();
        #endregion

    }
}
