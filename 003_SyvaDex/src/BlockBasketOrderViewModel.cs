/*
 * Builds a basket of block orders in a window and sends the checked rows to the broker. The entry
 * fields can be filled from a scrip, a holding, an order, a position or an existing row. Form
 * values become BasketItemData rows in BasketsList through addSingleOrder, which creates one row
 * for each account of the selected client group and then adds dupCount copies of each row. Rows
 * also come from .bsk files: updateFilePathsInfo lists a folder, setting selectedFilePath imports
 * one file line by line, and ExportBasketToFile writes the same fifteen columns back.
 * cmdPlaceBasketMeth validates the rows, turns the checked ones into PlaceOrderParams, and either
 * sends them at once or queues them in mlstBsktJobs for a DispatcherTimer that sends one per tick.
 * initOrdWin must run first, because most methods reach the window through mBlockbasktWinRef using
 * the null-forgiving operator.
 */
namespace SyvaDex
{
    #region using directives

    using FontAwesome.Sharp;
    using MilaBex;
    using SyreVex;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using SyvaDex.UFT_Stores;

    using OmsProtos;
    using static MilaBex.NorenConstants;

    #endregion

    public sealed partial class BlockBasketOrderViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Add lets the entry form append new rows. Modify is set by showSingleBasketOrder when a
        /// row is loaded back into the form, and it changes the button text, the title, the place
        /// button and how deletion of that row behaves.
        /// </summary>
        public enum BasketWinType
        {
            Add,
            Modify
        }

        #region Fields

        /// <summary>
        /// Rows shown in the basket grid. BeginUpdate and EndUpdate on this collection group bulk
        /// changes, so the grid refreshes once per import or delete instead of once per row.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData> mBasketsList;

        private ObservableCollection<string> mbsktFilePaths;

        private string mStatusBarBuyQty;

        private string mStatusBarSellQty;

        private string mStatusBarBuyVal;

        private string mStatusBarSellVal;

        public string selectedFilePathStr = string.Empty;

        /// <summary>
        /// Orders waiting for mBsktTimer, first in first out. cmdPlaceBasketMeth appends to it and
        /// each tick removes index 0. It is not cleared between placements, so a second placement
        /// queues behind any jobs still pending.
        /// </summary>
        private List<PlaceOrderParams> mlstBsktJobs;

        /// <summary>
        /// Set by initOrdWin and null until then. Most methods dereference it with the
        /// null-forgiving operator, so they need initOrdWin to have run.
        /// </summary>
        private BlockBasketOrderWin? mBlockbasktWinRef;

        /// <summary>
        /// Mode last set by winTypeChanged. cmdDeleteBasketMeth reads it to decide whether removing
        /// the row loaded in the form needs confirmation.
        /// </summary>
        private BasketWinType menuWinType;

        /// <summary>
        /// Paces queued orders. Its Interval is set at each placement by the int overload of
        /// timerBasket_Tick, and the event overload stops it once the queue is empty.
        /// </summary>
        private DispatcherTimer mBsktTimer;

        private List<string>? mEnabledExch;

        /// <summary>
        /// Assigned subscribeEvnts in the constructor, so invoking it refreshes the entry fields
        /// from the current watch list selection.
        /// </summary>
        public System.Action winClosed;

        private MarketWatchItem? mCurrentScrip;

        public string? mExchange;

        string? mAcctId;

        /// <summary>
        /// Default customer firm value. addSingleOrder writes it on every row it creates, and
        /// placement sets it on every non-PRO order.
        /// </summary>
        private const string CP = Literal.CP;

        private string mCustFirm = CP;

        private List<string>? mProdList;

        private string mSelectedProduct;

        ObservableCollection<string> mOrderTypes;

        ObservableCollection<string> mOrderDurations;

        private List<string>? mTransTypes;

        public string? mSelectedTransType;

        private string? mSelectedOrderType;

        private string? mSelectedOrdDur;

        private string mPrice = string.Empty;

        private string mTriggerPrice = string.Empty;

        /// <summary>
        /// Number of extra identical rows checkDupCount adds after each added row. Zero adds none.
        /// </summary>
        private int mdupCount;

        private long mQty;

        private string mTextRemarks = string.Empty;

        private string mWinTittle = "Block Basket Order";

        private bool mIsBuy = true;

        private bool mbIsAmoBskWin;

        private ObservableCollection<BasketItemData>? mlstSelectedBsktItems;

        private BasketItemData? mBsktItemData;

        /// <summary>
        /// Remembered grid selection, written back to the grid after a delete.
        /// </summary>
        private BasketItemData? mBsktItemData_cur;

        /// <summary>
        /// Row being edited in Modify mode. Deleting this exact row asks the user first.
        /// </summary>
        private BasketItemData? mModifyItem;

        private RelayCommand mCmdClickOptimizeBasket;

        private RelayCommand mCmdClickBasketOrderMargin;

        private RelayCommand mCmdAddToBasket;

        private RelayCommand mCmdClearBaskets;

        private RelayCommand mCmdPlaceBasket;

        private RelayCommand mCmdImportBasket;

        private RelayCommand mCmdExportBasket;

        private RelayCommand mCmdCheckAll;

        private RelayCommand mCmdDeleteBasket;

        private RelayCommand mCmdUnCheckAll;

        private RelayCommand mCmdMinimizeBsk;

        private RelayCommand mCmdCloseBsk;

        private RelayCommand mCmdMaximizeBsk;

        private RCommand<object> mCmdPrefOnPrice;

        private bool mEnablePlaceBtn = true;

        private bool mbIsAddBskWin = true;

        private string mDefBtnText = "ADD";

        private string mmktProtPerc = Literal.BlankTxt;

        private bool mIsCli = true;

        private bool mIsPro;

        private ObservableCollection<string>? msrcCustFirm;

        private string mSelectedPcode = string.Empty;

        private bool mIsCliSet;

        private string mSelCliSet;

        private ObservableCollection<string>? mExchPcodeList;

        private string? mExch_Pcode = string.Empty;

        private bool mIsCheckMarginClicked;

        private bool mIsBasketMarginVisible;

        private DateTime dt = DateTime.Now;

        private string mReqMsg;

        private string mStatusRemarks;

        private string mStatusRequiredMargin;

        private string mStatusTotalMargin;

        private string mStatusPostTradeMargin;

        private System.Windows.Media.Brush mStatusBar_Color;

        #endregion

