/*
 * View model behind a slice order window. It lets the user pick an exchange and a scrip, fill in
 * order fields, split a quantity into basket rows, load and save basket files, and send the
 * checked rows as orders. Setting Exchange reloads every dependent list and selection. ViewModel
 * must be called with the window first, because many methods reach into its controls without a
 * null check. Slicing works in actual quantities converted from display quantities, trims each
 * slice to lot-size multiples and a freeze cap, and writes the realised slice size or count back
 * into sliceQty or sliceNo. Orders are sent at once or queued in bsktPlaceOrdBuffer, which a
 * DispatcherTimer drains one order per tick.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using OmsProtos;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class SliceOrderViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Rows shown in the basket grid. Several methods batch their changes with
        /// BeginUpdate/EndUpdate. They begin only when IsLockUpdate is false and end whenever it is
        /// true, so the next such block closes any batch left open elsewhere.
        /// </summary>
        private ObservableCollectionCore<BasketItemData> basketsList;
        /// <summary>
        /// Orders built by PlaceBasketOrders wait here in placement order when BasketPlaceDelay is
        /// above zero. OrderTimer_Tick removes and sends the first entry on each tick, so orders
        /// from a later placement run queue behind any still waiting.
        /// </summary>
        private List<PlaceOrderParams> bsktPlaceOrdBuffer = new List<PlaceOrderParams>();
        /// <summary>
        /// Set by ViewModel and null until then. LoadSrcCustFirmCombo, GetVisibleBaskets,
        /// RefreshSelectedScrip and LoadExchCombo check for null; most other methods dereference it
        /// directly.
        /// </summary>
        SliceOrderWindow SliceOrderWindow;

        // Order Timer
        DispatcherTimer orderTimer;
        /// <summary>
        /// Backing field for CurrentScrip. UpdateCurrentScrip sets it and also applies the scrip to
        /// the window's input controls.
        /// </summary>
        private MarketWatchItem currentScrip = null;

        /// <summary>
        /// Builds the empty collections and binds each basket command to its handler. The
        /// window-button commands are created in ViewModel instead, because their handlers act on
        /// the window.
        /// </summary>
        public SliceOrderViewModel()
        {
            BasketsList = new ObservableCollectionCore<BasketItemData>();
            bsktFilePaths = new ObservableCollection<string>();
            srcCustFirm = new ObservableCollection<string>();
            bsktPlaceOrdBuffer = new List<PlaceOrderParams>();
            ProdList = new List<string>();
            OrderTypes = new ObservableCollection<string>();
            OrderDurations = new List<string>();
            // The clear command runs addMltplBsktLot. That method resets the order fields first
            // and removes rows only after the user confirms.
            cmdClearBaskets = new RelayCommand(addMltplBsktLot);
            cmdPlaceBasket = new RelayCommand(PlaceBasketOrders);
            cmdCheckAll = new RelayCommand(() => CheckOrUnCheckAll(true));
            cmdUnCheckAll = new RelayCommand(() => CheckOrUnCheckAll(false));
            cmdDeleteBasket = new RelayCommand(DeleteSelectedBaskets);
            // Both slice commands pass a mode flag to SplitBasketLots: true from the
            // slice-quantity command, false from the slice-count command.
            cmdSliceQty = new RelayCommand(() => SplitBasketLots(true));
            cmdSliceNo = new RelayCommand(() => SplitBasketLots(false));
            cmdToggle = new RelayCommand(ToggleCheckSwitch);
            cmdImportOrders = new RelayCommand(ImportBasketOrders);
            cmdExportBasket = new RelayCommand(ExportBsket);
            ExchPcodeList = new ObservableCollection<string>();
            SelectedBsktItems = new ObservableCollection<BasketItemData>();
            // Order types are seeded here for an empty exchange. The Exchange setter replaces them
            // with the exchange's own list once an exchange is chosen.
            OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, string.Empty, string.Empty));
            // The timer is created stopped. Its interval is set and it is started only in
            // StartOrderTimer, and each tick sends at most one queued order.
            orderTimer = new DispatcherTimer();
            orderTimer.Tick += OrderTimer_Tick;
        }

        #region block of Properties

        // GET/SET MultiSchip BaskeT.

        public ObservableCollectionCore<BasketItemData> BasketsList
        {
            get => basketsList;
            set
            {
                if (Equals(basketsList, value))
                {
                    return;
                }

                basketsList = value;
                RaisePropertyChanged(nameof(BasketsList));
            }
        }

        /// <summary>
        /// Must run before most other methods. It stores the window they use and creates the
        /// maximize, minimize and close commands, which stay null until this call.
        /// </summary>
        public void ViewModel(SliceOrderWindow tBasketWindow)
        {
            SliceOrderWindow = tBasketWindow;
            cmdMaximizeBskt = new RelayCommand(cmdAction_MaxBskt);
            cmdMinimizeBskt = new RelayCommand(cmdAction_MinBskt);
            cmdCloseBskt = new RelayCommand(cmdAction_CloseBskt);
            UFT_Helper.ChangeLangauge();
        }

        // GET/SET MARKET WATCH SCRIP INFORMATION FOR TRADE WINDOW.

        public MarketWatchItem CurrentScrip
        {
            get => currentScrip;
            set
            {
                // Reassigning the same item raises no change notification. RefreshSelectedScrip
                // sets null first to force one.
                if (Equals(currentScrip, value))
                {
                    return;
                }

                currentScrip = value;
                RaisePropertyChanged(nameof(CurrentScrip));
            }
        }

        // GET/SET SELECTED FILE PATH IN THE COMBOBOX.

        public string txtFilePath
        {
            get => _txtFilePath;
            set
            {
                // cmdAction_ClearBaskets resets this to empty whenever the rows are cleared.
                if (string.Equals(_txtFilePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                _txtFilePath = value;
                RaisePropertyChanged(nameof(txtFilePath));
            }
        }

        // GET/SET MINIMIZE BUTTON COMMAND ACTION

        public RelayCommand cmdMinimizeBskt
        {
            get => _cmdMinimizeBskt;
            set
            {
                if (Equals(_cmdMinimizeBskt, value))
                {
                    return;
                }

                _cmdMinimizeBskt = value;
                RaisePropertyChanged(nameof(cmdMinimizeBskt));
            }
        }

        // GET/SET CLOSE BUTTON COMMAND ACTION

        public RelayCommand cmdCloseBskt
        {
            get => _cmdCloseBskt;
            set
            {
                if (Equals(_cmdCloseBskt, value))
                {
                    return;
                }

                _cmdCloseBskt = value;
                RaisePropertyChanged(nameof(cmdCloseBskt));
            }
        }

        // GET/SET MAXIMIZE BUTTON COMMAND ACTION

        public RelayCommand cmdMaximizeBskt
        {
            get => _cmdMaximizeBskt;
            set
            {
                if (Equals(_cmdMaximizeBskt, value))
                {
                    return;
                }

                _cmdMaximizeBskt = value;
                RaisePropertyChanged(nameof(cmdMaximizeBskt));
            }
        }

        /// <summary>
        /// Fetched from NorenStores on every read rather than cached.
        /// </summary>
        public ImageSource appIcon => NorenStores.GetAppIcon();

        // GET/SET EXCHANGE COMBOBOX

        public string Exchange
        {
            get => exchange;
            set
            {
                // Reassigning the current exchange does nothing. ClearSliceOrderWin therefore
                // assigns an empty string first, which forces the full refresh below even when the
                // same exchange is selected again.
                if (string.Equals(exchange, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Null is ignored outright, so the previous exchange and its lists stay in place.
                if (value == null)
                {
                    return;
                }

                // Any exception during the refresh is swallowed. Because exchange is stored first,
                // a failure leaves the new exchange set with only the lists reached before the
                // failure updated.
                try
                {
                    exchange = value;
                    RaisePropertyChanged(nameof(Exchange));
                    // Each dependent list is fetched for the new exchange, and the first entry of
                    // each becomes the selection. Earlier product, order type and duration choices
                    // are therefore discarded on every exchange change.
                    TransTypes = NorenStores.userData.GetTransTypes(exchange);
                    ProdList = NorenStores.userData.GetProductTypes(exchange, UFTConstants.OrderMode.Regular, true, false, false, String.Empty);
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, exchange, string.Empty));
                    // While UFT_Helper.IsBasketWindowOpen reports the ChartViewer window, market
                    // and stop-loss market types are removed before the first order type is
                    // selected.
                    if (UFT_Helper.IsBasketWindowOpen(UFTWindowName.ChartViewer))
                    {
                        OrderTypes.Remove(UFTConstants.OrderType.MKT);
                        OrderTypes.Remove(UFTConstants.OrderType.SL_MKT);

                    }
                    OrderDurations = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, exchange, string.Empty);
                    if (OrderTypes.Count > 0) SelectedOrderType = OrderTypes[0];
                    if (ProdList.Count > 0) SelectedProduct = ProdList[0];
                    if (OrderDurations.Count > 0) SelectedOrdDur = OrderDurations[0];
                    if (TransTypes.Count > 0)
                    {
                        // If SelectedTransType is empty OR the exchange doesn't have the previously selected buy/sell category
                        // set it to the first of buy/sell list
                        if (string.IsNullOrEmpty(SelectedTransType) || !TransTypes.Contains(SelectedTransType))
                        {
                            SelectedTransType = TransTypes[0];
                        }
                    }
                    // The client search, the customer/firm list and the dealer list all follow the
                    // exchange. The first dealer becomes Exch_Pcode when any exist.
                    SliceOrderWindow?.clientSearch.SetExchange(exchange);
                    LoadSrcCustFirmCombo(exchange, null, null);
                    ExchPcodeList = NorenStores.entityStore.GetDealers(exchange);

                    if (ExchPcodeList.Count > 0) Exch_Pcode = ExchPcodeList[0];
                    // The disclosed quantity input is reconfigured for the new exchange and the
                    // duration just selected.
                    DataValidator.UpdateDisclosedQtyField(SliceOrderWindow?.txtQty, exchange, SelectedOrdDur, null);
                }
                catch { }
            }
        }

        // GET/SET ACCOUNT ID COMBOBOX

        public string AccountId
        {
            get => accountId;
            set
            {
                if (string.Equals(accountId, value, StringComparison.Ordinal))
                {
                    return;
                }

                accountId = value;
                RaisePropertyChanged(nameof(AccountId));
            }
        }

        // GET/SET CUST FIRM COMBO

        public string CustFirm
        {
            get => custFirm;
            set
            {
                if (string.Equals(custFirm, value, StringComparison.Ordinal))
                {
                    return;
                }

                custFirm = value;
                RaisePropertyChanged(nameof(CustFirm));
            }
        }

        // GET/SET PRODUCT TYPE COMBOBOX

        public List<String> ProdList
        {
            get => prodList;
            set
            {
                if (Equals(prodList, value))
                {
                    return;
                }

                prodList = value;
                RaisePropertyChanged(nameof(ProdList));
            }
        }

        public string SelectedProduct
        {
            get => selectedProduct;
            set
            {
                if (string.Equals(selectedProduct, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedProduct = value;
                RaisePropertyChanged(nameof(SelectedProduct));
            }
        }

        public ObservableCollection<string> OrderTypes
        {
            get => orderTypes;
            set
            {
                if (Equals(orderTypes, value))
                {
                    return;
                }

                orderTypes = value;
                RaisePropertyChanged(nameof(OrderTypes));
            }
        }

        public List<String> OrderDurations
        {
            get => orderDurations;
            set
            {
                if (Equals(orderDurations, value))
                {
                    return;
                }

                orderDurations = value;
                RaisePropertyChanged(nameof(OrderDurations));
            }
        }

        // GET/SET TRANS TYPE COMBOBOX

        public List<String> TransTypes
        {
            get => transTypes;
            set
            {
                if (Equals(transTypes, value))
                {
                    return;
                }

                transTypes = value;
                RaisePropertyChanged(nameof(TransTypes));
            }
        }

        public string SelectedTransType
        {
            get => selectedTransType;
            set
            {
                if (string.Equals(selectedTransType, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedTransType = value;
                RaisePropertyChanged(nameof(SelectedTransType));
                // Validate the given premium with the selected transtype..
                if (selectedTransType != null && exchange != null)
                {
                    // These run only when both the exchange and the trans type are set: the client
                    // search is filtered for them, and the customer/firm list reloads.
                    // SrcCustFirm_SelectionChanged reads the window without a null check.
                    SliceOrderWindow?.clientSearch?.ApplyFilter(exchange, selectedTransType);
                    SrcCustFirm_SelectionChanged();
                }
            }
        }

        public string SelectedOrderType
        {
            get => selectedOrderType;
            set
            {
                if (string.Equals(selectedOrderType, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedOrderType = value;
                RaisePropertyChanged(nameof(SelectedOrderType));
            }
        }

        public string SelectedOrdDur
        {
            get => selectedOrdDur;
            set
            {
                if (string.Equals(selectedOrdDur, value, StringComparison.Ordinal))
                {
                    return;
                }
                selectedOrdDur = value;
                RaisePropertyChanged(nameof(SelectedOrdDur));

                // Here We Calling Method For Reset Quantity 
                DataValidator.UpdateDisclosedQtyField(SliceOrderWindow?.txtQty, exchange, selectedOrdDur, null);
            }
        }

        // GET/SET PREMIUM TEXTBOX

        public string Price
        {
            get => price;
            set
            {
                if (string.Equals(price, value, StringComparison.Ordinal))
                {
                    return;
                }

                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }

        // GET/SET TRIGGER PREMIUM TEXTBOX

        public string TriggerPrice
        {
            get => triggerPrice;
            set
            {
                if (string.Equals(triggerPrice, value, StringComparison.Ordinal))
                {
                    return;
                }

                triggerPrice = value;
                RaisePropertyChanged(nameof(TriggerPrice));
            }
        }

        // GET/SET QUANTITY TEXTBOX

        public long Qty
        {
            get => qty;
            set
            {
                if (qty == value)
                {
                    return;
                }

                // The disclosed quantity is recomputed from the incoming value before qty itself
                // is stored. It therefore follows every quantity change, including
                // TakingRemainingLots resetting Qty to 0.
                TextDiscQty = DataValidator.GetDefaultDisclosedQty(value, Exchange, TextDiscQty, SelectedOrdDur, string.Empty);

                qty = value;
                RaisePropertyChanged(nameof(Qty));
            }
        }

        // GET/SET DISCLOSED QUANTITY TEXTBOX

        public long TextDiscQty
        {
            get => textDiscQty;
            set
            {
                if (textDiscQty == value)
                {
                    return;
                }

                textDiscQty = value;
                RaisePropertyChanged(nameof(TextDiscQty));
            }
        }

        // GET/SET MY ORDER REMARKS TEXTBOX

        public string TextRemarks
        {
            get => textRemarks;
            set
            {
                if (string.Equals(textRemarks, value, StringComparison.Ordinal))
                {
                    return;
                }

                textRemarks = value;
                RaisePropertyChanged(nameof(TextRemarks));
            }
        }

        // GET/SET WINDOW TITTLE

        public String WinTittle
        {
            get => winTittle;
            set
            {
                if (string.Equals(winTittle, value, StringComparison.Ordinal))
                {
                    return;
                }

                winTittle = value;
                RaisePropertyChanged(nameof(WinTittle));
            }
        }

        // GET/SET RADIOBUTTON BUY/SELL

        public bool IsBuy
        {
            get => isBuy;
            set
            {
                if (isBuy == value)
                {
                    return;
                }

                isBuy = value;
                RaisePropertyChanged(nameof(IsBuy));
            }
        }

        // BASKET DATA GRID

        // GET/SET SELECTED MULTISCRIP BAS
        public ObservableCollection<BasketItemData> SelectedBsktItems
        {
            // Rows picked for removal. DeleteSelectedBaskets removes a copy of this list from
            // BasketsList.
            get => selectedBsktItems;
            set
            {
                if (Equals(selectedBsktItems, value))
                {
                    return;
                }

                selectedBsktItems = value;
                RaisePropertyChanged(nameof(SelectedBsktItems));
            }
        }

        // GET/SET CURRENTLY SELECTED MULTISCRIP BASKET ITEM

        public BasketItemData SelectedBsktItem
        {
            get => selectedBsktItem;
            set
            {
                if (Equals(selectedBsktItem, value))
                {
                    return;
                }
                selectedBsktItem = value;
                RaisePropertyChanged(nameof(SelectedBsktItem));
            }
        }

        /// <summary>
        /// The row that DeleteSelectedBaskets selects again in the grid after removing the selected
        /// rows.
        /// </summary>
        public BasketItemData curSelectedBsktItem
        {
            get => _curSelectedBsktItem;
            set
            {
                if (Equals(_curSelectedBsktItem, value))
                {
                    return;
                }

                _curSelectedBsktItem = value;
                RaisePropertyChanged(nameof(curSelectedBsktItem));
            }
        }

        /// <summary>
        /// Basket files offered in the file combo. OpenMltpleBsktFile refills it from one
        /// directory, and ExportBsket appends newly saved files.
        /// </summary>
        public ObservableCollection<string> bsktFilePaths
        {
            get => _bsktFilePaths;
            set
            {
                if (Equals(_bsktFilePaths, value))
                {
                    return;
                }

                _bsktFilePaths = value;
                RaisePropertyChanged(nameof(bsktFilePaths));
            }
        }

        public string selectedFilePath
        {
            get => _selectedFilePath;
            set
            {
                if (string.Equals(_selectedFilePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedFilePath = value;
                RaisePropertyChanged(nameof(selectedFilePath));
                // A non-blank path imports that file at once, so picking a combo entry loads it.
                // Blank values, such as the one OpenMltpleBsktFile sets while resetting, only
                // clear the selection.
                if (!String.IsNullOrWhiteSpace(_selectedFilePath))
                {
                    // Existing rows are kept unless the user confirms clearing them. Declining
                    // appends the file's rows after them.
                    if (BasketsList.Count > 0)
                    {
                        if(UFT_Helper.ShowMessageBox(SliceOrderWindow, "Confirm", "Do you want to clear the existing basket?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) == (int)NorenConstants.DialogResults.Yes)
                            cmdAction_ClearBaskets();
                    }
                    // The whole file loads inside one update batch, so the grid refreshes once
                    // rather than once per row.
                    if (!BasketsList.IsLockUpdate)
                        BasketsList.BeginUpdate();
                    msgBskt_Clicked(_selectedFilePath);
                    if (BasketsList.IsLockUpdate)
                        BasketsList.EndUpdate();
                }
            }
        }

        // GET/SET CLEAR BASKET COMMAND ACTION
        public RelayCommand cmdClearBaskets
        {
            get => _cmdClearBaskets;
            set
            {
                if (Equals(_cmdClearBaskets, value))
                {
                    return;
                }

                _cmdClearBaskets = value;
                RaisePropertyChanged(nameof(cmdClearBaskets));
            }
        }

        // GET/SET PLACE BASKET COMMAND ACTION

        public RelayCommand cmdPlaceBasket
        {
            get => _cmdPlaceBasket;
            set
            {
                if (Equals(_cmdPlaceBasket, value))
                {
                    return;
                }

                _cmdPlaceBasket = value;
                RaisePropertyChanged(nameof(cmdPlaceBasket));
            }
        }

        // GET/SET CHECK ALL CMD ACTION

        public RelayCommand cmdCheckAll
        {
            get => _cmdCheckAll;
            set
            {
                if (Equals(_cmdCheckAll, value))
                {
                    return;
                }

                _cmdCheckAll = value;
                RaisePropertyChanged(nameof(cmdCheckAll));
            }
        }

        // GET/SET DELETE BASKET COMMAND ACTION

        public RelayCommand cmdDeleteBasket
        {
            get => _cmdDeleteBasket;
            set
            {
                if (Equals(_cmdDeleteBasket, value))
                {
                    return;
                }

                _cmdDeleteBasket = value;
                RaisePropertyChanged(nameof(cmdDeleteBasket));
            }
        }

        /// <summary>
        /// Slice size as typed, parsed with UFT_Convertor.GetLongValue. After an even split by
        /// count, AddBskt overwrites it with the realised per-slice actual quantity.
        /// </summary>
        public string sliceQty
        {
            get => _sliceQty;
            set
            {
                if (string.Equals(_sliceQty, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sliceQty = value;
                RaisePropertyChanged(nameof(sliceQty));
            }
        }

        /// <summary>
        /// Slice count as typed. TakingRemainingLots overwrites it with the number of rows it
        /// actually produced.
        /// </summary>
        public string sliceNo
        {
            get => _sliceNo;
            set
            {
                if (string.Equals(_sliceNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sliceNo = value;
                RaisePropertyChanged(nameof(sliceNo));
            }
        }

        /// <summary>
        /// Chooses which slice field ImportBasketOrders requires: sliceQty when true, sliceNo when
        /// false.
        /// </summary>
        public bool ischeckedinQty
        {
            get => _ischeckedinQty;
            set
            {
                if (_ischeckedinQty == value)
                {
                    return;
                }

                _ischeckedinQty = value;
                RaisePropertyChanged(nameof(ischeckedinQty));
            }
        }

        public RelayCommand cmdSliceQty
        {
            get => _sliceqtybtn;
            set
            {
                if (Equals(_sliceqtybtn, value))
                {
                    return;
                }

                _sliceqtybtn = value;
                RaisePropertyChanged(nameof(cmdSliceQty));
            }
        }

        public RelayCommand cmdSliceNo
        {
            get => _slicenobtn;
            set
            {
                if (Equals(_slicenobtn, value))
                {
                    return;
                }

                _slicenobtn = value;
                RaisePropertyChanged(nameof(cmdSliceNo));
            }
        }

        public RelayCommand cmdToggle
        {
            get => _cmdToggle;
            set
            {
                if (Equals(_cmdToggle, value))
                {
                    return;
                }

                _cmdToggle = value;
                RaisePropertyChanged(nameof(cmdToggle));
            }
        }

        public RelayCommand cmdUnCheckAll
        {
            get => _cmdUnCheckAll;
            set
            {
                if (Equals(_cmdUnCheckAll, value))
                {
                    return;
                }

                _cmdUnCheckAll = value;
                RaisePropertyChanged(nameof(cmdUnCheckAll));
            }
        }

        public RelayCommand cmdImportOrders
        {
            get => _cmdImportOrders;
            set
            {
                if (Equals(_cmdImportOrders, value))
                {
                    return;
                }

                _cmdImportOrders = value;
                RaisePropertyChanged(nameof(cmdImportOrders));
            }
        }

        // GET/SET EXPORT BASKET COMMAND ACTION

        public RelayCommand cmdExportBasket
        {
            get => _cmdExportBasket;
            set
            {
                if (Equals(_cmdExportBasket, value))
                {
                    return;
                }

                _cmdExportBasket = value;
                RaisePropertyChanged(nameof(cmdExportBasket));
            }
        }

        //GET/SET ENABLE/DISABLE PLACE BUTTON

        public bool EnablePlaceBtn
        {
            // Cleared at the start of PlaceBasketOrders. Nothing in that method enables it again;
            // ClearSliceOrderWin sets it back to true.
            get => enablePlaceBtn;
            set
            {
                if (enablePlaceBtn == value)
                {
                    return;
                }

                enablePlaceBtn = value;
                RaisePropertyChanged(nameof(EnablePlaceBtn));
            }
        }

        public string DefBtnText
        {
            get => defbtnText;
            set
            {
                if (string.Equals(defbtnText, value, StringComparison.Ordinal))
                {
                    return;
                }

                defbtnText = value;
                RaisePropertyChanged(nameof(DefBtnText));
            }
        }

        /// <summary>
        /// Market protection as text. UpdateCurrentScrip recomputes it from the scrip and order
        /// type, or resets it to the default when there is no scrip.
        /// </summary>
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
                RaisePropertyChanged(nameof(mktProtPerc));
            }
        }

        public bool IsCli
        {
            get => isCli;
            set
            {
                if (isCli == value)
                {
                    return;
                }

                isCli = value;
                RaisePropertyChanged(nameof(IsCli));
            }
        }

        public bool IsPro
        {
            get => isPro;
            set
            {
                if (isPro == value)
                {
                    return;
                }

                isPro = value;
                RaisePropertyChanged(nameof(IsPro));
            }
        }

        /// <summary>
        /// Customer/firm choices for the current exchange. LoadSrcCustFirmCombo replaces the whole
        /// collection each time.
        /// </summary>
        public ObservableCollection<string> srcCustFirm
        {
            get => _custFirm;
            set
            {
                if (Equals(_custFirm, value))
                {
                    return;
                }

                _custFirm = value;
                RaisePropertyChanged(nameof(srcCustFirm));
            }
        }

        /// <summary>
        /// The chosen customer/firm code. LoadSrcCustFirmCombo sets it from a setting, from a
        /// passed code, or from the first list entry.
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
                RaisePropertyChanged(nameof(selectedPcode));
            }
        }

        /// <summary>
        /// Dealers for the current exchange from entityStore.GetDealers. The Exchange setter picks
        /// the first entry as Exch_Pcode.
        /// </summary>
        public ObservableCollection<string> ExchPcodeList
        {
            get { return exchPcodeList; }
            set 
            { 
                if (Equals(exchPcodeList, value))
                {
                    return;
                }

                exchPcodeList = value;
                RaisePropertyChanged(nameof(ExchPcodeList));
            }
        }

        public string Exch_Pcode
        {
            get => exch_pcode;
            set
            {
                if (string.Equals(exch_pcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                exch_pcode = value;
                RaisePropertyChanged(nameof(Exch_Pcode));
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
                RaisePropertyChanged(nameof(dateTime));
            }
        }

        #endregion block of Properties

        #region Methods

        // This method CLEAR ALL THE TEXTBOX FROM SLICE ORDER WINDOW.

        public void ClearSliceOrderWin(bool isClrAll)
        {
            // With isClrAll the rows are removed without asking. addMltplBsktLot passes false
            // instead and asks afterwards.
            if (isClrAll)
            {
                cmdAction_ClearBaskets();
            }
            // The empty assignment makes the next one differ from the stored value, so the
            // Exchange setter always runs its full refresh here.
            Exchange = string.Empty;
            Exchange = SliceOrderWindow.scripSearch.GetSelectedExch();
            // Re-enables the place button that PlaceBasketOrders disabled.
            EnablePlaceBtn = true;
            // Setting Qty also recomputes TextDiscQty, which the next line then forces to 1.
            Qty = 1;
            TextDiscQty = 1;
            // Price, trigger price, market protection and both slice fields are all reset to the
            // same default text.
            Price = UFTConstants.DEFAUT_PREMIUM;
            TriggerPrice = UFTConstants.DEFAUT_PREMIUM;
            mktProtPerc = UFTConstants.DEFAUT_PREMIUM;
            sliceQty = UFTConstants.DEFAUT_PREMIUM;
            sliceNo = UFTConstants.DEFAUT_PREMIUM;

            // Remarks restart from the current time stamp.
            TextRemarks = CreateOrdRemarksAuto();

            if (OrderDurations.Count > 0) SelectedOrdDur = OrderDurations[0];
            // The scrip and client searches are reset. The client filter and customer/firm list
            // are then rebuilt for the exchange and trans type now selected.
            SliceOrderWindow.scripSearch.ResetCtrl();
            SliceOrderWindow.clientSearch.ResetToDefault();
            SliceOrderWindow.clientSearch.ApplyFilter(Exchange, SelectedTransType);
            LoadSrcCustFirmCombo(Exchange, null, null);

            //BreezeTime
            UFT_Helper.ApplyDefaultOrderMode(SliceOrderWindow.breezeTimerTxtBlk,SliceOrderWindow.breezeTimerHeadTxt,SliceOrderWindow.bzTimerIcn);


            // The held CurrentScrip is applied to the inputs again, so their scrip settings and
            // the quantity text match it after the reset.
            UpdateCurrentScrip(CurrentScrip);
            ((UIElement)SliceOrderWindow.scripSearch).Focus();

        }

        void cmdAction_ClearBaskets()
        {
            // Each row's market data subscription for this window, keyed by the window's hash
            // code, is released before the rows are dropped.
            foreach (BasketItemData x in BasketsList)
            {
                MarketWatchStore.UpdateSubscription(x.mwScripInfo, SliceOrderWindow.GetHashCode(), false, false);
            }
            BasketsList.Clear();
            txtFilePath = string.Empty;
        }

        // MODIFY MARKET WATCH SELECTED SCRIP

        internal void ModifyMarketWatchSelectedScrip(object scripInfo)
        {
            MarketWatchItem miw = null;
            // A null argument means the item currently selected in market watch. Any argument that
            // is not a MarketWatchItem becomes null through the as cast and ends the call.
            if (scripInfo == null)
            {
                miw = UFT_Helper.GetSelMwItem(false);
            }
            else
            {
                miw = scripInfo as MarketWatchItem;
            }

            if (miw == null)
             return; 
                

            // Exchange is set first so the order types below are already those of the scrip's
            // exchange.
            Exchange = miw.Exchange;
            SliceOrderWindow.scripSearch.ProcessGlobalScripStore(miw);
            if (OrderTypes != null)
            {
                // For option type OPTION_TYPE_XX, the market type is chosen when the list offers
                // it. For other scrips, a market selection moves back to the first order type.
                if (miw.ScripInfo.OptionType == UFTConstants.OPTION_TYPE_XX && OrderTypes.Contains(UFTConstants.PRICETYPE_MARKET))
                {
                    SelectedOrderType = UFTConstants.PRICETYPE_MARKET;
                }
                else if (SelectedOrderType == UFTConstants.PRICETYPE_MARKET)
                    SelectedOrderType = OrderTypes[0];

            }

            // Price and quantity defaults are deferred through RunOnStaThreadWhenReady, called
            // with the value 400, instead of running inline.
            UFT_Helper.RunOnStaThreadWhenReady(400, () =>
            {
                UpdateCurrentScrip(miw);
                bool isBuyTrans = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
                // A buy order starts at the best ask and a sell order at the best bid, each
                // converted with the scrip's PreciPoints.
                Price = isBuyTrans ? UFT_Helper.GetPriceAsDouble(miw.AskPrice1, miw.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(miw.BidPrice1, miw.ScripInfo.PreciPoints).ToString();
                DataValidator.SetDefaultQty(isBuyTrans, SliceOrderWindow.txtPrice, SliceOrderWindow.txtDiscQty, miw, SliceOrderWindow, true, false);
                // For market and stop-loss market types, the price just set is replaced by the
                // default text.
                if (SelectedOrderType == UFTConstants.OrderType.MKT || SelectedOrderType == UFTConstants.OrderType.SL_MKT)
                {
                    Price = UFTConstants.DEFAUT_PREMIUM;
                }
            });
        }

        /// <summary>
        /// Fills srcCustFirm for an exchange and picks selectedPcode. The list is keyed by tCustFrm
        /// when given, otherwise by the client search's selected view id. ClearSliceOrderWin, the
        /// Exchange setter and SrcCustFirm_SelectionChanged all pass null for tExchPcode, so the
        /// default-code setting decides the selection in those calls.
        /// </summary>
        private void LoadSrcCustFirmCombo(string tExch, string tCustFrm, string tExchPcode)
        {

            if (SliceOrderWindow == null) return;
            if (tCustFrm == null) srcCustFirm = NorenStores.entityStore.GetClientDealerList(tExch, SliceOrderWindow.clientSearch.__getSelectedViewId());
            else srcCustFirm = NorenStores.entityStore.GetClientDealerList(tExch, tCustFrm);
            if (tExchPcode == null)
            {
                // Setting value 2 picks the pro code and 3 the broker code, each only when the
                // user's segment set holds that code. The broker case tests for _BRK_ but stores
                // _BROKER_. Any other value, including the default 0, takes the first list entry,
                // which requires a non-empty list.
                int defPcodeIndex = NorenStores.settingsStore.GetValue(UFTConstants.APPSETTING_DEFTPCODE, 0);
                if (defPcodeIndex == 2 && NorenStores.userData.EnabledSegSet.Contains(ParticType._PRO_))
                {
                    selectedPcode = ParticType._PRO_;
                }
                else if (defPcodeIndex == 3 && NorenStores.userData.EnabledSegSet.Contains(ParticType._BRK_))
                {
                    selectedPcode = ParticType._BROKER_;
                }
                else
                {
                    selectedPcode = srcCustFirm[0];
                }
            }
            else
            {
                // A passed code is mapped the same way: _BRK_ becomes _BROKER_, and any other code
                // is kept as given.
                if (tExchPcode == ParticType._PRO_) selectedPcode = ParticType._PRO_;
                else if (tExchPcode == ParticType._BRK_) selectedPcode = ParticType._BROKER_;
                else selectedPcode = tExchPcode;
            }
        }

        internal void SrcCustFirm_SelectionChanged()
        {
            // The client search's selected id is pushed back into it with the exchange. The
            // customer/firm list then reloads keyed by that id. The window must already be
            // attached.
            string tCustFrm = SliceOrderWindow.clientSearch.__getSelectedViewId();
            SliceOrderWindow.clientSearch.SetClientId(tCustFrm, Exchange);
            LoadSrcCustFirmCombo(Exchange, tCustFrm, null);
        }

        #region MultiScripWindow

        // ADD BASKET
        private void AddBskt(bool increas, BasketItemData bsktData)
        {
            // Returns with no change when the row or its scrip is missing.
            if (bsktData == null) return;
            if (bsktData.mwScripInfo == null) return;
            ExchangePref.IsExchLoggedInLots(bsktData.mwScripInfo.Exchange);

            // All slicing arithmetic uses actual units. The row's QtyToFill and the typed slice
            // size are converted from display units through the scrip, while the slice count is
            // parsed as typed.
            long ConvertIntoLot = UFT_Convertor.GetActualQty(bsktData.QtyToFill, bsktData.mwScripInfo.ScripInfo);

            //totalLots take value from slice quantity
            long totalLots = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(sliceQty), bsktData.mwScripInfo.ScripInfo);

            //totalslices take value from number of slices
            long totalSlices = UFT_Convertor.GetLongValue(sliceNo);

            // Slicing by size hands everything to TakingRemainingLots with the typed size and
            // returns. That path applies no freeze cap and no lot rounding to the size.
            if (increas)
            {
                TakingRemainingLots(ConvertIntoLot, totalLots, bsktData);
                return;
            }
            else
            {
                // Slicing by count first strips any earlier slice suffix from the source remarks,
                // so repeated slicing does not stack suffixes.
                DivideLotsExactly(bsktData);
            }

            string oldRemarksValue = bsktData.Remarks;

            if (!string.IsNullOrEmpty(oldRemarksValue))
            {
                // The separator is added only after existing remarks. A blank source gives remarks
                // like "Slice 1 of 1000".
                oldRemarksValue += " | ";
            }

            // Integer division, so a slice count of 0 throws DivideByZeroException, and any
            // remainder is handled after the loop. Example: 1000 over 3 slices gives 333.
            long quantity = ConvertIntoLot / totalSlices;
            bool isBuy = UFT_Convertor.IsBuyTransaction(bsktData.TransType, true);
            long tmpQty = quantity;
            // A positive freeze quantity caps a single order. When it is 0, freezeQty takes the
            // unrounded share, so the leftover checks below compare against that share.
            long freezeQty = OrdSlicer.GetFreezeQty(bsktData.PriceToFill, bsktData.TriggerPrice, bsktData.PriceType, bsktData.MktProtPerc, isBuy, bsktData.mwScripInfo);
            if (freezeQty > 0 && tmpQty > freezeQty)
            {
                tmpQty = freezeQty;
            }
            if (freezeQty == 0) freezeQty = quantity;

            // If the even share exceeds the cap, the requested count is dropped and the total is
            // cut into cap-sized rows by TakingRemainingLots. Example with lot size 50: 1000 over
            // 2 with a cap of 400 gives a share of 500, so the rows become 400, 400 and 200.
            if (quantity != tmpQty)
            {
                TakingRemainingLots(ConvertIntoLot, tmpQty, bsktData);
                return;
            }

            // The share is rounded down to a lot multiple; with lot size 50, 333 becomes 300. A
            // share below one lot adds no rows and only shows a message.
            if (quantity >= bsktData.mwScripInfo.ScripInfo.LotSize)
            {
                if (quantity % bsktData.mwScripInfo.ScripInfo.LotSize != 0)
                {
                    quantity = quantity - (quantity % bsktData.mwScripInfo.ScripInfo.LotSize);
                }
            }
            else
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Kindly check Qty", NorenConstants.IconType.Info);
                return;
            }

            if (!BasketsList.IsLockUpdate)
                BasketsList.BeginUpdate();
            // Each of the totalSlices rows copies the source fields and gets the rounded share.
            // The "of" figure in its remarks is the total actual quantity, not the slice count.
            for (int i = 0; i < totalSlices; i++)
            {
                BasketItemData tMlt = new BasketItemData();

                tMlt.Product = bsktData.Product;
                tMlt.CustFirm = bsktData.CustFirm;
                tMlt.AccountId = bsktData.AccountId;
                tMlt.TransType = bsktData.TransType;
                tMlt.PriceType = bsktData.PriceType;
                tMlt.PriceToFill = bsktData.PriceToFill;
                tMlt.TriggerPrice = bsktData.TriggerPrice;
                tMlt.DiscQty = bsktData.DiscQty;
                tMlt.OrdDuration = bsktData.OrdDuration;
                tMlt.Remarks = string.Format($"{oldRemarksValue}Slice {i + 1} of {ConvertIntoLot}");
                tMlt.MktProtPerc = bsktData.MktProtPerc;
                tMlt.Group = bsktData.Group;
                tMlt.mwScripInfo = bsktData.mwScripInfo;
                tMlt.QtyToFill = UFT_Convertor.GetDisplayQty(quantity, bsktData.mwScripInfo.ScripInfo);
                tMlt.ImportError = bsktData.ImportError;

                BasketsList.Add(tMlt);
            }
            if(BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();
            // sliceQty now shows the rounded share in actual units, replacing what was typed.
            sliceQty = quantity.ToString();

            // Quantity lost to division and lot rounding. Example: 1000 minus 3 × 300 leaves 100.
            long leftQuantity = ConvertIntoLot - (quantity * totalSlices);

            // Leftover that is not a lot multiple is not placed in any row.
            if (leftQuantity > 0 && leftQuantity % bsktData.mwScripInfo.ScripInfo.LotSize == 0)
            {
                // In the example of 1000, 3 slices, lot size 50 and no cap, freezeQty is 333. Then
                // 300 + 100 exceeds it, so the 100 goes into an extra row cloned from the last
                // one. When the sum fits within the cap, the leftover is added to the last row
                // instead.
                if (quantity + leftQuantity > freezeQty || leftQuantity > freezeQty)
                {
                    BasketItemData tMlt1 = new BasketItemData(BasketsList[BasketsList.Count - 1]);
                    tMlt1.QtyToFill = UFT_Convertor.GetDisplayQty(leftQuantity, bsktData.mwScripInfo.ScripInfo);
                    tMlt1.ImportError = bsktData.ImportError;
                    // A leftover above the cap itself is cut further by OrdSlicer.SliceBasketItem.
                    // The rows it returns are added rather than the clone.
                    if (leftQuantity > freezeQty)
                    {
                        foreach (var newtoken in OrdSlicer.SliceBasketItem(tMlt1))
                        {
                            BasketsList.Add(newtoken);
                        }
                    }
                    else
                    {
                        BasketsList.Add(tMlt1);
                        return;
                    }
                }
                else
                {
                    BasketsList[BasketsList.Count - 1].QtyToFill = UFT_Convertor.GetDisplayQty(quantity + leftQuantity, bsktData.mwScripInfo.ScripInfo);
                    return;
                }
            }
        }
        /// <summary>
        /// Cuts the row's remarks back to the text before the first '|' when they contain " | ".
        /// For example, "R1 | Slice 2 of 500" becomes "R1 " with the trailing space kept. Blank
        /// remarks and remarks without the separator are left as they are. The row is changed in
        /// place.
        /// </summary>
        void DivideLotsExactly(BasketItemData bsktData)
        {
            if (bsktData == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(bsktData.Remarks))
                return;
            if (!bsktData.Remarks.Contains(" | "))
                return;
            string[] split = bsktData.Remarks.Split('|');
            bsktData.Remarks = split[0];
        }
        /// <summary>
        /// Builds rows of fixed size sliceLot from totalLots, both in actual units, plus one final
        /// row for a remainder that is a lot multiple. Example with lot size 50: 1000 in 400s gives
        /// 2 full rows and a remainder of 200, so the rows are 400, 400 and 200, and sliceNo
        /// becomes 3. A sliceLot of 0 throws DivideByZeroException.
        /// </summary>
        void TakingRemainingLots(long totalLots, long sliceLot, BasketItemData bsktData)
        {
            DivideLotsExactly(bsktData);
            BasketItemData tMlt;

            long totalSlices = totalLots / sliceLot;

            // A remainder that is not a lot multiple is only logged and dropped. For example, 1000
            // in 300s leaves 100; with lot size 75 that is not a multiple, so only three rows of
            // 300 are built.
            long lotCheckResultDivisibleOrNot = totalLots % sliceLot;
            long takingLots = 0;

            //replace oldremarks value with Old remarks in editor
            string oldremarksvalue = bsktData.Remarks;

            if (!string.IsNullOrEmpty(oldremarksvalue))
            {
                oldremarksvalue += " | ";
            }

            //divsission1 is boolen value used to which part of code run either first or last

            bool divsission1 = false;

            if (lotCheckResultDivisibleOrNot != 0)
            {
                if (lotCheckResultDivisibleOrNot % bsktData.mwScripInfo.ScripInfo.LotSize != 0)
                {
                    UFT_Helper.ShowLogMessage($"Remaining Quantity is {lotCheckResultDivisibleOrNot} which is not a multiple of LotSize", "", NorenConstants.LogMsgType.Log);
                }
                else
                {
                    // An extra slice is reserved for the remainder. takingLots is counted up for
                    // it here because the final iteration does not increment it.
                    divsission1 = true;
                    totalSlices += 1;
                    takingLots += 1;
                }
            }
            
            if (!BasketsList.IsLockUpdate)
                BasketsList.BeginUpdate();
            for (int i = 0; i < totalSlices; i++)
            {
                tMlt = new BasketItemData();
                tMlt.Product = bsktData.Product;
                tMlt.CustFirm = bsktData.CustFirm;
                tMlt.AccountId = bsktData.AccountId;
                tMlt.TransType = bsktData.TransType;
                tMlt.PriceType = bsktData.PriceType;
                tMlt.PriceToFill = bsktData.PriceToFill;
                tMlt.TriggerPrice = bsktData.TriggerPrice;
                tMlt.DiscQty = bsktData.DiscQty;
                tMlt.OrdDuration = bsktData.OrdDuration;

                tMlt.Remarks = string.Format($"{oldremarksvalue}Slice {i + 1} of {totalLots}");
                tMlt.MktProtPerc = bsktData.MktProtPerc;
                tMlt.Group = bsktData.Group;
                tMlt.mwScripInfo = bsktData.mwScripInfo;
                tMlt.ImportError = bsktData.ImportError;
                // Only the final row takes the remainder, and only when one was reserved. Every
                // other row gets sliceLot.
                if ((i + 1 == totalSlices) & divsission1)
                {
                    tMlt.QtyToFill = UFT_Convertor.GetDisplayQty(lotCheckResultDivisibleOrNot, bsktData.mwScripInfo.ScripInfo);
                }
                else
                {
                    takingLots += 1;
                    tMlt.QtyToFill = UFT_Convertor.GetDisplayQty(sliceLot, bsktData.mwScripInfo.ScripInfo);
                }

                BasketsList.Add(tMlt);


            }
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();

            // sliceNo now reports the number of rows produced. Qty is reset to 0, which also
            // recomputes the disclosed quantity.
            sliceNo = takingLots.ToString();
            Qty = 0;
        }

        // RESET THE WINDOW AND CLEAR THE EXISTING BASKET

        public void addMltplBsktLot()
        {
            // Any update batch still open on the rows is closed before the reset.
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();

            // The reset passes false, so the rows survive it. The user is asked afterwards whether
            // to drop them.
            ClearSliceOrderWin(false);

            if (BasketsList.Count > 0)
                {
                    if (UFT_Helper.ShowMessageBox(SliceOrderWindow, "Confirm", "Do you want to clear the existing basket?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) == (int)NorenConstants.DialogResults.Yes)
                    cmdAction_ClearBaskets();
                }
        }

        // TOGGLE THE CHECK SWITCH

        private void ToggleCheckSwitch()
        {
            SliceOrderWindow.ToggleSwitch.IsChecked = !SliceOrderWindow.ToggleSwitch.IsChecked;
        }

        // PLACE BASKET ORDERS

        public void PlaceBasketOrders()
        {
            PlaceOrderParams ordParams;
            int placedCount = 0;
            bool hasErrorItems;
            ObservableCollectionCore<BasketItemData> visibleBaskets;
            // The delay is read once here for the timer interval. BasketPlaceDelay is read again
            // for each row to choose between queuing and sending.
            int ordDelay = NorenStores.userData.BasketPlaceDelay;
            hasErrorItems = false;

            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "No orders in basket", NorenConstants.IconType.Info);
                return;
            }

            // A positive MaxRecordsInAnyGrid caps the total row count, checked before anything is
            // sent. Zero or less means no cap.
            if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count > NorenStores.userData.MaxRecordsInAnyGrid)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, $"Maximum basket limit is {NorenStores.userData.MaxRecordsInAnyGrid}", NorenConstants.IconType.Warning);
                return;
            }

            // The place button is disabled before any order is built, and nothing in this method
            // enables it again.
            EnablePlaceBtn = false;
            // Rows come from GetVisibleBaskets, which clears the grid filters. Filtered-out rows
            // are therefore placed too, in the grid's sort order.
            visibleBaskets = GetVisibleBaskets();
            if (visibleBaskets == null)
                return;

            // Only checked rows with an import error trigger the warning. If the user declines,
            // nothing is sent.
            foreach (BasketItemData bsktItem in visibleBaskets)
            {
                if (!string.IsNullOrEmpty(bsktItem.ImportError) && bsktItem.CheckState)
                    hasErrorItems = true;
            }

            if (hasErrorItems && UFT_Helper.ShowMessageBox(null, "Confirm", "Orders with errors will be skipped. Do you want to continue?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != (int)NorenConstants.DialogResults.Yes)
                return;

            foreach (BasketItemData bsktItem in visibleBaskets)
            {
                // Unchecked rows and rows with an import error are skipped.
                if (!bsktItem.CheckState || !string.IsNullOrEmpty(bsktItem.ImportError))
                    continue;

                ordParams = new PlaceOrderParams();
                ordParams.ExchSeg = bsktItem.mwScripInfo.Exchange;
                ordParams.TradingSymbol = bsktItem.mwScripInfo.Trading_Symbol;
                // Quantities are converted from display to actual units, and prices go through
                // PriceConvertor.ConvertRupeesToPaisa with the scrip.
                ordParams.DiscQty = UFT_Convertor.GetActualQty(bsktItem.DiscQty, bsktItem.mwScripInfo.ScripInfo);
                ordParams.QtyToFill = UFT_Convertor.GetActualQty(bsktItem.QtyToFill, bsktItem.mwScripInfo.ScripInfo);
                ordParams.PriceType = bsktItem.PriceType;
                ordParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(bsktItem.PriceToFill, bsktItem.mwScripInfo.ScripInfo);
                // Rows on LIB_TRANSTYPE_EXCH map their trans type through GetLibTransType. On
                // other exchanges, anything other than ON_BUY is sent as OES_SELL.
                if (bsktItem.mwScripInfo.Exchange == UFTConstants.LIB_TRANSTYPE_EXCH)
                {
                    ordParams.TransType = UFT_Convertor.GetLibTransType(bsktItem.TransType);
                }
                else
                {
                    ordParams.TransType = bsktItem.TransType == NorenConstants.ON_BUY ? UFT_Convertor.OES_BUY : UFT_Convertor.OES_SELL;
                }

                // A firm row sends its account only when one is set. Every other row goes out as a
                // client order with its account. Its participant id comes from the dealer lookup
                // for client rows, reset when empty, or is the fixed pro or broker code.
                if (bsktItem.CustFirm == UFTConstants.CUSTFIRM_FIRM)
                {
                    if (!string.IsNullOrEmpty(bsktItem.AccountId))
                        ordParams.AcctId = bsktItem.AccountId;
                    ordParams.CustFirm = UFTConstants.CUSTFIRM_FIRM;
                }
                else
                {
                    ordParams.AcctId = bsktItem.AccountId;
                    ordParams.CustFirm = UFTConstants.CUSTFIRM_CLI;
                    if (bsktItem.CustFirm == UFTConstants.CUSTFIRM_CLI)
                    {
                        ordParams.ParticId = NorenStores.entityStore.GetDealer(bsktItem.mwScripInfo.Exchange, bsktItem.AccountId);
                        if (string.IsNullOrEmpty(ordParams.ParticId))
                            ordParams.ResetParticId();
                    }
                    else if (bsktItem.CustFirm == UFTConstants.CUSTFIRM_PRO)
                    {
                        ordParams.ParticId = ParticType._PRO_;
                    }
                    else if (bsktItem.CustFirm == UFTConstants.CUSTFIRM_BROKER)
                    {
                        ordParams.ParticId = ParticType._BRK_;
                    }
                }

                // A trigger price is sent only for the two stop-loss types.
                if (bsktItem.PriceType == UFTConstants.OrderType.SL_LMT || bsktItem.PriceType == UFTConstants.OrderType.SL_MKT)
                {
                    ordParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(bsktItem.TriggerPrice, bsktItem.mwScripInfo.ScripInfo);
                }
                ordParams.Product = ExchProd_Data.ConvertProduct(bsktItem.Product, NorenConstants.UFTDataForm.Lib);
                ordParams.OrdDuration = bsktItem.OrdDuration;
                ordParams.OrdRemarks = bsktItem.Remarks;
                ordParams.OrdSrc = UFTConstants.ORDSRC_USER;
                ordParams.UserId = NorenStores.userData.LoggedInUser;
                // Market protection is applied only to rows with a positive percentage and a
                // market or stop-loss market type. AdjustPriceType then runs for every row.
                if (bsktItem.MktProtPerc > 0)
                {
                    if (bsktItem.PriceType == UFTConstants.OrderType.SL_MKT || bsktItem.PriceType == UFTConstants.OrderType.MKT)
                        DataValidator.ApplyMarketProtection(ref ordParams, bsktItem.mwScripInfo, bsktItem.MktProtPerc);
                }
                DataValidator.AdjustPriceType(ref ordParams, bsktItem.mwScripInfo);

                // With a positive delay the order is queued for the timer instead of sent.
                // placedCount counts both cases.
                if (NorenStores.userData.BasketPlaceDelay > 0)
                    bsktPlaceOrdBuffer.Add(ordParams);
                else
                    NorenStores.norenBroker.PlaceNewOrder(ordParams, 12, UFTConstants.SLICE_ORDER_TAG, bsktItem.mwScripInfo.ScripInfo.InstrumentName);
                placedCount++;
            }

            // The no-selection message appears only when no row was sent or queued and none was
            // skipped for an error.
            if (placedCount == 0 && !hasErrorItems)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "No orders selected to place", NorenConstants.IconType.Info);
                return;
            }

            // Queued orders start draining only after the loop has built all of them.
            if (bsktPlaceOrdBuffer.Count > 0)
                StartOrderTimer(ordDelay);

            NotifyManager.NotifyLog("Basket orders placed", false);
            UFT_Helper.ShowLogMessage("Basket orders placed", "", NorenConstants.LogMsgType.Log);
        }

        // PLACE THE NEXT BUFFERED ORDER ON EACH TIMER TICK

        private void OrderTimer_Tick(object sender, EventArgs e)
        {
            // An empty buffer stops the timer, so it stops on the first tick after the last order
            // was sent.
            if (bsktPlaceOrdBuffer.Count == 0)
            {
                orderTimer.Stop();
                return;
            }

            // Orders leave in the order they were queued.
            PlaceOrderParams ordParams = bsktPlaceOrdBuffer[0];
            bsktPlaceOrdBuffer.RemoveAt(0);
            if (ordParams == null)
                return;

            // Queued orders are sent with an empty instrument name. Immediate placement passes the
            // scrip's InstrumentName instead.
            NorenStores.norenBroker.PlaceNewOrder(ordParams, 12, UFTConstants.SLICE_ORDER_TAG, string.Empty);
        }

        private void StartOrderTimer(int ordDelay)
        {
            // Does nothing for a zero delay or an empty buffer.
            if (ordDelay == 0)
                return;
            if (bsktPlaceOrdBuffer.Count == 0)
                return;
            // A running timer is stopped and restarted, so the interval is reapplied and the next
            // send waits a full delay.
            if (orderTimer.IsEnabled)
                orderTimer.Stop();

            // BasketPlaceDelay is taken as milliseconds: 250 sends one queued order every quarter
            // second.
            orderTimer.Interval = TimeSpan.FromMilliseconds(ordDelay);
            orderTimer.Start();
        }

        // DELETE SELECTED BASKET ITEMS

        public void DeleteSelectedBaskets()
        {
            // Returns with no change when nothing is selected.
            if (SelectedBsktItems == null)
                return;
            if (SelectedBsktItems.Count == 0)
                return;

            // The selection is copied first so the loop does not enumerate SelectedBsktItems while
            // removals may alter it.
            List<BasketItemData> itemsToRemove = new List<BasketItemData>();
            itemsToRemove.AddRange(SelectedBsktItems);

            if (!BasketsList.IsLockUpdate)
                BasketsList.BeginUpdate();
            foreach (BasketItemData bsktItem in itemsToRemove)
            {
                BasketsList.Remove(bsktItem);
            }
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();

            // The grid is pointed back at curSelectedBsktItem, and focus returns to its view.
            SliceOrderWindow.MultiScripGrid.SelectedItem = curSelectedBsktItem;
            SliceOrderWindow.MultiScripTableView.Focus();
        }

        // RELOAD THE MARKET WATCH SELECTED SCRIP

        public void RefreshSelectedScrip()
        {
            if (SliceOrderWindow == null)
                return;

            // Clearing CurrentScrip first makes UpdateCurrentScrip raise a change notification
            // even when the same scrip is picked again.
            CurrentScrip = null;
            MarketWatchItem miw = SliceOrderWindow.scripSearch.GetSelectedScrip();
            if (miw == null)
                return;

            UpdateCurrentScrip(miw);
            // The price is refilled from the best ask or bid only while the price box is enabled.
            if (SliceOrderWindow.txtPrice.IsEnabled)
            {
                bool isBuyTrans = UFT_Convertor.IsBuyTransaction(SelectedTransType, true);
                Price = isBuyTrans ? UFT_Helper.GetPriceAsDouble(miw.AskPrice1, miw.ScripInfo.PreciPoints).ToString() : UFT_Helper.GetPriceAsDouble(miw.BidPrice1, miw.ScripInfo.PreciPoints).ToString();
            }
            // OPTION_TYPE_XX scrips are set to the market type directly. Other scrips move from
            // market back to the first order type.
            if (miw.ScripInfo.OptionType == UFTConstants.OPTION_TYPE_XX)
            {
                SelectedOrderType = UFTConstants.PRICETYPE_MARKET;
                return;
            }
            if (SelectedOrderType == UFTConstants.PRICETYPE_MARKET && OrderTypes != null)
                SelectedOrderType = OrderTypes[0];
        }

        public void LoadExchCombo()
        {
            // Runs the full Exchange refresh when the scrip search's exchange differs from the
            // current one. Before ViewModel attaches the window, nothing happens.
            if (SliceOrderWindow != null)
                Exchange = SliceOrderWindow.scripSearch.GetSelectedExch();
        }

        // SET THE CURRENT SCRIP INTO THE ORDER FIELDS

        public void UpdateCurrentScrip(MarketWatchItem miw)
        {
            // Applies the scrip to the quantity, price, trigger and slice-size inputs, or clears
            // them when the scrip or its ScripInfo is null.
            CurrentScrip = miw;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                SliceOrderWindow.txtDiscQty.SetQtyScrip(CurrentScrip.ScripInfo);
                SliceOrderWindow.txtPrice.SetPriceScrip(CurrentScrip.ScripInfo);
                SliceOrderWindow.txtQty.SetQtyScrip(CurrentScrip.ScripInfo);
                SliceOrderWindow.BtnSliceQty.SetQtyScrip(CurrentScrip.ScripInfo);
                SliceOrderWindow.txtTrigPrice.SetPriceScrip(CurrentScrip.ScripInfo);
                // Market protection is recomputed for the current order type, and the item's depth
                // subscription is updated.
                mktProtPerc = DataValidator.GetMarketProtection(CurrentScrip, SelectedOrderType, mktProtPerc);
                MarketWatchStore.UpdateOnDepthSubscription(miw, false);
            }
            else
            {
                SliceOrderWindow.txtDiscQty.SetQtyScrip(null);
                SliceOrderWindow.txtPrice.SetPriceScrip(null);
                SliceOrderWindow.txtQty.SetQtyScrip(null);
                SliceOrderWindow.BtnSliceQty.SetQtyScrip(null);
                SliceOrderWindow.txtTrigPrice.SetPriceScrip(null);
                mktProtPerc = UFTConstants.DEFAUT_PREMIUM;
            }
            // The quantity text is reset in both cases.
            SliceOrderWindow.txtQty.Text = UFTConstants.DEFAUT_PREMIUM;
        }

        // GET ALL BASKET ROWS AFTER CLEARING THE GRID FILTERS

        public ObservableCollectionCore<BasketItemData> GetVisibleBaskets()
        {
            // Without a window, the live BasketsList is returned rather than a copy.
            if (SliceOrderWindow == null)
                return BasketsList;

            try
            {
                ObservableCollectionCore<BasketItemData> visibleBaskets = new ObservableCollectionCore<BasketItemData>();
                // Grid filters are cleared inside a data-update block, so the rows read next are
                // all rows in the current sort order. Nothing here restores the filters.
                SliceOrderWindow.MultiScripGrid.BeginDataUpdate();
                SliceOrderWindow.MultiScripTableView.ClearFiltersBtnClick(null, null);
                IList gridRows = SliceOrderWindow.MultiScripGrid.DataController.GetAllFilteredAndSortedRows();
                if (gridRows == null)
                    return BasketsList;

                foreach (object row in gridRows)
                {
                    // Rows are copied into a new collection, so later changes to BasketsList do
                    // not alter the returned one.
                    visibleBaskets.Add(row as BasketItemData);
                }
                SliceOrderWindow.MultiScripGrid.EndDataUpdate();
                return visibleBaskets;
            }
            catch (Exception ex)
            {
                // On failure the error is logged, the update block is closed, and the full
                // BasketsList is returned.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage("Error while reading basket rows", "", NorenConstants.LogMsgType.Log);
                SliceOrderWindow.MultiScripGrid.EndDataUpdate();
            }
            return BasketsList;
        }

        // CHECK ALL OR UNCHECK ALL BASKET ITEMS

        public void CheckOrUnCheckAll(bool idCheckALL)
        {
            // Sets CheckState on every row, including rows hidden by a grid filter.
            foreach (BasketItemData bsktItem in BasketsList)
            {
                bsktItem.CheckState = idCheckALL;
            }
        }

        // LOAD THE BASKET FILES OF A DIRECTORY INTO THE FILE PATH COMBO

        public void OpenMltpleBsktFile(string tPath, bool isDirectory)
        {
            string fileDirPath = string.Empty;
            // The combo is emptied and its selection reset first. The blank selectedFilePath
            // triggers no import.
            bsktFilePaths.Clear();
            selectedFilePath = string.Empty;
            SliceOrderWindow.BsktBudselectedIndex.SelectedIndex = -1;

            try
            {
                // A blank path leaves the combo empty.
                if (string.IsNullOrWhiteSpace(tPath))
                    return;

                // A file path is resolved to its directory. A missing file is only logged.
                if (!isDirectory)
                {
                    if (!File.Exists(tPath))
                    {
                        UFT_Helper.ShowLogMessage("Basket file " + tPath + " not found", "", NorenConstants.LogMsgType.Log);
                        return;
                    }

                    fileDirPath = Path.GetDirectoryName(tPath);
                    if (string.IsNullOrEmpty(fileDirPath))
                        return;
                }
                else
                {
                    fileDirPath = tPath;
                }

                if (!Directory.Exists(fileDirPath))
                    return;

                // The directory is saved as the default basket path before the files are listed.
                NorenStores.settingsStore.SetValue(UFTConstants.APPSETTING_DEFBSKTPATH, fileDirPath, string.Empty);

                // Only .csv and .ubf files, in any letter case, are listed.
                string[] files = Directory.GetFiles(fileDirPath)
               .Where(file => file.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".ubf", StringComparison.OrdinalIgnoreCase))
               .ToArray();

                if (files == null || files.Length == 0)
                {
                    UFT_Helper.ShowLogMessage($"No files found In the selected Directory", "", NorenConstants.LogMsgType.Log);
                    return;
                }

                foreach (string file in files)
                {
                    // The path passed in is listed without validation. The check is an exact
                    // string comparison, so every other file must pass ChkIsValeFile.
                    if (file != tPath)
                    {
                        if (!ChkIsValeFile(file))
                            continue;
                    }

                    bsktFilePaths.Add(file);

                }

                // For a file path, selecting it triggers the import through the selectedFilePath
                // setter. A directory path only fills the list.
                if (!isDirectory)
                    selectedFilePath = tPath;
            }
            catch (Exception ex)
            {
                // Errors are logged, and the combo keeps whatever had been added so far.
                UFT_Helper.LogException(ex);
            }

        }

        private bool ChkIsValeFile(string file)
        {
            // Accepts a file only when it is non-empty and its first line splits on commas into at
            // least 18 fields, the number of columns in MixedFileHeaderProps. Read failures count
            // as invalid.
            if (string.IsNullOrEmpty(file))
                return false;

            try
            {
                string textRead = System.IO.File.ReadAllText(file);
                if (string.IsNullOrEmpty(textRead))
                    return false;

                string[] fileLines = textRead.Split('\n');
                if (fileLines.Length == 0)
                    return false;

                // The marker string is removed from the first line before its fields are counted.
                // A file containing the marker anywhere is rejected by the next check.
                if(fileLines[0].Replace("ï»¿", string.Empty).Split(',').ToList().Count < 18)
                    return false;
                if (textRead.Contains("ï»¿"))
                    return false;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return false;
            }

            return true;
        }

        // IMPORT BASKET ORDERS FROM A FILE

        private void ImportBasketOrders()
        {
            // Before the dialog opens, the slice field for the current mode must parse to a
            // positive number: sliceNo when ischeckedinQty is false, sliceQty when true. The
            // offending box gets focus.
            if (!ischeckedinQty)
            {
                if (UFT_Convertor.GetLongValue(sliceNo) <= 0)
                {
                    ((UIElement)SliceOrderWindow.BtnSliceNo).Focus();
                    UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Enter Valid Slice Details...", NorenConstants.IconType.Info);
                    return;
                }
            }
            else if (UFT_Convertor.GetLongValue(sliceQty) <= 0)
            {
                ((UIElement)SliceOrderWindow.BtnSliceQty).Focus();
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Enter Valid Slice Details...", NorenConstants.IconType.Info);
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".csv";
            openFileDialog.Title = "Upload Basket";
            openFileDialog.Filter = "Basket Files (*.csv;*.ubf)|*.csv;*.ubf";

            // The chosen file's directory is listed and the file imported through
            // selectedFilePath. Cancelling returns at once.
            if (openFileDialog.ShowDialog() == true)
            {
                OpenMltpleBsktFile(openFileDialog.FileName, false);
            }
            else
            {
                return;
            }

            // Any update batch still open on the rows is closed afterwards.
            if (BasketsList.IsLockUpdate)
                BasketsList.EndUpdate();
        }

        // IMPORT BASKET

        void msgBskt_Clicked(string itemFilePath)
        {
            long tmpBsktCount = 0;
            long tBasketItemCount = 0;
            long addCountFailOrdr = 0;
            long counterOfErrorFromCollection = 0;

            try
            {
                // Row and error counts are taken before loading, so the summary reports only what
                // this file added.
                tmpBsktCount = BasketsList.Count;
                foreach (BasketItemData bsktItem in BasketsList)
                {
                    if (!string.IsNullOrEmpty(bsktItem.ImportError))
                        counterOfErrorFromCollection++;
                }

                string textRead = System.IO.File.ReadAllText(itemFilePath);
                if (string.IsNullOrEmpty(textRead))
                    return;

                // Lines are split on newline only. Blank lines and lines starting with "Exchange",
                // the header, are skipped.
                string[] fileLines = textRead.Split('\n');
                if (fileLines.Length == 0)
                    return;
                // One time-stamp remark is made per file, and each line is loaded with it, so
                // every row from one import shares it.
                string remarks = CreateOrdRemarksAuto();
                foreach (string line in fileLines)
                {
                    if (string.IsNullOrEmpty(line)) continue;
                    if (line.StartsWith("Exchange")) continue;

                    // Loading stops once the row count reaches a positive MaxRecordsInAnyGrid.
                    // Rows already added stay.
                    if (NorenStores.userData.MaxRecordsInAnyGrid > 0 && BasketsList.Count >= NorenStores.userData.MaxRecordsInAnyGrid)
                    {
                        UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, $"Loaded orders exceeded maximum available basket order qty as per the limit {NorenStores.userData.MaxRecordsInAnyGrid}", NorenConstants.IconType.Warning);
                        break;
                    }

                    try
                    {
                        // A line that throws is logged, and the rest of the file still loads.
                        LoadBsktFrmOneFile(line, remarks);
                    }
                    catch (Exception)
                    {
                        UFT_Helper.ShowLogMessage($"Error While Processing 1 of the Orders on Basket Loading", "", NorenConstants.LogMsgType.Log);
                    }
                }
            }
            catch (Exception)
            {
                // A failure outside the per-line handling, such as reading the file, shows one
                // message. The summary below still runs.
                UFT_Helper.ShowMessageBox(null, UFTConstants.INFORMATION, $"Error While Importing Basket", NorenConstants.IconType.Info);
            }
            tBasketItemCount = BasketsList.Count;
            foreach (BasketItemData bsktItem in BasketsList)
            {
                if (!string.IsNullOrEmpty(bsktItem.ImportError))
                    addCountFailOrdr++;
            }
            StringBuilder fnlMsgBskt = new StringBuilder();

            // Example: 5 rows with 1 error before and 12 rows with 3 errors after give 7 added, 2
            // failed, and 5 on the second line.
            fnlMsgBskt.Append("Number of baskets added to Grid : " + (tBasketItemCount - tmpBsktCount).ToString());
            fnlMsgBskt.AppendLine();
            fnlMsgBskt.Append("Baskets added with errors: " + ((tBasketItemCount - tmpBsktCount) - (addCountFailOrdr - counterOfErrorFromCollection)).ToString());
            fnlMsgBskt.AppendLine();
            fnlMsgBskt.Append("Failed Baskets: " + (addCountFailOrdr - counterOfErrorFromCollection).ToString());

            // The summary appears only when at least one row was added.
            if(tBasketItemCount > tmpBsktCount)
                UFT_Helper.ShowMessageBox(SliceOrderWindow, "Information", fnlMsgBskt.ToString());
        }

        /// <summary>
        /// Column names for the basket file header, in the same order as the values
        /// WriteBasketDataToFile writes for each row. Adding or moving a column needs the same
        /// change there, and its count of 18 is what ChkIsValeFile requires.
        /// </summary>
        List<string> MixedFileHeaderProps()
        {
            return new List<string>()
            {
            ExchPrdctPropsNames.Exch,
            ScripPropsNames.InstrmentNm,
            ScripPropsNames.SymbolName,
            ScripPropsNames.OptionType,
            ScripPropsNames.StrkPrc,
            ScripPropsNames.Expiry,
            BasketItemPropsNames.AcntID,
            BasketItemPropsNames.TransType,
            BasketItemPropsNames.CustFirm,
            ExchPrdctPropsNames.Product,
            OrdPropsNames.PriceType,
            OrdPropsNames.OrderDuration,
            BasketItemPropsNames.PriceToFill,
            BasketItemPropsNames.QtyToFill,
            BasketItemPropsNames.TriggerPrice,
            BasketItemPropsNames.DiscQty,
            BasketItemPropsNames.Remarks,
            BasketItemPropsNames.MktProtPerc
            };
        }
        // EXPORT BASKET

        private void ExportBsket()
        {
            string tBsktDirPath = string.Empty;
            // An empty basket is refused before the save dialog opens.
            if (BasketsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(SliceOrderWindow, UFTConstants.INFORMATION, "Basket is Empty", NorenConstants.IconType.Info);
                return;
            }
            var saveFileDialog = new SaveFileDialog
            {
                FileName = "basket",
                DefaultExt = ".csv",
                Title = "Choose a location to save file",
                Filter = "UST Basket files (*.ubf)|*.ubf|Csv files (*.csv)|*.csv"
            };
            if (saveFileDialog.ShowDialog() == true)
            {
                // The file is written first. If the combo has no files yet and ValidateBackupPath
                // yields a directory, that directory is listed without importing. Otherwise the
                // saved path is added when not already present.
                WriteBasketDataToFile(saveFileDialog.FileName);
                if (bsktFilePaths.Count == 0 && UFT_Helper.ValidateBackupPath(saveFileDialog.FileName, ref tBsktDirPath))
                {
                    OpenMltpleBsktFile(tBsktDirPath, true);
                    return;
                }
                if (!bsktFilePaths.Contains(saveFileDialog.FileName))
                {
                    bsktFilePaths.Add(saveFileDialog.FileName);
                }
            }
        }

        // Write Basket Into File for import an Export

        void WriteBasketDataToFile(string tFileName)
        {
            int itemCount = 0;
            // The header is MixedFileHeaderProps joined with GeneralDelimiter.FieldDelim. Each row
            // uses the same delimiter and ends with a bare newline.
            string formate = string.Join(GeneralDelimiter.FieldDelim, MixedFileHeaderProps()) + "\n";
            string[] arr;
            var sb = new StringBuilder();
            foreach (BasketItemData itemInfo in BasketsList)
            {
                // The field order must match MixedFileHeaderProps. A non-empty expiry is written
                // with a leading single quote, and numeric fields use ToString with the current
                // culture.
                arr = new string[]
                {
                itemInfo.mwScripInfo.Exchange,
                itemInfo.mwScripInfo.ScripInfo.InstrumentName,
                itemInfo.mwScripInfo.ScripInfo.SymbolName,
                itemInfo.mwScripInfo.ScripInfo.OptionType,
                itemInfo.mwScripInfo.ScripInfo.StrikePrice.ToString(),
                string.IsNullOrEmpty(itemInfo.mwScripInfo.ScripInfo.ExpiryDate)?"":"'"+ itemInfo.mwScripInfo.ScripInfo.ExpiryDate,
                itemInfo.AccountId,
                itemInfo.TransType,
                itemInfo.CustFirm,
                itemInfo.Product,
                itemInfo.PriceType,
                itemInfo.OrdDuration,
                itemInfo.PriceToFill.ToString(),
                itemInfo.QtyToFill.ToString(),
                itemInfo.TriggerPrice.ToString(),
                itemInfo.DiscQty.ToString(),
                string.IsNullOrEmpty(itemInfo.Remarks) ? string.Empty : itemInfo.Remarks,
                itemInfo.MktProtPerc.ToString()
                };
                // Write all order data
                sb.AppendJoin(GeneralDelimiter.FieldDelim, arr);
                sb.Append('\n');
                itemCount++;
            }
            formate += sb.ToString();

            // The header alone keeps the text non-empty, so the write is always attempted. A write
            // failure shows a message instead of the row count.
            if (!string.IsNullOrEmpty(formate))
            {
                try
                {
                    File.WriteAllText(tFileName, formate);
                    UFT_Helper.ShowMessageBox(SliceOrderWindow, "Information", "Basket Export Success.\nCount = " + itemCount.ToString());
                }
                catch (Exception)
                {
                    UFT_Helper.ShowMessageBox(null, UFTConstants.INFORMATION, $"Error while exporting basket", NorenConstants.IconType.Info);
                }
            }
        }

        // Create automatic remarks from the current date and time

        public string CreateOrdRemarksAuto()
        {
            // Formats the local time with ORD_REMARKS_FORMAT. It serves as the default remark and
            // as the shared remark for one imported file.
            return DateTime.Now.ToString(UFTConstants.ORD_REMARKS_FORMAT);
        }

        #endregion MultiScripWindow

        #endregion Methods

        void cmdAction_MaxBskt()
        {
            // XOR with Maximized switches between the two states: Normal (0) becomes Maximized
            // (2), and Maximized becomes Normal.
            SliceOrderWindow.WindowState ^= WindowState.Maximized;
        }

        void cmdAction_MinBskt()
        {
            SliceOrderWindow.WindowState = WindowState.Minimized;
        }

        void cmdAction_CloseBskt()
        {
            SliceOrderWindow.Close();
        }

        // Members

        string _txtFilePath;

        RelayCommand _cmdMinimizeBskt;

        RelayCommand _cmdCloseBskt;

        RelayCommand _cmdMaximizeBskt;

        /// <summary>
        /// Public backing field for Exchange. Writing it directly skips the list refresh that the
        /// setter performs.
        /// </summary>
        public string exchange;

        string accountId;

        /// <summary>
        /// Starts as the client type.
        /// </summary>
        string custFirm = UFTConstants.CUSTFIRM_CLI;

        List<string> prodList;

        string selectedProduct;

        ObservableCollection<string> orderTypes;

        List<string> orderDurations;

        List<string> transTypes;

        /// <summary>
        /// Public backing field for SelectedTransType. Writing it directly skips the client filter
        /// refresh.
        /// </summary>
        public string selectedTransType;

        string selectedOrderType;

        string selectedOrdDur;

        string price = string.Empty;

        string triggerPrice = string.Empty;

        long qty;

        long textDiscQty;

        string textRemarks = string.Empty;

        string winTittle = "MSG";

        bool isBuy = true;

        ObservableCollection<BasketItemData> selectedBsktItems;

        BasketItemData selectedBsktItem;

        BasketItemData _curSelectedBsktItem;

        string _sliceQty;

        string _sliceNo;

        bool _ischeckedinQty;

        RelayCommand _sliceqtybtn;

        RelayCommand _slicenobtn;

        RelayCommand _cmdClearBaskets;

        RelayCommand _cmdPlaceBasket;

        RelayCommand _cmdCheckAll;

        RelayCommand _cmdDeleteBasket;

        RelayCommand _cmdToggle;

        RelayCommand _cmdUnCheckAll;

        RelayCommand _cmdImportOrders;

        RelayCommand _cmdExportBasket;

        bool enablePlaceBtn = true;

        string defbtnText = UFTConstants.UAT_BUTTON_CAPTION;

        string _mktProtPerc = UFTConstants.DEFAUT_PREMIUM;

        bool isCli = true;

        bool isPro;

        ObservableCollection<string> _bsktFilePaths;

        /// <summary>
        /// Public backing field for selectedFilePath. Writing it directly skips the import that the
        /// setter triggers.
        /// </summary>
        public string _selectedFilePath = string.Empty;

        /// <summary>
        /// Backs srcCustFirm; it is separate from custFirm, which backs CustFirm.
        /// </summary>
        ObservableCollection<string> _custFirm = new ObservableCollection<string>();

        string _selectedPcode = string.Empty;

        string exch_pcode = string.Empty;

        ObservableCollection<string> exchPcodeList = new ObservableCollection<string>();

        private DateTime _dateTime = DateTime.Now;
    }
}