        #region Constructor
        /// <summary>
        /// BlockBasketOrderViewModel constructor
        /// </summary>
        public BlockBasketOrderViewModel()
        {
            // The collections are created before anything else because later members read them
            // without null checks. For example, the Exchange setter clears OrderTypes and
            // updateStatusBar reads BasketsList.Count.
            BasketsList = new DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData>();
            bsktFilePaths = new ObservableCollection<string>();

            srcCustFirm = new ObservableCollection<string>();

            mlstBsktJobs = new List<PlaceOrderParams>();

            ProdList = new List<string>();
            OrderTypes = new ObservableCollection<string>();
            OrderDurations = new ObservableCollection<string>();

            initStatusBar();

            // Refreshing from the watch list is wired through this delegate, so whoever invokes
            // winClosed triggers UpdateScripFromWatchList.
            winClosed = subscribeEvnts;

            cmdAddToBasket = new RelayCommand(cmdAddToBasketMeth);
            cmdClearBaskets = new RelayCommand(cmdClearBasketsMeth);
            cmdPlaceBasket = new RelayCommand(cmdPlaceBasketMeth);
            cmdImportBasket = new RelayCommand(cmdImportBasketMeth);
            cmdExportBasket = new RelayCommand(cmdExportBasketMeth);
            cmdCheckAll = new RelayCommand(cmdCheckAllMeth);
            cmdUnCheckAll = new RelayCommand(cmdUnCheckAllMeth);
            cmdDeleteBasket = new RelayCommand(cmdDeleteBasketMeth);
            // Only NSE, BSE and MCX are considered, in that fixed order, and each is added only
            // when the logged-in user has it. Any other user exchange never appears in this list.
            EnabledExch = new List<string>();


            if (NorenStores.userData.UserExchs.Contains(Exchanges.NSE))
                EnabledExch.Add(Exchanges.NSE);
            if (NorenStores.userData.UserExchs.Contains(Exchanges.BSE))
                EnabledExch.Add(Exchanges.BSE);
            if (NorenStores.userData.UserExchs.Contains(Exchanges.MCX))
                EnabledExch.Add(Exchanges.MCX);

            ExchPcodeList = new ObservableCollection<string>();
            SelectedBsktItems = new ObservableCollection<BasketItemData>();
            // The timer is created stopped. It starts only when cmdPlaceBasketMeth has queued jobs
            // and passes a non-zero delay.
            mBsktTimer = new DispatcherTimer();
            mBsktTimer.Tick += timerBasket_Tick;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Like every property below, the setter returns early when the value is unchanged.
        /// Assigning the same value therefore raises no PropertyChanged and runs none of the
        /// setter's side effects.
        /// </summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData> BasketsList
        {
            get => mBasketsList;
            set
            {
                if (Equals(mBasketsList, value))
                    return;
                mBasketsList = value;
                OnPropertyChanged(nameof(BasketsList));
            }
        }

        public ObservableCollection<string> bsktFilePaths
        {
            get => mbsktFilePaths;
            set
            {
                if (Equals(mbsktFilePaths, value))
                    return;
                mbsktFilePaths = value;
                OnPropertyChanged(nameof(bsktFilePaths));
            }
        }

        public string StatusBarBuyQty
        {
            get => mStatusBarBuyQty;
            set
            {
                if (string.Equals(mStatusBarBuyQty, value, StringComparison.Ordinal))
                    return;
                mStatusBarBuyQty = value;
                OnPropertyChanged(nameof(StatusBarBuyQty));
            }
        }

        public string StatusBarSellQty
        {
            get => mStatusBarSellQty;
            set
            {
                if (string.Equals(mStatusBarSellQty, value, StringComparison.Ordinal))
                    return;
                mStatusBarSellQty = value;
                OnPropertyChanged(nameof(StatusBarSellQty));
            }
        }

        public string StatusBarBuyVal
        {
            get => mStatusBarBuyVal;
            set
            {
                if (string.Equals(mStatusBarBuyVal, value, StringComparison.Ordinal))
                    return;
                mStatusBarBuyVal = value;
                OnPropertyChanged(nameof(StatusBarBuyVal));
            }
        }


        public string StatusBarSellVal
        {
            get => mStatusBarSellVal;
            set
            {
                if (string.Equals(mStatusBarSellVal, value, StringComparison.Ordinal))
                    return;
                mStatusBarSellVal = value;
                OnPropertyChanged(nameof(StatusBarSellVal));
            }
        }


        /// <summary>
        /// Setting a non-blank path imports that file into the basket. A blank path only records
        /// the value, which is how updateFilePathsInfo and clearOrderEntryFields reset the
        /// selection without loading anything.
        /// </summary>
        public string selectedFilePath
        {
            get => selectedFilePathStr;
            set
            {
                if (string.Equals(selectedFilePathStr, value, StringComparison.Ordinal))
                    return;
                selectedFilePathStr = value;
                OnPropertyChanged(nameof(selectedFilePath));

                if (!string.IsNullOrWhiteSpace(selectedFilePathStr))
                {
                        // When rows already exist the user is asked first. An answer of 1 clears
                        // them and their market data subscriptions before the import. Any other
                        // answer appends the file's rows to the existing ones.
                        if (BasketsList.Count > 0)
                        {
                            var result = UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Load.Msg"), MsgBoxButtons.YesNo, IconType.Question);
                            if (result == 1)
                                ClearBasketList();
                       }
                    // The import runs inside one update lock, so the grid refreshes once after all
                    // lines are added.
                    if (!BasketsList.IsLockUpdate)
                        BasketsList.BeginUpdate();
                    selectedFile_Changed(selectedFilePathStr);
                    if (BasketsList.IsLockUpdate)
                        BasketsList.EndUpdate();
                }
            }
        }

        public List<string> EnabledExch
        {
            get => mEnabledExch!;
            set
            {
                if (Equals(mEnabledExch, value))
                    return;
                mEnabledExch = value;
                OnPropertyChanged(nameof(EnabledExch));
            }
        }


        /// <summary>
        /// Binds this view model to its window and creates the window-state commands, which need
        /// that reference. If a last basket location is stored in settings, updateFilePathsInfo
        /// receives it with isLoad true. The value is therefore treated as a folder to list, not as
        /// a file to import.
        /// </summary>
        public void initOrdWin(BlockBasketOrderWin window)
        {
            mBlockbasktWinRef = window;
            cmdMaximizeBskt = new RelayCommand(cmdMaximize);
            cmdMinimizeBskt = new RelayCommand(cmdMinimize);
            cmdCloseBskt = new RelayCommand(cmdClose);

            UFT_Helper.ChangeLangauge();

            var newora = NorenStores.settingsStore.GetValue(UFTConstants.LastBasketSelectedFile, string.Empty);

            if (!string.IsNullOrEmpty(newora))
            { 
                updateFilePathsInfo(newora, true);
            }
        }
        public MarketWatchItem? CurrentScrip
        {
            get => mCurrentScrip;
            set
            {
                if (Equals(mCurrentScrip, value))
                    return;
                mCurrentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        /// <summary>
        /// Changing the exchange reloads every list that depends on it (transaction types,
        /// products, order types, durations and dealer codes) and selects the first entry of most
        /// of them. Callers that need this reload for the exchange already set assign string.Empty
        /// first, because the early return on an equal value would otherwise skip it. A null value
        /// is ignored. Any exception during the reload is swallowed by the empty catch, leaving the
        /// lists partly refreshed.
        /// </summary>
        public string? Exchange
        {
            get => mExchange;
            set
            {
                if (string.Equals(mExchange, value, StringComparison.Ordinal))
                    return;
                if (value is null) return;
                try
                {
                    mExchange = value;
                    OnPropertyChanged(nameof(Exchange));

                    TransTypes = NorenStores.userData.GetTransTypes(Exchange);
                    ProdList = NorenStores.userData.GetProductTypes(Exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);

                    // Only the market price type is kept, and only when user data offers it for
                    // this exchange. OrderTypes therefore holds zero or one entry after an
                    // exchange change.
                    OrderTypes.Clear();
                    if (NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, Exchange, string.Empty).Contains(Literal.PriceType.Market))
                        OrderTypes.Add(Literal.PriceType.Market);

                    OrderDurations = new ObservableCollection<string>(
                         NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, Exchange, string.Empty));

                    // GTD is taken out of the durations offered by this window for every exchange.
                    if (OrderDurations.Contains(Literal.Duration.Gtd))
                        OrderDurations.Remove(Literal.Duration.Gtd);


                    if (OrderTypes.Count > 0)
                        SelectedOrderType = OrderTypes[0];

                    if (ProdList.Count > 0)
                        SelectedProduct = ProdList[0];

                    if (OrderDurations.Count > 0)
                        SelectedOrdDur = OrderDurations[0];

                    // The transaction type is replaced only when the current one is empty or not
                    // valid for the new exchange. Switching between exchanges that share the type
                    // keeps the user's choice.
                    if (TransTypes.Count > 0)
                    {
                        if (string.IsNullOrEmpty(SelectedTransType) ||
                            !TransTypes.Contains(SelectedTransType))
                        {
                            SelectedTransType = TransTypes[0];
                        }
                    }

                    // Steps that touch the window run only after initOrdWin. Before that, only the
                    // lists are refreshed.
                    if (mBlockbasktWinRef != null)
                    {
                        mBlockbasktWinRef.clientSearchBox.SetExchange(Exchange);
                        loadCustFirmData(Exchange);
                        // MCX marks the quantity box as logged-in-lots. Every other exchange
                        // clears the flag.
                        mBlockbasktWinRef.txtQty.IsLoggedExch = Exchange == Exchanges.MCX ? true : false;
                    }

                    // The first dealer code becomes the default when any exist. With an empty
                    // list, Exch_Pcode keeps its previous value.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(Exchange);

                    if (ExchPcodeList.Count > 0)
                        Exch_Pcode = ExchPcodeList[0];

                }
                catch { }
            }
        }

        /// <summary>
        /// For the UFT exchange the chosen transaction type is returned unchanged. Every other
        /// exchange reduces it to plain buy or sell from IsBuy, a flag separate from
        /// SelectedTransType.
        /// </summary>
        public string? gettTransType()
        {
            if (Exchange == Exchanges.UFT)
                return SelectedTransType;

            return IsBuy ? Literal.TransTypeBuy : Literal.TransTypeSell;
        }

        public string? AccountId
        {
            get => mAcctId;
            set
            {
                if (string.Equals(mAcctId, value, StringComparison.Ordinal))
                    return;
                mAcctId = value;
                OnPropertyChanged(nameof(AccountId));
            }

        }

        public string CustFirm
        {
            get => mCustFirm;
            set
            {
                if (string.Equals(mCustFirm, value, StringComparison.Ordinal))
                    return;
                mCustFirm = value;
                OnPropertyChanged(nameof(CustFirm));
            }
        }

        public List<string>? ProdList
        {
            get => mProdList;
            set
            {
                if (Equals(mProdList, value))
                    return;
                mProdList = value;
                OnPropertyChanged(nameof(ProdList));
            }
        }

        public string SelectedProduct
        {
            get => mSelectedProduct;
            set
            {
                if (string.Equals(mSelectedProduct, value, StringComparison.Ordinal))
                    return;
                mSelectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        public ObservableCollection<string> OrderTypes
        {
            get => mOrderTypes;
            set
            {
                if (Equals(mOrderTypes, value))
                    return;
                mOrderTypes = value;
                OnPropertyChanged(nameof(OrderTypes));
            }
        }

        public ObservableCollection<string> OrderDurations
        {
            get => mOrderDurations;
            set
            {
                if (Equals(mOrderDurations, value))
                    return;
                mOrderDurations = value;
                OnPropertyChanged(nameof(OrderDurations));
            }
        }

        public List<string>? TransTypes
        {
            get => mTransTypes;
            set
            {
                if (Equals(mTransTypes, value))
                    return;
                mTransTypes = value;
                OnPropertyChanged(nameof(TransTypes));
            }
        }

        public string? SelectedTransType
        {
            get => mSelectedTransType;
            set
            {
                if (string.Equals(mSelectedTransType, value, StringComparison.Ordinal))
                    return;
                mSelectedTransType = value;
                OnPropertyChanged(nameof(SelectedTransType));
                // Outside Modify mode, a new transaction type re-filters the client search box and
                // reloads the participant codes for the selected client. In Modify mode these
                // steps are skipped, so the account and code loaded from the row are not replaced.
                if (mSelectedTransType != null && Exchange != null && DefBtnText != Literal.Modify)
                {
                    mBlockbasktWinRef?.clientSearchBox?.ApplyFilter(Exchange, mSelectedTransType);

                    updateExchToPcode();
                }
            }
        }

        public string? SelectedOrderType
        {
            get => mSelectedOrderType;
            set
            {
                if (string.Equals(mSelectedOrderType, value, StringComparison.Ordinal))
                    return;
                mSelectedOrderType = value;
                OnPropertyChanged(nameof(SelectedOrderType));
            }
        }
        public string? SelectedOrdDur
        {
            get => mSelectedOrdDur;
            set
            {
                if (string.Equals(mSelectedOrdDur, value, StringComparison.Ordinal))
                    return;
                mSelectedOrdDur = value;
                OnPropertyChanged(nameof(SelectedOrdDur));
            }
        }

        public string Price
        {
            get => mPrice;
            set
            {
                if (string.Equals(mPrice, value, StringComparison.Ordinal))
                    return;
                mPrice = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        public string TriggerPrice
        {
            get => mTriggerPrice;
            set
            {
                if (string.Equals(mTriggerPrice, value, StringComparison.Ordinal))
                    return;
                mTriggerPrice = value;
                OnPropertyChanged(nameof(TriggerPrice));
            }
        }

        public int dupCount
        {
            get => mdupCount;
            set
            {
                if (mdupCount == value)
                    return;
                mdupCount = value;
                OnPropertyChanged(nameof(dupCount));
            }
        }


        public long Qty
        {
            get => mQty;
            set
            {
                if (mQty == value)
                    return;
                mQty = value;
                OnPropertyChanged(nameof(Qty));
            }
        }

        public string TextRemarks
        {
            get => mTextRemarks;
            set
            {
                if (string.Equals(mTextRemarks, value, StringComparison.Ordinal))
                    return;
                mTextRemarks = value;
                OnPropertyChanged(nameof(TextRemarks));
            }
        }

        public string WinTittle
        {
            get => mWinTittle;
            set
            {
                if (string.Equals(mWinTittle, value, StringComparison.Ordinal))
                    return;
                mWinTittle = value;
                OnPropertyChanged(nameof(WinTittle));
            }
        }

        public bool IsBuy
        {
            get => mIsBuy;
            set
            {
                if (mIsBuy == value)
                    return;
                mIsBuy = value;
                OnPropertyChanged(nameof(IsBuy));
            }
        }
        public bool IsAmoBasketWindow
        {
            get => mbIsAmoBskWin;
            set
            {
                if (mbIsAmoBskWin == value)
                    return;
                mbIsAmoBskWin = value;
                OnPropertyChanged(nameof(IsAmoBasketWindow));
            }
        }

        public ObservableCollection<BasketItemData>? SelectedBsktItems
        {
            get => mlstSelectedBsktItems;
            set
            {
                if (Equals(mlstSelectedBsktItems, value))
                    return;
                mlstSelectedBsktItems = value;
                OnPropertyChanged(nameof(SelectedBsktItems));
            }
        }

        public BasketItemData? SelectedBsktItem
        {
            get => mBsktItemData;
            set
            {
                if (Equals(mBsktItemData, value))
                    return;
                mBsktItemData = value;
                OnPropertyChanged(nameof(SelectedBsktItem));
            }
        }

        public BasketItemData? curSelectedBsktItem
        {
            get => mBsktItemData_cur;
            set
            {
                if (Equals(mBsktItemData_cur, value))
                    return;
                mBsktItemData_cur = value;
                OnPropertyChanged(nameof(curSelectedBsktItem));
            }
        }

        public BasketItemData? ModifyItem
        {
            get => mModifyItem;
            set
            {
                if (Equals(mModifyItem, value))
                    return;
                mModifyItem = value;
                OnPropertyChanged(nameof(ModifyItem));
            }
        }
        public RelayCommand cmdClickOptimizeBasket
        {
            get => mCmdClickOptimizeBasket;
            set
            {
                if (Equals(mCmdClickOptimizeBasket, value))
                    return;
                mCmdClickOptimizeBasket = value;
                OnPropertyChanged(nameof(cmdClickOptimizeBasket));
            }
        }
        public RelayCommand cmdClickBasketOrderMargin
        {
            get => mCmdClickBasketOrderMargin;
            set
            {
                if (Equals(mCmdClickBasketOrderMargin, value))
                    return;
                mCmdClickBasketOrderMargin = value;
                OnPropertyChanged(nameof(cmdClickBasketOrderMargin));
            }
        }
        public RelayCommand cmdAddToBasket
        {
            get => mCmdAddToBasket;
            set
            {
                if (Equals(mCmdAddToBasket, value))
                    return;
                mCmdAddToBasket = value;
                OnPropertyChanged(nameof(cmdAddToBasket));
            }
        }

        public RelayCommand cmdClearBaskets
        {
            get => mCmdClearBaskets;
            set
            {
                if (Equals(mCmdClearBaskets, value))
                    return;
                mCmdClearBaskets = value;
                OnPropertyChanged(nameof(cmdClearBaskets));
            }
        }

        public RelayCommand cmdPlaceBasket
        {
            get => mCmdPlaceBasket;
            set
            {
                if (Equals(mCmdPlaceBasket, value))
                    return;
                mCmdPlaceBasket = value;
                OnPropertyChanged(nameof(cmdPlaceBasket));
            }
        }
        public RelayCommand cmdImportBasket
        {
            get => mCmdImportBasket;
            set
            {
                if (Equals(mCmdImportBasket, value))
                    return;
                mCmdImportBasket = value;
                OnPropertyChanged(nameof(cmdImportBasket));
            }
        }
        public RelayCommand cmdExportBasket
        {
            get => mCmdExportBasket;
            set
            {
                if (Equals(mCmdExportBasket, value))
                    return;
                mCmdExportBasket = value;
                OnPropertyChanged(nameof(cmdExportBasket));
            }
        }
        public RelayCommand cmdCheckAll
        {
            get => mCmdCheckAll;
            set
            {
                if (Equals(mCmdCheckAll, value))
                    return;
                mCmdCheckAll = value;
                OnPropertyChanged(nameof(cmdCheckAll));
            }
        }
        public RelayCommand cmdDeleteBasket
        {
            get => mCmdDeleteBasket;
            set
            {
                if (Equals(mCmdDeleteBasket, value))
                    return;
                mCmdDeleteBasket = value;
                OnPropertyChanged(nameof(cmdDeleteBasket));
            }
        }

        public RelayCommand cmdUnCheckAll
        {
            get => mCmdUnCheckAll;
            set
            {
                if (Equals(mCmdUnCheckAll, value))
                    return;
                mCmdUnCheckAll = value;
                OnPropertyChanged(nameof(cmdUnCheckAll));
            }
        }
        public RelayCommand cmdMinimizeBskt
        {
            get => mCmdMinimizeBsk;
            set
            {
                if (Equals(mCmdMinimizeBsk, value))
                    return;
                mCmdMinimizeBsk = value;
                OnPropertyChanged(nameof(cmdMinimizeBskt));
            }
        }

        public RelayCommand cmdCloseBskt
        {
            get => mCmdCloseBsk;
            set
            {
                if (Equals(mCmdCloseBsk, value))
                    return;
                mCmdCloseBsk = value;
                OnPropertyChanged(nameof(cmdCloseBskt));
            }
        }

        public RelayCommand cmdMaximizeBskt
        {
            get => mCmdMaximizeBsk;
            set
            {
                if (Equals(mCmdMaximizeBsk, value))
                    return;
                mCmdMaximizeBsk = value;
                OnPropertyChanged(nameof(cmdMaximizeBskt));
            }
        }

        public RCommand<object> cmdPrefOnPrice
        {
            get => mCmdPrefOnPrice;
            set
            {
                if (Equals(mCmdPrefOnPrice, value))
                    return;
                mCmdPrefOnPrice = value;
                OnPropertyChanged(nameof(cmdPrefOnPrice));
            }
        }
        /// <summary>
        /// Fetched from the store on every read; no change notification is raised for it.
        /// </summary>
        public ImageSource? appIcon => NorenStores.GetAppIcon();
        public bool EnablePlaceBtn
        {
            get => mEnablePlaceBtn;
            set
            {
                if (mEnablePlaceBtn == value)
                    return;
                mEnablePlaceBtn = value;
                OnPropertyChanged(nameof(EnablePlaceBtn));
            }
        }
        public bool bIsAddBskt
        {
            get => mbIsAddBskWin;
            set
            {
                if (mbIsAddBskWin == value)
                    return;
                mbIsAddBskWin = value;
                OnPropertyChanged(nameof(bIsAddBskt));
            }
        }
        public string DefBtnText
        {
            get => mDefBtnText;
            set
            {
                if (string.Equals(mDefBtnText, value, StringComparison.Ordinal))
                    return;
                mDefBtnText = value;
                OnPropertyChanged(nameof(DefBtnText));
            }
        }

        public string mktProtPerc
        {
            get => mmktProtPerc;
            set
            {
                if (string.Equals(mmktProtPerc, value, StringComparison.Ordinal))
                    return;
                mmktProtPerc = value;
                OnPropertyChanged(nameof(mktProtPerc));
            }
        }

        public bool IsCli
        {
            get => mIsCli;
            set
            {
                if (mIsCli == value)
                    return;
                mIsCli = value;
                OnPropertyChanged(nameof(IsCli));
            }
        }
        public bool IsPro
        {
            get => mIsPro;
            set
            {
                if (mIsPro == value)
                    return;
                mIsPro = value;
                OnPropertyChanged(nameof(IsPro));
            }
        }

        public ObservableCollection<string> srcCustFirm
        {
            get => msrcCustFirm!;
            set
            {
                if (Equals(msrcCustFirm, value))
                    return;
                msrcCustFirm = value;
                OnPropertyChanged(nameof(srcCustFirm));
            }
        }

        public string selectedPcode
        {
            get => mSelectedPcode;
            set
            {
                if (string.Equals(mSelectedPcode, value, StringComparison.Ordinal))
                    return;
                mSelectedPcode = value;
                OnPropertyChanged(nameof(selectedPcode));
            }
        }

        public bool IsCliSet
        {
            get => mIsCliSet;
            set
            {
                if (mIsCliSet == value)
                    return;
                mIsCliSet = value;
                OnPropertyChanged(nameof(IsCliSet));
            }
        }

        public string selectedCliSet
        {
            get => mSelCliSet;
            set
            {
                if (string.Equals(mSelCliSet, value, StringComparison.Ordinal))
                    return;
                mSelCliSet = value;
                OnPropertyChanged(nameof(selectedCliSet));
            }
        }

        /// <summary>
        /// Read from user data on every get, with no change notification. A binding sees new group
        /// names only when it reads the property again.
        /// </summary>
        public ObservableCollection<string> cliGrpNames
        {
            get => NorenStores.userData.get_ClientGroupNames();
        }

        public ObservableCollection<string> ExchPcodeList
        {
            get => mExchPcodeList!;
            set
            {
                if (Equals(mExchPcodeList, value))
                    return;
                mExchPcodeList = value;
                OnPropertyChanged(nameof(ExchPcodeList));
            }
        }

        public string? Exch_Pcode
        {
            get => mExch_Pcode;
            set
            {
                if (string.Equals(mExch_Pcode, value, StringComparison.Ordinal))
                    return;
                mExch_Pcode = value;
                OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        public bool IsCheckMarginClicked
        {
            get => mIsCheckMarginClicked;
            set
            {
                if (mIsCheckMarginClicked == value)
                    return;
                mIsCheckMarginClicked = value;
                OnPropertyChanged(nameof(IsCheckMarginClicked));
            }
        }

        public bool IsBasketMarginVisible
        {
            get => mIsBasketMarginVisible;
            set
            {
                if (mIsBasketMarginVisible == value)
                    return;
                mIsBasketMarginVisible = value;
                OnPropertyChanged(nameof(IsBasketMarginVisible));
            }
        }
        public DateTime dateTime
        {
            get => dt;
            set
            {
                if (DateTime.Equals(dt, value))
                    return;
                dt = value;
                OnPropertyChanged(nameof(dateTime));
            }
        }
        public string ReqMsg
        {
            get => mReqMsg;
            set
            {
                if (string.Equals(mReqMsg, value, StringComparison.Ordinal))
                    return;
                mReqMsg = value;
                OnPropertyChanged(nameof(ReqMsg));
            }
        }

        public string StatusRemarks
        {
            get => mStatusRemarks;
            set
            {
                if (string.Equals(mStatusRemarks, value, StringComparison.Ordinal))
                    return;
                mStatusRemarks = value;
                OnPropertyChanged(nameof(StatusRemarks));
            }
        }
        public string StatusRequiredMargin
        {
            get => mStatusRequiredMargin;
            set
            {
                if (string.Equals(mStatusRequiredMargin, value, StringComparison.Ordinal))
                    return;
                mStatusRequiredMargin = value;
                OnPropertyChanged(nameof(StatusRequiredMargin));
            }
        }
        public string StatusTotalMargin
        {
            get => mStatusTotalMargin;
            set
            {
                if (string.Equals(mStatusTotalMargin, value, StringComparison.Ordinal))
                    return;
                mStatusTotalMargin = value;
                OnPropertyChanged(nameof(StatusTotalMargin));
            }
        }

        public string StatusPostTradeMargin
        {
            get => mStatusPostTradeMargin;
            set
            {
                if (string.Equals(mStatusPostTradeMargin, value, StringComparison.Ordinal))
                    return;
                mStatusPostTradeMargin = value;
                OnPropertyChanged(nameof(StatusPostTradeMargin));
            }
        }

        public System.Windows.Media.Brush StatusBar_Color
        {
            get => mStatusBar_Color;
            set
            {
                if (Equals(mStatusBar_Color, value))
                    return;
                mStatusBar_Color = value;
                OnPropertyChanged(nameof(StatusBar_Color));
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Resets the entry form: NSE, Add mode, quantity 1, blank prices and protection, remarks
        /// set to today's day and month, and no selected file. When bud is true, all basket rows
        /// and their subscriptions are removed as well. When false, the rows stay.
        /// </summary>
        public void clearOrderEntryFields(bool bud)
        {
            if (bud)
            {
                ClearBasketList();
            }
            // Assigning empty first forces the Exchange setter to reload its lists even when the
            // exchange is already NSE.
            Exchange = string.Empty;

            Exchange = Exchanges.NSE;
            winTypeChanged(BasketWinType.Add);

            dupCount = 0;
            Qty = 1;
            Price = Literal.BlankTxt;
            TriggerPrice = Literal.BlankTxt;
            mktProtPerc = Literal.BlankTxt;
            TextRemarks = getFormatedDt();

            // The blank path records no selection and imports nothing. Index -1 removes the
            // highlight from the file list.
            selectedFilePath = string.Empty;
            mBlockbasktWinRef!.gspanel_filedir.SelectedIndex = -1;

            if (OrderDurations.Count > 0)
                SelectedOrdDur = OrderDurations[0];

            mBlockbasktWinRef!.uftmtfWatchList.ResetWatchScrip();
            mBlockbasktWinRef!.clientSearchBox.ResetToDefault();
            mBlockbasktWinRef!.clientSearchBox.ApplyFilter(Exchange, SelectedTransType!);
            loadCustFirmData(Exchange);

            UFT_Helper.SetWindowIcon(mBlockbasktWinRef.btnWatchList, mBlockbasktWinRef.imgWatchList, mBlockbasktWinRef.wmin_dock);

            // CurrentScrip may already be null here; UpdateMarketWatchUI returns at once in that
            // case.
            UpdateMarketWatchUI(CurrentScrip!);
            mBlockbasktWinRef!.uftmtfWatchList.Focus();

            // PriceType1, PriceType2, PriceType3 and GTD are removed if present, so a reset form
            // offers none of them whatever the earlier steps added.
            if (OrderTypes.Contains(Literal.PriceType1))
                OrderTypes.Remove(Literal.PriceType1);
            if (OrderTypes.Contains(Literal.PriceType2))
                OrderTypes.Remove(Literal.PriceType2);
            if (OrderTypes.Contains(Literal.PriceType3))
                OrderTypes.Remove(Literal.PriceType3);

            if (OrderDurations.Contains(Literal.Duration.Gtd))
                OrderDurations.Remove(Literal.Duration.Gtd);

            updateStatusBar();
        }

        /// <summary>
        /// Each row's market data subscription, keyed by the window's hash code, is released before
        /// the rows are cleared. After Clear the rows, and so their scrips, could no longer be
        /// reached. Needs initOrdWin to have run.
        /// </summary>
        private void ClearBasketList()
        {
            foreach (var item in BasketsList)
            { 
                MarketWatchStore.UpdateSubscription(item.mwScripInfo, mBlockbasktWinRef!.GetHashCode(), false, false);
            }

            BasketsList.Clear();
        }

        /// <summary>
        /// Add restores the default button text and title, clears ModifyItem and re-enables
        /// placing. Modify captures SelectedBsktItem as ModifyItem, turns off client-set mode and
        /// disables placing while the row is edited. Both modes reset the check-margin flag.
        /// </summary>
        public void winTypeChanged(BasketWinType winType)
        {
            menuWinType = winType;
            switch (winType)
            {
                case BasketWinType.Add:
                    bIsAddBskt = true;
                    ModifyItem = null;
                    EnablePlaceBtn = true;
                    DefBtnText = "ADD";
                    WinTittle = "Block Basket Order";
                    break;

                case BasketWinType.Modify:
                    IsCliSet = false;

                    bIsAddBskt = false;
                    ModifyItem = SelectedBsktItem;
                    EnablePlaceBtn = false;
                    DefBtnText = Literal.Modify;
                    WinTittle = "Modify Basket Order";
                    break;
            }
            IsCheckMarginClicked = false;
        }

        internal void AddToWatchList(object item)
        {
            MarketWatchItem? _scrip = null;
            // A null item means the row currently selected in the market watch. A non-null item
            // that is not a MarketWatchItem becomes null and ends the call.
            if (item is null)
            {
                _scrip = UFT_Helper.GetSelMwItem(false);
            }
            else
            {
                _scrip = item as MarketWatchItem;
            }
            if (_scrip is null)
                return;


            // A scrip whose OptionType is FUT is replaced by the scrip of its first spread leg. If
            // that leg is not found, the form is left unchanged.
            if (_scrip.ScripInfo.OptionType == Literal.FUT)
            {
                _scrip = ScripsStore.GetByTradingSymbol(
                    _scrip.Exchange, _scrip.ScripInfo.SpreadTradingSymbolLeg1);
                if (_scrip is null)
                    return;
            }

            Exchange = _scrip.Exchange;

            mBlockbasktWinRef!.uftmtfWatchList.SetScrip(
                _scrip.Exchange,
                _scrip.Token,
                true);

            // The fields are filled through the helper with a 400 ms wait on the STA thread. The
            // buy side takes the best ask and the sell side the best bid. For PriceType2 and
            // PriceType3 the price is then blanked again, so those types start with no price.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(400, () =>
            {
                UpdateMarketWatchUI(_scrip);
                var isBuy = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
                Price = isBuy == true ? UFT_Helper.GetPriceAsDouble(_scrip.AskPrice1, _scrip.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(_scrip.BidPrice1, _scrip.ScripInfo.PreciPoints).ToString();
                DataValidator.SetDefaultQty(isBuy, mBlockbasktWinRef!.txtQty, mBlockbasktWinRef.txtPrice, _scrip, mBlockbasktWinRef, true, false);

                if (SelectedOrderType == Literal.PriceType3 || SelectedOrderType == Literal.PriceType2)
                {
                    Price = Literal.BlankTxt;
                }
            });
        }

        /// <summary>
        /// Loads the participant code list for an exchange and account, then picks one code.
        /// Without acctId, the client selected in the search box is used. Without pcode, the
        /// DefaultPcodeKey setting decides: 2 selects CP when CP is an enabled segment, 3 selects
        /// PM when PI is enabled, and otherwise the first list entry is taken, so the list must not
        /// be empty. A given pcode maps CP to CP and PI to PM, and any other value is kept as is.
        /// </summary>
        private void loadCustFirmData(string exch, string? acctId = null, string? pcode = null)
        {
            if (mBlockbasktWinRef == null)
                return;
            if (acctId == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, mBlockbasktWinRef!.clientSearchBox!.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, acctId!);
            }

            if (pcode == null)
            {
                var temp_it = NorenStores.settingsStore.GetValue(UFTConstants.DefaultPcodeKey, 0);
                if (temp_it == 2 && NorenStores.userData.EnabledSegSet.Contains(Literal.CP))
                {
                    selectedPcode = Literal.CP;
                    return;
                }
                else if (temp_it == 3 && NorenStores.userData.EnabledSegSet.Contains(Literal.PI))
                {
                    selectedPcode = Literal.PM;
                    return;
                }

                selectedPcode = srcCustFirm[0];
            }
            else
            {
                if (pcode == Literal.CP)
                {
                    selectedPcode = Literal.CP;
                }
                else if (pcode == Literal.PI)
                {
                    selectedPcode = Literal.PM;
                }
                else
                {
                    selectedPcode = pcode!;
                }
            }
        }

        /// <summary>
        /// Puts the form on NSE buy with no watch scrip. Focus moves to the index chart control
        /// after a 150 ms wait on the STA thread.
        /// </summary>
        internal void cmdOptBasket()
        {
            SelectedTransType = Literal.TransTypeBuy;
            Exchange = Exchanges.NSE;
            mBlockbasktWinRef!.uftmtfWatchList.ResetWatchScrip();
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, () =>
            {
                mBlockbasktWinRef!.cmchart_index.Focus();
            });
        }

        public bool UpdateScripInfoInputs(MarketWatchItem mScrip,
            bool isBuy)
        {
            // Only NSE and BSE scrips are accepted; any other exchange returns false and changes
            // nothing. An NSE scrip that is not a future is swapped for the futures contract of
            // the same symbol before use.
            if (mScrip.Exchange != Exchanges.NSE && mScrip.Exchange != Exchanges.BSE) return false;
            if (mScrip.Exchange == Exchanges.NSE && mScrip.ScripInfo.InstrumentName != InstrumentNames.FUTURES)
            {
                mScrip = ScripsStore.GetDerivative(mScrip.Exchange, InstrumentNames.FUTURES, mScrip.ScripInfo.SymbolName, null, null, null, false);
            }


            // Assigning empty first forces the list reload even when the exchange does not change.
            Exchange = string.Empty;
            Exchange = mScrip.Exchange!;
            mBlockbasktWinRef!.uftmtfWatchList.UpdateWatchListData(mScrip.Trading_Symbol!);
            UpdateMarketWatchUI(mScrip);

            if (OrderTypes.Count > 0)
                SelectedOrderType = OrderTypes[0];

            // An empty price stays blank. Otherwise, when the quantity box is enabled, the price
            // is refreshed to the ask for a buy or the bid for a sell.
            if (string.IsNullOrEmpty(Price))
                Price = Literal.BlankTxt;
            else if (mBlockbasktWinRef.txtQty.IsEnabled)
            {
                Price = isBuy ? UFT_Helper.GetPriceAsDouble(mScrip.AskPrice1, mScrip.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(mScrip.BidPrice1, mScrip.ScripInfo.PreciPoints).ToString();
            }

            DataValidator.SetDefaultQty(isBuy, mBlockbasktWinRef.txtQty, mBlockbasktWinRef.txtPrice, mScrip, mBlockbasktWinRef, true, true);
            // The form switches to Add mode. The default account for this exchange and side is
            // chosen, shown in the search box, and its participant codes are loaded.
            winTypeChanged(BasketWinType.Add);
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange!, gettTransType()!);
            mBlockbasktWinRef!.clientSearchBox.SetAccount(AccountId, true, Exchange!);
            loadCustFirmData(Exchange!, AccountId);
            mBlockbasktWinRef!.txtPrice.Focus();

            return true;
        }

        public bool UpdateWatchListData(HoldingsItem? holding,
            bool IsBuy, string exch)
        {
            // A buy uses the NSE item, then the BSE item, and returns true even when the holding
            // has neither. A sell picks the item matching exch, falls back to NSE and then BSE,
            // and returns false if none exists.
            if (holding == null)
                return false;
            if(IsBuy)
            {
                if(holding.NSEmwItem != null)
                {
                    UpdateScripInfoInputs(holding.NSEmwItem, IsBuy);
                }
                else if (holding.BSEmwItem != null)
                {
                    UpdateScripInfoInputs(holding.BSEmwItem, IsBuy);
                }
            }
            else
            {
                MarketWatchItem? _scrip = null;
                if (exch == Exchanges.NSE)
                {
                    _scrip = holding.NSEmwItem;
                }
                else if (exch == Exchanges.BSE)
                {
                    _scrip = holding.BSEmwItem;
                }
                else if (holding.NSEmwItem != null)
                {
                    _scrip = holding.NSEmwItem;
                }
                else if (holding.BSEmwItem != null)
                {
                    _scrip = holding.BSEmwItem;
                }

                if (_scrip != null)
                {
                    UpdateMarketWatchUI(_scrip);

                    Exchange = string.Empty;
                    Exchange = _scrip.Exchange;
                    mBlockbasktWinRef!.uftmtfWatchList.UpdateWatchListData(_scrip.Trading_Symbol);
                    SelectedProduct = holding.Product;
                    SelectedOrderType = Literal.PriceType.Market;
                    // The sellable quantity adds every holding bucket and subtracts what is
                    // already used. For example, 100 held plus 20 in T1 minus 30 used gives 90.
                    // The cast to long drops any fraction.
                    double sellQty = holding.HoldingQty + holding.DPHoldingsQty + holding.BenHoldingsQty + holding.T1HoldingQty+ holding.UnPledgedQty - holding.UsedQty;
                    Qty = (long)sellQty;
                    Price = _scrip.BidPrice1.ToString();
                    AccountId = holding.AcctId;
                    mBlockbasktWinRef!.txtPrice.Focus();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the symbol, quantity and price of an existing order into the form. The account is
        /// the default for the exchange and side, not the order's own.
        /// </summary>
        public bool UpdateWatchListData(OrderBookItem item)
        {
            CurrentScrip = null;
            UpdateMarketWatchUI(item.mwItem);
            Exchange = string.Empty;
            Exchange = item.Exchange;
            mBlockbasktWinRef!.uftmtfWatchList.UpdateWatchListData(item.TradingSymbol);
            Qty = item.Quantity;
            Price = item.Price.ToString();
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, gettTransType());
            mBlockbasktWinRef!.clientSearchBox.SetAccount(AccountId, true, Exchange);
            loadCustFirmData(Exchange, AccountId);
            mBlockbasktWinRef!.txtPrice.Focus();
            return true;
        }

        public bool UpdateWatchListData(PositionsItem item, bool IsBuy)
        {
            // CurrentScrip is cleared first, so a position without a scrip leaves the form with
            // none and the call returns false.
            CurrentScrip = null;
            UpdateMarketWatchUI(item.mwItem);
            if (item.mwItem == null)
                return false;

            Exchange = string.Empty;
            Exchange = item.mwItem.Exchange;
            mBlockbasktWinRef!.uftmtfWatchList.UpdateWatchListData(item.mwItem.Trading_Symbol);

            // Buying against a short position or selling against a long one fills the full open
            // quantity; for example, NetQty -50 with IsBuy true gives 50. Any other case gives one
            // lot, entered as 1 when the exchange counts in lots and as LotSize otherwise.
            double InputQty = 0;
            if (IsBuy && item.NetQty < 0)
            {
                InputQty = Math.Abs(item.NetQty);
            }
            else if (!IsBuy && item.NetQty > 0)
            {
                InputQty = Math.Abs(item.NetQty);
            }
            else if (ExchangePref.IsExchLoggedInLots(item.mwItem.ScripInfo.Exchange))
            {
                InputQty = 1;
            }
            else
            {
                InputQty = item.mwItem.ScripInfo.LotSize;
            }

            Qty = (long)InputQty;
            Price = IsBuy == true ? UFT_Helper.GetPriceAsDouble(item.mwItem.AskPrice1, item.mwItem.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(item.mwItem.BidPrice1, item.mwItem.ScripInfo.PreciPoints).ToString();
            AccountId = item.AcctId;
            SelectedProduct = item.Product;
            mBlockbasktWinRef!.txtPrice.Focus();
            return true;
        }

        private void addSingleOrder(BasketItemData item)
        {
            try
            {
                if (item == null) return;
                // Rows are added only in client-set mode. Otherwise the call returns without
                // adding anything or telling the user.
                if (!IsCliSet) return;

                // The basket limit is checked before the loop and again for each account. A group
                // larger than the remaining room is therefore cut off exactly at the limit, with a
                // warning.
                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                        BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                {
                    UFT_Helper.ShowMessageBox(
                            this.mBlockbasktWinRef!,
                            UFT_Lang.LangStr("Title.MessageBox"),
                            $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                            iconType: MilaBex.NorenConstants.IconType.Warning);
                    return;
                }

                // Each group entry has the form account|multiplier. Part 0 becomes the row's
                // account and the form quantity is multiplied by part 1. For example, entries A|2
                // and B|3 with quantity 10 give rows of 20 and 30.
                foreach (string acList in NorenStores.userData.ClientGroups[selectedCliSet])
                {
                    BasketItemData obj = new BasketItemData();
                    obj.Product = item.Product;
                    obj.CustFirm = CP;
                    string[] account = acList.Split('|');
                    obj.AccountId = account[0];
                    obj.TransType = item.TransType;
                    obj.PriceType = item.PriceType;
                    obj.QtyToFill = item.QtyToFill * GeneralConvertor.ConvertStringToLong(account[1]);
                    obj.PriceToFill = item.PriceToFill;
                    obj.TriggerPrice = item.TriggerPrice;
                    obj.OrdDuration = item.OrdDuration;
                    obj.Remarks = item.Remarks;
                    obj.MktProtPerc = item.MktProtPerc;
                    obj.Group = item.Group;
                    obj.mwScripInfo = item.mwScripInfo;

                    if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                            BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                    {
                        UFT_Helper.ShowMessageBox(
                                this.mBlockbasktWinRef!,
                                UFT_Lang.LangStr("Title.MessageBox"),
                                $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                                iconType: MilaBex.NorenConstants.IconType.Warning);
                        break;
                    }

                    BasketsList.Add(obj);
                     // Copies of this account's row follow it directly, so with dupCount 2 each
                     // account contributes three rows in sequence.
                     checkDupCount(obj);
                    updateStatusBar();

                }

            }
            catch (Exception )
            {
                // Any exception ends the loop over accounts and is only logged. Rows added before
                // the failure stay in the basket.
                UFT_Helper.ShowLogMessage("Add To Basket - Failed !!!");
            }
        }
        /// <summary>
        /// Adds dupCount copies of item with the same account and values. It returns at once when
        /// dupCount is 0 or the basket is full, and stops early if the limit is reached partway
        /// through.
        /// </summary>
        private void checkDupCount(BasketItemData item)
        {
            if (dupCount == 0)
                return;
            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                            BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(
                    this.mBlockbasktWinRef!,
                    UFT_Lang.LangStr("Title.MessageBox"),
                    $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                    iconType: MilaBex.NorenConstants.IconType.Warning);
                return;
            }

            // The copies are added under one update lock so the grid refreshes once.
            if (!BasketsList.IsLockUpdate)
                BasketsList.BeginUpdate();

            for (int i = 0; i < dupCount; i++)
            {
                BasketItemData obj = new BasketItemData();
                obj.Product = item.Product;
                obj.CustFirm = item.CustFirm;
                obj.AccountId = item.AccountId;
                obj.TransType = item.TransType; 
                obj.PriceType = item.PriceType;
                obj.QtyToFill = item.QtyToFill;
                obj.PriceToFill = item.PriceToFill;
                obj.TriggerPrice = item.TriggerPrice;
                obj.OrdDuration = item.OrdDuration;
                obj.Remarks = item.Remarks;
                obj.MktProtPerc = item.MktProtPerc;
                obj.Group = item.Group;
                obj.mwScripInfo = item.mwScripInfo;

                if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                            BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                {
                    UFT_Helper.ShowMessageBox(
                        this.mBlockbasktWinRef!,
                        UFT_Lang.LangStr("Title.MessageBox"),
                        $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                        iconType: MilaBex.NorenConstants.IconType.Warning);
                    break;
                }

                BasketsList.Add(obj);
            }

            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();
        }

        public void showSingleBasketOrder()
        {
            // Loads the selected row into the form in Modify mode. Nothing happens when no row is
            // selected.
            if (SelectedBsktItem == null)
                return;
            winTypeChanged(BasketWinType.Modify);

            UpdateMarketWatchUI(SelectedBsktItem?.mwScripInfo!);
            IsCli = true;

            mBlockbasktWinRef!.clientSearchBox.ResetToDefault();
            // The exchange is set before the other fields because its setter reloads the lists and
            // selects their first entries. Setting it later would overwrite the row's product,
            // order type and duration.
            Exchange = SelectedBsktItem.Exchange;
            SelectedProduct = SelectedBsktItem.Product;
            SelectedOrderType = SelectedBsktItem.PriceType;
            // In Modify mode this assignment skips the client re-filtering that the setter does in
            // Add mode.
            SelectedTransType = SelectedBsktItem.TransType;
            SelectedOrdDur = SelectedBsktItem.OrdDuration;
            Qty = SelectedBsktItem.QtyToFill;
            Price = SelectedBsktItem.PriceToFill.ToString();
            TriggerPrice = SelectedBsktItem.TriggerPrice.ToString();
            TextRemarks = SelectedBsktItem.Remarks;
            mktProtPerc = SelectedBsktItem.MktProtPerc.ToString();

            mBlockbasktWinRef!.uftmtfWatchList.SetScrip(SelectedBsktItem.mwScripInfo?.Exchange!, SelectedBsktItem.mwScripInfo?.Token!, true);
            // PRO rows keep the dealer code in AccountId, so it goes to Exch_Pcode. Other rows
            // restore the client account, load its codes and then select CP or PM to match the
            // row.
            if (SelectedBsktItem.CustFirm != Literal.PRO)
            {
                IsCli = true;
                mBlockbasktWinRef!.clientSearchBox.SetAccount(SelectedBsktItem.AccountId, true, Exchange!);
                loadCustFirmData(Exchange!, SelectedBsktItem.AccountId);

                if (SelectedBsktItem.CustFirm == Literal.CP)
                {
                    selectedPcode = Literal.CP;
                }
                else if (SelectedBsktItem.CustFirm == Literal.PM)
                {
                    selectedPcode = Literal.PM;
                }
            }
            else
            {
                IsPro = true;
                Exch_Pcode = SelectedBsktItem.AccountId;
            }

            updateStatusBar();
        }
        /// <summary>
        /// Resets the form without touching the rows, then asks before removing the rows. Any
        /// pending update lock is released first so the grid can refresh.
        /// </summary>
        private void cmdClearBasketsMeth()
        {
            dupCount = 0;

            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();

            clearOrderEntryFields(false);
            if (BasketsList.Count > 0)
            {
                var result = UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Clear.Msg"), MsgBoxButtons.YesNo, IconType.Question);
                if (result == 1)
                {
                    ClearBasketList();
                }
            }
            updateStatusBar();
        }

        public void cmdPlaceBasketMeth()
        {
            int QS = 0;
            bool IsFirst;
            int usrDelay = NorenStores.userData.BasketPlaceDelay;
            IsFirst = false;
            bool hasError = false;

            // An empty basket only shows a message and leaves the place button enabled.
            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"),
                    UFT_Lang.LangStr("Basket.NoItems"), iconType: NorenConstants.IconType.Information);
                return;
            }

            // This check uses strictly greater, so a basket exactly at the limit can still be
            // placed.
            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                            BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(
                        this.mBlockbasktWinRef!,
                        UFT_Lang.LangStr("Title.MessageBox"),
                        $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                        iconType: MilaBex.NorenConstants.IconType.Warning);
                return;
            }

            // A basket of fewer than 5 rows counts as "first" only if every row has a SeqNum. In
            // that case the pacing interval is MinTimeForTriggerOrders, when positive, instead of
            // BasketPlaceDelay.
            if (BasketsList.Count < 5)
            {
                IsFirst = true;
                foreach (var item1 in BasketsList)
                {
                    if (string.IsNullOrEmpty(item1.SeqNum))
                        IsFirst = false;
                }

                if (IsFirst && NorenStores.userData.MinTimeForTriggerOrders > 0)
                    usrDelay = NorenStores.userData.MinTimeForTriggerOrders;
            }


            // The place button stays disabled for the rest of this run.
            EnablePlaceBtn = false;

            // Rows are read in the grid's current sort order, so orders are sent or queued in the
            // order the user sees them.
            var refBasketsList = getGridData();
            if (refBasketsList == null)
                return;
            // Every row is validated, but only an error on a checked row asks for confirmation.
            // Rows that are unchecked or have an error are never sent.
            foreach (var item in refBasketsList)
            {
                UFT_Helper.ValidateBasketItemData(item);
                if (!string.IsNullOrEmpty(item.ImportError) && item.CheckState)
                    hasError = true;
            }

            if (hasError)
            {
                var result = UFT_Helper.ShowMessageBox(null, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Error.Confirm"), MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question);
                if (result != 1)
                    return;
            }

            foreach (var item in refBasketsList)
            {
                if (item.CheckState && string.IsNullOrEmpty(item.ImportError))
                {
                    var obj = new PlaceOrderParams();
                    obj.ExchSeg = item.mwScripInfo!.Exchange;
                    obj.TradingSymbol = item.mwScripInfo.Trading_Symbol;
                    // Quantity and prices are converted with the scrip's data before sending; the
                    // row keeps the values as entered.
                    obj.QtyToFill = UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);
                    obj.PriceType = item.PriceType;
                    obj.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceToFill, item.mwScripInfo.ScripInfo);
                    // UFT rows map their own transaction type. Every other exchange sends plain
                    // buy or sell as derived from the row's type.
                    if (item.mwScripInfo.Exchange == Exchanges.UFT)
                    {
                        obj.TransType = UFT_Convertor.GetLibTransType(item.TransType);
                    }
                    else
                      obj.TransType = MilaBex.NorenConstants.GetDescription(UFT_Convertor.IsBuyTransaction(item.TransType, true)
                        ? MilaBex.NorenConstants.TransType.Buy
                        : MilaBex.NorenConstants.TransType.Sell);
                    // PRO orders carry the account only when the row has one. Other orders always
                    // send the row's account with CP as the firm, and the participant id is looked
                    // up as the dealer for that exchange and account. If the lookup returns
                    // nothing, the id is reset.
                    if (item.CustFirm == Literal.PRO)
                    {
                        if (!string.IsNullOrEmpty(item.AccountId))
                        {
                            obj.AcctId = item.AccountId;
                        }

                        obj.CustFirm = Literal.PRO;
                    }
                    else
                    {
                        obj.AcctId = item.AccountId;
                        obj.CustFirm = CP;
                        if (item.CustFirm == CP)
                        {
                            obj.ParticId = NorenStores.entityStore.GetDealer(
                                    item.mwScripInfo.Exchange, item.AccountId);
                            if (string.IsNullOrEmpty(obj.ParticId))
                                obj.ResetParticId();
                        }
                        else if (item.CustFirm == Literal.CP)
                        {
                            obj.ParticId = Literal.CP;
                        }
                        else if (item.CustFirm == Literal.PM)
                        {
                            obj.ParticId = Literal.PI;
                        }
                    }

                    // A trigger price is sent only for PriceType1 and PriceType2; for other types
                    // it is left unset.
                    if (item.PriceType == Literal.PriceType1 ||
                        item.PriceType == Literal.PriceType2)
                    {
                        obj.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(item.TriggerPrice, item.mwScripInfo.ScripInfo);
                    }

                    obj.Product = ExchProd_Data.ConvertProduct(item.Product);
                    obj.OrdDuration = item.OrdDuration;
                    obj.OrdRemarks = item.Remarks;
                    obj.OrdSrc = OrdResources.BSK;
                    obj.UserId = NorenStores.userData.LoggedInUser;
                    // Every order from this window carries the basket source, the logged-in user
                    // and the block deal flag.
                    obj.BlockDeal = true;


                    // Market protection is applied only when the row's percentage is positive and
                    // its price type is PriceType2 or PriceType3.
                    if (item.MktProtPerc > 0)
                    {
                        if (item.PriceType == Literal.PriceType2 || item.PriceType == Literal.PriceType3)
                        {
                            DataValidator.ApplyMarketProtection(ref obj, item.mwScripInfo, item.MktProtPerc);
                        }
                    }

                    DataValidator.AdjustPriceType(ref obj, item.mwScripInfo);

                    // Orders are queued when a pacing delay applies: either a first basket with
                    // MinTimeForTriggerOrders set, or any positive BasketPlaceDelay. Otherwise
                    // each order is sent immediately in grid order.
                    if (IsFirst && NorenStores.userData.MinTimeForTriggerOrders > 0
                        || NorenStores.userData.BasketPlaceDelay > 0)
                    {
                        mlstBsktJobs.Add(obj);
                    }
                    else
                    {
                        NorenStores.norenBroker.PlaceNewOrder(obj, 12, UFTConstants.MyBaskWinRef,
                          item.mwScripInfo.ScripInfo.InstrumentName);
                    }

                        // QS counts orders sent or queued. If it stays 0 and no error was
                        // confirmed, the user is told nothing was placed.
                        QS++;
                }
            }

            if (QS == 0 && !hasError)
            {
                UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Null.Message"), iconType: NorenConstants.IconType.Information);
                return;
            }
            // usrDelay is positive whenever this loop queued jobs, so the timer starts. For
            // example, a 500 ms delay with 3 jobs sends them at about 500, 1000 and 1500 ms after
            // the start.
            if (mlstBsktJobs.Count > 0)
            {
                timerBasket_Tick(usrDelay);
            }

            // The sound and log message come after queuing, before queued orders have actually
            // been sent.
            NotifyManager.AudioAlert(UFTConstants.OrdPlacedSound);
            UFT_Helper.ShowLogMessage("Orders Placed !");
        }


        public DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData>? getGridData()
        {
            // Without a window, the live BasketsList is returned instead of a copy.
            if (mBlockbasktWinRef == null)
                return BasketsList;
            try
            {
                var _lstdata = new DevExpress.Xpf.Core.ObservableCollectionCore<BasketItemData>();
                // Data updates are suspended while the view's clear-filters handler runs and the
                // filtered, sorted rows are read. The result therefore follows the grid's sort
                // order.
                mBlockbasktWinRef.MarkAccGrid.BeginDataUpdate();

                mBlockbasktWinRef.MarkAccView.ClearFiltersBtnClick(null, null);
                var filteredSortedItems = mBlockbasktWinRef.MarkAccGrid.DataController.GetAllFilteredAndSortedRows();
                if (filteredSortedItems == null)
                    return BasketsList;
                foreach (var item in filteredSortedItems)
                {
                    var itemValue = item as BasketItemData;
                    _lstdata.Add(itemValue!);
                }

                mBlockbasktWinRef.MarkAccGrid.EndDataUpdate();
                return _lstdata;

            }
            catch (Exception ex)
            {
                // On any failure the error is logged, the data update is ended, and the live
                // BasketsList is returned unsorted.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage("Basket Grid Err");
                mBlockbasktWinRef!.MarkAccGrid.EndDataUpdate();
            }
            return BasketsList;
        }

        public void cmdDeleteBasketMeth()
        {
            if (SelectedBsktItems == null)
                return;
            if (SelectedBsktItems.Count == 0)
                return;
            // The selection is copied first, so the loop does not walk a collection that the
            // removals below may change.
            List<BasketItemData> lstRemoveItems = new List<BasketItemData>();


            lstRemoveItems.AddRange(SelectedBsktItems!);

            if (!BasketsList.IsLockUpdate)
                BasketsList.BeginUpdate();

            foreach (var item in lstRemoveItems)
            {
                // A row is removed without asking unless the window is in Modify mode and the row
                // is the one loaded in the form. That row is removed only on an answer of 1.
                if (menuWinType != BasketWinType.Modify || ModifyItem != item || UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Item.Delete"), MsgBoxButtons.YesNo, IconType.Question) == 1)
                {
                    BasketsList.Remove(item);
                }
            }
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();
            // The remembered selection is put back on the grid and focus returns to the grid view.
            mBlockbasktWinRef!.MarkAccGrid.SelectedItem = curSelectedBsktItem;
            mBlockbasktWinRef!.MarkAccView.Focus();
            updateStatusBar();
        }

        /// <summary>
        /// Each tick sends at most one queued order, oldest first. The timer stops on the first
        /// tick that finds the queue empty, which is one interval after the last order.
        /// </summary>
        private void timerBasket_Tick(object? sender, EventArgs e)
        {
            if (mlstBsktJobs.Count == 0)
            {
                mBsktTimer.Stop();
                return;
            }
            var jobs = mlstBsktJobs[0];
            mlstBsktJobs.RemoveAt(0);
            if (jobs == null)
                return;
            // Queued orders are sent with an empty instrument name, while immediate sends pass the
            // scrip's instrument name.
            NorenStores.norenBroker.PlaceNewOrder(jobs, 12, UFTConstants.MyBaskWinRef, string.Empty);
        }

        /// <summary>
        /// Starts pacing. A zero delay or an empty queue does nothing. A running timer is stopped
        /// and restarted, so the new interval counts from now.
        /// </summary>
        private void timerBasket_Tick(int usrDelay)
        {
            if (usrDelay == 0)
                return;
            if (mlstBsktJobs.Count == 0)
                return;
            if (mBsktTimer.IsEnabled)
                mBsktTimer.Stop();
            mBsktTimer.Interval = TimeSpan.FromMilliseconds(usrDelay);
            mBsktTimer.Start();
        }

        public void UpdateScripFromWatchList()
        {
            // Takes the watch list selection into the form. Only NSE and BSE scrips are used, and
            // a non-future NSE scrip is swapped for the future of the same symbol.
            if (mBlockbasktWinRef != null)
            {
                CurrentScrip = null;
                var _scrip = mBlockbasktWinRef.uftmtfWatchList.GetSelectedItem();
                if (_scrip != null)
                {
                    if (_scrip.Exchange != Exchanges.NSE && _scrip.Exchange != Exchanges.BSE)
                        return;
                    if (_scrip.Exchange == Exchanges.NSE && _scrip.ScripInfo.InstrumentName != InstrumentNames.FUTURES)
                    {
                        _scrip = ScripsStore.GetDerivative(_scrip.Exchange, InstrumentNames.FUTURES, _scrip.ScripInfo.SymbolName, null, null, null, false);
                    }
                    mBlockbasktWinRef.uftmtfWatchList.SetScrip(_scrip, true);
                    UpdateMarketWatchUI(_scrip);
                    bool isBuy = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
                    // The price is refreshed only while the quantity box is enabled: the ask for a
                    // buy, the bid for a sell.
                    if (mBlockbasktWinRef.txtQty.IsEnabled)
                    {
                        Price = isBuy ? UFT_Helper.GetPriceAsDouble(_scrip.AskPrice1, _scrip.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(_scrip.BidPrice1, _scrip.ScripInfo.PreciPoints).ToString();
                    }
                    DataValidator.SetDefaultQty(isBuy, mBlockbasktWinRef.txtQty, mBlockbasktWinRef.txtPrice, _scrip, mBlockbasktWinRef, true, true);
                }
            }
        }

        internal void updateExchToPcode()
        {
            // Re-applies the selected client to the search box for the current exchange, then
            // reloads its participant codes.
            var temp = mBlockbasktWinRef!.clientSearchBox.__getSelectedViewId();
            mBlockbasktWinRef!.clientSearchBox.SetClientId(temp, Exchange!);
            loadCustFirmData(Exchange!, temp);
        }

        public void UpdateMarketWatchUI(MarketWatchItem mwitem)
        {
            // A null scrip leaves everything unchanged, including CurrentScrip.
            if (mwitem is null)
                return;
            // Exchanges that fail IsEqtInteropExch are refused: the watch scrip is reset and a
            // message is shown.
            if (!ExchangePref.IsEqtInteropExch(mwitem.Exchange))
            {
                mBlockbasktWinRef!.uftmtfWatchList.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(mBlockbasktWinRef, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Exch.NotAllowed"), iconType: NorenConstants.IconType.Information);
                return;
            }

            // An NSE scrip that is not a future is replaced by the future of the same symbol, and
            // the watch list is pointed at it.
            if (mwitem.Exchange == Exchanges.NSE && mwitem.ScripInfo.InstrumentName != InstrumentNames.FUTURES)
            {
                mwitem = ScripsStore.GetDerivative(mwitem.Exchange, InstrumentNames.FUTURES, mwitem.ScripInfo.SymbolName, null, null, null, false);
                mBlockbasktWinRef!.uftmtfWatchList.SetScrip(mwitem, true);
            }

            CurrentScrip = mwitem;

            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                mBlockbasktWinRef!.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                mBlockbasktWinRef!.txtQty.SetScripInfo(CurrentScrip.ScripInfo);
                // Market protection is recomputed for the scrip and the selected order type,
                // starting from the current value.
                mktProtPerc = DataValidator.GetMarketProtection(CurrentScrip, SelectedOrderType!, mktProtPerc);

                MarketWatchStore.UpdateOnDepthSubscription(mwitem, false);
                return;
            }

            // Reached when the futures lookup finds nothing or the scrip has no ScripInfo. The
            // price and quantity boxes lose their scrip data and protection is blanked.
            mBlockbasktWinRef!.txtPrice.SetScripInfo(null!);
            mBlockbasktWinRef!.txtQty.SetScripInfo(null!);
            mktProtPerc = Literal.BlankTxt;
        }

        private void cmdExportBasketMeth()
        {
            string filename;
            filename = string.Empty;
            // With no rows, only a message is shown and no dialog opens.
            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Export.NoItems"), iconType: NorenConstants.IconType.Information);
                return;
            }

            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = "New";
            saveFileDialog1.DefaultExt = ".bsk";
            saveFileDialog1.Title = UFT_Lang.LangStr("Basket.Export.Template");
            saveFileDialog1.Filter = "Basket files (.bsk)|*.bsk";

            if (saveFileDialog1.ShowDialog() == true)
            {
                ExportBasketToFile(saveFileDialog1.FileName);
                // When no basket files are listed yet, a template is created from the saved name
                // and its location is listed as a folder. Otherwise the saved file is appended to
                // the list if it is not already there.
                if (bsktFilePaths.Count == 0)
                {
                    if (UFT_Helper.CreateNewBskTemplateFile(saveFileDialog1.FileName, ref filename))
                    {
                        updateFilePathsInfo(filename, true);
                        return;
                    }
                }

                if (!bsktFilePaths.Contains(saveFileDialog1.FileName))
                {
                    bsktFilePaths.Add(saveFileDialog1.FileName);
                }
            }
            else
                return;
        }

        private void cmdImportBasketMeth()
        {
            // A chosen file is handed to updateFilePathsInfo with isLoad false. That lists its
            // folder and then selects the file, which imports it through the selectedFilePath
            // setter.
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".bsk";
            openFileDialog.Title = UFT_Lang.LangStr("Basket.Import.File");
            openFileDialog.Filter = "Basket files (.bsk)|*.bsk";
            if (openFileDialog.ShowDialog() == true)
            {
                updateFilePathsInfo(openFileDialog.FileName, false);
            }
            else
                return;

            // Any update lock still held after the import is released here.
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();
        }

        private void ExportBasketToFile(string fileName)
        {
            int count = 0;
            List<string> lstHeaders = GetBskFileHeaders();
            string content = string.Join(Literal.Comma, lstHeaders) + Literal.NewLine;
            StringBuilder sb_value = new StringBuilder();
            // Rows without a scrip are skipped and not counted.
            foreach (var item in BasketsList)
            {
                if (item.mwScripInfo != null)
                {
                    // Fifteen columns in the order given by GetBskFileHeaders. Price and quantity
                    // are written as stored in the row, and remarks are written last.
                    string[] lst = new string[15];
                    lst[0] = item.mwScripInfo.Exchange;
                    lst[1] = item.mwScripInfo.ScripInfo.InstrumentName;
                    lst[2] = item.mwScripInfo.ScripInfo.SymbolName;
                    lst[3] = item.mwScripInfo.ScripInfo.OptionType;
                    lst[4] = item.mwScripInfo.ScripInfo.StrikePrice.ToString();
                    // The expiry column gets Literal.ExpiryPrefix in front of the date. Without an
                    // expiry it is left null and written as an empty field.
                    if (!string.IsNullOrEmpty(item.mwScripInfo.ScripInfo.ExpiryDate))
                    {
                        lst[5] = Literal.ExpiryPrefix + item.mwScripInfo.ScripInfo.ExpiryDate;
                    }
                    lst[6] = item.AccountId;
                    lst[7] = item.TransType;
                    lst[8] = item.CustFirm;
                    lst[9] = item.Product;
                    lst[10] = item.PriceType;
                    lst[11] = item.OrdDuration;
                    lst[12] = item.PriceToFill.ToString();
                    lst[13] = item.QtyToFill.ToString();
                    lst[14] = string.IsNullOrEmpty(item.Remarks) ? string.Empty : item.Remarks;
                    sb_value.AppendJoin(Literal.Comma, lst);
                    // Rows end with a bare newline; the import splits on that character and trims
                    // any carriage return.
                    sb_value.Append('\n');
                    count++;
                }
            }

            content += sb_value.ToString();
            // The content always holds at least the header, so a file is written even when no row
            // had a scrip. The message reports only the count of data rows written.
            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    File.WriteAllText(fileName, content);
                    UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.File.Created") + count.ToString());
                }
                catch (Exception)
                {
                    UFT_Helper.ShowMessageBox(null, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Export.Failed"), iconType: NorenConstants.IconType.Information);
                }
            }
        }

        private List<string> GetBskFileHeaders()
        {
            // Fifteen names in the same order as the columns ExportBasketToFile writes.
            // ValidBasketFile needs at least fifteen header fields, and selectedFile_Changed skips
            // any line starting with Exchange, the first name here.
            return new List<string>()
            {
                    nameof(Exchange),
                    nameof(ScripData.InstrumentName),
                    nameof(ScripData.SymbolName),
                    nameof(ScripData.OptionType),
                    nameof(ScripData.StrikePrice),
                    nameof(ScripData.ExpiryDate),
                    nameof(AccountId),
                    nameof(BasketItemData.TransType),
                    nameof(CustFirm),
                    nameof(BasketItemData.Product),
                    nameof(BasketItemData.PriceType),
                    nameof(BasketItemData.OrdDuration),
                    nameof(Price),
                    nameof(Qty),
                    nameof(BasketItemData.Remarks)
            };
        }

        private void selectedFile_Changed(string fileName)
        {
            int countBefore = 0;
            int countAfter = 0;
            int errAfter = 0;
            int errBefore = 0;
            try
            {
                // Rows and import errors are counted before the import so the summary can report
                // only what this file added.
                countBefore = BasketsList.Count;
                foreach (var item in BasketsList)
                {
                    if (!string.IsNullOrEmpty(item.ImportError))
                        errBefore++;
                }

                string content = File.ReadAllText(fileName);
                if (string.IsNullOrEmpty(content))
                    return;
                string[] lines = content.Split('\n');
                if (lines.Length == 0)
                    return;

                string remarks_date = getFormatedDt();
                foreach (var line in lines)
                {
                    // Empty lines and any line starting with Exchange, which includes the header,
                    // are skipped.
                    if (!string.IsNullOrEmpty(line) && !line.StartsWith(nameof(Exchange)))
                    {
                        // At the basket limit a warning is shown and the remaining lines are
                        // ignored.
                        if (NorenStores.userData.MaxRecordsInAnyGrid > 0 &&
                            BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                        {
                            UFT_Helper.ShowMessageBox(
                                this.mBlockbasktWinRef!,
                                UFT_Lang.LangStr("Title.MessageBox"),
                                $"Max Orders Per Basket : {NorenStores.userData.MaxRecordsInAnyGrid}",
                                iconType: MilaBex.NorenConstants.IconType.Warning);
                            break;
                        }
                        // A failing line is logged and the import continues with the next one.
                        try
                        {
                            AddBasketItemFromLine(line, remarks_date);
                        }
                        catch (Exception)
                        {
                            UFT_Helper.ShowLogMessage("Basket line import failed !!");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure outside a single line, such as an unreadable file, stops the import.
                // Lines already added stay, and the summary below still runs.
                UFT_Helper.ShowMessageBox(null, UFT_Lang.LangStr("Title.MessageBox"), UFT_Lang.LangStr("Basket.Import.Failed"), iconType: NorenConstants.IconType.Information);
            }

            // The summary is the difference from the earlier counts. For example, 3 rows with 1
            // error before and 10 rows with 2 errors after give total 7, valid 6 and invalid 1.
            countAfter = BasketsList.Count;
            foreach (var item in BasketsList)
            {
                if (!string.IsNullOrEmpty(item.ImportError))
                    errAfter++;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(UFT_Lang.LangStr("Basket.Import.Total") + (countAfter - countBefore).ToString());
            sb.AppendLine();
            sb.Append(UFT_Lang.LangStr("Basket.Import.Valid") + (countAfter - countBefore - (errAfter - errBefore)).ToString());
            sb.AppendLine();
            sb.Append(UFT_Lang.LangStr("Basket.Import.Invalid") + (errAfter - errBefore).ToString());
            // The summary is shown only when the file added at least one row.
            if (countAfter > countBefore)
                UFT_Helper.ShowMessageBox(mBlockbasktWinRef!, UFT_Lang.LangStr("Title.Information"), sb.ToString());
        }

        public void SelectAll(bool select)
        {
            // Sets the check state of every row, including rows the grid currently hides.
            foreach (var item in BasketsList)
            {
                item.CheckState = select;
            }
        }

        public string getFormatedDt()
        {
            // Day as two digits and abbreviated month name in the current culture. It is used as
            // default remarks.
            return DateTime.Now.ToString("dd-MMM");
        }

        /// <summary>
        /// Refills the file list from one folder. With isLoad true, fileName must itself be a
        /// folder. With isLoad false, it must be an existing file; its folder is listed and the
        /// file is then selected, which imports it.
        /// </summary>
        public void updateFilePathsInfo(string fileName, bool isLoad)
        {
            string? fileExtens = String.Empty;
            // The list and selection are cleared before any checks, so an invalid argument leaves
            // an empty list.
            bsktFilePaths.Clear();
            selectedFilePath = String.Empty;
            mBlockbasktWinRef!.gspanel_filedir.SelectedIndex = -1;

            try
            {
                if (string.IsNullOrWhiteSpace(fileName))
                    return;

                if (!isLoad)
                {
                    if (!File.Exists(fileName))
                    {
                        UFT_Helper.ShowLogMessage($"Failed to load the File = {fileName}");
                        return;
                    }
                    fileExtens = Path.GetDirectoryName(fileName);
                    if (string.IsNullOrEmpty(fileExtens))
                        return;
                }
                else
                {
                    fileExtens = fileName;
                }

                // A folder that does not exist ends the call quietly with an empty list.
                if (!Directory.Exists(fileExtens))
                    return;

      
                // The listed folder is stored in settings under LastBasketSelectedFolder.
                NorenStores.settingsStore.SetValue(UFTConstants.LastBasketSelectedFolder, fileExtens, string.Empty);

                // Only .bsk and .csv files are considered, matched without regard to case.
                string[] files = Directory.GetFiles(fileExtens)
                .Where(f => f.EndsWith(".bsk", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                .ToArray();
                if (files == null || files.Length == 0)
                {
                    UFT_Helper.ShowLogMessage("File not Found !!");
                    return;
                }
                foreach (var item in files)
                {
                    // The file being opened is always listed. Other files are listed only if
                    // ValidBasketFile accepts them.
                    if (item == fileName || ValidBasketFile(item))
                    {
                        bsktFilePaths.Add(item);
                    }
                }
                if (!isLoad)
                {
                    // Setting the path here runs the setter's import.
                    selectedFilePath = fileName;
                }

                updateStatusBar();

            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// A file is accepted when its first line, with carriage returns removed, has at least
        /// fifteen comma-separated fields and the content nowhere contains QtyToFill. Empty content
        /// or a read error rejects it, and read errors are logged.
        /// </summary>
        private bool ValidBasketFile(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return false;

            try
            {
                string content = File.ReadAllText(filename);

                if (string.IsNullOrEmpty(content))
                    return false;
                string[] lines = content.Split('\n');

                if (lines.Length == 0)
                    return false;
                List<string> headers = lines[0].Replace("\r", string.Empty).Split(',').ToList();
                if (headers.Count < 15)
                {
                    return false;
                }

                if (content.Contains("QtyToFill"))
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }
            return true;
        }

        public void updateStatusBar()
        {
            // An empty basket resets the totals to their initial values.
            if (BasketsList.Count == 0)
            {
                initStatusBar();
                return;
            }

            long Qty;
            double BuyValue, SellValue, Mul1, Mul;
            ScripData? scripInfo;
            double Price1;
            long BuyQty = 0;
            long SellQty = 0;
            BuyValue = 0.0;
            SellValue = 0.0;
            Mul1 = 1;
            Mul = 1;
            scripInfo = null;
            Qty = 0;
            Price1 = 0.0;
            // Only rows the grid currently shows are totalled, and rows with an import error are
            // skipped.
            foreach (BasketItemData bsktItem in mBlockbasktWinRef!.MarkAccGrid?.VisibleItems)
            {
                if (bsktItem != null && string.IsNullOrEmpty(bsktItem.ImportError))
                {
                    if (bsktItem.ScripInfo != null)
                    {
                        scripInfo = bsktItem.ScripInfo;
                        Mul = bsktItem.ScripInfo.Multiplier;
                        Mul1 = bsktItem.ScripInfo.PriceMultiplier;
                    }
                    Qty = bsktItem.QtyToFill;
                    Price1 = bsktItem.PriceToFill;
                    // Buy, spread buy and option buy count as buys; every other type counts as a
                    // sell.
                    if (bsktItem.TransType == Literal.TransTypeBuy || bsktItem.TransType == Literal.TransTypeSpreadBuy || bsktItem.TransType == Literal.TransTypeOptBuy)
                    {
                        BuyQty += Qty;
                        // The value is price times actual quantity times both multipliers. For
                        // example, with an actual quantity of 50 and multipliers of 1, a buy row
                        // at price 100 adds 5000.
                        BuyValue += Price1 * UFT_Convertor.GetActualQty(Qty, scripInfo) * Mul * Mul1;
                    }
                    else
                    {
                        SellQty += Qty;
                        SellValue += Price1 * UFT_Convertor.GetActualQty(Qty, scripInfo) * Mul * Mul1;
                    }
                }
            }

            StatusBarBuyQty = BuyQty.ToString();
            // Values are shown with group separators and two decimals.
            StatusBarBuyVal = String.Format("{0:n2}", BuyValue);
            StatusBarSellVal = String.Format("{0:n2}", SellValue);
            StatusBarSellQty = SellQty.ToString();
        }

        private void initStatusBar()
        {
            // Values start at 0 and quantities start blank.
            StatusBarSellVal = "0";
            StatusBarSellQty = Literal.BlankTxt;
            StatusBarBuyVal = "0";
            StatusBarBuyQty = Literal.BlankTxt;
        }

        void subscribeEvnts()
        {
            UpdateScripFromWatchList();
        }

        /// <summary>
        /// The accounts ticked in the account list of the symbol box (shared with it).
        /// </summary>
        public ObservableCollection<object> CheckedAccounts { get; } = new ObservableCollection<object>();

        /// <summary>
        /// The order of the entry fields as a basket item.
        /// </summary>
        private BasketItemData GetFormItem()
        {
            // With no scrip there is no item, and addSingleOrder then returns at once. The text
            // price, trigger price and protection are parsed with GetDoubleValue. New rows start
            // checked.
            if (CurrentScrip == null)
                return null;
            return new BasketItemData
            {
                mwScripInfo = CurrentScrip,
                AccountId = AccountId,
                CustFirm = CustFirm,
                TransType = SelectedTransType,
                Product = SelectedProduct,
                PriceType = SelectedOrderType,
                OrdDuration = SelectedOrdDur,
                QtyToFill = Qty,
                PriceToFill = MilaBex.UFT_Convertor.GetDoubleValue(Price),
                TriggerPrice = MilaBex.UFT_Convertor.GetDoubleValue(TriggerPrice),
                Remarks = TextRemarks,
                MktProtPerc = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc),
                CheckState = true,
            };
        }

        /// <summary>
        /// Adds one line of a basket file (the export's columns, remarks last); unknown scrips are
        /// logged and skipped.
        /// </summary>
        private void AddBasketItemFromLine(string line, string remarks)
        {
            // The carriage return left by Windows line endings is trimmed before splitting, so the
            // remarks column does not carry it.
            List<string> cols = line.TrimEnd('\r').Split(Literal.Comma).ToList();
            BasketItemData item = BasketOrderViewModel.ItemFromLine(cols, Literal.ExpiryPrefix);
            if (item == null)
            {
                UFT_Helper.ShowLogMessage("Basket file: scrip not found: " + line, string.Empty, NorenConstants.LogMsgType.Error);
                return;
            }
            // A file's remarks column wins when it has one. Otherwise the row gets the date
            // remarks passed in.
            item.Remarks = cols.Count > 14 && !string.IsNullOrEmpty(cols[14]) ? cols[14] : remarks;
            // Each row is validated as it is added, so its ImportError is set before the import
            // summary counts errors.
            UFT_Helper.ValidateBasketItemData(item);
            BasketsList.Add(item);
        }

        /// <summary>
        /// Each show starts from cleared entry fields (reset); the basket rows stay.
        /// </summary>
        public void InitBlockBasketView(bool reset)
        {
            if (reset)
                clearOrderEntryFields(false);
        }

        /// <summary>
        /// The window opened for a scrip, an order or a position: the entry takes it over.
        /// </summary>
        public void InitBlockBasketView(object value)
        {
            switch (value)
            {
                case MarketWatchItem scrip:
                    UpdateMarketWatchUI(scrip);
                    break;
                case OrderBookItem order:
                    UpdateWatchListData(order);
                    break;
                case PositionsItem position:
                    // A short position opens the form on the buy side; a long or flat one opens it
                    // on the sell side.
                    UpdateWatchListData(position, position.NetQty < 0);
                    break;
            }
        }

        /// <summary>
        /// Reloads the view from the stored basket file (accounts blended to the manager).
        /// </summary>
        public void PageLoad()
        {
            // The stored value is passed with isLoad true, so it is listed as a folder rather than
            // imported.
            var file = NorenStores.settingsStore.GetValue(UFTConstants.LastBasketSelectedFile, string.Empty);
            if (!string.IsNullOrEmpty(file))
                updateFilePathsInfo(file, true);
            updateStatusBar();
        }

        /// <summary>
        /// A new account was picked: its participant codes are loaded.
        /// </summary>
        public void ShowCustomerOrderDetails()
        {
            // Without a window or an exchange there is nothing to load.
            if (mBlockbasktWinRef == null || string.IsNullOrEmpty(Exchange))
                return;
            loadCustFirmData(Exchange, mBlockbasktWinRef.clientSearchBox.__getSelectedViewId());
        }

        public void ToggleCheckStateForBasketItem()
        {
            // Flips only the single selected row; multi-selection is not consulted.
            if (SelectedBsktItem != null)
                SelectedBsktItem.CheckState = !SelectedBsktItem.CheckState;
        }

        public void OpenPlacedOrders()
        {
            UFT_Invoker.InvokeWindow_OrderHistory();
        }

        private void cmdAddToBasketMeth()
        {
            // GetFormItem returns null without a scrip, and addSingleOrder ignores null.
            addSingleOrder(GetFormItem());
        }

        #endregion

        private void cmdCheckAllMeth()
        {
            SelectAll(true);
        }
        private void cmdUnCheckAllMeth()
        {
            SelectAll(false);
        }
        private void cmdMaximize()
        {
            // XOR with Maximized toggles between Normal and Maximized: Normal (0) becomes
            // Maximized (2), and Maximized becomes Normal.
            mBlockbasktWinRef!.WindowState ^= WindowState.Maximized;
        }

        private void cmdMinimize()
        {
            mBlockbasktWinRef!.WindowState = WindowState.Minimized;
        }

        private void cmdClose()
        {
            mBlockbasktWinRef!.Close();
        }
    }
}
